// The menu panels of both scenes, and the prefabs the menus share (item stash, skills).
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// Fields that the scene leaves empty and the code fills itself (FillReferences skips them).
	static readonly HashSet<string> leftNull = new HashSet<string> {
		"skillController.selectedActiveSkillButton", "itemStashClass.itemIconInstance",
		"itemListInfoButton.itemIconInstance", "itemListInfoButton.itemIconLockedInstance", "itemListInfoButton.padlockImage",
		"itemListInfoButton.whiteSqr", "itemListInfoButton.isConsumableAmountIcon", "itemListInfoButton.itemGroupIconHat",
		"itemListInfoButton.itemGroupIconCharm", "itemListInfoButton.itemGroupIconParchment",
		"itemQuePromptCycle.itemIconInstance", "endMenu_unlockedItem.iconInst", "endMenu_unlockedItem.buttonControl",
		"itemEffectChargeController.chargeControlInst", "hatController.fallOffHUDIconInst", "hatEmperorQingController.extraHUDIconInst",
		"itemEffectVultureLife.extraHUDIconInst" };

	// ---- small builders -------------------------------------------------------------------

	static T Widget<T>(GameObject parent, string name, params Type[] more) where T : Component
	{
		GameObject go = Child(parent, name, more);
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static UIButton Btn(GameObject parent, string name, params Type[] more) { return Widget<UIButton>(parent, name, more); }

	// n buttons named prefix0..prefixN-1.
	static List<UIButton> Btns(GameObject parent, string prefix, int n)
	{
		List<UIButton> list = new List<UIButton>();
		for (int i = 0; i < n; i++) list.Add(Btn(parent, prefix + i));
		return list;
	}

	// A button whose text goes to a child SpriteText (code uses button.spriteText).
	static UIButton TextBtn(GameObject parent, string name, params Type[] more)
	{
		UIButton b = Btn(parent, name, more);
		b.spriteText = Widget<SpriteText>(b.gameObject, "text");
		return b;
	}

	static UIButton ButtonPrefab(string name, params Type[] more)
	{
		GameObject go = Prefab(name, more);
		return go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
	}

	// A loader (panel 3, or the store's and the social loaders): 4 frames and its text.
	static evdanorLoaderSprites Loader(GameObject go, bool storeKit)
	{
		evdanorLoaderSprites l = go.GetComponent<evdanorLoaderSprites>() ?? go.AddComponent<evdanorLoaderSprites>();
		l.useAsStoreKitLoader = storeKit;
		l.imageElements = Btns(go, "loaderFrame", 4);
		return l;
	}

	// ---- shared prefabs -------------------------------------------------------------------

	// The shared itemStash prefab: one icon per item type, its widgets and its button helper.
	static itemStashClass ItemStashPrefab()
	{
		return Once("itemStash", () =>
		{
			GameObject go = Prefab("itemStash", typeof(itemStashClass), typeof(UIButton));
			itemStashClass s = go.GetComponent<itemStashClass>();
			foreach (itemStashClass.itemStashType t in Enum.GetValues(typeof(itemStashClass.itemStashType)))
				s.itemIcons.Add(new itemStashClass.PrefabListImageItem { itemType = t, imageIcon = ButtonPrefab("icon_" + t) });
			s.newItemIcon = Btn(go, "newItemIcon", typeof(UIPulseIconAnimator));
			s.helperScript = Widget<itemButtonEventHelper>(go, "helperScript");
			s.helperScript.buttonCtrl = s;
			return s;
		});
	}

	// The skill prefabs, made once per scene: skillController's and the shop's list.
	static readonly skillBaseClass.skillTypes[] skillTypes = {
		skillBaseClass.skillTypes.tnt, skillBaseClass.skillTypes.speedBoost, skillBaseClass.skillTypes.forcefield,
		skillBaseClass.skillTypes.madnessPulse, skillBaseClass.skillTypes.alchemy, skillBaseClass.skillTypes.slowTime };

	// Each skill's meter (an inspector value), as its class spends its charge: GRAVITY WARP per jump
	// landed and the forcefield per rock destroyed (usingRate 0) by event; the speed boost over its
	// usingRate time; TNT, the madness pulse ("active instant recharge skill") and alchemy on the press.
	static readonly skillBaseClass.skillActivationType[] meterTypes = {
		skillBaseClass.skillActivationType.setToZero, skillBaseClass.skillActivationType.chargeDown,
		skillBaseClass.skillActivationType.chargeDownByEvent, skillBaseClass.skillActivationType.setToZero,
		skillBaseClass.skillActivationType.setToZero, skillBaseClass.skillActivationType.chargeDownByEvent };

	static List<skillBaseClass> SkillPrefabs()
	{
		return Once("skills", () =>
		{
			Type[] classes = { typeof(TNTSkillClass), typeof(SpeedBoostSkillClass), typeof(ForcefieldSkillClass),
				typeof(MadnessPulseSkillClass), typeof(AlchemySkillClass), typeof(slowTimeSkillClass) };
			Type[] effects = { typeof(skillEffect2DTNT), typeof(skillEffect2DSpeedBoost), typeof(skillEffect2DForcefield),
				typeof(skillEffect2DController), typeof(skillEffect2DAlchemy), typeof(skillEffect2DTimeWarp) };
			List<skillBaseClass> list = new List<skillBaseClass>();
			for (int i = 0; i < classes.Length; i++)
			{
				GameObject go = Prefab("skill_" + skillTypes[i], classes[i]);
				skillBaseClass s = (skillBaseClass)go.GetComponent(classes[i]);
				s.type = skillTypes[i];
				s.usingMeterType = meterTypes[i];
				s.skillTierIcons = Btns(go, "skillTierIcon", 4).ToArray();
				s.skillButton = Btn(go, "skillButton");
				baseSkillButtonHelper bh = Widget<baseSkillButtonHelper>(s.skillButton.gameObject, "helper");
				bh.controller = s;
				GameObject fx = Prefab("skillEffect2D_" + skillTypes[i], effects[i], typeof(EZScreenPlacement));
				s.skillUse2DEffectRef = (skillEffect2DController)fx.GetComponent(effects[i]);
				if (s.skillUse2DEffectRef is skillEffect2DTimeWarp) ((skillEffect2DTimeWarp)s.skillUse2DEffectRef).imageElements = Btns(fx, "frame", 4);
				if (s is SpeedBoostSkillClass) ((SpeedBoostSkillClass)s).forceFieldPrefab = ForceField();
				if (s is ForcefieldSkillClass) ((ForcefieldSkillClass)s).forceFieldPrefab = ForceField();
				if (s is MadnessPulseSkillClass) ((MadnessPulseSkillClass)s).forceFieldPrefab = ForceField();
				if (s is AlchemySkillClass)
				{
					AlchemySkillClass a = (AlchemySkillClass)s;
					a.UIBrainIconRef = Btn(go, "UIBrainIconRef").gameObject; Btn(a.UIBrainIconRef, "icon");
					a.UIPotionIconRef = Btn(go, "UIPotionIconRef").gameObject; Btn(a.UIPotionIconRef, "icon");
				}
				if (s is slowTimeSkillClass)
				{
					GameObject trail = Prefab("timeWarpTrail", typeof(timeWarpTrail), typeof(MeshFilter));
					trail.GetComponent<MeshFilter>().mesh = new Mesh { vertices = new Vector3[48] };
					s.skillUseEffectRef = trail;
				}
				list.Add(s);
			}
			return list;
		});
	}

	// The protecting field of the speed boost, forcefield and madness pulse: a kinematic trigger sphere.
	static GameObject ForceField()
	{
		return Once("forceField", () =>
		{
			GameObject go = Prefab("forceField", typeof(SkillEffectProtectedField), typeof(SphereCollider), typeof(Rigidbody));
			go.GetComponent<SphereCollider>().isTrigger = true;
			go.GetComponent<SphereCollider>().radius = 1.2f;
			go.GetComponent<SphereCollider>().center = new Vector3(0f, 0.9f, 0f);
			go.GetComponent<Rigidbody>().isKinematic = true;
			go.GetComponent<Rigidbody>().useGravity = false;
			go.layer = blastLayer;
			return go;
		});
	}

	// ---- panels of both scenes ------------------------------------------------------------

	// Panels 6, 7, 8, 9, 13, 14 (in both scenes); returns the item-queue panel (9).
	static GameObject SharedPanels(Transform ui)
	{
		// 6: the merchant shop; its rapid-unlock rows for the skills are there from the start.
		GameObject p6 = Panel(ui, 6, "merchantShopPanel", typeof(itemShopController));
		itemShopController shop = p6.GetComponent<itemShopController>();
		shop.itemStashPrefab = ItemStashPrefab();
		shop.skillPrefabsList = SkillPrefabs();
		shop.skillListScroller = Widget<UIScrollList>(p6, "skillListScroller");
		Box(shop.skillListScroller.gameObject, new Vector3(320f, 190f, 0.1f), true);
		GameObject row = Prefab("shopItem", typeof(itemListInfoButton), typeof(UIListItem));
		row.GetComponent<itemListInfoButton>().itemStashPrefab = ItemStashPrefab();
		shop.shopItemPrefabRef = row.GetComponent<itemListInfoButton>();
		foreach (skillBaseClass.skillTypes t in skillTypes)
		{
			shop.skillItemIcons.Add(new itemShopController.PrefabListSKillImageItem { skillType = t, imageIcon = ButtonPrefab("skillIcon_" + t) });
			skillListInfoButton sk = Widget<skillListInfoButton>(p6, "skillRow_" + t, typeof(UIListItem));
			sk.skillType = t;
			sk.itemType = itemListInfoButton.itemShopTypes.skills;
			sk.padlockImage = Btn(sk.gameObject, "padlockImage");
			sk.itemStashPrefab = ItemStashPrefab();
			shop.itemPrefabList.Add(sk);
		}
		shopItemGetMoreGold more = Widget<shopItemGetMoreGold>(p6, "ShopItemGetMoreGold", typeof(UIListItem));
		more.itemType = itemListInfoButton.itemShopTypes.getMoreGold;
		more.itemStashPrefab = ItemStashPrefab();
		shop.ShopItemGetMoreGold = more;
		// The buy prompt's widgets sit in its holder, which the code shows and hides.
		shop.BuyPromptHolder = Child(p6, "BuyPromptHolder");
		foreach (System.Reflection.FieldInfo f in typeof(itemShopController).GetFields())
			if (f.Name.StartsWith("BuyPrompt_")) f.SetValue(shop, Placeholder(f.FieldType, f.Name, shop.BuyPromptHolder));

		// 7: the buy prompt.
		GameObject p7 = Panel(ui, 7, "buyPromptPanel", typeof(buyPromptController));
		buyPromptController buy = p7.GetComponent<buyPromptController>();
		buy.itemStashPrefab = ItemStashPrefab();
		buy.goldPanel = Btn(p7, "goldPanel", typeof(EZScreenPlacement));
		buy.confirmBtn = TextBtn(p7, "confirmBtn");

		// 8: the stash; the scroller sits in a holder that the code moves.
		GameObject p8 = Panel(ui, 8, "stashPanel", typeof(itemStashController));
		itemStashController stash = p8.GetComponent<itemStashController>();
		stash.itemStashPrefab = ItemStashPrefab();
		stash.itemStashSlotPrefab = ButtonPrefab("itemStashSlot");
		stash.stashListScroller = Widget<UIScrollList>(Child(p8, "stashListHolder"), "stashListScroller");
		stash.itemListContainer = Widget<UIListItemContainer>(p8, "itemListContainer");
		stash.titleListContainer = Widget<UIListItemContainer>(p8, "titleListContainer");

		// 9: the item queue, its script on a child (it closes its parent panel).
		GameObject p9 = Panel(ui, 9, "itemQuePanel");
		itemQuePromptCycle que = Widget<itemQuePromptCycle>(p9, "itemQuePromptCycle");
		que.itemStashPrefab = ItemStashPrefab();
		que.shopController = shop;

		CharacterMenuPanel(ui);

		// 14: the real-money store: 4 listings (gold tiers, then the doubler at [3], which the code
		// hides once bought; remove-ads has no row), each with its press helper, and its own loader.
		GameObject p14 = Panel(ui, 14, "storeKitPanel", typeof(storeKitShopController));
		storeKitShopController store = p14.GetComponent<storeKitShopController>();
		store.goldPanel = Btn(p14, "goldPanel", typeof(EZScreenPlacement));
		for (int i = 0; i < 4; i++)
		{
			storeKitShopItemListing l = Widget<storeKitShopItemListing>(p14, "storeListing" + (i + 1), typeof(UIButton));
			l.productSKU = (storeKitMyController.produtSkus)(i < 3 ? i : 4);
			storeKitShopItemListingHelper h = Widget<storeKitShopItemListingHelper>(l.gameObject, "helper");
			h.storeItemListCtr = l;
			h.myStoreCtrl = store;
			store.storeButtons[i] = l;
		}
		store.loaderIndicator = Loader(Child(p14, "storeKitLoader"), true);
		return p9;
	}

	// 13: the character menu, its script on a child (it closes its parent panel): quests, perk slots
	// (5 per perk), perk icons, XP bar steps.
	static void CharacterMenuPanel(Transform ui)
	{
		GameObject p = Child(Panel(ui, 13, "characterMenuPanel"), "characterMenu", typeof(characterMenuController));
		characterMenuController c = p.GetComponent<characterMenuController>();
		c.levelUpEffectHolder = Child(p, "levelUpEffectHolder", typeof(EZScreenPlacement));
		c.goldPanel = Btn(p, "goldPanel", typeof(EZScreenPlacement));
		for (int i = 0; i < 3; i++)
		{
			c.questItems[i] = Widget<UIQuestHelper>(p, "questItem" + i, typeof(UIButton));
			c.questItems[i].questItemIndex = i;
		}
		c.perkSlotEffectIcons = Btns(p, "perkSlotEffectIcon", 6);
		c.perkSlotEffectIconsMerchant = Btns(p, "perkSlotEffectIconMerchant", 6);
		var groups = new List<KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>> {
			new KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>(playerXPController.playerPerkTypes.coinSpacing, c.perkSlotsCoinSpacing),
			new KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>(playerXPController.playerPerkTypes.hatStrength, c.perkSlotsHatStickyness),
			new KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>(playerXPController.playerPerkTypes.jump, c.perkSlotsJump),
			new KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>(playerXPController.playerPerkTypes.madness, c.perkSlotsMadness),
			new KeyValuePair<playerXPController.playerPerkTypes, List<UIPerkSlotHelper>>(playerXPController.playerPerkTypes.merchant, c.perkSlotsMerchant) };
		foreach (var g in groups)
			for (int i = 0; i < 5; i++)
			{
				UIPerkSlotHelper s = Widget<UIPerkSlotHelper>(p, "perkSlot_" + g.Key + i);
				s.perkType = g.Key;
				g.Value.Add(s);
			}
		c.xpBarStepPrefab = XpBarStepPrefab();
	}

	// One step mark of an XP bar, with its number as child 0.
	static GameObject XpBarStepPrefab()
	{
		return Once("xpBarStep", () =>
		{
			GameObject go = Prefab("xpBarStep", typeof(UIButton));
			Child(go, "stepTxt", typeof(SpriteText));
			return go;
		});
	}

	static void AboutPanel(Transform ui) { Panel(ui, 4, "aboutPanel", typeof(aboutMenuController)); }
	static void OptionsPanel(Transform ui) { Panel(ui, 5, "optionsPanel", typeof(optionsMenuController)); }

	// 12: the stats: the group panel prefabs the tables are made of.
	static void StatsPanel(Transform ui)
	{
		GameObject p = Panel(ui, 12, "statsPanel", typeof(statsMenuController));
		statsMenuController s = p.GetComponent<statsMenuController>();
		s.scroller = Widget<UIScrollList>(p, "scroller");
		s.scoreLabelPrefab = Prefab("scoreLabel", typeof(SpriteText)).GetComponent<SpriteText>();
		s.scoreReadingPrefab = Prefab("scoreReading", typeof(SpriteText)).GetComponent<SpriteText>();
		s.groupPanelPrefab = ButtonPrefab("groupPanel");
		s.groupPanelTitlePrefab = ButtonPrefab("groupPanelTitle");
		s.groupPanelTitlePrefab.spriteText = Widget<SpriteText>(s.groupPanelTitlePrefab.gameObject, "text");
		Child(s.groupPanelTitlePrefab.gameObject, "controlDrop_text", typeof(SpriteText));
	}

	// 3: the scene loader.
	static void LoaderPanel(Transform ui) { Loader(Panel(ui, 3, "loaderPanel"), false); }

	// ---- mainScene ------------------------------------------------------------------------

	static readonly hazardController.hazardTypes[] deathTypes = {
		hazardController.hazardTypes.cactus, hazardController.hazardTypes.cliffFace, hazardController.hazardTypes.bull,
		hazardController.hazardTypes.boulder, hazardController.hazardTypes.coyote, hazardController.hazardTypes.poison };

	// Panels 1, 2, 10, 11, 15 of mainScene.
	static void MainScenePanels(Transform ui)
	{
		Panel(ui, 1, "pausePanel", typeof(UIMenuPauseController));
		EndRoundPanel(ui);
		Panel(ui, 10, "quitPromptPanel", typeof(quitMenuPrompt));
		Panel(ui, 11, "autoSkillPromptPanel", typeof(autoSkillSelectPrompt));

		// 15: the bandit loot: 4 cards each with its helper child "scriptHelper", 4 card houses.
		GameObject p15 = Panel(ui, 15, "banditLootPanel", typeof(banditLootMenuController), typeof(AudioSource));
		banditLootMenuController loot = p15.GetComponent<banditLootMenuController>();
		loot.itemStashPrefab = ItemStashPrefab();
		loot.tapContinueHitArea = Btn(p15, "tapContinueHitArea");
		Box(loot.tapContinueHitArea.gameObject, new Vector3(480f, 320f, 0.1f), true);
		for (int i = 0; i < 4; i++)
		{
			UIButton card = Btn(p15, "card" + i);
			banditCardHelperScript h = Widget<banditCardHelperScript>(card.gameObject, "scriptHelper");
			h.menuCtrl = loot;
			h.arrayIndex = i;
			loot.cardList.Add(card);
			loot.chosenCardHouses.Add(new banditLootMenuController.cardHouseIcons { topCorner = Btn(p15, "houseTop" + i), bottomCorner = Btn(p15, "houseBottom" + i) });
		}
		loot.pianoGuy = Widget<mySpriteFrameAnimator>(p15, "pianoGuy");
		loot.pianoGuy.imageElements = Btns(loot.pianoGuy.gameObject, "frame", 4);
	}

	// 2: the end-of-round menu with its unlocked items, death icons and character overview.
	static void EndRoundPanel(Transform ui)
	{
		GameObject p = Panel(ui, 2, "losePanel", typeof(endRoundMenuController));
		endRoundMenuController e = p.GetComponent<endRoundMenuController>();
		e.unlockedItemPrefab = UnlockedItem(Prefab("unlockedItem"));
		e.upcomingItemUnlockA = UnlockedItem(Child(p, "upcomingItemUnlockA"));
		e.upcomingItemUnlockB = UnlockedItem(Child(p, "upcomingItemUnlockB"));
		e.activeCharmBtn = TextBtn(p, "activeCharmBtn");
		e.activeHatBtn = TextBtn(p, "activeHatBtn");
		e.activeParchmentBtn = TextBtn(p, "activeParchmentBtn");
		foreach (UIButton b in new[] { e.activeCharmBtn, e.activeHatBtn, e.activeParchmentBtn }) Box(b.gameObject, new Vector3(40f, 40f, 0.1f), true);
		foreach (hazardController.hazardTypes t in deathTypes)
			e.deathItemIcons.Add(new endRoundMenuController.PrefabDeathImage { deathType = t, imageIcon = Btn(p, "deathIcon_" + t) });
		e.characterMenuPanelRef = ui.GetComponent<UIPanelManager>().GetPanel(13);
		UICharacterOverviewController o = Widget<UICharacterOverviewController>(p, "characterOverview");
		for (int i = 0; i < 3; i++)
		{
			o.questItems[i] = Widget<UIQuestOverviewHelper>(o.gameObject, "questItem" + i, typeof(UIButton));
			o.questItems[i].questItemIndex = i;
		}
		o.xpBarStepPrefab = XpBarStepPrefab();
		e.characterOverviewRef = o;
	}

	// An unlocked-item button of the end menu: button, collider, label, item icons, press helper.
	static endMenu_unlockedItem UnlockedItem(GameObject go)
	{
		endMenu_unlockedItem u = go.AddComponent<endMenu_unlockedItem>();
		go.AddComponent<UIButton>();
		Box(go, new Vector3(40f, 40f, 0.1f), true);
		u.itemStashPrefab = ItemStashPrefab();
		u.labelTxt = Widget<SpriteText>(go, "labelTxt");
		Widget<endMenu_unlockedItemHelper>(go, "helper").ctrl = u;
		return u;
	}

	// The skills' root object: prefabs, the selector panel with one shop button per skill, the HUD holder.
	static void SkillControllerObject(bool inGame, GameObject hudPanel)
	{
		GameObject go = Obj("skillController", null, typeof(skillController));
		skillController s = go.GetComponent<skillController>();
		s.showInGameHUD = inGame;
		s.skillPrefabsList = SkillPrefabs();
		GameObject sel = Child(go, "skillSelectorPanel");
		s.skillSelectorPanel = sel.AddComponent<UIPanel>();
		sel.SetActive(false);
		s.skillItemsScroller = Widget<UIScrollList>(sel, "skillItemsScroller");
		s.skillBuyMadnessRanksRef = Widget<UIListItem>(sel, "skillBuyMadnessRanks");
		foreach (skillBaseClass.skillTypes t in skillTypes)
		{
			skillShopButton b = Widget<skillShopButton>(sel, "skillShopButton_" + t, typeof(UIListItem));
			b.skillType = t;
			b.skillCtrl = s;
			b.skillTierImages = Btns(b.gameObject, "skillTierImage", 4).ToArray();
			b.selectionIndicator = Btns(b.gameObject, "selectionIndicator", 4).ToArray();
			Widget<shopSkillButtonHelper>(b.gameObject, "shopHelper").controller = b;
			Widget<baseSkillShopButtonHelper>(b.gameObject, "baseShopHelper").controller = b;
			s.skillButtonPrefabList.Add(b);
		}
		if (hudPanel != null)
		{
			s.gameHUDPanel = hudPanel.GetComponent<UIPanel>();
			Transform holder = hudPanel.transform.Find("activeSkillsHolder");
			s.activeSKillsHolder = holder != null ? holder.gameObject : Child(hudPanel, "activeSkillsHolder");
		}
	}

	// mainScene's social poster, with its own loader.
	static void SocialNetworkingObject()
	{
		GameObject go = Obj("mySocialNetworkingController", null, typeof(mySocialNetworkingController));
		go.GetComponent<mySocialNetworkingController>().loaderIndicator = Loader(Child(go, "socialLoader"), true);
	}
}
