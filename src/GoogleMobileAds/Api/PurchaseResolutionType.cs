namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the level of an in-app purchase version
    /// </summary>
    public enum PurchaseResolutionType
    {
        // Purchase failed due to an error.
        Failure,

        // Purchase was a success.
        Success,

        // Purchase was cancelled by the user.
        Cancelled,

        // Invalid SKU ID.
        InvalidProduct,
    }
}
