/*
 * Draws a jittered lightning line from the cannon's electric child to the target given by
 * SetTarget, rebuilding the LineRenderer about every 0.04 seconds. It also keeps the audio volume
 * in step with the sound and pause settings. Until a target is set, nothing is drawn and the
 * volume is left untouched.
 */
using UnityEngine;
using GalaxyDefenseII;

namespace GalaxyDefenseII
{
    public class Electric : MonoBehaviour
    {
        private LineRenderer lineRenderer;
        private GameObject targetObject;

        private float countTime;
        void Start()
        {
            lineRenderer = GetComponent<LineRenderer>();
        }

        void Update()
        {
            if (null == targetObject)
            {
                return;
            }

            if (countTime < 0.04f)
            {
                countTime += Time.deltaTime;
            }
            else
            {
                #region Optimize
                float distance1 = Vector3.Distance(transform.position, targetObject.transform.position);
                // The segment count grows with distance at four per unit: a target 2.5 units away
                // gives 10, and one 1 unit away gives 4, so only points 1 to 3 bend and the rest
                // sit on the target.
                int segments1 = (int)(distance1 / 2.5f * 10.0f);

                lineRenderer.SetPosition(0, transform.FindChild("electric").position);

                for (int i = 1; i < 10; i++)//SetPosition
                {
                    if (i < segments1)
                    {
                        // Each middle point lies at i/segments of the way toward the target and is
                        // nudged up to 0.1 in x and y to make the flicker.
                        Vector3 pos = Vector3.Lerp(transform.FindChild("electric").position, targetObject.transform.localPosition, (float)i / (float)segments1);
                        pos.x += UnityEngine.Random.Range(-0.1f, 0.1f);
                        pos.y += UnityEngine.Random.Range(-0.1f, 0.1f);
                        lineRenderer.SetPosition(i, pos);
                    }
                    else  //LastSet
                    {
                        lineRenderer.SetPosition(i, targetObject.transform.localPosition);
                    }
                }
                countTime = 0;
                #endregion
            }

            // Because of the early return, this volume update runs only while a target exists.
            if (!StaticVariables.Instance.GameSound || StaticVariables.Instance.GamePause)
            {
                audio.volume = 0;
            }
            else
            {
                audio.volume = 0.4f;
            }

        }


        public void SetTarget(GameObject tar)
        {
            targetObject = tar;
        }
    }
}
