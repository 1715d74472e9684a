using System.Linq;
using UnityEngine;
using Xunit;

namespace GalaxyDefenseII.Tests
{
    /// <summary>A mission started, monsters spawned and hit, keys.</summary>
    public abstract class FlowTest : GameTest
    {
        /// <summary>
        /// CurrentWave as the tests read it: 0 until the first wave has come.
        /// </summary>
        protected static int Wave
        {
            get { return State.CurrentWave; }
        }

        protected static GamePlay Play(int mission)
        {
            State.CurrentMission = mission;
            Load("gamePlay");
            return Camera.main.GetComponent<GamePlay>();
        }

        /// <summary>
        /// Drops the bullet prefab right on the monster and runs one frame, so the hit has been
        /// handled by the time the caller asserts.
        /// </summary>
        protected static void Hit(Component monster, string bullet)
        {
            Spawn("bullets/" + bullet, monster.transform.position);
            Engine.Frame();
        }

        /// <summary>
        /// Holds Escape for exactly one frame and releases it for the next, so the game sees a
        /// single press and any later Escape starts from a released key.
        /// </summary>
        protected static void Escape()
        {
            Input.SetKey(KeyCode.Escape, true);
            Engine.Frame();
            Input.SetKey(KeyCode.Escape, false);
            Engine.Frame();
        }

        /// <summary>
        /// Empties the list as well as destroying each monster, so the field counts as clear at
        /// once rather than only once the scheduled destroys take effect.
        /// </summary>
        protected static void ClearField()
        {
            State.Monsters.ForEach(m => UnityEngine.Object.Destroy(m));
            State.Monsters.Clear();
        }

        /// <summary>
        /// Compares axis by axis, each value rounded to three decimals, because float math on
        /// positions rarely gives exact values.
        /// </summary>
        protected static void AssertAt(Vector3 expected, Vector3 actual)
        {
            Assert.Equal(expected.x, actual.x, 3);
            Assert.Equal(expected.y, actual.y, 3);
            Assert.Equal(expected.z, actual.z, 3);
        }
    }

    public class DoorFlowTests : FlowTest
    {
        [Fact]
        public void ButtonsResetTimeAndLoadTheirLevelHalfASecondLater()
        {
            Load("menu");
            // ButtonNextPopup, ButtonReplay, then ButtonMenu in the pause popup.
            foreach (var step in new[] { ("play", "menu", "mission"), ("play", "mission", "gamePlay"), ("btnMenu", "gamePlay", "menu") })
            {
                // Each step is (button, level still shown at 0.4 s, level loaded by 0.5 s).
                // timeScale is set to 0 first to show that the click sets it back to 1, and the
                // door's close flag is set at once.
                Time.timeScale = 0;
                Click(step.Item1);
                Assert.Equal(1f, Time.timeScale, 3);
                Assert.True(Find<Animator>("door").GetBool("close"));
                Engine.Run(0.4f);
                Assert.Equal(step.Item2, Application.loadedLevelName);
                Engine.Run(0.1f);
                Assert.Equal(step.Item3, Application.loadedLevelName);
                Engine.Frame();
            }
        }

        [Fact]
        public void EscapeAfterALossGoesToTheMenuWithoutPausing()
        {
            Play(1);
            State.CountLives = 0;
            Engine.Frame();
            Escape();
            Assert.False(State.GamePause);
            // The pause panel stays at (-10, 0) instead of moving to the origin, where it sits
            // when the game is paused.
            AssertAt(new Vector3(-10, 0), GameObject.Find("pause").transform.position);
            Engine.Run(0.5f);
            Assert.Equal("menu", Application.loadedLevelName);
        }

        [Fact]
        public void SecondCloseWhileClosingIsIgnored()
        {
            Load("mission");
            // back is clicked while the door opened by play is still closing, and only the first
            // click's level, gamePlay, is loaded.
            Click("play");
            Click("back");
            Engine.Run(0.5f);
            Assert.Equal("gamePlay", Application.loadedLevelName);
        }
    }

    public class WaveFlowTests : FlowTest
    {
        [Fact]
        public void FirstWaveComesFiveSecondsAfterStart()
        {
            Play(3);
            // The wave label starts at x = 232, and the first wave, bringing one monster, comes
            // between 4.8 s and 5.1 s.
            Assert.Equal(232f, Find<Transform>("wave").localPosition.x, 3);
            Engine.Run(4.8f);
            Assert.Equal(0, Wave);
            Engine.Run(0.3f);
            Assert.Equal(1, Wave);
            Assert.Single(State.Monsters);
        }

