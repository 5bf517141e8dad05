using UnityEngine;
using Xunit;

public class ItemEffectTests : System.IDisposable
{
	public void Dispose() { Play.ClearEvents(); }

	// Equips a charm, a parchment and a hat as the stash saves them, then runs until the intro is over.
	static string Run(string charm, string parchment, string hat)
	{
		SkillTests.Fresh();
		Play.Start("tutorialMode", 0, "activeCharm", charm, "item_" + charm, 4, "activeParchment", parchment, "item_" + parchment, 4,
			"itemAmount_" + parchment, 2, "activeHat", hat, "item_" + hat, 4);
		return Play.Type("press EzGUIMenuController.EventPlayGame\nwait 340\nscreen");
	}

	[Fact]
	public void CharmsAndParchmentsSetTheirRoundRuleWhenTheIntroEnds()
	{
		Run("itemO", "itemB", "itemAG");
		Assert.Equal(2, skillController.activeMadnessTier);
		Assert.Equal(1.5f, roundController.madnessIncreaseRateMultiplier);
		Run("itemQ", "itemW", "itemAG");
		Assert.Equal(0.33f, hatController.hatStrengthenMultiplier);
		Assert.Equal(4, skillController.activeMadnessTier);
		Run("itemI", "itemAH", "itemAG");
		Assert.Equal(2f, skillBaseClass.rechargeRateMultiplier);
		Assert.Equal(1.5f, roundController.playerJumpHieghtMultiplier);
		Run("itemJ", "itemAB", "itemAG");
		Assert.True(roundController.playerKillsRocks && roundController.disablePlatformCoins);
		Assert.Equal(5, roundController.goldChestCollectionMult);
		Run("itemN", "itemL", "itemAG");
		Assert.False(roundController.isMadnessModeEnabled);
		Assert.Equal(10, roundController.goldForKillingCactus);
		Run("itemA", "itemZ", "itemAG");
		Assert.Equal(1, banditLootMenuController.cardRetryCount);
		Assert.Equal(string.Empty, roundController.roundStartMessage);
		Run("itemAI", "itemY", "itemAG");
		Assert.Equal(-330f, roundController.instance.banditPreviousCatchDistance);
		Run("itemP", "itemW", "itemAG");
		Assert.Equal(-340f, roundController.instance.banditPreviousCatchDistance);
		float speed = runnerController.instance.speed;
		Play.Type("wait 30");
		Assert.True(runnerController.instance.speed > speed + 0.5f);
	}

	[Fact]
	public void AnEquippedConsumableShowsItsIconAndIsUsedUpAtTheRoundsEnd()
	{
		string screen = Run("itemH", "itemW", "itemAG");
		Assert.Contains("HatStatusText: Hat Equipped", screen);
		gameHUDController hud = gameHUDController.instance;
		Assert.False(hud.activeCharmIndicator.IsHidden() || hud.activeParchmentIndicator.IsHidden() || hud.activeHatIndicator.IsHidden());
		Play.Type("wait 900");
		Assert.Equal(1, PlayerPrefs.GetInt("itemAmount_itemW"));
		Assert.Equal("itemW", PlayerPrefs.GetString("activeParchment"));
	}

