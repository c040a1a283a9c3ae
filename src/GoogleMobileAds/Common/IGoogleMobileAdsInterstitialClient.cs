using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// An API for making interstitial requests.
    /// </summary>
    internal interface IGoogleMobileAdsInterstitialClient
    {
        /// <summary>
        /// Creates an interstitial ad.
        /// </summary>
        void CreateInterstitialAd(string adUnitId);

        /// <summary>
        /// Loads an ad into the interstitial ad.
        /// </summary>
        void LoadAd(AdRequest request);

        /// <summary>
        /// Determines if the interstitial has beend loaded.
        /// </summary>
        /// 
        /// <returns><c>true</c>, if interstitial has been loaded, otherwise
        /// <c>false</c>.</returns>
        bool IsLoaded();

        /// <summary>
        /// Shows the interstitial ad.
        /// </summary>
        void ShowInterstitial();

        /// <summary>
        /// Destroys the interstitial ad.
        /// </summary>
        void DestroyInterstitial();
    }
}
