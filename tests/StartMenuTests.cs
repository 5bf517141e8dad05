using UnityEngine;
using Xunit;

public class StartMenuTests
{
	static startMenuController Menu() { return Play.Find<startMenuController>(); }

	[Fact]
	public void EquippedIconsAndBadgesShowAndAnIconOpensTheStashOnItsItem()
	{
		ShopStashTests.Fresh("tutorialMode", 0, "item_itemAG", 3, "item_itemF", 2, "activeHat", "itemAG", "playerCurrentXP", 100f);
		Assert.False(Menu().activeHatIcon.gameObject.activeSelf);
		Assert.True(Menu().activeCharmIcon.gameObject.activeSelf);
		Assert.True(Menu().newStashIcon.gameObject.activeSelf);
		Assert.True(Menu().CharacterOverviewRef.PerkPointsAvailableRef.gameObject.activeSelf);
		string screen = Play.Type("press startMenuController.showActiveHat\nwait 60\nscreen");
		Assert.Contains("panel: 8", screen);
		Assert.Contains("detailsItemNameTxt: THE \"OLD FAITHFUL\"", screen);
		ShopStashTests.Fresh("tutorialMode", 0, "activeCharm", "itemO", "item_itemO", 4);
		Assert.Contains("detailsItemNameTxt: GOLDEN HORSE SHOE", Play.Type("press startMenuController.showActiveCharm\nwait 60\nscreen"));
	}

	[Fact]
	public void RemoveAdsShowsOnlyAfterAnAdWhileAdsAreOnAndMoreGamesFollowsItsFlag()
	{
		MyGoogleMobileAdsDemoScript.hasShownFirstTimeAd = false;
		Play.Start("tutorialMode", 0, "isInApAdsEnabled", 1);
		Assert.False(Menu().removeAdsBtn.activeSelf);
		Assert.False(Menu().MoreGamesBtn.gameObject.activeSelf);
		MyGoogleMobileAdsDemoScript.hasShownFirstTimeAd = true;
		try
		{
			Play.Start("tutorialMode", 0, "isInApAdsEnabled", 1);
			Assert.True(Menu().removeAdsBtn.activeSelf);
			Play.Start("tutorialMode", 0, "isInApAdsEnabled", 0);
			Assert.False(Menu().removeAdsBtn.activeSelf);
			gameController.showAndroidMoreGamesButton = true;
			Menu().updateShowMoreGames();
			Assert.True(Menu().MoreGamesBtn.gameObject.activeSelf);
		}
		finally { MyGoogleMobileAdsDemoScript.hasShownFirstTimeAd = false; gameController.showAndroidMoreGamesButton = false; }
	}

	[Fact]
	public void SwipingTheCarouselAndTappingEvdanorOpensTheCharacterMenu()
	{
		Play.Start("tutorialMode", 0);
		Assert.Contains("characterNameTxt: COMING SOON", Play.Type("tap characterSelectController.ButtonLaunchCharacterScreenRef PRESS DRAG:-60 RELEASE\nscreen"));
		Assert.Contains("SEÑOR EVDANOR", Play.Type("tap characterSelectController.ButtonLaunchCharacterScreenRef PRESS DRAG:60 RELEASE\nscreen"));
		Assert.Contains("perkMerchantText: Merchant Discount", Play.Type("tap characterSelectController.ButtonLaunchCharacterScreenRef\nwait 30\nscreen"));
		Assert.True(Menu().characterMenuPanelRef.gameObject.activeSelf);
	}

