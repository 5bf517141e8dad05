using UnityEngine;
using Xunit;

public class RunTests
{
	// A normal run, 300 frames in: the intro is over and the runner runs on the first platform.
	static runnerController StartRun()
	{
		Random.seed = 1;
		Play.Start("tutorialMode", 0, "playerGold", 0, "isInApAdsEnabled", 1);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 300");
		return runnerController.instance;
	}

	[Fact]
	public void ARunLeftAloneEndsWithTheAdThenTheLoseMenuAndMainMenuShowsItsDistanceAsBestRun()
	{
		StartRun();
		MyGoogleMobileAdsDemoScript.hasRecentlyShownAd = false;
		string end = Play.Type("wait 400\nscreen");
		Assert.True(end.IndexOf("interstitial closed") < end.IndexOf("panel: 2"));
		Assert.Contains("interstitial ca-app-pub-3940256099942544/1033173712 shown", end);
		float best = PlayerPrefs.GetFloat("score_bestRunDistance");
		Assert.True(best > 0f);
		Assert.Equal(1, PlayerPrefs.GetInt("ongoingRunCount"));
		string menu = Play.Type("press endRoundMenuController.EventEndRoundMainMenu\nwait 200\nscreen");
		Assert.Contains("scene: startMenuScene", menu);
		Assert.Contains("BEST RUN: " + best, menu);
	}

	static int Distance(string screen)
	{
		int at = screen.IndexOf("DistanceReadingTxt: ") + 20;
		return int.Parse(screen.Substring(at, screen.IndexOf('\n', at) - at).Trim());
	}

	[Fact]
	public void ARunStartsWithItsIntroAndAlertThenRunsOnThePlatformsWithTheDistanceAndSignsShown()
	{
		Random.seed = 1;
		Play.Start("tutorialMode", 0);
		string intro = Play.Type("press EzGUIMenuController.EventPlayGame\nwait 240\nscreen");
		Assert.Contains("scene: mainScene", intro);
		Assert.Contains("RUN EVDANOR RUN!", intro);
		Assert.NotNull(Play.Find<introBanditController>());
		float z = runnerController.instance.rigidbody.position.z;
		string run = Play.Type("wait 120\nscreen");
		Assert.True(runnerController.instance.rigidbody.position.z > z + 5f);
		Assert.True(Distance(run) > Distance(intro));
		Assert.Contains("bottomSmallTxt: YARDS", run);
	}

	[Fact]
	public void AHeldTouchMakesTheGroundedRunnerJumpAndLandAndTheJumpIsCounted()
	{
		runnerController runner = StartRun();
		int jumps = 0, lands = 0;
		EventManager.OnPlayerJump += () => jumps++;
		EventManager.OnPlayerLand += () => lands++;
		float y = runner.rigidbody.position.y;
		for (int i = 0; i < 10; i++) Play.Type("press EzGUIMenuController.EventTouchHitArea\nwait 1");
		Play.Type("tap gameHUDController.UITouchHitArea RELEASE");
		Assert.Equal(1, jumps);
		Assert.True(runner.rigidbody.position.y > y + 0.5f);
		Play.Type("wait 60");
		Assert.Equal(1, lands);
	}

	[Fact]
	public void PickupsAddGoldOrMoveTheMadnessMeterAndGoldLeftBehindIsMissed()
	{
		runnerController runner = StartRun();
		roundController round = roundController.instance;
		itemController gold = objectRecycleManager.GetGoldChestItem(), brain = objectRecycleManager.GetBrainItem(), missed = objectRecycleManager.GetGoldItem();
		gold.transform.position = brain.transform.position = runner.rigidbody.position + Vector3.up;
		missed.transform.position = runner.rigidbody.position - Vector3.forward * 6f;
		int goldBefore = runnerController.playerActiveGold, missedBefore = roundController.roundGoldMissed;
		float madness = round.madnessLevel;
		Play.Type("wait 2");
		Assert.Equal(goldBefore + roundController.goldChestCollectionAmount, runnerController.playerActiveGold);
		Assert.True(round.madnessLevel > madness);
		Assert.Equal(missedBefore + 1, roundController.roundGoldMissed);
	}

	[Fact]
	public void ABullLeftBehindIsFreedAndOneAheadChargesTheRunnerAndKillsIt()
	{
		runnerController runner = StartRun();
		bullController left = objectRecycleManager.GetBull();
		left.setCharacterRef(runner);
		left.transform.position = runner.rigidbody.position - Vector3.forward * 30f;
		Play.Type("wait 125");
		Assert.False(left.gameObject.activeInHierarchy);
		bullController bull = objectRecycleManager.GetBull();
		bull.setCharacterRef(runner);
		bull.transform.position = runner.rigidbody.position + Vector3.forward * 10f;
		Play.Type("wait 90");
		Assert.Equal(runnerController.behaviourTypes.dying, runner.currentBehaviour);
		Assert.Equal(hazardController.hazardTypes.bull, runnerController.deathByType);
	}

