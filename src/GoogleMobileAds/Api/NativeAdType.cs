namespace GoogleMobileAds.Api
{
    // The format of a native ad.
    public enum NativeAdType
    {
        // A native custom template ad.
        CustomTemplate
    }
}
