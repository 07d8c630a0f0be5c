namespace GoogleMobileAds.Common
{
    using System;
    using GoogleMobileAds.Api;

    // This is the native express ad client interface. This provides functions for creating
    // and displaying/hiding native ads.
    internal interface INativeExpressAdClient
    {
        // Define events that will raise when the native ad loads, fails, opens, closes and
        // collapses and exits the application
        event EventHandler<EventArgs> OnAdLoaded;

        /// <summary>
        /// Only the failure event carries details, through AdFailedToLoadEventArgs. The other
        /// events pass plain EventArgs.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when the ad opens over the app's content. Handlers that pause the game here need
        /// a matching resume in OnAdClosed.
        /// </summary>
        event EventHandler<EventArgs> OnAdOpening;

        event EventHandler<EventArgs> OnAdClosed;

        /// <summary>
        /// Raised when a click on the ad leaves the app, so the app may be paused right after it.
        /// </summary>
        event EventHandler<EventArgs> OnAdLeavingApplication;

        // Creates a native ad view with the desired AdSize and position on the screen. 
        //
        // The native ad unit ID to use to make ad requests. Ad unit IDs can be created through the 
        // "Manage Your Apps" section of the DFP web user interface or through the mobile ads SDK.
        //
        // The size of the native view.
        //
        // The position of the NativeExpressAdView
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, AdPosition position);

        // Creates a native ad view with the desired AdSize at a location relative to the
        // top left hand corner of the screen.
        //
        // The native ad unit ID to use to make ad requests. Ad unit IDs can be created through the 
        // "Manage Your Apps" section of the DFP web user interface or through the mobile ads SDK.
        //
        // The size of the native view.
        //
        // The x coordinate of the NativeExpressAdView.
        //
        // The y coordinate of the NativeExpressAdView.
        void CreateNativeExpressAdView(string adUnitId, AdSize adSize, int x, int y);

        // Contact the Google Mobile Ads server to retrieve an ad. 
        // Listen for results using OnAdFailedToLoad and OnAdLoaded.
        //
        // The request used to load the ad.
        void LoadAd(AdRequest request);

        // Shows a native express ad view that was already loaded.
        void ShowNativeExpressAdView();

        // Hides a native express ad view that was already loaded.
        void HideNativeExpressAdView();

        // Destroys a NativeExpressAdView, removing it from view and freeing up all resources used.
        void DestroyNativeExpressAdView();
    }
}
