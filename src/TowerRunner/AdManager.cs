using GoogleMobileAds.Api;
using System;
using UniRx;
using UnityEngine;

namespace TowerRunner
{
    public class AdManager : MonoBehaviour
    {
        BannerView _bannerView;
        RewardBasedVideoAd _rewardBasedVideo;
        InterstitialAd _interstitial;

        private AdRequest _request;

        public bool CanShowRewardedAd
        {
            get
            {
                return _rewardBasedVideo.IsLoaded();
            }
        }

        private void Awake()
        {
            if (StaticData.AdManager != null)
            {
                Destroy(gameObject);
            }
            else
            {
                DontDestroyOnLoad(gameObject);
                StaticData.AdManager = this;

                MobileAds.Initialize("YOUR_ADMOB_APP_ID");
                _rewardBasedVideo = RewardBasedVideoAd.Instance;
                _request = new AdRequest.Builder().Build();

                RequestVideo();
                RequestInterstitial();
                _rewardBasedVideo.OnAdClosed += OnRewardedVideoAdClosed;
                _rewardBasedVideo.OnAdLoaded += OnRewardedVideoAdLoaded;
                _rewardBasedVideo.OnAdOpening += OnRewardedVideoAdOpening;
                _rewardBasedVideo.OnAdStarted += OnRewardedVideoAdStarted;
                _rewardBasedVideo.OnAdRewarded += OnRewardedVideoAdRewarded;
                _rewardBasedVideo.OnAdCompleted += OnRewardedVideoAdCompleted;
                _rewardBasedVideo.OnAdLeavingApplication += OnRewardedVideoAdLeavingApplication;
                _rewardBasedVideo.OnAdFailedToLoad += OnRewardedVideoAdFailedToLoad;
            }
        }

        private void OnRewardedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            MonoBehaviour.print(
                "OnRewardedVideoAdFailedToLoad: " + sender + "\n"
                      + e.Message);
        }

        //  Called when the ad click caused the user to leave the application.
        private void OnRewardedVideoAdLeavingApplication(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdLeavingApplication: " + sender + "\n"
                      + e);
        }

        private void OnRewardedVideoAdCompleted(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdCompleted: " + sender + "\n"
                      + e);

        }

        //  Called when the user should be rewarded for watching a video.
        private void OnRewardedVideoAdRewarded(object sender, Reward e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdRewarded: " + sender + "\n"
                      + e);
        }

        private void OnRewardedVideoAdStarted(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdStarted: " + sender + "\n"
                      + e);
        }

        //  Called when the ad is opened.
        private void OnRewardedVideoAdOpening(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdOpening: " + sender + "\n"
                      + e);
        }

        //  Called when an ad request has successfully loaded.
        private void OnRewardedVideoAdLoaded(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdLoaded: " + sender + "\n"
                      + e);
        }

        //  Called when the ad is closed.
        private void OnRewardedVideoAdClosed(object sender, System.EventArgs e)
        {
            MonoBehaviour.print(
                 "OnRewardedVideoAdClosed: " + sender + "\n"
                      + e);
        }

        public IObservable<bool> ShowRewardedVideo()
        {
            if (!CanShowRewardedAd)
            {
                return Observable.Return(false);
            }

            return Observable
                .Create<bool>(observer =>
                {
                    var rewarded = false;


                    EventHandler<Reward> onAdRewarded = (sender, reward) =>
                    {
                        Debug.Log("Observable on reward");
                        rewarded = true;
                    };

                    EventHandler<System.EventArgs> onAdClosed = (sender,args) =>
                    {
                        Debug.Log("Observable on ad closed");
                        observer.OnNext(rewarded);
                        observer.OnCompleted();
                    };

                    _rewardBasedVideo.OnAdRewarded += onAdRewarded;
                    _rewardBasedVideo.OnAdClosed += onAdClosed;
                    _rewardBasedVideo.Show();
                    return Disposable.Create(() =>
                    {
                        _rewardBasedVideo.OnAdRewarded -= onAdRewarded;
                        _rewardBasedVideo.OnAdClosed -= onAdClosed;
                    });
                })
                .ObserveOnMainThread()
                .Single();
        }

        public void RequestVideo()
        {
            if (CanShowRewardedAd)
            {
                return;
            }
#if UNITY_ANDROID
            string adUnitId = "YOUR_REWARDED_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "unexpected_platform";
#else
        string adUnitId = "unexpected_platform";
#endif
            _rewardBasedVideo.LoadAd(_request, adUnitId);
        }

        public void RequestInterstitial()
        {
            if(_interstitial != null && _interstitial.IsLoaded())
            {
                return;
            }

#if UNITY_ANDROID
            string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "unexpected_platform";
#else
        string adUnitId = "unexpected_platform";
#endif
            _interstitial = new InterstitialAd(adUnitId);
            _interstitial.LoadAd(_request);
        }

        public void ShowIntertitial()
        {
            if (_interstitial != null && _interstitial.IsLoaded())
            {
                _interstitial.Show();
                _interstitial = null;
            }
            else
            {
                RequestInterstitial();
            }
        }

        public void RequestBanner()
        {
            if (_bannerView == null)
            {
#if UNITY_ANDROID
            string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "unexpected_platform";
#else
        string adUnitId = "unexpected_platform";
#endif

                _bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
                _bannerView.LoadAd(_request);
                _bannerView.Hide();
                _bannerView.OnAdFailedToLoad += OnAdFailedToLoad;
         }
       }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
        {
            Observable
                .Empty<Unit>()
                .DelaySubscription(TimeSpan.FromSeconds(5))
                .Subscribe(_ => { }, _ => { }, () => { _bannerView.LoadAd(_request); });
        }

        public void ShowBanner()
        {
            _bannerView?.Show();
        }

        public void HideBanner()
        {
            _bannerView?.Hide();
        }
    }
}
