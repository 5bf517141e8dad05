/*
 * Runs a hazards-category quest to trip over a number of rocks within one run. The goal is not
 * offset, because startValue is 0. OnReportCollisionRockTrip runs on every reported collision,
 * whatever it was, and simply rereads roundController.roundRockTrips before comparing it with
 * targetGoal. recordBestAttemptTowardsGoal keeps the highest round count, and the description
 * shows it once it is above zero.
 */
using UnityEngine;

public class questRockTripsPerRun : questObject {

	public questRockTripsPerRun(){

		groupType = questManager.categoryTypes.hazards;

	}

	protected override void createQuestGoalTarget()
	{

		
		goalBase 		= 10f;
		goalLevelMult 	= 5f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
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


	/// <summary>
	/// The event carries no type, so every collision causes a check. Only the round's trip counter
	/// decides completion.
	/// </summary>
	public void OnReportCollisionRockTrip()
	{
		
		float numRocksTripped = roundController.roundRockTrips;
		
		if (numRocksTripped >= targetGoal) {
			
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
		
		returnArray[0]  = "Trip over " + Mathf.Round(targetGoal).ToString() + " rocks in a single run";
		
		// Without a recorded best the second line stays "--", and the third entry stays "0".
		if (bestAttempt > 0f) {
			
			returnArray[1] = "Best: " + Mathf.Floor(bestAttempt).ToString() + " Rocks tripped over";
			
		}

		return returnArray;

	} // getQuestDescriptionData


	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundRockTrips) {
			bestAttempt = roundController.roundRockTrips;
		}
		
	} // recordBestAttemptTowardsGoal

}
