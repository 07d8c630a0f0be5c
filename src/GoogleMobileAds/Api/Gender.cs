namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    
    /// <summary>
    /// Specifies a user's gender.
    /// </summary>
    public enum Gender
    {
        // Gender is unknown.
        Unknown,

        // User is male.
        Male,

        // User is female.
        Female
    }
}
