/*
 * Declares ad enums for user gender and native ad kind, plus client interfaces for loading ads
 * with success and failure events and for reading the assets of a custom native template ad.
 */
namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown = 0,
        Male = 1,
        Female = 2,
    }

    public enum NativeAdType
    {
        CustomTemplate = 0,
    }
}

namespace GoogleMobileAds.Common
{
    public interface IAdLoaderClient
    {
        event System.EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event System.EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;
        /// <summary>
        /// LoadAd returns void, so within this interface the outcome is observable only through the
        /// two events above.
        /// </summary>
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
    }

    public interface ICustomNativeTemplateClient
    {
        string GetTemplateId();
        byte[] GetImageByteArray(string key);
        System.Collections.Generic.List<string> GetAvailableAssetNames();
        string GetText(string key);
        void PerformClick(string assetName);
        void RecordImpression();
    }
}
