/*
 * Sells the bomb and starts the bomber run. Update greys the button and turns off its collider
 * until the counter reaches the reload time. OnPress charges the bomb price, raises IsBuyingBom,
 * starts CycleBom's attack and closes the control panel.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// Calls the bomber: the player then drags the bomb circle and releases it.
    /// </summary>
    public class ButtonBom : MonoBehaviour
    {
        /// <summary>
        /// Both start at the reload time, so the bomb is ready as soon as the level begins.
        /// </summary>
        float countTime = Cannon.Instance.GetReloadBom();
        float delayTime = Cannon.Instance.GetReloadBom();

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

        private void OnPress(bool isPressed)
        {
            // A release, a running reload or a pause does nothing. Without enough coins, nothing
            // is spent.
            if (!isPressed || countTime < delayTime || StaticVariables.Instance.GamePause)
            {
                return;
            }
            if (StaticVariables.Instance.TotalMoney < Cannon.Instance.GetPriceBom())
            {
                return;
            }
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            StaticVariables.Instance.TotalMoney -= Cannon.Instance.GetPriceBom();
            StaticVariables.Instance.IsBuyingBom = true;
            GameObject.FindGameObjectWithTag("cyclebom").GetComponent<CycleBom>().Attack();
            GameObject.FindGameObjectWithTag("control").GetComponent<ControlPanel>().CloseControlPanel();

            // The reload starts again.
            countTime = 0;
        }
    }
}
