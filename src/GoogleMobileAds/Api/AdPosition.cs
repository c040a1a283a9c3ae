namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents an ad position onscreen.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Indicates the ad should be positioned at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Indicates the ad should be positioned at the bottom of the screen.
        /// </summary>
        Bottom = 1,
    }
}
