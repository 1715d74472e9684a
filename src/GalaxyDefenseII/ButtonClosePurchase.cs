/*
 * Closes the purchase popup, restores the state of whichever scene it was opened in, then destroys
 * the popup object.
 */
using UnityEngine;
using GalaxyDefenseII;

namespace GalaxyDefenseII
{
    public class ButtonClosePurchase : MonoBehaviour
    {
        public GameObject popup;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
            }
        }

        private void OnClick()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            ClosePurchase();
        }

        private void ClosePurchase()
        {
            string levelName = Application.loadedLevelName;
            // Each scene undoes a different pause: menu re-enables its buttons, mission clears
            // GamePause and sets the time scale to 1, and gamePlay only clears GamePause, leaving
            // the time scale unchanged; any other scene only destroys the popup.
            if ("menu" == levelName)
            {
                GameObject.Find("menu").GetComponent<Menu>().SetEnableButtons(true);
            }
            else if ("mission" == levelName)
            {
                StaticVariables.Instance.GamePause = false;
                Time.timeScale = 1;
            }
            else if ("gamePlay" == levelName)
            {
                StaticVariables.Instance.GamePause = false;
            }
            Destroy(popup);
        }
    }
}
