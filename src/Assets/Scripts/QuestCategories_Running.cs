/*
 * Defines three quest types that watch distance and item-collection events and set their
 * completion flag once a goal is reached. Each type scales its goal from the player's level in
 * createQuestGoalTarget. The tally types then add the lifetime total so the goal becomes an
 * absolute figure, while the per-run type counts only the current round. The event handlers
 * compare the live total with that goal, and getQuestDescriptionData builds the header,
 * remaining-amount text and progress fraction that questManager reads.
 */
using UnityEngine;

public class questRunTally : questObject {
	
	public  questRunTally () {
		groupType			= questManager.categoryTypes.running;
	}
	
	/// <summary>
	/// Goal is 900 yards plus 600 per level above 1; at level 3 that is 2100, and with 5000 yards
	/// already run the stored targetGoal becomes 7100.
	/// </summary>
	protected override  void createQuestGoalTarget() {
		
		goalBase			= 900;
		goalLevelMult		= 600;
		
		base.createQuestGoalTarget();
		startValue 			= roundController.ongoingRunDistance;
		targetGoal 			+= startValue;
		
	}
	
	public override  void SetupEvents(bool deleteEvents ) {
		
		if (deleteEvents) {
			EventManager.OnDistanceTravel -=					OnDistanceTravelTotal;
		} else {
			EventManager.OnDistanceTravel +=					OnDistanceTravelTotal;
		}
	}

	/// <summary>
	/// The event's distance is added to the lifetime distance before comparing. Once the goal is
	/// passed, questCompleted runs on every later event but only sets the flag the first time.
	/// </summary>
	public void OnDistanceTravelTotal (float distance) {
		float val = roundController.ongoingRunDistance + distance;
		float curr = val;
		if (curr >= targetGoal)
			questCompleted();
	}
	
	
	public override UIButton getQuestCategoryIcon () {
		return questManager.instance.questIconRunning;
	}
	
	/// <summary>
	/// With startValue 5000, targetGoal 7100 and 6000 yards run, the header reads 2100 yards, the
	/// remaining text reads 1100 and the progress string is 1000/2100, about 0.476.
	/// </summary>
	public override string[] getQuestDescriptionData () {
		string[] strArray = new string[3];
		
		//default
		strArray[0]			= string.Empty;	//header
		strArray[1]			= "--";			//description
		strArray[2]			= "0";			//progress percentage
		
		//header
		strArray[0]				= "Run " + Mathf.Round( (targetGoal-startValue) ).ToString() + " yards";
		
		//description
		float currValue			= roundController.ongoingRunDistance;
		float distRemaining		= checkGoalTargetRemaining( currValue, targetGoal, startValue );
		
		// The remaining-distance line appears only after some distance has been added since the
		// quest began; until then the "--" default stays.
		if 	(roundController.ongoingRunDistance > startValue) {
			strArray[1]				= "Run another " + distRemaining + " yards to complete";
		}
		
		//progress/meter
		strArray[2]				= getQuestDescriptionPercent(currValue);
		
		return strArray;
	}
}



public class questItemsPerRun : questObject {
	
	public 	questItemsPerRun () {
		groupType			= questManager.categoryTypes.items;
	}
	
	
	
	/// <summary>
	/// Goal is 40 items plus 5 per level above 1, and startValue stays 0 because only the current
	/// round's items count.
	/// </summary>
	protected override void createQuestGoalTarget() {
		
		goalBase			= 40;
		goalLevelMult		= 5;
		
		base.createQuestGoalTarget();
		startValue 			= 0;
	}
	
	public override void SetupEvents(bool deleteEvents ) {
		
		if (deleteEvents) {
			EventManager.OnPlayerCollectItem -=					OnPlayerCollectItemRun;
		} else {
			EventManager.OnPlayerCollectItem +=					OnPlayerCollectItemRun;
		}
		
	}
	
	/// <summary>
	/// Compares the round's own item count, not the lifetime total, so progress starts again each
	/// round.
	/// </summary>
	public void OnPlayerCollectItemRun (itemController.itemTypes itemType) {
		int val = roundController.roundItemsCollected;
		float curr = val;
		if (curr >= targetGoal)
			questCompleted();
	}
	
	public override UIButton getQuestCategoryIcon () {
		return questManager.instance.questIconItems;
	}
	
	/// <summary>
	/// Keeps the highest single-round count; questManager calls this when a round ends and then
	/// saves it.
	/// </summary>
	public override void recordBestAttemptTowardsGoal () {
		if (bestAttempt < (float)roundController.roundItemsCollected) {
			bestAttempt = (float)roundController.roundItemsCollected;
		}
	}
	
	/// <summary>
	/// The progress entry keeps its "0" default here, so questManager's progress comparisons see no
	/// increase for this quest.
	/// </summary>
	public override string[] getQuestDescriptionData () {
		string[] strArray = new string[3];
		
		//default
		strArray[0]			= string.Empty;	//header
		strArray[1]			= "--";			//description
		strArray[2]			= "0";			//progress percentage
		
		//header
		strArray[0]					=  "Collect " + Mathf.Round(targetGoal).ToString() + " items in a single run";
		
		//description
		if (bestAttempt > 0)
			strArray[1]					=  "Best items collected: " + Mathf.Round(bestAttempt).ToString();
		
		return strArray;
	}
}

public class questItemsTally : questObject {
	public 	questItemsTally () {
		groupType			= questManager.categoryTypes.items;
	}
	
	/// <summary>
	/// Goal is 100 items plus 20 per level above 1, offset by the lifetime item count, so at level
	/// 2 with 300 items collected the target is 420.
	/// </summary>
	protected override void createQuestGoalTarget() {
		
		goalBase			= 100;
		goalLevelMult		= 20;
		
		base.createQuestGoalTarget();
		startValue			= roundController.ongoingItemsCollected;
		targetGoal 			+= startValue;
	}
	
	public override void SetupEvents(bool deleteEvents ) {
		if (deleteEvents) {
			EventManager.OnPlayerCollectItem -=					OnPlayerCollectItemTotal;
		} else {
			EventManager.OnPlayerCollectItem +=					OnPlayerCollectItemTotal;
		}
		
	}
	
	/// <summary>
	/// Adds the current round's items to the stored lifetime count before comparing with the
	/// absolute goal.
	/// </summary>
	public void OnPlayerCollectItemTotal (itemController.itemTypes itemType) {
		int itemVal = roundController.ongoingItemsCollected + roundController.roundItemsCollected;
		float curr = itemVal;
		if (curr >= targetGoal)
			questCompleted();
	}
	
	public override UIButton getQuestCategoryIcon () {
		return questManager.instance.questIconItems;
	}
	
	public override string[] getQuestDescriptionData () {
		string[] strArray = new string[3];
		
		//default
		strArray[0]			= string.Empty;	//header
		strArray[1]			= "--";			//description
		strArray[2]			= "0";			//progress percentage
		
		//header
		strArray[0]				=  "Collect " + Mathf.Round( (targetGoal-startValue) ).ToString() + " items";
		
		//description
		float currValue			= roundController.ongoingItemsCollected;
		// The text and meter use only ongoingItemsCollected, without the round's items that the
		// completion check adds.
		float remaining      	= checkGoalTargetRemaining( currValue, targetGoal, startValue);
		
		if (roundController.ongoingItemsCollected > startValue) {
			strArray[1]				=  "Collect another " + remaining + " items to complete";
		}
		
		//meter
		strArray[2]				= getQuestDescriptionPercent(currValue);
		
		return strArray;
	}
}
