/*
 * Runs an items-category quest to miss a gold amount within one run. startValue is 0, so the goal
 * is not offset. On each missed-gold event, OnPlayerMissedGoldRun compares
 * roundController.roundGoldMissed with targetGoal. recordBestAttemptTowardsGoal keeps the highest
 * round total, and getQuestDescriptionData shows it once it is above zero.
 */
using UnityEngine;

public class questGoldMissedPerRun : questObject {
	
	public questGoldMissedPerRun(){
		
		groupType = questManager.categoryTypes.items;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		goalBase 		= 30f;
		goalLevelMult 	= 5f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnPlayerMissedGold -= OnPlayerMissedGoldRun;
			return;
		}
		
		EventManager.OnPlayerMissedGold += OnPlayerMissedGoldRun;
		
	}
	
	
	public void OnPlayerMissedGoldRun(float missed){
		
		// The missed argument is not used. The check reads the round's running total instead of
		// adding the amount passed in.
		float goldMissed 		= roundController.roundGoldMissed;
		

		if (goldMissed >= targetGoal) {
			
			questCompleted();
			return;
			
		}
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconItems;
		
	}

	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundGoldMissed) {
			bestAttempt = roundController.roundGoldMissed;
		}
		
	} // recordBestAttemptTowardsGoal


	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		// The third entry stays "0" for this quest, and only the header and best line change.
		returnArray[0]  = "Miss " + Mathf.Round(targetGoal).ToString() + " gold in a single run";
		
		if (bestAttempt > 0f) {
			
			returnArray[1] = "Best gold missed: " + Mathf.Round(bestAttempt).ToString();
			
		}

		return returnArray;
		
	} // getQuestDescriptionData


} // questGoldMissedPerRun
