/*
 * Base behaviour for a placed turret. Start reads its range, reload, value and price from the
 * shared Cannon lookups. Each frame, Update handles a click that opens the upgrade panel, picks
 * the first monster in range with FindTarget, turns toward it, and lets the subclass shoot through
 * CannonFire. The open animation and a delayed Ready call set isReady; AngleReady sets
 * isAngleReady. Selling refunds value and destroys the object; upgrading charges 3 to the power of
 * level times price and replaces the object with the next-level prefab.
 */
using UnityEngine;

using System.Collections;

namespace GalaxyDefenseII
{
    /// <summary>
    /// Cannon controller.
    /// </summary>
    public abstract class CannonController : MonoBehaviour
    {
        //Shadow
        private Transform shadow;

        /// <summary>
        /// Range of circle.
        /// </summary>
        protected float range;
        /// <summary>
        /// Seconds between shots; the subclass compares it against countTimeReload.
        /// </summary>
        protected float reload;
        /// <summary>
        /// Starts at 100, so the first shot is not held back by the reload timer unless reload
        /// exceeds 100 seconds.
        /// </summary>
        protected float countTimeReload = 100;
        /// <summary>
        /// Amount refunded on sale and shown in the upgrade panel.
        /// </summary>
        protected int value;
        /// <summary>
        /// Base price of this type; upgrade cost multiplies it by 3 to the power of the current
        /// level.
        /// </summary>
        protected int price;

        /// <summary>
        /// Set each aiming frame by AngleReady when the barrel is within 15 degrees of the target
        /// direction.
        /// </summary>
        protected bool isAngleReady;
        /// <summary>
        /// Set by the Ready call scheduled 0.8 seconds after the open animation starts, and cleared
        /// by NotReady.
        /// </summary>
        protected bool isReady;

        /// <summary>
        /// Type of canon
        /// </summary>
        public int typeOfCannon = 0;

        /// <summary>
        /// Level of canon
        /// </summary>
        public int levelOfCannon = 0;//1,2,3,4,5

        /// <summary>
        /// Only FindTarget returns this to 0. Update moves it from 0 to 1, and for type 1
        /// AngleReady switches between 1 and 2.
        /// </summary>
        protected int statusAnimation = 0;//0:close, 1:open, 2:fire

        //Animator
        protected Animator animator = null;

        //Target
        protected GameObject target = null;

        //Obj rank
        GameObject rank = null;

        /// <summary>
        /// Called every frame a target is in range once the open step has begun; the subclass
        /// checks reload, readiness and aim itself.
        /// </summary>
        protected abstract void CannonFire();

        #region Optimize
        /// <summary>
        /// Maps a 1-based type and level to a flat index with six types per level, e.g. type 3 at
        /// level 2 gives (2-1)*6+(3-1) = 8.
        /// </summary>
        int GetIndexCannon(int type, int level)
        {
            return (level - 1) * 6 + (type - 1);
        }
        #endregion

