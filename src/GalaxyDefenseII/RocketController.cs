/*
 * Homing rocket. While its target exists, it turns toward it and moves toward it each frame,
 * remembering its last position. Once the target is gone, it flies on to that position and
 * explodes there through DestroyRocket. Touching a monster runs RocketBang, which spawns the
 * explosion at the target or at the rocket, then hides and destroys the rocket. SetTarget supplies
 * both the target and the first fallback point.
 */
using UnityEngine;
using System.Collections;

namespace GalaxyDefenseII
{
    public class RocketController : MonoBehaviour
    {
        private GameObject target = null;
        /// <summary>
        /// Stops homing on a live target and keeps DestroyRocket from being started twice.
        /// </summary>
        private bool isDestroy = false;
        private bool isBang = false;
        // Use this for initialization
        void Start()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
        }

        public void SetTarget(GameObject obj)
        {
            target = obj;
            positionTarget = target.transform.position;
        }
        /// <summary>
        /// Units per second, used for both homing and the fallback flight.
        /// </summary>
        float speed = 3.0f;
        Vector3 positionTarget = new Vector3();
        // Update is called once per frame
        void Update()
        {

            // A paused game freezes the rocket in place.
            if (StaticVariables.Instance.GamePause)
            {
                return;
            }

            if (null == target)
            {
                Vector3 currPos = transform.position;

                // Without a target, the heading comes from RotateCal instead of LookAtPos.
                transform.rotation = Quaternion.Euler(RotateCal(currPos, positionTarget));

                transform.position = Vector3.MoveTowards(currPos, positionTarget, speed * Time.deltaTime);

                //Reach position target
                if (!isDestroy)
                {
                    // Arrival is tested on the position before this frame's move, within 0.1
                    // units.
                    if (0.1f > Vector3.Distance(currPos, positionTarget))
                    {
                        isDestroy = true;
                        StartCoroutine(DestroyRocket());
                    }
                }
            }
            else
            {
                // The last seen position is stored every frame so the flight can continue if the
                // target disappears.
                positionTarget = target.transform.position;
                if (!isDestroy)
                {
                    Vector3 statuePosition = target.transform.position;
                    Vector3 rocketPosition = transform.position;
                    LookAtPos(statuePosition);
                    transform.position = Vector3.MoveTowards(rocketPosition, statuePosition, speed * Time.deltaTime);
                }
            }
        }

        void LookAtPos(Vector3 posToLook)
        {
            Vector3 conCanon = posToLook - transform.position;
            // Adds 180 degrees to atan2, e.g. a target straight right gives 180 and straight up
            // gives 270.
            float angle = Mathf.Atan2(conCanon.y, conCanon.x) * Mathf.Rad2Deg + 180f;
            Quaternion q = Quaternion.AngleAxis(angle, Vector3.forward);
            transform.rotation = q;
        }

        Vector3 RotateCal(Vector3 currentPos, Vector3 targetPos)
        {
            // Builds the z angle from the sine and cosine of the direction, matching LookAtPos:
            // right gives 0-180 = -180, up gives 90-180 = -90 (that is, 270), and left gives 0. A
            // zero distance returns no rotation.
            Vector3 v_ta = targetPos - currentPos;
            float R = Vector3.Distance(currentPos, targetPos);
            Vector3 v_tr = new Vector3(0f, 0f, 0f);

            if (R != 0f)
            {
                float sin, cos;
                sin = v_ta.y / R;
                cos = v_ta.x / R;

                if (cos >= 0f)
                    v_tr.z = Mathf.Asin(sin) - Mathf.PI;
                else
                    v_tr.z = -Mathf.Asin(sin);

                v_tr.z = v_tr.z * Mathf.Rad2Deg;
            }
            return v_tr;
        }

        void OnTriggerEnter2D(Collider2D coll)
        {
            if (coll.gameObject.tag == "monster" && !isBang)
            {
                // Only the first monster trigger starts the explosion, so passing through several
                // spawns one effect.
                isBang = true;
                StartCoroutine(RocketBang());
            }
        }

        /// <summary>
        /// The explosion waits 0.1 seconds. The collider is turned off so further triggers stop,
        /// the rocket is hidden, and isDestroy halts homing. The object is destroyed about 0.4
        /// seconds after the hit.
        /// </summary>
        IEnumerator RocketBang()
        {
            yield return new WaitForSeconds(0.1f);
            this.transform.collider2D.enabled = false;
            Vector3 positionEx = new Vector3();
            if (null == target)
            {
                positionEx = transform.position;
            }
            else
            {
                positionEx = target.transform.position;
            }
            Instantiate(Resources.Load("bangs/rocket_ex"), positionEx, transform.rotation);
            yield return new WaitForSeconds(0.1f);
            renderer.enabled = false;
            yield return new WaitForSeconds(0.1f);
            isDestroy = true;

            yield return new WaitForSeconds(0.1f);
            Destroy(this.gameObject);
        }

        IEnumerator DestroyRocket()
        {
            // Runs on reaching the fallback point: it explodes and hides at once, then destroys
            // the object after 0.2 seconds.
            Instantiate(Resources.Load("bangs/rocket_ex"), transform.position, transform.rotation);
            renderer.enabled = false;

            transform.collider2D.enabled = false;

            yield return new WaitForSeconds(0.1f);
            isDestroy = true;
            yield return new WaitForSeconds(0.1f);
            Destroy(this.gameObject);
        }
    }

}
