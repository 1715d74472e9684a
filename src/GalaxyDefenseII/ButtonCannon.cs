using UnityEngine;

namespace GalaxyDefenseII
{
    /// <summary>
    /// A cannon icon of the shop: pressing it puts that cannon under the finger, and BuyCannon
    /// drags and builds it.
    /// </summary>
    public class ButtonCannon : MonoBehaviour
    {
        public int typeOfCannon;

        private void OnPress(bool isPressed)
        {
            if (!isPressed || StaticVariables.Instance.GamePause)
            {
                return;
            }
            if (StaticVariables.Instance.TotalMoney < Cannon.Instance.GetPrice(typeOfCannon - 1))
            {
                return;
            }
            if (StaticVariables.Instance.GameSound)
            {
                audio.Play();
            }
            Vector3 position = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            Instantiate(Resources.Load("cannons/cannon" + typeOfCannon + "1"), position, Quaternion.identity);
            GameObject.FindGameObjectWithTag("shop").GetComponent<Shop>().MovingShop();
            GameObject.FindGameObjectWithTag("control").GetComponent<ControlPanel>().CloseControlPanel();
        }
    }
}
