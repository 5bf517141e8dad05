using UnityEngine;
using Xunit;

public class StoreSocialTests
{
	static void Start(params object[] more)
	{
		object[] all = { "tutorialMode", 0, "playerGold", 500, "isInApAdsEnabled", 1, "goldCoinsDoubler", 1, "receivedFreeFaceBookGold", 0 };
		System.Array.Resize(ref all, all.Length + more.Length);
		more.CopyTo(all, all.Length - more.Length);
		Random.seed = 3;
		MyGoogleMobileAdsDemoScript.hasRecentlyShownAd = false;
		Play.Start(all);
	}

	// A run that ends at the end menu (panel 2).
	static string Run() { return Play.Type("press EzGUIMenuController.EventPlayGame\nwait 1200\nscreen"); }

	[Fact]
	public void TheStoreListsProductsAndAnUnpaidPurchaseFailsThenClosesBackToTheStartMenu()
	{
		Start();
		string store = Play.Type("panel 14\nwait 60\nscreen");
		Assert.Contains("panel: 14", store);
		Assert.Contains("( 100,000 GOLD )", store);
		Assert.Equal(4, Play.Find<storeKitShopController>().storeButtons.Length);
		string buy = Play.Type("press storeKitShopItemListingHelper[2].EventPressStoreItem\nwait 5\nscreen");
		Assert.Contains("purchase of mdiap03 failed", buy);
		Assert.Contains("loaderInfoTxt: Product purchase failed!", buy);
		string unwired = Play.Type("press storeKitMyController.DispatchOnPurchaseSuccess\npress storeKitMyController.runItemPurchasedUpdate\npress gameController.activateGoldDoubler\npress gameController.setInApAdsDisabled");
		Assert.Equal(4, unwired.Split("refused: no button is wired to").Length - 1);
		Assert.Equal(1, PlayerPrefs.GetInt("isInApAdsEnabled") * PlayerPrefs.GetInt("goldCoinsDoubler"));
		Assert.Contains("panel: 0", Play.Type("press storeKitShopController.EventLoaderBtnPress\npress storeKitShopController.EventCloseShop\nwait 30\nscreen"));
		Assert.Equal(500, runnerController.playerActiveGold);
	}

	[Fact]
	public void TheRemoveAdsShortcutBuysTheRemoveAdsProductAndFailsUnpaid()
	{
		Start();
		string s = Play.Type("panel 5\nwait 30\npress optionsMenuController.EventRemoveAds\nwait 60\nscreen");
		Assert.Contains("purchase of mdiap04 failed", s);
		Assert.Contains("Product purchase failed!", s);
		Assert.True(gameController.isInApAdsEnabled);
	}

	[Fact]
	public void PaidProductsGiveGoldTiersTurnAdsOffAndDoubleGoldAndAreSaved()
	{
		Start();
		Play.Type("panel 14\nwait 60");
		GoogleIAB.testPays = true;
		try
		{
			storeKitMyController.instance.PerformProductPurchaseCall("mdiap01");
			Assert.Equal(10500, PlayerPrefs.GetInt("playerGold"));
			Assert.True(gameController.isInApAdsEnabled);
			storeKitMyController.instance.PerformProductPurchaseCall("mdiap03");
			Assert.Equal(110500, PlayerPrefs.GetInt("playerGold"));
			Assert.False(gameController.isInApAdsEnabled);
			Assert.Equal(0, PlayerPrefs.GetInt("isInApAdsEnabled"));
			storeKitMyController.instance.PerformProductPurchaseCall("mdiap05");
			Assert.Equal(2, PlayerPrefs.GetInt("goldCoinsDoubler"));
			Assert.False(Play.Find<storeKitShopController>().storeButtons[3].gameObject.activeSelf);
			gameController.isInApAdsEnabled = true;
			storeKitMyController.instance.PerformProductPurchaseCall("mdiap04");
			Assert.False(gameController.isInApAdsEnabled);
			Assert.Equal(110500, PlayerPrefs.GetInt("playerGold"));
		}
		finally
		{
			GoogleIAB.testReset();
			gameController.isInApAdsEnabled = true;
			gameController.goldCoinsDoubler = 1;
		}
	}

