/*
 * Moves one enemy unit along a path and handles its health, death and payout. Spawning code calls
 * SetType, which loads the unit's stats from the Monster tables, scaled up by the current mission.
 * A delayed MonsterStart then sends the unit along one of four random iTween paths. Each frame
 * Update redraws the health bar, pauses or resumes movement with the global pause and game-over
 * flags, and checks for death. Bullet triggers subtract damage taken from the Cannon table or
 * start a freeze. At zero health a unit of type 11 to 20 first becomes a type 21 to 25 unit with
 * full health; a unit with m_IsUpgraded set pays money, explodes and is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalaxyDefenseII
{
    public class MonsterController : MonoBehaviour
    {
        /// <summary>
        /// A 1-based type. The Monster tables are read at typeOfMonster - 1, and Transfigure
        /// changes the value.
        /// </summary>
        public int typeOfMonster;

        private Transform m_Shadow;
        private Transform m_Health;

        /// <summary>
        /// Hits subtract from this with no floor, so it can go below zero until Update handles the
        /// death.
        /// </summary>
        private int m_CurrentHp = 1000;
        private int m_TotalHp = 1000;
        
        private int m_Value;

        private float m_Speed;
        /// <summary>
        /// A mission multiplier on base health, set in SetType and reused when the unit
        /// transfigures.
        /// </summary>
        private float m_RatioHp = 1.0f;

        private bool m_IsFreeze;
        /// <summary>
        /// When true, the next death destroys the unit. When false, a type 11 to 20 unit
        /// transfigures instead.
        /// </summary>
        private bool m_IsUpgraded;

        private int m_CurrentMission;

        private Animator m_Animator;

        private bool isDead;
        /// <summary>
        /// Tracks whether Update last left the path tween and the animator running, so pause and
        /// resume are each applied once.
        /// </summary>
        private bool isRunning;


        private static Dictionary<string, int> qd;

        void Start()
        {
            m_Animator = gameObject.GetComponent<Animator>();
            // The mission number selects the path family in SetPath.
            m_CurrentMission = (int)StaticVariables.Instance.CurrentMission;

            m_Shadow = transform.FindChild("shadow");
            // Update draws a health bar only when this child exists.
            m_Health = transform.FindChild("hp_bar");
        }

        /// <summary>
        /// Random.Range with int arguments excludes the upper bound, so the path suffix is 1 to 4,
        /// for example "path_3_2".
        /// </summary>
        private void SetPath()
        {
            //random path
            string path = "path_" + m_CurrentMission.ToString() + "_" + UnityEngine.Random.Range(1, 5).ToString();
            // Placing the unit on the first node makes the tween start at the beginning of the
            // path, not wherever it was spawned.
            transform.position = iTweenPath.GetPath(path)[0];
            iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(path), "speed", m_Speed, "easetype", iTween.EaseType.linear, "orienttopath", true));
        }

        public void SetType(int type)
        {
            // The cast applies to the mission before the division. Mission 0 gives 1.0, mission 7
            // gives about 1.333, and mission 21 gives 2.0.
            m_RatioHp = 1.0f + 1.0f * (int)StaticVariables.Instance.CurrentMission / 21.0f;

            typeOfMonster = type;

            m_Value = Monster.Instance.GetValue(typeOfMonster - 1);

            m_Speed = Monster.Instance.GetVelocity(typeOfMonster - 1);

            // For example, type 1 in mission 7 uses base 100 × 1.333, which truncates to 133.
            m_TotalHp = (int)(Monster.Instance.GetTotalHp(typeOfMonster - 1) * m_RatioHp);
            m_CurrentHp = m_TotalHp;

            // The 0.1 s delay gives Start time to fill m_Animator before MonsterStart uses it.
            Invoke("MonsterStart", 0.1f);
        }

        private void MonsterStart()
        {
            // Types 1 to 10 die directly. Types 11 to 20 pick an animation variant by parity and
            // transfigure at their first death.
            if( 11 > typeOfMonster)
            {
                m_IsUpgraded = true;
            }
            else if (21 > typeOfMonster)
            {
                // Odd types give 1 and even types give 0. For example, 13 gives 1 and 14 gives 0.
                m_Animator.SetInteger("type", (typeOfMonster % 2));
                m_IsUpgraded = false;
            }
            else
            {
                // nothing
            }
            

            SetPath();
            isRunning = true;
        }

        void Update()
        {
            // set anchor healthbar
            if (null != m_Health && m_CurrentHp >= 0)
            {
                // Resetting the world rotation keeps the bar level, although orienttopath turns
                // the parent toward the path.
                m_Health.rotation = Quaternion.Euler(Vector3.zero);
                // For example, 600 of 1000 health scales the red bar to 0.6 of its width.
                Vector3 scaleHealth = new Vector3((float)m_CurrentHp / m_TotalHp, 1.0f, 1.0f);
                m_Health.FindChild("hp_bar_red").localScale = scaleHealth;
            }


            if (StaticVariables.Instance.GamePause || StaticVariables.Instance.GameOver)
            {
                // The early return also skips the death checks, so no unit dies or transfigures
                // while the game is paused or over.
                if (isRunning)
                {
                    iTween.Pause(gameObject);
                    m_Animator.enabled = false;

                    isRunning = false;
                }
                return;
            }

            if(!isRunning)
            {
                // A unit still frozen is left for Freeze to resume.
                if (!m_IsFreeze)
                {
                    iTween.Resume(gameObject);
                    m_Animator.enabled = true;
                }
                isRunning = true;
            }

            // Death is handled here, not in the trigger, so several hits in one frame lead to a
            // single outcome.
            if (0 >= m_CurrentHp)
            {
                if (m_IsUpgraded)
                {
                    // MonsterDestroy sets isDead before its first yield, so later frames do not
                    // start a second one.
                    if (!isDead)
                    {
                        // monster destroy
                        StartCoroutine(MonsterDestroy());
                    }
                }
                else
                {
                    if (11 <= typeOfMonster && 20 >= typeOfMonster)
                    {
                        // Transfigure runs at once up to its first yield, setting m_IsUpgraded and
                        // restoring health. The next frame therefore sees a live unit and does not
                        // start it again.
                        StartCoroutine(Transfigure());
                    }
                    else
                    {
                        // nothing
                    }
                }
            }
            else if( m_TotalHp <= m_CurrentHp)
            {
                // Clamps health down to its maximum if it ever reaches or passes it.
                m_CurrentHp = m_TotalHp;
            }
            else {}
        }

        /// <summary>
        /// Turns a dead type 11 to 20 unit into its type 21 to 25 form in place, with fresh stats
        /// and full health.
        /// </summary>
        private IEnumerator Transfigure()
        {
            iTween.Pause(gameObject);

            // With the collider off, bullets pass through during the transformation. It is turned
            // back on 0.2 s after movement resumes.
            transform.collider2D.enabled = false;
            
            m_Animator.SetBool("die", true);

            m_IsUpgraded = true;

            // Pairs map to one form, so 11 and 12 become 21 and 15 becomes 23. Type 23 then reads
            // index 22: health 16000 before the mission ratio, value 150 and speed 0.4.
            if (11 == typeOfMonster || 12 == typeOfMonster)
            {
                typeOfMonster = 21;
            }
            else if (13 == typeOfMonster || 14 == typeOfMonster)
            {
                typeOfMonster = 22;
            }
            else if (15 == typeOfMonster || 16 == typeOfMonster)
            {
                typeOfMonster = 23;
            }
            else if (17 == typeOfMonster || 18 == typeOfMonster)
            {
                typeOfMonster = 24;
            }
            else if (19 == typeOfMonster || 20 == typeOfMonster)
            {
                typeOfMonster = 25;
            }

            m_Value = Monster.Instance.GetValue(typeOfMonster - 1);

            m_Speed = Monster.Instance.GetVelocity(typeOfMonster - 1);

            m_TotalHp = (int)(Monster.Instance.GetTotalHp(typeOfMonster - 1) * m_RatioHp);
            m_CurrentHp = (int)((float)m_TotalHp);


            // A zero wait still defers the resume to a later frame.
            yield return new WaitForSeconds(0.0f);

            iTween.Resume(gameObject);

            yield return new WaitForSeconds(0.2f);

            transform.collider2D.enabled = true;
        }

        /// <summary>
        /// Pays for the kill, unregisters the unit, spawns an explosion by size and destroys the
        /// object 0.4 s later.
        /// </summary>
        private IEnumerator MonsterDestroy()
        {
            // Zeroing keeps the health-bar width at 0 rather than negative during the explosion
            // delay.
            m_CurrentHp = 0;

            int currentMission = (int)StaticVariables.Instance.CurrentMission;
            int valueMonster = Monster.Instance.GetValue(typeOfMonster - 1);
            int numberOfMission = (int)StaticVariables.Instance.NumberOfMission;
            
            // The reward grows with mission progress. For example, mission 5 of 20 and value 50
            // give (0.25 + 1) × 50 = 62.5, which truncates to 62.
            StaticVariables.Instance.TotalMoney += (int)(((float)currentMission / (float)numberOfMission + 1) * valueMonster);

            StaticVariables.Instance.RemoveMonster(gameObject);

            Quaternion quaternion = transform.rotation;
            // Randomizes the z component of the rotation quaternion so explosions are not all
            // oriented the same way.
            quaternion.z = UnityEngine.Random.Range(0, 2.0f);

            int idEx;
            // Types up to 4 use explosion 2, types 5 to 7 use 1, and types 8 to 10 use 3. Higher
            // types, which include every transfigured unit, use 4 and shake the camera.
            if (4 >= typeOfMonster)
            {
                idEx = 2;
            }
            else if (7 >= typeOfMonster)
            {
                idEx = 1;
            }
            else if (10 >= typeOfMonster)
            {
                idEx = 3;
            }
            else
            {
                idEx = 4;
                Camera.main.GetComponent<CameraController>().StartShakeEx();
            }
            Instantiate(Resources.Load("bangs/explosion_" + idEx.ToString()), transform.position, quaternion);
            isDead = true;

            yield return new WaitForSeconds(0.4f);

            // The delay leaves the unit visible while the explosion starts. Its collider still
            // works during this time.
            Destroy(gameObject);
        }

        void OnTriggerEnter2D(Collider2D col)
        {
            // Tags "bulletTL" mean cannon type T at level L. Each bullet is destroyed on contact
            // so it hits only one unit. "cyclebom" is not destroyed and can hit several. Reaching
            // the base costs a life and pays nothing, unless the unit was already killed.
            string tag = col.gameObject.tag;

            switch (tag)
            {
                case "base":
                    // A unit that has already died was counted and removed by MonsterDestroy, so
                    // touching the base then costs no life.
                    if (!isDead)
                    {
                        StaticVariables.Instance.CountLives--;
                        StaticVariables.Instance.RemoveMonster(gameObject);
                    }
                    Destroy(gameObject);
                    break;
                case "cyclebom":
                    // This branch has no destroy call, so one cyclebom object can damage the same
                    // unit again on a later trigger entry.
                    m_CurrentHp -= Cannon.Instance.GetDameBom();
                    break;
                case "bullet11":
                    // Type 1 bullets spawn a small impact effect. The same random offset is
                    // applied on all three axes, so it jitters along the diagonal.
                    GameObject b11 = Instantiate(Resources.Load("bangs/bom_00"), gameObject.transform.position + UnityEngine.Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f), transform.rotation) as GameObject;
                    b11.transform.localScale = UnityEngine.Vector3.one * 0.2f;
                    
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(1,1));
                    break;
                case "bullet12":
                    GameObject b12 = Instantiate(Resources.Load("bangs/bom_00"), gameObject.transform.position + UnityEngine.Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f), transform.rotation) as GameObject;
                    b12.transform.localScale = UnityEngine.Vector3.one * 0.2f;

                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(1, 2));
                    break;
                case "bullet13":
                    GameObject b13 = Instantiate(Resources.Load("bangs/bom_00"), gameObject.transform.position + UnityEngine.Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f), transform.rotation) as GameObject;
                    b13.transform.localScale = UnityEngine.Vector3.one * 0.2f;

                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(1, 3));;
                    break;
                case "bullet14":
                    GameObject b14 = Instantiate(Resources.Load("bangs/bom_00"), gameObject.transform.position + UnityEngine.Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f), transform.rotation) as GameObject;
                    b14.transform.localScale = UnityEngine.Vector3.one * 0.2f;
                    
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(1, 4)); ;
                    break;
                case "bullet15":
                    GameObject b15 = Instantiate(Resources.Load("bangs/bom_00"), gameObject.transform.position + UnityEngine.Vector3.one * UnityEngine.Random.Range(-0.1f, 0.1f), transform.rotation) as GameObject;
                    b15.transform.localScale = UnityEngine.Vector3.one * 0.2f;

                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(1, 5));
                    break;

                case "bullet21":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(2, 1));;
                    break;
                case "bullet22":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(2, 2));;
                    break;
                case "bullet23":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(2, 3));
                    break;
                case "bullet24":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(2, 4));;
                    break;
                case "bullet25":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(2, 5));
                    break;

                case "bullet31":
                    // Type 3 bullets do no damage and only freeze for a time looked up by level.
                    Destroy(col.gameObject);
                    //freeze
                    StartCoroutine(Freeze(Cannon.Instance.GetTimeFreeze(GetIndex(3, 1))));
                    
                    break;
                case "bullet32":
                    Destroy(col.gameObject);
                    StartCoroutine(Freeze(Cannon.Instance.GetTimeFreeze(GetIndex(3, 2))));
                    break;
                case "bullet33":
                    Destroy(col.gameObject);
                    StartCoroutine(Freeze(Cannon.Instance.GetTimeFreeze(GetIndex(3, 3))));
                    break;
                case "bullet34":
                    Destroy(col.gameObject);
                    StartCoroutine(Freeze(Cannon.Instance.GetTimeFreeze(GetIndex(3, 4))));
                    break;
                case "bullet35":
                    Destroy(col.gameObject);
                    StartCoroutine(Freeze(Cannon.Instance.GetTimeFreeze(GetIndex(3, 5))));
                    break;

                case "bullet41":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(4, 1));;
                    break;
                case "bullet42":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(4, 2));;
                    break;
                case "bullet43":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(4, 3));;
                    break;
                case "bullet44":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(4, 4));;
                    break;
                case "bullet45":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(4, 5));;
                    break;
                case "bullet51":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(5, 1));
                    break;
                case "bullet52":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(5, 2));;
                    break;
                case "bullet53":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(5, 3));
                    break;
                case "bullet54":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(5, 4));;
                    break;
                case "bullet55":
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(5, 5));
                    break;
                case "bullet61":
                    // Type 6 bullets spawn a rocket explosion at the unit before damage is
                    // applied.
                    Instantiate(Resources.Load("bangs/rocket_ex"), gameObject.transform.position, transform.rotation);
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(6, 1));
                    break;
                case "bullet62":
                    Instantiate(Resources.Load("bangs/rocket_ex"), gameObject.transform.position, transform.rotation);
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(6, 2));
                    break;
                case "bullet63":
                    Instantiate(Resources.Load("bangs/rocket_ex"), gameObject.transform.position, transform.rotation);
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(6, 3));
                    break;
                case "bullet64":
                    Instantiate(Resources.Load("bangs/rocket_ex"), gameObject.transform.position, transform.rotation);
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(6, 4));
                    break;
                case "bullet65":
                    Instantiate(Resources.Load("bangs/rocket_ex"), gameObject.transform.position, transform.rotation);
                    Destroy(col.gameObject);
                    m_CurrentHp -= Cannon.Instance.GetDame(GetIndex(6, 5));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The Cannon table is laid out level by level, six types per level. For example, type 2 at
        /// level 3 gives (3 - 1) × 6 + (2 - 1) = 13, and type 6 at level 5 gives 29.
        /// </summary>
        private int GetIndex(int type, int level)
        {
            return (level - 1) * 6 + (type - 1);
        }

        /// <summary>
        /// Stops path and animation for the given seconds, then resumes both unless the game is
        /// paused or over; Update resumes them when play goes on.
        /// </summary>
        private IEnumerator Freeze(float time)
        {
            m_IsFreeze = true;
            iTween.Pause(gameObject);
            GetComponent<Animator>().enabled = false;

            Instantiate(Resources.Load("bangs/bullet_3_ex"), transform.position, transform.rotation);
            Instantiate(Resources.Load("bangs/shit_3"), transform.position, transform.rotation);
            
            yield return new WaitForSeconds(time);

            m_IsFreeze = false;
            // When isRunning is false, Update paused the game during the freeze. Update's own
            // resume runs once play continues, because m_IsFreeze is now false.
            if (isRunning)
            {
                iTween.Resume(gameObject);
                GetComponent<Animator>().enabled = true;
            }
        }

        /// <summary>
        /// This can be negative between a hit and the next Update, and it is 0 once destruction
        /// starts.
        /// </summary>
        public int GetCurrentHp()
        {
            return m_CurrentHp;
        }

        public bool GetFreeze()
        {
            return m_IsFreeze;
        }
    }

    /// <summary>
    /// Holds the per-type base health, kill value and path speed, shared through a lazily created
    /// single instance.
    /// </summary>
    public class Monster
    {
        private static Monster instance;
        /// <summary>
        /// Each array has 25 entries, indexed by type - 1, so valid types are 1 to 25. Types 21 to
        /// 25, the transfigured forms, are the last five entries.
        /// </summary>
        private int[] totalHp = 
            { 
                // tiny
                100,
                150,
                200,

                // small
                450,
                600,
                900,

                // medium
                2000,
                3000,
                4000,
                5000,
                5000,

                // medium zombie
                6000,
                8000,
                10000,
                12000,
                14000,
                16000,
                18000,
                20000,
                
                // boss
                25000,

                // boss 21, ... 25
                7000,
                12000,
                16000,
                22000,
                30000
            };

        private int[] value = 
            {
                // tiny
                5, 
                7, 
                9, 

                // small
                11, 
                13, 
                15, 

                // popo
                18,
                21,
                25,
                30,
                40,

                // popo zombie
                45,
                50,
                55,
                60,
                65,
                70,
                70,
                70,

                //boss
                75,

                // boss 21, ... 25
                80,
                120,
                150,
                230,
                400
            };


        private float[] velocity = 
        {
            1.0f,
            0.9f,
            0.8f,

            // small
            1.0f,
            0.8f,
            0.8f,

            //popo
            0.8f,
            0.7f,
            0.7f,
            0.7f,
            0.6f,

            //popo z
            0.6f,
            0.5f,
            0.5f,
            0.4f,
            0.4f,
            0.4f,
            0.4f,
            0.3f,

            // boss
            0.3f,

            // boss 21, ... 25
            0.6f,
            0.5f,
            0.4f,
            0.4f,
            0.3f
        };

        public Monster()
        {
            // nothing
        }

        /// <summary>
        /// The instance is created on first access and reused afterwards.
        /// </summary>
        public static Monster Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Monster();
                }
                return instance;
            }
        }

        /// <summary>
        /// An index outside 0 to 24 throws IndexOutOfRangeException. The same holds for GetValue
        /// and GetVelocity.
        /// </summary>
        public int GetTotalHp(int typeOfMonster)
        {
            return totalHp[typeOfMonster];
        }

        public int GetValue(int typeOfMonster)
        {
            return value[typeOfMonster];
        }

        public float GetVelocity(int typeOfMonster)
        {
            return velocity[typeOfMonster];
        }
    }
}
