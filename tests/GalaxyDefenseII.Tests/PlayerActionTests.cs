/*
 * Plays the gamePlay field the way a finger would: buying and dropping cannons from the shop,
 * tapping them to upgrade or sell, dropping bombs, dragging and shaking the camera, and opening
 * the purchase popup. FieldTest loads the level in its constructor and names the placement
 * circle's two sprites, so each derived test starts on a fresh field and can tell accept from
 * reject by name. Hold, Drop and Drag press with the finger Lift below the target spot, and Drag
 * then looks up the level-1 clone the shop made.
 */
using UnityEngine;
using Xunit;

namespace GalaxyDefenseII.Tests
{
    /// <summary>A player's moves on the field of "gamePlay".</summary>
    public abstract class FieldTest : GameTest
    {
        /// <summary>BuyCannon and CycleBom hold things this far above the finger.</summary>
        protected static readonly Vector3 Lift = new Vector3(0, 1.5f);

        protected FieldTest()
        {
            Load("gamePlay");
            Cycle cycle = Find<Cycle>("cycle");
            cycle.cycleAccept = new Sprite { name = "accept" };
            cycle.cycleReject = new Sprite { name = "reject" };
        }

        protected static string CycleSprite
        {
            get { return Find<SpriteRenderer>("cycle").sprite.name; }
        }

        /// <summary>Presses a button with the finger below the spot and holds it there.</summary>
        protected static void Hold(string button, Vector3 spot)
        {
            // Turning spot minus Lift into screen space puts the finger where the carried item
            // lands on spot. The 0.4 s run lets the press register and the item follow the finger.
            Input.SetMouse(Camera.main.WorldToScreenPoint(spot - Lift), true);
            UICamera.Press(GameObject.Find(button), true);
            Engine.Run(0.4f);
        }

        protected static GameObject Drag(int type, Vector3 spot)
        {
            Hold("cannon" + type, spot);
            // A shop drag creates a level-1 clone named cannon<type>1(Clone). GameObject.Find
            // returns null when the press bought nothing.
            return GameObject.Find("cannon" + type + "1(Clone)");
        }

        protected static void Drop(Vector3 spot)
        {
            // Releases at the same finger point Hold used, so the item is let go over spot.
            Touch(spot - Lift, false);
        }

        protected static int Hp(GameObject monster)
        {
            return monster.GetComponent<MonsterController>().GetCurrentHp();
        }

        protected static Transform Get(string name)
        {
            return GameObject.Find(name).transform;
        }

        protected static void AssertAt(Vector3 expected, Transform actual)
        {
            // With an int third argument, xUnit compares to that many decimal places, so the
            // distance must round to 0.000. Calls that pass a double instead use it as an absolute
            // tolerance.
            Assert.Equal(0, Vector3.Distance(expected, actual.position), 3);
        }
    }

    public class ShopTests : FieldTest
    {
        [Fact]
        public void TabSlidesShopInAndOut()
        {
            Transform shop = Get("shop");
            Click("shop");
            // Right after the click the shop is mid-slide between its hidden y of -6.5 and its
            // shown y of -3.9. The 0.3 s run finishes either move.
            Assert.InRange(shop.localPosition.y, -6.4f, -4f);
            Engine.Run(0.3f);
            Assert.Equal(-3.9, shop.localPosition.y, 3);
            Click("shop");
            Engine.Run(0.3f);
            Assert.Equal(-6.5, shop.localPosition.y, 3);
        }

        [Fact]
        public void TappingCannonClosesShownShopOnly()
        {
            Transform shop = Get("shop");
            Spawn("cannons/cannon12", Assets.Spots[0]);
            Click("shop");
            // Tapping a cannon while the shop is shown slides the shop away. The second half taps
            // the field and then the cannon while the shop is hidden, and checks that the shop
            // stays down.
            Tap(Assets.Spots[0]);
            Engine.Run(0.3f);
            Assert.Equal(-6.5, shop.localPosition.y, 3);

            Tap(Vector3.zero);
            Tap(Assets.Spots[0]);
            Engine.Run(0.3f);
            Assert.Equal(-6.5, shop.localPosition.y, 3);
        }
    }

