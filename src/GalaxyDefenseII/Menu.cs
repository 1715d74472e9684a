/*
 * Holds the menu's buttons so the purchase popup can switch all their colliders off, and back on,
 * together.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    public class Menu : MonoBehaviour
    {
        public GameObject[] buttons;

        public void SetEnableButtons(bool enable)
        {
            foreach (GameObject button in buttons)
            {
                button.GetComponent<Collider>().enabled = enable;
            }
        }
    }
}
