namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Defines the result of an in-app purchase when using the default flow.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        // Gets the product ID for this in app purchase.
        string ProductId { get; }

        // Records the result of the purchase.
        void FinishPurchase();
    }
}
