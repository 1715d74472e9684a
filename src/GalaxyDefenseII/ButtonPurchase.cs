/*
 * Opens the gem-to-coin popup and pauses the current level according to its name. The menu only
 * disables its buttons. The mission level sets GamePause and stops scaled time. Gameplay sets
 * GamePause alone.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// Opens the popup that converts gems into coins, paused the way ButtonClosePurchase undoes.
    /// </summary>
    public class ButtonPurchase : MonoBehaviour
    {
        private void OnClick()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            Instantiate(Resources.Load("popups/purchase"));
            string levelName = Application.loadedLevelName;
            if ("menu" == levelName)
            {
                GameObject.Find("menu").GetComponent<Menu>().SetEnableButtons(false);
            }
            else if ("mission" == levelName)
            {
                StaticVariables.Instance.GamePause = true;
                // With timeScale 0, Time.deltaTime is 0 on this level.
                Time.timeScale = 0;
            }
            else if ("gamePlay" == levelName)
            {
                StaticVariables.Instance.GamePause = true;
            }
        }
    }
}
