// Stand-in for the Google Mobile Ads types that src/GoogleMobileAds lacks. An interstitial loads at
// once, opens on Show and closes only when the player dismisses it (DismissShown, called by the host).
using System;
using System.Collections.Generic;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
    public class AdSize
    {
        public int Width, Height;
        public AdSize(int width, int height) { Width = width; Height = height; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class AdRequest
    {
        public List<string> Keywords = new List<string>();
        public Gender Gender;
        public DateTime? Birthday;
        public bool? ChildDirected;
        public Dictionary<string, string> Extras = new Dictionary<string, string>();

        public class Builder
        {
            readonly AdRequest request = new AdRequest();

            public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
            public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
            public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
            public Builder TagForChildDirectedTreatment(bool tag) { request.ChildDirected = tag; return this; }
            public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
            public AdRequest Build() => request;
        }
    }

    public class InterstitialAd : IAdListener
    {
        static InterstitialAd shown;
        readonly IGoogleMobileAdsInterstitialClient client;

        public event EventHandler<EventArgs> AdLoaded, AdOpened, AdClosing, AdClosed, AdLeftApplication;
        public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            client = new StandInInterstitialClient(this);
            client.CreateInterstitialAd(adUnitId);
        }

        public void LoadAd(AdRequest request) => client.LoadAd(request);
        public bool IsLoaded() => client.IsLoaded();
        public void Show() { shown = this; client.ShowInterstitial(); }
        public void Destroy() => client.DestroyInterstitial();

        /// <summary>The host: the player closes the interstitial on screen, if one is.</summary>
        public static void DismissShown()
        {
            var ad = shown;
            shown = null;
            if (ad == null) return;
            ((IAdListener)ad).FireAdClosing();
            ((IAdListener)ad).FireAdClosed();
        }

        void IAdListener.FireAdLoaded() => AdLoaded?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdFailedToLoad(string message) => AdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        void IAdListener.FireAdOpened() => AdOpened?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdClosing() => AdClosing?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdClosed() => AdClosed?.Invoke(this, EventArgs.Empty);
        void IAdListener.FireAdLeftApplication() => AdLeftApplication?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>The platform side: a request fills at once; nothing is shown on a screen.</summary>
    class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
    {
        readonly IAdListener listener;
        bool loaded;

        public StandInInterstitialClient(IAdListener listener) { this.listener = listener; }

        public void CreateInterstitialAd(string adUnitId) { }
        /// <summary>
        /// Loading succeeds at once and raises AdLoaded before LoadAd returns, with no request
        /// made; the real SDK loads asynchronously and can raise AdFailedToLoad.
        /// </summary>
        public void LoadAd(AdRequest request) { loaded = true; listener.FireAdLoaded(); }
        public bool IsLoaded() => loaded;
        /// <summary>
        /// Nothing is displayed, unlike the real SDK, which shows a full-screen ad; it closes only
        /// through DismissShown.
        /// </summary>
        public void ShowInterstitial() { loaded = false; listener.FireAdOpened(); }
        public void DestroyInterstitial() { loaded = false; }
    }
}
