// The buttons of the scenes as the scene files wire them in EZGUI's inspector: each control's
// scriptWithMethodToInvoke/methodToInvoke (and whenToInvoke where the code needs PRESS). Plain data,
// one line a control: "Owner.control -> Script.Method [EVENT]".
// - Owner.control: a control field of the Owner script (a list wires each of its controls);
//   "Owner" alone is the control on Owner's own object; "Owner.+name" is a button of that name
//   that sits in Owner's panel or prefab and that the code does not name.
// - Script: the one beside the control (a helper on or under it, or the Owner's own script), else
//   the scene's (EzGUIMenuController and gameController sit on the scene's root objects).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static readonly string[] wiring = {
		// startMenuScene
		"startMenuController.RunBtn -> EzGUIMenuController.EventPlayGame",
		"startMenuController.activeHatBtn -> startMenuController.showActiveHat",
		"startMenuController.activeCharmBtn -> startMenuController.showActiveCharm",
		"startMenuController.activeParchmentBtn -> startMenuController.showActiveParchment",
		"startMenuController.removeAdsBtn -> startMenuController.EventRemoveAds",
		"startMenuController.MoreGamesBtn -> EzGUIMenuController.EventMoreGames",
		"menu3DEvdanorController.+tapBtn -> menu3DEvdanorController.EventPressTapButton",
		"optionsMenuController.musicButton -> optionsMenuController.EventToggleMusic",
		"optionsMenuController.soundButton -> optionsMenuController.EventToggleSound",
		"optionsMenuController.tutorialModeCheckBox -> optionsMenuController.EventToggleTutorialMode",
		"optionsMenuController.resetWarnings -> optionsMenuController.EventResetWarnings",
		"optionsMenuController.removeAdsBtn -> optionsMenuController.EventRemoveAds",
		"optionsMenuController.+gameGuideBtn -> optionsMenuController.EventTutorial",
		"optionsMenuController.restorePurchases -> optionsMenuController.EventRestorePurchases",
		"optionsMenuController.backBtn -> gameController.menuGoBack",
		"aboutMenuController.gameGuideBtn -> aboutMenuController.EventTutorial",
		"aboutMenuController.+lorroTroBtn -> aboutMenuController.EventLaunchLorroTro",
		"aboutMenuController.+teldaRioBtn -> aboutMenuController.EventLaunchTeldaRio",
		"aboutMenuController.+faceBookBtn -> EzGUIMenuController.EventLoadFaceBook",
		"aboutMenuController.backBtn -> gameController.menuGoBack",
		"statsMenuController.downArrow -> statsMenuController.scrollListDown",
		"statsMenuController.upArrow -> statsMenuController.scrollListUp",
		"statsMenuController.leaderboardsButton -> statsMenuController.LuanchLeaderBoards",
		"statsMenuController.achievementsButton -> statsMenuController.LaunchAchievements",
		"statsMenuController.backBtn -> gameController.menuGoBack",
		// the shop, stash, item queue, character menu and store of both scenes
		"itemShopController.skillListScroller -> itemShopController.EventPressItem",
		"itemShopController.BuyPrompt_ConfirmBtn -> itemShopController.EventBuyItem",
		"itemShopController.BuyPrompt_CancelBtn -> itemShopController.EventCancel",
		"itemShopController.BuyGoldPrompt_ConfirmBtn -> itemShopController.EventOpenStoreKitShop",
		"itemShopController.BuyGoldPrompt_CancelBtn -> itemShopController.EventCloseStoreKitPrompt",
		"itemShopController.storeKitBtn -> itemShopController.EventOpenStoreKitShop",
		"itemShopController.upArrow -> itemShopController.scrollListUp",
		"itemShopController.downArrow -> itemShopController.scrollListDown",
		"itemShopController.gearAspectOverlay -> itemShopController.EventCloseGearAspect",
		"itemShopController.backBtn -> itemShopController.EventCloseShop",
		"buyPromptController.confirmBtn -> buyPromptController.EventBuyItem",
		"buyPromptController.cancelBtn -> buyPromptController.EventCancel",
		"buyPromptController.backBtn -> buyPromptController.EventCancel",
		"buyPromptController.storeKitBtn -> buyPromptController.EventOpenStoreKitShop",
		"itemStashClass -> itemButtonEventHelper.EventPressItem",
		"itemStashController.itemEquippRef -> itemStashController.EventEquipItem",
		"itemStashController.itemUnEquippRef -> itemStashController.EventUnEquipItem",
		"itemStashController.shopButtonRef -> itemStashController.EventLoadShop",
		"itemStashController.upArrow -> itemStashController.scrollListUp",
		"itemStashController.downArrow -> itemStashController.scrollListDown",
		"itemStashController.gearAspectOverlay -> itemStashController.EventCloseGearAspect",
		"itemStashController.backBtn -> itemStashController.EventCloseStash",
		"itemQuePromptCycle.itemContinueBtn -> itemQuePromptCycle.EventCycleItem",
		"itemQuePromptCycle.skillContinueBtn -> itemQuePromptCycle.EventCycleItem",
		"itemQuePromptCycle.itemShopBtn -> itemQuePromptCycle.EventShowShopStash",
		"itemQuePromptCycle.itemStashBtn -> itemQuePromptCycle.EventShowShopStash",
		"characterMenuController.ResetPerkPointsButton -> characterMenuController.EventResetPoints",
		"characterMenuController.BuyGoldPrompt_ConfirmBtn -> characterMenuController.EventConfirmSelection",
		"characterMenuController.BuyGoldPrompt_CancelBtn -> characterMenuController.EventCancelSelection",
		"characterMenuController.backBtn -> characterMenuController.EventCloseMenu",
		"storeKitShopItemListing -> storeKitShopItemListingHelper.EventPressStoreItem",
		"storeKitShopController.+faceBookBtn -> storeKitShopItemListingHelper.EventPressFaceBook",
		"storeKitShopController.loaderButton -> storeKitShopController.EventLoaderBtnPress",
		"storeKitShopController.backBtn -> storeKitShopController.EventCloseShop",
		// the skill selector and the skills' HUD buttons
		"skillController.skillItemsScroller -> skillController.EventPressSkillButton",
		"skillController.skillBuyMadnessRanksRef -> skillController.EventPressRapidMadness",
		"skillController.selectorPromptConfirmBtn -> skillController.confirmSkillSelection",
		"skillController.selectorPromptStoreKitBtn -> skillController.confirmSkillSelection",
		"skillController.+closeBtn -> skillController.EventCloseSkillSelector",
		"skillController.selectorPromptCancelBtn -> skillController.cancelSkillSelection",
		"skillController.storeKitBtn -> skillController.EventShowStoreKit",
		"skillController.leftArrow -> skillController.scrollListLeft",
		"skillController.rightArrow -> skillController.scrollListRight",
		"skillBaseClass.skillButton -> baseSkillButtonHelper.EventPressSkill",
		"AlchemySkillClass.UIBrainIconRef -> baseSkillButtonHelper.EventAdditionalControl",
		"AlchemySkillClass.UIPotionIconRef -> baseSkillButtonHelper.EventAdditionalControl",
		// mainScene: the HUD, pause, end of round, prompts, loot cards, item effects, tutorial
		"gameHUDController.UITouchHitArea -> EzGUIMenuController.EventTouchHitArea PRESS",
		"gameHUDController.uiPauseButton -> EzGUIMenuController.EventPauseGame",
		"gameHUDController.+autoSkillBtn -> gameHUDController.EventLaunchSkillSelectionPrompt",
		"UIMenuPauseController.backBtn -> UIMenuPauseController.EventResumeGame",
		"UIMenuPauseController.+restartBtn -> EzGUIMenuController.EventRestartGame",
		"UIMenuPauseController.+quitBtn -> EzGUIMenuController.EventQuitGame",
		"endRoundMenuController.RunBtn -> endRoundMenuController.EventRetryGame",
		"endRoundMenuController.backBtn -> endRoundMenuController.EventEndRoundMainMenu",
		"endRoundMenuController.stashBtn -> endRoundMenuController.EventShowStash",
		"endRoundMenuController.activeHatBtn -> endRoundMenuController.showActiveHat",
		"endRoundMenuController.activeCharmBtn -> endRoundMenuController.showActiveCharm",
		"endRoundMenuController.activeParchmentBtn -> endRoundMenuController.showActiveParchment",
		"endRoundMenuController.tipRemoveAdButton -> endRoundMenuController.EventRemoveAds",
		"endRoundMenuController.faceBookBtn -> endRoundMenuController.EventPostToFaceBook",
		"endRoundMenuController.twitterBtn -> endRoundMenuController.EventPostToTwitter",
		"quitMenuPrompt.+confirmBtn -> quitMenuPrompt.EventQuitGame",
		"quitMenuPrompt.+cancelBtn -> quitMenuPrompt.EventCancel",
		"autoSkillSelectPrompt.disablePromptCheckBox -> autoSkillSelectPrompt.EventToggleDisable",
		"autoSkillSelectPrompt.+confirmBtn -> autoSkillSelectPrompt.EventConfirm",
		"autoSkillSelectPrompt.+cancelBtn -> autoSkillSelectPrompt.EventCancel",
		"mySocialNetworkingController.loaderCloseBtn -> mySocialNetworkingController.EventClosePrompt",
		"banditLootMenuController.tapContinueHitArea -> banditLootMenuController.EventTapHitArea",
		"banditLootMenuController.cardList -> banditCardHelperScript.EventPressCard",
		"itemEffectBigHeadEvdanor.TapGoldButton -> itemEffectBigHeadEvdanor.EventTapGold",
		"tutorialPromptController.touchAreaSkillActivate -> tutorialPromptController.EventTouchHitSkill",
		"tutorialPromptController.touchArea -> tutorialPromptController.EventTouchHit",
		"tutorialPromptController.touchAreaPauseClear -> tutorialPromptController.EventTouchHitResume",
		"tutorialSkillSelector.confirmBtn -> tutorialSkillSelector.EventSelectSKill",
		"tutorialGearInfoPrompts.backgroundRef -> tutorialGearInfoPrompts.EventCycleItem" };

	// Wires the controls of the scene's and the prefabs' scripts by the lines above.
	static void WireButtons(List<Component> all, List<Component> scene)
	{
		foreach (string line in wiring)
		{
			string[] w = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string[] from = w[0].Split('.'), to = w[2].Split('.');
			Type ownerType = game.GetType(from[0]), scriptType = game.GetType(to[0]);
			if (ownerType == null || scriptType == null || scriptType.GetMethod(to[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) == null)
				throw new Exception("wiring: " + line);
			foreach (Component owner in all.ToArray())
				if (ownerType.IsInstanceOfType(owner))
					foreach (Component control in Controls(owner, from.Length > 1 ? from[1] : null))
					{
						MonoBehaviour script = Beside(scriptType, control, owner, scene);
						if (control is UIScrollList) { ((UIScrollList)control).scriptWithMethodToInvoke = script; ((UIScrollList)control).methodToInvoke = to[1]; continue; }
						AutoSpriteControlBase c = (AutoSpriteControlBase)control;
						c.scriptWithMethodToInvoke = script;
						c.methodToInvoke = to[1];
						if (w.Length > 3) c.whenToInvoke = (POINTER_INFO.INPUT_EVENT)Enum.Parse(typeof(POINTER_INFO.INPUT_EVENT), w[3]);
					}
		}
	}

	// The controls that a line names on one owner.
	static List<Component> Controls(Component owner, string field)
	{
		List<Component> list = new List<Component>();
		object v = owner;
		if (field != null && field.StartsWith("+")) v = Btn(owner.gameObject, field.Substring(1));
		else if (field != null) v = FieldOf(owner, field).GetValue(owner);
		foreach (object o in v is IList ? (IList)v : new object[] { v })
		{
			GameObject go = o is GameObject ? (GameObject)o : ((Component)o).gameObject;
			if (o is UIScrollList || o is AutoSpriteControlBase) list.Add((Component)o);
			else list.Add((Component)go.GetComponent<AutoSpriteControlBase>() ?? go.AddComponent<UIButton>());
		}
		return list;
	}

	static MonoBehaviour Beside(Type t, Component control, Component owner, List<Component> scene)
	{
		foreach (Component near in new Component[] { control, owner })
			foreach (MonoBehaviour m in near.GetComponentsInChildren<MonoBehaviour>(true))
				if (t.IsInstanceOfType(m)) return m;
		foreach (Component c in scene) if (t.IsInstanceOfType(c)) return (MonoBehaviour)c;
		throw new Exception("wiring: no " + t.Name + " beside " + owner.GetType().Name);
	}
}
