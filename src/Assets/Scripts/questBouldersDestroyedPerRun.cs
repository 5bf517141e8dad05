/*
 * Runs a hazards-category quest to destroy a number of boulders within one run. startValue stays 0
 * and the goal is not offset. OnReportHazardDestroyedBoulderRun therefore compares only this
 * round's boulder count with targetGoal each time a boulder is reported destroyed.
 * recordBestAttemptTowardsGoal keeps the highest round count seen, and getQuestDescriptionData
 * shows that best once it is above zero.
 */
using UnityEngine;

public class questBouldersDestroyedPerRun : questObject {
	
	public questBouldersDestroyedPerRun(){
		
		groupType = questManager.categoryTypes.hazards;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 4f;
		goalLevelMult 	= 0.5f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		// Passing false twice adds the handler twice, so it would run twice per event. Each
		// subscription needs its own call with true to remove it.
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedBoulderRun;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedBoulderRun;
		
	}
	
	
	public void OnReportHazardDestroyedBoulderRun(hazardController.hazardTypes type){
		
		// The destroyed-hazard event is raised for every hazard kind, so any other type is ignored
		// here.
		if(type == hazardController.hazardTypes.boulder){
			
			int bouldersDestroyed 			= roundController.roundBouldersDestroyed;
			
			float bouldersDestroyedFloat	= bouldersDestroyed;
			
			if (bouldersDestroyedFloat >= targetGoal) {
				
				questCompleted();
				return;
				
			}
			
		}
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconHazards;
		
	}
	
	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0]  = "Destroy " + Mathf.Round(targetGoal).ToString() + " boulders in a single run";
		
		// Until a best is recorded the second line stays "--", and this quest never changes the
		// third entry from "0".
		if (bestAttempt > 0f) {
			
			returnArray[1] = "Best: " + Mathf.Floor(bestAttempt).ToString() + " boulders destroyed";
			
		}
		
		return returnArray;

	} // getQuestDescriptionData


	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundBouldersDestroyed) {
			bestAttempt = roundController.roundBouldersDestroyed;
		}
		
	} // recordBestAttemptTowardsGoal

}
