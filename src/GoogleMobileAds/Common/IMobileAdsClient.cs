namespace GoogleMobileAds.Common
{
    // Defines mobile ads client interface.
    public interface IMobileAdsClient
    {
        // Initializes Google mobile ad.
        void Initialize(string appId);

        // Sets the audio application volume.
        void SetApplicationVolume(float volume);

        // Sets the mute state for all audio.
        void SetApplicationMuted(bool muted);

        // Set whether or not app should be paused when app is in background on iOS platforms.
        void SetiOSAppPauseOnBackground(bool pause);
    }
}
