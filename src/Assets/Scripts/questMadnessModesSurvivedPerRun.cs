/*
 * Runs a skills-category quest to survive a number of Madness Modes within one run. The goal is
 * not offset, because startValue is 0. OnExitMadnessModeByCooldownQuest is attached to the
 * exit-by-cooldown event only. Each time it fires, it compares
 * roundController.roundMadnessModesSurvived with targetGoal. recordBestAttemptTowardsGoal keeps
 * the highest round count, and the description shows it once it is above zero.
 */
using UnityEngine;

public class questMadnessModesSurvivedPerRun : questObject {
	
	public questMadnessModesSurvivedPerRun(){
		
		groupType = questManager.categoryTypes.skills;
		
	}
	
	
	
	protected override void createQuestGoalTarget(){
		
		goalBase 		= 5f;
		goalLevelMult 	= 0.5f;
		
		base.createQuestGoalTarget();
		
		startValue 		= 0f;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			// Removal must target the same handler that was added, or the quest keeps receiving
			// exits after teardown.
			EventManager.OnExitMadnessModeByCooldown -= OnExitMadnessModeByCooldownQuest;
			return;
		}
		
		EventManager.OnExitMadnessModeByCooldown += OnExitMadnessModeByCooldownQuest;
		
	}
	
	
	public void OnExitMadnessModeByCooldownQuest(){
		
		int numMadnessModesSurvived 		= roundController.roundMadnessModesSurvived;
		
		float numMadnessModesSurvivedFloat	= numMadnessModesSurvived;
		
		// The int count is held in a float only so it can be compared with the float targetGoal.
		// Reaching the goal exactly is enough.
		if (numMadnessModesSurvivedFloat >= targetGoal) {
			
			questCompleted();
			return;
			
		}
		
	}
	
	
	public override UIButton getQuestCategoryIcon() {
		
		return questManager.instance.questIconSkills;
		
	}
	
	
	
	public override string[] getQuestDescriptionData() {
		
		string[] returnArray = new string[3];
		
		returnArray[0] = string.Empty;
		returnArray[1] = "--";
		returnArray[2] = "0";
		
		returnArray[0]  = "Survive " + Mathf.Round(targetGoal).ToString() + " Madness Modes in a single run";
		
		if (bestAttempt > 0f) {
			
			// Floor drops any fraction of the stored best before it is shown.
			returnArray[1] = "Best: " + Mathf.Floor(bestAttempt).ToString() + " survived";
			
		}
		
		return returnArray;
		
	} // getQuestDescriptionData
	
	
	public override void recordBestAttemptTowardsGoal(){
		
		if (bestAttempt < roundController.roundMadnessModesSurvived) {
			bestAttempt = roundController.roundMadnessModesSurvived;
		}
		
	} // recordBestAttemptTowardsGoal
	
	
} // class questMadnessModesSurvivedPerRun
