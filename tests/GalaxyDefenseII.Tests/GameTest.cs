using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalaxyDefenseII.Tests
{
    /// <summary>Each test starts from a fresh engine, fresh shared state and the game's assets.</summary>
    public abstract class GameTest
    {
        protected GameTest()
        {
            Engine.Reset();
            typeof(StaticVariables).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UnityEngine.Random.seed = 1;
            Assets.Load();
        }

        protected static StaticVariables State
        {
            get { return StaticVariables.Instance; }
        }

        protected static T Find<T>(string name) where T : Component
        {
            return GameObject.Find(name).GetComponent<T>();
        }

        /// <summary>Loads the level and runs its first frame.</summary>
        protected static void Load(string level)
        {
            Application.LoadLevel(level);
            Engine.Frame();
        }

        protected static void Click(string name)
        {
            UICamera.Click(GameObject.Find(name));
            Engine.Frame();
        }

        /// <summary>A finger put down (or lifted) on the field at a world point, for a frame.</summary>
        protected static void Touch(Vector3 world, bool held)
        {
            Input.SetMouse(Camera.main.WorldToScreenPoint(world), held);
            Engine.Frame();
        }

        protected static void Tap(Vector3 world)
        {
            Touch(world, true);
            Touch(world, false);
        }

        /// <summary>A monster spawned as GamePlay does, and 0.2 s on its path.</summary>
        protected static MonsterController Monster(int type)
        {
            GameObject monster = Spawn("monsters/monster" + type, Vector3.zero);
            monster.GetComponent<MonsterController>().SetType(type);
            State.Monsters.Add(monster);
            Engine.Run(0.2f);
            return monster.GetComponent<MonsterController>();
        }

        protected static GameObject Spawn(string prefab, Vector3 position)
        {
            return (GameObject)Object.Instantiate(Resources.Load(prefab), position, Quaternion.identity);
        }
    }
}
