/*
 * Keeps a fixed set of active quests, one per slot, and a pool of goal types not yet handed out,
 * persisting both in PlayerPrefs. Setup loads the pool, subscribes to round events, restores saved
 * quests and, once the player reaches the minimum level, fills empty slots. New quests are drawn
 * from the pool, preferring goal types whose category no other slot holds. Each is given a reward
 * from the player's next-level XP, subscribed to its own events and saved at once. Round events
 * snapshot progress and best attempts, and disabling the component unsubscribes and drops every
 * quest instance.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class questManager : MonoBehaviour {

	public enum categoryTypes {
		wildlife,
		hazards,
		skills,
		running,
		items,
		general
	};

	public enum questGoalTypes	{
		perRunItemsCollected,
		perRunDistance,
		tallyItemsCollected,
		tallyRunDistance,
		perRunRockTrips,
		tallyBullKnockedOut,
		perRunPlayerJumps,
		tallyRockTrips,
		tallyRocksDestroyed,
		tallyCactusDestroyed,
		perRunMadnessModesSurvived,
		perRunGoldCollected,
		tallyBouldersDestroyed,
		perRunGoldMissed,
		tallyPlayerJumps,
		tallyGoldMissed,
		perRunBouldersDestroyed,
		tallyCoyoteKnockedOut,
		tallyBanditsCaught,
		tallyVultureKnockedOut,
	};

	/// <summary>
	/// Level 1 needs 4 XP under playerXPController's thresholds, so quests appear after the first 4
	/// XP.
	/// </summary>
	public static int minLevelToEnableQuests = 1;

	public UIButton			questIconWildlife;
	public UIButton			questIconHazards;
	public UIButton			questIconSkills;
	public UIButton			questIconRunning;
	public UIButton			questIconItems;
	public UIButton			questIconGeneral;

	public  static questManager 		instance;

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so this flag stops setup running
	/// twice; later re-enables rerun setup because OnDisable discards the quests.
	/// </summary>
	private bool							hasStarted = 				false;

	/// <summary>
	/// The list's capacity, 3 here, is used as the number of quest slots by createFirstTimeQuests,
	/// loadQuestData and the clearing path.
	/// </summary>
	private List<questObject> 				activeQuests = 				new List<questObject>(3);
	private List<questGoalTypes> 			questsAvailableToCreate = 	new List<questGoalTypes>(4) ;		//quest types not yet picked up

	private string seperator = "|";


	void Awake () {
		instance = this;
	}

	void Start () {
		hasStarted = true;
		performSetup();
	}

	void OnEnable () {
		if (hasStarted)
			performSetup();
	}

	void OnDisable () {
		setupEventSubscriptions(false);
	}

	/// <summary>
	/// The pool is loaded before quests are restored and created, because createNewQuestObject
	/// draws from it and saves it.
	/// </summary>
	void performSetup () {
		loadQuestPool();
		setupEventSubscriptions(true);

		//try load quests
		loadQuestData ();
		createFirstTimeQuests();

	}

	void setupEventSubscriptions (bool add) {
		if (add) {
			EventManager.OnEndRound +=						HandleOnEndRound;
			EventManager.OnRoundIntroComplete +=			HandleOnRoundIntroComplete;
			EventManager.OnPlayerLevelUp +=					HandleOnPlayerLevelUp;
			
		} else {
			EventManager.OnEndRound -=						HandleOnEndRound;
			EventManager.OnRoundIntroComplete -=			HandleOnRoundIntroComplete;
			EventManager.OnPlayerLevelUp -=					HandleOnPlayerLevelUp;
			
		
			clearAllQuestObjectInstances();
		}
	}

	/// <summary>
	/// A level-up creates quests only when none exist, so an existing set is not replaced.
	/// </summary>
	void HandleOnPlayerLevelUp (int val) {
		if (val > 0 && activeQuests.Count <= 0)
			createFirstTimeQuests(); 	//exclusion used for first time players
	}

	/// <summary>
	/// Stores each quest's current progress fraction as its baseline, so
	/// getQuestRequireProgressUpdate later reports quests that advanced during this round.
	/// </summary>
	void HandleOnRoundIntroComplete () {

		//update quest progress from last
		
		for (int i = 0; i< activeQuests.Count; i++) {
			string[] strArray = getQuestDescriptionData(i);
			questObject qo		= activeQuests[i];
			qo.prevRoundProgress = float.Parse( strArray[2] );
		}

		saveQuestData();
	}

	void HandleOnEndRound () {
		recordBestAttemptTowardsGoal(); //when rounds end record the progress as the best effort
	}


	//public methods

	public int getQuestCount () {
		return activeQuests.Count;
	}

	public questObject getQuestDataByIndex (int index) {
		return activeQuests[index];
	}

	public questObject getQuestFlaggedComplete () {
		for (int i=0; i<activeQuests.Count; i++) {
			if (activeQuests[i].flagCompleted)
				return activeQuests[i];
		}
		
		return null;
	}

	public void setPrevProgressToCurrentProgress (int index) {
		string[] strArray = getQuestDescriptionData(index);
		questObject qo		= activeQuests[index];
		qo.prevRoundProgress = float.Parse( strArray[2] );
	}

	/// <summary>
	/// Returns the first quest whose current progress exceeds its stored baseline, or null;
	/// getQuestProgressUpdate below returns the matching fraction by the same scan, or 0 when none
	/// has advanced.
	/// </summary>
	public questObject getQuestRequireProgressUpdate () {

		for (int i =0; i<activeQuests.Count; i++) {
			string[] strArray = getQuestDescriptionData(i);
			float currProgress = float.Parse(strArray[2]);
			float prevProgress = activeQuests[i].prevRoundProgress;

			if (currProgress > prevProgress) {
				return activeQuests[i];
			}
		}

		return null;
	}

	public float getQuestProgressUpdate () {

		for (int i =0; i<activeQuests.Count; i++) {
			string[] strArray = getQuestDescriptionData(i);
			float currProgress = float.Parse(strArray[2]);
			float prevProgress = activeQuests[i].prevRoundProgress;

			if (currProgress > prevProgress) {
				return currProgress;
			}
		}

		return 0;
	}


	/// <summary>
	/// Each quest records its best attempt and is saved straight away.
	/// </summary>
	private void recordBestAttemptTowardsGoal () {
		//check if any quests are active
		if (activeQuests.Count > 0) {
			for (int i=0; i<activeQuests.Count; i++) {
				questObject qo 		= activeQuests[i];

				qo.recordBestAttemptTowardsGoal();
				saveSpecificQuestData (i);

			}
		}
	}


	/// <summary>
	/// With no active quests it returns three null entries rather than the quest's defaults.
	/// </summary>
	public string[] getQuestDescriptionData (int index) {
		string[] strArray = new string[3];

		if (activeQuests.Count > 0) {
			questObject qo 		= activeQuests[index];
			strArray	= qo.getQuestDescriptionData();
		}

		return strArray;
	}

	public bool checkAnyQuestsComplete () {
		
		for (int i=0; i<activeQuests.Count; i++) {
			if (activeQuests[i].flagCompleted) {
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Fills every slot only when the player is at least minLevelToEnableQuests and no quest is
	/// active, creating slots 0, 1 and 2 in order.
	/// </summary>
	public void createFirstTimeQuests () {
		//do not create until player reaches level

		//first time
		playerXPController.levelData currLvl = playerXPController.getPlayerCurrentLevel();
		if (currLvl.level >= minLevelToEnableQuests) {

			if (activeQuests.Count == 0) {
				int amount = activeQuests.Capacity;


				for (int i=0; i<amount;i++) {
					createNewQuestObject(i);
				}
			}
		}
		
	}

	/// <summary>
	/// Writes each pool entry's name followed by the separator, giving for example
	/// "tallyRockTrips|perRunGoldMissed|".
	/// </summary>
	public void saveQuestPool () {
		string str = string.Empty;
		
		for (int i = 0; i<questsAvailableToCreate.Count; i ++) {
			string pool = Enum.GetName(typeof(questGoalTypes), questsAvailableToCreate[i]);
			str += pool;
			str += seperator;
		}

		PlayerPrefs.SetString("questsAvailableToCreate", str);
	}

	/// <summary>
	/// An existing key replaces the pool; without one the current list is kept.
	/// </summary>
	public void loadQuestPool () {
		if (PlayerPrefs.HasKey("questsAvailableToCreate")) {
			string str = PlayerPrefs.GetString("questsAvailableToCreate");
			string[] strArray = str.Split( char.Parse(seperator) );

			questsAvailableToCreate = new List<questGoalTypes>();

			for ( int i =0; i< strArray.Length; i ++) {
				if (strArray[i].Length > 1) {	//there seems to be a single letter entry! check against that
					questGoalTypes type = (questGoalTypes)Enum.Parse(typeof(questGoalTypes), strArray[i]);
					questsAvailableToCreate.Add(type);
				}
			}
		} 
	}

	/// <summary>
	/// Refills only an empty pool, with every goal type no active quest already holds.
	/// </summary>
	public void resetQuestPool () {
		if (questsAvailableToCreate.Count == 0) {
			foreach (questGoalTypes questType in Enum.GetValues(typeof(questGoalTypes))) {
				//skip if exist
				if (!questTypeAlreadyInPlay(questType)) {
					questsAvailableToCreate.Add(questType);
				}
			}	
		}
	}

	public void removeQuestFromPool(int poolIndexToRemove) {
		questsAvailableToCreate.RemoveAt(poolIndexToRemove);

	}

	/// <summary>
	/// Candidates are pool entries whose category is not held by another slot; the slot being
	/// filled is left out of that check. The first candidate in pool order is chosen, not a random
	/// one.
	/// </summary>
	public void createNewQuestObject (int index) {
		resetQuestPool();

		//build exclusion list
		List<questExclusion> exclusionList = new List<questExclusion>(5);

		for (int i = 0; i< questsAvailableToCreate.Count; i++) {
		
			// These instances are used only to read their category and are never subscribed to
			// events.
			questObject qoCheck = getQuestChildClass(questsAvailableToCreate[i]);

			if ( !questGroupTypeAlreadyInPlay(index, qoCheck.groupType) ) {
				questExclusion qe 		= new questExclusion(i,  questsAvailableToCreate[i]);
				exclusionList.Add ( qe);
			}
		}

		//default to anything not being played if all the group types are already in play in a category
		if (exclusionList.Count == 0) {

			// When every candidate's category is taken, the first pool entry not held by any slot
			// is used, and failing that a random pool entry.
			int excludeIndex = -1;
			for (int i = 0; i < questsAvailableToCreate.Count; i ++) {
				if (! questTypeAlreadyInPlay (questsAvailableToCreate[i])) {
					excludeIndex = i;
					break;
				}
			}

			if (excludeIndex > -1) {
				questExclusion qe 		= new questExclusion(excludeIndex, questsAvailableToCreate[excludeIndex] );
				exclusionList.Add ( qe);
			
			} else {
				int politeRandonm = UnityEngine.Random.Range(0,questsAvailableToCreate.Count);
				questExclusion qe 		= new questExclusion(politeRandonm, questsAvailableToCreate[politeRandonm]);
				exclusionList.Add ( qe);
			}
		
		}
		
		//grab chosen quest
		int indexToRemove = exclusionList[0].indexToRemove;
		questGoalTypes typeSelected	= exclusionList[0].questType;
		questObject qo 		= getQuestChildClass(typeSelected);

		// Each candidate recorded its pool position, so removing by that index takes out exactly
		// the chosen type.
		removeQuestFromPool(indexToRemove);

		//build info
		playerXPController.levelData playerLevel = playerXPController.getPlayerCurrentLevel();
		// The reward is a quarter of the XP needed to leave the current level, passed through
		// roundingMethods.roundIVXLC; at level 3 that is 7 × 0.25 = 1.75 before rounding.
		float levelMax		= playerXPController.instance.getXpRequiredForNextLevel(playerLevel.level);
		float prize			= roundingMethods.roundIVXLC(levelMax * 0.2500001f);

		qo.Init( typeSelected, prize );
		qo.index = index;
		
		// Inserts when the slot lies past the end of the list and overwrites otherwise; inserting
		// above Count would throw, so slots must be filled in order.
		if ( (activeQuests.Count - 1) < index)
			activeQuests.Insert(index, qo);
		else
			activeQuests[index] = qo;
		
		qo.SetupEvents(false);
		
		// Saving the quest and the pool here lets a new quest persist before the next round event.
		saveSpecificQuestData(index);
		saveQuestPool();
		
	}

	/// <summary>
	/// Every questGoalTypes member has a case here; the default leaves a plain questObject, whose
	/// category is the enum's default, wildlife.
	/// </summary>
	private questObject getQuestChildClass (questGoalTypes type) {

		questObject qo = new questObject();
		switch (type) {
			
			case (questGoalTypes.perRunDistance) : 		
				qo = new questRunPerRun();
				break;

			case (questGoalTypes.perRunItemsCollected) : 		
				qo = new questItemsPerRun();
				break;

			case (questGoalTypes.tallyItemsCollected) : 		
				qo = new questItemsTally();
				break;

			case (questGoalTypes.tallyRunDistance) : 		
				qo = new questRunTally();
				break;

			case (questGoalTypes.perRunBouldersDestroyed):
				qo = new questBouldersDestroyedPerRun();
				break;

			case (questGoalTypes.perRunGoldMissed):
				qo = new questGoldMissedPerRun();
				break;

			case (questGoalTypes.perRunRockTrips):
				qo = new questRockTripsPerRun();
				break;


			case (questGoalTypes.tallyRockTrips):
				qo = new questRockTripsTally();
				break;

			
			case (questGoalTypes.perRunPlayerJumps):
				qo = new questJumpsPerRun();
				break;


			case (questGoalTypes.tallyPlayerJumps):
				qo = new questJumpsTally();
				break;

			case (questGoalTypes.tallyRocksDestroyed):
				qo = new questRocksDestroyedTally();
				break;

			case (questGoalTypes.tallyCactusDestroyed):
				qo = new questCactusDestroyedTally();
				break;

			case (questGoalTypes.perRunMadnessModesSurvived):
				qo = new questMadnessModesSurvivedPerRun();
				break;

			case (questGoalTypes.perRunGoldCollected):
				qo = new questGoldCollectedPerRun();
				break;

			case (questGoalTypes.tallyBouldersDestroyed):
				qo = new questBouldersDestroyedTally();
				break;

			case (questGoalTypes.tallyCoyoteKnockedOut):
				qo = new questCoyoteKnockedOutTally();
				break;

			case (questGoalTypes.tallyBullKnockedOut):
				qo = new questBullKnockedOutTally();
				break;

			case (questGoalTypes.tallyVultureKnockedOut):
				qo = new questVultureKnockedOutTally();
				break;

			case (questGoalTypes.tallyBanditsCaught):
				qo = new questBanditCaughtTally();
				break;

			case (questGoalTypes.tallyGoldMissed):
				qo = new questGoldMissedTally();
				break;



			default :
				break;
		}

		return qo;
	}

	/// <summary>
	/// Null slots and the slot at indexIgnore are skipped; passing -1 checks every slot.
	/// </summary>
	public bool questGroupTypeAlreadyInPlay (int indexIgnore, categoryTypes groupToCheck) {
		bool groupInPlay = false;
		for (int i=0; i<activeQuests.Count; i++) {

			if (i != indexIgnore && activeQuests[i] != null) {
				if (activeQuests[i].groupType == groupToCheck)
					groupInPlay = true;
			}
			
		}
		
		return groupInPlay;
	}

	public bool questTypeAlreadyInPlay (questGoalTypes typeToCheck) {
		bool questTypeInPlay = false;
		for (int i=0; i<activeQuests.Count; i++) {
			
			if (activeQuests[i] != null) {
				if ( activeQuests[i].goalType == typeToCheck)
					questTypeInPlay = true;
			}
			
		}
		
		return questTypeInPlay;
	}

	/// <summary>
	/// Converts the reward to gold at 100 per unit before roundingMethods.ceilXLC, so a reward of 2
	/// starts from 200.
	/// </summary>
	public int calculateGoldSkipCost (float reward) {
		float goldConversion = reward * 100;
		int valueCeil = (int)roundingMethods.ceilXLC(goldConversion);
		return valueCeil;
	}

	#region saving and loading

	/// <summary>
	/// Restores each slot whose type key exists, rebuilding the subclass from its type and then
	/// overwriting the goal Init computed with the saved start and goal values.
	/// </summary>
	public void loadQuestData() {

		activeQuests = new List<questObject>(activeQuests.Capacity );
		
		for (int i = 0; i< activeQuests.Capacity; i++) {
			
			if (PlayerPrefs.HasKey("quest" + i + "_type")) {
				string str					= PlayerPrefs.GetString("quest"+ i +"_type");
				questGoalTypes type		= 	(questGoalTypes)Enum.Parse(typeof(questGoalTypes), str);
				float start					= PlayerPrefs.GetFloat("quest" + i + "_start");
				float goal					= PlayerPrefs.GetFloat("quest" + i + "_goal");
				float prize					= PlayerPrefs.GetFloat("quest" + i + "_reward");
				float preprogress			= PlayerPrefs.GetFloat("quest" + i + "_preprogress");
				float bestAttempt			= PlayerPrefs.GetFloat("quest" + i + "_bestattempt");

				questObject qo 				= getQuestChildClass(type); 
				qo.Init( type, prize );

				qo.startValue				= start;
				qo.targetGoal				= goal;
				qo.prevRoundProgress		= preprogress;
				qo.index					= i; 		//cache the index
				
				qo.SetBestAttemptForQuest( bestAttempt );

				activeQuests.Insert(i, qo);
				qo.SetupEvents(false);

			}
		}
	}
	
	public void saveQuestData() {
		if (activeQuests.Count > 0) {
			
			for (int i = 0; i< activeQuests.Count; i++) {
				saveSpecificQuestData(i);
			}
		}
		
	}

	/// <summary>
	/// Keys are "quest" plus the slot number and a field suffix, such as "quest0_goal";
	/// loadQuestData reads the same keys.
	/// </summary>
	public void saveSpecificQuestData (int i) {
		
		
		string str			= Enum.GetName( typeof(questGoalTypes), activeQuests[i].goalType);
		
		PlayerPrefs.SetString("quest" + i + "_type",		str);
		PlayerPrefs.SetFloat("quest" + i + "_start",		activeQuests[i].startValue);
		PlayerPrefs.SetFloat("quest" + i + "_goal",			activeQuests[i].targetGoal);
		PlayerPrefs.SetFloat("quest" + i + "_reward",		activeQuests[i].rewardValue);
		PlayerPrefs.SetFloat("quest" + i + "_preprogress",	activeQuests[i].prevRoundProgress);
		PlayerPrefs.SetFloat("quest" + i + "_bestattempt",	activeQuests[i].bestAttempt);
	}

	#endregion saving and loading

	/// <summary>
	/// Walks backwards and cleans each quest in shutdown mode so no replacement is created, then
	/// starts an empty list of the same capacity.
	/// </summary>
	private void clearAllQuestObjectInstances () {
		//unsubscribe from event manager
		
		for (int i = activeQuests.Count -1; i>=0; i--) {
			cleanUpQuestObject( activeQuests[i], true);
		}
		
		activeQuests = new List<questObject>(activeQuests.Capacity);
	}

	/// <summary>
	/// Unsubscribes the quest's handlers and empties its slot; outside shutdown a new quest is
	/// created in that same slot at once.
	/// </summary>
	public void cleanUpQuestObject (questObject obj, bool managerShuttingDown) {
		
		int indexToReplace = obj.index;
		obj.DeleteObject();
		
		activeQuests[indexToReplace] = null;
		
		if (!managerShuttingDown) {
			createNewQuestObject(indexToReplace);	//change it up
		}
	}

	void Update () {
	}


	/// <summary>
	/// Pairs a candidate goal type with its position in the pool so the chosen entry can be removed
	/// by index.
	/// </summary>
	public class questExclusion {

		public questGoalTypes 	questType;
		public int				indexToRemove;

		public questExclusion(int i, questGoalTypes t){
			questType		= t;
			indexToRemove	= i;
		}
	}
	
}
