/*
 * Drives the menu, mission map, sound flags, timed effects and gem popup through Engine and checks
 * what a player would see and hear. Tests that depend on a flag or screen ratio set State before
 * Load, then advance time with Engine.Run or Engine.Frame and read positions, labels, volumes or
 * alpha. Log.Of captures console output for the checks that only leave printed text, such as the
 * store link and the Reporter GUI.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace GalaxyDefenseII.Tests
{
    static class Log
    {
        /// <summary>
        /// Runs act with Console.Out pointed at a fresh StringWriter and returns what was written.
        /// The finally block puts the previous writer back even when act throws, so a failed
        /// assertion inside act cannot leave later code writing into this buffer. Console.Out is
        /// process-wide, so anything printed during act is captured, not only act's own output.
        /// </summary>
        public static string Of(Action act)
        {
            TextWriter old = Console.Out;
            StringWriter text = new StringWriter();
            Console.SetOut(text);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(old);
            }
            return text.ToString();
        }
    }

    public class MenuDecorTests : GameTest
    {
        static float X(string name)
        {
            return Find<Transform>(name).position.x;
        }

        [Fact]
        public void BackdropDriftsTurnsAndLoops()
        {
            Load("menu");
            Engine.Run(0.5f);
            Assert.Equal(53.33, Find<Transform>("planet").eulerAngles.y, 0.01);
            Assert.Equal(332.5, Find<Transform>("light").eulerAngles.z, 0.01);
            // The 124 extra seconds let the background drift to -6.4 and the black tiles cycle.
            // The gaps x2-x1 and x0-x2 can only match when black0 has wrapped around to sit after
            // black2, with the strip still evenly spaced.
            Engine.Run(124);
            Assert.Equal(-6.4, X("background"), 0.01);
            float[] x = { X("black0"), X("black1"), X("black2") };
            Assert.Equal(x[2] - x[1], x[0] - x[2], 0.01);
        }

        [Fact]
        public void PlaneFliesBackWithNewSpeed()
        {
            Load("menu");
            Transform plane = Find<Transform>("plane");
            float last = plane.position.x;
            // Steps one frame at a time while x keeps falling or holding, and stops on the first
            // frame it jumps right. The cap of 400 frames ends the wait if the plane never comes
            // back.
            for (int i = 0; i < 400 && plane.position.x <= last; i++)
            {
                last = plane.position.x;
                Engine.Frame();
            }
            // last is the final x before the jump, so the plane must have passed -11 before it is
            // put back at (4, 3).
            Assert.True(last <= -11);
            Assert.Equal(4, plane.position.x, 1e-3);
            Assert.Equal(3, plane.position.y, 1e-3);
            Engine.Frame();
            // The step 4 - x is the plane's leftward move in its first frame after the restart,
            // and times 30 it must fall between 0.3 and 0.8.
            Assert.InRange((4 - plane.position.x) * 30, 0.3f, 0.8f);
        }

        [Fact]
        public void MoneyAndWavePanelFollowScreenRatio()
        {
            // The ratio is set before Load, and the asserted money x of -3.32 and wave x of 376
            // are the values for a width ratio of 1.5.
            State.RatioWidth = 1.5f;
            Load("menu");
            Assert.Equal(-3.32, X("money"), 1e-3);
            Load("gamePlay");
            Assert.Equal(376, Find<Transform>("wave").localPosition.x, 1e-3);
        }

        [Fact]
        public void StoreIconOpensGamePage()
        {
            Load("menu");
            // The store link is checked through the console, where the OpenURL call shows up as
            // printed text.
            Assert.Contains("OpenURL market://details?id=com.Pelvetro.TowerDefense", Log.Of(() => Click("icon_game")));
        }
    }

    public class SoundTests : GameTest
    {
        /// <summary>
        /// Returns the tick sprite, the child named select under the box object, whose enabled flag
        /// shows the box's state.
        /// </summary>
        static UISprite Tick(string box)
        {
            return GameObject.Find(box).transform.FindChild("select").GetComponent<UISprite>();
        }

        [Fact]
        public void CheckBoxesFlipFlagsAndSprites()
        {
            Load("menu");
            UISprite sound = Tick("sound");
            UISprite music = Tick("music");
            // One click on each box turns both flags off and hides both ticks, so both boxes start
            // checked after a menu load.
            Click("sound");
            Click("music");
            Assert.False(State.GameSound);
            Assert.False(sound.enabled);
            Assert.False(State.GameMusic);
            Assert.False(music.enabled);
        }

        [Fact]
        public void ResumeSavesFlagsForNextStart()
        {
            Load("gamePlay");
            State.GamePause = true;
            Click("sound");
            // Resume clears the pause and stores the flags. A new StaticVariables reads them back:
            // sound was clicked and is saved as off, while music was never clicked and stays on.
            Click("resume");
            Assert.False(State.GamePause);
            StaticVariables next = new StaticVariables();
            Assert.False(next.GameSound);
            Assert.True(next.GameMusic);
        }

        [Fact]
        public void EffectSoundsFollowSoundFlag()
        {
            AudioSource fire = new GameObject("fire").AddComponent<AudioSource>();
            fire.gameObject.AddComponent<Fire>();
            GameObject bolt = new GameObject("bolt");
            AudioSource zap = bolt.AddComponent<AudioSource>();
            bolt.AddComponent<Electric>().SetTarget(new GameObject("monster"));
            // One frame with GameSound on brings the fire and electric sources to their full
            // volumes of 0.5 and 0.4.
            Engine.Frame();
            Assert.Equal(0.5, fire.volume, 1e-3);
            Assert.Equal(0.4, zap.volume, 1e-3);

            // After the flag goes false, one frame is enough to zero the fire and zap sources that
            // are already running. A newly spawned laser sound never starts, and a new ControlBang
            // disables its own source.
            State.GameSound = false;
            AudioSource shot = Spawn("sounds/soundLaze", Vector3.zero).GetComponent<AudioSource>();
            GameObject bang = new GameObject("bang");
            AudioSource boom = bang.AddComponent<AudioSource>();
            bang.AddComponent<ControlBang>();
            Engine.Frame();
            Assert.Equal(0, fire.volume, 1e-3);
            Assert.Equal(0, zap.volume, 1e-3);
            Assert.False(shot.isPlaying);
            Assert.False(boom.enabled);
        }

        [Fact]
        public void MusicOffMutesMapAndEndPopups()
        {
            State.GameMusic = false;
            Load("mission");
            AudioSource music = Find<AudioSource>("music");
            Assert.False(music.isPlaying);
            AudioSource win = Spawn("popups/win", Vector3.zero).GetComponent<AudioSource>();
            AudioSource lose = Spawn("popups/lose", Vector3.zero).GetComponent<AudioSource>();
            // Music off at load leaves the map music stopped, yet a second later it is playing at
            // volume 0. The win and lose popups spawned meanwhile are muted the same way, so these
            // checks look at volume and not only at isPlaying.
            Engine.Run(1);
            Assert.True(music.isPlaying);
            Assert.Equal(0, music.volume, 1e-3);
            Assert.Equal(0, win.volume, 1e-3);
            Assert.Equal(0, lose.volume, 1e-3);
        }
    }

    public class EffectTests : GameTest
    {
        /// <summary>
        /// Asserts that effect still exists 0.1 s before its lifetime ends and is gone 0.1 s after,
        /// counted from the current time, so call it straight after the effect is made. The != and
        /// == go through UnityEngine.Object's operators, under which a destroyed object compares
        /// equal to null.
        /// </summary>
        static void Lives(GameObject effect, float seconds)
        {
            Engine.Run(seconds - 0.1f);
            Assert.True(effect != null);
            Engine.Run(0.2f);
            Assert.True(effect == null);
        }

        [Fact]
        public void EffectsEndOnTime()
        {
            Lives(Spawn("cannons/pother", Vector3.zero), 0.55f);
            Lives(Spawn("cannons/ani_upgrade", Vector3.zero), 0.8f);
            GameObject sound = Spawn("sounds/upgrade", Vector3.zero);
            // The upgrade sound needs one frame to begin playing before its 1 s lifetime is
            // checked.
            Engine.Frame();
            Assert.True(sound.GetComponent<AudioSource>().isPlaying);
            Lives(sound, 1f);
            GameObject freeze = new GameObject("freeze");
            // With _iType 8 the freeze effect lives 2 s.
            freeze.AddComponent<ControlFreeze>()._iType = 8;
            Lives(freeze, 2f);
        }

        [Fact]
        public void SmokeAndCraterFade()
        {
            GameObject smoke = new GameObject("smoke");
            Material haze = smoke.AddComponent<SpriteRenderer>().material;
            smoke.AddComponent<Smoke>();
            GameObject hole = new GameObject("hole");
            Material crater = hole.AddComponent<SpriteRenderer>().material;
            hole.AddComponent<HoleBang>();
            // Smoke and hole are made together, so times here add up from zero. The smoke is half
            // faded at 1.5 s and gone by about 3 s. The crater is still opaque at 3.9 s (1.5 + 1.6
            // + 0.8), half faded at 5.0 s and gone about a second after that.
            Engine.Run(1.5f);
            Assert.Equal(0.5, haze.color.a, 0.02);
            Lives(smoke, 1.5f);
            Engine.Run(0.8f);
            Assert.Equal(1, crater.color.a, 1e-3);
            Engine.Run(1.1f);
            Assert.Equal(0.5, crater.color.a, 0.04);
            Lives(hole, 1f);
        }

        [Fact]
        public void ParticlesTakeTheirSortingLayer()
        {
            GameObject sparks = new GameObject("sparks");
            sparks.AddComponent<ParticleEmitter>();
            Renderer look = sparks.AddComponent<MeshRenderer>();
            sparks.AddComponent<ParticleSortLayerScript>();
            // One frame is enough for the sort script to move the renderer to layer Backgrounds,
            // order 95.
            Engine.Frame();
            Assert.Equal("Backgrounds", look.sortingLayerName);
            Assert.Equal(95, look.sortingOrder);
        }

        [Fact]
        public void ReporterGuiDrawsTheLog()
        {
            GameObject console = new GameObject("console");
            console.AddComponent<Reporter>();
            console.AddComponent<ReporterGUI>();
            // The message is logged before the frame, and the GUI prints it with a [Reporter]
            // prefix during that frame.
            Debug.Log("wave 1");
            Assert.Contains("[Reporter] wave 1", Log.Of(() => Engine.Frame()));
        }
    }

    public class GemTests : GameTest
    {
        static string Gems
        {
            get { return Find<UILabel>("gem").text; }
        }

        /// <summary>
        /// Sets the gem total before Load so the menu starts with it, then opens the popup through
        /// the purchase button.
        /// </summary>
        static void OpenPopup(int gems)
        {
            State.TotalGem = gems;
            Load("menu");
            Click("purchase");
        }

        [Fact]
        public void PopupTurnsGemsIntoCoins()
        {
            OpenPopup(10);
            // The open popup turns off the play button's collider, and close turns it back on.
            Assert.False(Find<Collider>("play").enabled);
            // add, add, sub leaves 1 gem chosen, shown as 30 coins. The slider at 0.5 then picks
            // half of the 10 gems, and ok spends them: 5 gems remain, coins reach 250 and the
            // saved gem key holds 5.
            Click("add");
            Click("add");
            Click("sub");
            Assert.Equal("1", Gems);
            Assert.Equal("30", Find<UILabel>("coin").text);
            Find<UISlider>("slider").value = 0.5f;
            // The frame lets the popup pick up the slider value before ok is clicked.
            Engine.Frame();
            Click("ok");
            Assert.Equal(5, (int)State.TotalGem);
            Assert.Equal(250, (int)State.TotalMoney);
            Assert.Equal(5, PlayerPrefs.GetInt("gem"));
            Click("close");
            Assert.Null(GameObject.Find("purchase(Clone)"));
            Assert.True(Find<Collider>("play").enabled);
        }

        [Fact]
        public void AddCountsOneGemUpToAllAndSubDownToNone()
        {
            // With 41 gems, sub stops at 0 instead of going below it, and add with the slider at 1
            // stays at the full 41 instead of reaching 42.
            OpenPopup(41);
            Click("add");
            Assert.Equal("1", Gems);
            Click("sub");
            Click("sub");
            Assert.Equal("0", Gems);
            Find<UISlider>("slider").value = 1;
            Engine.Frame();
            Click("add");
            Assert.Equal("41", Gems);
        }
    }

    public class MissionSelectTests : GameTest
    {
        /// <summary>
        /// Holds the mouse button down at (x, y) for one frame, so successive calls form a drag.
        /// </summary>
        static void Drag(float x, float y)
        {
            Input.SetMouse(new Vector3(x, y), true);
            Engine.Frame();
        }

        [Fact]
        public void CameraDragsWithinTheMap()
        {
            State.GamePause = true;
            Load("mission");
            Transform view = Camera.main.transform;
            // The camera starts at the left limit of -0.92. Dragging 100 pixels left moves it 1
            // unit right, which is 0.01 units per pixel. Large drags clamp at 27.28 on the right
            // and at -0.92 on the left, and y stays 0 even when the mouse moves up.
            Assert.Equal(-0.92, view.position.x, 1e-3);
            Drag(400, 500);
            Drag(300, 500);
            Assert.Equal(0.08, view.position.x, 1e-3);
            Drag(-5000, 900);
            Assert.Equal(27.28, view.position.x, 1e-3);
            Assert.Equal(0, view.position.y, 1e-3);
            Drag(5000, 900);
            Assert.Equal(-0.92, view.position.x, 1e-3);
        }

        [Fact]
        public void PrevStepsBackAndWrapsToTheLastMission()
        {
            State.CurrentMission = 4;
            Load("mission");
            // From mission 4, prev wraps to 21 with the mission marker at x -100. The next prev
            // steps to 20 and moves the marker 5 to the right, to -95.
            Click("prev");
            Assert.Equal(-100, Find<Transform>("mission").position.x, 1e-3);
            Assert.Equal(21, (int)State.CurrentMission);
            Click("prev");
            Assert.Equal(-95, Find<Transform>("mission").position.x, 1e-3);
            Assert.Equal(20, (int)State.CurrentMission);
        }

        [Fact]
        public void TargetMarksNextMission()
        {
            State.PassedMission = 3;
            Load("mission");
            // With 3 missions passed, the target sits at (15, 0.2). With all 21 passed, the next
            // test shows it is not moved and keeps y at 0.
            Vector3 p = Find<Transform>("target").position;
            Assert.Equal(15, p.x, 1e-3);
            Assert.Equal(0.2, p.y, 1e-3);
        }

        [Fact]
        public void TargetLeftAloneWhenAllPassed()
        {
            State.PassedMission = 21;
            Load("mission");
            Assert.Equal(0, Find<Transform>("target").position.y, 1e-3);
        }
    }
}
