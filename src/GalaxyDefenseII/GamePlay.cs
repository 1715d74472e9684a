/*
 * Runs one mission from the main camera. Start resets the shared wave count, lives and flags. Each
 * frame, Update first checks pause and loss, then spawns queued monsters, one every 1.5 seconds.
 * When the queue is empty and the field is clear, the next wave starts 5 seconds later, or the
 * mission is won after the last wave. A win or a loss sets GameOver, which stops Update, and loads
 * a popup; a win also scores stars and saves progress.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// Runs the current mission: the waves of monsters, the win, the loss and the pause.
    /// </summary>
    public class GamePlay : MonoBehaviour
    {
        /// <summary>
        /// Seconds between monsters of one wave; waveTime is the pause between a clear field and
        /// the next wave.
        /// </summary>
        private float spawnTime = 1.5f;
        private float waveTime = 5.0f;
        private float countTime;

        /// <summary>
        /// Types of the monsters still to come, one every spawnTime.
        /// </summary>
        private Queue<int> monsters = new Queue<int>();

        void Start()
        {
            StaticVariables.Instance.CurrentWave = 0;
            // Integer division: mission 1 has 5 waves, mission 7 has 7 and mission 21 has 12.
            StaticVariables.Instance.NumberOfWave = 5 + StaticVariables.Instance.CurrentMission / 3;
            StaticVariables.Instance.CountLives = 20;
            StaticVariables.Instance.GameOver = false;
            StaticVariables.Instance.GamePause = false;
            // Monsters is shared state that lasts across levels, so it is emptied for the new
            // mission.
            StaticVariables.Instance.Monsters.Clear();
        }

        void Update()
        {
            if (StaticVariables.Instance.GameOver)
            {
                return;
            }
            if (Input.GetKeyUp(KeyCode.Escape) && !StaticVariables.Instance.GamePause)
            {
                StaticVariables.Instance.GamePause = true;
                GameObject.FindGameObjectWithTag("pause").transform.position = Vector3.zero;
            }
            if (StaticVariables.Instance.GamePause)
            {
                return;
            }
            // Lives are checked before spawning, so a loss stops the waves at once.
            if (StaticVariables.Instance.CountLives <= 0)
            {
                StaticVariables.Instance.GameOver = true;
                Instantiate(Resources.Load("popups/lose"));
                return;
            }

            countTime += Time.deltaTime;
            if (monsters.Count > 0)
            {
                if (countTime >= spawnTime)
                {
                    countTime = 0;
                    SpawnMonster(monsters.Dequeue());
                }
            }
            else if (StaticVariables.Instance.CountMonster() > 0)
            {
                // The next wave waits for a clear field.
                countTime = 0;
            }
            else if (StaticVariables.Instance.CurrentWave >= StaticVariables.Instance.NumberOfWave)
            {
                // Reached only after the last wave, with nothing queued and the field clear.
                Win();
            }
            else if (countTime >= waveTime)
            {
                // countTime counts from the moment the field cleared. At the start, with wave 0,
                // it also waits 5 seconds.
                TurnMonster();
            }
        }

        /// <summary>
        /// Starts the next wave: 5 + wave monsters of type mission + wave - 1, at most 20.
        /// </summary>
        public void TurnMonster()
        {
            if (StaticVariables.Instance.CurrentWave >= StaticVariables.Instance.NumberOfWave)
            {
                return;
            }
            StaticVariables.Instance.CurrentWave++;
            int wave = StaticVariables.Instance.CurrentWave;
            // For example, mission 1 wave 1 gives six monsters of type 1. Mission 20 wave 3 would
            // give type 22, which is capped to 20.
            int type = Mathf.Min(20, StaticVariables.Instance.CurrentMission + wave - 1);
            for (int i = 0; i < 5 + wave; i++)
            {
                monsters.Enqueue(type);
            }
            // Set to spawnTime so the wave's first monster comes on the next update.
            countTime = spawnTime;
        }

        private void SpawnMonster(int type)
        {
            GameObject monster = Instantiate(Resources.Load("monsters/monster" + type)) as GameObject;
            monster.GetComponent<MonsterController>().SetType(type);
            StaticVariables.Instance.Monsters.Add(monster);
        }

        private void Win()
        {
            StaticVariables.Instance.GameOver = true;
            int lives = StaticVariables.Instance.CountLives;
            // Lives start at 20. 20 or more lives give 3 stars, 10 to 19 give 2, and fewer give 1.
            if (lives >= 20)
            {
                StaticVariables.Instance.Star = 3;
            }
            else if (lives >= 10)
            {
                StaticVariables.Instance.Star = 2;
            }
            else
            {
                StaticVariables.Instance.Star = 1;
            }
            // Saved only when this mission is beyond the best one passed so far.
            if (StaticVariables.Instance.PassedMission < StaticVariables.Instance.CurrentMission)
            {
                StaticVariables.Instance.PassedMission = StaticVariables.Instance.CurrentMission;
                PlayerPrefs.SetInt("passedMission", StaticVariables.Instance.PassedMission);
            }
            Instantiate(Resources.Load("popups/win"));
        }
    }
}
