/*
 * Skin selection screen. Awake builds one SkinView per skin in the collection, and enabling the
 * screen selects the view of the current skin. Select swaps the character's skin model, stores the
 * new skin id and restyles every view as selected, normal or locked. Views call back into Select
 * or TryBuy. Money skins are bought after a confirmation popup, ad skins unlock after enough
 * rewarded videos, and level skins cannot be bought here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TowerRunner
{
    public class SkinScreen : Screen
    {
        public Image Preview;

        public CharacterCollection CharacterCollection
        {
            get { return StaticData.CharacterCollection; }
        }
        public SkinView Prefab;
        public Transform Root;

        /// <summary>
        /// One view per skin, in collection order; both Select overloads search this list.
        /// </summary>
        private readonly List<SkinView> _skinViews = new List<SkinView>();
        public Button BackButton;
        public Popup Popup;
        private IDisposable _rewardSubscription;
        /// <summary>
        /// Set while a rewarded video is running, so a second tap cannot start another.
        /// </summary>
        private bool isAdInProgress;
        void Awake()
        {
            BackButton.onClick.AddListener(OnBackButtonClick);
            foreach (var description in CharacterCollection.Skins)
            {
                var view = Instantiate(Prefab, Root);
                view.SetSkin(description);
                _skinViews.Add(view);
            }
        }

        private void OnBackButtonClick()
        {
            StaticData.UI.SkinScreen.Hide();
        }

        void OnEnable ()
        {
            var skinId = CharacterCollection.CurrentSkinId;

            foreach (var skinView in _skinViews)
            {
                if (skinView.Skin.Id == skinId)
                {
                    Select(skinView);
                }
            }
        }

        public override void Show()
        {
            base.Show();
            StaticData.AdManager.RequestVideo();
        }
        /// <summary>
        /// For the chosen view, the skin prefab is instantiated under the character view, the old
        /// skin object is destroyed and the id is stored as current. Every other view shows normal
        /// if its skin is bought and locked if not.
        /// </summary>
        public void Select (SkinView instance)
        {
            foreach (var skinView in _skinViews)
            {
                if (skinView == instance)
                {
                    var skin = skinView.Skin;
                    var view = ViewCache.CharacterView;
                    var obj = Instantiate(skin.Prefab, view.transform);
                    Destroy(view.SkinView.gameObject);
                    view.SkinView = obj;
                    instance.SetSelected();
                    instance.UpdateBoughtStatus();
                    StaticData.CharacterCollection.CurrentSkinId = skin.Id;
                }
                else
                {
                    if (StaticData.IsSkinBought(skinView.Skin))
                    {
                        skinView.SetNormal();
                    }
                    else
                    {
                        skinView.SetLocked();
                    }
                }
            }
    
            Preview.sprite = instance.Skin.Preview;
        }

        public void TryBuy (SkinView skinView)
        {
            var skin = skinView.Skin;
            switch (skin.Price.PriceType)
            {
                case PriceType.Money:
                    // With too few rubins nothing happens; otherwise the rubins are taken only
                    // once the popup answers yes.
                    if (StaticData.Rubins >= skin.Price.Amount)
                    {
                        Popup.Ask($"Do you want to buy skin {skin.Name} for {skin.Price.Amount}<sprite=0 tint=1>").Subscribe(result =>
                        {
                            if (result)
                            {
                                SoundManager.Instance.SkinInstall();
                                StaticData.Rubins -= skin.Price.Amount;
                                StaticData.SkinProgressData.Buy(skin);
                                // Setting the plain name drops the unlock text, since the skin now
                                // counts as bought.
                                skinView.SkinName.text = skin.Name;
                                Select(skinView);
                            }
                        });
                    }

                    break;
                case PriceType.Ads:
                    if (!isAdInProgress)
                    {
                        isAdInProgress = true;
                        
                        _rewardSubscription = StaticData.AdManager.ShowRewardedVideo().Subscribe(result =>
                        {
                            isAdInProgress = false;
                            if (result)
                            {
                                // Each successful video counts down the skin's remaining views,
                                // and at 0 or below the skin is bought; Amount 3 needs three
                                // videos.
                                var status = StaticData.SkinProgressData.GetStatus(skinView.Skin);
                                status.Amount--;
                                if (status.Amount <= 0)
                                {
                                    StaticData.SkinProgressData.Buy(skinView.Skin);
                                    skinView.SetNormal();
                                }
                                else
                                {
                                    status.Bought = false;
                                }

                                skinView.UpdateBoughtStatus();
                            }
                            else
                            {
                                SoundManager.Instance.Error();
                            }
                        }, e =>
                        {
                            // An error from the ad clears the flag, so the player can try again.
                            isAdInProgress = false;
                            Debug.LogWarning(e.Message);
                        });
                    }
                    else
                    {
                        SoundManager.Instance.Error();
                    }
                    break;
                // Level-priced skins cannot be bought from here; tapping only plays the error
                // sound.
                case PriceType.Level:
                    SoundManager.Instance.Error();
                    break;
            }
        }

        void OnDestroy ()
        {
            // Disposing ends a pending ad callback before the screen's views are gone.
            _rewardSubscription?.Dispose();
        }

        public void Select (SkinDescription instance)
        {
            // First throws if no view was built for this skin.
            Select(_skinViews.First(x => x.Skin == instance));
        }
    }
}
