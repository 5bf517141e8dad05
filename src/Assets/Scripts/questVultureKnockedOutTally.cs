/*
 * Runs a wildlife-category quest to knock out a number of vultures in total across rounds. At
 * creation the vultures already banked become startValue, and the same amount is added to
 * targetGoal. OnReportHazardDestroyedVulture listens to the shared destroyed-hazard event and acts
 * only on vultures. It completes the quest when banked plus current-round vultures reach the
 * target. getQuestDescriptionData reports the goal size, the remaining count and a percent string.
 */
using UnityEngine;

public class questVultureKnockedOutTally : questObject {
	
	public questVultureKnockedOutTally(){
		
		groupType = questManager.categoryTypes.wildlife;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 10f;
		goalLevelMult 	= 3f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingVulturesDestroyed;
		
		// Example: a base target of 13 with 7 vultures banked gives targetGoal 20. The header
		// shows Round(20 - 7) = 13.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedVulture;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedVulture;
		
	}
	
	
	public void OnReportHazardDestroyedVulture(hazardController.hazardTypes type){
		
		// Reports for other hazard kinds pass through without a check.
		if(type == hazardController.hazardTypes.vulture){
			
			int vulturesDestroyed 		= roundController.ongoingVulturesDestroyed + roundController.roundVulturesDestroyed;
			
			float vulturesDestroyedFloat	= vulturesDestroyed;
			
			if (vulturesDestroyedFloat >= targetGoal) {
				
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
		
		returnArray[0] = "Knockout " + Mathf.Round(targetGoal - startValue).ToString() + " Vultures";
		
		int value = roundController.ongoingVulturesDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// The "another" line stays "--" until banked vultures exceed the starting count.
		if (roundController.ongoingVulturesDestroyed > startValue) {
			
			returnArray[1] = "Knockout another " + showValue + " Vultures to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questVultureKnockedOutTally
