using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

namespace GalaxyDefenseII
{
    /// <summary>
    /// The game's shared state, kept from level to level. The sound and music flags, the gems and
    /// the passed mission are read back from PlayerPrefs.
    /// </summary>
    public class StaticVariables
    {
        private static StaticVariables instance;

        public StaticVariables()
        {
            GameSound = PlayerPrefs.GetInt("gameSound", 1) == 1;
            GameMusic = PlayerPrefs.GetInt("gameMusic", 1) == 1;
            TotalGem = PlayerPrefs.GetInt("gem", 0);
            PassedMission = PlayerPrefs.GetInt("passedMission", 0);
            // Coins start at 100 and are carried from level to level.
            TotalMoney = 100;
            CurrentMission = 1;
            NumberOfMission = 21;
            RatioWidth = ((float)Screen.width / Screen.height) / (576f / 1024f);
            Monsters = new List<GameObject>();
        }

        public static StaticVariables Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StaticVariables();
                }
                return instance;
            }
        }

        public bool GameSound { get; set; }
        public bool GameMusic { get; set; }
        public bool GamePause { get; set; }
        public bool GameOver { get; set; }
        public bool IsBuying { get; set; }
        public bool IsBuyingBom { get; set; }
        public bool IsTouchCannon { get; set; }

        public ObscuredInt TotalGem { get; set; }
        public ObscuredInt TotalMoney { get; set; }
        public ObscuredInt Star { get; set; }
        public ObscuredInt CurrentMission { get; set; }
        public ObscuredInt PassedMission { get; set; }
        public ObscuredInt NumberOfMission { get; set; }
        public ObscuredInt NumberOfWave { get; set; }
        public ObscuredInt CurrentWave { get; set; }
        public ObscuredInt CountLives { get; set; }

        /// <summary>
        /// Screen width against the 576 x 1024 layout: 1 on that screen, more on wider ones.
        /// </summary>
        public float RatioWidth { get; set; }

        /// <summary>
        /// The monsters on the field, in the order they came.
        /// </summary>
        public List<GameObject> Monsters { get; private set; }

        public void SaveGem()
        {
            PlayerPrefs.SetInt("gem", TotalGem);
        }

        public int CountMonster()
        {
            return Monsters.Count;
        }

        public void RemoveMonster(GameObject monster)
        {
            Monsters.Remove(monster);
        }
    }
}
