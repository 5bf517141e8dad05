/*
 * Runs a general-category quest to catch a number of bandits, counted across rounds.
 * createQuestGoalTarget turns the goal into an absolute total by adding the bandits already banked
 * in roundController.ongoingBanditsCaught. OnBanditCaughtQuest is attached through SetupEvents and
 * runs on each catch. It compares banked plus current-round catches with that total.
 * getQuestDescriptionData builds the three UI strings from the same fields.
 */
using UnityEngine;

public class questBanditCaughtTally : questObject {
	
	public questBanditCaughtTally(){
		
		groupType = questManager.categoryTypes.general;
		
	}
	
	protected override void createQuestGoalTarget()
	{
		
		
		goalBase 		= 10f;
		goalLevelMult 	= 3f;
		
		base.createQuestGoalTarget();
		
		startValue 		= roundController.ongoingBanditsCaught;
		
		// The offset makes the target absolute. If the base call leaves targetGoal at 16 and 40
		// bandits are banked, the target becomes 56, and the header still shows 56 - 40 = 16.
		targetGoal 		+= startValue;
		
	}
	
	
	public override void SetupEvents(bool deleteEvents)
	{
		
		if (deleteEvents)
		{
			EventManager.OnBanditCaught -= OnBanditCaughtQuest;
			return;
		}
		
		EventManager.OnBanditCaught += OnBanditCaughtQuest;
		
	}
	
	
	public void OnBanditCaughtQuest(){
		

		// The round count is added because the banked total alone would not include catches made
		// earlier in this round.
		int banditsCaught 		= roundController.ongoingBanditsCaught + roundController.roundBanditsCaught;
	
		float banditsCaughtFloat= banditsCaught;

		if (banditsCaughtFloat >= targetGoal) {
			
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
		
		returnArray[0] = "Catch " + Mathf.Round(targetGoal - startValue).ToString() + " Bandits";
		
		int value = roundController.ongoingBanditsCaught;
		
		float showValue = checkGoalTargetRemaining(value, targetGoal, startValue);
		
		if (roundController.ongoingBanditsCaught > startValue) {
			
			returnArray[1] = "Catch another " + showValue + " Bandits to complete";
			
		}
		
		returnArray[2] = getQuestDescriptionPercent(value);
		
		return returnArray;
		
	} // getQuestDescriptionData
	
} // questBanditCaughtTally
