/*
 * Throws one to four dynamite sticks, depending on tier. RunTierUpdates maps the tier to
 * dynamiteCount and rechargeRate, and getSkillRankCustomString refreshes those values before it
 * builds the shop text. useSkill reads dynamiteCount to decide how many recycled TNT objects to
 * launch. Pause ends the use at once, and resume goes straight to the end of recharge.
 */
using UnityEngine;

public class TNTSkillClass : skillBaseClass {

	/// <summary>
	/// Sticks per throw; tier zero or an unlisted tier leaves the last value in place.
	/// </summary>
	private int dynamiteCount = 1;

	public TNTSkillClass()
		: base()
	{
		skilldetails.numTiers = 3;
		skilldetails.baseGoldCost = 50;
		skilldetails.goldCost = 0;
		
		skilldetails.skillName[0] = "DYNAMITE";
		skilldetails.description[0] = "Throw dynamite to destroy hazards.";
		skilldetails.requiredMadnessTier = 1;
		skilldetails.displaySortOrder = 10;

	}
	
	
	
	// Return a string that reflects the worth of the skill at the current skill rank
	public override string getSkillRankCustomString () {
		
		// Refreshes the count and the rate first so the text matches the current tier.
		RunTierUpdates();

		string formattedValue = dynamiteCount.ToString();
		string rechargeTime = getSkillTotalRechargeTime().ToString("n1");
		
		string customString = string.Empty;
		switch (currentTier) {
			// The [#F5A0FF] highlight marks the stat that improved at this tier: the count at two
			// and four, recharge at three, and both at five.
			case skillTiers.one:
				customString = "[#38004E]Throw: "+formattedValue+" stick\nReharge: "+rechargeTime+" sec";
				break;
			case skillTiers.two:
				customString = "[#38004E]Throw: [#F5A0FF]"+formattedValue+" sticks\n[#38004E]Reharge: "+rechargeTime+" sec";
				break;
			case skillTiers.three:
				customString = "[#38004E]Throw: "+formattedValue+" sticks\nReharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
			case skillTiers.four:
				customString = "[#38004E]Throw: [#F5A0FF]"+formattedValue+" sticks\n[#38004E]Reharge: "+rechargeTime+" sec";
				break;
			case skillTiers.five:
				customString = "[#38004E]Throw: [#F5A0FF] "+formattedValue+" sticks\n[#38004E]Reharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
		}
		
		return customString;
		
	}
	
	
	
	
	
	
	// perform any updates that make sense based on the state of the skill rank
	public override void RunTierUpdates () {
		// Tiers alternate upgrades: two adds a stick, three speeds recharge, four adds a stick,
		// and five does both.
		switch (currentTier) {
			case skillTiers.zero:
				break;
			case skillTiers.one:
				dynamiteCount = 1;
				rechargeRate = 0.33f;
				break;
			case skillTiers.two:
				dynamiteCount = 2;
				rechargeRate = 0.33f;
				break;
			case skillTiers.three:
				dynamiteCount = 2;
				rechargeRate = 0.5f;
				break;
			case skillTiers.four:
				dynamiteCount = 3;
				rechargeRate = 0.5f;
				break;
			case skillTiers.five:
				dynamiteCount = 4;
				rechargeRate = 1f;
				break;
			default:
				rechargeRate = 0.33f;
				break;
		}	

		base.RunTierUpdates();
	}

	
	
	
	public override void useSkill () {	// run on press down
		
		// The checks stack, so a count of 3 launches the first three sticks.
		if (dynamiteCount > 0) {
			skillEffectTNT bomb = objectRecycleManager.GetTNT();
			bomb.gameObject.transform.position = runnerCtrl.rigidbody.position + Vector3.up;
			// Forward speed adds the runner's z velocity so the sticks lead a moving runner; at
			// runner z of 10, the four sticks leave at 19, 21, 23 and 6.
			bomb.rigidbody.velocity = new Vector3(0,4f,9f+runnerCtrl.rigidbody.velocity.z);
			bomb.rigidbody.AddTorque(Random.onUnitSphere*10);


		}
		if (dynamiteCount > 1) {
			skillEffectTNT bomb = objectRecycleManager.GetTNT();
			bomb.gameObject.transform.position = runnerCtrl.rigidbody.position + Vector3.up;
			bomb.rigidbody.velocity = new Vector3(0,7f,11f+runnerCtrl.rigidbody.velocity.z);
			bomb.rigidbody.AddTorque(Random.onUnitSphere*10);


		}
		if (dynamiteCount > 2) {
			skillEffectTNT bomb = objectRecycleManager.GetTNT();
			bomb.gameObject.transform.position = runnerCtrl.rigidbody.position + Vector3.up;
			bomb.rigidbody.velocity = new Vector3(0,10f,13f+runnerCtrl.rigidbody.velocity.z);
			bomb.rigidbody.AddTorque(Random.onUnitSphere*10);



		}
		if (dynamiteCount > 3) {
			skillEffectTNT bomb = objectRecycleManager.GetTNT();
			bomb.gameObject.transform.position = runnerCtrl.rigidbody.position + Vector3.up;
			// At -4 relative to the runner, the fourth stick falls back behind it.
			bomb.rigidbody.velocity = new Vector3(0,9f,-4+runnerCtrl.rigidbody.velocity.z);
			bomb.rigidbody.AddTorque(Random.onUnitSphere*10);

		}
		
	}
	
	
	
	protected override void isUsingSkillPause(){	// default end skill usage behaviour
		isUsingSkillEnd();
	}
	
	protected override void isUsingSkillResume(){	// default end skill usage behaviour
		rechargeSkillEnd();
	}
	
	
	// do any skill specific resetting thats needed between rounds
	protected override void ResetSkill () {
		
		base.ResetSkill();
	}
	
	
}
