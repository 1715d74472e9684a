// The start: what the Unity player does with the first scene (an object holding LoadExtendFile)
// and the frames after it, then a player's taps and drags through the game's own buttons.
// dotnet run --project examples/Play -- <mission> <cannon types...>   (default: 1 1 5)
using System;
using System.Linq;
using GalaxyDefenseII;
using UnityEngine;

public static class Program
{
    static string level = "";

    public static void Main(string[] args)
    {
        int mission = args.Length > 0 ? int.Parse(args[0]) : 1;
        int[] cannons = args.Length > 1 ? args.Skip(1).Select(int.Parse).ToArray() : new[] { 1, 5 };
        Assets.Load();
        new GameObject("first scene").AddComponent<GalaxyDefenseII.LoadExtendFile>();
        Play(1);

        Click("play");
        Play(1);
        for (int i = 0; i < (int)StaticVariables.Instance.NumberOfMission && (int)StaticVariables.Instance.CurrentMission != mission; i++)
        {
            Click("prev");
        }
        Click("play");
        Play(1);

        Click("shop");
        Play(0.5f);

        int wave = 0;
        int placed = 0;
        for (int frame = 0; frame < 30 * 60 * 20 && !StaticVariables.Instance.GameOver; frame++)
        {
            // Each cannon, in the order given, is placed once the coins cover its price.
            if (placed < cannons.Length && StaticVariables.Instance.TotalMoney >= Cannon.Instance.GetPrice(cannons[placed] - 1))
            {
                PlaceCannon(cannons[placed], Assets.Spots[placed % Assets.Spots.Length]);
                placed++;
            }
            Play(0);
            if (wave != StaticVariables.Instance.CurrentWave)
            {
                wave = StaticVariables.Instance.CurrentWave;
                Console.WriteLine("wave {0}/{1}: lives {2}, coins {3}, monsters {4}", wave, (int)StaticVariables.Instance.NumberOfWave,
                    (int)StaticVariables.Instance.CountLives, (int)StaticVariables.Instance.TotalMoney, StaticVariables.Instance.CountMonster());
            }
        }
        if (GameObject.Find("lose(Clone)") != null)
        {
            Console.WriteLine("lost mission {0}", mission);
            return;
        }
        int gems = StaticVariables.Instance.TotalGem;
        Play(10);
        Console.WriteLine("won mission {0}: {1} stars, {2} gems", mission, (int)StaticVariables.Instance.Star, StaticVariables.Instance.TotalGem - gems);
    }

    /// <summary>Runs frames, telling each level it enters.</summary>
    static void Play(float seconds)
    {
        for (int i = 0; i == 0 || i < seconds * 30; i++)
        {
            Engine.Frame();
            if (level != Application.loadedLevelName)
            {
                level = Application.loadedLevelName;
                Console.WriteLine("level " + level);
            }
        }
    }

    static void Click(string name)
    {
        UICamera.Click(GameObject.Find(name));
        Play(0.1f);
    }

    /// <summary>Presses the shop icon, drags the cannon onto the spot and lets it go there.
    /// BuyCannon holds the cannon 1.5 units above the finger.</summary>
    static void PlaceCannon(int type, Vector3 spot)
    {
        int money = StaticVariables.Instance.TotalMoney;
        Vector3 finger = Camera.main.WorldToScreenPoint(spot - new Vector3(0, 1.5f));
        Input.SetMouse(finger, true);
        UICamera.Press(GameObject.Find("cannon" + type), true);
        Play(0.3f);
        Input.SetMouse(finger, false);
        UICamera.Press(GameObject.Find("cannon" + type), false);
        Play(0.5f);
        if (money == StaticVariables.Instance.TotalMoney)
        {
            Console.WriteLine("cannon {0} not placed: {1} coins", type, money);
        }
    }
}
