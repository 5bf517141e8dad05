// Stand-in ad client for the Google Mobile Ads plug-in, written for this project: it implements the
// plug-in's own IGoogleMobileAdsInterstitialClient with no ad network behind it. LoadAd loads at
// once (FireAdLoaded); Show, when loaded, opens the ad (FireAdOpened) and closes it on the NEXT
// frame (FireAdClosing, FireAdClosed); an interstitial is shown once, so it must be loaded again.
// Show when not loaded does nothing. A destroyed ad raises nothing more.
// In-app purchases offered by ads never happen here (there is no ad to offer one).
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

namespace GoogleMobileAds.Common
{
	internal class StandInInterstitialClient : IGoogleMobileAdsInterstitialClient
	{
		private IAdListener listener;
		private string adUnitId;
		private bool loaded;
		private bool showing;
		private bool destroyed;

		public StandInInterstitialClient(IAdListener listener)
		{
			this.listener = listener;
		}

		public void CreateInterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
			loaded = false;
			showing = false;
			destroyed = false;
		}

		public void LoadAd(AdRequest request)
		{
			if (destroyed) return;
			loaded = true;
			listener.FireAdLoaded();
		}

		public bool IsLoaded()
		{
			return loaded && !destroyed;
		}

		public void ShowInterstitial()
		{
			if (destroyed || showing || !loaded)
			{
				Debug.Log("GoogleMobileAds stand-in: interstitial " + adUnitId + " is not loaded, not shown");
				return;
			}
			loaded = false;
			showing = true;
			Debug.Log("GoogleMobileAds stand-in: interstitial " + adUnitId + " shown");
			listener.FireAdOpened();
			StandInAdFrameRunner.Run(closeNextFrame(Time.frameCount));
		}

		public void DestroyInterstitial()
		{
			destroyed = true;
			loaded = false;
			showing = false;
		}

		public void SetInAppPurchaseParams(IInAppPurchaseListener listener, string androidPublicKey)
		{
		}

		private IEnumerator closeNextFrame(int shownFrame)
		{
			// wait for a later frame than the one Show ran in, whenever a fresh coroutine first resumes
			do
			{
				yield return null;
			}
			while (Time.frameCount <= shownFrame);
			if (destroyed || !showing) yield break;
			showing = false;
			Debug.Log("GoogleMobileAds stand-in: interstitial closed");
			listener.FireAdClosing();
			listener.FireAdClosed();
		}
	}

	// Hidden object that runs the ads' next-frame coroutines; survives scene loads.
	internal class StandInAdFrameRunner : MonoBehaviour
	{
		private static StandInAdFrameRunner instance;

		public static void Run(IEnumerator routine)
		{
			if (instance == null || instance.gameObject == null || !instance.gameObject.activeInHierarchy)
			{
				GameObject go = new GameObject("GoogleMobileAds stand-in runner");
				go.hideFlags = HideFlags.HideInHierarchy;
				UnityEngine.Object.DontDestroyOnLoad(go);
				instance = go.AddComponent<StandInAdFrameRunner>();
			}
			instance.StartCoroutine(routine);
		}
	}
}
