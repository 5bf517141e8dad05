/*
 * Runs a general-category quest to perform a number of jumps in total across rounds.
 * createQuestGoalTarget banks the existing jump count as startValue and adds it to targetGoal.
 * OnPlayerJumpQuest runs on each jump and compares banked plus current-round jumps with that
 * target. getQuestDescriptionData reports the goal size and banked progress.
 */
using UnityEngine;

public class questJumpsTally : questObject {
	
	public questJumpsTally(){
		
		groupType = questManager.categoryTypes.general;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 60f;
		goalLevelMult 	= 10f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingPlayerJumps;
		
		// Example: a base target of 70 with 300 jumps banked gives targetGoal 370. The quest needs
		// 70 more jumps, which is the number shown in the header.
		targetGoal 		+= startValue;
		
	}
	
	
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
		
		// The round count is included so that jumps in the run in progress count before they are
		// banked.
		int jumpCount 			= roundController.ongoingPlayerJumps + roundController.roundPlayerJumps;

		float jumpCountFloat	= jumpCount;

		if (jumpCountFloat >= targetGoal) {
			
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
		
		returnArray[0] = "perform " + Mathf.Round(targetGoal - startValue).ToString() + " jumps";

		int value = roundController.ongoingPlayerJumps;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		// The "another" line appears only once banked jumps pass the starting count.
		if (roundController.ongoingPlayerJumps > startValue) {
			
			returnArray[1] = "Perform another " + showValue + " jumps to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questJumpsTally
