using System;

using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    // Defines ad loader client interface.
    public interface IAdLoaderClient
    {
        // Called when an ad has failed to load.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        // Called when a CustomNativeTemplateAd is received.
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Starts loading ad.
        void LoadAd(AdRequest request);
    }
}
