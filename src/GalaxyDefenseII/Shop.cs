/*
 * Slides the shop drawer between hidePoint and showPoint over 0.3 seconds. MovingShop flips isShow
 * and restarts the clock. Update then lerps from the other end by the elapsed fraction, which Lerp
 * clamps at 1.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// The cannon shop drawer, hidden at start; its tab slides it in and out.
    /// </summary>
    public class Shop : MonoBehaviour
    {
        private Vector3 showPoint = new Vector3(0, -3.9f, 10);
        private Vector3 hidePoint = new Vector3(0, -6.5f, 10);
        private float startTime;
        private float duration = 0.3f;
        private bool isShow;

        void Start()
        {
            // Sets the start one duration back so the drawer is already at hidePoint on the first
            // frame.
            startTime = Time.time - duration;
        }

        void Update()
        {
            if (isShow)
            {
                transform.localPosition = Vector3.Lerp(hidePoint, showPoint, (Time.time - startTime) / duration);
            }
            else
            {
                transform.localPosition = Vector3.Lerp(showPoint, hidePoint, (Time.time - startTime) / duration);
            }
        }

        public void MovingShop()
        {
            isShow = !isShow;
            startTime = Time.time;
        }

        public void CloseIfIsShow()
        {
            if (isShow)
            {
                MovingShop();
            }
        }

        void OnClick()
        {
            MovingShop();
        }
    }
}