    public class PlacingTests : FieldTest
    {
        [Fact]
        public void PressedIconPutsCannonUnderFinger()
        {
            Click("shop");
            Engine.Run(0.3f);
            // Pressing the icon hides the shop and puts the new cannon on the spot. It also shows
            // the accept circle at placement scale 1.05 and the available marker, and moves the
            // control panel off its rest height of 4.8.
            GameObject cannon = Drag(6, Assets.Spots[0]);
            AssertAt(Assets.Spots[0], cannon.transform);
            Assert.Equal(-6.5, Get("shop").localPosition.y, 3);
            Assert.Equal("accept", CycleSprite);
            Assert.Equal(1.05, Get("cycle").localScale.x, 3);
            AssertAt(Assets.Spots[0], Get("cycle"));
            Assert.True(Find<SpriteRenderer>("available").enabled);
            Assert.NotEqual(4.8, Get("control").position.y, 2);
        }

        [Fact]
        public void CannonDroppedOnFreeSpotIsBuiltAndPaidOnce()
        {
            Vector3 rest = Camera.main.transform.position;
            GameObject cannon = Drag(6, Assets.Spots[0]);
            Drop(Assets.Spots[0]);
            Engine.Frame();
            // One drop charges once: money is 20 straight away and still 20 a second later. The
            // dust and build effects spawn, and the camera shakes.
            Assert.Equal(20, (int)State.TotalMoney);
            Assert.NotNull(GameObject.Find("pother(Clone)"));
            Assert.NotNull(GameObject.Find("buildCannon(Clone)"));
            Assert.NotEqual(rest.x, Camera.main.transform.position.x);
            Assert.False(Find<SpriteRenderer>("available").enabled);

            Engine.Run(1f);
            Assert.Equal(20, (int)State.TotalMoney);
            // After the 1 s build the cannon keeps the icon's type 6 at level 1.
            Assert.Equal(6, cannon.GetComponent<CannonController>().typeOfCannon);
            Assert.Equal(1, cannon.GetComponent<CannonController>().levelOfCannon);
        }

        [Fact]
        public void CannonDroppedOnTakenOrPathSpotIsGoneUncharged()
        {
            Drag(1, Assets.Spots[0]);
            Drop(Assets.Spots[0]);
            // The first type-1 cannon fills the spot and is paid for. The second shows reject over
            // that spot and is destroyed on drop.
            GameObject cannon = Drag(2, Assets.Spots[0]);
            Assert.Equal("reject", CycleSprite);
            Drop(Assets.Spots[0]);
            Engine.Frame();
            // Assert.False on a GameObject uses Unity's bool conversion, which is false once the
            // object is destroyed.
            Assert.False(cannon);

            Vector3 path = new Vector3(-3.6f, 3f);
            cannon = Drag(2, path);
            Drop(path);
            Engine.Frame();
            Assert.False(cannon);
            // A drop on the path point (-3.6, 3) is also thrown away. Money of 90 means only the
            // first cannon was charged.
            Assert.Equal(90, (int)State.TotalMoney);
        }

        [Fact]
        public void IconDoesNothingWithTooFewCoins()
        {
            State.TotalMoney = 9;
            // With 9 coins the type-1 icon makes no clone, leaves the shop hidden and never sets
            // IsBuying.
            Assert.Null(Drag(1, Assets.Spots[0]));
            Assert.Equal(-6.5, Get("shop").localPosition.y, 3);
            Assert.False(State.IsBuying);
        }
    }

    public class FightTests : FieldTest
    {
        static CannonController Near(GameObject monster, int type, float dy = -0.5f)
        {
            // Spawns a level-2 cannon of the given type one unit right of the monster and dy below
            // it.
            return Spawn("cannons/cannon" + type + "2", monster.transform.position + new Vector3(1, dy)).GetComponent<CannonController>();
        }

        static float Flame(CannonController cannon)
        {
            // The fire child's emitter maxEnergy shows the flame state: the tests expect 0.8 while
            // firing and 0 once closed.
            return cannon.transform.FindChild("fire").GetComponentInChildren<ParticleEmitter>().maxEnergy;
        }

