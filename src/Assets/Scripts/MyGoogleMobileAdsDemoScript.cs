using System;
using GoogleMobileAds.Api;
using UnityEngine;

public class MyGoogleMobileAdsDemoScript : MonoBehaviour
{
	public static MyGoogleMobileAdsDemoScript instance;
	public static bool hasShownFirstTimeAd = false;
	public static bool hasRecentlyShownAd = false;

	public enum triggerLocation
	{
		endRound,
		restartRun
	}

	public string interstitialAdUnitId = "ca-app-pub-3940256099942544/1033173712";

	private InterstitialAd interstitial;
	private bool interstitialLoadFailed = false;
	private triggerLocation activeTriggerLocation;
	private MyGoogleMobileAdsDemoHandler purchaseHandler = new MyGoogleMobileAdsDemoHandler();

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		if (gameController.isInApAdsEnabled)
		{
			RequestInterstitial();
		}
	}

	void OnDestroy()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
			interstitial = null;
		}
		if (instance == this)
		{
			instance = null;
		}
	}

	private void RequestInterstitial()
	{
		if (interstitial != null)
		{
			interstitial.Destroy();
		}
		interstitialLoadFailed = false;
		interstitial = new InterstitialAd(interstitialAdUnitId);
		interstitial.AdClosed += HandleInterstitialClosed;
		interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad;
		interstitial.SetInAppPurchaseHandler(purchaseHandler);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	// returns true only when an ad is shown: the caller then leaves the rest to HandleInterstitialClosed
	public bool ShowInterstitial(triggerLocation location)
	{
		if (!gameController.isInApAdsEnabled || hasRecentlyShownAd)
		{
			return false;
		}
		if (interstitial == null || !interstitial.IsLoaded())
		{
			if (interstitial == null || interstitialLoadFailed)
			{
				RequestInterstitial();
			}
			return false;
		}

		activeTriggerLocation = location;
		hasRecentlyShownAd = true;
		hasShownFirstTimeAd = true;
		interstitial.Show();
		return true;
	}

	private void HandleInterstitialClosed(object sender, EventArgs args)
	{
		switch (activeTriggerLocation)
		{
			case triggerLocation.endRound:
				if (gameController.instance != null)
				{
					gameController.instance.changeActiveMenu(gameController.menuTypes.loseMenu);
				}
				break;
			case triggerLocation.restartRun:
				if (endRoundMenuController.instance != null)
				{
					endRoundMenuController.instance.triggerLevelRestart();
				}
				break;
		}

		if (gameController.isInApAdsEnabled)
		{
			RequestInterstitial();
		}
	}

	private void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		Debug.Log("MyGoogleMobileAdsDemoScript: interstitial failed to load: " + args.Message);
		if (sender == interstitial)
		{
			interstitialLoadFailed = true;
		}
	}
}
