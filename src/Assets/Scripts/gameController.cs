/*
 * Keeps one persistent game object that owns menu navigation, player gold and all saved progress,
 * with PlayerPrefs as the store and static fields and Hashtables as the in-memory copy that other
 * classes read. On the first Awake it locks landscape orientation, runs performSetup to load
 * general data and item and skill states before applying default unlocks, and then survives scene
 * loads; any later copy only refreshes the panel manager reference and destroys itself. Item and
 * skill states are saved under keys built from enum names with the prefixes "item_",
 * "itemAmount_", "itemTime_", "itemViewed_" and "skill_", and the query methods test the stored
 * integer state against fixed thresholds. At the end of a round saveEndRoundAchievementData folds
 * the roundController counters into lifetime totals and best-run records, then reports to
 * GameCenterController.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// Most state is static, so the values outlive a duplicate destroyed in Awake and the static
/// helpers can reach them without an instance. The instance is needed only for the non-static
/// methods such as changeActiveMenu and modifyPlayerGold.
/// </summary>
public class gameController : MonoBehaviour
{
	/// <summary>
	/// Set by the first Awake and never cleared in this class; each later copy checks it to decide
	/// whether to destroy itself.
	/// </summary>
	public static gameController instance;
	/// <summary>
	/// Found lazily by collectEzGUIManager. Unity reports a destroyed object as equal to null, so
	/// the lookup also runs again once the panel manager of an earlier scene is gone.
	/// </summary>
	public UIPanelManager EzGUIPanelManagerRef;
	
	/// <summary>
	/// Values are cast to int and passed to UIPanelManager.BringIn, so each value must match a
	/// panel index. startMenu and gameHudMenu share 0 and so bring in the same panel, and
	/// SceneLoader's 3 is the index that loadRound and quitGame pass directly.
	/// </summary>
	public enum menuTypes
	{
		startMenu = 0,
		gameHudMenu = 0,
		aboutMenu = 4,
		pauseMenu = 1,
		loseMenu = 2,
		SceneLoader = 3,
		optionsMenu = 5,
		skillMenuLibrary = 6,
		merchantShopBuyPrompt = 7,
		playerStashMenu = 8,
		itemQue = 9,
		quitGamePrompt = 10,
		autoSkillPrompt = 11,
		statsMenu = 12,
		characterMenu = 13,
		storeKitMenu = 14,
		banditLootMenu = 15
	};
	public static int gameVersion = 10202;
	public static string gangName = "Nine Spades";
	/// <summary>
	/// Used as a flag: it is 0 until collectFreeFaceBookGold pays out and 1 afterwards, mirrored in
	/// the PlayerPrefs key of the same name.
	/// </summary>
	public static int receivedFreeFaceBookGold = 0;
	/// <summary>
	/// Loaded from the tutorialMode key. saveTutorialMode writes that key but leaves this field
	/// alone, so a change only takes effect at the next load.
	/// </summary>
	public static bool isTutorialEnabled = true;
	/// <summary>
	/// Set from the showFirstTimeTutorialShop key, where any nonzero value means true.
	/// saveTutorialMerchantCompleted stores 0, so after it runs the next load yields false.
	/// </summary>
	public static bool showFirstTimeTutorialShop = false;

	
	/// <summary>
	/// Keyed by skillTypes name; the value is the boxed int saved under "skill_" plus that name. A
	/// missing key reads as null from the Hashtable indexer, and the queries treat that as locked.
	/// </summary>
	public static Hashtable unlockedSkillData = new Hashtable();
	/// <summary>
	/// Keyed by itemStashType name, holding the int saved under "item_". The queries read the state
	/// this way: above 0 is unlocked, above 1 is purchased, exactly 2 is newly gifted, exactly 3 is
	/// new, and exactly 4 is seen in the stash.
	/// </summary>
	public static Hashtable unlockedItemData = new Hashtable();
	/// <summary>
	/// Holds first-unlock time strings from GetTimestamp. Entries exist only for items whose
	/// "itemTime_" key is saved.
	/// </summary>
	public static Hashtable unlockedItemTimeData = new Hashtable();
	/// <summary>
	/// Shop-viewed flag per item name: 0 when first saved by saveItemData, 1 after
	/// saveShopItemBeenViewed.
	/// </summary>
	public static Hashtable newItemUnlockedData = new Hashtable();


	// setting to hide the more games button on android
	public static bool showAndroidMoreGamesButton = false;
	/// <summary>
	/// Turned on by saveTutorialModeCompeleteResponseVars. It is loaded only when the tutorialMode
	/// key also exists.
	/// </summary>
	public static bool showGameGuideMenuHintIcon = false;
	/// <summary>
	/// Persisted as 1 or 0 by saveGeneralPlayerData; its key is the one hasSavedWarningsData
	/// checks.
	/// </summary>
	public static bool disableAutoSkillSelectPrompt = false;
	/// <summary>
	/// Multiplier applied only to positive amounts in modifyPlayerGold. The methods in this class
	/// set it only to 1 or 2, and each such change is saved at once.
	/// </summary>
	public static int goldCoinsDoubler = 1;
	/// <summary>
	/// Saved as 1 or 0; on load, only 1 is read as true.
	/// </summary>
	public static bool isInApAdsEnabled = true;
		
	/// <summary>
	/// A plain holder with no behaviour: one menu fills the fields and another reads them back.
	/// </summary>
	public class PromptData
	{
		// used throughout game to store data that is altered and needed between multiple menus instance the shop prompt where you can buy items and the item shop
		public string itemName = "";
		public string type = "";
		public string title = "";
		public string info = "";
		public string infoEffect = "";
		public int goldCost = 0;
		public itemListInfoButton.itemShopTypes itemType;
		public skillBaseClass skillItem = null;
		public itemStashClass.itemGroup itemGroups;
		public bool itemLocked = false;
	};
	/// <summary>
	/// These are single shared instances, so whatever one menu writes stays until the next writer
	/// overwrites it; no method in this class resets them.
	/// </summary>
	public static PromptData activeShopItemDetails = new PromptData();
	public static  itemStashClass.itemStashType preselectedStashItem = itemStashClass.itemStashType.none;
	public static PromptData activeMenuPromptDetails = new PromptData();


	/// <summary>
	/// The if (instance) test uses Unity's object-to-bool conversion, so a destroyed instance
	/// counts as absent. A duplicate first asks the surviving instance to refresh its panel
	/// reference, in case the old panel manager was destroyed, and then destroys its own GameObject
	/// so only one copy runs.
	/// </summary>
	void Awake()
	{
		
		if (instance)
		{
			instance.collectEzGUIManager();
			Destroy(gameObject);
		} else {
			// Orientation is forced only by the first instance, and autorotation is allowed only
			// to LandscapeLeft.
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = false;
			// instance is assigned before performSetup, so anything reached during setup can
			// already use gameController.instance.
			instance = this;
			collectEzGUIManager();
			performSetup();
			// Keeps this object across scene loads. The static data would survive anyway, but the
			// instance methods and the panel reference need a living object.
			DontDestroyOnLoad(gameObject);
		}
	}
	

	/// <summary>
	/// Order matters here. Item and skill states must be in the caches before the default-unlock
	/// passes run, because setDefaultUnlockedItems checks the cached state and would otherwise
	/// write 1 over an item saved as purchased. setDefaultUnlockedSkills runs after loadSKillData,
	/// so tnt ends as 1 whatever was saved.
	/// </summary>
	void performSetup()
	{
		itemStashClass.itemData.utilityCheckDataSafety();	
		loadGeneralPlayerData();
		// Fills unlockedItemData, unlockedItemTimeData and newItemUnlockedData from PlayerPrefs
		// before anything below queries them.
		loadItemData();
		itemUnlocksManager.checkItemUnlocksAlreadyCompleted();
		loadSKillData();
		setDefaultUnlockedSkills();
		setDefaultUnlockedItems();
	}


	// all used by the buttons and related code
	public void loadRound()
	{
		// Set first so the target scene name is in place before the loader panel is brought in or
		// its setup is rerun.
		evdanorLoaderSprites.sceneToLoad = "mainScene";
		
		// so if its already open, clicking play again will restart the setup
		if (EzGUIPanelManagerRef.CurrentPanel.index == 3)
		{
			evdanorLoaderSprites.instance.performSetup();
		}
		// Index 3 is menuTypes.SceneLoader.
		EzGUIPanelManagerRef.BringIn(3);
	}

	/// <summary>
	/// Follows the same flow as loadRound, with the start menu scene as the target.
	/// </summary>
	public void quitGame()
	{
		evdanorLoaderSprites.sceneToLoad = "startMenuScene";
		
		// so if its already open, clicking play again will restart the setup
		if (EzGUIPanelManagerRef.CurrentPanel.index == 3)
		{
			evdanorLoaderSprites.instance.performSetup();
		}
		EzGUIPanelManagerRef.BringIn(3);
	}

	/// <summary>
	/// Fills the panel reference only when it is null or destroyed, using a scene-wide search. If
	/// the scene has no UIPanelManager, the field stays null and the BringIn or MoveBack call that
	/// follows throws.
	/// </summary>
	public void collectEzGUIManager()
	{
		if (EzGUIPanelManagerRef == null)
		{
			EzGUIPanelManagerRef = (UIPanelManager)FindObjectOfType(typeof(UIPanelManager));
		}
	}
	

	
	/// <summary>
	/// Refreshes the panel reference on every call, so it keeps working after a scene change. The
	/// enum value is used directly as the panel index.
	/// </summary>
	public void changeActiveMenu(menuTypes menu)
	{
		collectEzGUIManager();
		EzGUIPanelManagerRef.BringIn((int)menu);
	}

	/// <summary>
	/// Refreshes the panel reference, then hands the back navigation to the panel manager's
	/// MoveBack.
	/// </summary>
	public void menuGoBack()
	{
		collectEzGUIManager();
		EzGUIPanelManagerRef.MoveBack();
	}

	/// <summary>
	/// Pays out once: the flag and its PlayerPrefs key are set to 1. The 100 goes through
	/// modifyPlayerGold, so with the doubler at 2 the player receives 200. The gold itself is not
	/// written to PlayerPrefs here, since modifyPlayerGold saves only when gold is spent.
	/// </summary>
	public void collectFreeFaceBookGold()
	{
		if (receivedFreeFaceBookGold < 1)
		{
			receivedFreeFaceBookGold = 1;
			modifyPlayerGold(100);
			PlayerPrefs.SetInt("receivedFreeFaceBookGold", 1);
		}
	}


	/// <summary>
	/// Positive amounts are multiplied by goldCoinsDoubler, so with the doubler at 2 a gain of 50
	/// adds 100; negative amounts pass unchanged. The balance is clamped at 0, so spending 50 from
	/// 30 leaves 0 while the spent total still grows by 50. The event receives the adjusted change
	/// and the new balance.
	/// </summary>
	public void modifyPlayerGold(int val)
	{
		if (val > 0)
		{
			val = val * gameController.goldCoinsDoubler;
		}
		runnerController.playerActiveGold += val;
		if (runnerController.playerActiveGold < 0)
		{
			runnerController.playerActiveGold = 0;
		}
		EventManager.instance.DispatchOnPlayerGoldChange(val, runnerController.playerActiveGold);
		// if the gold is being spent - increment the amount spent gold for stats
		if (val < 0)
		{
			runnerController.playerActiveGoldSpent += Mathf.Abs(val);
			// Saving here persists both the lower balance and the new spent total. Gains stay in
			// memory until some later save.
			saveGeneralPlayerData();
		}
	}

	/// <summary>
	/// Checks only the auto skill prompt key; a saved game guide hint key does not make this true.
	/// </summary>
	public bool hasSavedWarningsData() {
		bool returnVal = false;
		if (PlayerPrefs.HasKey("disableAutoSkillSelectPrompt") == true)
		{
			returnVal = true;
		}		
		return returnVal;
	}


	/// <summary>
	/// Deletes each key only if it is present and then resets the matching static to false. When a
	/// key is absent, its static keeps its current value.
	/// </summary>
	public void resetPromptWarningsData() {
		if (PlayerPrefs.HasKey("disableAutoSkillSelectPrompt") == true)
		{
			PlayerPrefs.DeleteKey("disableAutoSkillSelectPrompt");
			disableAutoSkillSelectPrompt = false;
		}		
		if (PlayerPrefs.HasKey("showGameGuideMenuHintIcon") == true)		
		{
			PlayerPrefs.DeleteKey("showGameGuideMenuHintIcon");
			showGameGuideMenuHintIcon = false;
		}
	}

	/// <summary>
	/// Reads each value only when its key exists, so most statics keep their current values when a
	/// key is missing. Gold, gold spent, the two max-tier flags and disableAutoSkillSelectPrompt
	/// are reset to 0 or false first, so for those a missing key means the default rather than the
	/// previous value.
	/// </summary>
	public void loadGeneralPlayerData()
	{
		if (PlayerPrefs.HasKey("showFirstTimeTutorialShop") == true)
		{
			int useVal = PlayerPrefs.GetInt("showFirstTimeTutorialShop");
			showFirstTimeTutorialShop = (useVal == 0) ? false : true;
		}			
		if (PlayerPrefs.HasKey("isInApAdsEnabled") == true)
		{
			int useVal = PlayerPrefs.GetInt("isInApAdsEnabled");
			isInApAdsEnabled = (useVal == 1) ? true : false;
		}		
		if (PlayerPrefs.HasKey("goldCoinsDoubler") == true)
		{
			goldCoinsDoubler = PlayerPrefs.GetInt("goldCoinsDoubler");
		}		
		if (PlayerPrefs.HasKey("tutorialMode") == true)
		{
			int useVal = PlayerPrefs.GetInt("tutorialMode");
			isTutorialEnabled = (useVal == 1) ? true : false;
			// The hint icon flag is read only inside the tutorialMode branch. Without a saved
			// tutorial mode it stays at its current value even when its own key exists.
			if (PlayerPrefs.HasKey("showGameGuideMenuHintIcon") == true)
			{
				int chUse = PlayerPrefs.GetInt("showGameGuideMenuHintIcon");
				showGameGuideMenuHintIcon = (chUse == 1) ? true : false;
			}
		}
		if (PlayerPrefs.HasKey("receivedFreeFaceBookGold") == true)
		{
			receivedFreeFaceBookGold = PlayerPrefs.GetInt("receivedFreeFaceBookGold");
		}
		if (PlayerPrefs.HasKey("activeHat") == true)
		{
			string cacheStr = PlayerPrefs.GetString("activeHat");
			// parse the enum string name and cast as skill type item, passes that reference to the other class to be set as active by the player
			itemStashClass.itemStashType tempItem = (itemStashClass.itemStashType)System.Enum.Parse(typeof(itemStashClass.itemStashType), cacheStr);
			runnerController.activeHatItem = tempItem;
		}
		if (PlayerPrefs.HasKey("activeCharm") == true)
		{
			string cacheStr = PlayerPrefs.GetString("activeCharm");
			// parse the enum string name and cast as skill type item, passes that reference to the other class to be set as active by the player
			itemStashClass.itemStashType tempItem = (itemStashClass.itemStashType)System.Enum.Parse(typeof(itemStashClass.itemStashType), cacheStr);
			runnerController.activeCharmItem = tempItem;
		}
		if (PlayerPrefs.HasKey("activeParchment") == true)
		{
			string cacheStr = PlayerPrefs.GetString("activeParchment");
			// parse the enum string name and cast as skill type item, passes that reference to the other class to be set as active by the player
			itemStashClass.itemStashType tempItem = (itemStashClass.itemStashType)System.Enum.Parse(typeof(itemStashClass.itemStashType), cacheStr);
			runnerController.activeParchmentItem = tempItem;
		}		
		// Reset before the key check, so a missing key yields 0 instead of a value left over from
		// an earlier load.
		roundController.playerHasEquippedMaxTierSkill = 0;
		if (PlayerPrefs.HasKey("playerHasEquippedMaxTierSkill") == true)
		{
			int unlockVal = PlayerPrefs.GetInt("playerHasEquippedMaxTierSkill");
			roundController.playerHasEquippedMaxTierSkill = unlockVal;
		}
		roundController.playerHasAdvancedMadnessTier = 0;
		if (PlayerPrefs.HasKey("playerHasAdvancedMadnessTier") == true)
		{
			int unlockVal = PlayerPrefs.GetInt("playerHasAdvancedMadnessTier");
			roundController.playerHasAdvancedMadnessTier = unlockVal;
		}
		
		// Any saved value above 0 counts as disabled; saveGeneralPlayerData writes only 1 or 0.
		disableAutoSkillSelectPrompt = false;
		if (PlayerPrefs.HasKey("disableAutoSkillSelectPrompt") == true)
		{
			int val = PlayerPrefs.GetInt("disableAutoSkillSelectPrompt");
			disableAutoSkillSelectPrompt = (val > 0) ? true : false;
		}
		
		if (PlayerPrefs.HasKey("ongoingSkillAirJumpEquipped") == true)
		{
			roundController.ongoingSkillAirJumpEquipped = PlayerPrefs.GetInt("ongoingSkillAirJumpEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillAirWalkerEquipped") == true)
		{
			roundController.ongoingSkillAirWalkerEquipped = PlayerPrefs.GetInt("ongoingSkillAirWalkerEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillForcefieldEquipped") == true)
		{
			roundController.ongoingSkillForcefieldEquipped = PlayerPrefs.GetInt("ongoingSkillForcefieldEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillMadnessPulseEquipped") == true)
		{
			roundController.ongoingSkillMadnessPulseEquipped = PlayerPrefs.GetInt("ongoingSkillMadnessPulseEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillSlowTimeEquipped") == true)
		{
			roundController.ongoingSkillSlowTimeEquipped = PlayerPrefs.GetInt("ongoingSkillSlowTimeEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillSpeedBoostEquipped") == true)
		{
			roundController.ongoingSkillSpeedBoostEquipped = PlayerPrefs.GetInt("ongoingSkillSpeedBoostEquipped");
		}
		if (PlayerPrefs.HasKey("ongoingSkillTNTEquipped") == true)
		{
			roundController.ongoingSkillTNTEquipped = PlayerPrefs.GetInt("ongoingSkillTNTEquipped");
		}
		
		if (PlayerPrefs.HasKey("ongoingBanditsCaught") == true)
		{
			roundController.ongoingBanditsCaught = PlayerPrefs.GetInt("ongoingBanditsCaught");
		}
		if (PlayerPrefs.HasKey("ongoingRunCount") == true)
		{
			roundController.ongoingRunCount = PlayerPrefs.GetInt("ongoingRunCount");
		}
		if (PlayerPrefs.HasKey("ongoingCoyoteDeaths") == true)
		{
			roundController.ongoingCoyoteDeaths = PlayerPrefs.GetInt("ongoingCoyoteDeaths");
		}
		if (PlayerPrefs.HasKey("ongoingCoyoteDestroyed") == true)
		{
			roundController.ongoingCoyoteDestroyed = PlayerPrefs.GetInt("ongoingCoyoteDestroyed");
		}
		if (PlayerPrefs.HasKey("ongoingVulturesDestroyed") == true)
		{
			roundController.ongoingVulturesDestroyed = PlayerPrefs.GetInt("ongoingVulturesDestroyed");
		}
		if (PlayerPrefs.HasKey("ongoingBouldersDodged") == true)
		{
			roundController.ongoingBouldersDodged = PlayerPrefs.GetInt("ongoingBouldersDodged");
		}
		if (PlayerPrefs.HasKey("ongoingBouldersDestroyed") == true)
		{
			roundController.ongoingBouldersDestroyed = PlayerPrefs.GetInt("ongoingBouldersDestroyed");
		}
		if (PlayerPrefs.HasKey("ongoingBoulderDeaths") == true)
		{
			roundController.ongoingBoulderDeaths = PlayerPrefs.GetInt("ongoingBoulderDeaths");
		}
		if (PlayerPrefs.HasKey("ongoingBullsDodged") == true)
		{
			roundController.ongoingBullsDodged = PlayerPrefs.GetInt("ongoingBullsDodged");
		}
		if (PlayerPrefs.HasKey("ongoingBullDeaths") == true)
		{
			roundController.ongoingBullDeaths = PlayerPrefs.GetInt("ongoingBullDeaths");
		}
		if (PlayerPrefs.HasKey("ongoingBullsDestroyed") == true)
		{
			roundController.ongoingBullsDestroyed = PlayerPrefs.GetInt("ongoingBullsDestroyed");
		}
		// Starts from 0, so a player with no saved gold begins with none.
		runnerController.playerActiveGold = 0;
		if (PlayerPrefs.HasKey("playerGold") == true)
		{
			runnerController.playerActiveGold = PlayerPrefs.GetInt("playerGold");
		}
		runnerController.playerActiveGoldSpent = 0;
		if (PlayerPrefs.HasKey("playerActiveGoldSpent") == true)
		{
			runnerController.playerActiveGoldSpent = PlayerPrefs.GetInt("playerActiveGoldSpent");
		}
		if (PlayerPrefs.HasKey("ongoingCliffDeaths") == true)
		{
			roundController.ongoingCliffDeaths = PlayerPrefs.GetInt("ongoingCliffDeaths");
		}
		if (PlayerPrefs.HasKey("ongoingCactusDeaths") == true)
		{
			roundController.ongoingCactusDeaths = PlayerPrefs.GetInt("ongoingCactusDeaths");
		}
		if (PlayerPrefs.HasKey("ongoingRockTrips") == true)
		{
			roundController.ongoingRockTrips = PlayerPrefs.GetInt("ongoingRockTrips");
		}
		
		if (PlayerPrefs.HasKey("ongoingRunDistance") == true)
		{
			// Run distance is the one lifetime total stored as a float, written by
			// saveEndRoundAchievementData after flooring.
			roundController.ongoingRunDistance = PlayerPrefs.GetFloat("ongoingRunDistance");
		}
		if (PlayerPrefs.HasKey("ongoingRunItemsCollected") == true)
		{
			roundController.ongoingItemsCollected = PlayerPrefs.GetInt("ongoingRunItemsCollected");
		}
		if (PlayerPrefs.HasKey("ongoingCactusDestroyed") == true)
		{
			roundController.ongoingCactusDestroyed = PlayerPrefs.GetInt("ongoingCactusDestroyed");
		}
		if (PlayerPrefs.HasKey("ongoingRocksDestroyed") == true)
		{
			roundController.ongoingRocksDestroyed = PlayerPrefs.GetInt("ongoingRocksDestroyed");
		}
		if (PlayerPrefs.HasKey("ongoingPlayerJumps") == true)
		{
			roundController.ongoingPlayerJumps = PlayerPrefs.GetInt("ongoingPlayerJumps");
		}
		if (PlayerPrefs.HasKey("ongoingGoldCollected") == true)
		{
			roundController.ongoingGoldCollected = PlayerPrefs.GetInt("ongoingGoldCollected");
		}
		if (PlayerPrefs.HasKey("ongoingGoldMissed") == true)
		{
			roundController.ongoingGoldMissed = PlayerPrefs.GetInt("ongoingGoldMissed");
		}
		if (PlayerPrefs.HasKey("ongoingMadnessModesSurvived") == true)
		{
			roundController.ongoingMadnessModesSurvived = PlayerPrefs.GetInt("ongoingMadnessModesSurvived");
		}
	}



	/// <summary>
	/// Each slot is stored by enum name so loadGeneralPlayerData can parse it back. A slot set to
	/// none deletes its key; since the load assigns only when the key exists, the runner's slot
	/// then keeps whatever value it already held.
	/// </summary>
	public void SaveActiveCharmHatItem()
	{
		if (runnerController.activeHatItem == itemStashClass.itemStashType.none)
		{
			PlayerPrefs.DeleteKey("activeHat");
		} else {
			string activeHatString = System.Enum.GetName(typeof (itemStashClass.itemStashType), runnerController.activeHatItem);
			PlayerPrefs.SetString("activeHat", activeHatString);
		}
		if (runnerController.activeCharmItem == itemStashClass.itemStashType.none)
		{
			PlayerPrefs.DeleteKey("activeCharm");
		} else {
			string activeCharmString = System.Enum.GetName(typeof (itemStashClass.itemStashType), runnerController.activeCharmItem);
			PlayerPrefs.SetString("activeCharm", activeCharmString);
		}
		if (runnerController.activeParchmentItem == itemStashClass.itemStashType.none)
		{
			PlayerPrefs.DeleteKey("activeParchment");
		} else {
			string activeParchmentString = System.Enum.GetName(typeof (itemStashClass.itemStashType), runnerController.activeParchmentItem);
			PlayerPrefs.SetString("activeParchment", activeParchmentString);
		}
		
	}

	/// <summary>
	/// Bools are written as 1 or 0. Gold spent is written only when above 0, so a 0 in memory never
	/// clears a stored total, while the balance is written every time. Tutorial, hint and item data
	/// are saved by other methods, not here.
	/// </summary>
	public void saveGeneralPlayerData()
	{
		int saveVal = (isInApAdsEnabled == true)? 1 : 0;
		PlayerPrefs.SetInt("isInApAdsEnabled", saveVal);
		PlayerPrefs.SetInt("goldCoinsDoubler", goldCoinsDoubler);
		PlayerPrefs.SetInt("playerHasEquippedMaxTierSkill", roundController.playerHasEquippedMaxTierSkill);
		PlayerPrefs.SetInt("playerHasAdvancedMadnessTier", roundController.playerHasAdvancedMadnessTier);
		
		int warningVal = (disableAutoSkillSelectPrompt == true)? 1 : 0;
		PlayerPrefs.SetInt("disableAutoSkillSelectPrompt", warningVal);
		
		if (runnerController.playerActiveGoldSpent > 0)
		{
			PlayerPrefs.SetInt("playerActiveGoldSpent", runnerController.playerActiveGoldSpent);
		}
		PlayerPrefs.SetInt("playerGold", runnerController.playerActiveGold);
	}


	/// <summary>
	/// Changes the gain multiplier and saves at once; the save also writes the current gold and the
	/// other general values.
	/// </summary>
	public void activateGoldDoubler()
	{
		goldCoinsDoubler = 2;
		saveGeneralPlayerData();
	}

	public void disableGoldDoubler()
	{
		goldCoinsDoubler = 1;
		saveGeneralPlayerData();
	}

	/// <summary>
	/// Stored as 0, which loadGeneralPlayerData reads back as false because it treats only 1 as
	/// true.
	/// </summary>
	public void setInApAdsDisabled()
	{
		isInApAdsEnabled = false;
		saveGeneralPlayerData();
	}

	public void setInApAdsNotDisabled()
	{
		isInApAdsEnabled = true;
		saveGeneralPlayerData();
	}
	
	/// <summary>
	/// Overload for the case where the guide has not been seen.
	/// </summary>
	public void saveTutorialModeCompeleteResponseVars()
	{
		saveTutorialModeCompeleteResponseVars(false);
	}

	/// <summary>
	/// There are three outcomes. If the hint is off, the guide is unseen and no key is saved yet,
	/// it stores 1 and turns the hint on; this happens at most once, since the key then exists. If
	/// the guide has been seen and the key exists, it stores 0 and turns the hint off. Any other
	/// case, including a hint already on with the guide unseen, changes nothing.
	/// </summary>
	public void saveTutorialModeCompeleteResponseVars(bool seenGameGuide)
	{
		if(showGameGuideMenuHintIcon == false && seenGameGuide == false)
		{
			if (PlayerPrefs.HasKey("showGameGuideMenuHintIcon") == false)
			{
				PlayerPrefs.SetInt("showGameGuideMenuHintIcon", 1);
				showGameGuideMenuHintIcon = true;
			}
		} else if (seenGameGuide == true) {
			if (PlayerPrefs.HasKey("showGameGuideMenuHintIcon") == true)
			{
				showGameGuideMenuHintIcon = false;
				PlayerPrefs.SetInt("showGameGuideMenuHintIcon", 0);
			}
		}
	}
	
	/// <summary>
	/// Stores only the key; isTutorialEnabled keeps its value until loadGeneralPlayerData reads the
	/// key again.
	/// </summary>
	public void saveTutorialMode(bool active)
	{
		int onInt = (active == true) ? 1 : 0;
		PlayerPrefs.SetInt("tutorialMode", onInt);
	}
	



	/// <summary>
	/// Stores 0, which the next load reads as showFirstTimeTutorialShop false.
	/// </summary>
	public void saveTutorialMerchantCompleted()
	{
		PlayerPrefs.SetInt("showFirstTimeTutorialShop", 0);
	}

	/// <summary>
	/// Tests only that the key exists, so any stored value, including 0, counts as completed.
	/// </summary>
	public bool hasTutorialMerchantCompleted()
	{
		if (PlayerPrefs.HasKey("showFirstTimeTutorialShop") == true) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Every itemStashType except none is checked. An item without an "item_" key gets no cache
	/// entry and reads as locked, and its amount, time and viewed keys are not looked at.
	/// </summary>
	public void loadItemData()
	{
		// looping through enum to get key/value replacement - used due to an enum not being serializable by save system
		foreach (itemStashClass.itemStashType itemType in Enum.GetValues(typeof(itemStashClass.itemStashType)))
		{
			if (itemType != itemStashClass.itemStashType.none)
			{
				string itemName = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemType);
				string itemKeyName = "item_" + itemName;
				if (PlayerPrefs.HasKey(itemKeyName) == true)
				{
					// loads up any previously saved items active amounts
					loadItemAmount(itemType);
					unlockedItemData[itemName] = PlayerPrefs.GetInt(itemKeyName);
					
					string timeKeyName = "itemTime_" + itemName;
					if (PlayerPrefs.HasKey(timeKeyName) == true)
					{
						unlockedItemTimeData[itemName] = PlayerPrefs.GetString(timeKeyName);
					}
					string newKeyName = "itemViewed_" + itemName;
					if (PlayerPrefs.HasKey(newKeyName) == true)
					{
						newItemUnlockedData[itemName] = PlayerPrefs.GetInt(newKeyName);
					}
					
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Only consumable items carry an amount. The saved value is written into the amount field of
	/// the data that collectItemData returns; without a saved key, the existing amount is left as
	/// it is.
	/// </summary>
	public static void loadItemAmount(itemStashClass.itemStashType theItem)
	{
		// default active item amounts
		itemStashClass.itemData curItemD = itemStashController.collectItemData(theItem);
		if (curItemD.isConsumable == true)
		{
			string itemName = System.Enum.GetName(typeof(itemStashClass.itemStashType), theItem);
			string itemAmountKeyName = "itemAmount_" + itemName;
			if (PlayerPrefs.HasKey(itemAmountKeyName) == true)
			{
				curItemD.amount = PlayerPrefs.GetInt(itemAmountKeyName);
			}
		}
		
	}
	
	/// <summary>
	/// For consumables, a positive amount is stored, while a zero or negative amount removes the
	/// key so that loadItemAmount later leaves the default amount. Non-consumables write nothing.
	/// </summary>
	public static void saveItemAmount(itemStashClass.itemStashType theItem)
	{
		itemStashClass.itemData curItemD = itemStashController.collectItemData(theItem);
		string itemName = System.Enum.GetName(typeof(itemStashClass.itemStashType), theItem);
		string itemAmountKeyName = "itemAmount_" + itemName;
		if (curItemD.isConsumable == true)
		{
			if (curItemD.amount > 0)
			{
				PlayerPrefs.SetInt(itemAmountKeyName, curItemD.amount);
			} else {
				if (PlayerPrefs.HasKey(itemAmountKeyName) == true)
				{
					PlayerPrefs.DeleteKey(itemAmountKeyName);
				}
			}
		}
	}
	
	
	/// <summary>
	/// Writes the state to PlayerPrefs and the cache, then saves the amount. itemTypeStr must be an
	/// itemStashType name, since Enum.Parse throws otherwise, and by then the state has already
	/// been written. The unlock time and the viewed flag are written only when their keys are
	/// absent, so the first unlock time is kept and a resave never marks a viewed item as unviewed.
	/// </summary>
	public static void saveItemData(string itemTypeStr, int val)
	{
		string valKey = "item_" + itemTypeStr;
		PlayerPrefs.SetInt(valKey, val);
		unlockedItemData[itemTypeStr] = val;
		
		itemStashClass.itemStashType useEnumType = (itemStashClass.itemStashType)System.Enum.Parse(typeof(itemStashClass.itemStashType), itemTypeStr);
		saveItemAmount(useEnumType);
		
		// Uses local time in yyyyMMddHHmmssffff form; with the year first, string order matches
		// time order.
		string timeStamp = GetTimestamp(System.DateTime.Now);
		string timeValKey = "itemTime_" + itemTypeStr;
		if (PlayerPrefs.HasKey(timeValKey) == false)
		{
			PlayerPrefs.SetString(timeValKey, timeStamp);
			unlockedItemTimeData[itemTypeStr] = timeStamp;
		}
		string newValKey = "itemViewed_" + itemTypeStr;
		if (PlayerPrefs.HasKey(newValKey) == false)
		{
			PlayerPrefs.SetInt(newValKey, 0);
			newItemUnlockedData[itemTypeStr] = 0;
		}
	}
	
	
	public static void saveShopItemBeenViewed(string itemTypeStr)
	{
		// Sets the flag to 1 when it is missing or below 1. A flag already at 1 or more is left
		// alone, so repeated calls write nothing.
		if ((newItemUnlockedData[itemTypeStr] == null) || (newItemUnlockedData[itemTypeStr] != null && (int)newItemUnlockedData[itemTypeStr] < 1))
		{
			string newValKey = "itemViewed_" + itemTypeStr;
			PlayerPrefs.SetInt(newValKey, 1);
			newItemUnlockedData[itemTypeStr] = 1;
		}
	}
	
	public static void saveStashItemBeenViewed(string itemTypeStr)
	{
		// Raises any state below 4 to 4, including 1, so afterwards retreiveItemHasBeenPurchased
		// also returns true for that item. An item with no cache entry is not touched.
		if (unlockedItemData[itemTypeStr] != null &&  (int)unlockedItemData[itemTypeStr] < 4)
		{
			string valKey = "item_" + itemTypeStr;
			PlayerPrefs.SetInt(valKey, 4);
			unlockedItemData[itemTypeStr] = 4;
		}
	}
	
	public static string collectItemSavedTime(string itemTypeStr)
	{
		// Returns "0" for an item with no saved time; that string sorts before every real
		// timestamp.
		string retVal = "0";
		if (unlockedItemTimeData[itemTypeStr] != null) {
			retVal = unlockedItemTimeData[itemTypeStr].ToString();
		}
		return retVal;
	}
	
	/// <summary>
	/// True for any state above 0; a missing entry is false.
	/// </summary>
	public static bool retreiveItemIsUnlocked(string itemTypeStr)
	{
		if (unlockedItemData[itemTypeStr] != null) {
			if ((int)unlockedItemData[itemTypeStr] > 0) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Walks itemStashClass.itemDataList rather than the cache. An item counts when it has no cache
	/// entry, when its state is 1 or less, or when it is consumable, whatever its state. Example: a
	/// consumable at state 2, a non-consumable at state 2 and an item with no entry give a count of
	/// 2.
	/// </summary>
	public static int retrieveNotPurchasedItemCount()
	{
		int count = 0;
		for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
		{
			
			string itemName = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemDataList[i].type);
			
			if (unlockedItemData[itemName] != null) {
				if (retreiveItemHasBeenPurchased(itemName) == false || itemStashClass.itemDataList[i].isConsumable == true)
				{
					count++;
				}
			} else {
				count ++;
			}	
		}
		return count;
	}
	
	
	
	public static int retreievePurchasedItemCount()
	{
		int count = 0;
		// Counts cache entries above 1. Only items loaded at startup or saved since have entries,
		// so items never saved are not counted.
		foreach(string key in unlockedItemData.Keys){
			if(unlockedItemData[key] != null && (int)unlockedItemData[key] > 1) {
				count ++;
			}
		}
		return count;
	}
	
	/// <summary>
	/// States 2, 3 and 4 all count as purchased; 1 means unlocked only.
	/// </summary>
	public static bool retreiveItemHasBeenPurchased(string itemTypeStr)
	{
		if (unlockedItemData[itemTypeStr] != null) {
			if ((int)unlockedItemData[itemTypeStr] > 1) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Reads newItemUnlockedData, the shop-viewed flag, not the item state.
	/// </summary>
	public static bool checkHasShopItemBeenViewed(string itemTypeStr)
	{	
		if (newItemUnlockedData[itemTypeStr] != null) {
			if ((int)newItemUnlockedData[itemTypeStr] > 0) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	public static bool checkHasStashItemBeenViewed(string itemTypeStr)
	{	
		// Requires exactly 4, the value saveStashItemBeenViewed writes.
		if (unlockedItemData[itemTypeStr] != null) {
			if ((int)unlockedItemData[itemTypeStr] == 4) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	public static bool checkIsItemNew(string itemTypeStr)
	{	
		// Requires exactly 3; higher states such as 4 do not count as new.
		if (unlockedItemData[itemTypeStr] != null) {
			if ((int)unlockedItemData[itemTypeStr] == 3) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	public static bool checkIsItemNewlyGifted(string itemTypeStr)
	{	
		// Requires exactly 2.
		if (unlockedItemData[itemTypeStr] != null) {
			if ((int)unlockedItemData[itemTypeStr] == 2) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	// on init, the game should unlock any items not purchased but have a condition type to do so.
	public void setDefaultUnlockedItems()
	{
		// An item with no unlock condition is saved as 1 when its state is missing or 1 or less,
		// so a state of 0 is raised to 1 and items above 1 keep their state. Rewriting 1 reruns
		// saveItemData, which keeps any existing timestamp and viewed flag.
		for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
		{
			itemStashClass.itemData currItemData = itemStashClass.itemDataList[i];
			if (currItemData.itemCondition.conditionType == itemStashClass.unlockConditionTypes.none)
			{
				string itemName = System.Enum.GetName(typeof(itemStashClass.itemStashType), currItemData.type);
				if (retreiveItemHasBeenPurchased(itemName) == false)
				{
					saveItemData(itemName, 1);
				}
			}
		}
	}

	/// <summary>
	/// Runs after loadSKillData and writes tnt as 1 every time, so any other saved state for tnt is
	/// replaced at each startup.
	/// </summary>
	public void setDefaultUnlockedSkills()
	{		
		string skillName = System.Enum.GetName (typeof (skillBaseClass.skillTypes), skillBaseClass.skillTypes.tnt);	
		// NOTE: 0 = locked, 1 = unlocked
		saveSkillData(skillName, 1);
	}

	
	// skill stuff
	public void loadSKillData()
	{
		// looping through enum to get key/value replacement - used due to an enum not being serializable by save system
		foreach (skillBaseClass.skillTypes skillType in Enum.GetValues(typeof(skillBaseClass.skillTypes)))
		{
			// none is skipped. A skill without a "skill_" key gets no cache entry and reads as
			// locked.
			if (skillType != skillBaseClass.skillTypes.none)
			{
				string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillType);
				string skillKeyName = "skill_" + skillName;
				if (PlayerPrefs.HasKey(skillKeyName) == true)
				{
					unlockedSkillData[skillName] = PlayerPrefs.GetInt(skillKeyName);
				}
				
			}
		}
	}
	
	/// <summary>
	/// True for any state above 0; a missing entry is false.
	/// </summary>
	public static bool retreiveSkillIsUnlocked(string skillTypeStr)
	{
		if (unlockedSkillData[skillTypeStr] != null) {
			if ((int)unlockedSkillData[skillTypeStr] > 0) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}
	
	
	/// <summary>
	/// Writes the key and the cache together, so later queries match what is saved.
	/// </summary>
	public static void saveSkillData(string skillTypeStr, int val)
	{
		string valKey = "skill_" + skillTypeStr;
		PlayerPrefs.SetInt(valKey, val);
		unlockedSkillData[skillTypeStr] = val;
	}
	
	
	
	
	
	
	// score getters	
	public static float getRunAvgDistanceHighScore()
	{
		// A run count of 0 is treated as 1 to avoid dividing by zero. Example: 1000 total over 3
		// runs gives 333.33, which Mathf.Round makes 333.
		int runCountUse = (roundController.ongoingRunCount == 0) ? 1 : roundController.ongoingRunCount;
		float retVal = Mathf.Round(roundController.ongoingRunDistance / runCountUse);
		return retVal;
	}
	
	/// <summary>
	/// Returns the saved best distance, or 0 when none is saved. It also copies that value into
	/// runnerController.distanceOldHighScore, so any caller, including collectDistanceScoreData,
	/// changes that field.
	/// </summary>
	public static float getRunDistanceHighScore()
	{
		float retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRunDistance") == true)
		{
			retVal = PlayerPrefs.GetFloat("score_bestRunDistance");
		}
		runnerController.distanceOldHighScore = retVal;
		return retVal;		
	}

	/// <summary>
	/// The best rock trips value is saved as a float by saveEndRoundAchievementData, so it must be
	/// read with GetFloat even though it holds a whole number.
	/// </summary>
	public static float getRunRockTripsHighScore()
	{
		float retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRocksTrips") == true)
		{
			retVal = PlayerPrefs.GetFloat("score_bestRocksTrips");
		}
		return retVal;		
	}

	/// <summary>
	/// Returns 0 when no best has been saved yet; the two getters below follow the same pattern.
	/// </summary>
	public static int getRunPlayerJumpsHighScore()
	{
		int retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRunPlayerJumps") == true)
		{
			retVal = PlayerPrefs.GetInt("score_bestRunPlayerJumps");
		}
		return retVal;		
	}
	

	public static int getRunItemsCollectedHighScore()
	{
		int retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRunItemsCollected") == true)
		{
			retVal = PlayerPrefs.GetInt("score_bestRunItemsCollected");
		}
		return retVal;		
	}
	
	
	
	public static int getRunGoldCollectedHighScore()
	{
		int retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRunGoldCollected") == true)
		{
			retVal = PlayerPrefs.GetInt("score_bestRunGoldCollected");
		}
		return retVal;		
	}
	
	
	
	
	/// <summary>
	/// Builds a label-to-value map for the stats screens. The labels are display text and must stay
	/// distinct, because Dictionary.Add throws on a duplicate key.
	/// </summary>
	public static Dictionary<string, float> collectDistanceScoreData()
	{
		Dictionary<string, float> retVal = new Dictionary<string, float>();
		retVal.Add("TOTAL RUNS", (float)(roundController.ongoingRunCount));
		retVal.Add("BEST DISTANCE", getRunDistanceHighScore());
		retVal.Add("AVERAGE DISTANCE", getRunAvgDistanceHighScore());
		retVal.Add("TOTAL DISTANCE RAN", roundController.ongoingRunDistance);
		return retVal;
	}
	
	
	/// <summary>
	/// Values come from the roundController fields in memory, so they reflect the last load or
	/// end-of-round save.
	/// </summary>
	public static Dictionary<string, float> collectWildLifeScoreData()
	{
		Dictionary<string, float> retVal = new Dictionary<string, float>();
		
		retVal.Add("COYOTES KILLED", roundController.ongoingCoyoteDestroyed);
		retVal.Add("VULTURES KILLED", roundController.ongoingVulturesDestroyed);
		retVal.Add("BULLS KILLED", roundController.ongoingBullsDestroyed);
		retVal.Add("DEATHS BY COYOTES", (float)(roundController.ongoingCoyoteDeaths));
		retVal.Add("DEATHS BY BULLS", (float)(roundController.ongoingBullDeaths));
		return retVal;
	}
	
	
	public static Dictionary<string, float> collectHazardScoreData()
	{
		Dictionary<string, float> retVal = new Dictionary<string, float>();
		
		retVal.Add("DEATHS BY BOULDER", (float)(roundController.ongoingBoulderDeaths));
		retVal.Add("DEATHS BY CLIFF FACE", (float)(roundController.ongoingCliffDeaths));
		retVal.Add("DEATHS BY CACTUS", (float)(roundController.ongoingCactusDeaths));
		retVal.Add("CACTI DESTROYED", (float)(roundController.ongoingCactusDestroyed));
		retVal.Add("BOULDERS DESTROYED", (float)(roundController.ongoingBouldersDestroyed));
		return retVal;
	}
	
	public static Dictionary<string, float> collectMiscScoreData()
	{
		Dictionary<string, float> retVal = new Dictionary<string, float>();
		retVal.Add("BANDITS CAUGHT", (float)(roundController.ongoingBanditsCaught));
		retVal.Add("MADNESS MODES SURVIVED", (float)(roundController.ongoingMadnessModesSurvived));
		// The best gold in a single run is read from PlayerPrefs, while the totals come from
		// memory.
		retVal.Add("MOST GOLD COLLECTED IN A RUN", (float)(getRunGoldCollectedHighScore()));
		retVal.Add("TOTAL GOLD COLLECTED", (float)(roundController.ongoingGoldCollected));
		return retVal;
	}
	
	/// <summary>
	/// Rounds up, unlike the distance average: 10 gold over 3 runs is 3.33, returned as 4. A run
	/// count of 0 is treated as 1.
	/// </summary>
	public static float collectAverageGoldCollected()
	{
		int runCountUse = (roundController.ongoingRunCount == 0) ? 1 : roundController.ongoingRunCount;
		return Mathf.CeilToInt((float)roundController.ongoingGoldCollected / (float)runCountUse);
	}
	
	
	/// <summary>
	/// Sums the seven per-skill counters.
	/// </summary>
	public static int getTotalSKillsUsed()
	{
		int retVal = 0;
		retVal += roundController.ongoingSkillAirJumpEquipped;
		retVal += roundController.ongoingSkillAirWalkerEquipped;
		retVal += roundController.ongoingSkillForcefieldEquipped;
		retVal += roundController.ongoingSkillMadnessPulseEquipped;
		retVal += roundController.ongoingSkillSlowTimeEquipped;
		retVal += roundController.ongoingSkillSpeedBoostEquipped;
		retVal += roundController.ongoingSkillTNTEquipped;
		return retVal;
	}
	
	
	
	/// <summary>
	/// Counts how many of the seven counters are above 0, so the result runs from 0 to 7.
	/// </summary>
	public static int getCheckAllSKillsBeenUsedCount()
	{
		int retVal = 0;
		if (roundController.ongoingSkillAirJumpEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillAirWalkerEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillForcefieldEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillMadnessPulseEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillSlowTimeEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillSpeedBoostEquipped > 0)
		{
			retVal ++;
		}
		if (roundController.ongoingSkillTNTEquipped > 0)
		{
			retVal ++;
		}
		
		return retVal;
	}
	
	
	/// <summary>
	/// Each lifetime total is rebuilt from its PlayerPrefs value plus this round's count, with
	/// distance taken from runnerController.distanceTravelled, and written to both PlayerPrefs and
	/// roundController. Every call therefore adds the round again, so it should run once per
	/// finished round. Best-run records are replaced only when the round value is strictly greater.
	/// </summary>
	public void saveEndRoundAchievementData()
	{
		int runVal = 0;
		if (PlayerPrefs.HasKey("ongoingSkillAirJumpEquipped") == true) {
			runVal = PlayerPrefs.GetInt("ongoingSkillAirJumpEquipped");
		}
		// The skill counters keep the larger of the saved and in-memory values, with nothing
		// added: saved 5 and in memory 3 keeps 5, while saved 5 and in memory 8 stores 8.
		runVal = (runVal < roundController.ongoingSkillAirJumpEquipped) ? roundController.ongoingSkillAirJumpEquipped : runVal;
		PlayerPrefs.SetInt("ongoingSkillAirJumpEquipped", runVal);
		roundController.ongoingSkillAirJumpEquipped = runVal;
		
		int runVal2 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillAirWalkerEquipped") == true) {
			runVal2 = PlayerPrefs.GetInt("ongoingSkillAirWalkerEquipped");
		}
		runVal2 = (runVal2 < roundController.ongoingSkillAirWalkerEquipped) ? roundController.ongoingSkillAirWalkerEquipped : runVal2;
		PlayerPrefs.SetInt("ongoingSkillAirWalkerEquipped", runVal2);
		roundController.ongoingSkillAirWalkerEquipped = runVal2;
		
		int runVal3 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillForcefieldEquipped") == true) {
			runVal3 = PlayerPrefs.GetInt("ongoingSkillForcefieldEquipped");
		}
		runVal3 = (runVal3 < roundController.ongoingSkillForcefieldEquipped) ? roundController.ongoingSkillForcefieldEquipped : runVal3;
		PlayerPrefs.SetInt("ongoingSkillForcefieldEquipped", runVal3);
		roundController.ongoingSkillForcefieldEquipped = runVal3;
		
		int runVal4 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillMadnessPulseEquipped") == true) {
			runVal4 = PlayerPrefs.GetInt("ongoingSkillMadnessPulseEquipped");
		}
		runVal4 = (runVal4 < roundController.ongoingSkillMadnessPulseEquipped) ? roundController.ongoingSkillMadnessPulseEquipped : runVal4;
		PlayerPrefs.SetInt("ongoingSkillMadnessPulseEquipped", runVal4);
		roundController.ongoingSkillMadnessPulseEquipped = runVal4;
		
		int runVal5 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillSlowTimeEquipped") == true) {
			runVal5 = PlayerPrefs.GetInt("ongoingSkillSlowTimeEquipped");
		}
		runVal5 = (runVal5 < roundController.ongoingSkillSlowTimeEquipped) ? roundController.ongoingSkillSlowTimeEquipped : runVal5;
		PlayerPrefs.SetInt("ongoingSkillSlowTimeEquipped", runVal5);
		roundController.ongoingSkillSlowTimeEquipped = runVal5;
		
		int runVal6 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillSpeedBoostEquipped") == true) {
			runVal6 = PlayerPrefs.GetInt("ongoingSkillSpeedBoostEquipped");
		}
		runVal6 = (runVal6 < roundController.ongoingSkillSpeedBoostEquipped) ? roundController.ongoingSkillSpeedBoostEquipped : runVal6;
		PlayerPrefs.SetInt("ongoingSkillSpeedBoostEquipped", runVal6);
		roundController.ongoingSkillSpeedBoostEquipped = runVal6;
		
		int runVal7 = 0;
		if (PlayerPrefs.HasKey("ongoingSkillTNTEquipped") == true) {
			runVal7 = PlayerPrefs.GetInt("ongoingSkillTNTEquipped");
		}
		runVal7 = (runVal7 < roundController.ongoingSkillTNTEquipped) ? roundController.ongoingSkillTNTEquipped : runVal7;
		PlayerPrefs.SetInt("ongoingSkillTNTEquipped", runVal7);
		roundController.ongoingSkillTNTEquipped = runVal7;
		
		// The best bandits caught in one run is written only when beaten, never lowered.
		int runVal8Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunBanditsCaught") == true) {
			runVal8Cache = PlayerPrefs.GetInt("score_bestRunBanditsCaught");
		}
		if (roundController.roundBanditsCaught > runVal8Cache) {
			PlayerPrefs.SetInt("score_bestRunBanditsCaught", roundController.roundBanditsCaught);
		}
		
		
		int runVal8 = 0;
		if (PlayerPrefs.HasKey("ongoingBanditsCaught") == true) {
			runVal8 = PlayerPrefs.GetInt("ongoingBanditsCaught");
		}
		// Example: 12 saved plus 3 this round stores 15 and sets the same value in memory.
		runVal8 += roundController.roundBanditsCaught;
		PlayerPrefs.SetInt("ongoingBanditsCaught", runVal8);
		roundController.ongoingBanditsCaught = runVal8;
		
		int runVal9 = 0;
		if (PlayerPrefs.HasKey("ongoingRunCount") == true) {
			runVal9 = PlayerPrefs.GetInt("ongoingRunCount");
		}
		runVal9 += roundController.roundRunCount;
		PlayerPrefs.SetInt("ongoingRunCount", runVal9);
		roundController.ongoingRunCount = runVal9;
		
		int runVal10 = 0;
		if (PlayerPrefs.HasKey("ongoingCoyoteDeaths") == true) {
			runVal10 = PlayerPrefs.GetInt("ongoingCoyoteDeaths");
		}
		runVal10 += roundController.roundCoyoteDeaths;
		PlayerPrefs.SetInt("ongoingCoyoteDeaths", runVal10);
		roundController.ongoingCoyoteDeaths = runVal10;
		
		int runVal11 = 0;
		if (PlayerPrefs.HasKey("ongoingCoyoteDestroyed") == true) {
			runVal11 = PlayerPrefs.GetInt("ongoingCoyoteDestroyed");
		}
		runVal11 += roundController.roundCoyoteDestroyed;
		PlayerPrefs.SetInt("ongoingCoyoteDestroyed", runVal11);
		roundController.ongoingCoyoteDestroyed = runVal11;
		
		int runVal11Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunCoyoteDestroyed") == true) {
			runVal11Cache = PlayerPrefs.GetInt("score_bestRunCoyoteDestroyed");
		}
		if (roundController.roundCoyoteDestroyed > runVal11Cache) {
			PlayerPrefs.SetInt("score_bestRunCoyoteDestroyed", roundController.roundCoyoteDestroyed);
		}
		
		
		int runVal12 = 0;
		if (PlayerPrefs.HasKey("ongoingVulturesDestroyed") == true) {
			runVal12 = PlayerPrefs.GetInt("ongoingVulturesDestroyed");
		}
		runVal12 += roundController.roundVulturesDestroyed;
		PlayerPrefs.SetInt("ongoingVulturesDestroyed", runVal12);
		roundController.ongoingVulturesDestroyed = runVal12;
		
		
		int runVal12Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunVulturesDestroyed") == true) {
			runVal12Cache = PlayerPrefs.GetInt("score_bestRunVulturesDestroyed");
		}
		if (roundController.roundVulturesDestroyed > runVal12Cache) {
			PlayerPrefs.SetInt("score_bestRunVulturesDestroyed", roundController.roundVulturesDestroyed);
		}
		
		
		int runVal13 = 0;
		if (PlayerPrefs.HasKey("ongoingBouldersDodged") == true) {
			runVal13 = PlayerPrefs.GetInt("ongoingBouldersDodged");
		}
		runVal13 += roundController.roundBouldersDodged;
		PlayerPrefs.SetInt("ongoingBouldersDodged", runVal13);
		roundController.ongoingBouldersDodged = runVal13;
		
		int runVal14 = 0;
		if (PlayerPrefs.HasKey("ongoingBouldersDestroyed") == true) {
			runVal14 = PlayerPrefs.GetInt("ongoingBouldersDestroyed");
		}
		runVal14 += roundController.roundBouldersDestroyed;
		PlayerPrefs.SetInt("ongoingBouldersDestroyed", runVal14);
		roundController.ongoingBouldersDestroyed = runVal14;
		
		int runVal15 = 0;
		if (PlayerPrefs.HasKey("ongoingBoulderDeaths") == true) {
			runVal15 = PlayerPrefs.GetInt("ongoingBoulderDeaths");
		}
		runVal15 += roundController.roundBoulderDeaths;
		PlayerPrefs.SetInt("ongoingBoulderDeaths", runVal15);
		roundController.ongoingBoulderDeaths = runVal15;
		
		int runVal15Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunBouldersDestroyed") == true) {
			runVal15Cache = PlayerPrefs.GetInt("score_bestRunBouldersDestroyed");
		}
		if (roundController.roundBouldersDestroyed > runVal15Cache) {
			PlayerPrefs.SetInt("score_bestRunBouldersDestroyed", roundController.roundBouldersDestroyed);
		}
		
		
		int runVal16Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunBouldersDodged") == true) {
			runVal16Cache = PlayerPrefs.GetInt("score_bestRunBouldersDodged");
		}
		if (roundController.roundBouldersDodged > runVal16Cache) {
			PlayerPrefs.SetInt("score_bestRunBouldersDodged", roundController.roundBouldersDodged);
		}
		
		
		
		
		
		
		int runVal16 = 0;
		if (PlayerPrefs.HasKey("ongoingBullsDodged") == true) {
			runVal16 = PlayerPrefs.GetInt("ongoingBullsDodged");
		}
		runVal16 += roundController.roundBullsDodged;
		PlayerPrefs.SetInt("ongoingBullsDodged", runVal16);
		roundController.ongoingBullsDodged = runVal16;
		
		int runVal17 = 0;
		if (PlayerPrefs.HasKey("ongoingBullDeaths") == true) {
			runVal17 = PlayerPrefs.GetInt("ongoingBullDeaths");
		}
		runVal17 += roundController.roundBullDeaths;
		PlayerPrefs.SetInt("ongoingBullDeaths", runVal17);
		roundController.ongoingBullDeaths = runVal17;
		
		int runVal18 = 0;
		if (PlayerPrefs.HasKey("ongoingBullsDestroyed") == true) {
			runVal18 = PlayerPrefs.GetInt("ongoingBullsDestroyed");
		}
		runVal18 += roundController.roundBullsDestroyed;
		PlayerPrefs.SetInt("ongoingBullsDestroyed", runVal18);
		roundController.ongoingBullsDestroyed = runVal18;
	
		
		int runVal18Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunBullsDestroyed") == true) {
			runVal18Cache = PlayerPrefs.GetInt("score_bestRunBullsDestroyed");
		}
		if (roundController.roundBullsDestroyed > runVal18Cache) {
			PlayerPrefs.SetInt("score_bestRunBullsDestroyed", roundController.roundBullsDestroyed);
		}
		
		int runVal19Cache = 0;
		if (PlayerPrefs.HasKey("score_bestRunBullsDodged") == true) {
			runVal19Cache = PlayerPrefs.GetInt("score_bestRunBullsDodged");
		}
		if (roundController.roundBullsDodged > runVal19Cache) {
			PlayerPrefs.SetInt("score_bestRunBullsDodged", roundController.roundBullsDodged);
		}
		
		int runVal19 = 0;
		if (PlayerPrefs.HasKey("ongoingCliffDeaths") == true) {
			runVal19 = PlayerPrefs.GetInt("ongoingCliffDeaths");
		}
		runVal19 += roundController.roundCliffDeaths;
		PlayerPrefs.SetInt("ongoingCliffDeaths", runVal19);
		roundController.ongoingCliffDeaths = runVal19;
		
		int runVal20 = 0;
		if (PlayerPrefs.HasKey("ongoingCactusDeaths") == true) {
			runVal20 = PlayerPrefs.GetInt("ongoingCactusDeaths");
		}
		runVal20 += roundController.roundCactusDeaths;
		PlayerPrefs.SetInt("ongoingCactusDeaths", runVal20);
		roundController.ongoingCactusDeaths = runVal20;
		
		int runVal21 = 0;
		if (PlayerPrefs.HasKey("ongoingCactusDestroyed") == true) {
			runVal21 = PlayerPrefs.GetInt("ongoingCactusDestroyed");
		}
		runVal21 += roundController.roundCactusDestroyed;
		PlayerPrefs.SetInt("ongoingCactusDestroyed", runVal21);
		roundController.ongoingCactusDestroyed = runVal21;
		
		
		float saveFloat = 0;
		if (PlayerPrefs.HasKey("score_bestRocksTrips") == true) {
			saveFloat = PlayerPrefs.GetFloat("score_bestRocksTrips");
		}
		// Floored before comparing and saving, and stored as a float, which
		// getRunRockTripsHighScore reads back with GetFloat.
		if(Mathf.Floor(roundController.roundRockTrips) > saveFloat) {
			PlayerPrefs.SetFloat("score_bestRocksTrips", Mathf.Floor(roundController.roundRockTrips));
		}
		
		int runVal22 = 0;
		if (PlayerPrefs.HasKey("ongoingRockTrips") == true) {
			runVal22 = PlayerPrefs.GetInt("ongoingRockTrips");
		}
		// Unlike the best value above, the lifetime rock trips total is stored as an int.
		runVal22 += roundController.roundRockTrips;
		PlayerPrefs.SetInt("ongoingRockTrips", runVal22);
		roundController.ongoingRockTrips = runVal22;
		
		
		int runVal23 = 0;
		if (PlayerPrefs.HasKey("ongoingRocksDestroyed") == true) {
			runVal23 = PlayerPrefs.GetInt("ongoingRocksDestroyed");
		}
		runVal23 += roundController.roundRocksDestroyed;
		PlayerPrefs.SetInt("ongoingRocksDestroyed", runVal23);
		roundController.ongoingRocksDestroyed = runVal23;
		
		
		
		
		
		
		float saveFloat2 = 0;
		if (PlayerPrefs.HasKey("score_bestRunDistance") == true) {
			saveFloat2 = PlayerPrefs.GetFloat("score_bestRunDistance");
		}
		
		// Captured before this run can replace the record, so distanceOldHighScore holds the best
		// distance as it stood before the run.
		runnerController.distanceOldHighScore = saveFloat2;
		
		if(Mathf.Floor(runnerController.distanceTravelled) > saveFloat2) {
			PlayerPrefs.SetFloat("score_bestRunDistance", Mathf.Floor(runnerController.distanceTravelled));
		}
		// The last run distance is saved every round, floored, whether or not it set a record.
		PlayerPrefs.SetFloat("score_lastRunDistance", Mathf.Floor(runnerController.distanceTravelled));
		
		
		
		float saveFloat3 = 0;
		if (PlayerPrefs.HasKey("ongoingRunDistance") == true) {
			saveFloat3 = PlayerPrefs.GetFloat("ongoingRunDistance");
		}
		// Example: 100 saved plus 25.7 travelled gives 125.7, floored to 125 before saving.
		saveFloat3 += runnerController.distanceTravelled;
		saveFloat3 = Mathf.Floor(saveFloat3);
		PlayerPrefs.SetFloat("ongoingRunDistance", saveFloat3);
		roundController.ongoingRunDistance = saveFloat3;
		
		
		// test case for earned item collected personal record
		int runVal24 = 0;
		if (PlayerPrefs.HasKey("score_bestRunItemsCollected") == true) {
			runVal24 = PlayerPrefs.GetInt("score_bestRunItemsCollected");
		}
		if (roundController.roundItemsCollected > runVal24) {
			PlayerPrefs.SetInt("score_bestRunItemsCollected", roundController.roundItemsCollected);
		}
		
		
		int runVal25 = 0;
		if (PlayerPrefs.HasKey("ongoingRunItemsCollected") == true) {
			runVal25 = PlayerPrefs.GetInt("ongoingRunItemsCollected");
		}
		runVal25 += roundController.roundItemsCollected;
		PlayerPrefs.SetInt("ongoingRunItemsCollected", runVal25);
		roundController.ongoingItemsCollected = runVal25;
		
		
		
		int runVal26 = 0;
		if (PlayerPrefs.HasKey("ongoingMadnessModesSurvived") == true) {
			runVal26 = PlayerPrefs.GetInt("ongoingMadnessModesSurvived");
		}
		runVal26 += roundController.roundMadnessModesSurvived;
		PlayerPrefs.SetInt("ongoingMadnessModesSurvived", runVal26);
		roundController.ongoingMadnessModesSurvived = runVal26;
		
		
		int runVal27 = 0;
		if (PlayerPrefs.HasKey("score_bestRunPlayerJumps") == true) {
			runVal27 = PlayerPrefs.GetInt("score_bestRunPlayerJumps");
		}
		if (roundController.roundPlayerJumps > runVal27) {
			PlayerPrefs.SetInt("score_bestRunPlayerJumps", roundController.roundPlayerJumps);
		}
		
		
		int runVal28 = 0;
		if (PlayerPrefs.HasKey("ongoingPlayerJumps") == true) {
			runVal28 = PlayerPrefs.GetInt("ongoingPlayerJumps");
		}
		runVal28 += roundController.roundPlayerJumps;
		PlayerPrefs.SetInt("ongoingPlayerJumps", runVal28);
		roundController.ongoingPlayerJumps = runVal28;
		
		
		int runVal29 = 0;
		if (PlayerPrefs.HasKey("score_bestRunGoldCollected") == true) {
			runVal29 = PlayerPrefs.GetInt("score_bestRunGoldCollected");
		}
		if (roundController.roundGoldCollected > runVal29) {
			PlayerPrefs.SetInt("score_bestRunGoldCollected", roundController.roundGoldCollected);
		}
		
		
		int runVal30 = 0;
		if (PlayerPrefs.HasKey("ongoingGoldCollected") == true) {
			runVal30 = PlayerPrefs.GetInt("ongoingGoldCollected");
		}
		runVal30 += roundController.roundGoldCollected;
		PlayerPrefs.SetInt("ongoingGoldCollected", runVal30);
		roundController.ongoingGoldCollected = runVal30;
		
		
		int runVal31 = 0;
		if (PlayerPrefs.HasKey("score_bestRunGoldMissed") == true) {
			runVal31 = PlayerPrefs.GetInt("score_bestRunGoldMissed");
		}
		if (roundController.roundGoldMissed > runVal31) {
			PlayerPrefs.SetInt("score_bestRunGoldMissed", roundController.roundGoldMissed);
		}
		
		int runVal32 = 0;
		if (PlayerPrefs.HasKey("ongoingGoldMissed") == true) {
			runVal32 = PlayerPrefs.GetInt("ongoingGoldMissed");
		}
		runVal32 += roundController.roundGoldMissed;
		PlayerPrefs.SetInt("ongoingGoldMissed", runVal32);
		roundController.ongoingGoldMissed = runVal32;
		
		// sync so high scores are properly sythed
		roundController.ongoingCliffDeaths = runVal19;
		roundController.ongoingCactusDeaths = runVal20;
		roundController.ongoingRockTrips = runVal22;
		roundController.ongoingRunDistance = saveFloat3;
		roundController.ongoingItemsCollected = runVal25;
		roundController.ongoingRocksDestroyed = runVal23;
		roundController.ongoingCactusDestroyed = runVal21;
		roundController.ongoingPlayerJumps = runVal28;
		roundController.ongoingGoldCollected = runVal30;
		roundController.ongoingGoldMissed = runVal32;
		
		
		// for the game centre achievement unlocker sync
		GameCenterController.ReportScores();
		GameCenterController.ReportAchievements();
	}
	
	
	
	
	/// <summary>
	/// Reads the same key as getRunDistanceHighScore but does not set distanceOldHighScore.
	/// </summary>
	public static float GetbestRun()
	{
		float retVal = 0;
		if (PlayerPrefs.HasKey("score_bestRunDistance") == true)
		{
			retVal = PlayerPrefs.GetFloat ("score_bestRunDistance");
		}

		return retVal;
	}
	
	/// <summary>
	/// Returns 0 until the first finished round has been saved.
	/// </summary>
	public static float GetLastRun()
	{
		float retVal = 0;
		if (PlayerPrefs.HasKey("score_lastRunDistance") == true)
		{
			retVal = PlayerPrefs.GetFloat ("score_lastRunDistance");
		}
		
		return retVal;
	}
	// other math calcs
	public static float getDeviceAspect()
	{
		float aspect = (float)Screen.width / (float)Screen.height; // the camera ruler
		return aspect;
	}
	
	/// <summary>
	/// Floors to whole thousands: 123456 gives "123K", 250000 gives "250K" and 999 gives "0K".
	/// </summary>
	public static string CapTextReadingToOneHundredK(float val)
	{
		return Mathf.Floor(val/1000).ToString() + "K";
	}
	
	/// <summary>
	/// The four fractional digits give ten-thousandths of a second; saveItemData uses this for
	/// unlock times.
	/// </summary>
	public static string GetTimestamp(DateTime value)
	{
		return value.ToString("yyyyMMddHHmmssffff");
	}
	
	/// <summary>
	/// Whole seconds since the Unix epoch, with the fraction dropped by the int cast;
	/// DateTime.UtcNow keeps the local time offset out of the result.
	/// </summary>
	public static int UnixTimeNow() {
       var timeSpan = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0));
       return (int)timeSpan.TotalSeconds;
    }
	
	/// <summary>
	/// Measures elapsed time with Time.realtimeSinceStartup, which is not scaled by Time.timeScale.
	/// Each loop yields once, then checks whether the requested seconds have passed. It must be run
	/// through StartCoroutine or yielded from another coroutine.
	/// </summary>
	public IEnumerator WaitForRTSeconds(float seconds){
		
		float timeStarted = Time.realtimeSinceStartup;
		while(true){
			yield return new WaitForSeconds(0);
			float dt = Time.realtimeSinceStartup - timeStarted;
			if (dt >= seconds){break;}
		}
	}
	
	
	/// <summary>
	/// Creates a throwaway object with its own AudioSource at Pos, so several sounds can overlap,
	/// with linear rolloff between 10 and 20 units. clipRef must not be null, because its length is
	/// read for the destroy delay.
	/// </summary>
	public void PlayOneShotAtPoint(AudioClip clipRef, Vector3 Pos, float Volume){
		GameObject go = new GameObject("One shot UI audio");
		go.transform.position = Pos;
		AudioSource source = go.AddComponent<AudioSource>();
		source.minDistance=10;
		source.maxDistance=20;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.clip = clipRef;
		source.volume = Volume;
		source.Play();
		// The delay equal to the clip length removes the object once the clip has had time to
		// finish.
		Destroy(go, clipRef.length);
	}
	
}
