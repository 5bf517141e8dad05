/*
 * Runs a hazards-category quest to trip over a number of rocks in total across rounds. The trips
 * already banked become startValue and are added to targetGoal. OnReportCollisionRockTrip rereads
 * banked plus current-round trips on any reported collision and completes the quest once the sum
 * reaches the target. The description shows the goal size and banked progress.
 */
using UnityEngine;

public class questRockTripsTally : questObject {
	
	public questRockTripsTally(){
		
		groupType = questManager.categoryTypes.hazards;
		
	}
	
	protected override void createQuestGoalTarget()
	{

		
		goalBase 		= 100f;
		goalLevelMult 	= 10f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingRockTrips;

		// Example: a base target of 110 with 90 trips banked gives targetGoal 200. The header
		// shows Round(200 - 90) = 110.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnReportCollision -= OnReportCollisionRockTrip;
			return;
		}
		
		EventManager.OnReportCollision += OnReportCollisionRockTrip;
		
	}
	
	
	public void OnReportCollisionRockTrip()
	{
		
		// Any collision triggers this check, but only the trip counters are compared.
		int rockTripCount 		= roundController.ongoingRockTrips + roundController.roundRockTrips;
		float rockTripCountFloat= rockTripCount;
		
		if (rockTripCountFloat >= targetGoal) {
			
			questCompleted();
			return;
			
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
		
		returnArray[0] = "Trip over " + Mathf.Round(targetGoal - startValue).ToString() + " rocks";
		
		int value = roundController.ongoingRockTrips;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// The second line stays "--" until banked trips exceed startValue.
		if (roundController.ongoingRockTrips > startValue) {
			
			returnArray[1] = "Trip over another " + showValue + " rocks to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questRockTripsTally
