/*
 * Calls SellCannon on the Upgrade found by the "upgrade" tag, after the click sound when sound is
 * on.
 */
using UnityEngine;

namespace GalaxyDefenseII
{
    public class ButtonSell : MonoBehaviour
    {
        private void OnClick()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            GameObject.FindGameObjectWithTag("upgrade").GetComponent<Upgrade>().SellCannon();
        }
    }
}
