/*
 * Shows this object's sprite only while the global buying flag is set, rechecked every frame.
 */
using UnityEngine;
namespace GalaxyDefenseII
{
    public class AvaiableController : MonoBehaviour
    {   
        void Update()
        {
            #region Optimize
            gameObject.GetComponent<SpriteRenderer>().enabled = StaticVariables.Instance.IsBuying;
            #endregion
        }
    }
}
