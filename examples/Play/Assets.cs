// What Unity's scene and prefab files would hold for the game: the levels "menu", "mission" and
// "gamePlay" and the prefabs loaded through Resources, made with the engine stand-in's host calls.
// Art and sound are not here: objects only carry the names, tags, layers, colliders and
// components the scripts look up. Prefabs no script looks inside are left to Resources' blanks.
using GalaxyDefenseII;
using UnityEngine;

/// <summary>
/// Registers builders for the levels "menu", "mission" and "gamePlay" in Engine.Scenes, and builds
/// every prefab the game loads by path and puts it into Resources. Load has to run before the first
/// level loads and before anything calls Resources.Load. Scene builders run only when their level
/// is loaded, but the prefabs are made at once. Every object comes from Make, which sets its name,
/// tag, parent and position. The names and tags chosen here are the ones the game's scripts look up
/// with GameObject.Find and FindGameObjectWithTag. GamePlayScene draws paths and markers from Spots
/// and Base, and Program places its cannons on Spots.
/// </summary>
public static class Assets
{
    /// <summary>The x of the four paths of each mission, down from the top; they meet and go on
    /// to the base together.</summary>
    static readonly float[] pathX = { -3.6f, -1.2f, 1.2f, 3.6f };

    /// <summary>Free spots by the paths, where cannons may stand.</summary>
    public static readonly Vector3[] Spots =
    {
        new Vector3(-2.4f, -0.5f), new Vector3(0, -0.5f), new Vector3(-2.4f, -1.5f),
        new Vector3(0, -1.5f), new Vector3(-2.4f, 3), new Vector3(0, 3)
    };

    /// <summary>
    /// Last node of every path, and the position of the "base" collider.
    /// </summary>
    public static readonly Vector3 Base = new Vector3(-1.2f, -3.4f);

    /// <summary>
    /// Only the scene builders are stored here. The prefabs are built now: thirty cannons, thirty
    /// bullets, twenty monsters, two animation prefabs, four sounds and three popups.
    /// </summary>
    public static void Load()
    {
        Engine.Scenes["menu"] = MenuScene;
        Engine.Scenes["mission"] = MissionScene;
        Engine.Scenes["gamePlay"] = GamePlayScene;
        // Type and level are single digits, so joining them gives unique names. For example, type
        // 3 level 2 makes "cannons/cannon32" and "bullets/bullet32".
        for (int type = 1; type <= 6; type++)
        {
            for (int level = 1; level <= 5; level++)
            {
                Resources.Add("cannons/cannon" + type + level, CannonPrefab(type, level));
                // The bullet's tag equals its name, for example "bullet32".
                GameObject bullet = Make("bullet" + type + level, null, "bullet" + type + level);
                bullet.AddComponent<CircleCollider2D>().radius = 0.1f;
                // Type 6 bullets get RocketController, with their own AudioSource and
                // SpriteRenderer, instead of BulletControl.
                if (type == 6)
                {
                    bullet.AddComponent<AudioSource>();
                    bullet.AddComponent<SpriteRenderer>();
                    bullet.AddComponent<RocketController>();
                }
                else
                {
                    // One BulletControl class serves types 1 to 5, and m_Type tells them apart.
                    bullet.AddComponent<BulletControl>().m_Type = type;
                }
                Resources.Add("bullets/bullet" + type + level, bullet);
            }
        }
        // Twenty monster types match GamePlay.TurnMonster, which caps the type at 20.
        for (int type = 1; type <= 20; type++)
        {
            // All monsters share the tag "monster" and sit at y 8, above the top path node at 5.6.
            GameObject monster = Make("monster" + type, null, "monster", 0, 8);
            monster.AddComponent<CircleCollider2D>().radius = 0.3f;
            monster.AddComponent<Animator>();
            monster.AddComponent<MonsterController>();
            // The red bar is a child of hp_bar, not of the monster itself.
            Make("shadow", monster.transform);
            Make("hp_bar_red", Make("hp_bar", monster.transform).transform);
            Resources.Add("monsters/monster" + type, monster);
        }
        // AddComponent returns the component, so .gameObject gives back the new object for
        // registering.
        Resources.Add("cannons/pother", Make("pother").AddComponent<AnimationPother>().gameObject);
        Resources.Add("cannons/ani_upgrade", Make("ani_upgrade").AddComponent<AnimationUpgrade>().gameObject);
        foreach (string sound in new[] { "buildCannon", "soundFreeze", "soundLaze", "upgrade" })
        {
            GameObject o = Make(sound);
            // Each sound gets a one-second clip, next to SoundBullet.
            o.AddComponent<AudioSource>().clip = new AudioClip { length = 1f };
            o.AddComponent<SoundBullet>();
            Resources.Add("sounds/" + sound, o);
        }
        Resources.Add("popups/win", WinPopup());
        Resources.Add("popups/lose", LosePopup());
        Resources.Add("popups/purchase", PurchasePopup());
    }

