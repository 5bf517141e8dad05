using UnityEngine;

/// <summary>
/// Subclasses set goalBase and goalLevelMult before calling the base createQuestGoalTarget, and
/// hook their own events in SetupEvents.
/// </summary>
public class questObject {
	
	public int					index;

	public float 					startValue;			//reference to which value to increment from
	public float					targetGoal;
	public questManager.questGoalTypes 	goalType;
	public questManager.categoryTypes 	groupType;
	public float 			rewardValue;
	public	bool 					flagCompleted =		false;	//flag for either end of round of success, or some other condition causing a complete

	public float					prevRoundProgress	=	0;		//the progress of the quest before round switch

	public float					bestAttempt			=	0;		//the best the player has managed to achieve (used for some quest types)

	protected float 				goalBase = 			1;
	protected float 				goalLevelMult =		1;

	//public methods

	public virtual void Init (questManager.questGoalTypes type, float reward) {
		goalType				= type;
		rewardValue				= reward;
		createQuestGoalTarget();
	}

	protected virtual	void createQuestGoalTarget () {
		/// scale levels here!
		float playerLvl = playerXPController.getPlayerCurrentLevel().level;
		
		// Level 1 gives goalBase, and each further level adds goalLevelMult. Level 0 would give
		// goalBase - goalLevelMult, e.g. 300 for distance.
		targetGoal					= Mathf.Round(goalBase + ( (playerLvl-1) * goalLevelMult) );
	}

	public virtual void SetBestAttemptForQuest (float playersBestForThisQuest) {
		bestAttempt 			= playersBestForThisQuest;
	}

	public virtual	UIButton getQuestCategoryIcon () {
		return questManager.instance.questIconRunning;
	}

	public virtual 	string[] getQuestDescriptionData () {
		
		string[] strArray	= new string[3];
		//implement in derived classes
		
		return strArray;
	}
	
	protected virtual	string getQuestDescriptionPercent (float collected) {
		
		float tempCollect = collected - startValue;
		// Returns a fraction, not a percent; 1050 of 2100 gives "0.5". When targetGoal equals
		// startValue, the division yields Infinity or NaN.
		string val = (tempCollect/(targetGoal-startValue)).ToString();
		
		return val;
	}
	
	protected virtual	float 	checkGoalTargetRemaining (float collected, float target, float startValue) {
		float remaining = Mathf.Round(target - startValue - (collected-startValue) );
		// Clamped to the range 0 to target. Example: target 2600, start 500, collected 1200 gives
		// 1400.
		remaining = ( remaining > target ? Mathf.Round(target) : (remaining < 0 ? 0 : remaining) );
		return Mathf.Round(remaining);
	}

	public virtual void recordBestAttemptTowardsGoal () {
		//implemented in derived classes
	}

	public virtual	void SetupEvents (bool deleteEvents) {
	}
	
	protected virtual void questCompleted () {
		
		// In tutorial rounds a quest is never flagged complete.
		if (roundController.isTutorial) 	return;			//stop this method being called in the tutorial
		
		if (!flagCompleted) {
			flagCompleted = true;
		}
	}
	
	public virtual	void 	DeleteObject () {
		
		SetupEvents (true);						//this needs to be called again, cos the object is going to be deleted!
		
	}
	
}