	// A pooled moving hazard set up dz ahead of the runner on its platform, as platformController sets them up.
	static void Place(hazardController h, float dz, float dy)
	{
		runnerController r = runnerController.instance;
		platformController p = roundController.instance.getCurrentPlatformFromPoint(r.rigidbody.position);
		h.transform.position = new Vector3(0f, p.platformOrigin.y + dy, r.rigidbody.position.z + dz);
		h.parentPlatformControl = p;
		h.SendMessage("setCharacterRef", r);
		if (h is coyoteController) ((coyoteController)h).setParentPlatformOriginWidth(p.platformOrigin, p.platformWidth);
		if (h is hazardVultureController) ((hazardVultureController)h).setParentPlatformOrigin(p.platformOrigin);
		h.performSetup();
	}

	[Theory]
	[InlineData(hazardController.hazardTypes.boulder, false)]
	[InlineData(hazardController.hazardTypes.coyote, false)]
	[InlineData(hazardController.hazardTypes.boulder, true)]
	[InlineData(hazardController.hazardTypes.coyote, true)]
	public void ABoulderRollingFromBehindOrACoyoteWokenAheadKillsTheRunnerOrIsBashedInMadnessMode(hazardController.hazardTypes type, bool madness)
	{
		SkillTests.Fresh();
		runnerController runner = StartRun();
		int destroyed = roundController.roundBouldersDestroyed + roundController.roundCoyoteDestroyed;
		if (type == hazardController.hazardTypes.boulder) Place(objectRecycleManager.GetBoulder(), -6f, 0.8f);
		else Place(objectRecycleManager.GetCoyote(), 6f, 0f);
		Play.Type("wait 3");
		if (madness) roundController.instance.modifyMadnessLevel(1.2f, false);
		Play.Type("wait 90");
		Assert.Equal(madness ? destroyed + 1 : destroyed, roundController.roundBouldersDestroyed + roundController.roundCoyoteDestroyed);
		Assert.Equal(madness ? runnerController.behaviourTypes.running : runnerController.behaviourTypes.dying, runner.currentBehaviour);
		if (!madness) Assert.Equal(type, runnerController.deathByType);
	}

	[Fact]
	public void AVultureHoversOverTheRunnerAndDiesWhenHeJumpsIntoIt()
	{
		SkillTests.Fresh();
		StartRun();
		int attacks = 0, vultures = roundController.roundVulturesDestroyed;
		EventManager.OnSkillRenderedInactive += () => attacks++;
		hazardVultureController vulture = objectRecycleManager.GetVulture();
		Place(vulture, 3f, hazardVultureController.offsetYFlyPos);
		Play.Type("wait 90");
		Assert.Equal(hazardVultureController.vultureBehaviour.attacking, vulture.getCurrentBehaviour());
		Assert.Equal(1, attacks);
		for (int i = 0; i < 10; i++) Play.Type("press EzGUIMenuController.EventTouchHitArea\nwait 1");
		Play.Type("tap gameHUDController.UITouchHitArea RELEASE\nwait 30");
		Assert.Equal(hazardVultureController.vultureBehaviour.dying, vulture.getCurrentBehaviour());
		Assert.Equal(vultures + 1, roundController.roundVulturesDestroyed);
	}

