/*
 * Runs a wildlife-category quest to knock out a number of coyotes in total across rounds.
 * createQuestGoalTarget records the coyotes already banked as startValue and adds that amount to
 * the base target. OnReportHazardDestroyedCoyote listens to the shared destroyed-hazard event and
 * filters for coyotes. It compares banked plus current-round coyotes with targetGoal and calls
 * questCompleted once the goal is reached. getQuestDescriptionData reports the goal size and
 * banked progress.
 */
using UnityEngine;

public class questCoyoteKnockedOutTally : questObject {
	
	public questCoyoteKnockedOutTally(){
		
		groupType = questManager.categoryTypes.wildlife;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 10f;
		goalLevelMult 	= 4f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingCoyoteDestroyed;
		
		// Example: a base target of 14 with 6 coyotes banked gives targetGoal 20. The quest then
		// needs 14 more knockouts.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedCoyote;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedCoyote;
		
	}
	
	
	public void OnReportHazardDestroyedCoyote(hazardController.hazardTypes type){
		
		// Reports for other hazard kinds fall through without any check.
		if(type == hazardController.hazardTypes.coyote){
			
			int coyoteDestroyed 		= roundController.ongoingCoyoteDestroyed + roundController.roundCoyoteDestroyed;
			
			float coyoteDestroyedFloat	= coyoteDestroyed;
			
			if (coyoteDestroyedFloat >= targetGoal) {
				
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
		
		returnArray[0] = "Knockout " + Mathf.Round(targetGoal - startValue).ToString() + " Coyotes";
		
		// Progress text uses only banked coyotes, not those knocked out in the current round.
		int value = roundController.ongoingCoyoteDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		if (roundController.ongoingCoyoteDestroyed > startValue) {
			
			returnArray[1] = "Knockout another " + showValue + " Coyotes to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questCoyoteKnockedOutTally