	[Fact]
	public void OptionsSaveAndApplySoundMusicTutorialModeAndResetWarnings()
	{
		Play.Start("tutorialMode", 0, "sound", 1f, "music", 1f, "disableAutoSkillSelectPrompt", 1, "showGameGuideMenuHintIcon", 1, "isInApAdsEnabled", 1);
		Assert.True(Play.Find<menuCameraController>().audio.isPlaying);
		Play.Type("panel 5\nwait 30\npress optionsMenuController.EventToggleMusic");
		Assert.Equal(0f, PlayerPrefs.GetFloat("music"));
		Assert.False(Play.Find<menuCameraController>().audio.isPlaying);
		Play.Type("press optionsMenuController.EventToggleMusic");
		Assert.True(Play.Find<menuCameraController>().audio.isPlaying);
		Play.Type("press optionsMenuController.EventToggleSound\npress optionsMenuController.EventToggleTutorialMode\npress optionsMenuController.EventResetWarnings");
		Assert.Equal(0f, PlayerPrefs.GetFloat("sound"));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("tutorialMode"));
		Assert.False(PlayerPrefs.HasKey("disableAutoSkillSelectPrompt") || PlayerPrefs.HasKey("showGameGuideMenuHintIcon"));
		Assert.Contains("OpenURL: http://www.tutorials.example/game/maddash/tutorial/", Play.Type("press optionsMenuController.EventTutorial"));
		Assert.Contains("panel: 14", Play.Type("press optionsMenuController.EventRemoveAds\nwait 30\nscreen"));
		AudioListener.volume = 1f;
	}

	[Fact]
	public void AboutShowsTheVersionOpensItsAddressesAndBackCloses()
	{
		Play.Start("tutorialMode", 0);
		Assert.Contains("versionTxt: Version: 1.2.2", Play.Type("panel 4\nwait 30\nscreen"));
		string urls = Play.Type("press aboutMenuController.EventLaunchLorroTro\npress aboutMenuController.EventLaunchTeldaRio\npress aboutMenuController.EventTutorial");
		Assert.Contains("OpenURL: http://www.lorrotro.com.au", urls);
		Assert.Contains("OpenURL: http://www.teldario.com\n", urls);
		Assert.Contains("OpenURL: http://www.teldario.com/game/maddash/tutorial/", urls);
		Assert.Contains("panel: 0", Play.Type("tap aboutMenuController.backBtn\nwait 30\nscreen"));
	}

	[Fact]
	public void StatsShowTheSavedScoresWithPlayGamesButtonsOffWhileSignedOut()
	{
		Play.Start("tutorialMode", 0, "score_bestRunDistance", 321f, "ongoingCactusDeaths", 4, "ongoingRunCount", 7);
		string screen = Play.Type("panel 12\nwait 30\npress statsMenuController.scrollListDown\nwait 30\nscreen");
		Assert.Contains("LABEL_1: TOTAL RUNS\nSCORE_1: 7\nLABEL_2: BEST DISTANCE\nSCORE_2: 321", screen);
		Assert.Contains("LABEL_3: DEATHS BY CACTUS\nSCORE_3: 4", screen);
		Assert.Contains("controlDrop_text: MISCELLANEOUS", screen);
		Assert.Contains("no answer", Play.Type("press statsMenuController.LuanchLeaderBoards\npress statsMenuController.LaunchAchievements"));
		try
		{
			PlayGameServices.testSignIn();
			Play.Type("press statsMenuController.LuanchLeaderBoards\npress statsMenuController.LaunchAchievements");
			Assert.Equal(new[] { "showLeaderboards", "showAchievements" }, PlayGameServices.reported);
		}
		finally { PlayGameServices.testReset(); }
	}

	[Fact]
	public void TheBackKeyClosesAMenuAndQuitsOnTheStartMenu()
	{
		Play.Start("tutorialMode", 0);
		Assert.Contains("panel: 0", Play.Type("panel 5\nwait 30\nback\nwait 30\nscreen"));
		Play.Type("tap characterSelectController.ButtonLaunchCharacterScreenRef\nwait 30\nback\nwait 30");
		Assert.False(Menu().characterMenuPanelRef.gameObject.activeSelf);
		Assert.False(EngineHost.QuitRequested);
		Play.Type("back");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void TheRunButtonStartsARun()
	{
		Play.Start("tutorialMode", 0);
		Assert.Contains("scene: mainScene", Play.Type("press EzGUIMenuController.EventPlayGame\nwait 200\nscreen"));
	}
}