	[Fact]
	public void TheBackKeyAndThePauseMenuPauseAndResumeTheRun()
	{
		StartRun();
		Assert.Contains("panel: 1", Play.Type("back\nscreen"));
		float d = runnerController.distanceTravelled;
		Play.Type("wait 60");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(d, runnerController.distanceTravelled);
		Assert.Contains("panel: 0", Play.Type("back\nwait 30\nscreen"));
		Assert.True(runnerController.distanceTravelled > d);
		Assert.Contains("panel: 1", Play.Type("tap gameHUDController.uiPauseButton\nscreen"));
		Assert.Contains("panel: 0", Play.Type("press UIMenuPauseController.EventResumeGame\nscreen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheGetReadyCountdownRunsWhileTheGameIsPausedThenGoes()
	{
		StartRun();
		skillController.instance.showSkillSelectorMenu();
		string s = Play.Type("press skillController.EventCloseSkillSelector\nwait 30\nscreen");
		Assert.Contains("frontTextSmall: GET READY", s);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("FrontTxtRef: GO!", Play.Type("wait 70\nscreen"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void RestartAndQuitFromThePauseMenuGoThroughTheQuitPrompt()
	{
		runnerController first = StartRun();
		Assert.Contains("titleTxt: RESTART GAME", Play.Type("press EzGUIMenuController.EventPauseGame\npress EzGUIMenuController.EventRestartGame\nwait 1\nscreen"));
		Assert.Contains("panel: 0", Play.Type("press quitMenuPrompt.EventQuitGame\nwait 5\nscreen"));
		Assert.NotSame(first, runnerController.instance);
		Assert.Equal(1f, Time.timeScale);
		Play.Type("wait 60\npress EzGUIMenuController.EventPauseGame\npress EzGUIMenuController.EventQuitGame");
		Assert.Contains("panel: 1", Play.Type("wait 1\npress quitMenuPrompt.EventCancel\nscreen"));
		Assert.Contains("titleTxt: QUIT GAME", Play.Type("press EzGUIMenuController.EventQuitGame\nwait 1\nscreen"));
		Assert.Contains("scene: startMenuScene", Play.Type("press quitMenuPrompt.EventQuitGame\nwait 200\nscreen"));
	}

	[Fact]
	public void EachHazardTypeGetsItsOwnDeathResponse()
	{
		runnerController r = StartRun();
		roundController round = roundController.instance;
		int trips = roundController.roundRockTrips, cacti = roundController.roundCactusDestroyed, deaths = roundController.roundCactusDeaths;
		r.hazardCollisionResponse(objectRecycleManager.GetRandomRockGreeble());
		Assert.Equal(trips + 1, roundController.roundRockTrips);
		hazardController mini = objectRecycleManager.GetRandomCactusGreeble();
		mini.SetIsMiniature();
		r.hazardCollisionResponse(mini);
		Assert.Equal(cacti + 1, roundController.roundCactusDestroyed);
		Assert.NotEqual(runnerController.behaviourTypes.dying, r.currentBehaviour);
		r.hazardCollisionResponse(objectRecycleManager.GetRandomCactusGreeble());
		Assert.Equal(runnerController.behaviourTypes.dying, r.currentBehaviour);
		Assert.Equal(hazardController.hazardTypes.cactus, runnerController.deathByType);
		Assert.Equal(deaths + 1, roundController.roundCactusDeaths);
		r.currentBehaviour = runnerController.behaviourTypes.running;
		round.modifyMadnessLevel(1f, false);
		r.hazardCollisionResponse(objectRecycleManager.GetRandomCactusGreeble());
		Assert.Equal(cacti + 2, roundController.roundCactusDestroyed);
		Assert.Equal(runnerController.behaviourTypes.running, r.currentBehaviour);
		r.hazardCollisionResponse(GameObject.Find("holeDeath").GetComponent<hazardController>());
		Assert.Equal(runnerController.behaviourTypes.dying, r.currentBehaviour);
		Assert.Equal(hazardController.hazardTypes.cliffFace, runnerController.deathByType);
	}

	[Fact]
	public void MadnessModeStartsAtAFullMeterAndEndsWhenItEmptiesGivingXPAndACooldown()
	{
		StartRun();
		roundController round = roundController.instance;
		int survived = roundController.roundMadnessModesSurvived;
		float xp = roundController.roundXPCollected;
		round.modifyMadnessLevel(0.5f, false);
		Assert.False(roundController.inMadnessMode);
		round.modifyMadnessLevel(0.7f, false);
		Assert.True(roundController.inMadnessMode);
		Assert.Equal(1f, round.madnessLevel);
		Assert.Contains("- MADNESS MODE -", Play.Type("wait 5\nscreen"));
		round.modifyMadnessLevel(-2f, false);
		Assert.False(roundController.inMadnessMode);
		Assert.Equal(0f, round.madnessLevel);
		Assert.Equal(survived + 1, roundController.roundMadnessModesSurvived);
		Assert.Equal(xp + 1f, roundController.roundXPCollected);
		Assert.True(roundController.inMadnessModeCooldown);
	}

	[Fact]
	public void BestScoresOnlyRiseWhileLastRunAndTotalsFollowEachRun()
	{
		StartRun();
		PlayerPrefs.SetFloat("score_bestRunDistance", 412f);
		PlayerPrefs.SetFloat("ongoingRunDistance", 1000f);
		PlayerPrefs.SetInt("score_bestRunPlayerJumps", 3);
		roundController.roundPlayerJumps = 9;
		runnerController.distanceTravelled = 100.7f;
		gameController.instance.saveEndRoundAchievementData();
		Assert.Equal(412f, PlayerPrefs.GetFloat("score_bestRunDistance"));
		Assert.Equal(100f, PlayerPrefs.GetFloat("score_lastRunDistance"));
		Assert.Equal(1100f, PlayerPrefs.GetFloat("ongoingRunDistance"));
		Assert.Equal(9, PlayerPrefs.GetInt("score_bestRunPlayerJumps"));
		runnerController.distanceTravelled = 500f;
		roundController.roundPlayerJumps = 2;
		gameController.instance.saveEndRoundAchievementData();
		Assert.Equal(500f, PlayerPrefs.GetFloat("score_bestRunDistance"));
		Assert.Equal(9, PlayerPrefs.GetInt("score_bestRunPlayerJumps"));
	}
}
