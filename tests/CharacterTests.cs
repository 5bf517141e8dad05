using UnityEngine;
using Xunit;

public class CharacterTests
{
	static readonly object[] NoQuests = { "tutorialMode", 0, "playerGold", 1500 };

	static void Start(params object[] more)
	{
		object[] all = new object[NoQuests.Length + more.Length];
		NoQuests.CopyTo(all, 0);
		more.CopyTo(all, NoQuests.Length);
		Random.seed = 7;
		Play.Start(all);
	}

	// Three saved quests; quest 0 (run 10 yards in all) completes in any run.
	static object[] Quests(float xp)
	{
		return new object[] { "playerCurrentXP", xp, "quest0_type", "tallyRunDistance", "quest0_goal", 10f, "quest0_reward", 1f,
			"quest1_type", "perRunPlayerJumps", "quest1_goal", 30f, "quest1_reward", 1f, "quest2_type", "tallyRocksDestroyed", "quest2_goal", 5f, "quest2_reward", 1f };
	}

	[Fact]
	public void XpFromASurvivedMadnessModeLevelsUpOnTheCharacterMenuTheEndMenuOpens()
	{
		Start("playerCurrentXP", 3.5f);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 300");
		roundController round = Play.Find<roundController>();
		round.modifyMadnessLevel(1f);
		Play.Type("wait 5");
		round.modifyMadnessLevel(-1f);
		Assert.Equal(4.5f, playerXPController.playerCurrentXP);
		string end = Play.Type("wait 60\npress skillController.EventCloseSkillSelector\nwait 1200\nscreen");
		Assert.Contains("panel: 2", end);
		Assert.Contains("currentLevelTxt: LEVEL 1", end);
		Assert.Contains("xpForNextLevelTxt: 4.5", end);
		Assert.Equal(3, questManager.instance.getQuestCount());
		Assert.Equal(4.5f, PlayerPrefs.GetFloat("playerCurrentXP"));
		Assert.Contains("SKILL UNLOCKED", Play.Type("press characterMenuController.EventCloseMenu\nwait 60\nscreen"));
	}

	[Fact]
	public void TheEndMenuListsTheRecentUnlocksAndTheUpcomingOnes()
	{
		Start();
		string end = Play.Type("press EzGUIMenuController.EventPlayGame\nwait 1300\nscreen");
		Assert.True(end.Contains("panel: 2") && end.Split("labelTxt: ").Length > 5 && end.Contains("labelTxt: REACH LEVEL"), end);
	}