        [Fact]
        public void WaveSpawnsOneMonsterEveryOneAndAHalfSecondsOnThePaths()
        {
            // With TurnMonster called at once, the first monster is out within 0.3 s and each
            // further one 1.5 s after the last. All are of type 3 and start at one of four x
            // positions; after the sixth interval no seventh has come, and they are not all on one
            // path.
            Play(3).TurnMonster();
            Engine.Run(0.3f);
            for (int i = 1; i <= 6; i++)
            {
                Assert.Equal(i, State.CountMonster());
                GameObject monster = State.Monsters[i - 1];
                Assert.Equal(3, monster.GetComponent<MonsterController>().typeOfMonster);
                Assert.Contains(System.Math.Round(monster.transform.position.x, 1), new[] { -3.6, -1.2, 1.2, 3.6 });
                Engine.Run(1.5f);
            }
            Assert.Equal(6, State.CountMonster());
            Assert.NotEqual(1, State.Monsters.Select(m => m.transform.position.x).Distinct().Count());
        }

        [Fact]
        public void NextWaveComesFiveSecondsAfterTheFieldIsClear()
        {
            Play(1).TurnMonster();
            // After ten seconds wave 1 is still current; once the field is cleared, wave 2 comes
            // between 4.8 s and 5.1 s later.
            Engine.Run(10);
            Assert.Equal(1, Wave);
            ClearField();
            Engine.Run(4.8f);
            Assert.Equal(1, Wave);
            Engine.Run(0.3f);
            Assert.Equal(2, Wave);
        }

        [Fact]
        public void NextCallsAWaveAtOnceThenCoolsDownFor45Seconds()
        {
            Play(1);
            // next stays disabled until some time between 44.9 s and 45.1 s; a click then brings
            // the following wave at once and disables the button again.
            Engine.Run(44.9f);
            Assert.False(Find<Collider>("next").enabled);
            Engine.Run(0.2f);
            int wave = Wave;
            Click("next");
            Assert.Equal(wave + 1, Wave);
            Assert.False(Find<Collider>("next").enabled);
        }

        [Fact]
        public void NextDoesNothingAfterTheLastWaveOfFivePlusMissionByThree()
        {
            Play(8);
            // Mission 8 gives 5 + 8 / 3 waves with integer division, so 5 + 2 = 7.
            Assert.Equal(7, (int)State.NumberOfWave);
            State.GamePause = true;
            Engine.Run(45.1f);
            State.GamePause = false;
            // With the last wave already current, clicking next leaves the wave at 7 and the
            // button still enabled.
            State.CurrentWave = 7;
            Click("next");
            Assert.Equal(7, Wave);
            Assert.True(Find<Collider>("next").enabled);
        }

        [Fact]
        public void MonsterTypeStopsAtTwenty()
        {
            GamePlay play = Play(20);
            // Mission 20 from wave 1 is run for 10 s; seven monsters come, and all of them are of
            // type 20.
            State.CurrentWave = 1;
            play.TurnMonster();
            Engine.Run(10);
            Assert.Equal(7, State.CountMonster());
            Assert.All(State.Monsters, m => Assert.Equal(20, m.GetComponent<MonsterController>().typeOfMonster));
        }
    }

    public class MonsterFlowTests : FlowTest
    {
        [Fact]
        public void MonsterWalksItsPathAtItsSpeed()
        {
            Play(2);
            // Monster has already run 0.2 s, so start is a point on the path; one more second
            // moves this type-2 monster 0.9 units straight down.
            MonsterController monster = Monster(2);
            Vector3 start = monster.transform.position;
            Engine.Run(1);
            AssertAt(start + new Vector3(0, -0.9f), monster.transform.position);
        }

        [Theory]
        [InlineData(false, 19)]
        [InlineData(true, 20)]
        public void MonsterAtTheBaseCostsALifeUnlessKilledAndIsGone(bool killed, int lives)
        {
            Play(1);
            MonsterController monster = Monster(1);
            Vector3 goal = GameObject.FindGameObjectWithTag("base").transform.position;
            // Runs frames, at most 600, until the monster is within 1 unit of the object tagged
            // base.
            for (int i = 0; i < 600 && Vector3.Distance(monster.transform.position, goal) > 1f; i++)
            {
                Engine.Frame();
            }
            if (killed)
            {
                // It still touches the base during its 0.4 s death.
                Hit(monster, "bullet55");
            }
            // Either way, a second later the monster is out of State.Monsters and destroyed, so it
            // compares equal to null; only the monster that was not killed costs one of the 20
            // lives.
            Engine.Run(1);
            Assert.Equal(lives, (int)State.CountLives);
            Assert.Empty(State.Monsters);
            Assert.True(monster == null);
        }

        [Fact]
        public void KilledMonsterPaysItsRewardLeavesAndExplodes()
        {
            Play(7);
            MonsterController monster = Monster(4);
            Hit(monster, "bullet55");
            // (7 / 21 + 1) * 11
            Assert.Equal(114, (int)State.TotalMoney);
            Assert.Empty(State.Monsters);
            // The kill spawns explosion_2 at once, while the monster object itself is destroyed
            // within 0.4 s.
            Assert.NotNull(GameObject.Find("bangs/explosion_2(Clone)"));
            Engine.Run(0.4f);
            Assert.True(monster == null);
        }

