using UnityEngine;
using Xunit;

public class TutorialTests
{
	[Fact]
	public void TheTutorialPausesAtItsPromptsGivesItsGearAndItsEndScreenStartsANormalRun()
	{
		Random.seed = 1;
		Play.Start("tutorialMode", 1, "playerGold", 0, "playerCurrentXP", 0f);
		Assert.Contains("TAP TO CONTINUE", Play.Type("press EzGUIMenuController.EventPlayGame\nwait 380\nscreen"));
		tutorialStageManager t = tutorialStageManager.instance;
		Assert.Equal(1, t.activeStage.index);
		Assert.Equal(0f, Time.timeScale);
		Play.Type("tap tutorialPromptController.touchAreaPauseClear\nwait 5");
		Assert.Equal(1f, Time.timeScale);

		// the gear stage, as the course reaches it after the skill stage
		t.activeStage = new tutorialStageManager.stageObject { index = 8, behaviour = tutorialStageManager.messageBehaviours.gearSkillUnlockMessage };
		t.setActiveSubStage(1);
		Assert.Contains("panel: 8", Play.Type("wait 60\nscreen"));
		Assert.Equal(500, runnerController.playerActiveGold);
		Assert.Equal(1, PlayerPrefs.GetInt("item_itemAG"));
		Play.Type("tap tutorialGearInfoPrompts.backgroundRef\nwait 30\npress itemStashController.EventLoadShop\nwait 60");
		for (int i = 0; i < 3; i++) Play.Type("pick itemShopController.skillListScroller 0\nwait 30\npress itemShopController.EventBuyItem\nwait 60");
		Assert.Equal(0, PlayerPrefs.GetInt("playerGold"));
		string end = Play.Type("press itemShopController.EventCloseShop\nwait 60\npress itemStashController.EventCloseStash\nwait 260\nscreen");
		Assert.Contains("titleTxtRef: Now begin your Mad Dash!", end);
		Assert.Contains("TAP TO CONTINUE", end);

		Assert.Contains("GET READY", Play.Type("tap tutorialPromptController.touchArea\nwait 30\nscreen"));
		Assert.Equal(0, PlayerPrefs.GetInt("tutorialMode"));
		Assert.Equal(1f, playerXPController.playerCurrentXP);
		Assert.False(roundController.isTutorial);
		Assert.Contains("DistanceReadingTxt:", Play.Type("wait 100\nscreen"));
		Assert.Equal(1f, Time.timeScale);
	}
}
