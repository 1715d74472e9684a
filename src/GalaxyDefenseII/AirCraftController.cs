/*
 * Flies the bomber, at 8 units per second, from its start to the point given to
 * AttackWithPosition, and holds still while the game is paused. On arrival it hides the bomb
 * circle, spawns an explosion there, shakes the camera and heads back. Once it reaches the start
 * again, it stops until the next call.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// The bomber: it flies to the bomb circle, drops the bomb there and flies back.
    /// </summary>
    public class AirCraftController : MonoBehaviour
    {
        private float speed = 8.0f;
        private Vector3 startPosition;
        private Vector3 targetPosition;
        private bool isFlying;
        private bool isBack;

        void Start()
        {
            startPosition = transform.position;
        }

        public void AttackWithPosition(Vector3 position)
        {
            targetPosition = position;
            isFlying = true;
            isBack = false;
        }

        void Update()
        {
            if (!isFlying || StaticVariables.Instance.GamePause)
            {
                return;
            }
            // MoveTowards never overshoots, so the exact comparison below is met on arrival.
            transform.position = Vector3.MoveTowards(transform.position, targetPosition, speed * Time.deltaTime);
            if (transform.position != targetPosition)
            {
                return;
            }
            if (isBack)
            {
                isFlying = false;
                return;
            }
            GameObject.FindGameObjectWithTag("cyclebom").GetComponent<CycleBom>().HideCycle();
            Instantiate(Resources.Load("bangs/explosion_4"), targetPosition, Quaternion.identity);
            Camera.main.GetComponent<CameraController>().StartShakeEx();
            targetPosition = startPosition;
            isBack = true;
        }
    }
}