        [Theory]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        public void CannonTurnsOpensAndHurtsFirstMonsterInRange(int type)
        {
            State.Monsters.Add(Spawn("monsters/monster10", new Vector3(4, -3)));
            GameObject monster = Monster(10).gameObject;
            CannonController cannon = Near(monster, type);
            // This second monster, 0.8 right of the cannon, is nearer than monster, which is about
            // 1.12 away at the offset (1, -0.5). The Same check therefore shows the target is not
            // picked by nearest distance.
            State.Monsters.Add(Spawn("monsters/monster10", cannon.transform.position + new Vector3(0.8f, 0)));
            int hp = Hp(monster);
            // Waits up to 60 frames and stops on the first frame in which hp drops.
            for (int i = 0; i < 60 && Hp(monster) == hp; i++)
            {
                Engine.Frame();
            }
            Assert.Same(monster, cannon.GetTarget());
            Assert.True(cannon.GetComponent<Animator>().GetBool("open"));
            Vector3 to = monster.transform.position - cannon.transform.position;
            // The rotation z is the direction angle plus 90, brought into 0..360 by adding 450 and
            // taking % 360, with 15 degrees allowed. For a monster at (-1, 0.5) from the cannon,
            // atan2 gives 153.4, plus 450 is 603.4, and mod 360 is 243.4.
            Assert.Equal((Mathf.Atan2(to.y, to.x) * Mathf.Rad2Deg + 450) % 360, cannon.transform.eulerAngles.z, 15.0);
            // One hit's damage must equal GetDame at index 6 + type - 1, which is index 9 for type
            // 4.
            Assert.Equal(Cannon.Instance.GetDame(6 + type - 1), hp - Hp(monster));
            Assert.Equal(cannon.transform.position.y + 0.4, cannon.transform.FindChild("ranks/rank2(Clone)").position.y, 3);
            if (type == 2)
            {
                Assert.Equal(0.8, Flame(cannon), 3);
            }
            if (type == 4)
            {
                Assert.True(cannon.GetComponent<LineRenderer>().enabled);
                // GetPosition(9) is the line's tenth point, and its height must come within 0.1 of
                // the monster's.
                Assert.Equal(monster.transform.position.y, cannon.GetComponent<LineRenderer>().GetPosition(9).y, 0.1);
            }
        }

        [Fact]
        public void FreezeCannonStopsMonsterWithoutHurting()
        {
            GameObject monster = Monster(10).gameObject;
            MonsterController frozen = monster.GetComponent<MonsterController>();
            Near(monster, 3);
            int hp = Hp(monster);
            // Waits for the freeze, then a full second checks that the monster neither moves nor
            // loses hp.
            for (int i = 0; i < 60 && !frozen.GetFreeze(); i++)
            {
                Engine.Frame();
            }
            Vector3 at = monster.transform.position;
            Engine.Run(1f);
            Assert.True(frozen.GetFreeze());
            AssertAt(at, monster.transform);
            Assert.Equal(hp, Hp(monster));
        }

        [Fact]
        public void BulletEndsAtItsRange()
        {
            GameObject bullet = Spawn("bullets/bullet42", Vector3.zero);
            // bullet42 falls to y -1.6 in 0.4 s and is gone on the next frame.
            Engine.Run(0.4f);
            Assert.Equal(-1.6, bullet.transform.position.y, 3);
            Engine.Frame();
            Assert.False(bullet);
        }

        [Fact]
        public void CannonClosesWhenMonsterLeavesRange()
        {
            GameObject monster = Monster(10).gameObject;
            // With dy 0 the cannon sits level with the monster. Within the 3 s the target is
            // dropped, close is set and the flame goes to 0.
            CannonController cannon = Near(monster, 2, 0);
            Engine.Run(1f);
            Assert.Equal(0.8, Flame(cannon), 3);
            Assert.False(cannon.GetComponent<Animator>().GetBool("close"));
            Engine.Run(2f);
            Assert.Null(cannon.GetTarget());
            Assert.True(cannon.GetComponent<Animator>().GetBool("close"));
            Assert.Equal(0, Flame(cannon), 3);
        }
    }

    public class UpgradeTests : FieldTest
    {
        static readonly Vector3 Spot = Assets.Spots[1];

        static Upgrade Panel
        {
            get { return Find<Upgrade>("upgrade"); }
        }

        [Fact]
        public void TappedCannonShowsItsFiguresAndRange()
        {
            Spawn("cannons/cannon62", Spot);
            Tap(Spot);
            Upgrade panel = Panel;
            // The labels are read in panel order. For cannon62 they show level 2, price 720,
            // damage 630, range 25, reload 3.5 and value 106.
            string[] figures = { panel.labLevel.text, panel.labPrice.text, panel.labDame.text, panel.labRange.text, panel.labReload.text, panel.labValue.text };
            Assert.Equal(new[] { "2", "720", "630", "25", "3.5", "106" }, figures);
            AssertAt(Spot, panel.transform);
            AssertAt(Spot, Get("cycle"));
            // A selected cannon's cycle uses scale 1.25, against 1.05 while placing.
            Assert.Equal(1.25, Get("cycle").localScale.x, 3);
        }

