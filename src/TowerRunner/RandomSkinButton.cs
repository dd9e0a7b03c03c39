/*
 * Button that spends rubins on a random unowned skin. It hides itself once every skin is bought,
 * checking both when enabled and after a purchase. Otherwise it shows the loot box price.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace TowerRunner
{
    public class RandomSkinButton : MonoBehaviour
    {
        public TextMeshProUGUI Label;
        public Button Button;

        private void Awake()
        {
            Button.onClick.AddListener(OnClick);
        }

        private void OnEnable()
        {
            if (StaticData.SkinProgressData.AllBought)
            {
                gameObject.SetActive(false);
                return;
            }
            
            Label.text = string.Format("Get Random skin\n{0}<sprite=0>",StaticData.CharacterCollection.LootBoxPrice);
        }

        void OnClick()
        {
            // With too few rubins the click does nothing; otherwise the price is paid, and a
            // random unbought skin is bought and selected on the skin screen.
            if (StaticData.Rubins >= StaticData.CharacterCollection.LootBoxPrice)
            {
                StaticData.Rubins -= StaticData.CharacterCollection.LootBoxPrice;
                var skin = StaticData.SkinProgressData.GiveRandomSkin();
                if (skin != null)
                {
                    StaticData.SkinProgressData.Buy(skin);
                    StaticData.UI.SkinScreen.Select(skin);
                }

                if (StaticData.SkinProgressData.AllBought)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
