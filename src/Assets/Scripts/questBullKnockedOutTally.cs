/*
 * Runs a wildlife-category quest to knock out a number of bulls in total across rounds. At
 * creation the bulls already banked become startValue, and the same amount is added to targetGoal.
 * Each destroyed-hazard report of type bull sums banked and current-round bulls and compares the
 * sum with that target. The description shows the goal as targetGoal minus startValue, and
 * progress from the banked count only.
 */
using UnityEngine;

public class questBullKnockedOutTally : questObject {
	
	public questBullKnockedOutTally(){
		
		groupType = questManager.categoryTypes.wildlife;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 10f;
		goalLevelMult 	= 4f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingBullsDestroyed;
		
		// Example: base target 18, 12 bulls banked, giving targetGoal 30. The quest completes once
		// banked plus round bulls reach 30.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedBull;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedBull;
		
	}
	
	
	public void OnReportHazardDestroyedBull(hazardController.hazardTypes type){
		
		// The event fires for all hazard kinds, so only bulls are counted here.
		if(type == hazardController.hazardTypes.bull){
			
			int bullDestroyed 		= roundController.ongoingBullsDestroyed + roundController.roundBullsDestroyed;
			
			float bullDestroyedFloat	= bullDestroyed;
			
			if (bullDestroyedFloat >= targetGoal) {
				
				questCompleted();
				return;
				
			}
			
		}
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconWildlife;
		
	}
	
	
	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0] = "Knockout " + Mathf.Round(targetGoal - startValue).ToString() + " Bulls";
		
		// Only the banked count is passed, so knockouts made in the round in progress are not
		// reflected here.
		int value = roundController.ongoingBullsDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		if (roundController.ongoingBullsDestroyed > startValue) {
			
			returnArray[1] = "Knockout another " + showValue + " Bulls to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
	
} // questBullKnockedOutTally
