namespace GoogleMobileAds.Api
{

    /// <summary>
    /// Types of Native Ads supported in Unity.
    /// </summary>
    public enum NativeAdType {
        /// <summary>
        /// Custom templates are the only native ad type listed.
        /// </summary>
        CustomTemplate
    }
}
