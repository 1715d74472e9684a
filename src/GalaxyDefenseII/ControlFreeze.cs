using UnityEngine;
namespace GalaxyDefenseII
{
    /// <summary>
    /// Control freeze.
    /// </summary>
    public class ControlFreeze : MonoBehaviour
    {
        public int _iType = 0;

        private float m_fTotalTime = 0f;

        // Update is called once per frame
        void Update()
        {
            this.m_fTotalTime += Time.deltaTime;

            // The freeze lasts the time given by the Cannon table for this type, counted from when
            // the object was created.
            if (this.m_fTotalTime >= Cannon.Instance.GetTimeFreeze(this._iType))
            {
                Destroy(this.gameObject);
            }
        }
    }
}
