using UnityEngine;
using Xunit;

public class SkillTests : System.IDisposable
{
	public void Dispose() { Play.ClearEvents(); }

	// Statics an earlier test's run leaves behind, ended as the round's end ends them.
	internal static void Fresh()
	{
		roundController.timeScaleAdjust.Clear();
		gameController.unlockedSkillData.Clear();
		gameController.unlockedItemData.Clear();
		runnerController.activeHatItem = runnerController.activeCharmItem = runnerController.activeParchmentItem = itemStashClass.itemStashType.none;
		skillController.activeMadnessTier = 0;
		skillController.useAutoSkillSelection = false;
		skillController.currentActiveSkill = skillBaseClass.skillTypes.none;
		gameController.disableAutoSkillSelectPrompt = false;
		if ((object)roundController.instance != null)
			typeof(roundController).GetMethod("resetControlProperties", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(roundController.instance, null);
	}

	// A normal run past its intro, then a madness mode entered and left (the game's own madness calls).
	static string RunToSkillSelector(params object[] prefs) { return RunToSkillSelectorFromStage(0, prefs); }

	static string RunToSkillSelectorFromStage(int madnessStage, params object[] prefs)
	{
		Fresh();
		skillController.activeMadnessTier = madnessStage;
		Play.Start(prefs);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330");
		roundController.instance.modifyMadnessLevel(1f);
		Play.Type("wait 30");
		roundController.instance.modifyMadnessLevel(-1f);
		return Play.Type("wait 40\nscreen");
	}

	[Fact]
	public void LeavingMadnessRaisesTheTierAndTheSelectorActivatesTheChosenSkill()
	{
		string shown = RunToSkillSelector("tutorialMode", 0);
		Assert.Contains("CURRENT MADNESS STAGE: 1", shown);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("ACTIVATE SKILL", Play.Type("pick skillController.skillItemsScroller 0\nwait 30\nscreen"));
		shown = Play.Type("press skillController.confirmSkillSelection\nwait 20\nscreen");
		Assert.Contains("frontTextSmall: GET READY", shown);
		Assert.Equal(skillBaseClass.skillTypes.tnt, skillController.currentActiveSkill);
		Play.Type("wait 200");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheSelectorUnlocksASkillAndBuysAStageForGoldOrOpensTheStore()
	{
		RunToSkillSelector("tutorialMode", 0, "playerGold", 100000);
		string shown = Play.Type("pick skillController.skillItemsScroller 4\nwait 30\nscreen");
		Assert.Contains("RAPID UNLOCK", shown);
		int cost = skillController.instance.collectSkillGoldCost(skillController.instance.skillToPurchase);
		Play.Type("press skillController.confirmSkillSelection\nwait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("skill_" + skillController.instance.skillToPurchase));
		Assert.Equal(100000 - cost, runnerController.playerActiveGold);
		Assert.Contains("ADVANCE MADNESS STAGE", Play.Type("press skillController.EventPressRapidMadness\nscreen"));
		Play.Type("press skillController.confirmSkillSelection\nwait 2");
		Assert.Equal(2, skillController.activeMadnessTier);
		Assert.Equal(100000 - cost - 10, runnerController.playerActiveGold);
		RunToSkillSelector("tutorialMode", 0, "playerGold", 0);
		Assert.Contains("NOT ENOUGH GOLD!", Play.Type("press skillController.EventPressRapidMadness\nscreen"));
		Assert.Contains("panel: 14", Play.Type("press skillController.confirmSkillSelection\nwait 2\nscreen"));
	}

	[Fact]
	public void TheAutoSkillPromptIsSavedAndPicksASkillAfterMadness()
	{
		Fresh();
		Play.Start("tutorialMode", 0);
		Assert.Contains("panel: 11", Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330\npress gameHUDController.EventLaunchSkillSelectionPrompt\nwait 1\nscreen"));
		Play.Type("press autoSkillSelectPrompt.EventToggleDisable\npress autoSkillSelectPrompt.EventConfirm\nwait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("disableAutoSkillSelectPrompt"));
		roundController.instance.modifyMadnessLevel(1f);
		Play.Type("wait 30");
		roundController.instance.modifyMadnessLevel(-1f);
		Play.Type("wait 40");
		Assert.Equal(skillBaseClass.skillTypes.tnt, skillController.currentActiveSkill);
		Assert.False(skillController.instance.skillSelectorPanel.gameObject.activeSelf);
	}

	[Fact]
	public void EachSkillTappedDoesItsJobThenRecharges()
	{
		Fresh();
		skillController.activeMadnessTier = 3;
		Play.Start("tutorialMode", 0, "skill_speedBoost", 1, "skill_forcefield", 1, "skill_madnessPulse", 1, "skill_alchemy", 1, "skill_slowTime", 1);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330");
		int used = 0;
		EventManager.OnSkillUsed += t => used++;
		foreach (skillBaseClass s in skillController.instance.skillInstList)
		{
			skillController.instance.activateSpecificSkill(s.type);
			if (s is AlchemySkillClass)
			{
				Play.Type("tap AlchemySkillClass.UIPotionIconRef");
				Assert.Equal(1f, ((AlchemySkillClass)s).UIPotionIconRef.GetComponent<UIButton>().color.a);
				Assert.Equal(0.5f, ((AlchemySkillClass)s).UIBrainIconRef.GetComponent<UIButton>().color.a);
			}
			Play.Type("tap " + s.GetType().Name + ".skillButton\nwait 3");
			Assert.NotEqual(skillBaseClass.skillState.active, s.currentState);
			if (s is TNTSkillClass) Assert.NotNull(Play.Find<skillEffectTNT>());
			if (s is SpeedBoostSkillClass || s is ForcefieldSkillClass || s is MadnessPulseSkillClass) Assert.True(runnerController.isInvincible);
			if (s is slowTimeSkillClass) Assert.True(Time.timeScale < 1f);
			if (s is TNTSkillClass || s is MadnessPulseSkillClass || s is AlchemySkillClass) Assert.Equal(skillBaseClass.skillState.recharging, s.currentState);
		}
		Assert.Equal(6, used);
	}

	// A short jump, typed; returns when the runner has landed.
	static void Hop()
	{
		Play.Type("press EzGUIMenuController.EventTouchHitArea\nwait 1\ntap gameHUDController.UITouchHitArea RELEASE\nwait 5");
		for (int i = 0; i < 100 && runnerController.instance.currentBehaviour == runnerController.behaviourTypes.jumping; i++) Play.Type("wait 5");
	}

	[Fact]
	public void GravityWarpChosenAfterMadnessLastsItsJumpsThenRecharges()
	{
		RunToSkillSelectorFromStage(2, "tutorialMode", 0, "skill_slowTime", 1);
		string shown = Play.Type("pick skillController.skillItemsScroller 1\nwait 30\nscreen");
		Assert.Contains("ACTIVATE SKILL", shown);
		Assert.Contains("Active: 2 Jumps", shown);
		Play.Type("press skillController.confirmSkillSelection\nwait 80\ntap slowTimeSkillClass.skillButton\nwait 1");
		skillBaseClass warp = skillController.instance.skillInstList.Find(s => s is slowTimeSkillClass);
		Assert.True(Time.timeScale < 1f);
		Hop();
		Assert.Equal(skillBaseClass.skillState.isUsing, warp.currentState);
		Hop();
		Assert.Equal(skillBaseClass.skillState.recharging, warp.currentState);
		Assert.Equal(runnerController.behaviourTypes.running, runnerController.instance.currentBehaviour);
	}

	[Fact]
	public void CatchingABanditShowsTheCardsAndEachPickPaysItsReward()
	{
		Fresh();
		UnityEngine.Random.seed = 3;
		Play.Start("tutorialMode", 0, "playerGold", 100, "activeCharm", "itemA", "item_itemA", 4);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330");
		EventManager.instance.DispatchOnBanditCaught();
		EventManager.instance.DispatchOnPauseRound();
		gameController.instance.changeActiveMenu(gameController.menuTypes.banditLootMenu);
		Assert.Contains("PICK A CARD - ANY CARD!", Play.Type("wait 120\nscreen"));
		Play.Type("press banditCardHelperScript.EventPressCard\nwait 120");
		Assert.Contains("no answer", Play.Type("press banditCardHelperScript[1].EventPressCard"));
		Assert.True(runnerController.playerActiveGold > 100 || skillController.activeMadnessTier == 1 || roundController.inMadnessMode);
		Assert.Contains("- BONUS CARD -", Play.Type("press banditLootMenuController.EventTapHitArea\nwait 120\nscreen"));
		string shown = Play.Type("press banditCardHelperScript[1].EventPressCard\nwait 120\npress banditLootMenuController.EventTapHitArea\nwait 30\nscreen");
		Assert.Contains("frontTextSmall: GET READY", shown);
		Assert.Contains("panel: 0", shown);
	}

	[Fact]
	public void ADyingBanditReachedByTheRunnerOpensTheLootCards()
	{
		Fresh();
		UnityEngine.Random.seed = 3;
		Play.Start("tutorialMode", 0, "playerGold", 100);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330");
		int caught = roundController.roundBanditsCaught;
		runnerController r = runnerController.instance;
		dyingBanditController bandit = objectRecycleManager.GetDyingBandit();
		bandit.parentPlatformControl = roundController.instance.getCurrentPlatformFromPoint(r.rigidbody.position);
		bandit.performSetup();
		bandit.transform.position = r.rigidbody.position + Vector3.forward * 3f;
		string s = Play.Type("wait 60\nscreen");
		Assert.Contains("panel: 15", s);
		Assert.Contains("PICK A CARD - ANY CARD!", s);
		Assert.Equal(caught + 1, roundController.roundBanditsCaught);
		Assert.True(bandit.tomeStoneRef.activeSelf);
	}

	[Fact]
	public void SkillCostsTiersAndMadnessStagePricesFollowLevelAndStage()
	{
		Fresh();
		Play.Start("tutorialMode", 0, "playerGold", 100);
		skillController sc = skillController.instance;
		Assert.Equal(800, sc.collectSkillGoldCost(skillBaseClass.skillTypes.alchemy));
		skillBaseClass alchemy = sc.collectSkill(skillBaseClass.skillTypes.alchemy);
		int[] tiers = { 0, 0, 3, 3, 9, 5 };
		for (int i = 0; i < tiers.Length; i += 2)
		{
			skillController.activeMadnessTier = tiers[i];
			alchemy.setSkillToMadnessTier();
			Assert.Equal(tiers[i + 1], (int)alchemy.currentTier);
		}
		skillController.activeMadnessTier = 1;
		skillController.focusSkillMadnessTierReq = 3;
		sc.EventPressRapidMadness();
		Assert.Equal("[#330047]30", sc.selectorPromptGoldAmountTxt.Text);
		Assert.Equal("[#330047]REQUIRES MADNESS STAGE 3", sc.selectorPromptTitleTxt.Text);
		skillController.focusSkillMadnessTierReq = 0;
		skillController.activeMadnessTier = 8;
		sc.EventPressRapidMadness();
		Assert.Equal("[#FF0000]1000", sc.selectorPromptGoldAmountTxt.Text);
		Assert.Equal("[#330047]NOT ENOUGH GOLD!", sc.selectorPromptTitleTxt.Text);
	}

	[Fact]
	public void CardRewardsFollowTheirWeightsAndOfferOnlyWhatTheRunAllows()
	{
		Fresh();
		UnityEngine.Random.seed = 5;
		Play.Start("tutorialMode", 0, "item_itemG", 4);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 330");
		gameController.instance.changeActiveMenu(gameController.menuTypes.banditLootMenu);
		banditLootMenuController loot = Play.Find<banditLootMenuController>();
		System.Reflection.MethodInfo choose = typeof(banditLootMenuController).GetMethod("chooseReward", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		System.Reflection.FieldInfo chosen = typeof(banditLootMenuController).GetField("chosenReward", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		var counts = new System.Collections.Generic.Dictionary<banditLootMenuController.rewardTypes, int>();
		for (int i = 0; i < 2000; i++)
		{
			if (i == 1000) roundController.inMadnessMode = true;
			choose.Invoke(loot, null);
			banditLootMenuController.rewardTypes t = ((banditLootMenuController.rewardData)chosen.GetValue(loot)).type;
			if (i >= 1000 && t == banditLootMenuController.rewardTypes.instantMadness) Assert.Fail("instant madness while mad");
			counts[t] = (counts.ContainsKey(t) ? counts[t] : 0) + 1;
		}
		Assert.False(counts.ContainsKey(banditLootMenuController.rewardTypes.consumable_LoveLetter));
		Assert.True(counts[banditLootMenuController.rewardTypes.smallGold] > counts[banditLootMenuController.rewardTypes.largeGold]);
		Assert.True(counts[banditLootMenuController.rewardTypes.consumable_GovenorsPardon] < counts[banditLootMenuController.rewardTypes.madnessTier] / 5);
	}
}
