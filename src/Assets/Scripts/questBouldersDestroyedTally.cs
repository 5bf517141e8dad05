/*
 * Runs a hazards-category quest to destroy a number of boulders in total across rounds.
 * createQuestGoalTarget fixes goalBase and goalLevelMult before the base call, then shifts
 * targetGoal by the boulders already banked. The handler runs on the shared destroyed-hazard
 * event, keeps only boulders, and compares banked plus current-round boulders with that shifted
 * target. getQuestDescriptionData reports progress against the banked count.
 */
using UnityEngine;

public class questBouldersDestroyedTally : questObject {
	
	public questBouldersDestroyedTally(){
		
		groupType = questManager.categoryTypes.hazards;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 10f;
		goalLevelMult 	= 5f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingBouldersDestroyed;
		
		// With a base target of 25 and 30 boulders already banked, targetGoal becomes 55. The
		// header shows Round(55 - 30) = 25.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedBoulder;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedBoulder;
		
	}
	
	
	public void OnReportHazardDestroyedBoulder(hazardController.hazardTypes type){
		
		// Other hazard types share this event and are skipped, so they never trigger a check.
		if(type == hazardController.hazardTypes.boulder){
			
			int bouldersDestroyed 			= roundController.ongoingBouldersDestroyed + roundController.roundBouldersDestroyed;
			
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
		
		returnArray[0] = "Destroy " + Mathf.Round(targetGoal - startValue).ToString() + " boulders";
		
		int value = roundController.ongoingBouldersDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// The "another" line appears only after progress has been banked beyond the starting
		// count. Otherwise it stays "--".
		if (roundController.ongoingBouldersDestroyed > startValue) {
			
			returnArray[1] = "Destroy another " + showValue + " boulders to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questBouldersDestroyedTally
