/*
 * Runs an items-category quest to miss a gold amount in total across rounds. The gold already
 * banked as missed becomes startValue and is added to targetGoal, so the target is an absolute
 * total. Each missed-gold event sums banked and current-round misses and compares the sum with
 * that target. The description shows the goal size and progress from the banked count.
 */
using UnityEngine;

public class questGoldMissedTally : questObject {
	
	public questGoldMissedTally(){
		
		groupType = questManager.categoryTypes.items;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 100f;
		goalLevelMult 	= 20f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingGoldMissed;
		
		// Example: a base target of 140 with 60 gold already missed gives targetGoal 200. The
		// header shows Round(200 - 60) = 140.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnPlayerMissedGold -= OnPlayerMissedGoldTotal;
			return;
		}
		
		EventManager.OnPlayerMissedGold += OnPlayerMissedGoldTotal;
		
	}
	
	
	/// <summary>
	/// The missed argument is ignored, and both counters are reread on every call.
	/// </summary>
	public void OnPlayerMissedGoldTotal(float missed){
		
		int goldMissed 			= roundController.ongoingGoldMissed + roundController.roundGoldMissed;
		
		float goldMissedFloat	= goldMissed;
		
		if (goldMissedFloat >= targetGoal) {
			
			questCompleted();
			return;
			
		}
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconItems;
		
	}
	
	
	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0] = "Miss " + Mathf.Round(targetGoal - startValue).ToString() + " gold";
		
		int value = roundController.ongoingGoldMissed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// Until banked misses exceed startValue, the second line stays "--".
		if (roundController.ongoingGoldMissed > startValue) {
			
			returnArray[1] = "Miss another " + showValue + " gold to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questGoldMissedTally