        [Fact]
        public void BigMonsterChangesOnceWithFullHealthThenDiesShakingTheCamera()
        {
            Play(1);
            MonsterController monster = Monster(13);
            Hit(monster, "bullet65");
            // The first hit turns type 13 into type 22 with full hit points, 12000 * (1 + 1 / 21)
            // = 12571.43, truncated to 12571. It pays nothing, so the money stays at 100.
            Assert.Equal(22, monster.typeOfMonster);
            Assert.Equal((int)(12000 * (1 + 1 / 21f)), monster.GetCurrentHp());
            Assert.Single(State.Monsters);
            Assert.Equal(100, (int)State.TotalMoney);
            Engine.Run(0.3f);
            // rest is taken 0.3 s after the change; the kill moves the camera off it on the next
            // frame, and by 1.2 s later the camera is back there.
            Vector3 rest = Camera.main.transform.position;
            Hit(monster, "bullet65");
            Assert.Equal(225, (int)State.TotalMoney);
            Assert.Empty(State.Monsters);
            Assert.NotNull(GameObject.Find("bangs/explosion_4(Clone)"));
            Engine.Frame();
            Assert.True(Camera.main.transform.position != rest);
            Engine.Run(1.2f);
            AssertAt(rest, Camera.main.transform.position);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FreezeBulletStopsAMonsterForItsTime(bool paused)
        {
            Play(1);
            MonsterController monster = Monster(1);
            Hit(monster, "bullet31");
            // frozen is where the hit stopped the monster; in both cases it must be moving down
            // again 0.2 s after the last check that it is still frozen.
            Vector3 frozen = monster.transform.position;
            if (paused)
            {
                // Resumed while frozen, then paused again as the freeze runs out.
                Escape();
                Click("resume");
                Engine.Run(0.5f);
                AssertAt(frozen, monster.transform.position);
                Escape();
                Engine.Run(1.5f);
                AssertAt(frozen, monster.transform.position);
                Click("resume");
            }
            else
            {
                Engine.Run(1.4f);
                AssertAt(frozen, monster.transform.position);
            }
            Engine.Run(0.2f);
            Assert.True(monster.transform.position.y < frozen.y - 0.01f);
        }
    }

    public class WinFlowTests : FlowTest
    {
        static void Win(int lives)
        {
            // Sets the lives left, jumps straight to the last wave number and runs one frame so
            // the game acts on it.
            State.CountLives = lives;
            State.CurrentWave = State.NumberOfWave;
            Engine.Frame();
        }

        [Fact]
        public void LastWaveClearedWinsAndSavesThePassedMission()
        {
            Play(3);
            Win(20);
            Assert.True(State.GameOver);
            // Winning mission 3 stores 3 as the passed mission, both in the state and under the
            // passedMission key.
            Assert.Equal(3, (int)State.PassedMission);
            Assert.Equal(3, PlayerPrefs.GetInt("passedMission"));
            Assert.NotNull(GameObject.Find("win(Clone)"));
        }

        [Fact]
        public void WinPopupShowsStarsCountsGemsThenEnablesItsButtons()
        {
            State.GameMusic = false;
            State.TotalGem = 4;
            Play(3);
            Win(15);
            UISprite[] stars = Find<ShowStar>("stars").stars.Select(s => s.GetComponent<UISprite>()).ToArray();
            GameObject[] buttons = GameObject.FindGameObjectsWithTag("buttonwin");
            // At 1.2 s, with music turned off beforehand, the win sound is at volume 0 and no
            // buttonwin button can be clicked yet.
            Engine.Run(1.2f);
            Assert.Equal(0f, Find<AudioSource>("win(Clone)").volume, 3);
            Assert.All(buttons, b => Assert.False(b.GetComponent<Collider>().enabled));
            Engine.Run(1);
            // By 2.2 s two of the three stars show for 15 lives, and 7.7 gems truncate to +7,
            // added to the preset 4.
            Assert.Equal(new[] { true, true, false }, stars.Select(s => s.enabled));
            // (5 + 3 * 2) * 0.7 gems for two stars
            Assert.Equal(11, (int)State.TotalGem);
            Assert.Equal(11, PlayerPrefs.GetInt("gem"));
            Assert.Equal("+7", Find<UILabel>("gem").text);
            Assert.All(buttons, b => Assert.True(b.GetComponent<Collider>().enabled));
        }

