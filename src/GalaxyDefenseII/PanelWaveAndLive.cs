using UnityEngine;

namespace GalaxyDefenseII
{
    public class PanelWaveAndLive : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            // Offset scales with screen width. RatioWidth 1 gives x = 288 - 56 = 232.
            transform.localPosition = new Vector3(288 * StaticVariables.Instance.RatioWidth - 56, -90, 0);
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
