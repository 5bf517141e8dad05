using UnityEngine;

public class SpeedBoostSkillClass : skillBaseClass {
	
	/// <summary>
	/// Static and shared by every instance. The same value is passed to start and end the surge, so
	/// both calls stay balanced.
	/// </summary>
	public static float boostStrength = 20f;
	
	public GameObject forceFieldPrefab;

	private GameObject forceFieldInst;
	
	/// <summary>
	/// How far the camera has been pulled back so far. It is stepped out during use and back during
	/// recharge.
	/// </summary>
	public float offsetAddedToCamera = 0;
	private float cameraOffsetZToAdd = 40f;
	private float cameraOffsetZStep = 10f;
	
	public SpeedBoostSkillClass()
		: base()
	{
		skilldetails.numTiers = 3;
		
		skilldetails.baseGoldCost = 1000;
		skilldetails.goldCost = 0;
		
		skilldetails.skillName[0] = "SPEED SURGE";
		skilldetails.description[0] = "Allows Evdanor to charge forward in a destructive rage.";
		skilldetails.requiredMadnessTier = 1;
		skilldetails.displaySortOrder = 26;

		skilldetails.unlockLevelTarget = 3;
		skilldetails.subUnlockDescription = "that allows evdanor to charge forward";
	}
	
	
	// Return a string that reflects the worth of the skill at the current skill rank
	public override string getSkillRankCustomString () {
		
		string rechargeTime = getSkillTotalRechargeTime().ToString("n1");
		string customString = string.Empty;
		if (currentTier == skillTiers.one) {
			customString = "[#38004E]Recharge: "+rechargeTime+" sec";
		} 
		else if (currentTier > skillTiers.one)
		{
			customString = "[#38004E]Recharge: [#F5A0FF]"+rechargeTime+" sec";
		}
		
		return customString;
		
	}
	
	
	// perform any updates that make sense based on the state of the skill rank
	public override void RunTierUpdates () {

		usingRate = 2.5f;
		switch (currentTier) {
			case skillTiers.zero:
				break;
			case skillTiers.one:
				rechargeRate = 0.1667f;
				break;
			case skillTiers.two:
				rechargeRate = 0.25f;
				break;
			case skillTiers.three:
				rechargeRate = 0.5f;
				break;
			case skillTiers.four:
				rechargeRate = 1f;
				break;
			case skillTiers.five:
				rechargeRate = 2f;
				break;
			default:
				rechargeRate = 0f;
				break;
		}	
		
		base.RunTierUpdates();
	}
	
	
	
	
	public override void useSkill () {	// run on press down
		runnerCtrl.surgeForward(boostStrength);
		
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
		}
		forceFieldInst = (GameObject)Instantiate(forceFieldPrefab);
		forceFieldInst.transform.position = runnerCtrl.rigidbody.position;
	}
	
	
	
	
	public override void isUsingSkill () {
		base.isUsingSkill();
		
		// Pull the camera back 10 units per second, up to 40 in total. At offset 39.9 with a 0.167
		// step, the step is cut to 0.1.
		float zChange = cameraOffsetZStep*Time.deltaTime;
		
		if (offsetAddedToCamera+zChange > cameraOffsetZToAdd) {
			zChange = cameraOffsetZToAdd-offsetAddedToCamera;
		}
		
		if (offsetAddedToCamera > cameraOffsetZToAdd) {
			offsetAddedToCamera = cameraOffsetZToAdd;
		}
		
		if (offsetAddedToCamera < cameraOffsetZToAdd) {
			runnerCtrl.camCtrl.modifyCameraOffset(new Vector3(0,0,-zChange));
		}
		
		offsetAddedToCamera += zChange;
		
		// center the force field on evdanor when he moves
		if (forceFieldInst != null) {
			forceFieldInst.transform.position = runnerCtrl.rigidbody.position;
		}
	}
	
	
	
	protected override void isUsingSkillEnd(){	// default end skill usage behaviour
		base.isUsingSkillEnd();
		runnerCtrl.endSurgeForwardBehaviour(boostStrength);
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}

	}
	
	
	protected override void isUsingSkillPause(){	// default end skill usage behaviour
		// A pause ends the surge. A resume finishes recharge, which returns the camera.
		isUsingSkillEnd();
	}
	
	
	protected override void isUsingSkillResume(){	// default end skill usage behaviour
		rechargeSkillEnd();
	}
	
	
	
	public override void rechargeSkill () {	// world it as active instant recharge skill.
		base.rechargeSkill();
		
		// Return the camera at the same speed. When less than a step remains, move back exactly
		// the remainder.
		float zChange = cameraOffsetZStep*Time.deltaTime;
		
		if (offsetAddedToCamera < zChange) {
			// shift us single units on the recharge		
			zChange = offsetAddedToCamera; 
		}
		
		
		if (offsetAddedToCamera < 0) {
			offsetAddedToCamera = 0;
		}	
		
		if (offsetAddedToCamera > 0) {
				runnerCtrl.camCtrl.modifyCameraOffset(new Vector3(0,0,zChange));
		}
		
		offsetAddedToCamera -= zChange;
		
	}
	

	
	// do any skill specific resetting thats needed between rounds
	protected override void ResetSkill () {
		runnerController.isInvincible = false;
		base.ResetSkill();
		
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
	protected override void rechargeSkillEnd () {
		
		base.rechargeSkillEnd();
		
		if (offsetAddedToCamera > 0) {
			// Snap back any offset still outstanding so the camera is never left displaced after
			// recharge.
			runnerCtrl.camCtrl.modifyCameraOffset(new Vector3(0,0,offsetAddedToCamera));
			offsetAddedToCamera = 0;
		}
		
	}
	
	
}