    /// <summary>
    /// The parent is set before localPosition. With a parent, x and y are relative to it; with a
    /// null parent, they are world coordinates.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, string tag = "Untagged", float x = 0, float y = 0)
    {
        GameObject o = new GameObject(name);
        o.tag = tag;
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    /// <summary>An NGUI button: its collider takes the touches, its source plays the click.</summary>
    static T Button<T>(string name, Transform parent, float x = 0, float y = 0) where T : MonoBehaviour
    {
        GameObject o = Make(name, parent, "Untagged", x, y);
        // ButtonBom and ButtonPurchase reach this collider and source through collider and audio.
        o.AddComponent<Collider>();
        o.AddComponent<AudioSource>();
        o.AddComponent<UISprite>();
        return o.AddComponent<T>();
    }

    static GameObject MainCamera()
    {
        // The "MainCamera" tag is what lets Camera.main find this camera. z -10 puts it in front
        // of objects made at z 0, and orthographic size 5.12 shows 10.24 units from top to bottom.
        GameObject o = Make("Main Camera", null, "MainCamera");
        o.transform.position = new Vector3(0, 0, -10);
        o.AddComponent<Camera>().orthographicSize = 5.12f;
        return o;
    }

    /// <summary>
    /// Each level gets one door object, holding DoorControl and its Animator.
    /// </summary>
    static void Door()
    {
        GameObject door = Make("door");
        door.AddComponent<Animator>();
        door.AddComponent<DoorControl>();
    }

    static void CheckBoxes(Transform parent)
    {
        // Each checkbox keeps its "select" child sprite in select.
        SoundCheckBox sound = Button<SoundCheckBox>("sound", parent);
        sound.select = Make("select", sound.transform).AddComponent<UISprite>().transform;
        MusicCheckBox music = Button<MusicCheckBox>("music", parent);
        music.select = Make("select", music.transform).AddComponent<UISprite>().transform;
    }

    static void MenuScene()
    {
        MainCamera();
        Door();
        Make("background").AddComponent<MenuBackground>();
        Make("plane", null, "Untagged", 4, 3).AddComponent<MenuPlane>();
        Black black = Make("black").AddComponent<Black>();
        for (int i = 0; i < 3; i++)
        {
            // The three black objects stand 16.9 apart along x: at 0, 16.9 and 33.8.
            black.black[i] = Make("black" + i, null, "Untagged", 16.9f * i);
        }
        Make("light").AddComponent<LightRotate>();
        Make("planet").AddComponent<Rotate>();
        Make("money", null, "Untagged", 0, 4.5f).AddComponent<MenuMoney>();
        // Made at the root, with a null parent, so the GameObject.Find calls in the list below
        // reach them by name.
        CheckBoxes(null);
        Menu menu = Make("menu").AddComponent<Menu>();
        // Menu.SetEnableButtons switches the colliders of these five buttons while the purchase
        // popup is open.
        menu.buttons = new[]
        {
            Button<ButtonNextPopup>("play", null).gameObject,
            Button<ButtonPurchase>("purchase", null).gameObject,
            Button<IconGame1>("icon_game", null).gameObject,
            GameObject.Find("sound"),
            GameObject.Find("music")
        };
    }

    static void MissionScene()
    {
        MainCamera().AddComponent<CameraMission>();
        Door();
        Transform missions = Make("mission").transform;
        // Twenty-one markers, matching NumberOfMission, stand 5 units apart: mission1 at x 0,
        // mission21 at x 100.
        for (int i = 1; i <= 21; i++)
        {
            Make("mission" + i, missions, "Untagged", 5 * (i - 1));
        }
        Make("target").AddComponent<Target>();
        Make("music").AddComponent<AudioSource>().gameObject.AddComponent<Mision>();
        // Program clicks "prev" and "play" by these names.
        Button<ButtonPrevMission>("prev", null);
        Button<ButtonReplay>("play", null);
        Button<ButtonMenu>("back", null);
        Button<ButtonPurchase>("purchase", null);
    }

    static void GamePlayScene()
    {
        GameObject camera = MainCamera();
        // AirCraftController reaches CameraController through Camera.main, which is why it sits on
        // this camera.
        camera.AddComponent<CameraController>();
        camera.AddComponent<GamePlay>();
        Door();

        // Local y -6.5 matches Shop's hidePoint. ButtonCannon finds the shop by the "shop" tag,
        // and the collider lets the tab take clicks.
        GameObject shop = Make("shop", camera.transform, "shop", 0, -6.5f);
        shop.AddComponent<Collider>();
        shop.AddComponent<Shop>();
        for (int type = 1; type <= 6; type++)
        {
            // Icons cannon1 to cannon6 stand at x -2.5 to 2.5, in 1-unit steps. Program presses
            // them by these names.
            Button<ButtonCannon>("cannon" + type, shop.transform, type - 3.5f).typeOfCannon = type;
        }

        // Tagged "control" so ButtonBom and ButtonCannon can find it; they close the panel after a
        // purchase.
        GameObject control = Make("control", null, "control", 0, 4.8f);
        control.AddComponent<ControlPanel>();
        Button<ButtonNext>("next", control.transform, 2);
        Button<ButtonBom>("bom", control.transform, 1);
        Button<ButtonPurchase>("purchase", control.transform, -1);
        Make("wave", control.transform).AddComponent<PanelWaveAndLive>();

        // Tagged "upgrade" so ButtonUpgrade and ButtonSell can find it and call into Upgrade.
        Upgrade upgrade = Make("upgrade", camera.transform, "upgrade").AddComponent<Upgrade>();
        upgrade.labLevel = Make("level", upgrade.transform).AddComponent<UILabel>();
        upgrade.labPrice = Make("price", upgrade.transform).AddComponent<UILabel>();
        upgrade.labDame = Make("dame", upgrade.transform).AddComponent<UILabel>();
        upgrade.labRange = Make("range", upgrade.transform).AddComponent<UILabel>();
        upgrade.labReload = Make("reload", upgrade.transform).AddComponent<UILabel>();
        upgrade.labValue = Make("value", upgrade.transform).AddComponent<UILabel>();
        Button<ButtonUpgrade>("btnUpgrade", upgrade.transform, 0, 1);
        Button<ButtonSell>("btnSell", upgrade.transform, 0, -1);

        // Starts off screen at x -10. GamePlay moves it to the origin when Escape pauses the game.
        GameObject pause = Make("pause", null, "pause", -10);
        Button<ButtonResume>("resume", pause.transform);
        Button<ButtonMenu>("btnMenu", pause.transform, 0, -1);
        CheckBoxes(pause.transform);

        GameObject cycle = Make("cycle", null, "cycle", 10);
        cycle.AddComponent<SpriteRenderer>();
        cycle.AddComponent<Cycle>();
        Make("rada", cycle.transform).AddComponent<SpriteRenderer>();

        // Tagged "cyclebom" so ButtonBom and AirCraftController can find it. Its collider, radius
        // 1.2, starts disabled.
        GameObject bom = Make("cyclebom", null, "cyclebom", -10);
        bom.AddComponent<CircleCollider2D>().radius = 1.2f;
        bom.GetComponent<CircleCollider2D>().enabled = false;
        bom.AddComponent<CycleBom>();
        for (int i = 1; i <= 3; i++)
        {
            Make("cycle_" + i, bom.transform);
        }
        // AirCraftController stores (-6, 6) in Start as the point it flies back to.
        Make("aircraft", null, "aircraft", -6, 6).AddComponent<AirCraftController>();

        int unavailable = LayerMask.NameToLayer("unavailable");
        // Each route runs straight down from y 5.6 to y 2, slants to (-1.2, 0.4), then goes down
        // to Base. All four routes therefore share the same last segment.
        for (int k = 0; k < 4; k++)
        {
            Vector3[] nodes = { new Vector3(pathX[k], 5.6f), new Vector3(pathX[k], 2), new Vector3(-1.2f, 0.4f), Base };
            // The same nodes are copied into 21 paths named path_<mission>_<route>, so every
            // mission uses the same four routes.
            for (int mission = 1; mission <= 21; mission++)
            {
                iTweenPath path = Make("path").AddComponent<iTweenPath>();
                path.pathName = "path_" + mission + "_" + (k + 1);
                path.nodes.AddRange(nodes);
            }
            // Every segment is split into steps of at least 0.8 units, with at least one step. A
            // circle goes at each step end, including both ends of the segment.
            for (int i = 0; i + 1 < nodes.Length; i++)
            {
                // For example, from (-3.6, 5.6) to (-3.6, 2) the distance is 3.6. 3.6 / 0.8 = 4.5
                // is cut to 4, so circles land at t 0, 0.25, 0.5, 0.75 and 1.
                int steps = System.Math.Max(1, (int)(Vector3.Distance(nodes[i], nodes[i + 1]) / 0.8f));
                for (int s = 0; s <= steps; s++)
                {
                    GameObject zone = Make("unavailable");
                    zone.layer = unavailable;
                    zone.transform.position = Vector3.Lerp(nodes[i], nodes[i + 1], (float)s / steps);
                    zone.AddComponent<CircleCollider2D>().radius = 0.45f;
                }
            }
        }
        // The base collider keeps its default radius.
        Make("base", null, "base", Base.x, Base.y).AddComponent<CircleCollider2D>();
        foreach (Vector3 spot in Spots)
        {
            // One "available" marker goes on each spot in Spots.
            GameObject marker = Make("available", null, "Untagged", spot.x, spot.y);
            marker.AddComponent<SpriteRenderer>();
            marker.AddComponent<AvaiableController>();
        }
    }

    /// <summary>A built cannon of that type and level; at level 1, the one the shop sells,
    /// dragged by BuyCannon.</summary>
    static GameObject CannonPrefab(int type, int level)
    {
        GameObject cannon = Make("cannon" + type + level);
        // The dragged shop cannon and built cannons share a 0.35 collider.
        cannon.AddComponent<CircleCollider2D>().radius = 0.35f;
        cannon.AddComponent<Animator>();
        cannon.AddComponent<AudioSource>();
        GameObject accept = Make("accept", cannon.transform);
        accept.AddComponent<MeshRenderer>();
        accept.AddComponent<tk2dSprite>();
        Make("shadow", cannon.transform);
        // Type 2 has a "fire" child with its own AudioSource, and a "flame" particle emitter under
        // that child.
        if (type == 2)
        {
            GameObject fire = Make("fire", cannon.transform);
            fire.AddComponent<AudioSource>();
            Make("flame", fire.transform).AddComponent<ParticleEmitter>();
        }
        if (type == 4)
        {
            // Type 4 gets a LineRenderer and Electric on the cannon itself, plus an "electric"
            // child.
            cannon.AddComponent<LineRenderer>();
            cannon.AddComponent<Electric>();
            Make("electric", cannon.transform);
        }
        // Level 1 is the shop's cannon: it gets BuyCannon and keeps the default layer. Levels 2 to
        // 5 go on the "cannon" layer with CannonControllerExtent.
        if (level == 1)
        {
            cannon.AddComponent<BuyCannon>().typeOfCannon = type;
        }
        else
        {
            cannon.layer = LayerMask.NameToLayer("cannon");
            CannonControllerExtent controller = cannon.AddComponent<CannonControllerExtent>();
            controller.typeOfCannon = type;
            controller.levelOfCannon = level;
        }
        return cannon;
    }

    static GameObject WinPopup()
    {
        GameObject win = Make("win");
        win.AddComponent<AudioSource>();
        win.AddComponent<Win>();
        // The three star sprites start disabled and are held in order in ShowStar.stars.
        ShowStar stars = Make("stars", win.transform).AddComponent<ShowStar>();
        stars.stars = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            stars.stars[i] = Make("star" + i, stars.transform).transform;
            stars.stars[i].gameObject.AddComponent<UISprite>().enabled = false;
        }
        Make("gem", win.transform).AddComponent<UILabel>().gameObject.AddComponent<GemBonus>();
        ButtonMenu menu = Button<ButtonMenu>("btnMenu", win.transform);
        menu.isOver = true;
        // Next, replay and menu share the "buttonwin" tag, and their colliders start off.
        foreach (MonoBehaviour button in new MonoBehaviour[] { Button<ButtonNextPopup>("next", win.transform), Button<ButtonReplay>("replay", win.transform), menu })
        {
            button.tag = "buttonwin";
            button.collider.enabled = false;
        }
        return win;
    }

    static GameObject LosePopup()
    {
        GameObject lose = Make("lose");
        lose.AddComponent<AudioSource>();
        lose.AddComponent<Lose>();
        Button<ButtonReplay>("replay", lose.transform);
        Button<ButtonMenu>("btnMenu", lose.transform).isOver = true;
        return lose;
    }

    static GameObject PurchasePopup()
    {
        GameObject popup = Make("purchase");
        ConvertCoin ok = Button<ConvertCoin>("ok", popup.transform);
        // The ok button is tagged "buttonok" and holds the gem and coin labels and the slider.
        ok.tag = "buttonok";
        ok.labGem = Make("gem", popup.transform).AddComponent<UILabel>();
        ok.labCoin = Make("coin", popup.transform).AddComponent<UILabel>();
        ok.slider = Make("slider", popup.transform).AddComponent<UISlider>();
        Button<ButtonAdd>("add", popup.transform);
        Button<ButtonSub>("sub", popup.transform);
        // The close button is given the popup's root object.
        Button<ButtonClosePurchase>("close", popup.transform).popup = popup;
        return popup;
    }
}
