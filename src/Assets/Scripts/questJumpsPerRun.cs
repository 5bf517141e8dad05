/*
 * Runs a general-category quest to perform a number of jumps within one run. The goal is not
 * offset, so OnPlayerJumpQuest compares only roundController.roundPlayerJumps with targetGoal on
 * every jump. recordBestAttemptTowardsGoal keeps the highest round count, and
 * getQuestDescriptionData shows it as a floored number once it is above zero.
 */
using UnityEngine;

public class questJumpsPerRun : questObject {

	public questJumpsPerRun(){
		
		groupType = questManager.categoryTypes.general;
		
	}

	
	protected override void createQuestGoalTarget()
	{

		
		goalBase 		= 20f;
		goalLevelMult 	= 10f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
	}
	
	
	/// <summary>
	/// Passing false twice adds the handler twice, so each jump would run it twice. Each
	/// subscription needs a matching removal.
	/// </summary>
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnPlayerJump -= OnPlayerJumpQuest;
			return;
		}
		
		EventManager.OnPlayerJump += OnPlayerJumpQuest;
		
	}


	public void OnPlayerJumpQuest(){

		float numPerformed = roundController.roundPlayerJumps;

		if (numPerformed >= targetGoal) {
			
			questCompleted();
			return;
			
		}
	}


	public override UIButton getQuestCategoryIcon() {

		return questManager.instance.questIconGeneral;
		
	}



	public override string[] getQuestDescriptionData() {

		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0]  = "Perform " + Mathf.Round(targetGoal).ToString() + " jumps in a single run";

		// A best of 0 leaves the second line as "--", and the third entry is never changed from
		// "0".
		if (bestAttempt > 0f) {
			
			returnArray[1] = "Best: " + Mathf.Floor(bestAttempt).ToString() + " jumps";
			
		}

		return returnArray;
		
	} // getQuestDescriptionData


	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundPlayerJumps) {
			bestAttempt = roundController.roundPlayerJumps;
		}
		
	} // recordBestAttemptTowardsGoal

} // questJumpsPerRun
