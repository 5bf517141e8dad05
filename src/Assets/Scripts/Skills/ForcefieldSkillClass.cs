using UnityEngine;

/// <summary>
/// Shields the runner with a field while in use. Charge does not drain with time; it is spent per
/// rock the field destroys.
/// </summary>
public class ForcefieldSkillClass : skillBaseClass {

	public AudioClip Audio_forcefieldCollision;

	public GameObject forceFieldPrefab;
	private GameObject forceFieldInst;

	/// <summary>
	/// Stays 1 until RunTierUpdates runs. Tier zero leaves whatever value was last set.
	/// </summary>
	private float hazardKillsMax = 1f;

	public ForcefieldSkillClass()
	: base()
	{
		skilldetails.baseGoldCost = 3500;
		skilldetails.goldCost = 0;
		skilldetails.numTiers = 3;
		
		skilldetails.skillName[0] = "FORCEFIELD";
		skilldetails.skillName[1] = "FORCEFIELD 2";
		skilldetails.skillName[2] = "FORCEFIELD 3";
		
		skilldetails.description[0] = "Surrounds evdanor with a protective field that will destroy hazards.";
		skilldetails.requiredMadnessTier = 1;
		skilldetails.displaySortOrder = 70;

		skilldetails.unlockLevelTarget = 17;
		skilldetails.subUnlockDescription = "that provides auto protection";
	}
	
	// Return a string that reflects the worth of the skill at the current skill rank
	public override string getSkillRankCustomString () {
		
		// Refresh hazardKillsMax and the recharge values so the text matches the current tier.
		RunTierUpdates();
		
		string formattedValue = hazardKillsMax.ToString();
		string rechargeTime = getSkillTotalRechargeTime().ToString("n1");
		string customString = string.Empty;
		if (currentTier == skillTiers.one) {
			customString = "[#38004E]Absorbs: "+formattedValue+" Hazards\nRecharge: "+rechargeTime+" sec";
		} 
		else if (currentTier > skillTiers.one)
		{
			customString = "[#38004E]Absorbs: [#F5A0FF]"+formattedValue+" Hazards\n[#38004E]Recharge: "+rechargeTime+" sec";
		}
		
		return customString;
		
	}
	
		
	protected override void SetupEventSubscription(){
		base.SetupEventSubscription();
		EventManager.OnReportHazardDestroyed += OnReportHazardDestroyedForcefieldSkill;
	}
	
	
	private void OnReportHazardDestroyedForcefieldSkill(hazardController.hazardTypes type) {
		// Reports still arrive while this skill is hidden or locked, so ignore them here.
		if ( (!gameObject.activeInHierarchy) || (currentState == skillState.locked) ) {
			return;
		}
		
		HazardDestroyed(type);
	}
	
	
	// respond to when a higards is destroyed and make sure this destruction was handled by the player
	// then credit it to this skill if destroyed while skill is used	
	private void HazardDestroyed(hazardController.hazardTypes type) {
		// only count the rocks as being destroyed
		if (!gameObject.activeInHierarchy) return;
		if (currentState != skillState.isUsing) return;
		// Only rocks use up charge. Other hazard types are destroyed by the field at no cost.
		switch(type) {
		case hazardController.hazardTypes.rock:
			playSFX(sfxSkillCustomEffect, true);
			// Each rock costs 1.001/hazardKillsMax. At tier one that is 3 rocks of about 0.3337
			// each, summing to 1.001, so rounding cannot leave a sliver after the last one.
			currentCharge -= (1.001f/hazardKillsMax);
			break;
		}
	}
	

	
	
	// perform any updates that make sense based on the state of the skill rank
	public override void RunTierUpdates () {

		rechargeRate = 0.05f;
		// Zero using rate means time alone never drains the field.
		usingRate = 0f;

		switch (currentTier) {
			case skillTiers.zero:
				break;
			case skillTiers.one:
				hazardKillsMax = 3f;
				break;
			case skillTiers.two:
				hazardKillsMax = 6f;
				break;
			case skillTiers.three:
				hazardKillsMax = 9f;
				break;
			case skillTiers.four:
				hazardKillsMax = 12f;
				break;
			case skillTiers.five:
				hazardKillsMax = 15f;
				break;
			default:
				hazardKillsMax = 3f;
				break;
		}
		
		skilldetails.description[0] = "Surrounds evdanor with a protective field that will destroy " + hazardKillsMax + " hazards";
		
		base.RunTierUpdates();
	}

	
	
	
	public override void useSkill () {	// run on press down
		runnerCtrl.enterInvincibility();
		

		// create an instance of our forcefield graphic, ensure only 1 forcefield is ever active
		if (forceFieldInst != null) {
			// Remove any earlier field so two never overlap.
			Destroy(forceFieldInst.gameObject);
		}
		forceFieldInst = (GameObject)Instantiate(forceFieldPrefab);
		forceFieldInst.transform.localScale = Vector3.one*1.2f;
		forceFieldInst.transform.position = runnerCtrl.rigidbody.position;
	}
	
	public override void isUsingSkill () {
		base.isUsingSkill();
		// center the force field on evdanor when he moves
		if (forceFieldInst != null) {
			forceFieldInst.transform.position = runnerCtrl.rigidbody.position;
		}
	}
	


	protected override void isUsingSkillEnd(){	// default end skill usage behaviour
		// Pause drops invincibility and the field. Resume restores both.
		runnerCtrl.exitInvincibility();
		
		base.isUsingSkillEnd();
		if (forceFieldInst!=null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
	
	protected override void isUsingSkillPause(){	// default end skill usage behaviour
		runnerCtrl.exitInvincibility();
		
		base.isUsingSkillPause();
		if (forceFieldInst!=null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
	protected override void isUsingSkillResume(){	// default end skill usage behaviour
		base.isUsingSkillResume();
		runnerCtrl.enterInvincibility();
		

		// create an instance of our forcefield graphic, ensure only 1 forcefield is ever active
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
		}
		forceFieldInst = (GameObject)Instantiate(forceFieldPrefab);
		forceFieldInst.transform.localScale = Vector3.one*1.2f;
		forceFieldInst.transform.position = runnerCtrl.rigidbody.position;
	}
	
	
	
	// do any skill specific resetting thats needed between rounds
	protected override void ResetSkill () {
		// Clears the shared invincibility flag directly, in case a round ended mid-use.
		runnerController.isInvincible = false;
		base.ResetSkill();
		if (forceFieldInst!=null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
}
