/*
 * Tracks unlock conditions for items and queues newly unlocked items and skills for display. At
 * Start, setupConditionEvents builds one unlockEventObject per pending item, and each object
 * subscribes one handler to the EventManager event that matches its condition type. When a
 * handler's roundController counters reach targetGoal, conditionCompleted saves the item data and
 * adds the item to the static gifted or unlocked queue. For objects created in game, it then
 * unsubscribes the handler and removes the object from activeUnlockEvents. A round restart tears
 * down every object, empties the queues and rebuilds the objects. Two static helpers report
 * per-item progress hints and replay completion tests against stored stats, and
 * showItemPromptCycle hands the queues to the prompt cycle while setting the flag the back-button
 * helper reads.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class itemUnlocksManager : MonoBehaviour
{
    /// <summary>
    /// When true, showItemPromptCycle returns false at once and shows nothing, whatever the queues
    /// hold.
    /// </summary>
    public bool disableQueDisplay = false;

	public UIPanel itemUnlocksMenuCycleRef;
	/// <summary>
	/// Set by showItemPromptCycle when a cycle starts; while it is true the Android back helper
	/// does not dispatch its back event. Nothing in this class sets it back to false.
	/// </summary>
	public bool showingPromptCycle = false;

    /// <summary>
    /// Set in Awake; conditionCompleted only touches it when inGame is true, so it must be assigned
    /// before any in-game completion.
    /// </summary>
    public static itemUnlocksManager instance;

	/// <summary>
	/// Static queues of items and skills awaiting display. Awake, resetQueItems and
	/// OnRestartRoundUnlocks assign new lists rather than clearing, so a list object handed out
	/// earlier keeps its old contents.
	/// </summary>
	public static List<itemStashClass.itemStashType> itemsGiftedQue = new List<itemStashClass.itemStashType>(100);
	public static List<itemStashClass.itemStashType> itemsUnlockedQue = new List<itemStashClass.itemStashType>(100);
    public static List<skillBaseClass.skillTypes> skillsUnlockedQue = new List<skillBaseClass.skillTypes>(100);

	/// <summary>
	/// One unlockEventObject per item still waiting on a condition; cleanUpEventObject unsubscribes
	/// and removes an entry when its condition completes in game.
	/// </summary>
	private List<unlockEventObject> activeUnlockEvents = new List<unlockEventObject>(100);

	/// <summary>
	/// One row from collectAllItemUnlockProbabilities: the item, a progress weight clamped to at
	/// least 0, and the hint text shown to the player.
	/// </summary>
	public class itemUnlockProbability
	{
		public itemStashClass.itemData data;
		public float probability = 0;
		public string msg = string.Empty;
	}
	/// <summary>
	/// Builds a row for each item that is neither unlocked nor purchased and has a condition. Most
	/// total-count conditions use (targetGoal - current count) / targetGoal, the fraction still
	/// left: a goal of 50 runs with 20 done gives 30/50 = 0.6 and the message PERFORM 30 MORE RUNS.
	/// Per-run conditions get fixed weights, and player level always gets 0.
	/// </summary>
	public static List<itemUnlockProbability> collectAllItemUnlockProbabilities()
	{
		List<itemUnlockProbability> unlocksProbs = new List<itemUnlockProbability>(itemStashClass.itemDataList.Count);

		for(int loop = 0;  loop < itemStashClass.itemDataList.Count; loop++)
		{
			itemStashClass.itemData curItem = itemStashClass.itemDataList[loop];
			string type = Enum.GetName(typeof(itemStashClass.itemStashType), curItem.type);

			if(!gameController.retreiveItemIsUnlocked(type) && !gameController.retreiveItemHasBeenPurchased(type) && curItem.itemCondition.conditionType != itemStashClass.unlockConditionTypes.none)
			{
				itemUnlockProbability newProb = new itemUnlockProbability();
				newProb.data = curItem;

				switch(curItem.itemCondition.conditionType)
				{
					case itemStashClass.unlockConditionTypes.playerLevelReached : 
						newProb.probability = 0;
						newProb.msg = "REACH LEVEL "+curItem.itemCondition.targetGoal.ToString()+string.Empty;
						break;
					case itemStashClass.unlockConditionTypes.totalMadnessModesSurvived : 
						// Goal and count are cast to float so the division gives a fraction
						// instead of integer division truncating toward zero.
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingMadnessModesSurvived) / curItem.itemCondition.targetGoal;
						newProb.msg = "LAST "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingMadnessModesSurvived)).ToString()+" MADNESS MODES";
						break;
					case itemStashClass.unlockConditionTypes.runGoldCollected : 
						float avgGold = gameController.collectAverageGoldCollected();
						newProb.probability = (curItem.itemCondition.targetGoal - avgGold) / curItem.itemCondition.targetGoal;
						newProb.msg = "COLLECT "+curItem.itemCondition.targetGoal.ToString()+" GOLD";
						break;
					case itemStashClass.unlockConditionTypes.totalRunsPerformed : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingRunCount) / curItem.itemCondition.targetGoal;
						newProb.msg = "PERFORM "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingRunCount)).ToString()+" MORE RUNS";
						break;
					case itemStashClass.unlockConditionTypes.cactusDeaths : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingCactusDeaths) / curItem.itemCondition.targetGoal;
						newProb.msg = "DIE BY "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingCactusDeaths)).ToString()+" MORE CACTI";
						break;
					case itemStashClass.unlockConditionTypes.cliffDeaths : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingCliffDeaths) / curItem.itemCondition.targetGoal;
						newProb.msg = "DIE BY "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingCliffDeaths)).ToString()+" MORE CLIFFS";
						break;
					case itemStashClass.unlockConditionTypes.runDistance : 
						// Weight steps with goal size: under 2000 gives 0.5, 2000 to 2999 gives
						// 0.7, and 3000 or more keeps 0.9.
						newProb.probability = 0.9f;

						if(curItem.itemCondition.targetGoal < 2000)
						{
							newProb.probability = 0.5f;
						}
						else if(curItem.itemCondition.targetGoal < 3000)
						{
							newProb.probability = 0.7f;
						}

						newProb.msg = "RUN "+curItem.itemCondition.targetGoal.ToString()+" YARDS";
						break;
					case itemStashClass.unlockConditionTypes.runItemsCollected : 
						newProb.probability = 0.5f;
						newProb.msg = "COLLECT "+curItem.itemCondition.targetGoal.ToString()+" ITEMS";
						break;
					case itemStashClass.unlockConditionTypes.runRockTrips : 
						newProb.probability = 0.5f;
						newProb.msg = "TRIP ON "+curItem.itemCondition.targetGoal.ToString()+" ROCKS";
						break;
					case itemStashClass.unlockConditionTypes.totalItemsCollected : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingItemsCollected) / curItem.itemCondition.targetGoal;
						newProb.msg = "COLLECT "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingItemsCollected)).ToString()+" MORE ITEMS";
						break;
					case itemStashClass.unlockConditionTypes.totalRockTrips : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingRockTrips) / curItem.itemCondition.targetGoal;
						newProb.msg = "TRIP ON "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingRockTrips)).ToString()+" MORE ROCKS";
						break;
					case itemStashClass.unlockConditionTypes.totalRunDistance : 
						newProb.probability = (curItem.itemCondition.targetGoal - roundController.ongoingRunDistance) / curItem.itemCondition.targetGoal;
						newProb.msg = "RUN "+Mathf.Round(curItem.itemCondition.targetGoal - roundController.ongoingRunDistance).ToString()+" MORE YARDS";
						break;
					case itemStashClass.unlockConditionTypes.totalRocksDestroyed : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingRocksDestroyed) / curItem.itemCondition.targetGoal;
						newProb.msg = "DESTROY "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingRocksDestroyed)).ToString()+" ROCKS";
						break;
					case itemStashClass.unlockConditionTypes.totalCactusDestroyed : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingCactusDestroyed) / curItem.itemCondition.targetGoal;
						newProb.msg = "DESTROY "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingCactusDestroyed)).ToString()+" MORE CACTI";
						break;
					case itemStashClass.unlockConditionTypes.runPlayerJumps : 
						newProb.probability = 0.5f;
						newProb.msg = "PERFORM "+curItem.itemCondition.targetGoal.ToString()+" JUMPS";
						break;
					case itemStashClass.unlockConditionTypes.totalPlayerJumps : 
						newProb.probability = ((float)curItem.itemCondition.targetGoal - (float)roundController.ongoingPlayerJumps) / curItem.itemCondition.targetGoal;
						newProb.msg = "JUMP "+Mathf.Round((float)(curItem.itemCondition.targetGoal - roundController.ongoingPlayerJumps)).ToString()+" MORE TIMES";
						break;
					case itemStashClass.unlockConditionTypes.itemDependancy : 

						// Starts at 0.9 and is replaced by the dependency's own remaining fraction
						// only when that dependency is a per-run or total distance item. Adding 1
						// afterwards lifts dependency rows above plain ones: 0.9 becomes 1.9, and
						// a remaining fraction of 0.25 becomes 1.25.
						newProb.probability = 0.9f;

						itemStashClass.itemData depItem = itemStashController.collectItemData(curItem.itemDependancy);

						switch(depItem.itemCondition.conditionType)
						{
							case itemStashClass.unlockConditionTypes.runDistance: 
								float highScoreRunDistance = gameController.getRunAvgDistanceHighScore();
								newProb.probability = (depItem.itemCondition.targetGoal - highScoreRunDistance) / depItem.itemCondition.targetGoal;
								break;
							case itemStashClass.unlockConditionTypes.totalRunDistance: 
								newProb.probability = (depItem.itemCondition.targetGoal - roundController.ongoingRunDistance) / depItem.itemCondition.targetGoal;
								break;
						}

						newProb.probability += 1;
						newProb.msg = "PURCHASE "+depItem.itemName;
						break;
				}

				// A count past its goal makes the fraction negative: a goal of 50 with 60 done
				// gives -0.2, which is stored as 0.
				if(newProb.probability < 0)
				{
					newProb.probability = 0;
				}

				// Only the switch cases set a message, so an item whose condition type has no case
				// keeps an empty string and gets no row.
				if(newProb.msg != string.Empty)
				{
					unlocksProbs.Add(newProb);
				}
			}
		}

		return unlocksProbs;
	}
	/// <summary>
	/// Re-runs each pending item's completion test against stored totals and high scores without
	/// subscribing to any event. objectCreatedInGame is false, so completion saves item data but
	/// queues nothing and skips cleanup, and no manager reference is needed. Per-run conditions
	/// compare a high score to the goal here and call checkConditionsOutsider only when it is met.
	/// </summary>
	public static void checkItemUnlocksAlreadyCompleted()
	{
		for(int loop = 0;  loop < itemStashClass.itemDataList.Count; loop++)
		{
			itemStashClass.itemData curItem = itemStashClass.itemDataList[loop];

			string type = Enum.GetName(typeof(itemStashClass.itemStashType), curItem.type);

			if(!gameController.retreiveItemIsUnlocked(type) && !gameController.retreiveItemHasBeenPurchased(type) && curItem.itemCondition.conditionType != itemStashClass.unlockConditionTypes.none)
			{
				unlockEventObject event_obj = new unlockEventObject(curItem.type, curItem.itemCondition.conditionType, curItem.itemCondition.targetGoal, curItem.itemCondition.rewardType);
				event_obj.objectCreatedInGame = false;
	
				switch(event_obj.conditionType)
				{
					case itemStashClass.unlockConditionTypes.playerLevelReached : 
	
					playerXPController.levelData pData = playerXPController.getPlayerCurrentLevel();
					// Feeds the current level through the normal handler, so the same level >=
					// goal test applies.
					event_obj.OnPlayerLevelUpRun(pData.level);
					
					break;
				case itemStashClass.unlockConditionTypes.runGoldCollected : 
	
					// The handler ignores both arguments and tests
					// roundController.roundGoldCollected, so the gold value passed here does not
					// decide the outcome.
					event_obj.OnPlayerChangeGoldRun(0, runnerController.playerActiveGold);
	
					break;
				case itemStashClass.unlockConditionTypes.totalRunsPerformed : 
	
					event_obj.OnEndRoundTotalRuns();
	
					break;
				case itemStashClass.unlockConditionTypes.totalMadnessModesSurvived : 
	
					event_obj.OnExitMadnessModeSurvivedTotal();
	
					break;
				case itemStashClass.unlockConditionTypes.cactusDeaths : 
	
					event_obj.OnReportCollisionCactus();
	
					break;
				case itemStashClass.unlockConditionTypes.cliffDeaths : 
	
					event_obj.OnReportCollisionCliff();
	
					break;
				case itemStashClass.unlockConditionTypes.runDistance : 
	
					float highScoreRunDistance = gameController.getRunDistanceHighScore();
					// The per-run handler compares the distance it is given, so passing the best
					// run distance tests whether any past run reached the goal.
					event_obj.OnDistanceTravelPerRun(highScoreRunDistance);
	
					break;
				case itemStashClass.unlockConditionTypes.runItemsCollected : 
	
					int highScoreItemsCollected = gameController.getRunItemsCollectedHighScore();
					if(highScoreItemsCollected >= event_obj.targetGoal)
					{
						event_obj.checkConditionsOutsider();
					}
	
					break;
				case itemStashClass.unlockConditionTypes.runRockTrips : 
	
					float highScoreRockTrips = gameController.getRunRockTripsHighScore();
	
					if(highScoreRockTrips >= event_obj.targetGoal)
					{
						event_obj.checkConditionsOutsider();
					}
	
					break;
				case itemStashClass.unlockConditionTypes.totalItemsCollected : 
	
					// The handler ignores its arguments and itself adds the ongoing and
					// current-round item counts.
					event_obj.OnCollectMadnessItemTotal(roundController.ongoingItemsCollected, Vector3.zero);
	
					break;
				case itemStashClass.unlockConditionTypes.totalRockTrips : 
	
					event_obj.OnReportCollisionRockTripTotal();
	
					break;
				case itemStashClass.unlockConditionTypes.totalRunDistance : 
	
					// Passing 0 makes the handler test ongoingRunDistance alone.
					event_obj.OnDistanceTravelTotal(0);
	
					break;
				case itemStashClass.unlockConditionTypes.totalRocksDestroyed : 
	
					// The matching hazard type is passed so the handler's type check lets the test
					// run.
					event_obj.OnReportHazardDestroyedRocks(hazardController.hazardTypes.rock);
	
					break;
				case itemStashClass.unlockConditionTypes.totalCactusDestroyed : 
	
					event_obj.OnReportHazardDestroyedCactus(hazardController.hazardTypes.cactus);
	
					break;
				case itemStashClass.unlockConditionTypes.runPlayerJumps : 
	
					int highScorePJ = gameController.getRunPlayerJumpsHighScore();
	
					if(highScorePJ >= event_obj.targetGoal)
					{
						event_obj.checkConditionsOutsider();
					}
	
					break;
				case itemStashClass.unlockConditionTypes.totalPlayerJumps : 
	
					event_obj.OnPlayerJumpTotal();
	
					break;
				// Unlike the other cases, this writes save data directly instead of going through
				// conditionCompleted. Value 1 is the same value conditionCompleted writes for a
				// non-gift unlock.
				case itemStashClass.unlockConditionTypes.itemDependancy : 
	
					//should unlock this item because its dependancy is already unlocked, so get type of dependancy item name
					string item_name = Enum.GetName(typeof(itemStashClass.itemStashType), curItem.itemDependancy);
	
					//check if dependancy already unlocked
					if(gameController.retreiveItemHasBeenPurchased(item_name))
					{
						//both are unlocked
	
						//check if this object has been purchased
						if(!gameController.retreiveItemHasBeenPurchased(type))
						{
							//save new this object as unlocked in save data
							gameController.saveItemData(type, 1);
						}
					}
	
					break;
				}
			}

		}
	}


	/// <summary>
	/// Replaces the static queues with fresh lists of the same capacity, so entries queued under an
	/// earlier manager do not carry over into this one.
	/// </summary>
	void Awake()
	{
		instance = this;

		itemsGiftedQue = new List<itemStashClass.itemStashType>(itemsGiftedQue.Capacity);
		itemsUnlockedQue = new List<itemStashClass.itemStashType>(itemsUnlockedQue.Capacity);
        skillsUnlockedQue = new List<skillBaseClass.skillTypes>(skillsUnlockedQue.Capacity);

        activeUnlockEvents = new List<unlockEventObject>(activeUnlockEvents.Capacity);
	}

	/// <summary>
	/// Condition objects are built here rather than in Awake, and the two round handlers are
	/// subscribed after them.
	/// </summary>
	void Start()
	{
		setupConditionEvents();
	
		EventManager.OnEndRound += new EventManager.RoundHandler(OnEndRoundUnlocks);
		EventManager.OnRestartRound += new EventManager.RoundHandler(OnRestartRoundUnlocks);
	}

    /// <summary>
    /// Adds a skill only when it is not already queued, so each skill type appears at most once.
    /// </summary>
    public void addUnlockedSkillToQue(skillBaseClass.skillTypes skillType)
    {
        bool canAdd = true;

        for (int i = 0; i < skillsUnlockedQue.Count; i++)
        {
            if(skillsUnlockedQue[i] == skillType)
            {
                canAdd = false;

                break;
            }
        }

        if(canAdd == true)
            skillsUnlockedQue.Add(skillType);
    }
	/// <summary>
	/// Searches the unlocked queue, then the gifted queue. conditionCompleted checks it before
	/// adding to either queue, so that path puts an item into at most one queue, once.
	/// </summary>
	public bool checkIsItemInList(itemStashClass.itemStashType typeCheck)
	{
		bool isInList = false;

		//cycle unlocked que
		for(int loop = 0; loop < itemsUnlockedQue.Count; loop++)
		{
			if(itemsUnlockedQue[loop] == typeCheck)
			{
				isInList = true;
				break;
			}
		}

		//if not found yet
		if(!isInList)
		{
			//cycle gifted que
			for(int loop = 0; loop < itemsGiftedQue.Count; loop++)
			{
				if(itemsGiftedQue[loop] == typeCheck)
				{
					isInList = true;
					break;
				}
			}
		}

		return isInList;
	}

	//cycle all items with unlock conditions that aren't unlocked yet
	//setup conditions EventManager.action depending on conditionType
	//when condition complete, unlock item and remove from event list
	void setupConditionEvents()
	{
		for(int loop = 0;  loop < itemStashClass.itemDataList.Count; loop++)
		{
			itemStashClass.itemData curItem = itemStashClass.itemDataList[loop];

			string type = Enum.GetName(typeof(itemStashClass.itemStashType), curItem.type);

			// Unlike the static helpers, this does not skip purchased items; only the unlock flag
			// and a real condition are checked. itemDependancy items still get an object, but
			// SetupEvents has no case for that type, so it subscribes to nothing.
			if(!gameController.retreiveItemIsUnlocked(type) && curItem.itemCondition.conditionType != itemStashClass.unlockConditionTypes.none)
			{
				unlockEventObject event_obj = new unlockEventObject(curItem.type, curItem.itemCondition.conditionType, curItem.itemCondition.targetGoal, curItem.itemCondition.rewardType);
				// Must be set before any in-game completion, because conditionCompleted calls
				// managerCtrl.cleanUpEventObject.
				event_obj.SetManageCtrl(this);
				event_obj.SetupEvents(false);

				activeUnlockEvents.Add(event_obj);
			}
		}
	}
	/// <summary>
	/// Unsubscribes first, then removes the object from the list. It runs from inside an event
	/// handler during completion, and from OnRestartRoundUnlocks.
	/// </summary>
	public void cleanUpEventObject(unlockEventObject obj)
	{
		obj.DeleteObject();
		activeUnlockEvents.Remove(obj);
	}

	/// <summary>
	/// Watches one item's condition. SetupEvents(false) subscribes the single handler matching
	/// conditionType, and SetupEvents(true) removes that same handler. Each handler reads
	/// roundController counters, usually ongoing totals plus the current round, and calls
	/// conditionCompleted once the value reaches targetGoal.
	/// </summary>
	public class unlockEventObject
	{
		private itemUnlocksManager managerCtrl;

		public int targetGoal = 0;

		public itemStashClass.unlockConditionTypes conditionType;
		public itemStashClass.itemStashType itemType;
		public itemStashClass.unlockRewardTypes rewardType;

		/// <summary>
		/// True for objects built by setupConditionEvents. The temporary objects in
		/// checkItemUnlocksAlreadyCompleted set it to false, so they skip queueing and cleanup.
		/// </summary>
		public bool objectCreatedInGame = true;
		
		public unlockEventObject(itemStashClass.itemStashType item, itemStashClass.unlockConditionTypes type, int goal, itemStashClass.unlockRewardTypes reward)
		{
			itemType = item;
			conditionType = type;
			targetGoal = goal;
			rewardType = reward;
		}
		public void SetManageCtrl(itemUnlocksManager ctrl)
		{
			managerCtrl = ctrl;
		}
		/// <summary>
		/// false subscribes and true unsubscribes. Types with no case, such as none and
		/// itemDependancy, do nothing. Several types share one event: OnReportCollision serves
		/// cactus deaths, cliff deaths and both rock-trip kinds, and each handler simply re-reads
		/// its own counters.
		/// </summary>
		public void SetupEvents(bool deleteEvents)
		{
			switch(conditionType)
			{
			case itemStashClass.unlockConditionTypes.playerLevelReached : 
				
				if(deleteEvents)
				{
					EventManager.OnPlayerLevelUp -= OnPlayerLevelUpRun;
				}
				else
				{
					EventManager.OnPlayerLevelUp += OnPlayerLevelUpRun;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.runGoldCollected : 
				
				if(deleteEvents)
				{
					EventManager.OnPlayerGoldChange -= OnPlayerChangeGoldRun;
				}
				else
				{
					EventManager.OnPlayerGoldChange += OnPlayerChangeGoldRun;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalRunsPerformed : 
				
				if(deleteEvents)
				{
					EventManager.OnEndRound -= OnEndRoundTotalRuns;
				}
				else
				{
					EventManager.OnEndRound += OnEndRoundTotalRuns;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalMadnessModesSurvived : 
				
				if(deleteEvents)
				{
					EventManager.OnExitMadnessMode -= OnExitMadnessModeSurvivedTotal;
				}
				else
				{
					EventManager.OnExitMadnessMode += OnExitMadnessModeSurvivedTotal;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.cactusDeaths : 
				
				if(deleteEvents)
				{
					EventManager.OnReportCollision -= OnReportCollisionCactus;
				}
				else
				{
					EventManager.OnReportCollision += OnReportCollisionCactus;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.cliffDeaths : 
				
				if(deleteEvents)
				{
					EventManager.OnReportCollision -= OnReportCollisionCliff;
				}
				else
				{
					EventManager.OnReportCollision += OnReportCollisionCliff;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.runDistance : 
				
				if(deleteEvents)
				{
					EventManager.OnDistanceTravel -= OnDistanceTravelPerRun;
				}
				else
				{
					EventManager.OnDistanceTravel += OnDistanceTravelPerRun;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.runItemsCollected : 
				
				if(deleteEvents)
				{
					EventManager.OnCollectMadnessItem -= OnCollectMadnessItemPerRun;
				}
				else
				{
					EventManager.OnCollectMadnessItem += OnCollectMadnessItemPerRun;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.runRockTrips : 
				
				if(deleteEvents)
				{
					EventManager.OnReportCollision -= OnReportCollisionRockTrip;
				}
				else
				{
					EventManager.OnReportCollision += OnReportCollisionRockTrip;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalItemsCollected : 
				
				if(deleteEvents)
				{
					EventManager.OnCollectMadnessItem -= OnCollectMadnessItemTotal;
				}
				else
				{
					EventManager.OnCollectMadnessItem += OnCollectMadnessItemTotal;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalRockTrips : 
				
				if(deleteEvents)
				{
					EventManager.OnReportCollision -= OnReportCollisionRockTripTotal;
				}
				else
				{
					EventManager.OnReportCollision += OnReportCollisionRockTripTotal;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalRunDistance : 
				
				if(deleteEvents)
				{
					EventManager.OnDistanceTravel -= OnDistanceTravelTotal;
				}
				else
				{
					EventManager.OnDistanceTravel += OnDistanceTravelTotal;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalRocksDestroyed : 
				
				if(deleteEvents)
				{
					EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedRocks;
				}
				else
				{
					EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedRocks;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalCactusDestroyed : 
				
				if(deleteEvents)
				{
					EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCactus;
				}
				else
				{
					EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCactus;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.runPlayerJumps : 
				
				if(deleteEvents)
				{
					EventManager.OnPlayerJump -= OnPlayerJumpPerRun;
				}
				else
				{
					EventManager.OnPlayerJump += OnPlayerJumpPerRun;
				}
				
				break;
			case itemStashClass.unlockConditionTypes.totalPlayerJumps : 
				
				if(deleteEvents)
				{
					EventManager.OnPlayerJump -= OnPlayerJumpTotal;
				}
				else
				{
					EventManager.OnPlayerJump += OnPlayerJumpTotal;
				}
				
				break;
			}
		}

		/// <summary>
		/// For callers that have already compared a value with the goal; it completes
		/// unconditionally, using this object's objectCreatedInGame.
		/// </summary>
		public void checkConditionsOutsider()
		{
            conditionCompleted(objectCreatedInGame);
		}
		private void conditionCompleted()
		{
			conditionCompleted(objectCreatedInGame);

		}
		/// <summary>
		/// Returns during the tutorial before cleanup, so the handler stays subscribed and tests
		/// again on later events. Otherwise a gift reward saves the item with 2 and any other
		/// reward with 1, in each case only if the item is not yet purchased. When inGame, the item
		/// also joins the gifted or unlocked queue unless it is already in either one.
		/// </summary>
		private void conditionCompleted(bool inGame)
		{
			if (roundController.isTutorial)
			{
				return;
			}
			//save this object as unlocked in save data
			string type = Enum.GetName(typeof(itemStashClass.itemStashType), itemType);
			
			if(rewardType == itemStashClass.unlockRewardTypes.giftItem)
			{
				//if not purchased
				if(!gameController.retreiveItemHasBeenPurchased(type))
				{
					gameController.saveItemData(type, 2);

					// inGame is checked first, so instance is only used for in-game completions.
					if(inGame && !instance.checkIsItemInList(itemType))
					{
						itemsGiftedQue.Add(itemType);
					}
				}	
			}
			else
			{
				//if not purchased
				if(!gameController.retreiveItemHasBeenPurchased(type))
				{
					gameController.saveItemData(type, 1);
					
					//add to item que if in game
					if(inGame && !instance.checkIsItemInList(itemType))
					{
						itemsUnlockedQue.Add(itemType);
					}
				}
			}

			//check this item for dependant objects
			List<itemStashClass.itemData> depItems = itemStashController.collectAnyDependantItems(itemType);

			//if dependant found
			if(depItems != null && depItems.Count > 0 && rewardType == itemStashClass.unlockRewardTypes.giftItem)
			{
				// Dependants are unlocked only for gift rewards, are saved with 1, and go to the
				// unlocked queue rather than the gifted one.
				for(int loop = 0; loop < depItems.Count; loop++)
				{
					string depItemType = Enum.GetName(typeof(itemStashClass.itemStashType), depItems[loop].type);
					
					if(!gameController.retreiveItemHasBeenPurchased(depItemType))
					{
						gameController.saveItemData(depItemType, 1);
						
						//add to item que if in game
						if(inGame && !instance.checkIsItemInList(depItems[loop].type))
						{
							itemsUnlockedQue.Add(depItems[loop].type);
						}
					}
				}
			}

			//remove this as an event object so no multiple unlocks
			if(inGame)
			{
				// Unsubscribing here stops later events from completing this item again;
				// out-of-game objects were never subscribed.
				managerCtrl.cleanUpEventObject(this);
			}
		}
		/// <summary>
		/// Removes the one handler that SetupEvents(false) added for this condition type.
		/// </summary>
		public void DeleteObject()
		{
			SetupEvents(true);
		}

		public void OnPlayerLevelUpRun(int level)
		{
			if(level >= targetGoal)
			{
				conditionCompleted();
			}
		}
		/// <summary>
		/// Both arguments are unused: a goal of 500 completes once roundGoldCollected reaches 500,
		/// whatever gold change was reported.
		/// </summary>
		public void OnPlayerChangeGoldRun(int changeVal, int playerGold)
		{
			int roundGold = roundController.roundGoldCollected;

			if(roundGold >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnEndRoundTotalRuns()
		{
			int runCount = roundController.ongoingRunCount;
			
			if(runCount >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnExitMadnessModeSurvivedTotal()
		{
			//need to include any modes active this round
			int modesSurvived = roundController.ongoingMadnessModesSurvived + roundController.roundMadnessModesSurvived;
			
			if(modesSurvived >= targetGoal)
			{
				conditionCompleted();
			}
		}

		/// <summary>
		/// Per-run handler: only this round's jumps count, so 30 jumps in each of two rounds never
		/// meets a goal of 50. The total handler below adds ongoingPlayerJumps to the round count.
		/// </summary>
		public void OnPlayerJumpPerRun()
		{
			int pj = roundController.roundPlayerJumps;
			
			if(pj >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnPlayerJumpTotal()
		{
			int pj = roundController.ongoingPlayerJumps + roundController.roundPlayerJumps;
			
			if(pj >= targetGoal)
			{
				conditionCompleted();
			}
		}

		/// <summary>
		/// OnReportHazardDestroyed fires for every hazard type; only cactus reports reach the
		/// counter test.
		/// </summary>
		public void OnReportHazardDestroyedCactus(hazardController.hazardTypes type)
		{
			if(type == hazardController.hazardTypes.cactus)
			{
				int cD = roundController.ongoingCactusDestroyed + roundController.roundCactusDestroyed;
				
				if(cD >= targetGoal)
				{
					conditionCompleted();
				}
			}
		}
		/// <summary>
		/// Only rock reports reach the counter test on the shared hazard event.
		/// </summary>
		public void OnReportHazardDestroyedRocks(hazardController.hazardTypes type)
		{
			if(type == hazardController.hazardTypes.rock)
			{
				int rD = roundController.ongoingRocksDestroyed + roundController.roundRocksDestroyed;
				
				if(rD >= targetGoal)
				{
					conditionCompleted();
				}
			}
		}

		/// <summary>
		/// Runs on every collision report, whatever was hit, and re-checks the cactus death
		/// counters each time.
		/// </summary>
		public void OnReportCollisionCactus()
		{
			int cD = roundController.ongoingCactusDeaths + roundController.roundCactusDeaths;
			
			if(cD >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnReportCollisionCliff()
		{
			int cD = roundController.ongoingCliffDeaths + roundController.roundCliffDeaths;
			
			if(cD >= targetGoal)
			{
				conditionCompleted();
			}
		}
		/// <summary>
		/// Per-run: only this round's rock trips are compared with the goal.
		/// </summary>
		public void OnReportCollisionRockTrip()
		{
			int rT = roundController.roundRockTrips;
			
			if(rT >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnReportCollisionRockTripTotal()
		{
			int rT = roundController.ongoingRockTrips + roundController.roundRockTrips;
			
			if(rT >= targetGoal)
			{
				conditionCompleted();
			}
		}

		/// <summary>
		/// Compares the reported distance itself, so a single report at or above the goal completes
		/// it.
		/// </summary>
		public void OnDistanceTravelPerRun(float distance)
		{
			if(distance >= targetGoal)
			{
				conditionCompleted();
			}
		}
		/// <summary>
		/// Adds the reported distance to ongoingRunDistance: with a goal of 10000, 9500 ongoing and
		/// a report of 600, the sum 10100 completes it.
		/// </summary>
		public void OnDistanceTravelTotal(float distance)
		{
			float rD = roundController.ongoingRunDistance + distance;
			
			if(rD >= targetGoal)
			{
				conditionCompleted();
			}
		}

		/// <summary>
		/// Both arguments are unused; only this round's collected items are compared with the goal.
		/// </summary>
		public void OnCollectMadnessItemPerRun(float amount, Vector3 pos)
		{
			int rItems = roundController.roundItemsCollected;
			
			if(rItems >= targetGoal)
			{
				conditionCompleted();
			}
		}
		public void OnCollectMadnessItemTotal(float amount, Vector3 pos)
		{
			int rItems = roundController.ongoingItemsCollected + roundController.roundItemsCollected;
			
			if(rItems >= targetGoal)
			{
				conditionCompleted();
			}
		}
	}

	/// <summary>
	/// The gifted and unlocked queues restart at capacity 100 while the skills queue keeps its
	/// capacity; all three are new lists rather than cleared ones.
	/// </summary>
	public void resetQueItems()
	{
		itemsGiftedQue = new List<itemStashClass.itemStashType>(100);
		itemsUnlockedQue = new List<itemStashClass.itemStashType>(100);
        skillsUnlockedQue = new List<skillBaseClass.skillTypes>(skillsUnlockedQue.Capacity);
    }

    /// <summary>
    /// Returns whether the cycle panel is now shown. A cycle already running only reactivates the
    /// panel without passing the queues again. Otherwise a cycle starts only when some queue is
    /// non-empty, and then the flag is set and all three lists go to itemQuePromptCycle.instance.
    /// </summary>
    public bool showItemPromptCycle()
	{
		if(disableQueDisplay)
		{
			return false;
		}

		if(showingPromptCycle)
		{
			itemUnlocksMenuCycleRef.gameObject.SetActive(true);

			return true;
		}
		else if(itemsGiftedQue.Count > 0 || itemsUnlockedQue.Count > 0 || skillsUnlockedQue.Count > 0)
		{
			showingPromptCycle = true;
			itemUnlocksMenuCycleRef.gameObject.SetActive(true);

			//update prompt cycle
			itemQuePromptCycle ipcInst = itemQuePromptCycle.instance;
			ipcInst.SetupData(itemsGiftedQue, itemsUnlockedQue, skillsUnlockedQue);

			return true;
		}

		return false;
	}

	public bool isShowingQueuePrompt()
	{
		return showingPromptCycle;
	}

	private void OnEndRoundUnlocks()
	{	
	}

	/// <summary>
	/// Tears down every condition object, replaces the queues, and rebuilds with
	/// setupConditionEvents, which skips any item that has become unlocked in the meantime.
	/// </summary>
	private void OnRestartRoundUnlocks()
	{
		//clean up old events
		for(int loop = activeUnlockEvents.Count-1; loop >= 0; loop--)
		{
			// The loop runs backwards because each cleanup removes its entry from
			// activeUnlockEvents.
			cleanUpEventObject(activeUnlockEvents[loop]);
		}

		itemsGiftedQue = new List<itemStashClass.itemStashType>(itemsGiftedQue.Capacity);
		itemsUnlockedQue = new List<itemStashClass.itemStashType>(itemsUnlockedQue.Capacity);
        skillsUnlockedQue = new List<skillBaseClass.skillTypes>(skillsUnlockedQue.Capacity);

        activeUnlockEvents = new List<unlockEventObject>(activeUnlockEvents.Capacity);

		setupConditionEvents();
	}
}
