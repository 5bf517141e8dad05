using UnityEngine;
using Xunit;

public class CharacterTests : System.IDisposable
{
	public void Dispose() { Play.ClearStaticEvents(); }

	static readonly object[] NoQuests = { "tutorialMode", 0, "playerGold", 1500, "coinSpacing", 0, "hatStrength", 0, "jump", 0, "madness", 0, "merchant", 0 };

	static void Start(params object[] more)
	{
		object[] all = new object[NoQuests.Length + more.Length];
		NoQuests.CopyTo(all, 0);
		more.CopyTo(all, NoQuests.Length);
		gameController.unlockedSkillData.Clear();
		gameController.unlockedItemData.Clear();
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
	public void ACompletedQuestPaysItsXpAndIsReplacedThenTheUnlockCycleLeadsToTheShop()
	{
		Start(Quests(8f));
		string end = Play.Type("press EzGUIMenuController.EventPlayGame\nwait 1200\nscreen");
		Assert.Contains("currentLevelTxt: LEVEL 2", end);
		Assert.Equal(9f, PlayerPrefs.GetFloat("playerCurrentXP"));
		Assert.NotEqual("tallyRunDistance", PlayerPrefs.GetString("quest0_type"));
		Assert.Equal("perRunPlayerJumps", PlayerPrefs.GetString("quest1_type"));
		Assert.Equal(0f, PlayerPrefs.GetFloat("quest1_bestattempt"));
		Play.Type("press characterMenuController.EventCloseMenu\nwait 60\npress itemQuePromptCycle.EventCycleItem\nwait 120");
		Assert.Contains("ITEM UNLOCKED - NOW AVAILABLE", Play.Type("screen"));
		Assert.Equal(1, PlayerPrefs.GetInt("item_itemB"));
		Assert.Contains("panel: 6", Play.Type("press itemQuePromptCycle.EventShowShopStash\nwait 30\nscreen"));
	}

	[Fact]
	public void PerksAreSpentResetForGoldOrOpenTheStoreAndQuestsAreSkippedForGold()
	{
		Start(Quests(9f));
		Play.Type("press startMenuController.EventLuanchCharacterMenu\nwait 60\ntap UIPerkSlotHelper[10].SlotIconSpendButtonRef\nwait 30");
		Assert.Contains("currentPointsAvailableTxt: 1", Play.Type("press characterMenuController.EventConfirmSelection\nwait 30\nscreen"));
		Assert.Equal(1, PlayerPrefs.GetInt("jump"));
		Play.Type("press UIQuestHelper.EventSkipQuest\nwait 30\npress characterMenuController.EventConfirmSelection\nwait 30");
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
}
