/*
 * Drives a short pulse during which the runner is invincible. useSkill turns invincibility on and
 * spawns the pulse object, runOngoingSkillUseEffect grows it over a fixed time, and
 * PulseAnimationComplete turns invincibility off and destroys it. currentScale is a countdown
 * these methods share, and zero means no pulse is animating. The end, pause and ResetSkill paths
 * all clear the countdown and the object, so each press starts from a fresh instance.
 */
using UnityEngine;

public class MadnessPulseSkillClass : skillBaseClass {
	
	
	/// <summary>
	/// Seconds left in the pulse growth, counted down from scaleTimeDuration.
	/// </summary>
	private float currentScale;
	private float scaleTimeDuration = 0.2f;
	
	private Vector3 startScale = Vector3.one*0.5f;
	private Vector3 targetScale = Vector3.one*4f;

	private GameObject forceFieldInst;
	public GameObject forceFieldPrefab;

	
	public MadnessPulseSkillClass()
		: base()
	{
		skilldetails.baseGoldCost = 1500;
		skilldetails.goldCost = 0;
		skilldetails.numTiers = 3;
		
		skilldetails.skillName[0] = "MADNESS PULSE";

		skilldetails.description[0] = "Creates an destructive pulse of madness energy around Evdanor.";
		skilldetails.requiredMadnessTier = 2;
		skilldetails.displaySortOrder = 30;

		skilldetails.unlockLevelTarget = 5;
		skilldetails.subUnlockDescription = "that creates a destructive pulse";
		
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
		switch (currentTier) {
			case skillTiers.zero:
				break;
			case skillTiers.one:
				rechargeRate = 0.333f;
				break;
			case skillTiers.two:
				rechargeRate = 0.5f;
				break;
			case skillTiers.three:
				rechargeRate = 1f;
				break;
			case skillTiers.four:
				rechargeRate = 2f;
				break;
			case skillTiers.five:
				rechargeRate = 4f;
				break;
			// An unlisted tier gets no recharge, while tier zero above keeps whatever rate was set
			// before.
			default:
				rechargeRate = 0f;
				break;
		}	
		
		base.RunTierUpdates();
	}
	
	
	
	
	public override void useSkill () {	// run on press down
		runnerCtrl.enterInvincibility();
		// Any earlier pulse is destroyed first, so at most one exists; the new one sits 0.6 above
		// the runner body.
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
		}
		forceFieldInst = (GameObject)Instantiate(forceFieldPrefab);
		forceFieldInst.transform.position = new Vector3(runnerCtrl.rigidbody.position.x,runnerCtrl.rigidbody.position.y+0.6f,runnerCtrl.rigidbody.position.z);
		forceFieldInst.transform.localScale = startScale;
		currentScale = scaleTimeDuration;
	}
	
	
	
	public override void runOngoingSkillUseEffect () {
		base.runOngoingSkillUseEffect();
		
		if (currentScale > 0f && forceFieldInst != null) {
			currentScale -= Time.deltaTime;
			if (currentScale > 0f) {
				// Fraction of the duration used so far, e.g. 0.1 s left of 0.2 gives 0.5 and a
				// scale halfway from 0.5 to 4, which is 2.25.
				float val = (scaleTimeDuration-currentScale)/scaleTimeDuration;
				forceFieldInst.transform.localScale = Vector3.Lerp(startScale,targetScale,val);
			}
			else {
				// The step that takes the countdown to zero skips the lerp and tears the pulse
				// down, so the last size shown is just under 4.
				PulseAnimationComplete();
			}
		}
	}
	
	
	private void PulseAnimationComplete () {
		runnerCtrl.exitInvincibility();
		currentScale = 0f;
		if (forceFieldInst != null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
	
	public override void rechargeSkill () {	// world it as active instant recharge skill.
		base.rechargeSkill();
		
		// Keeps a pulse that is still alive centred on the runner while the base recharge runs.
		if (forceFieldInst != null) {
			forceFieldInst.transform.position = new Vector3(runnerCtrl.rigidbody.position.x,runnerCtrl.rigidbody.position.y+0.6f,runnerCtrl.rigidbody.position.z);
		}
	}

	
	
	
	protected override void isUsingSkillEnd(){	// default end skill usage behaviour
		runnerCtrl.exitInvincibility();
		
		base.isUsingSkillEnd();
		if (forceFieldInst!=null) {
			currentScale = 0f;
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
	
	/// <summary>
	/// Pausing ends the use outright, so a pulse that was growing is not brought back.
	/// </summary>
	protected override void isUsingSkillPause(){	// default end skill usage behaviour
		isUsingSkillEnd();
	}
	
	
	/// <summary>
	/// Resuming skips the rest of the use and goes straight to the end of recharge.
	/// </summary>
	protected override void isUsingSkillResume(){	// default end skill usage behaviour
		rechargeSkillEnd();
	}
	
	
	
	// do any skill specific resetting thats needed between rounds
	protected override void ResetSkill () {
		// Clears the shared invincible flag directly, because a round reset can't count on
		// exitInvincibility having run.
		runnerController.isInvincible = false;
		base.ResetSkill();
		currentScale = 0f;
		if (forceFieldInst!=null) {
			Destroy(forceFieldInst.gameObject);
			forceFieldInst = null;
		}
	}
	
}
