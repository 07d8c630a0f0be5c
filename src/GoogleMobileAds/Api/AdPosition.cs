namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;
    
    /// <summary>
    /// Defines the positions where a BannerView can be placed within the current view.
    /// </summary>
    public enum AdPosition
    {
        // Ad is placed at the top of the screen. 
        Top,

        // Ad is placed at the bottom of the screen.
        Bottom,

        // Ad is placed in the top left of the screen.
        TopLeft,

        // Ad is placed in the top right of the screen.
        TopRight,

        // Ad is placed in the bottom left of the screen.
        BottomLeft,

        // Ad is placed in the bottom right of the screen.
        BottomRight,

        // Ad is placed in the center of the screen.
        Center
    }
}