        void Start()
        {
            // A cannon that still carries a BuyCannon component takes its type from that component
            // and starts at level 1.
            if (null != GetComponent<BuyCannon>())
            {
                typeOfCannon = GetComponent<BuyCannon>().GetTypeOfCannon();
                levelOfCannon = 1;
            }

            shadow = transform.FindChild("shadow");
            animator = GetComponent<Animator>();
            if (typeOfCannon > 6)
            {
                // Types above 6 deduct their own price here when the cannon starts; the price
                // lookup index is type minus one.
                StaticVariables.Instance.TotalMoney -= Cannon.Instance.GetPrice(typeOfCannon - 1);
            }
            // Range and reload use the flat index, while value is looked up by type and level
            // directly.
            range = Cannon.Instance.GetRange(GetIndexCannon(typeOfCannon, levelOfCannon));
            reload = Cannon.Instance.GetTimeReload(GetIndexCannon(typeOfCannon, levelOfCannon));
            value = Cannon.Instance.GetValue(typeOfCannon, levelOfCannon);
            price = Cannon.Instance.GetPrice(typeOfCannon - 1);

            // Level 1 has no rank badge. Higher levels load the badge prefab named after the level
            // and parent it to the cannon; Update then keeps the badge upright above the cannon.
            if (levelOfCannon > 1)
            {
                rank = Instantiate(Resources.Load("ranks/rank" + levelOfCannon.ToString())) as GameObject;
                rank.transform.parent = transform;
            }
        }
        void Update()
        {
            if (Input.GetMouseButtonDown(0))
            {
                // The raycast tests only the cannon layer at the cursor point, since a zero
                // direction makes it a point test. The panel opens only when the upgrade panel is
                // hidden and the game is not in buying mode.
                RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, 10f, 1 << LayerMask.NameToLayer("cannon"));

                //click on a cannon
                if (hit.collider != null && hit.collider.gameObject == gameObject && !GameObject.FindGameObjectWithTag("upgrade").GetComponent<Upgrade>().isShow && !StaticVariables.Instance.IsBuying)
                {
                    // Pause is checked after the hit test, so a click while paused opens nothing.
                    if (StaticVariables.Instance.GamePause)
                    {
                        return;
                    }

                    CannonParams param = new CannonParams();

                    param.cannon = gameObject;
                    param.Level = levelOfCannon;
                    // Cost is 3 to the power of level times price, e.g. level 2 with price 100
                    // gives 9*100 = 900, the same amount CannonUpgrade deducts.
                    param.PriceUpgrade = (int)Mathf.Pow(3, levelOfCannon) * price;
                    param.FirstParam = Cannon.Instance.GetDame(GetIndexCannon(typeOfCannon, levelOfCannon));
                    // Range is shown scaled by ten as an integer, so 2.35 shows as 23.
                    param.SecondParam = (int)(range * 10);
                    param.ThirdPram = reload;
                    param.Value = value;
                    // The panel receives the cannon's offset from the camera; the shop is then
                    // closed and the range circle drawn around the cannon.
                    GameObject.FindGameObjectWithTag("upgrade").GetComponent<Upgrade>().OpenUpgarade(param, transform.position - Camera.main.transform.position);
                    GameObject.FindGameObjectWithTag("shop").GetComponent<Shop>().CloseIfIsShow();

                    GameObject.FindGameObjectWithTag("cycle").GetComponent<Cycle>().ShowCycle(transform.position, range, true);
                    StaticVariables.Instance.IsTouchCannon = true;
                }
            }

            // Type 1 keeps its own audio volume in step with the sound and pause settings.
            if (1 == typeOfCannon)
            {
                if (!StaticVariables.Instance.GameSound || StaticVariables.Instance.GamePause)
                {
                    audio.volume = 0;
                }
                else
                {
                    audio.volume = 0.5f;
                }
            }

            // Requires an accept child; its marker is visible only in buying mode.
            if (transform.FindChild("accept").GetComponent<tk2dSprite>() != null)
            {
                transform.FindChild("accept").GetComponent<tk2dSprite>().enabled = StaticVariables.Instance.IsBuying;
                transform.FindChild("accept").GetComponent<MeshRenderer>().enabled = StaticVariables.Instance.IsBuying;
            }


            // While paused or after game over, the animator freezes and no reloading, aiming or
            // firing happens this frame.
            if (StaticVariables.Instance.GamePause || StaticVariables.Instance.GameOver)
            {
                animator.enabled = false;
                return;
            }

            animator.enabled = true;

            // rank exists only for levels above 1, matching Start.
            if (levelOfCannon > 1)
            {
                rank.transform.position = transform.position + new Vector3(0, 0.4f, 0);
                rank.transform.rotation = Quaternion.identity;
            }


            // The reload timer keeps running without a target, so a cannon that has waited long
            // enough can fire as soon as it is aimed and ready.
            countTimeReload += Time.deltaTime;

            // A lost or destroyed target triggers a new search. A target that moves out of range
            // is dropped here and searched for again on the next frame.
            if (null == target)
            {
                FindTarget();
            }
            else
            {
                if (range >= Distance(target))
                {
                    LookAtPos(target.transform.position);

                    AngleReady();

                    // On first sighting the cannon plays the open animation and schedules Ready
                    // after 0.8 seconds; firing is only attempted on later frames.
                    if (0 == statusAnimation)
                    {
                        statusAnimation = 1;//0: close, 1: open, 2: fire           
                        animator.SetTrigger("open");
                        Invoke("Ready", 0.8f);
                    }
                    else
                    {
                        CannonFire();
                    }
                }
                else
                {
                    target = null;
                }
            }

