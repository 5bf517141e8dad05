/*
 * Runs a hazards-category quest to destroy a number of cacti in total across rounds.
 * createQuestGoalTarget sets goalBase 30 and goalLevelMult 25, calls the base, and then offsets
 * targetGoal by the cacti already banked. OnReportHazardDestroyedCactus is attached or removed
 * through SetupEvents and reacts only to cactus reports. It completes the quest when banked plus
 * current-round cacti reach the target. The UI text is built from the same three values.
 */
using UnityEngine;

public class questCactusDestroyedTally : questObject {
	
	public questCactusDestroyedTally(){
		
		groupType = questManager.categoryTypes.hazards;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 30f;
		goalLevelMult 	= 25f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingCactusDestroyed;
		
		// If the base call leaves targetGoal at 55 and 120 cacti are banked, the target becomes
		// 175. The header shows Round(175 - 120) = 55.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCactus;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCactus;
		
	}
	
	
	public void OnReportHazardDestroyedCactus(hazardController.hazardTypes type){
		
		if(type == hazardController.hazardTypes.cactus){
			
			int cactusDestroyed 		= roundController.ongoingCactusDestroyed + roundController.roundCactusDestroyed;
			
			float cactusDestroyedFloat	= cactusDestroyed;
			
			// The int sum is held in a float only so it can be compared with the float targetGoal.
			if (cactusDestroyedFloat >= targetGoal) {
				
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
		
		returnArray[0] = "Destroy " + Mathf.Round(targetGoal - startValue).ToString() + " Cacti";
		
		int value = roundController.ongoingCactusDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// The "another" line stays "--" until the banked count passes the starting count.
		if (roundController.ongoingCactusDestroyed > startValue) {
			
			returnArray[1] = "Destroy another " + showValue + " Cacti to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questCactusDestroyedTally
