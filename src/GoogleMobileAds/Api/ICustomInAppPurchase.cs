namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Define an object that can process in-app purchases outside of the
    /// mobile ads SDK.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Called when an in-app purchase completes.
        /// </summary>
        /// <param name="purchase">Purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// Defines an in-app purchase handled outside the mobile ads SDK.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        // Get the product ID for this in-app purchase.
        string ProductId { get; }

        // Records the result of the purchase.
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
