using UnityEngine;
using GalaxyDefenseII;

namespace GalaxyDefenseII
{
    public class ButtonAdd : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        private void OnClick()
        {
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            GameObject.FindGameObjectWithTag("buttonok").GetComponent<ConvertCoin>().Add();
        }
    }
}
