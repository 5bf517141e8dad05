/*
 * Runs a hazards-category quest to destroy a number of rocks in total across rounds.
 * createQuestGoalTarget sets goalBase 50 and goalLevelMult 30, calls the base, and then offsets
 * targetGoal by the rocks already banked. OnReportHazardDestroyedRocks listens to the shared
 * destroyed-hazard event, keeps only rock reports, and compares banked plus current-round rocks
 * with the offset target. getQuestDescriptionData builds the header, the remaining-count line and
 * the percent string.
 */
using UnityEngine;

public class questRocksDestroyedTally : questObject {
	
	public questRocksDestroyedTally(){
		
		groupType = questManager.categoryTypes.hazards;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 50f;
		goalLevelMult 	= 30f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingRocksDestroyed;
		
		// If the base call leaves targetGoal at 80 and 200 rocks are banked, the target becomes
		// 280. The header shows Round(280 - 200) = 80.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportHazardDestroyed -= OnReportHazardDestroyedRocks;
			return;
		}
		
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedRocks;
		
	}
	
	
	public void OnReportHazardDestroyedRocks(hazardController.hazardTypes type){
		
		// Every hazard kind raises this event, so the filter keeps other destructions from
		// triggering a check.
		if(type == hazardController.hazardTypes.rock){
			
			int rocksDestroyed 			= roundController.ongoingRocksDestroyed + roundController.roundRocksDestroyed;
			
			float rocksDestroyedFloat	= rocksDestroyed;
			
			if (rocksDestroyedFloat >= targetGoal) {
				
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
		
		returnArray[0] = "Destroy " + Mathf.Round(targetGoal - startValue).ToString() + " rocks";
		
		// Only banked rocks feed the progress text and percent, not those destroyed in the current
		// round.
		int value = roundController.ongoingRocksDestroyed;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		if (roundController.ongoingRocksDestroyed > startValue) {
			
			returnArray[1] = "Destroy another " + showValue + " rocks to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questRocksDestroyedTally