	[Fact]
	public void ACompletedQuestPaysItsXpAndIsReplacedThenTheUnlockCycleLeadsToTheShop()
	{
		Start(Quests(8f));
		string end = Play.Type("press EzGUIMenuController.EventPlayGame\nwait 1200\nscreen");
		Assert.Contains("currentLevelTxt: LEVEL 2", end);
		Assert.Equal(9f, PlayerPrefs.GetFloat("playerCurrentXP"));
		Assert.NotEqual("tallyRunDistance", PlayerPrefs.GetString("quest0_type"));
		Assert.Equal("perRunPlayerJumps", PlayerPrefs.GetString("quest1_type"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("quest1_bestattempt"));
		string unlocked = Play.Type("press characterMenuController.EventCloseMenu\nwait 60\nscreen");
		while (unlocked.Contains("SKILL UNLOCKED")) unlocked = Play.Type("press itemQuePromptCycle.EventCycleItem\nwait 120\nscreen");
		Assert.Contains("ITEM UNLOCKED - NOW AVAILABLE", unlocked);
		Assert.Equal(1, PlayerPrefs.GetInt("item_itemB"));
		Assert.Contains("panel: 6", Play.Type("press itemQuePromptCycle.EventShowShopStash\nwait 30\nscreen"));
		Assert.DoesNotContain("ITEM UNLOCKED", Play.Type("press itemShopController.EventCloseShop\nwait 120\nscreen"));
	}

	[Fact]
	public void PerksAreSpentResetForGoldOrOpenTheStoreAndQuestsAreSkippedForGold()
	{
		Start(Quests(9f));
		Play.Type("tap characterSelectController.ButtonLaunchCharacterScreenRef\nwait 60\ntap UIPerkSlotHelper[10].SlotIconSpendButtonRef\nwait 30\npress characterMenuController.EventCancelSelection\nwait 30");
		Assert.Contains("no answer", Play.Type("press characterMenuController.EventCancelSelection"));
		Assert.Equal(0, PlayerPrefs.GetInt("jump"));
		Play.Type("tap UIPerkSlotHelper[10].SlotIconSpendButtonRef\nwait 30");
		Assert.Contains("currentPointsAvailableTxt: 1", Play.Type("press characterMenuController.EventConfirmSelection\nwait 30\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("jump"));
		Play.Type("tap characterMenuController.questItems[0]\nwait 30\npress characterMenuController.EventConfirmSelection\nwait 30");
		Assert.Equal(10f, PlayerPrefs.GetFloat("playerCurrentXP"));
		Assert.Equal(1400, PlayerPrefs.GetInt("playerGold"));
		Assert.NotEqual("tallyRunDistance", PlayerPrefs.GetString("quest0_type"));
		Play.Type("press characterMenuController.EventResetPoints\nwait 30\npress characterMenuController.EventConfirmSelection\nwait 30");
		Assert.Equal(0, PlayerPrefs.GetInt("jump"));
		Assert.Equal(400, PlayerPrefs.GetInt("playerGold"));
		Play.Type("tap UIPerkSlotHelper[10].SlotIconSpendButtonRef\npress characterMenuController.EventConfirmSelection\nwait 30");
		Assert.Contains("NEED 1000 GOLD", Play.Type("press characterMenuController.EventResetPoints\nwait 30\nscreen"));
		Assert.Contains("panel: 14", Play.Type("press characterMenuController.EventConfirmSelection\nwait 60\nscreen"));
	}

	[Fact]
	public void XpToLevelTableCarriesTheRemainderAndRepeatsItsLastStep()
	{
		Assert.Equal(0, playerXPController.getPlayerLevelFromXP(3.9f).level);
		Assert.Equal(3.9f, playerXPController.getPlayerLevelFromXP(3.9f).xpRemaining);
		Assert.Equal(1, playerXPController.getPlayerLevelFromXP(4f).level);
		playerXPController.levelData two = playerXPController.getPlayerLevelFromXP(10.5f);
		Assert.Equal(2, two.level);
		Assert.Equal(1.5f, two.xpRemaining);
		float all = 0;
		foreach (float step in playerXPController.playerXPTargets) all += step;
		Assert.Equal(26, playerXPController.getPlayerLevelFromXP(all).level);
		Assert.Equal(28, playerXPController.getPlayerLevelFromXP(all + 2 * 382).level);
	}

	[Fact]
	public void QuestTargetsRewardsAndSkipCostsGrowWithTheLevelAndCountOnlyOutsideTheTutorial()
	{
		Start("playerCurrentXP", 15f);
		questManager quests = questManager.instance;
		Assert.Equal(3, quests.getQuestCount());
		Assert.Equal(2f, quests.getQuestDataByIndex(0).rewardValue);
		Assert.Equal(200, quests.calculateGoldSkipCost(2f));
		Assert.Equal(2600, quests.calculateGoldSkipCost(25.4f));
		questObject jumps = new questJumpsPerRun();
		jumps.Init(questManager.questGoalTypes.perRunPlayerJumps, 2f);
		Assert.Equal(40f, jumps.targetGoal);
		questObject madness = new questMadnessModesSurvivedPerRun();
		madness.Init(questManager.questGoalTypes.perRunMadnessModesSurvived, 2f);
		Assert.Equal(6f, madness.targetGoal);
		roundController.ongoingRunDistance = 100f;
		questObject run = new questRunTally();
		run.Init(questManager.questGoalTypes.tallyRunDistance, 2f);
		Assert.Equal(2200f, run.targetGoal);
		Assert.Equal("Run 2100 yards", run.getQuestDescriptionData()[0]);
		roundController.roundPlayerJumps = 40;
		roundController.isTutorial = true;
		((questJumpsPerRun)jumps).OnPlayerJumpQuest();
		Assert.False(jumps.flagCompleted);
		roundController.isTutorial = false;
		((questJumpsPerRun)jumps).OnPlayerJumpQuest();
		Assert.True(jumps.flagCompleted);
		roundController.roundPlayerJumps = 0;
	}

	[Fact]
	public void ItemsUnlockWhenTheirConditionIsMetGiftsAreSavedAsOwnedAndInGameUnlocksAreQueued()
	{
		Start();
		roundController.isTutorial = false;
		var level = new itemUnlocksManager.unlockEventObject(itemStashClass.itemStashType.itemJ, itemStashClass.unlockConditionTypes.playerLevelReached, 2, itemStashClass.unlockRewardTypes.unlockItem);
		level.SetManageCtrl(itemUnlocksManager.instance);
		level.OnPlayerLevelUpRun(1);
		Assert.Equal(0, PlayerPrefs.GetInt("item_itemJ"));
		level.OnPlayerLevelUpRun(2);
		Assert.Equal(1, PlayerPrefs.GetInt("item_itemJ"));
		Assert.Contains(itemStashClass.itemStashType.itemJ, itemUnlocksManager.itemsUnlockedQue);
		var jumps = new itemUnlocksManager.unlockEventObject(itemStashClass.itemStashType.itemK, itemStashClass.unlockConditionTypes.totalPlayerJumps, 50, itemStashClass.unlockRewardTypes.giftItem);
		jumps.objectCreatedInGame = false;
		roundController.ongoingPlayerJumps = 45;
		roundController.roundPlayerJumps = 4;
		jumps.OnPlayerJumpTotal();
		Assert.Equal(0, PlayerPrefs.GetInt("item_itemK"));
		roundController.roundPlayerJumps = 5;
		jumps.OnPlayerJumpTotal();
		Assert.Equal(2, PlayerPrefs.GetInt("item_itemK"));
		Assert.DoesNotContain(itemStashClass.itemStashType.itemK, itemUnlocksManager.itemsGiftedQue);
		var run = new itemUnlocksManager.unlockEventObject(itemStashClass.itemStashType.itemL, itemStashClass.unlockConditionTypes.runDistance, 500, itemStashClass.unlockRewardTypes.unlockItem);
		run.objectCreatedInGame = false;
		roundController.isTutorial = true;
		run.OnDistanceTravelPerRun(600f);
		Assert.Equal(0, PlayerPrefs.GetInt("item_itemL"));
		roundController.isTutorial = false;
		roundController.ongoingPlayerJumps = roundController.roundPlayerJumps = 0;
	}

	[Fact]
	public void PerkLevelsSetTheRunsValuesExceptInTheTutorial()
	{
		roundController.isTutorial = false;
		int fullPrice = itemStashClass.itemDataList[0].goldCost;
		playerXPController.playerPerksArray[playerXPController.playerPerkTypes.jump] = 5;
		playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant] = 2;
		try
		{
			Assert.Equal(0.55f, perkController.getPerkJumpDuration());
			Assert.Equal(10f, perkController.getPerkCoinSpacing());
			Assert.Equal(Mathf.RoundToInt(fullPrice * 0.9f), itemStashClass.itemDataList[0].goldCost);
			roundController.isTutorial = true;
			Assert.Equal(0.3f, perkController.getPerkJumpDuration());
		}
		finally
		{
			roundController.isTutorial = false;
			playerXPController.playerPerksArray[playerXPController.playerPerkTypes.jump] = 0;
			playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant] = 0;
		}
	}
}