        [Fact]
        public void StarsByLivesAtTheEdges()
        {
            // Lives at each star boundary: 20 gives three stars, 19 and 10 give two, and 9 gives
            // one. Each pass starts mission 1 again.
            foreach (var edge in new[] { (20, 3), (19, 2), (10, 2), (9, 1) })
            {
                Play(1);
                Win(edge.Item1);
                Assert.Equal(edge.Item2, (int)State.Star);
            }
        }

        [Fact]
        public void PassedMissionIsNeverLowered()
        {
            // A saved value of 5 outranks winning mission 3, so both the state and the prefs keep
            // 5.
            PlayerPrefs.SetInt("passedMission", 5);
            Play(3);
            Win(20);
            Assert.Equal(5, (int)State.PassedMission);
            Assert.Equal(5, PlayerPrefs.GetInt("passedMission"));
        }

        [Fact]
        public void NoWinWhileTheLastWaveIsStillComing()
        {
            GamePlay play = Play(1);
            // Mission 1 has 5 + 1 / 3 = 5 waves. TurnMonster is called from wave 4 and the field
            // is cleared after one frame, yet one more monster arrives within 1.6 s, so the game
            // is not won.
            State.CurrentWave = 4;
            play.TurnMonster();
            Engine.Frame();
            ClearField();
            Engine.Run(1.6f);
            Assert.False(State.GameOver);
            Assert.Single(State.Monsters);
        }
    }

    public class LossFlowTests : FlowTest
    {
        [Fact]
        public void LastLifeLostEndsTheGameAndStopsTheField()
        {
            Play(1).TurnMonster();
            // With one life left, 13 s is enough for the first monster to reach the base and end
            // the game.
            State.CountLives = 1;
            Engine.Run(13);
            Assert.True(State.GameOver);
            Assert.NotNull(GameObject.Find("lose(Clone)"));
            GameObject monster = State.Monsters[0];
            Vector3 stopped = monster.transform.position;
            // A cannon placed beside the stopped monster stays closed, and the monster does not
            // move for a further second.
            GameObject cannon = Spawn("cannons/cannon52", stopped + new Vector3(0.5f, 0));
            Engine.Run(1);
            AssertAt(stopped, monster.transform.position);
            Assert.False(cannon.GetComponent<Animator>().GetBool("open"));
        }
    }

    public class PauseFlowTests : FlowTest
    {
        [Fact]
        public void EscapePausesAndResumeSavesTheSoundFlags()
        {
            Play(1);
            // Sound is turned off before pausing. The saved flags are read with defaults opposite
            // to the expected values, so each assert passes only if resume wrote that key.
            State.GameSound = false;
            Escape();
            Assert.True(State.GamePause);
            AssertAt(Vector3.zero, GameObject.Find("pause").transform.position);
            Engine.Run(1);
            Assert.Equal("gamePlay", Application.loadedLevelName);
            Click("resume");
            Assert.False(State.GamePause);
            AssertAt(new Vector3(-10, 0), GameObject.Find("pause").transform.position);
            Assert.Equal(0, PlayerPrefs.GetInt("gameSound", 1));
            Assert.Equal(1, PlayerPrefs.GetInt("gameMusic", 0));
        }

        [Fact]
        public void PauseFreezesTheField()
        {
            Play(1).TurnMonster();
            Engine.Run(1.2f);
            Transform monster = State.Monsters[0].transform;
            Transform bullet = Spawn("bullets/bullet11", new Vector3(-4.6f, -3)).transform;
            Transform rocket = Spawn("bullets/bullet61", new Vector3(4.6f, -3)).transform;
            Transform ring = GameObject.Find("cycle_1").transform;
            Escape();
            GameObject cannon = Spawn("cannons/cannon52", monster.position + new Vector3(0.5f, 0));
            // Samples are taken after Escape: the monster, both bullets, the cycle_1 ring's angles
            // and the camera. A 100-pixel touch drag and 0.5 s must change none of them.
            Vector3[] before = { monster.position, bullet.position, rocket.position, ring.eulerAngles, Camera.main.transform.position };
            Input.SetTouches(new Touch { position = new Vector2(300, 500), phase = TouchPhase.Began });
            Engine.Frame();
            Input.SetTouches(new Touch { position = new Vector2(200, 500), phase = TouchPhase.Moved });
            Engine.Run(0.5f);
            Vector3[] after = { monster.position, bullet.position, rocket.position, ring.eulerAngles, Camera.main.transform.position };
            for (int i = 0; i < before.Length; i++)
            {
                AssertAt(before[i], after[i]);
            }
            Assert.False(cannon.GetComponent<Animator>().GetBool("open"));
            Assert.Single(State.Monsters);
        }

        [Fact]
        public void NextDoesNothingWhilePaused()
        {
            Play(1);
            Escape();
            // next is forced on, so only the pause can stop the click; the wave stays at 0.
            Find<Collider>("next").enabled = true;
            Click("next");
            Assert.Equal(0, Wave);
        }
    }
}
