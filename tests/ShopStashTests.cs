using UnityEngine;
using Xunit;

public class ShopStashTests
{
	// Starts from a player with no items (the game's statics survive between tests).
	public static void Fresh(params object[] prefs)
	{
		gameController.unlockedItemData.Clear();
		gameController.unlockedItemTimeData.Clear();
		gameController.newItemUnlockedData.Clear();
		gameController.activeShopItemDetails.itemName = string.Empty;
		runnerController.activeHatItem = runnerController.activeCharmItem = runnerController.activeParchmentItem = itemStashClass.itemStashType.none;
		roundController.isTutorial = gameController.showFirstTimeTutorialShop = false;
		playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant] = 0;
		Play.Start(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(new object[] { "playerCurrentXP", 0f }, prefs)));
	}

	static UIScrollList ShopList() { return Play.Find<itemShopController>().skillListScroller; }
	static itemListInfoButton Row(int i) { return ShopList().GetItem(i).transform.GetComponent<itemListInfoButton>(); }
	static int RowOf(itemStashClass.itemStashType t)
	{
		for (int i = 0; ; i++) if (Row(i).itemStashType == t) return i;
	}

	[Fact]
	public void TheShopListsItemsByPriceLockedRowsSkillsThenGetMoreGold()
	{
		Fresh("tutorialMode", 0, "playerGold", 5000);
		string screen = Play.Type("panel 6\nwait 300\nscreen");
		Assert.Contains("skillNameTxt: PROSPECTOR'S MAP", screen);
		Assert.Contains("LOCKED - [#FFFFFF]Reach level 1 to unlock.", screen);
		int n = ShopList().Count, last = 0;
		for (int i = 0; i < n - 6; i++) { Assert.True(Row(i).activeItemData.goldSort >= last); last = Row(i).activeItemData.goldSort; }
		for (int i = n - 6; i < n - 2; i++) Assert.True(Row(i).GoldCost < Row(i + 1).GoldCost);
		Assert.Equal(itemListInfoButton.itemShopTypes.skills, Row(n - 6).itemType);
		Assert.Equal(itemListInfoButton.itemShopTypes.getMoreGold, Row(n - 1).itemType);
		Assert.True(Row(RowOf(itemStashClass.itemStashType.itemAB)).isLocked);
		Assert.False(Row(0).itemNewlyUnlockedIcon.IsHidden());
		Assert.Contains("SPEED SURGE - SKILL RAPID UNLOCK", Play.Type("press itemShopController.EventCloseShop\nwait 60\npanel 6\nwait 300\nscreen"));
	}

	[Fact]
	public void PickingARowShowsItsDetailsAndBuyingSpendsGoldSavesAndEquips()
	{
		Fresh("tutorialMode", 0, "playerGold", 5000);
		Play.Type("panel 6\nwait 300");
		int row = RowOf(itemStashClass.itemStashType.itemAG);
		string screen = Play.Type("pick itemShopController.skillListScroller " + row + "\nwait 5\nscreen");
		Assert.Contains("BuyPrompt_skillNameTxt: RAPID PURCHASE - THE \"OLD FAITHFUL\"", screen);
		Assert.Contains("BuyPrompt_skillGoldCostTxt: [#FFE042]150", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("itemViewed_itemAG"));
		Assert.Contains("playerGoldTxt: 4850", Play.Type("press itemShopController.EventBuyItem\nwait 5\nscreen"));
		Assert.Equal(3, PlayerPrefs.GetInt("item_itemAG"));
		Assert.Equal("itemAG", PlayerPrefs.GetString("activeHat"));
		Assert.Equal(4850, PlayerPrefs.GetInt("playerGold"));
	}

	[Fact]
	public void WithoutEnoughGoldTheShopAsksForMoreAndGetMoreGoldOpensTheStore()
	{
		Fresh("tutorialMode", 0, "playerGold", 5);
		Play.Type("panel 6\nwait 300");
		string screen = Play.Type("pick itemShopController.skillListScroller " + RowOf(itemStashClass.itemStashType.itemAJ) + "\npress itemShopController.EventBuyItem\nwait 5\nscreen");
		Assert.Contains("NOT ENOUGH GOLD - [#FF0000]NEED 100 GOLD", screen);
		Assert.Equal(1, PlayerPrefs.GetInt("item_itemAJ"));
		Play.Type("press itemShopController.EventCloseShop\npick itemShopController.skillListScroller " + (ShopList().Count - 1) + "\nwait 30");
		Assert.Contains("panel: 14", Play.Type("screen"));
	}

	[Fact]
	public void TheTutorialShopSellsOneHatParchmentAndCharm()
	{
		Fresh("tutorialMode", 0, "playerGold", 5000, "showFirstTimeTutorialShop", 1);
		Play.Type("panel 6\nwait 300");
		Assert.Equal(3, ShopList().Count);
		for (int i = 0; i < 3; i++) Play.Type("pick itemShopController.skillListScroller 0\npress itemShopController.EventBuyItem\nwait 5");
		Assert.Equal(0, PlayerPrefs.GetInt("showFirstTimeTutorialShop"));
		Assert.True(PlayerPrefs.GetInt("item_itemAG") > 1 && PlayerPrefs.GetInt("item_itemAH") > 1 && PlayerPrefs.GetInt("item_itemAI") > 1);
	}

	// The typed line that presses the stash button of that item.
	static string PressItem(itemStashClass.itemStashType t)
	{
		Object[] all = Object.FindObjectsOfType(typeof(itemButtonEventHelper));
		for (int i = 0; ; i++) if (((itemButtonEventHelper)all[i]).buttonCtrl.itemType == t) return "press itemButtonEventHelper[" + i + "].EventPressItem\nwait 5";
	}

	static readonly object[] owned = { "tutorialMode", 0, "item_itemAG", 2, "item_itemF", 2, "item_itemAJ", 2, "activeHat", "itemAG" };

	[Fact]
	public void TheStashShowsOwnedGearAndEquipsAndUnequipsSavingOnClose()
	{
		Fresh(owned);
		Play.Type("panel 8\nwait 60");
		Assert.Equal(3, Play.Find<itemStashController>().itemInstanceList.Count);
		string screen = Play.Type(PressItem(itemStashClass.itemStashType.itemF) + "\nscreen");
		Assert.Contains("detailsItemNameTxt: BLUE BELLY CAP", screen);
		Assert.Contains("Stickiness: 85%", screen);
		Play.Type("press itemStashController.EventEquipItem\n" + PressItem(itemStashClass.itemStashType.itemAJ) + "\npress itemStashController.EventEquipItem\nwait 5\npress itemStashController.EventUnEquipItem");
		Play.Type("press itemStashController.EventCloseStash\nwait 30");
		Assert.Equal("itemF", PlayerPrefs.GetString("activeHat"));
		Assert.False(PlayerPrefs.HasKey("activeCharm"));
		Assert.Contains("panel: 0", Play.Type("screen"));
	}

	[Fact]
	public void TheEndMenuStashEquipsGearThatActsInTheNextRun()
	{
		Fresh(owned);
		Play.Type("press EzGUIMenuController.EventPlayGame\nwait 600\npress endRoundMenuController.EventShowStash\nwait 60");
		Assert.Contains("scene: mainScene\npanel: 8", Play.Type("screen"));
		Play.Type(PressItem(itemStashClass.itemStashType.itemF) + "\npress itemStashController.EventEquipItem\npress itemStashController.EventCloseStash\nwait 30");
		Assert.Contains("text: Blue Belly Cap", Play.Type("screen"));
		Assert.Contains("detailsItemNameTxt: BLUE BELLY CAP", Play.Type("press endRoundMenuController.showActiveHat\nwait 60\nscreen"));
		Play.Type("press itemStashController.EventCloseStash\nwait 30");
		roundController.forceConsistantPlatformWidths = false;
		Play.Type("press endRoundMenuController.EventRetryGame\nwait 200");
		Assert.True(roundController.forceConsistantPlatformWidths);
	}

	[Fact]
	public void PricesFollowTheMerchantPerkAndLockedLevelsAndListsSortByCostAndTime()
	{
		Fresh("tutorialMode", 0);
		Play.Type("panel 6\nwait 300");
		itemShopController shop = itemShopController.instance;
		itemStashClass.itemData hat = itemStashController.collectItemData(itemStashClass.itemStashType.itemAG);
		int perk = playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant];
		try
		{
			playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant] = 2;
			Assert.Equal(135, hat.goldCost);
			roundController.isTutorial = true;
			Assert.Equal(150, hat.goldCost);
		}
		finally { playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant] = perk; roundController.isTutorial = false; }
		Assert.Equal(400, shop.calculateUnlockCost(100, 3));
		Assert.Equal(100, shop.calculateUnlockCost(100, 0));
		Assert.Equal(9050, shop.GetLockedCost(itemStashController.collectItemData(itemStashClass.itemStashType.itemZ)));
		var byCost = (System.Collections.Generic.IComparer<itemListInfoButton>)System.Activator.CreateInstance(typeof(itemShopController).Assembly.GetType("shopItemComparer"));
		itemListInfoButton cheap = new GameObject().AddComponent<itemListInfoButton>(), dear = new GameObject().AddComponent<itemListInfoButton>();
		cheap.GoldCost = 10; dear.GoldCost = 20;
		Assert.True(byCost.Compare(cheap, dear) < 0);
		Assert.Equal(1, byCost.Compare(null, cheap));
		var byTime = (System.Collections.Generic.IComparer<itemStashClass.itemData>)System.Activator.CreateInstance(typeof(itemShopController).Assembly.GetType("itemStashComparer"));
		itemStashClass.itemData older = itemStashController.collectItemData(itemStashClass.itemStashType.itemF);
		older.timeStamp = "1"; hat.timeStamp = "2";
		Assert.True(byTime.Compare(older, hat) < 0);
	}

	[Fact]
	public void BuyingALockedDependentItemBuysItsDependencyToo()
	{
		Fresh("tutorialMode", 0, "playerGold", 20000);
		Play.Type("panel 6\nwait 300");
		Play.Type("pick itemShopController.skillListScroller " + RowOf(itemStashClass.itemStashType.itemZ) + "\npress itemShopController.EventBuyItem\nwait 5");
		Assert.True(PlayerPrefs.GetInt("item_itemZ") > 1);
		Assert.True(PlayerPrefs.GetInt("item_itemT") > 1);
		Assert.Equal(20000 - 9050, PlayerPrefs.GetInt("playerGold"));
	}

	[Fact]
	public void TheStashSortsByGroupThenTimeAndEquipsOneItemPerGroup()
	{
		Fresh("tutorialMode", 0, "item_itemAG", 2, "item_itemF", 2, "item_itemAJ", 2, "item_itemAH", 2, "itemTime_itemAG", "2", "itemTime_itemF", "1");
		Play.Type("panel 8\nwait 60");
		var items = Play.Find<itemStashController>().itemInstanceList;
		Assert.Equal(new[] { "itemF", "itemAG", "itemAH", "itemAJ" }, items.ConvertAll(i => i.itemType.ToString()).ToArray());
		foreach (itemStashClass.itemStashType t in new[] { itemStashClass.itemStashType.itemAG, itemStashClass.itemStashType.itemF, itemStashClass.itemStashType.itemAJ })
			Play.Type(PressItem(t) + "\npress itemStashController.EventEquipItem");
		Assert.Equal(itemStashClass.itemStashType.itemF, runnerController.activeHatItem);
		Assert.Equal(itemStashClass.itemStashType.itemAJ, runnerController.activeCharmItem);
		Assert.False(items[0].backgroundSqrEquip.IsHidden());
		Assert.True(items[1].backgroundSqrEquip.IsHidden());
	}
}
