/*
 * Defines the item catalogue for a stash or shop screen and the component that draws one item tile
 * in it. Nested enums name the items, their in-run effects, aspect scores, equip groups and unlock
 * conditions. itemData and itemUnlockCondition hold each item's text, base cost, aspects and
 * unlock rule, and the static itemDataList builds one itemData per item from the per-item static
 * fields declared above it. Each itemStashClass instance must have activeItemData assigned before
 * Start runs. performSetup then drives the tile's count, icon, badges, selection and equipped
 * colours from that data, from the active slots on runnerController and from flags held by
 * gameController. The static buyItemStash methods apply a purchase: they equip the item, add to
 * consumable stock, record the new state through gameController, and unlock items that depend on
 * the one bought.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class itemStashClass : MonoBehaviour 
{	
	
	#region itemStashController
	
	/// <summary>
	/// Marked serializable so the itemIcons list can be filled in the Unity inspector. Each entry
	/// pairs an item id with the prefab button used as its icon, and collectItemIcon searches these
	/// pairs by itemType.
	/// </summary>
	[System.Serializable]
	public class PrefabListImageItem
	{
		public itemStashType itemType;
		public UIButton imageIcon;
	}
	
	#endregion

	#region itemTypes

	/// <summary>
	/// Each itemData carries exactly one of these values in itemEffect. Constructors without an
	/// effect parameter leave it at none, since none is 0, the enum default. Several items share a
	/// value: goldByRunDistance is used by both the top hat and the sombrero, increaseJumpHieght by
	/// the locket and the notes, and increasedMadnessRate by the love letters and the old hat.
	/// </summary>
	public enum activeItemEffectTypes
	{
		none=0,									//	Not an Effect
		lifeContinue = 1,						//	Save Evdanor From Death
		lifeContinueConsumable = 2,				//	Save Evdanor From Death
		lifeContinueChance = 3,					//	Save Evdanor From Death
		FiftyPctSmallCactus = 4,				//	50% cacti = minidsert cacti
		skillRechargeSpeedFaster = 5,			//	takes 1/3.2 of recharge time to replenish skill charges
		goldForKillBoulder = 6,					//	When player kills a rock a boulder or a log
		increaseJumpHieght = 7,					//	Extra vertical jump height
		decreasedMadnessRate = 8,				//	Slows Evdanor's climb to madness
		increasedMadnessRate = 9,				//	Evdanor Mad Faster than normal
		startWithMadnessTier = 10,				//	Start Game in madness mode
		startWithMadnessTierTwo = 11,			//	Start Game in madness mode
		startWithMadnessTierFour = 12,			//	Start Game in madness mode
		accellFasterAtStart = 13,				//	Evdanor accelerates faster at the start of the game.
		goldByRunDistance = 14,					//	Evdanor Gold by : every 50 yards ran
		potion2xMadnessReduce = 15,				//	2X Madness decrease from potions
		brains2xMadnessIncrease = 16,			//	2X Madness increase from brains
		bullsKillSelves = 17,					//	Bulls pick up speed, run over falling boulders with no Evdanor influence (Un-Used)
		noRockTripAccelSlower = 18,				//	No acceleration boost gained from a rock trip
		goldForKillAnimals = 19,				//	Gold collected for each aggressive animal Evdanor kills
		vultureInducesMadness = 20,				//	Vultures give Evdanor madness instead os resurrecting
		forcePlatformWidths = 21,				//	Platform lengths force to a wide setting
		bigHeadEvdanor = 22,						//	Evdanor's head is 40% bigger than before
		keepCoyoteSleeping = 23,				//	Man-Eating Coyote is de-activated
		goldForKillCactus = 24,					//	Gold for each cactus destroyed
		noCoinsChestsWorthMore = 25,			//	No gold Coins generated chests are worth more
		startWithMadness = 26,					//	Start the round in Madness Mode
		noMadnessModes = 27,					//	Disable all Madness Mode events
		potionToLife = 28,						//	Collecting a potion allows Evdanor to resurrect
		banditCardPicks = 29,					//	Get an extra card choice when you catch a bandit
		vultureLifeRessurrect = 30,				//	Vultures lure check (Ongoing effect)
		miningPickGold = 31,					//	Destroys Rocks and boulders with gold reward. lotsa swinging required (Ongoing effect).
		strengthenAllHats = 32,					//	Triples the durability of hats! So they hopefully don't fall of as easily.
		catchFirstBanditSooner = 33,			//	First bandit is caught faster
		chargeEffectBombs = 34,					//	Limit charge effect
		chargeEffectBeans = 35,					// 	Limit startt acceleration from harmonica for instance
		moonshineDrunkenMode = 36,				//	Moonshine item disables most hazards
	}

	#endregion

	#region itemAspects
	
	/// <summary>
	/// Seven aspect kinds. Every itemData starts with all seven keys present, so indexing
	/// itemAspects by any of these values never misses. containsAspects leaves waste out of its
	/// total.
	/// </summary>
	public enum itemAspectTypes
	{
		gold,
		madness,
		safety,
		luck,
		flamboyance,
		mayhem,
		waste
	}
	
	#endregion

	#region itemGroups

	/// <summary>
	/// The three non-normal groups each map to one active slot on runnerController. buyItemStash
	/// equips only those three groups, and setItemEquipped picks the tile colour by group.
	/// </summary>
	public enum itemGroup
	{
		normal,
		hat,
		charm,
		parchment
	}

	#endregion

	#region itemType
	
	/// <summary>
	/// The member names double as string keys. Enum.GetName and ToString turn them into the strings
	/// passed to gameController, and buyItemStash parses such strings back with Enum.Parse, so
	/// renaming a member changes the key used for that item. itemDataList holds exactly one entry
	/// for each member except none.
	/// </summary>
	public enum itemStashType
	{
		/// <summary>
		/// Serves as the "no dependency" marker in itemData.itemDependancy and as the default tile
		/// type.
		/// </summary>
		none,
		itemA,
		itemB,
		itemC,
		itemD,
		itemE,
		itemF,
		itemG,
		itemH,
		itemI,
		itemJ,
		itemK,
		itemL,
		itemM,
		itemN,
		itemO,
		itemP,
		itemQ,
		itemR,
		itemS,
		itemT,
		itemU,
		itemV,
		itemW,
		itemX,
		itemY,
		itemZ,
		itemAA,
		itemAB,
		itemAC,
		itemAD,
		itemAE,
		itemAF,
		itemAG,
		itemAH,
		itemAI,
		itemAJ,
		itemAK
	}
	
	#endregion

	#region unlockTypes

	/// <summary>
	/// Every member except none has a case in collectUnlockDescription. none is last, so the
	/// numeric values of the others do not depend on it.
	/// </summary>
	public enum unlockConditionTypes
	{
		itemDependancy,
		cliffDeaths,
		cactusDeaths,
		runRockTrips,
		runDistance,
		runItemsCollected,
		runPlayerJumps,
		totalRockTrips,
		totalRunDistance,
		totalItemsCollected,
		totalRocksDestroyed,
		totalCactusDestroyed,
		totalPlayerJumps,
		tutorialMode,
		totalMadnessModesSurvived,
		totalRunsPerformed,
		runGoldCollected,
		playerLevelReached,
		none
	}

	/// <summary>
	/// Stored on each unlock condition as rewardType. In itemDataList only the "Old Faithful" hat
	/// is built with giftItem. The constructors that take no reward argument pass unlockItem.
	/// </summary>
	public enum unlockRewardTypes
	{
		unlockItem,
		giftItem
	}

	#endregion

	#region itemData
	
	/// <summary>
	/// Bundles one item's unlock rule: the condition kind, its numeric target, the reward kind and
	/// the owning item id. The constructor does not set itemDependancy.
	/// itemData.setItemUnlockCondition copies it in right after construction, and the
	/// itemDependancy case of collectUnlockDescription reads it.
	/// </summary>
	public class itemUnlockCondition
	{
		public unlockConditionTypes conditionType;
		public unlockRewardTypes rewardType;
		public int targetGoal;
		public itemStashType itemDependancy;
		/// <summary>
		/// The itemA default is always overwritten by the only constructor.
		/// </summary>
		public itemStashType type = itemStashType.itemA;
		
		//	Constructor
		public itemUnlockCondition (itemStashType item, unlockConditionTypes unlockType, int targetAmount, unlockRewardTypes reward)
		{
			type = item;
			conditionType = unlockType;
			targetGoal = targetAmount;
			rewardType = reward;
		}
		
		/// <summary>
		/// Builds the player-facing unlock hint from conditionType and targetGoal. Cumulative
		/// conditions also append how many remain, read from roundController's running totals.
		/// Every branch falls through to the shared " to unlock." suffix.
		/// </summary>
		public string collectUnlockDescription() 
		{
			string temporaryText = string.Empty;
			
			switch(conditionType) 
			{
				// For example, a targetGoal of 6 gives "Reach level 6 to unlock.".
				case unlockConditionTypes.playerLevelReached :
					temporaryText = "Reach level " + targetGoal.ToString();
					break;
				case unlockConditionTypes.tutorialMode :
					temporaryText = "Complete Tutorial Mode.";
					break;
				// Names the item this one depends on by looking it up through
				// itemStashController.collectItemData. This relies on itemDependancy having been
				// copied in by setItemUnlockCondition.
				case unlockConditionTypes.itemDependancy :
					itemData temporaryItemData = itemStashController.collectItemData(itemDependancy);
				temporaryText = "Invest in " + temporaryItemData.itemName;
					break;
				// The remaining count is targetGoal minus the live total, computed on each call.
				// With a target of 20 and 5 cactus deaths so far, the text reads "Die by 20 Cacti.
				// Die another 15 more times to unlock.".
				case unlockConditionTypes.cactusDeaths :
					temporaryText = "Die by " + targetGoal.ToString() + " Cacti. Die another " + (targetGoal - roundController.ongoingCactusDeaths) + " more times";
					break;
				case unlockConditionTypes.cliffDeaths :
					temporaryText = "Fall off a cliff " + targetGoal.ToString() + " times. Fall " + (targetGoal - roundController.ongoingCliffDeaths) + " more times";
					break;
				case unlockConditionTypes.runDistance :
					// Single-run conditions state only the target, because there is no running
					// total to subtract.
					temporaryText = "Run " + targetGoal.ToString() + " yards in a single run";
					break;
				case unlockConditionTypes.runItemsCollected :
					temporaryText = "Collect " + targetGoal.ToString() + " items in a single run";
					break;
				case unlockConditionTypes.runRockTrips :
					temporaryText = "Trip on " + targetGoal.ToString() + " rocks in a single run";
					break;
				case unlockConditionTypes.totalItemsCollected :
					temporaryText = "Collect " + targetGoal.ToString() + " items. Collect Another " + (targetGoal - roundController.ongoingItemsCollected) + " items" ;
					break;
				case unlockConditionTypes.totalRockTrips :
					temporaryText = "Trip on " + targetGoal.ToString() + " rocks. Trip on another " + (targetGoal - roundController.ongoingRockTrips) + " rocks";
					break;
				case unlockConditionTypes.totalRunDistance :
					temporaryText = "Run " + targetGoal.ToString() + " yards. Run another " + (targetGoal - roundController.ongoingRunDistance) + " yards";
					break;
				case unlockConditionTypes.runPlayerJumps :
					temporaryText = "Perform " + targetGoal.ToString() + " jumps in a single run";
					break;
				case unlockConditionTypes.totalPlayerJumps :
					temporaryText = "Perform " + targetGoal.ToString() + " jumps. Perform " + (targetGoal - roundController.ongoingPlayerJumps) + " more jumps";
					break;
				case unlockConditionTypes.totalCactusDestroyed :
					temporaryText = "Destroy " + targetGoal.ToString() + " cacti. Destroy " + (targetGoal - roundController.ongoingCactusDestroyed) + " more cacti";
					break;
				case unlockConditionTypes.totalRocksDestroyed :
					temporaryText = "Destroy " + targetGoal.ToString() + " rocks. Deestroy " + (targetGoal - roundController.ongoingRocksDestroyed) + " more rocks";
					break;
				case unlockConditionTypes.totalMadnessModesSurvived :
					// The remaining number has no noun after it. A target of 5 with 2 survived
					// gives "Survive 5 madness modes. Survive another 3 to unlock.".
					temporaryText = "Survive " + targetGoal.ToString() + " madness modes. Survive another " + (targetGoal - roundController.ongoingMadnessModesSurvived) + "";
					break;
				case unlockConditionTypes.runGoldCollected :
					temporaryText = "Collect " + targetGoal.ToString() + " gold in a single run";
					break;
				case unlockConditionTypes.totalRunsPerformed :
					temporaryText = "Run " + targetGoal.ToString() + " runs. Complete another " + (targetGoal - roundController.ongoingRunCount) + " runs";
					break;
			}
				
			// The suffix is appended on every path. For unlockConditionTypes.none, which has no
			// case, the method returns just " to unlock." with its leading space.
			return temporaryText + " to unlock."; 
		}
	}
	
	/// <summary>
	/// Describes one catalogue item. Every constructor runs the same sequence: build a fresh
	/// seven-key aspect table, copy the given fields, create the unlock condition, then merge in
	/// the given aspects. The overloads differ only in which of effect, phrase, reward type and
	/// consumable flag they accept. Fields not passed keep their defaults.
	/// </summary>
	public class itemData
	{
		/// <summary>
		/// Holds the undiscounted base price. The goldCost getter applies the current perk discount
		/// on every read, so this value is never changed by a discount.
		/// </summary>
		private int m_goldCost = 10;
		
		public string itemName = string.Empty;
		public string itemDescription = string.Empty;
		public string itemEffectDescription = string.Empty;
		public string inGameEffectPhrase = string.Empty;
		public bool isConsumable;
		/// <summary>
		/// The stock count of a consumable item. It starts at 0, buyItemStash raises it, and
		/// performSetup shows it on the tile.
		/// </summary>
		public int amount;
		public itemStashType type = itemStashType.itemA;
		public itemGroup groupType;
		public activeItemEffectTypes itemEffect;
		public string timeStamp = "0";
		public string recentPurchase = "false";
		public int goldSort;
		public itemUnlockCondition itemCondition;
		public itemStashType itemDependancy;	
		/// <summary>
		/// Holds one weight per aspect kind. It is filled with defaults in the constructor before
		/// the caller's values are merged over them.
		/// </summary>
		public Dictionary<itemAspectTypes, float> itemAspects;
		
		//	Constructors
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount)
		{
			// Each constructor builds its own dictionary, so items never share an aspect table.
			// The static per-item tables are only read from by assignItemAspects. Waste defaults
			// to 10 for every item unless the given aspects override it.
			itemAspects = new Dictionary<itemAspectTypes, float>(7){
                {itemAspectTypes.gold, 0f},
                {itemAspectTypes.madness, 0f},
                {itemAspectTypes.safety, 0f},
                {itemAspectTypes.luck, 0f},
                {itemAspectTypes.flamboyance, 0f},
                {itemAspectTypes.mayhem, 0f},
                {itemAspectTypes.waste, 10f}	//	Generates more waste by default
            };
			
			itemName = name;
			// description must have at least two entries: index 0 is the flavour text and index 1
			// the effect text. A shorter array throws IndexOutOfRangeException here.
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			// Assigning through the property runs its setter, so the base price is stored
			// undiscounted in m_goldCost.
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			// itemDependancy must be assigned before setItemUnlockCondition, because that method
			// copies it into the condition. In the other order the condition would keep the enum
			// default, none.
			itemDependancy = dependancies;
			setItemUnlockCondition(unlockType, unlockAmount, unlockRewardTypes.unlockItem);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		/// <summary>
		/// Same as the first constructor, plus the in-run effect.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, activeItemEffectTypes effectType)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7){
				{itemAspectTypes.gold, 0f},
				{itemAspectTypes.madness, 0f},
				{itemAspectTypes.safety, 0f},
				{itemAspectTypes.luck, 0f},
				{itemAspectTypes.flamboyance, 0f},
				{itemAspectTypes.mayhem, 0f},
				{itemAspectTypes.waste, 10f}	//	Generates more waste by default
			};
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemDependancy = dependancies;
			itemEffect = effectType;
			setItemUnlockCondition(unlockType, unlockAmount, unlockRewardTypes.unlockItem);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		/// <summary>
		/// Adds the text shown in a run when the effect triggers. utilityCheckDataSafety later
		/// upper-cases that text for every catalogue item.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, activeItemEffectTypes effectType, string itemPhrase)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7) {
				{itemAspectTypes.gold, 0f},
				{itemAspectTypes.madness, 0f},
				{itemAspectTypes.safety, 0f},
				{itemAspectTypes.luck, 0f},
				{itemAspectTypes.flamboyance, 0f},
				{itemAspectTypes.mayhem, 0f},
				{itemAspectTypes.waste, 10f}	//	Generates more waste by default
			};
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemDependancy = dependancies;
			itemEffect = effectType;
			inGameEffectPhrase = itemPhrase;
			setItemUnlockCondition(unlockType, unlockAmount, unlockRewardTypes.unlockItem);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		/// <summary>
		/// Adds the consumable flag. A consumable's amount is shown on its tile and grows with each
		/// buyItemStash call.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, activeItemEffectTypes effectType, bool consumable)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7) {
				{itemAspectTypes.gold, 0f},
				{itemAspectTypes.madness, 0f},
				{itemAspectTypes.safety, 0f},
				{itemAspectTypes.luck, 0f},
				{itemAspectTypes.flamboyance, 0f},
				{itemAspectTypes.mayhem, 0f},
				{itemAspectTypes.waste, 10f}	//	Generates more waste by default
			};
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemDependancy = dependancies;
			itemEffect = effectType;
			isConsumable = consumable;
			setItemUnlockCondition(unlockType, unlockAmount, unlockRewardTypes.unlockItem);
			assignItemAspects(aspects);
		}
		
		/// <summary>
		/// Takes an explicit reward type but no effect, so itemEffect stays at none.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, unlockRewardTypes rewardType)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7) {
                {itemAspectTypes.gold, 0f},
                {itemAspectTypes.madness, 0f},
                {itemAspectTypes.safety, 0f},
                {itemAspectTypes.luck, 0f},
                {itemAspectTypes.flamboyance, 0f},
                {itemAspectTypes.mayhem, 0f},
                {itemAspectTypes.waste, 10f}
            };
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemDependancy = dependancies;
			setItemUnlockCondition(unlockType, unlockAmount, rewardType);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		/// <summary>
		/// Explicit reward type plus an effect. The phrase stays empty and the item is not
		/// consumable.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, unlockRewardTypes rewardType, activeItemEffectTypes effectType)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7) {
                {itemAspectTypes.gold, 0f},
                {itemAspectTypes.madness, 0f},
                {itemAspectTypes.safety, 0f},
                {itemAspectTypes.luck, 0f},
                {itemAspectTypes.flamboyance, 0f},
                {itemAspectTypes.mayhem, 0f},
                {itemAspectTypes.waste, 10f}	//	Generates more waste by default
            };
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemEffect = effectType;
			itemDependancy = dependancies;
			setItemUnlockCondition(unlockType, unlockAmount, rewardType);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		/// <summary>
		/// The fullest overload, setting every optional field at once.
		/// </summary>
		public itemData(string name, string[] description, int cost, Dictionary<itemAspectTypes, float> aspects, itemStashType typeVal, itemGroup groupTyp, itemStashType dependancies, unlockConditionTypes unlockType, int unlockAmount, unlockRewardTypes rewardType, activeItemEffectTypes effectType, string itemPhrase, bool consumable)
		{
			itemAspects = new Dictionary<itemAspectTypes, float>(7) {
                {itemAspectTypes.gold, 0f},
                {itemAspectTypes.madness, 0f},
                {itemAspectTypes.safety, 0f},
                {itemAspectTypes.luck, 0f},
                {itemAspectTypes.flamboyance, 0f},
                {itemAspectTypes.mayhem, 0f},
                {itemAspectTypes.waste, 10f}	//	Generates more waste by default
            };
			
			itemName = name;
			itemDescription = description[ 0 ];
			itemEffectDescription = description[ 1 ];
			inGameEffectPhrase = itemPhrase;
			goldCost = cost;
			type = typeVal;
			groupType = groupTyp;
			itemEffect = effectType;
			itemDependancy = dependancies;
			isConsumable = consumable;
			setItemUnlockCondition(unlockType, unlockAmount, rewardType);
			assignItemAspects(aspects);	//	Do this last so all other properties for item are assigned
		}
		
		//	methods
		public int goldCost {
			// Recomputed on every read from the perk discount rate and rounded to a whole number.
			// A base of 1000 with a rate of 0.8 reads as 800.
			get {
				float discountRate = perkController.getPerkMerchantDiscountRate();
				return Mathf.RoundToInt(m_goldCost * discountRate);	
			}
			// Stores the raw price. Reading goldCost back afterwards returns the discounted value,
			// not the number that was written.
			set {
				m_goldCost = value;
			}
		}
		
		//	methods
		public void setItemUnlockCondition(unlockConditionTypes unlockType, int targetAmount, unlockRewardTypes rewardType)
		{
			// Creates a new condition on each call, replacing any earlier one. The condition is
			// tagged with this item's current type.
			itemCondition = new itemUnlockCondition(type, unlockType, targetAmount, rewardType);
			// The constructor does not take the dependency, so it is copied in here. Later changes
			// to itemData.itemDependancy do not reach the condition unless this method is called
			// again.
			itemCondition.itemDependancy = itemDependancy;
		}
		
		//	methods
		public void assignItemAspects(Dictionary<itemAspectTypes, float> aspects)
		{
			// Merges the caller's values over the defaults key by key. Aspects the caller leaves
			// out keep their defaults, so an empty table leaves every aspect at 0 and waste at 10.
			// A null table throws on the Count read.
			if(aspects.Count > 0)
			{			
				foreach(KeyValuePair<itemAspectTypes, float> thisItem in aspects){
					itemAspects[ thisItem.Key ] = thisItem.Value;
				}
			}
		}
		
		/// <summary>
		/// Returns true if any aspect other than waste is non-zero. Absolute values are summed, so
		/// a negative weight cannot cancel a positive one. For example, safety 4 and luck -2 total
		/// 6, which gives true. An item built from an empty table totals 0, which gives false.
		/// </summary>
		public bool containsAspects()
		{
			float countTotal = 0f;
			
			foreach(KeyValuePair<itemAspectTypes, float> thisItem in itemAspects){
				if(thisItem.Key != itemAspectTypes.waste)	//	Ignore waste for marketplace sorting
				countTotal += Mathf.Abs(thisItem.Value);
			}
			
			if(Mathf.Abs(countTotal) > 0f)
			return true;
			
			return false;
		}
		
		/// <summary>
		/// Delegates to the condition object. All constructors set itemCondition, so this is
		/// non-null for items created through them.
		/// </summary>
		public string getUnlockDescription()
		{
            return itemCondition.collectUnlockDescription();
		}
		
		/// <summary>
		/// Returns true only when the item names a dependency and gameController reports that
		/// dependency as purchased. An item with no dependency returns false.
		/// </summary>
		public bool checkAcquiredDependancies()
		{
			bool isValid = true;
			
			if(itemDependancy != itemStashType.none)
			{
				// Converts the enum value to its member name, such as "itemR", which is the form
				// of key gameController takes.
				string dependantStr = Enum.GetName(typeof(itemStashType), itemDependancy);
				if(!gameController.retreiveItemHasBeenPurchased(dependantStr))
				{
					isValid = false;
				}	
			}
			else
			{
				isValid = false;
			}
			
			return isValid;
		}
		
		/// <summary>
		/// Upper-cases the in-run effect phrase of every item in the static catalogue, in place.
		/// Phrases default to an empty string, so ToUpper has a value to work on for any item whose
		/// phrase was never passed.
		/// </summary>
		static public void utilityCheckDataSafety()
		{
			for(int i = 0; i < itemDataList.Count; i++)
			{
				itemData dataItem = itemDataList[i];
				// For example, "SAVED BY THE Governer's Pardon" becomes all capitals. The newline
				// inside the snake oil phrase is kept.
				dataItem.inGameEffectPhrase = dataItem.inGameEffectPhrase.ToUpper();
			}
		}
	}
	
	#endregion
	
	/// <summary>
	/// Set through assignItemController, which also hands the same controller to helperScript.
	/// </summary>
	public itemStashController itemStashCtrl;
	
	//	Buttons
	public UIButton backgroundSqr, backgroundSqrEquip, selectionIndicator, charmGroupIconUnEquipped, hatGroupIconUnEquipped, parchmentGroupIconUnEquipped, newItemIcon, newGiftItemIcon, amountReadingBackground, amountReadingPlus;
	public SpriteText amountReadingTxt;
	public itemButtonEventHelper helperScript;
	
	/// <summary>
	/// Holds the icon prefab for each item type. Entry 0 doubles as the icon used when no entry
	/// matches, so the list must not be empty when collectItemIcon runs.
	/// </summary>
	public List<PrefabListImageItem> itemIcons = new List<PrefabListImageItem>(10);
		
	/// <summary>
	/// Copied onto the pulse animator of the "new" badge when that badge is shown.
	/// </summary>
	public int itemDisplayIndex	=	0;
	
	/// <summary>
	/// The event handler compares this field with the reported group. setItemEquipped instead uses
	/// activeItemData.groupType, so the two should agree for a tile to behave consistently.
	/// </summary>
	public itemGroup itemGroupType = itemGroup.normal;
	/// <summary>
	/// Chooses the icon, names the icon instance, keys the new and gift badges, and is compared
	/// with the active slots and with equip events.
	/// </summary>
	public itemStashType itemType = itemStashType.none;
	
	/// <summary>
	/// Scales every static cost below. The costs are computed once when the class's statics
	/// initialise, so changing this value later does not reprice items already in itemDataList.
	/// </summary>
	public static int goldPerRoundFactor = 100;
	
	/// <summary>
	/// Flavour text, passed to itemData as description[0]. The strings that include
	/// gameController.gangName are concatenated once at static initialisation, so they keep the
	/// gang name as it was at that moment.
	/// </summary>
	static string itemA_Info = "Having learnt from spending time with the " + gameController.gangName + " gang, Evdanor now keeps a spare deck \"up his sleeve\".";
	static string itemB_Info = "Misappropriated letters from the post service, these letters send Evdanor into one of his excitable amorous episodes.";
	static string itemC_Info = "Workplace safety! Robust protection for Evdanor's oversized noggin'. Secure fastenings help prevent this hat from falling off before you need to use it.";
	static string itemD_Info = "Purchased from a honest looking salesman, this elixir will cure any ailment - May have side effects, please read the fine print...";
	static string itemE_Info = "Hearing that the \"steam horse\" will lead him to a fortune, Evdanor has gone and got himself the essential prerequisites - an appropriate hat.";
	static string itemF_Info = "Found riddled with arrows and bullet holes, this cap, with a bit of darning, is now as good as new.";
	static string itemG_Info = "In a bit of political manoeuvring that would startle any acquaintance of this not-so-notorious bandit, Evdanor seems to have pulled off the deal of a lifetime.";
	static string itemH_Info = "A sturdy but wee glass perfect for a drop of mezcal... just the remedy for the prickle of a few cacti needles.";
	static string itemI_Info = "Having never been good with his sense of timing, this shiny new-fangled device has been a life-saver for Evdanor.";
	static string itemJ_Info = "Belonging to Evdanor's grandpa, who was the first of the clan to head out west, this axe seems to have \"improved with age\"... grandpa never hit \"pay-dirt\".";
	static string itemK_Info = "This pint-sized version of the cowboy classic, brings out the more aggressive side of Evdanor... perhaps it's got something to do with his height?";
	static string itemL_Info = "Having always had a flare for the dramatic, Evdanor moonlights as a party organiser for all the \"A-List\" bandit parties...well that's what he thinks anyway.";
	static string itemM_Info = "A lovely 9ct gold necklace that Evdanor purchased to give to his bride when they meet. The anticipation is making him very jumpy.";
	static string itemN_Info = "Removed by an over enthusiastic travelling dentist, staring at this tooth calms Evdanor's sun-addled brain.";
	static string itemO_Info = "When offered to have either the horse or this golden horseshoe, Evdanor chose the shoe, unfortunately it was only gold-plated. Now just thinking about the incident makes Evdanor livid. ";
	static string itemP_Info = "\"Found\" outside the Sheriff's office this shiny trinket is one of Evdanor's favourite things, particularly when he wants to feel a bit authoritative.";
	static string itemQ_Info = "This dented \"mississippi sax\" has become Evdanor's fond friend as he makes his way across the parched waste.";
	static string itemR_Info = "Deciding that he should make his wild west a little more cultured, Evdanor has started taking music lessons. Now he just needs to find someone to listen...";
	static string itemS_Info = "After the incident with the " + gameController.gangName + " gang, Evdanor was found by a local tribe. Delighted by their shelters, Evdanor has got all crafty and made one of his own.";
	static string itemT_Info = "After finding a newspaper clipping advertising \"The wild west need not be the lonely west\", Evdanor has taken affirmative action to improve his amorous situation. He eagerly awaits the arrival of his \"parcel\".";
	static string itemU_Info = "Evdanor has decided to save a few dollars and set up his own 'still. Unfortunately no one has been able to stomach his cactus mezcal (and survive).";
	static string itemV_Info = "A ticket on the \"Steel Horse\" to the big city where opportunity awaits. Hopefully Evdanor won't get distracted by the bright gas lights.";
	static string itemW_Info = "Sold to Evdanor as a \"catchy little tune\", this ridiculous hard-to-perform piece of music sends him into a fit when he tries to play it.";
	static string itemX_Info = "Made from the finest bald eagle plumage, this hat sends all avian creatures into fits of envy.";
	static string itemY_Info = "This mystical (and fragile) creation of beads and threads is able to capture the spirit of aerial creatures.";
	static string itemZ_Info = "One of the dastardly " + gameController.gangName + " Gang members says he's kidnapped Evdanor's love, sending Evdanor over the edge. Fortunately they are lying.";
	static string itemAA_Info = "In the big city Evdanor has found a craftsman to make a pair of spectacles to suit his \"unique\" eyes.";
	static string itemAB_Info = "A retired Prospector sold Evdanor this map of all his digs, assuring Evdanor that he just needs to scratch the surface to hit \"pay-dirt\".";
	static string itemAC_Info = "Stolen from a chinese emperor, this hat mystically magnifies the benefits of calming herbal remedies.";
	static string itemAD_Info = "Embellished with ancient Aztec runes, this humble (but sizable) protector from the sol caliente has other surprising powers.";
	static string itemAE_Info = "Thrown out by one of the founding fathers for being infested with lice, it is now a prized possession of Evdanor's.";
	static string itemAF_Info = "Actually only the result of a mix-up at the sheriff's office, this poster extorts the notorious ways of Evdanor - much to his delight.";
	static string itemAG_Info = "The hat that Evdanor has been trudging around in the desert with for years. The loose fit makes this hat fall off easily.";
	static string itemAH_Info = "Old scientific notes from the physicist Sir Isaac Newton. Gives Evdanor the insight on how things fall.";
	static string itemAI_Info = "A discarded boot belonging to a bandit from the " + gameController.gangName + " gang.";
	static string itemAJ_Info = "Evdanor has stumbled across some discarded dynamite, just what he needs to take on any dangers lurking within the canyon.";
	static string itemAK_Info = "Essential rations for any would-be adventurer, just watch out for any nasty side effects.";

	/// <summary>
	/// Effect text, passed to itemData as description[1], where it becomes itemEffectDescription.
	/// </summary>
	static string itemA_Effect = "Get an additional card choice when you catch a bandit.";
	static string itemB_Effect = "Madness accumulation rate is increased by 50%.";
	static string itemC_Effect = "Resurrects Evdanor if he dies.";
	static string itemD_Effect = "Resurrects Evdanor if he dies, but the respite from death only lasts 20 seconds unless he gets to a Potion item in time.";
	static string itemE_Effect = "Collect 10 gold for every 50 yards ran";
	static string itemF_Effect = "Make all platforms much longer, making for an easier run.";
	static string itemG_Effect = "Resurrects Evdanor if he dies.";
	static string itemH_Effect = "50% cacti transform to harmless mini-cacti.";
	static string itemI_Effect = "Skill recharge rate is doubled.";
	static string itemJ_Effect = "Destroys all rocks and boulders, giving a gold reward.";
	static string itemK_Effect = "Get 50 gold for each animal Evdanor knocks out.";
	static string itemL_Effect = "Get 10 gold for every cacti Evdanor destroys.";
	static string itemM_Effect = "Increase the maximum jump height.";
	static string itemN_Effect = "Disables Madness Mode but activates a random skill at the start.";
	static string itemO_Effect = "Increase the starting Madness Rank by 2.";
	static string itemP_Effect = "Boost Evdanor's running speed dramatically, and if he catches a bandit he gets a non-cumulative resurrect.";
	static string itemQ_Effect = "Triples the durablity of hats, so they don't fall off as easily.";
	static string itemR_Effect = "Unlocks Harmonica and Sheet music.";
	static string itemS_Effect = "Unlocks Head Dress and Ugly Eagle's IOU.";
	static string itemT_Effect = "Unlocks Ransom Note and Locket.";
	static string itemU_Effect = "Grants immunity to hazards for a limited time, but badly affects visibility. Limited Charge Effect.";
	static string itemV_Effect = "Unlocks Fob Watch, Custom Spectacles and Governor's Pardon.";
	static string itemW_Effect = "Increase the starting Madness Rank by 4.";
	static string itemX_Effect = "Disable the vultures effect, instead sending Evdanor into madness mode.";
	static string itemY_Effect = "Knocking out a vulture allows Evdanor to resurrect for the next 30 seconds.";
	static string itemZ_Effect = "Immediately enter madness mode at the start of the game.";
	static string itemAA_Effect = "Gives control over Evdanor's running speed.";
	static string itemAB_Effect = "No coins, but chests are worth five times.";
	static string itemAC_Effect = "Collecting a potion allows Evdanor to resurrect for the next 10 seconds. Effect disabled by Brain items.";
	static string itemAD_Effect = "Tap and Hold after jumping to float";
	static string itemAE_Effect = "Doubles the madness accumulation of Brain items and increases XP gained from Madness Mode.";
	static string itemAF_Effect = "Give Evdanor a giant head, and tap his head to generate gold.";
	static string itemAG_Effect = "Dramatically increase madness accumulation rate.";
	static string itemAH_Effect = "Increase the maximum jump height.";
	static string itemAI_Effect = "Allows Evdanor to catch the first bandit sooner.";
	static string itemAJ_Effect = "Allows Evdanor to throw a limited amount of dynamite sticks, without the need for the dynamite skill.";
	static string itemAK_Effect = "Gives Evdanor a vertical boost. Limited Charge Effect.";

	/// <summary>
	/// C# runs static initialisers in text order. These fields must therefore stay below
	/// goldPerRoundFactor and above itemDataList, or they would read zero values. Fractional
	/// multipliers are rounded: 1.5 × 100 gives 150, 0.9 × 100 gives 90, and 3 × 10 × 100 gives
	/// 3000.
	/// </summary>
	static int itemA_cost = (5 * goldPerRoundFactor);
	static int itemB_cost = (Mathf.RoundToInt(1.5f * goldPerRoundFactor));
	static int itemC_cost = (3 * 10 * goldPerRoundFactor);
	static int itemD_cost = (1 * 10 * goldPerRoundFactor);
	static int itemE_cost = (Mathf.RoundToInt(8 * goldPerRoundFactor));
	static int itemF_cost = (4 * goldPerRoundFactor);
	static int itemG_cost = (5 * goldPerRoundFactor);
	static int itemH_cost = (Mathf.RoundToInt(2.5f * goldPerRoundFactor));
	static int itemI_cost = (2 * 10 * goldPerRoundFactor);
	static int itemJ_cost = (15 * goldPerRoundFactor);
	static int itemK_cost = (15 * goldPerRoundFactor);
	static int itemL_cost = (Mathf.RoundToInt(1.5f * goldPerRoundFactor));
	static int itemM_cost = (2 * 10 * goldPerRoundFactor);
	static int itemN_cost = (5 * goldPerRoundFactor);
	static int itemO_cost = (4 * goldPerRoundFactor);
	static int itemP_cost = (10 * goldPerRoundFactor);
	static int itemQ_cost = (2 * 10 * goldPerRoundFactor);
	static int itemR_cost = (1 * 10 * goldPerRoundFactor);
	static int itemS_cost = (1 * 10 * goldPerRoundFactor);
	static int itemT_cost = (1 * 10 * goldPerRoundFactor);
	static int itemU_cost = (Mathf.RoundToInt(2.75f * goldPerRoundFactor));
	static int itemV_cost = (25 * goldPerRoundFactor);
	static int itemW_cost = (Mathf.RoundToInt(2.5f * goldPerRoundFactor));
	static int itemX_cost = (2 * 10 * goldPerRoundFactor);
	static int itemY_cost = (Mathf.RoundToInt(.9f * goldPerRoundFactor));
	static int itemZ_cost = (Mathf.RoundToInt(.5f * goldPerRoundFactor));
	static int itemAA_cost = (5 * goldPerRoundFactor);
	static int itemAB_cost = (Mathf.RoundToInt(2f * goldPerRoundFactor));
	static int itemAC_cost = (25 * goldPerRoundFactor);
	static int itemAD_cost = (25 * goldPerRoundFactor);
	static int itemAE_cost = (2 * 10 * goldPerRoundFactor);
	static int itemAF_cost = (Mathf.RoundToInt(.6f * goldPerRoundFactor));
	static int itemAG_cost = (Mathf.RoundToInt(1.5f * goldPerRoundFactor));
	static int itemAH_cost = (Mathf.RoundToInt(2f * goldPerRoundFactor));
	static int itemAI_cost = (Mathf.RoundToInt(1.5f * goldPerRoundFactor));
	static int itemAJ_cost = (Mathf.RoundToInt(1f * goldPerRoundFactor));
	static int itemAK_cost = (Mathf.RoundToInt(1.5f * goldPerRoundFactor));
	
	//	Conditions
	static unlockConditionTypes itemA_unlock = unlockConditionTypes.playerLevelReached;
	/// <summary>
	/// Each condition pairs with the unlockVal of the same letter and becomes the item's
	/// itemUnlockCondition. The itemDependancy entries are matched by a non-none dependency in the
	/// itemDataList line for that item.
	/// </summary>
	static unlockConditionTypes itemB_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemC_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemD_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemE_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemF_unlock = unlockConditionTypes.none;
	static unlockConditionTypes itemG_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemH_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemI_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemJ_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemK_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemL_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemM_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemN_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemO_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemP_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemQ_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemR_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemS_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemT_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemU_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemV_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemW_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemX_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemY_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemZ_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemAA_unlock = unlockConditionTypes.itemDependancy;
	static unlockConditionTypes itemAB_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemAC_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemAD_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemAE_unlock = unlockConditionTypes.playerLevelReached;
	static unlockConditionTypes itemAF_unlock = unlockConditionTypes.none;
	static unlockConditionTypes itemAG_unlock = unlockConditionTypes.tutorialMode;
	static unlockConditionTypes itemAH_unlock = unlockConditionTypes.tutorialMode;
	static unlockConditionTypes itemAI_unlock = unlockConditionTypes.tutorialMode;
	static unlockConditionTypes itemAJ_unlock = unlockConditionTypes.none;
	static unlockConditionTypes itemAK_unlock = unlockConditionTypes.none;

	/// <summary>
	/// Becomes targetGoal. For playerLevelReached it is the level shown in the hint, so 6 reads
	/// "Reach level 6". Items unlocked by none, itemDependancy or tutorialMode use 0 because their
	/// hint never shows the number.
	/// </summary>
	static int itemA_unlockVal = 6;
	static int itemB_unlockVal = 2;
	static int itemC_unlockVal = 18;
	static int itemD_unlockVal = 8;
	static int itemE_unlockVal = 2;
	static int itemF_unlockVal = 0;
	static int itemG_unlockVal = 0;
	static int itemH_unlockVal = 3;
	static int itemI_unlockVal = 0;
	static int itemJ_unlockVal = 9;
	static int itemK_unlockVal = 4;
	static int itemL_unlockVal = 6;
	static int itemM_unlockVal = 0;
	static int itemN_unlockVal = 7;
	static int itemO_unlockVal = 2;
	static int itemP_unlockVal = 5;
	static int itemQ_unlockVal = 0;
	static int itemR_unlockVal = 11;
	static int itemS_unlockVal = 10;
	static int itemT_unlockVal = 8;
	static int itemU_unlockVal = 4;
	static int itemV_unlockVal = 13;
	static int itemW_unlockVal = 0;
	static int itemX_unlockVal = 0;
	static int itemY_unlockVal = 0;
	static int itemZ_unlockVal = 0;
    static int itemAA_unlockVal = 0;
    static int itemAB_unlockVal = 1;
    static int itemAC_unlockVal = 15;
    static int itemAD_unlockVal = 7;
    static int itemAE_unlockVal = 12;
    static int itemAF_unlockVal = 0;
	static int itemAG_unlockVal = 0;
	static int itemAH_unlockVal = 0;
	static int itemAI_unlockVal = 0;
	static int itemAJ_unlockVal = 0;
	static int itemAK_unlockVal = 0;

	//	Aspects
	static Dictionary<itemAspectTypes, float> itemA_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 1f},
		{itemAspectTypes.luck, 2f}
	};
	
	/// <summary>
	/// Each table lists only the aspects that differ from the defaults. The capacity of 7 matches
	/// the number of aspect kinds. Negative weights are allowed and count by magnitude in
	/// containsAspects.
	/// </summary>
	static Dictionary<itemAspectTypes, float> itemB_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemC_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 4f},
		{itemAspectTypes.luck, 4f}
	};
	
	static Dictionary<itemAspectTypes, float> itemD_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 2f},
		{itemAspectTypes.luck, 2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemE_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemF_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 1f},
		{itemAspectTypes.luck, 1f}
	};
	
	static Dictionary<itemAspectTypes, float> itemG_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 4f},
		{itemAspectTypes.luck, 4f}
	};

	static Dictionary<itemAspectTypes, float> itemH_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 1f},
		{itemAspectTypes.luck, 1f}
	};
	
	static Dictionary<itemAspectTypes, float> itemI_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 3f},
		{itemAspectTypes.luck, 3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemJ_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 2f},
		{itemAspectTypes.safety, 3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemK_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 2f},
		{itemAspectTypes.luck, 1f}
	};

	static Dictionary<itemAspectTypes, float> itemL_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemM_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 4f},
		{itemAspectTypes.luck, -2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemN_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, -8f},
		{itemAspectTypes.luck, 2f}
	};

	static Dictionary<itemAspectTypes, float> itemO_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 2f},
		{itemAspectTypes.luck, -1f}
	};
	
	static Dictionary<itemAspectTypes, float> itemP_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 1f},
		{itemAspectTypes.luck, 1f}
	};
	
	static Dictionary<itemAspectTypes, float> itemQ_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 2f},
		{itemAspectTypes.luck, 2f}
	};

	/// <summary>
	/// Empty tables leave every aspect at its default, so containsAspects returns false for the
	/// items built from them.
	/// </summary>
	static Dictionary<itemAspectTypes, float> itemR_Aspects = new Dictionary<itemAspectTypes, float>(7);

	static Dictionary<itemAspectTypes, float> itemS_Aspects = new Dictionary<itemAspectTypes, float>(7);

	static Dictionary<itemAspectTypes, float> itemT_Aspects = new Dictionary<itemAspectTypes, float>(7);

	static Dictionary<itemAspectTypes, float> itemU_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 2f},
		{itemAspectTypes.luck, -2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemV_Aspects = new Dictionary<itemAspectTypes, float>(7);
	
	static Dictionary<itemAspectTypes, float> itemW_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 3f},
		{itemAspectTypes.luck, 1f}
	};
	
	static Dictionary<itemAspectTypes, float> itemX_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 1f},
		{itemAspectTypes.safety, 2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemY_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 5f},
		{itemAspectTypes.luck, -3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemZ_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemAA_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 3f},
		{itemAspectTypes.luck, -1f}
	};

	static Dictionary<itemAspectTypes, float> itemAB_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 3f}
	};
	
	static Dictionary<itemAspectTypes, float> itemAC_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 5f},
		{itemAspectTypes.luck, -2f}
	};

	static Dictionary<itemAspectTypes, float> itemAD_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 1f},
		{itemAspectTypes.luck, 2f}
	};
	
	static Dictionary<itemAspectTypes, float> itemAE_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 5f}
	};

	static Dictionary<itemAspectTypes, float> itemAF_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, -3f},
		{itemAspectTypes.gold, 3f}
	};

	static Dictionary<itemAspectTypes, float> itemAG_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.madness, 1f}
	};

	/// <summary>
	/// This is the only table that sets waste, replacing the default of 10 with 2.
	/// </summary>
	static Dictionary<itemAspectTypes, float> itemAH_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 4f},
		{itemAspectTypes.luck, -2f},
		{itemAspectTypes.waste, 2f}
	};

	static Dictionary<itemAspectTypes, float> itemAI_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.gold, 1f}
	};

	static Dictionary<itemAspectTypes, float> itemAJ_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 2f},
		{itemAspectTypes.luck, -1f}
	};
	
	/// <summary>
	/// This must stay above itemDataList, which reads every per-item table while it is being
	/// initialised.
	/// </summary>
	static Dictionary<itemAspectTypes, float> itemAK_Aspects = new Dictionary<itemAspectTypes, float>(7) {
		{itemAspectTypes.safety, 3f},
		{itemAspectTypes.luck, -2f}
	};

	//	Item Data organization
	public static List<itemData> itemDataList = new List<itemData>(50){
		new itemData("Music Lessons", new string[]{itemR_Info, itemR_Effect}, itemR_cost, itemR_Aspects, itemStashType.itemR, itemGroup.normal, itemStashType.none, itemR_unlock, itemR_unlockVal, unlockRewardTypes.unlockItem),
		new itemData("Harmonica", new string[]{itemQ_Info, itemQ_Effect}, itemQ_cost, itemQ_Aspects, itemStashType.itemQ, itemGroup.charm, itemStashType.itemR, itemQ_unlock, itemQ_unlockVal, activeItemEffectTypes.strengthenAllHats),
		new itemData("Sheet Music", new string[]{itemW_Info, itemW_Effect}, itemW_cost, itemW_Aspects, itemStashType.itemW, itemGroup.parchment, itemStashType.itemR, itemW_unlock, itemW_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.startWithMadnessTierFour, string.Empty, true),
		new itemData("Tipi", new string[]{itemS_Info, itemS_Effect}, itemS_cost, itemS_Aspects, itemStashType.itemS, itemGroup.normal, itemStashType.none, itemS_unlock, itemS_unlockVal),
		new itemData("Indian Head Dress", new string[]{itemX_Info, itemX_Effect}, itemX_cost, itemX_Aspects, itemStashType.itemX, itemGroup.hat, itemStashType.itemS, itemX_unlock, itemX_unlockVal, activeItemEffectTypes.vultureInducesMadness),
		new itemData("Ugly Eagle's IOU", new string[]{itemY_Info, itemY_Effect}, itemY_cost, itemY_Aspects, itemStashType.itemY, itemGroup.parchment, itemStashType.itemS, itemY_unlock, itemY_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.vultureLifeRessurrect, "SAVED BY UGLY EAGLE, LUCKY!", true),
		new itemData("Mail Order Bride", new string[]{itemT_Info, itemT_Effect}, itemT_cost, itemT_Aspects, itemStashType.itemT, itemGroup.normal, itemStashType.none, itemT_unlock, itemT_unlockVal),
		new itemData("Stolen Love Letters", new string[]{itemB_Info, itemB_Effect}, itemB_cost, itemB_Aspects, itemStashType.itemB, itemGroup.parchment, itemStashType.none, itemB_unlock, itemB_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.increasedMadnessRate, string.Empty, true),
		new itemData("Ransom Note", new string[]{itemZ_Info, itemZ_Effect}, itemZ_cost, itemZ_Aspects, itemStashType.itemZ, itemGroup.parchment, itemStashType.itemT, itemZ_unlock, itemZ_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.startWithMadness, string.Empty, true),
		new itemData("Locket", new string[]{itemM_Info, itemM_Effect}, itemM_cost, itemM_Aspects, itemStashType.itemM, itemGroup.charm, itemStashType.itemT, itemM_unlock, itemM_unlockVal, activeItemEffectTypes.increaseJumpHieght),
		new itemData("Flagon of Moonshine", new string[]{itemU_Info, itemU_Effect}, itemU_cost, itemU_Aspects, itemStashType.itemU, itemGroup.charm, itemStashType.none, itemU_unlock, itemU_unlockVal,  activeItemEffectTypes.moonshineDrunkenMode),
		new itemData("Fiesta Checklist", new string[]{itemL_Info, itemL_Effect}, itemL_cost, itemL_Aspects, itemStashType.itemL, itemGroup.parchment, itemStashType.none, itemL_unlock, itemL_unlockVal, activeItemEffectTypes.goldForKillCactus, true),
		new itemData("Shot Glass", new string[]{itemH_Info, itemH_Effect}, itemH_cost, itemH_Aspects, itemStashType.itemH, itemGroup.charm, itemStashType.none, itemH_unlock, itemH_unlockVal, activeItemEffectTypes.FiftyPctSmallCactus),
		new itemData("Train Ticket",new string[]{itemV_Info, itemV_Effect}, itemV_cost, itemV_Aspects, itemStashType.itemV, itemGroup.normal, itemStashType.none, itemV_unlock, itemV_unlockVal),
		new itemData("Fob Watch", new string[]{itemI_Info, itemI_Effect}, itemI_cost, itemI_Aspects, itemStashType.itemI, itemGroup.charm, itemStashType.itemV, itemI_unlock, itemI_unlockVal, activeItemEffectTypes.skillRechargeSpeedFaster),
		new itemData("Custom Spectacles", new string[]{itemAA_Info, itemAA_Effect}, itemAA_cost, itemAA_Aspects, itemStashType.itemAA, itemGroup.hat, itemStashType.itemV, itemAA_unlock, itemAA_unlockVal, activeItemEffectTypes.noRockTripAccelSlower),
		new itemData("Governor's Pardon", new string[]{itemG_Info, itemG_Effect}, itemG_cost, itemG_Aspects, itemStashType.itemG, itemGroup.parchment, itemStashType.itemV, itemG_unlock, itemG_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.lifeContinueConsumable, "SAVED BY THE Governer's Pardon", true),
		new itemData("Prospector's Map", new string[]{itemAB_Info, itemAB_Effect}, itemAB_cost, itemAB_Aspects, itemStashType.itemAB, itemGroup.parchment, itemStashType.none, itemAB_unlock, itemAB_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.noCoinsChestsWorthMore, string.Empty, true),
		new itemData("Snake Oil", new string[]{itemD_Info, itemD_Effect}, itemD_cost, itemD_Aspects, itemStashType.itemD, itemGroup.charm, itemStashType.none, itemD_unlock, itemD_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.lifeContinueChance, "Evdanor drank the\nSnake Oil to survive", false),
		new itemData("The \"Old Faithful\"", new string[]{itemAG_Info, itemAG_Effect}, itemAG_cost, itemAG_Aspects, itemStashType.itemAG, itemGroup.hat, itemStashType.none, itemAG_unlock, itemAG_unlockVal, unlockRewardTypes.giftItem, activeItemEffectTypes.increasedMadnessRate),
		new itemData("Deck of Cards", new string[]{itemA_Info, itemA_Effect}, itemA_cost, itemA_Aspects, itemStashType.itemA, itemGroup.charm, itemStashType.none, itemA_unlock, itemA_unlockVal, activeItemEffectTypes.banditCardPicks),
		new itemData("Safety Helmet", new string[]{itemC_Info, itemC_Effect}, itemC_cost, itemC_Aspects, itemStashType.itemC, itemGroup.hat, itemStashType.none, itemC_unlock, itemC_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.lifeContinue, "SAVED BY SAFETY HAT", false),
		new itemData("Railway Tycoon Top Hat", new string[]{itemE_Info, itemE_Effect}, itemE_cost, itemE_Aspects, itemStashType.itemE, itemGroup.hat, itemStashType.none, itemE_unlock, itemE_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.goldByRunDistance),
		new itemData("Blue Belly Cap", new string[]{itemF_Info, itemF_Effect}, itemF_cost, itemF_Aspects, itemStashType.itemF, itemGroup.hat, itemStashType.none, itemF_unlock, itemF_unlockVal, activeItemEffectTypes.forcePlatformWidths),
		new itemData("Grandpa's Mining Pick", new string[]{itemJ_Info, itemJ_Effect}, itemJ_cost, itemJ_Aspects, itemStashType.itemJ, itemGroup.charm, itemStashType.none, itemJ_unlock, itemJ_unlockVal, activeItemEffectTypes.miningPickGold),
		new itemData("One-gallon Hat", new string[]{itemK_Info, itemK_Effect}, itemK_cost, itemK_Aspects, itemStashType.itemK, itemGroup.hat, itemStashType.none, itemK_unlock, itemK_unlockVal, activeItemEffectTypes.goldForKillAnimals),
		new itemData("Evdanor's Missing tooth", new string[]{itemN_Info, itemN_Effect}, itemN_cost, itemN_Aspects, itemStashType.itemN, itemGroup.charm, itemStashType.none, itemN_unlock, itemN_unlockVal, activeItemEffectTypes.noMadnessModes),
		new itemData("Golden Horse Shoe", new string[]{itemO_Info, itemO_Effect}, itemO_cost, itemO_Aspects, itemStashType.itemO, itemGroup.charm, itemStashType.none, itemO_unlock, itemO_unlockVal, activeItemEffectTypes.startWithMadnessTierTwo),
		new itemData("Stolen Sheriff's Badge", new string[]{itemP_Info, itemP_Effect}, itemP_cost, itemP_Aspects, itemStashType.itemP, itemGroup.charm, itemStashType.none, itemP_unlock, itemP_unlockVal, activeItemEffectTypes.accellFasterAtStart, "SAVED BY SHERIFF's BADGE"),
		new itemData("Emperor Qing's Cap", new string[]{itemAC_Info, itemAC_Effect}, itemAC_cost, itemAC_Aspects, itemStashType.itemAC, itemGroup.hat, itemStashType.none, itemAC_unlock, itemAC_unlockVal, unlockRewardTypes.unlockItem, activeItemEffectTypes.potionToLife, "SAVED BY EMPEROR QUINN'S HAT", false),
		new itemData("Sombrero", new string[]{itemAD_Info, itemAD_Effect}, itemAD_cost, itemAD_Aspects, itemStashType.itemAD, itemGroup.hat, itemStashType.none, itemAD_unlock, itemAD_unlockVal, activeItemEffectTypes.goldByRunDistance),
		new itemData("Powdered Wig", new string[]{itemAE_Info, itemAE_Effect}, itemAE_cost, itemAE_Aspects, itemStashType.itemAE, itemGroup.hat, itemStashType.none, itemAE_unlock, itemAE_unlockVal, activeItemEffectTypes.brains2xMadnessIncrease),
		new itemData("Wanted Poster", new string[]{itemAF_Info, itemAF_Effect}, itemAF_cost, itemAF_Aspects, itemStashType.itemAF, itemGroup.parchment, itemStashType.none, itemAF_unlock, itemAF_unlockVal, activeItemEffectTypes.bigHeadEvdanor, true),
		new itemData("Newton's Notes", new string[]{itemAH_Info, itemAH_Effect}, itemAH_cost, itemAH_Aspects, itemStashType.itemAH, itemGroup.parchment, itemStashType.none, itemAH_unlock, itemAH_unlockVal, activeItemEffectTypes.increaseJumpHieght, true),
		new itemData("Bandit's Left Boot", new string[]{itemAI_Info, itemAI_Effect}, itemAI_cost, itemAI_Aspects, itemStashType.itemAI, itemGroup.charm, itemStashType.none, itemAI_unlock, itemAI_unlockVal, activeItemEffectTypes.catchFirstBanditSooner),
		new itemData("Fistfull-o-Sticks", new string[]{itemAJ_Info, itemAJ_Effect}, itemAJ_cost, itemAJ_Aspects, itemStashType.itemAJ, itemGroup.charm, itemStashType.none, itemAJ_unlock, itemAJ_unlockVal, activeItemEffectTypes.chargeEffectBombs),
		new itemData("Can of Beans", new string[]{itemAK_Info, itemAK_Effect}, itemAK_cost, itemAK_Aspects, itemStashType.itemAK, itemGroup.charm, itemStashType.none, itemAK_unlock, itemAK_unlockVal, activeItemEffectTypes.chargeEffectBeans),
	};
	
	/// <summary>
	/// Must be assigned before Start. performSetup and setItemEquipped read it without a null
	/// check.
	/// </summary>
	public itemData activeItemData;
	/// <summary>
	/// Holds the tile's own copy of an icon prefab. It is rebuilt whenever its name no longer
	/// matches itemType.
	/// </summary>
	public GameObject itemIconInstance;	
	
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation. This flag lets OnEnable skip
	/// setup that time and leave it to Start, and run setup on later re-enables.
	/// </summary>
	bool hasStarted = false;	//	since OnEnable called first
	
	void Start ()
	{
		hasStarted = true;	//	since OnEnable called first
		performSetup();
	}
	
	void OnEnable ()
	{
		// Subscribes on every enable and unsubscribes in OnDisable. The pairing keeps a single
		// handler attached, so one equip event is handled once per enabled tile.
		EventManager.OnReportStashItemEquipped += OnReportStashItemEquippedStash ;
		
		// Every re-enable after the first refreshes the tile, so changes made while it was hidden
		// appear when it is shown again.
		if(hasStarted)	//	since OnEnable called first
			performSetup();
	}
	
	void OnDisable ()
	{
		EventManager.OnReportStashItemEquipped -= OnReportStashItemEquippedStash ;	
	}
	
	/// <summary>
	/// Returns a per-hat value: 90 for itemC, 85 or 75 for the other listed hats, and 15 for itemAG
	/// and for any type not listed, including non-hat items.
	/// </summary>
	static public float getHatStickiness(itemStashType hatType)
	{	
		float hatStickyVal = 15;
		
		switch(hatType)
		{	
			case itemStashType.itemC : hatStickyVal = 90;
			break;
			case itemStashType.itemX : hatStickyVal = 85;
			break;
			case itemStashType.itemE : hatStickyVal = 85;
			break;
			case itemStashType.itemF : hatStickyVal = 85;
			break;
			case itemStashType.itemK : hatStickyVal = 85;
			break;
			case itemStashType.itemAA : hatStickyVal = 85;
			break;
			case itemStashType.itemAD : hatStickyVal = 85;
			break;
			case itemStashType.itemAC : hatStickyVal = 75;
			break;
			case itemStashType.itemAE : hatStickyVal = 75;
			break;
			case itemStashType.itemAG : hatStickyVal = 15;
			break;
		}
		
		return hatStickyVal;
	}
	
	/// <summary>
	/// Returns the icon button of the first itemIcons entry whose type matches. If none matches it
	/// returns entry 0's button, and it throws if the list is empty.
	/// </summary>
	public UIButton collectItemIcon(itemStashType type)
	{
		UIButton iconRef = itemIcons[ 0 ].imageIcon;
		
		for(int i = 0; i < itemIcons.Count; i++) {
		
			if(itemIcons[ i ].itemType == type) {
				iconRef = itemIcons[ i ].imageIcon;
				break;
			}
		
		}
		
		return iconRef;
	}
	
	/// <summary>
	/// Brings the tile in line with the current data in a fixed order: the amount readout, the icon
	/// instance, selection, the new and gift badges, then the equipped state. It is safe to call
	/// repeatedly because each step sets visibility both ways.
	/// </summary>
	public void performSetup()
	{	
		// Only consumables with stock show a readout. At 1 to 99 the number is shown. Above 99 a
		// plus icon replaces it, so 150 shows the plus and 42 shows "42".
		if(activeItemData.isConsumable)
		{
			if(activeItemData.amount > 0)
			{
				if(activeItemData.amount > 99)
				{
					amountReadingPlus.Hide(false);
					amountReadingPlus.gameObject.SetActive(true);
					
					amountReadingTxt.Hide(true);
					amountReadingBackground.Hide(true);
					
				}else{
				
					amountReadingPlus.Hide(true);
					amountReadingPlus.gameObject.SetActive(false);
					
					amountReadingBackground.Hide(false);
					amountReadingTxt.Hide(false);
					amountReadingTxt.Text = activeItemData.amount.ToString();
				}
				
			}else{
			
				// A consumable with zero or negative stock hides every readout element.
				amountReadingBackground.Hide(true);
				amountReadingTxt.Hide(true);
				
				amountReadingPlus.Hide(true);
				amountReadingPlus.gameObject.SetActive(false);
				
			}						
			
		}else{
		
			// Non-consumables never show the readout.
			amountReadingBackground.Hide(true);
			amountReadingTxt.Hide(true);
			amountReadingPlus.Hide(true);
			amountReadingPlus.gameObject.SetActive(false);
		}
		
		// An existing icon whose name differs from the current itemType was made for a previous
		// item. It is torn down so a matching one can be built below.
		if(itemIconInstance != null)
		if(itemType.ToString() != itemIconInstance.name)
		{
			// The button component is deleted before its GameObject is destroyed. The reference is
			// then cleared so the next block creates a replacement.
			UIButton destroyUI = itemIconInstance.GetComponent<UIButton>();
			destroyUI.Delete();
			UnityEngine.Object.Destroy(itemIconInstance);
			
			itemIconInstance = null;
		}
			
		// Runs on first setup or after the teardown above. It clones the matching prefab and
		// parents the clone to this tile.
		if(itemIconInstance == null)
		{
			UIButton iconRef = collectItemIcon(itemType);
			itemIconInstance = (GameObject)Instantiate(iconRef.gameObject);
			itemIconInstance.transform.parent = transform;
			// The clone is named after itemType so the comparison above can tell on later calls
			// whether it still matches.
			itemIconInstance.name = itemType.ToString();
			
			UIButton iconItemRef = itemIconInstance.GetComponent<UIButton>();
		
			float sizeAdjust = .6f;
			// The clone is shrunk to 60% of the prefab's size. A 100 × 80 button becomes 60 × 48.
			iconItemRef.SetSize(iconItemRef.width * sizeAdjust, iconItemRef.height * sizeAdjust);
			// Places the icon half a background width right and half a background height down from
			// the background's position, offset -1 on z. This brace closes the creation block, so
			// everything after it runs on every call.
			itemIconInstance.transform.localPosition = backgroundSqr.transform.localPosition + new Vector3(backgroundSqr.width / 2, -backgroundSqr.height / 2, -1);		}
	
			//	to enable auto-scroll back to previously selected item from Promotions Stash
			if(gameController.preselectedStashItem != activeItemData.type)
			setIsSelected(false);
			
			//	associated with new item styles
			string itemTypeStr = Enum.GetName(typeof(itemStashType), itemType);
			
			// A newly gifted item shows only the gift badge, and the "new" check is skipped.
			// Otherwise the "new" badge follows gameController.checkIsItemNew.
			if(gameController.checkIsItemNewlyGifted(itemTypeStr))
			{
				showItemAsNewlyGifted(true);
			}else{
				showItemAsNewlyGifted(false);
				
				if(gameController.checkIsItemNew(itemTypeStr))
				{
					showItemAsNew(true);
				}else{
					showItemAsNew(false);
				}
				
			}		
		
		// Clears the equipped look first, then re-applies it only if this item sits in one of
		// runnerController's three active slots.
		setItemEquipped(false);

		if(itemGroupType == itemGroup.charm)
			charmGroupIconUnEquipped.Hide(true);
		else
			charmGroupIconUnEquipped.Hide(true);

		if(itemGroupType == itemGroup.hat)
			hatGroupIconUnEquipped.Hide(true);
		else
			hatGroupIconUnEquipped.Hide(true);

		if(itemGroupType == itemGroup.parchment)
			parchmentGroupIconUnEquipped.Hide(true);
		else
			parchmentGroupIconUnEquipped.Hide(true);

		// The slots are checked in order charm, hat, parchment. Any match marks the tile as
		// equipped.
		if(runnerController.activeCharmItem == itemType)
		{
			setItemEquipped(true);
		}else if(runnerController.activeHatItem == itemType)
		{
			setItemEquipped(true);
		}else if(runnerController.activeParchmentItem == itemType)
		{
			setItemEquipped(true);
		}
		
	}
	
	/// <summary>
	/// Stores the controller and hands the same reference to the button helper, so the tile and its
	/// helper use one controller.
	/// </summary>
	public void assignItemController(itemStashController ctrl)
	{
		itemStashCtrl = ctrl;
		helperScript.SetController(ctrl);
	}
	
	void Update ()
	{
		
	}
	
	//	new item icon stuff
	
	public void showItemAsNewlyGifted(bool isNewGift)
	{
		// Showing the gift badge also hides the "new" badge, so the two never appear together when
		// set through this method.
		if(isNewGift == true)
		{
			newGiftItemIcon.gameObject.SetActive(true);
			newGiftItemIcon.Hide(false);
			
			newItemIcon.Hide(true);
			newItemIcon.gameObject.SetActive(false);
		}else{
			newGiftItemIcon.Hide(true);
			newGiftItemIcon.gameObject.SetActive(false);
		}
	}
	
	public void showItemAsNew(bool isNew)
	{
		// The mirror of showItemAsNewlyGifted: showing "new" hides the gift badge.
		if(isNew == true)
		{
			newItemIcon.gameObject.SetActive(true);
			newItemIcon.Hide(false);
			
			newGiftItemIcon.Hide(true);
			newGiftItemIcon.gameObject.SetActive(false);
			
			// Passes this tile's display index to the badge's pulse animator.
			newItemIcon.transform.GetComponent<UIPulseIconAnimator>().displayIndex = itemDisplayIndex;
			
		}else{
			
			newItemIcon.Hide(true);
			newItemIcon.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Reacts only to events for this tile's own group. The tile matching the reported item becomes
	/// equipped and every other tile in that group is unequipped, so at most one per group looks
	/// equipped across the enabled tiles.
	/// </summary>
	void OnReportStashItemEquippedStash (itemGroup groupType, itemStashType itemTypes)
	{
		if(itemGroupType == groupType)
		{
			if(itemTypes == itemType)
			{
				setItemEquipped(true);
			}else{
				setItemEquipped(false);
			}
		}
		
	}
	
	/// <summary>
	/// Shows the equip frame when equipped, then colours the tile by activeItemData.groupType. The
	/// colour constructors take byte values divided by 255 to give channels between 0 and 1.
	/// </summary>
	public void setItemEquipped(bool isEquipped)
	{	
		if(isEquipped)
			backgroundSqrEquip.Hide(false);
		else
			backgroundSqrEquip.Hide(true);
		
		// Each equippable group has an unequipped and a lighter equipped background shade. It also
		// toggles its group icon through the matching setIsEquipped method.
		switch(activeItemData.groupType)
		{
			case itemGroup.charm :
				
				setIsEquippedCharm(isEquipped);
				
				if(isEquipped == false)
				{
					backgroundSqr.SetColor(new Color(0 / 255f, 109 / 255f, 255 / 255f));
				}else{
					backgroundSqr.SetColor(new Color(96 / 255f, 164 / 255f, 255 / 255f));
				}
				
				// The amount readout always uses the unequipped shade of the group, whatever the
				// equip state.
				amountReadingPlus.SetColor(new Color(0 / 255f, 109 / 255f, 255 / 255f));
				amountReadingBackground.SetColor(new Color(0 / 255f, 109 / 255f, 255 / 255f));
				
			break;
			case itemGroup.hat :
			
				setIsEquippedHat(isEquipped);			
				
				if(isEquipped == false)
				{
					backgroundSqr.SetColor(new Color(152 / 255f, 0 / 255f, 0 / 255f));	
				}else{
					backgroundSqr.SetColor(new Color(215 / 255f, 0 / 255f, 0 / 255f));	
				}
				
				amountReadingPlus.SetColor(new Color(152 / 255f, 0 / 255f, 0 / 255f));
				amountReadingBackground.SetColor(new Color(152 / 255f, 0 / 255f, 0 / 255f));
				
			break;
			case itemGroup.parchment :
			
				setIsEquippedParchment(isEquipped);									
				
				if(isEquipped == false)
				{
					backgroundSqr.SetColor(new Color(36 / 255f, 126 / 255f, 0 / 255f));	
				}else{
					backgroundSqr.SetColor(new Color(47 / 255f, 164 / 255f, 0 / 255f));
				}
				
				amountReadingPlus.SetColor(new Color(36 / 255f, 126 / 255f, 0 / 255f));
				amountReadingBackground.SetColor(new Color(36 / 255f, 126 / 255f, 0 / 255f));
				
			break;
			case itemGroup.normal :
			
				// Normal items cannot be equipped, so they use one background colour and ignore
				// isEquipped apart from the frame above.
				backgroundSqr.SetColor(new Color(196 / 255f, 140 / 255f, 84 / 255f));	
				
				amountReadingPlus.SetColor(new Color(102 / 255f, 63 / 255f, 17 / 255f));
				amountReadingBackground.SetColor(new Color(102 / 255f, 63 / 255f, 17 / 255f));
				
			break;
			
			default : break;
		}
	}
	
	/// <summary>
	/// Shows the charm group icon while equipped and hides it otherwise. The hat and parchment
	/// methods below do the same for their own icons.
	/// </summary>
	public void setIsEquippedCharm(bool isEquipped)
	{
		if(isEquipped == true)
		{
			charmGroupIconUnEquipped.Hide(false);
		}else{
			charmGroupIconUnEquipped.Hide(true);
		}
	}
	
	public void setIsEquippedHat(bool isEquipped)
	{
		if(isEquipped == true)
		{
			hatGroupIconUnEquipped.Hide(false);
		}else{
			hatGroupIconUnEquipped.Hide(true);
		}	
	}
	
	public void setIsEquippedParchment(bool isEquipped)
	{
		if(isEquipped == true)
		{
			parchmentGroupIconUnEquipped.Hide(false);
		}else{
			parchmentGroupIconUnEquipped.Hide(true);
		}
	}
	
	/// <summary>
	/// Toggles the selection indicator. performSetup clears it unless this item is
	/// gameController.preselectedStashItem.
	/// </summary>
	public void setIsSelected(bool isSelected)
	{
		if(isSelected == true)
		{
			selectionIndicator.Hide(false);
		}else{
			selectionIndicator.Hide(true);
		}		
	}
	
	/// <summary>
	/// Defaults to adding 10 to consumable stock and auto-equipping.
	/// </summary>
	static public void buyItemStash(string itemTypeStr)
	{
		buyItemStash(itemTypeStr, 10, true);
	}
	
	/// <summary>
	/// The same as the full overload, with auto-equip on.
	/// </summary>
	static public void buyItemStash(string itemTypeStr, int consumeAmount)
	{
		buyItemStash(itemTypeStr, consumeAmount, true);
	}
	
	/// <summary>
	/// Applies a purchase given an item's member name. It equips by group, adds stock to
	/// consumables, records the purchase with gameController, then marks dependent items as
	/// unlocked. consumeAmount is ignored for non-consumables.
	/// </summary>
	static public void buyItemStash(string itemTypeStr, int consumeAmount, bool autoEquip)
	{	
		// The string must be an exact itemStashType member name. Enum.Parse throws
		// ArgumentException for an unknown name.
		itemStashType itemTypeEnum = (itemStashType)Enum.Parse(typeof(itemStashType), itemTypeStr);
		itemData dataItem = itemStashController.collectItemData(itemTypeEnum);
		
		// Charms and hats are always equipped into their slot. autoEquip only affects parchment.
		// The active items are saved for any non-normal group, even when a parchment was not
		// equipped.
		if(dataItem.groupType != itemGroup.normal)
		{
			if(dataItem.groupType == itemGroup.charm)
			{
				runnerController.activeCharmItem = itemTypeEnum;
			}else if(dataItem.groupType == itemGroup.hat)
			{
				runnerController.activeHatItem = itemTypeEnum;
			}else if(dataItem.groupType == itemGroup.parchment)
			{
				if(autoEquip)
				runnerController.activeParchmentItem = itemTypeEnum;
			}
			
			// The save runs after the slot change, so the change made above is the one written.
			gameController.instance.SaveActiveCharmHatItem();
		}
		
		// For example, buying a consumable with an amount of 3 using the single-argument overload
		// leaves 13.
		if(dataItem.isConsumable == true)
			dataItem.amount += consumeAmount;
		
		//	Save purchase data and add to Players profile automatically
		if(gameController.checkHasStashItemBeenViewed(itemTypeStr))
		{
			// Passes 4 when gameController reports the item as already viewed, and 3 when it does
			// not.
			gameController.saveItemData(itemTypeStr, 4);
		}else{
			gameController.saveItemData(itemTypeStr, 3);
		}
		
		//	Unlock any Dependancies
		List<itemData> dependantData = itemStashController.collectAnyDependantItems(itemTypeEnum);

		
		// A null or empty dependant list skips the unlock step.
		if(dependantData != null && dependantData.Count > 0)
		{
			//	iterate through any dependancies and unlock them
			for(int i = 0; i < dependantData.Count; i++)
			{
				
				//	set chosen as unlocked
				string dependantStr = Enum.GetName(typeof(itemStashType), dependantData[ i ].type);
				// Items already recorded as purchased are left alone, so a repeat purchase does
				// not overwrite their saved state.
				if(gameController.retreiveItemHasBeenPurchased(dependantStr) != true)
				{					
					// Unpurchased dependants are saved with value 1.
					gameController.saveItemData(dependantStr, 1);
				}
				
			}			
		}
	}
	
	/// <summary>
	/// Saves the item with value 1, the same value buyItemStash writes for unlocked dependants, so
	/// the item can be bought again through buyItemStash.
	/// </summary>
	static public void resetItemForRePurchase(string itemTypeStr)
	{
		//	Save purchase data and add to Players profile automatically
		gameController.saveItemData(itemTypeStr, 1);
	}
}
