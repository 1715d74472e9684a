/*
 * Trades gems for coins at 30 coins per gem, using a slider and plus and minus buttons. Update
 * recomputes the gem amount from the slider every frame, so Add and Subtract change it by moving
 * the slider. A click spends the chosen gems, adds the coins and saves. Start also registers an
 * anti-cheat callback that shows an Android message.
 */
using UnityEngine;
using GalaxyDefenseII;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Detectors;

namespace GalaxyDefenseII
{
    public class ConvertCoin : MonoBehaviour
    {

        public UILabel labGem;
        public UILabel labCoin;
        public UISlider slider;
        public int gemInGame;

        ObscuredInt gem, coin;

        // Use this for initialization
        void Start()
        {
            ObscuredCheatingDetector.StartDetection(PhatHienTreTrau);
            slider.value = 0;
        }

        private void PhatHienTreTrau()
        {
            AndroidMessage.Create("Phat hien tre trau", "Thich hack khong? Dam chet cmm bay gio!");
        }

        // Update is called once per frame
        void Update()
        {
            // With 50 gems and the slider at 0.5, gem is 25 and coin is 750.
            gem = Mathf.RoundToInt(StaticVariables.Instance.TotalGem * slider.value);
            coin = gem * 30;
            labGem.text = gem.ToString();
            labCoin.text = coin.ToString();
        }

        void OnClick()
        {
            StaticVariables.Instance.TotalGem -= gem;
            StaticVariables.Instance.TotalMoney += coin;
            StaticVariables.Instance.SaveGem();
        }

        public void Add()
        {
            if (gem < StaticVariables.Instance.TotalGem)
            {
                gem++;
                // Going from 25 of 50 gems, gem becomes 26 and the slider 0.52, which Update
                // rounds back to 26.
                slider.value = (float)gem / StaticVariables.Instance.TotalGem;
            }
        }

        public void Subtract()
        {
            if (gem > 0)
            {
                gem--;
                slider.value = (float)gem / StaticVariables.Instance.TotalGem;
            }
        }
    }
}
