using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// The upgrade panel of a cannon, hidden at start; it closes after an upgrade or a sale, and
    /// on a touch on the field that is not on a cannon.
    /// </summary>
    public class Upgrade : MonoBehaviour
    {
        public bool isShow;
        public UILabel labLevel;
        public UILabel labPrice;
        public UILabel labDame;
        public UILabel labRange;
        public UILabel labReload;
        public UILabel labValue;

        private CannonParams param;
        private Vector3 hidePoint = new Vector3(-10, 0, 10);

        void Start()
        {
            CloseUpgrade();
        }

        void Update()
        {
            if (isShow && Input.GetMouseButtonUp(0))
            {
                // CannonController marks the touch that opened the panel.
                if (StaticVariables.Instance.IsTouchCannon)
                {
                    StaticVariables.Instance.IsTouchCannon = false;
                }
                else
                {
                    CloseUpgrade();
                }
            }
        }

        public void OpenUpgarade(CannonParams cannonParams, Vector3 offset)
        {
            param = cannonParams;
            labLevel.text = param.Level.ToString();
            labPrice.text = param.PriceUpgrade.ToString();
            labDame.text = param.FirstParam.ToString();
            labRange.text = param.SecondParam.ToString();
            labReload.text = param.ThirdPram.ToString();
            labValue.text = param.Value.ToString();
            transform.localPosition = offset;
            isShow = true;
        }

        public void UpgradeCannon()
        {
            if (param.Level < 5 && StaticVariables.Instance.TotalMoney >= param.PriceUpgrade)
            {
                param.cannon.GetComponent<CannonController>().CannonUpgrade();
            }
            CloseUpgrade();
        }

        public void SellCannon()
        {
            param.cannon.GetComponent<CannonController>().SellCannon();
            CloseUpgrade();
        }

        private void CloseUpgrade()
        {
            isShow = false;
            transform.localPosition = hidePoint;
            GameObject.FindGameObjectWithTag("cycle").GetComponent<Cycle>().HideCycle();
        }
    }
}