	[Fact]
	public void AnAdShowsAtTheEndOfARunWhileAdsAreOnAndTheEndMenuOffersToRemoveThem()
	{
		Start();
		Assert.Contains("Tired of the ads", Run());
		Assert.True(MyGoogleMobileAdsDemoScript.hasRecentlyShownAd);
		string store = Play.Type("press endRoundMenuController.EventRemoveAds\nwait 60\nscreen");
		Assert.Contains("panel: 14", store);
		Assert.Contains("purchase of mdiap04 failed", store);
		Start("isInApAdsEnabled", 0);
		Assert.DoesNotContain("Tired of the ads", Run());
		Assert.False(MyGoogleMobileAdsDemoScript.hasRecentlyShownAd);
	}

	[Fact]
	public void PlayGamesSignInFailsAndScoresAreReportedAtTheEndOfARunOnlyWhenSignedIn()
	{
		Start("ongoingBanditsCaught", 1);
		Assert.Contains("sign-in failed", Play.Type("press EzGUIMenuController.EventPlayGame\nwait 5"));
		try
		{
			Play.Type("wait 1200");
			Assert.Empty(PlayGameServices.reported);
			PlayGameServices.testSignIn();
			Play.Type("press endRoundMenuController.EventRetryGame\nwait 1200");
			Assert.Contains("submitScore CgkIzujy-KQBEAIQAg " + (int)roundController.ongoingRunDistance, PlayGameServices.reported);
			Assert.Contains("submitScore CgkIzujy-KQBEAIQAw " + (int)PlayerPrefs.GetFloat("score_bestRunDistance"), PlayGameServices.reported);
			Assert.Contains("unlockAchievement CgkIzujy-KQBEAIQCw", PlayGameServices.reported);
		}
		finally { PlayGameServices.testReset(); }
	}

	[Fact]
	public void ScorePostsFailWithoutTheServicesAndASuccessfulNewBestPostPays250GoldOnce()
	{
		Start();
		Run();
		Assert.Contains("SCORE POST FAILED!", Play.Type("press endRoundMenuController.EventPostToFaceBook\nscreen"));
		Assert.Contains("LOG-IN FAILED!", Play.Type("press mySocialNetworkingController.EventClosePrompt\npress endRoundMenuController.EventPostToTwitter\nscreen"));
		Assert.Contains("no answer", Play.Type("press mySocialNetworkingController.EventClosePrompt\npress endRoundMenuController.EventPostToFaceBook"));
		// the end menu enables the buttons again when it comes back (here from the stash)
		const string reopen = "press endRoundMenuController.EventShowStash\nwait 30\npress itemStashController.EventCloseStash\nwait 30\n";
		EngineHost.reachability = NetworkReachability.NotReachable;
		try { Assert.Contains("NO INTERNET CONNECTION!", Play.Type(reopen + "press endRoundMenuController.EventPostToFaceBook\nscreen")); }
		finally { EngineHost.reachability = NetworkReachability.ReachableViaLocalAreaNetwork; }
		FacebookCombo.testSucceeds = TwitterCombo.testSucceeds = true;
		try
		{
			Play.Type("press mySocialNetworkingController.EventClosePrompt\n" + reopen + "press endRoundMenuController.EventPostToFaceBook\nwait 2");
			Assert.Equal(750, PlayerPrefs.GetInt("playerGold"));
			Assert.True(PlayerPrefs.GetFloat("faceBookHighScore") > 0);
			Play.Type("press endRoundMenuController.EventPostToFaceBook\nwait 2\npress endRoundMenuController.EventPostToTwitter\nwait 2");
			Assert.Equal(1000, PlayerPrefs.GetInt("playerGold"));
			Assert.Single(TwitterCombo.posted);
		}
		finally { FacebookCombo.testReset(); TwitterCombo.testReset(); }
	}

	[Fact]
	public void TheFacebookButtonGivesTheFree100GoldOnceAndOpensThePage()
	{
		Start();
		string s = Play.Type("panel 14\nwait 60\npress storeKitShopItemListingHelper.EventPressFaceBook\npress storeKitShopItemListingHelper.EventPressFaceBook");
		Assert.Contains("www.facebook.com/examplestudiopage", s);
		Assert.Equal(600, runnerController.playerActiveGold);
		Assert.Equal(1, PlayerPrefs.GetInt("receivedFreeFaceBookGold"));
	}
}
