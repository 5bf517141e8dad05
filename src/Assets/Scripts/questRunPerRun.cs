/*
 * Runs a running-category quest to cover a distance within one run. The goal is not offset,
 * because startValue is 0. OnDistanceTravelRun compares the distance passed by the travel event
 * with targetGoal. recordBestAttemptTowardsGoal instead reads runnerController.distanceTravelled
 * and keeps the highest value seen. The description shows that best once it is above zero.
 */
using UnityEngine;

public class questRunPerRun : questObject {

	public questRunPerRun(){

		groupType = questManager.categoryTypes.running;

	}

	protected override void createQuestGoalTarget()
	{



		goalBase 		= 500f;
		goalLevelMult 	= 150f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;

	}


	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnDistanceTravel -= OnDistanceTravelRun;
			return;
		}
		
		EventManager.OnDistanceTravel += OnDistanceTravelRun;
		
	}


	public void OnDistanceTravelRun( float distance )
	{

		// Completion depends on the event's argument, not on any stored counter.
		float distanceTravelledSoFar = distance;

		if (distanceTravelledSoFar >= targetGoal) {
			
			questCompleted();
			return;
			
		}

	}


	public override UIButton getQuestCategoryIcon() {

		return questManager.instance.questIconRunning;

	}

	public override string[] getQuestDescriptionData() {

		string[] returnArray = new string[3];

		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";

		returnArray[0]  = "Run " + Mathf.Round(targetGoal).ToString() + " yards in a single run";

		if (bestAttempt > 0f) {

			// Floor shows whole yards only. For example, a best of 1234.7 shows as 1234.
			returnArray[1] = "Best run: " + Mathf.Floor(bestAttempt).ToString() + " yards";

		}

		return returnArray;

	} // getQuestDescriptionData


	public override void recordBestAttemptTowardsGoal(){

		if (bestAttempt < runnerController.distanceTravelled) {
			bestAttempt = runnerController.distanceTravelled;
		}

	} // recordBestAttemptTowardsGoal


} // class questRunPerRun
