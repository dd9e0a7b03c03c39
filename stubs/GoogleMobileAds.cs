// Stand-in for the Google Mobile Ads SDK (an ad service is not rebuilt): every ad loads on the
// next frame, unless the setting ADS_NO_FILL=1 says the service has no ads, when every load fails
// through OnAdFailedToLoad. A rewarded video plays to the end when shown. Each ad writes what it
// shows or hides.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) => Console.WriteLine($"[ads] initialised {appId}");
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() => new AdRequest();
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
        public string Type = "continue";
        public double Amount = 1;
        public override string ToString() => $"{Amount} {Type}";
    }

    /// <summary>The load shared by every kind of ad.</summary>
    public abstract class Ad
    {
        protected bool Loaded;
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        protected void Load(string kind)
        {
            UniRx.MainThread.Post(() =>
            {
                if (Environment.GetEnvironmentVariable("ADS_NO_FILL") == "1")
                {
                    Console.WriteLine($"[ads] {kind} failed to load");
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
                    return;
                }

                Loaded = true;
                Console.WriteLine($"[ads] {kind} loaded");
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded() => Loaded;
    }

    public class BannerView : Ad
    {
        public BannerView(string adUnitId, AdSize adSize, Enum position)
        {
        }

        public void LoadAd(AdRequest request) => Load("banner");

        public void Show() => Console.WriteLine("[ads] banner shown");

        public void Hide() => Console.WriteLine("[ads] banner hidden");
    }

    public class InterstitialAd : Ad
    {
        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request) => Load("interstitial");

        public void Show()
        {
            Loaded = false;
            Console.WriteLine("[ads] interstitial shown");
        }
    }

    public class RewardBasedVideoAd : Ad
    {
        private static RewardBasedVideoAd _instance;
        public static RewardBasedVideoAd Instance => _instance ??= new RewardBasedVideoAd();

        internal static void Reset() => _instance = null;

        public event EventHandler<EventArgs> OnAdOpening, OnAdStarted, OnAdClosed, OnAdCompleted, OnAdLeavingApplication;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) => Load("rewarded video");

        /// <summary>Plays to the end; none is loaded afterwards until the next LoadAd.</summary>
        public void Show()
        {
            Loaded = false;
            Console.WriteLine("[ads] rewarded video shown");
            OnAdOpening?.Invoke(this, EventArgs.Empty);
            OnAdStarted?.Invoke(this, EventArgs.Empty);
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdCompleted?.Invoke(this, EventArgs.Empty);
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