        [Fact]
        public void PanelStaysOnItsOwnTapAndClosesOnFieldTap()
        {
            Spawn("cannons/cannon62", Spot);
            Tap(Spot);
            Engine.Run(0.5f);
            Assert.True(Panel.isShow);
            Tap(Vector3.zero);
            Engine.Frame();
            Assert.False(Panel.isShow);
            // A field tap closes the panel and moves the cycle to x 10.
            Assert.Equal(10, Get("cycle").position.x, 3);
        }

        [Fact]
        public void UpgradeTakesPriceAndPutsNextLevelInPlace()
        {
            GameObject cannon = Spawn("cannons/cannon12", Spot);
            Tap(Spot);
            Click("btnUpgrade");
            // Money is 10 right after the click, so the price is taken at once. Within 0.6 s the
            // old object is destroyed and a level-3 cannon13 stands on the same spot.
            Assert.Equal(10, (int)State.TotalMoney);
            Assert.False(Panel.isShow);
            Engine.Run(0.6f);
            Assert.False(cannon);
            Assert.Equal(3, Find<CannonController>("cannon13(Clone)").levelOfCannon);
            AssertAt(Spot, Get("cannon13(Clone)"));
        }

        [Fact]
        public void SellPaysValueBackAndRemovesCannon()
        {
            GameObject cannon = Spawn("cannons/cannon62", Spot);
            Tap(Spot);
            Click("btnSell");
            // The 206 coins include the value of 106 that the panel showed for cannon62.
            Assert.Equal(206, (int)State.TotalMoney);
            Assert.False(Panel.isShow);
            Engine.Run(0.5f);
            Assert.False(cannon);
        }

        [Theory]
        [InlineData(9000, "cannons/cannon15")]
        [InlineData(700, "cannons/cannon62")]
        public void NoUpgradeAtLevelFiveOrWithoutCoins(int coins, string prefab)
        {
            // 9000 coins against a level-5 cannon, and 700 coins against cannon62's price of 720:
            // neither upgrades, the coins stay and the object survives, yet the button still
            // closes the panel.
            State.TotalMoney = coins;
            GameObject cannon = Spawn(prefab, Spot);
            Tap(Spot);
            Click("btnUpgrade");
            Engine.Run(0.6f);
            Assert.Equal(coins, (int)State.TotalMoney);
            Assert.True(cannon);
            Assert.False(Panel.isShow);
        }
    }

    public class BombTests : FieldTest
    {
        [Fact]
        public void DroppedBombHitsMonstersInsideAndReloads()
        {
            GameObject far = Spawn("monsters/monster10", new Vector3(0, -3));
            GameObject monster = Monster(10).gameObject;
            int hp = Hp(monster);
            Vector3 rest = Camera.main.transform.position;
            // The bomb lands 0.5 below the monster, which must still be within its reach.
            Vector3 at = monster.transform.position - new Vector3(0, 0.5f);
            Hold("bom", at);
            Drop(at);
            // The drop pays for the bomb at once (money 90) and ends the buying state. The hit
            // lands within the next second, along with a camera shake.
            Assert.Equal(90, (int)State.TotalMoney);
            Assert.False(State.IsBuyingBom);
            Engine.Run(1f);
            Assert.Equal(hp - Cannon.Instance.GetDameBom(), Hp(monster));
            // far, at (0, -3), keeps its full 1000 hp, so the blast does not reach it.
            Assert.Equal(1000, Hp(far));
            Assert.NotEqual(rest.x, Camera.main.transform.position.x);
            // The bom button's collider stays off through the reload and is back on after 30 s in
            // all.
            Assert.False(Find<Collider>("bom").enabled);
            Engine.Run(29f);
            Assert.True(Find<Collider>("bom").enabled);
        }

        [Fact]
        public void BombCostsOnceBeforeItsReload()
        {
            UICamera.Press(GameObject.Find("bom"), true);
            // A second press before the reload does not charge again.
            UICamera.Press(GameObject.Find("bom"), true);
            Assert.Equal(90, (int)State.TotalMoney);
        }

