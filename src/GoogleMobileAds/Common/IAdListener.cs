namespace GoogleMobileAds.Common
{
    /// <summary>
    /// Callbacks a platform ad client raises for ad lifecycle events: loaded or failed to load,
    /// opened, then closing when the ad ends and pauses the game, closed when the game resumes, and
    /// left application when the ad may open another app.
    /// </summary>
    internal interface IAdListener
    {
        /// <summary>
        /// Client should invoke this when an ad is loaded.
        /// </summary>
        void FireAdLoaded();

        /// <summary>
        /// Client should invoke this when an ad request fails.
        /// </summary>
        void FireAdFailedToLoad(string message);

        /// <summary>
        /// Client should invoke this when an ad is opened.
        /// </summary>
        void FireAdOpened();

        /// <summary>
        /// Client should invoke this when an ad finishes playing and pauses
        /// the game.
        /// </summary>
        void FireAdClosing();

        /// <summary>
        /// Client should invoke this when an ad finishes playing and resumes
        /// the game.
        /// </summary>
        void FireAdClosed();

        /// <summary>
        /// Client should invoke this when an ad might open an AppStore or other
        /// application.
        /// </summary>
        void FireAdLeftApplication();
    }
}