            this.transform.collider2D.enabled = true;
            if (null != shadow)
            {
                // The shadow is reset to world rotation every frame so it does not turn with the
                // barrel.
                shadow.rotation = Quaternion.Euler(Vector3.zero);
            }
        }

        void LookAtPos(Vector3 posToLook)
        {
            // The target x is shifted by 0.3 and 90 degrees is added to the atan2 angle. Slerp by
            // deltaTime*10 then turns the barrel gradually rather than snapping.
            Vector3 conCanon = new Vector3(posToLook.x + 0.3f, posToLook.y, posToLook.z) - transform.position;
            float angle = Mathf.Atan2(conCanon.y, conCanon.x) * Mathf.Rad2Deg + 90f;

            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 10);
        }

        /// <summary>
        /// Returns atan2 plus 90 degrees, the same convention as LookAtPos, brought into 0..360:
        /// e.g. a target straight right gives 90, and down-left (-1,-1) gives 450-135 = 315. The
        /// vertical cases (x difference 0) return 180 for up and 0 for down, the same values the
        /// general formula gives.
        /// </summary>
        float Angle(Vector2 from, Vector2 to)
        {
            Vector2 distance = to - from;
            if (0 == distance.x) //Special case
            {
                if (0 >= distance.y)
                {
                    return 0;
                }

                return 180;
            }

            if (0 <= distance.y)
            {
                return 90f + Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
            }

            if (0 < distance.x)
            {
                return 90f + Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
            }

            return 450f + Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;
        }

        void AngleReady()
        {
            // The barrel counts as aimed when its z rotation differs from the desired angle by
            // under 15 degrees, e.g. desired 100 and current 90 differ by 10.
            if (15 > Mathf.Abs(Angle(transform.position, target.transform.position) - transform.eulerAngles.z))//Angle difference
            {
                isAngleReady = true;

                // Only types 1, 2 and 4 drive continuous effects here. Type 1 switches from open
                // to the fire animation and enables its sound once ready; type 2 toggles its flame
                // particles and sound; type 4 toggles its lightning line and sound.
                if (1 == typeOfCannon)
                {
                    if (1 == statusAnimation)
                    {
                        animator.SetTrigger("fire");
                        statusAnimation = 2;
                    }

                    //Audio, laze sound
                    audio.enabled = isReady;
                }
                else if (2 == typeOfCannon)
                {
                    if (true == isReady)
                    {
                        //Fire
                        transform.FindChild("fire").GetComponentInChildren<ParticleEmitter>().maxEnergy = 0.8f;
                        //Sound
                        transform.FindChild("fire").audio.enabled = true;
                    }
                    else
                    {
                        //Fire
                        transform.FindChild("fire").GetComponentInChildren<ParticleEmitter>().maxEnergy = 0;
                        //Sound
                        transform.FindChild("fire").audio.enabled = false;
                    }
                }
                else if (4 == typeOfCannon)
                {
                    //Electric
                    transform.GetComponent<LineRenderer>().enabled = isReady;
                    //Sound
                    audio.enabled = isReady;
                }
            }
            else
            {
                // Losing aim turns those effects off and moves type 1 back from the fire state to
                // the open state.
                isAngleReady = false;

                if (1 == typeOfCannon)
                {
                    audio.enabled = false;//Laze sound
                    if (2 == statusAnimation)
                    {
                        animator.SetTrigger("idle");
                        statusAnimation = 1;
                    }
                }
                else if (2 == typeOfCannon)
                {
                    //Fire
                    transform.FindChild("fire").GetComponentInChildren<ParticleEmitter>().maxEnergy = 0;
                    //Sound
                    transform.FindChild("fire").audio.enabled = false;
                }
                else if (4 == typeOfCannon)
                {
                    //Electric
                    transform.GetComponent<LineRenderer>().enabled = false;
                    //Sound
                    audio.enabled = false;
                }
            }
        }

        void FindTarget()
        {
            // With no monsters at all, an opened cannon closes and drops its readiness.
            int countMonsters = StaticVariables.Instance.CountMonster();
            if (countMonsters == 0)
            {
                target = null;
                if (1 == statusAnimation || 2 == statusAnimation)
                {
                    statusAnimation = 0;

                    animator.SetTrigger("close");

                    NotReady();
                }
                return;
            }


            // Monsters are scanned in list order and the first in range wins, not the nearest;
            // type 4 also hands that target to its Electric component.
            for (int i = 0; i < countMonsters; i++)
            {
                GameObject tank = StaticVariables.Instance.Monsters[i];                 
                if (range >= Distance(tank))
                {
                    target = tank;
                    if (4 == typeOfCannon)
                    {
                        GetComponent<Electric>().SetTarget(target);
                    }
                    break;
                }
                else
                {
                    // An opened cannon closes only after the last monster has been checked without
                    // a hit.
                    if (i == countMonsters - 1)//End and not find
                    {
                        if (1 == statusAnimation || 2 == statusAnimation)
                        {
                            statusAnimation = 0;

                            animator.SetTrigger("close");

                            NotReady();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A missing monster reports 100, which fails the range checks for any range below 100.
        /// </summary>
        float Distance(GameObject tank)
        {
            if (null != tank)
            {
                return Vector3.Distance(transform.position, tank.transform.position);
            }

            return 100f;
        }

        protected void Ready()
        {
            isReady = true;
        }

        /// <summary>
        /// Cancels a pending Ready, so a cannon that closes within 0.8 seconds does not become
        /// ready later. Then turns off the effects specific to its type.
        /// </summary>
        protected void NotReady()
        {
            isReady = false;
            CancelInvoke("Ready");
            if (1 == typeOfCannon)
            {
                //Laze sound
                audio.enabled = false;

            }
            else if (2 == typeOfCannon)
            {

                //Fire
                transform.FindChild("fire").GetComponentInChildren<ParticleEmitter>().maxEnergy = 0;
                //Sound
                transform.FindChild("fire").audio.enabled = false;

            }
            else if (4 == typeOfCannon)
            {
                //Electric
                transform.GetComponent<LineRenderer>().enabled = false;
                //Disable sound
                audio.enabled = false;
            }
        }

        /// <summary>
        /// The refund is paid at once; the object is removed 0.4 seconds later while the effect
        /// plays.
        /// </summary>
        public void SellCannon()
        {
            //Update StaticVariables.Money
            StaticVariables.Instance.TotalMoney += value;

            //Effect
            Instantiate(Resources.Load("cannons/ani_upgrade"), transform.position, transform.rotation);

            StartCoroutine(RemoveCannon());
        }

        IEnumerator RemoveCannon()
        {
            yield return new WaitForSeconds(0.4f);
            //Remove
            Destroy(gameObject);
        }

        /// <summary>
        /// Money is deducted using the current level, matching the cost the panel showed;
        /// Transfigure then swaps the object.
        /// </summary>
        public void CannonUpgrade()
        {
            animator.SetTrigger("close");
            StartCoroutine(Transfigure());

            //Update StaticVariables.Money
            StaticVariables.Instance.TotalMoney -= (int)Mathf.Pow(3, levelOfCannon) * price;
        }

        IEnumerator Transfigure()
        {
            if (StaticVariables.Instance.GameSound)
            {
                Instantiate(Resources.Load("sounds/upgrade"));
            }
            Instantiate(Resources.Load("cannons/ani_upgrade"), transform.position, transform.rotation);
            yield return new WaitForSeconds(0.5f);

            // The next prefab is named as type times ten plus the next level, e.g. type 3 at level
            // 2 loads cannons/cannon33.
            string name = "cannons/cannon" + (typeOfCannon * 10 + levelOfCannon + 1).ToString();
            Instantiate(Resources.Load(name), transform.position, Quaternion.identity);

            //Remove
            Destroy(gameObject);
        }

        public GameObject GetTarget()
        {
            return target;
        }
    }
}