        [Theory]
        [InlineData(9, false)]
        [InlineData(100, true)]
        public void BombDoesNothingWithoutCoinsOrWhilePaused(int coins, bool pause)
        {
            State.TotalMoney = coins;
            State.GamePause = pause;
            Hold("bom", Vector3.zero);
            Drop(Vector3.zero);
            // With 9 coins, or paused with 100, neither the press nor the drop charges, and the
            // bomb circle stays parked at x -10.
            Assert.Equal(coins, (int)State.TotalMoney);
            Assert.Equal(-10, Get("cyclebom").position.x, 3);
        }
    }

    public class CameraTests : FieldTest
    {
        static void Finger(float x, float y, TouchPhase phase)
        {
            // Feeds a single touch at (x, y) in the given phase for one frame.
            Input.SetTouches(new Touch { position = new Vector2(x, y), phase = phase });
            Engine.Frame();
        }

        [Fact]
        public void CameraStartsLeftAndTouchDragsItWithinLimits()
        {
            Transform camera = Camera.main.transform;
            // The camera starts at the left limit of -2.24. A 100-pixel move to the left shifts it
            // 1 unit right, the 50-pixel rise leaves y at 0, and a big overshoot clamps at 2.24.
            Assert.Equal(-2.24, camera.position.x, 3);
            Finger(300, 500, TouchPhase.Began);
            Finger(200, 550, TouchPhase.Moved);
            Assert.Equal(-1.24, camera.position.x, 3);
            Assert.Equal(0, camera.position.y, 3);
            Finger(-900, 550, TouchPhase.Moved);
            Assert.Equal(2.24, camera.position.x, 3);
        }

        [Theory]
        [InlineData(false, 0.5f)]
        [InlineData(true, 1.2f)]
        public void CameraShakesForItsTimeAndComesBack(bool ex, float seconds)
        {
            CameraController shaker = Find<CameraController>("Main Camera");
            Vector3 rest = shaker.transform.position;
            (ex ? (System.Action)shaker.StartShakeEx : shaker.StartShake)();
            // StartShake runs for 0.5 s and StartShakeEx for 1.2 s. At 0.1 s before the end, x is
            // off rest by less than 0.05 and z is untouched. At 0.1 s after the end, the camera is
            // back at rest.
            Engine.Run(seconds - 0.1f);
            Assert.Equal(rest.x, shaker.transform.position.x, 0.05);
            Assert.Equal(rest.z, shaker.transform.position.z);
            Assert.NotEqual(rest.x, shaker.transform.position.x);
            Engine.Run(0.2f);
            AssertAt(rest, shaker.transform);
        }

        [Fact]
        public void ControlPanelSlidesAwayAndBack()
        {
            ControlPanel panel = Find<ControlPanel>("control");
            panel.CloseControlPanel();
            Engine.Run(0.3f);
            Assert.NotEqual(4.8, panel.transform.position.y, 2);
            panel.OpenControlPanel();
            Engine.Run(0.3f);
            // Each slide finishes within 0.3 s, and open brings the panel back to y 4.8.
            Assert.Equal(4.8, panel.transform.position.y, 3);
        }
    }

    public class PurchaseTests : GameTest
    {
        static (bool, float, bool) Pause()
        {
            // locked can be true only on the menu level, where the popup turns off the play
            // collider. GameObject.Find's result goes through Unity's bool conversion, which is
            // false when nothing is found.
            bool locked = GameObject.Find("menu") && !Find<Collider>("play").enabled;
            return (State.GamePause, Time.timeScale, locked);
        }

        [Theory]
        [InlineData("menu", false, 1f, true)]
        [InlineData("mission", true, 0f, false)]
        [InlineData("gamePlay", true, 1f, false)]
        public void PurchasePopupPausesUntilClosed(string level, bool pause, float timeScale, bool locked)
        {
            Load(level);
            Click("purchase");
            Assert.NotNull(GameObject.Find("purchase(Clone)"));
            // On the menu only play is locked, the map pauses and stops time, and the field pauses
            // with time still running. Closing returns every level to unpaused, time 1 and
            // unlocked.
            Assert.Equal((pause, timeScale, locked), Pause());
            Click("close");
            Assert.Null(GameObject.Find("purchase(Clone)"));
            Assert.Equal((false, 1f, false), Pause());
        }
    }
}
