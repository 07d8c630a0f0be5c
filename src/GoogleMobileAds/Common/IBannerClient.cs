namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // This is the banner client interface. This provides functions for creating and displaying/hiding ads.
    internal interface IBannerClient
    {
        // Define events that will raise when the ad loads, fails, opens, closes and exits the
        // application
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only the failure event carries details, through AdFailedToLoadEventArgs. The other
        /// banner events pass plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when the banner opens an overlay. Handlers that pause the game here need a
        /// matching resume in OnAdClosed.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Raised when a banner click leaves the app, so the app may be paused right after it.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a banner view with the desired AdSize and position on the screen.
        //
        // The banner ad unit ID to use to make ad requests. Ad unit IDs can be created through the 
        // "Manage Your Apps" section of the DFP web user interface or through the mobile ads SDK.
        //
        // The size of the banner.
        //
        // The position of the BannerView
        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a banner view with the desired AdSize at a location relative to the top left hand
        // corner of the screen.
        //
        // The banner ad unit ID to use to make ad requests. Ad unit IDs can be created through the 
        // "Manage Your Apps" section of the DFP web user interface or through the mobile ads SDK.
        //
        // The size of the banner.
        //
        // The x coordinate of the BannerView.
        //
        // The y coordinate of the BannerView.
        void CreateBannerView(string adUnitId, AdSize adSize, int x, int y);

        // Contact the Google Mobile Ads server to retrieve an ad. 
        // Listen for results using OnAdFailedToLoad and OnAdLoaded.
        //
        // The request used to load the ad.
        void LoadAd(AdRequest request);

        // Shows a banner ad view that was already loaded.
        void ShowBannerView();

        // Hides a banner ad view that was already loaded.
        void HideBannerView();

        // Destroys a BannerView, removing it from view and freeing up all resources used.
        void DestroyBannerView();
    }
}