	[Fact]
	public void ALifeContinueItemBringsTheRunnerBackOnceAndIsUsedUp()
	{
		Run("itemH", "itemG", "itemAG");
		Assert.Equal(roundController.deathResponseType.lifeContinue, roundController.deathResponse);
		string shown = Play.Type("wait 300\nscreen");
		Assert.Contains("CONTINUE", shown);
		Assert.Equal(roundController.deathResponseType.normal, roundController.deathResponse);
		Assert.Equal(1, PlayerPrefs.GetInt("itemAmount_itemG"));
		Run("itemH", "itemY", "itemAG");
		Assert.Equal(roundController.deathResponseType.normal, roundController.deathResponse);
		EventManager.instance.DispatchOnReportHazardDestroyed(hazardController.hazardTypes.vulture);
		Assert.Equal(roundController.deathResponseType.lifeContinue, roundController.deathResponse);
		Assert.Contains("CONTINUE", Play.Type("wait 300\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("itemAmount_itemY"));
	}

	[Fact]
	public void ChargeCharmsSpendACargeWhenTheirControlIsPressed()
	{
		Run("itemAJ", "itemW", "itemAG");
		Assert.Contains("CHARGE AVAILABLE", Play.Type("screen"));
		Assert.Equal(1f, Play.Find<itemEffectChargeController>().chargeControlInst.color.a);
		Play.Type("tap itemEffectChargeController.chargeControlInst PRESS\nwait 2");
		Assert.NotNull(Play.Find<skillEffectTNT>());
		Run("itemU", "itemW", "itemAG");
		Play.Type("tap itemEffectChargeController.chargeControlInst PRESS\nwait 2");
		Assert.True(runnerController.isInvincibleSecondary && Camera.main.GetComponent<Blur>().enabled);
		Play.Type("wait 30");
		Assert.True(dayNightController.instance.masterAtlasRef.GetColor("_MultColor").r < 0.5f);
		Run("itemAK", "itemW", "itemAG");
		Play.Type("tap itemEffectChargeController.chargeControlInst PRESS\nwait 5");
		Assert.True(runnerController.instance.rigidbody.velocity.y > 0f);
	}

	[Fact]
	public void TheWantedPosterGivesABigHeadThatPaysGoldWhenTapped()
	{
		Run("itemH", "itemAF", "itemAG");
		Assert.Equal(Vector3.one * 2f, runnerController.instance.evdanorHeadBoneMesh.transform.localScale);
		int gold = runnerController.playerActiveGold;
		Play.Type("tap itemEffectBigHeadEvdanor.TapGoldButton\ntap itemEffectBigHeadEvdanor.TapGoldButton");
		Assert.Equal(gold + 1, runnerController.playerActiveGold);
	}

	[Fact]
	public void HatsSetTheirRuleWhenTheIntroEnds()
	{
		Run("itemH", "itemW", "itemF");
		Assert.True(roundController.forceConsistantPlatformWidths);
		Run("itemH", "itemW", "itemAE");
		Assert.Equal(2f, roundController.madnessBrainItemMult);
		Run("itemH", "itemW", "itemC");
		Assert.Equal(roundController.deathResponseType.lifeContinue, roundController.deathResponse);
		Run("itemH", "itemW", "itemX");
		Assert.True(roundController.disableVulturesAbility);
		Run("itemH", "itemW", "itemAG");
		float madness = roundController.instance.madnessLevel;
		Play.Type("wait 60");
		Assert.True(roundController.instance.madnessLevel - madness > 0.04f);
	}

	[Fact]
	public void AHatLosesStrengthFallingAndFallsOffAtZero()
	{
		Run("itemH", "itemW", "itemAG");
		runnerController.instance.rigidbody.position += Vector3.up * 30f;
		string shown = Play.Type("wait 100\nscreen\nwait 100");
		Assert.Contains("HatStatusText: Hat Fell Off", shown);
		Assert.Null(runnerController.instance.pazzosHatInst);
	}

	[Fact]
	public void EventHatsPayGoldOrChangeSpeedOnTheirEvent()
	{
		Run("itemH", "itemW", "itemE");
		int gold = runnerController.playerActiveGold;
		EventManager.instance.DispatchOnDistanceTravel(50f);
		Assert.Equal(gold + 10, runnerController.playerActiveGold);
		Run("itemH", "itemW", "itemK");
		gold = runnerController.playerActiveGold;
		EventManager.instance.DispatchOnReportHazardDestroyed(hazardController.hazardTypes.bull);
		Assert.Equal(gold + 50, runnerController.playerActiveGold);
		Run("itemH", "itemW", "itemAA");
		float speed = runnerController.instance.speed;
		Play.Type("tap hatBungEyeSpecsController.TapFasterButton");
		Assert.Equal(speed + 1.5f, runnerController.instance.speed, 2);
		Run("itemH", "itemW", "itemAC");
		EventManager.instance.DispatchOnCollectMadnessItem(-0.1f, Vector3.zero);
		Assert.Equal(roundController.deathResponseType.lifeContinue, roundController.deathResponse);
		EventManager.instance.DispatchOnCollectMadnessItem(0.1f, Vector3.zero);
		Assert.Equal(roundController.deathResponseType.normal, roundController.deathResponse);
	}

	[Fact]
	public void TheShotGlassShrinksACactusThatTheRunnerThenRunsThrough()
	{
		Run("itemH", "itemW", "itemAG");
		hazardController cactus = objectRecycleManager.GetRandomCactusGreeble();
		cactus.performSetup();
		cactus.transform.position = runnerController.instance.rigidbody.position + Vector3.forward * 3f;
		Random.seed = 1;
		EventManager.instance.DispatchOnReportHazardCreated(hazardController.hazardTypes.cactus, cactus);
		Play.Type("wait 30");
		Assert.Equal(Vector3.one * 0.5f, cactus.transform.localScale);
		Play.Type("wait 30");
		Assert.False(cactus.gameObject.activeSelf);
		Assert.Equal(runnerController.behaviourTypes.running, runnerController.instance.currentBehaviour);
	}

	[Fact]
	public void TheSombreroHoversTheRunnerWhileTheTouchIsHeld()
	{
		Run("itemH", "itemW", "itemAD");
		for (int i = 0; i < 50; i++) Play.Type("press EzGUIMenuController.EventTouchHitArea\nwait 1");
		float y = runnerController.instance.rigidbody.position.y;
		for (int i = 0; i < 20; i++) Play.Type("press EzGUIMenuController.EventTouchHitArea\nwait 1");
		Assert.True(y > 3f);
		Assert.Equal(y, runnerController.instance.rigidbody.position.y);
	}
}
