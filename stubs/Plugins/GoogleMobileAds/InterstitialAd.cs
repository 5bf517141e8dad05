// Stand-in for the Google Mobile Ads plug-in's interstitial API (GoogleMobileAds.Api.InterstitialAd,
// AdFailedToLoadEventArgs), the part src/Plugins/GoogleMobileAds lacks. Written for this project:
// InterstitialAd works through a client implementing the plug-in's own
// GoogleMobileAds.Common.IGoogleMobileAdsInterstitialClient (see StandInInterstitialClient.cs).
using System;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class InterstitialAd : IAdListener, IInAppPurchaseListener
	{
		private IGoogleMobileAdsInterstitialClient client;
		private IInAppPurchaseHandler purchaseHandler;

		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;

		public InterstitialAd(string adUnitId)
		{
			client = new StandInInterstitialClient(this);
			client.CreateInterstitialAd(adUnitId);
		}

		public void LoadAd(AdRequest request)
		{
			client.LoadAd(request);
		}

		public bool IsLoaded()
		{
			return client.IsLoaded();
		}

		public void Show()
		{
			client.ShowInterstitial();
		}

		public void Destroy()
		{
			client.DestroyInterstitial();
		}

		public void SetInAppPurchaseHandler(IInAppPurchaseHandler handler)
		{
			purchaseHandler = handler;
			client.SetInAppPurchaseParams(this, handler != null ? handler.AndroidPublicKey : null);
		}

		void IAdListener.FireAdLoaded()
		{
			if (AdLoaded != null) AdLoaded(this, EventArgs.Empty);
		}

		void IAdListener.FireAdFailedToLoad(string message)
		{
			if (AdFailedToLoad != null)
			{
				AdFailedToLoadEventArgs args = new AdFailedToLoadEventArgs();
				args.Message = message;
				AdFailedToLoad(this, args);
			}
		}

		void IAdListener.FireAdOpened()
		{
			if (AdOpened != null) AdOpened(this, EventArgs.Empty);
		}

		void IAdListener.FireAdClosing()
		{
			if (AdClosing != null) AdClosing(this, EventArgs.Empty);
		}

		void IAdListener.FireAdClosed()
		{
			if (AdClosed != null) AdClosed(this, EventArgs.Empty);
		}

		void IAdListener.FireAdLeftApplication()
		{
			if (AdLeftApplication != null) AdLeftApplication(this, EventArgs.Empty);
		}

		void IInAppPurchaseListener.FireOnInAppPurchaseFinished(IInAppPurchaseResult result)
		{
			if (purchaseHandler != null) purchaseHandler.OnInAppPurchaseFinished(result);
		}

		bool IInAppPurchaseListener.FireIsValidPurchase(string sku)
		{
			return purchaseHandler != null && purchaseHandler.IsValidPurchase(sku);
		}
	}
}
