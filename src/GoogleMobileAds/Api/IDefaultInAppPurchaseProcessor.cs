namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines an object responsible for handling default in-app purchase flow.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        // Process a completed in-app purchase using the default flow.
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);

        // Determines if a purchase item is valid.
        bool IsValidPurchase(string sku);

        // Returns the android public key.
        string AndroidPublicKey { get; }
    }
}
