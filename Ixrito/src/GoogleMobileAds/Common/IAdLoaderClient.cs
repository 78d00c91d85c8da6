using GoogleMobileAds.Api;
using System;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Client for loading ads.
    /// </summary>
    public interface IAdLoaderClient
    {
        /// <summary>
        /// Initiates the loading of an ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Called when a custom native template ad has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Called when a new ad failed to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
    }
}
