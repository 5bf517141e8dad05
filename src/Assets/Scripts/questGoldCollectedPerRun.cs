/*
 * Runs an items-category quest to collect a gold amount within one run. The goal is not offset,
 * because startValue is 0. This class checks the goal only when the player dies, comparing that
 * round's gold with targetGoal. recordBestAttemptTowardsGoal keeps the highest round gold seen,
 * and the description shows it once it is above zero.
 */
using UnityEngine;

public class questGoldCollectedPerRun : questObject {
	
	public questGoldCollectedPerRun(){
		
		groupType = questManager.categoryTypes.items;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		goalBase 		= 80f;
		goalLevelMult 	= 15f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnPlayerDie -= OnPlayerDieGold;
			return;
		}
		
		EventManager.OnPlayerDie += OnPlayerDieGold;
		
	}
	
	
	public void OnPlayerDieGold(){
		
		// Because the check runs at death, gold collected past the target mid-run is only tested
		// here when the run ends.
		float goldCollected 		= roundController.roundGoldCollected;
		


		if (goldCollected >= targetGoal) {
			
			questCompleted();
			return;
			
		}
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconItems;
		
	}

	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundGoldCollected) {
			bestAttempt = roundController.roundGoldCollected;
		}
		
	} // recordBestAttemptTowardsGoal


	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0]  = "Collect " + Mathf.Round(targetGoal).ToString() + " gold in a single run";
		
		if (bestAttempt > 0f) {
			
			// Round, not Floor, is used for the best gold. For example, 79.6 shows as 80.
			returnArray[1] = "Best gold collected: " + Mathf.Round(bestAttempt).ToString();
			
		}

		return returnArray;
		
	} // getQuestDescriptionData
	
} // questGoldCollectedPerRun
