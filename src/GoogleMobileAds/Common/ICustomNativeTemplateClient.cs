using System.Collections.Generic;

namespace GoogleMobileAds.Common
{
    // Defines the interface for CustomNativeTemplateAd.
    public interface ICustomNativeTemplateClient
    {
        // Returns the template ID for this type ofad.
        string GetTemplateId();

        // Returns the image corresponding to the given key as a byte array.
        byte[] GetImageByteArray(string key);

        // Gets the list of available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the string corresponding to the specified key.
        string GetText(string key);

        // Simulates click on the CustomNativeTemplateAd.
        void PerformClick(string assetName);

        // Records the impression to the underlying infrastructure.
        void RecordImpression();
    }
}
