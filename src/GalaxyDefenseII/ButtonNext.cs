/*
 * Next-wave button with a cooldown. Update dims the button and disables its collider until
 * countTime reaches delayTime. OnClick ignores clicks while paused or when no waves remain;
 * otherwise it asks GamePlay to spawn the next wave and restarts the cooldown.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    public class ButtonNext : MonoBehaviour
    {
        float countTime = 0.0f;
        /// <summary>
        /// countTime starts at 0, so the button also stays disabled for the first 45 seconds.
        /// </summary>
        float delayTime = 45.0f;

        void Update()
        {
            if (countTime < delayTime)
            {
                countTime += Time.deltaTime;

                //UI Update               
                GetComponent<UISprite>().alpha = 0.5f;

                transform.collider.enabled = false;
            }
            else
            {
                //UI Update
                GetComponent<UISprite>().alpha = 1.0f;

                transform.collider.enabled = true;
            }
        }

        void OnClick()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            if (StaticVariables.Instance.GamePause)
            {
                return;
            }
            #region Optimize
            if ((int)StaticVariables.Instance.NumberOfWave <= (int)StaticVariables.Instance.CurrentWave)
            {
                return;
            }
            #endregion
            Camera.main.GetComponent<GamePlay>().TurnMonster();

            // Only a wave that actually started resets the timer, because the early returns skip
            // this line.
            countTime = 0;
        }
    }
}
