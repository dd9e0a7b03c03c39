/*
 * One entry in the skin list. SetSkin binds a skin and fills the preview and label, and the label
 * shows the unlock condition until the skin is bought. Clicking selects a bought skin or asks
 * SkinScreen to buy it. SetSelected, SetLocked and SetNormal recolor the background with colors
 * picked when the view is enabled.
 */
using System;
using System.Linq;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TowerRunner
{
    public class SkinView : MonoBehaviour
    {
        public Image Preview;
        public GameObject SelectedMark;
        public GameObject Locked;
        private Color SelectedColor;
        private Color LockedColor;
        private Color NormalColor;

        public Image BackImage;
        public TextMeshProUGUI SkinName;
        public Button Button;
        public ColorPainter ColorPainter;
        public SkinDescription Skin { get; private set; }
        
        void Awake()
        {
            Button.onClick.AddListener(OnClick);
        }

        void OnEnable()
        {
            var level = StaticData.CurrentLevel;
            var items = StaticData.Levels.Levels;
            // Levels past the asset count wrap; level 12 with 10 assets uses asset 2.
            var index = level % items.Length;
            var color = StaticData.GetColor(items[index]);
            // The color state's entry with Id 7 supplies the selected, locked and normal
            // backgrounds from its Color2, Color3 and Color4. Without that entry the fields keep
            // their default, fully transparent black.
            var item = color.Colors.FirstOrDefault(x => x.Id == 7);
            if (item != null)
            {
                SelectedColor = item.Color2;
                LockedColor = item.Color3;
                NormalColor = item.Color4;
            }
            ColorPainter.SetColor(color);
        }

        void OnClick()
        {
            if (StaticData.IsSkinBought(Skin))
            {
                SoundManager.Instance.SkinInstall();
                StaticData.UI.SkinScreen.Select(this);
            }
            else
            {
                StaticData.UI.SkinScreen.TryBuy(this);
            }
        }

        public void SetSelected()
        {
            BackImage.color = SelectedColor;
            SelectedMark.SetActive(true);
            Locked.SetActive(false);
        }

        public void SetLocked()
        {
            BackImage.color = LockedColor;
            SelectedMark.SetActive(false);
            Locked.SetActive(true);
        }

        public void SetNormal()
        {
            BackImage.color = NormalColor;
            SelectedMark.SetActive(false);
            Locked.SetActive(false);
        }

        public void SetSkin(SkinDescription skin)
        {
            Skin = skin;

            UpdateBoughtStatus();
            
            Preview.sprite = skin.Preview;
        }

        public void UpdateBoughtStatus()
        {
            // An unbought skin shows its condition on a second line: a Money price of 500 gives
            // the name followed by "(500 <sprite=0>)". An Ads skin shows the views still left from
            // its status, which GetStatus creates if missing.
            if (!StaticData.IsSkinBought(Skin))
            {
                string unlockText = "";
                switch (Skin.Price.PriceType)
                {
                    case PriceType.Money:
                        unlockText = $"({Skin.Price.Amount} <sprite=0>)";
                        break;
                    case PriceType.Level:
                        unlockText = $"(Reach level {Skin.Price.Amount})";
                        break;
                    case PriceType.Ads:
                        var status = StaticData.SkinProgressData.GetStatus(Skin);
                        unlockText = $"(Watch ads {status.Amount} more times)";
                        break;
                    default:
                        // Any other PriceType value throws.
                        throw new ArgumentOutOfRangeException();
                }

                SkinName.text = Skin.Name + "\n" + unlockText;
            }
            else
            {
                SkinName.text = Skin.Name;
            }
        }
    }
}
