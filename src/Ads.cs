/*
 * Loads a Google Mobile Ads interstitial and shows it at most once per pause, where a pause is any
 * frame with Time.timeScale at 0. Awake requests the first ad, the AdLoaded handler marks it
 * ready, and Update shows it on the first paused frame that follows a running frame. When a shown
 * ad starts closing, it is destroyed and a new one is requested and wired to the same handlers, so
 * the cycle repeats.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using System;

public class Ads : MonoBehaviour
{
	private InterstitialAd interstitial;
	/// <summary>
	/// Set on every running frame and cleared after a show, so staying paused shows nothing more
	/// until play resumes.
	/// </summary>
	private bool adsOnce = false;

	/// <summary>
	/// True from AdLoaded until the ad is shown; Update reads it.
	/// </summary>
	private bool adsReady = false;

	private void RequestInterstitial()
	{
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/NNNNNNNNNN";
            


        interstitial = new InterstitialAd(adUnitId);
		interstitial.AdLoaded += HandleInterstitialLoaded;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.AdOpened += HandleInterstitialOpened;
		interstitial.AdClosing += HandleInterstitialClosing;
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdLeftApplication += HandleInterstitialLeftApplication;
		// Handlers are attached before LoadAd so that a load result can reach them.
		interstitial.LoadAd(createAdRequest());
	}

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		adsReady = true;
	}

	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialOpened event received");
    }

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosing event received");
		// Requesting the next ad as this one closes keeps one loading for the next pause; the
		// closed one is released.
		interstitial.Destroy();
		RequestInterstitial();
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialClosed event received");
    }

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}

	private AdRequest createAdRequest()
	{


        return new AdRequest.Builder()
			.AddKeyword("Game TD")
            .SetGender(Gender.Unknown)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)

        .AddExtra("color_bg", "9B30FF")
			.Build();
	}

	private void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
           interstitial.Show();
           adsReady = false;
        }
        else
        {
            MonoBehaviour.print("Interstitial is not ready yet.");
        }
	}

	public void Awake()
	{

        RequestInterstitial();

	}

   

    public void Update()
    {
		// Example: a running frame sets adsOnce; the next paused frame with a loaded ad shows it
		// and clears both flags; later paused frames do nothing until a running frame sets adsOnce
		// again.
		if(Time.timeScale == 0)
		{
			if(adsReady && adsOnce)
		{
				ShowInterstitial();
				adsReady = false;
				adsOnce = false;
			}

		}
		else
		{
			adsOnce = true;
		}
		

    }

}
