namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // This is the ad loader interface used to request and get callbacks for native ads
    internal interface IAdLoaderClient
    {
        // Adds delegates that handle actions resulting from a native ad loader.
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        /// <summary>
        /// Success is reported through this event rather than an OnAdLoaded event. Failures arrive
        /// on OnAdFailedToLoad.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Contact the Google Mobile Ads server to retrieve an ad. 
        // Listen for results using OnAdFailedToLoad and OnAdLoaded.
        //
        // The request used to load the ad.
        void LoadAd(AdRequest request);
    }
}
