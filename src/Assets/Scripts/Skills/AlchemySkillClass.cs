using UnityEngine;

public class AlchemySkillClass : skillBaseClass {


	public GameObject UIBrainIconRef;
	public GameObject UIPotionIconRef;
	public AudioClip ToggleSoundRef;

	private bool toggleCreateBrains = true;


	public AlchemySkillClass()
		: base()
	{
		skilldetails.numTiers = 3;
		
		skilldetails.baseGoldCost = 400;
		skilldetails.goldCost = 0;
		
		skilldetails.skillName[0] = "ALCHEMY";
		skilldetails.description[0] = "Transmute items to brains or potions";
		skilldetails.requiredMadnessTier = 1;
		skilldetails.displaySortOrder = 25;

		skilldetails.unlockLevelTarget = 1;
		skilldetails.subUnlockDescription = "that transmutes items";
	}



	// ------------------------------------------
	// EVENT SUBSCRIPTION
	
	protected override void SetupEventSubscription(){
		base.SetupEventSubscription();
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeSkill;
		EventManager.OnExitMadnessMode += OnExitMadnessModeSkill;
	}
	
	protected override void OnExitMadnessModeSkill(){
	}
	
	protected override void OnEnterMadnessModeSkill(){
		
	}



	// ----------------------------------------------------------------------------------------------
	// SKILL ICON & GRAPHIC HELPERS




	// Reposition the skill slots.
	private void setSlotInactive (GameObject slot) {
		slot.transform.localPosition = new Vector3(8.4f,33.4f,-1);
		slot.transform.localScale = Vector3.one*0.6f;
		slot.transform.GetComponent<UIButton>().SetColor(new Color(1.0f,1.0f,1.0f,0.5f));
		slot.transform.GetChild(0).GetComponent<UIButton>().SetColor(new Color(1.0f,1.0f,1.0f,0.5f));
	}
	


	private void setSlotActive (GameObject slot) {
		slot.transform.localPosition = new Vector3(16.4f,27.38f,-3);
		slot.transform.localScale = Vector3.one;
		slot.transform.GetComponent<UIButton>().SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
		slot.transform.GetChild(0).GetComponent<UIButton>().SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
	}
	


	// Update what skill icons appear for this skill.
	public override void updateSkillIconsState () {
		base.updateSkillIconsState();
		
		// flip between icons for the options
		if (!toggleCreateBrains) {
			setSlotInactive(UIBrainIconRef);
			setSlotActive(UIPotionIconRef);
		}
		else {
			setSlotActive(UIBrainIconRef);
			setSlotInactive(UIPotionIconRef);
		}
	}
	







	// ----------------------------------------------------------------------------------------------
	// SKILL UI HELPERS
	
	// Return a string that reflects the worth of the skill at the current skill rank
	public override string getSkillRankCustomString () {
		
		RunTierUpdates();
		
		string rechargeTime = getSkillTotalRechargeTime().ToString("n1");
		string customString = string.Empty;
		switch (currentTier) {
			case skillTiers.one:
				customString = "[#38004E]Recharge: "+rechargeTime+" sec";
				break;
			case skillTiers.two:
				customString = "[#38004E]Recharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
			case skillTiers.three:
				customString = "[#38004E]Recharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
			case skillTiers.four:
				customString = "[#38004E]Recharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
			case skillTiers.five:
				customString = "[#38004E]Recharge: [#F5A0FF]"+rechargeTime+" sec";
				break;
		}
		
		return customString;
		
	}
	

	
	
	
	// ----------------------------------------------------------------------------------------------
	// SKILL BEHAVIOURS	


	// perform any updates that make sense based on the state of the skill rank
	public override void RunTierUpdates () {
		switch (currentTier) {
			case skillTiers.zero:
				break;
			case skillTiers.one:
				rechargeRate = 0.33f;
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
			default:
				rechargeRate = 0.33f;
				break;
		}	
		
		base.RunTierUpdates();
	}

	
	
	public override void useSkill () {	// run on press down
		
		itemController.itemTypes searchType = toggleCreateBrains?itemController.itemTypes.brain:itemController.itemTypes.potion;

		// find closest item in the game that is either type brain or potion & transmute it

		itemController targetTransmute = roundCtrl.transmuteClosestItemoEvdanor(searchType);
		
		if (targetTransmute != null) {

			Remove2DSkillEffect();

			// add 2D effect attached to the trigger to the touched object

			if (skillUse2DEffectRef != null){
				active2DEffectSkillInst = (skillEffect2DController)Instantiate(skillUse2DEffectRef);
				active2DEffectSkillInst.SetTrackingObject(targetTransmute.gameObject);
			}	
		}		
	}

	protected override void Add2DSkillEffect(){
		// do nothing
	}

	protected override void isUsingSkillPause(){	
		isUsingSkillEnd();					// dont resume using skill
	}
	
	protected override void isUsingSkillResume(){	
		rechargeSkillEnd();				// go straight to recharge until player presses again				
	}

	// do any skill specific resetting thats needed between rounds
	protected override void ResetSkill () {
		toggleCreateBrains = true;
		updateSkillIconsState(); // ensure the skill icon reverts to the correct default state
		base.ResetSkill();
	}



	public override void activateExtraControl(){
		// toggle the transmute to brain or potions
		playSFX(ToggleSoundRef, true);
		toggleCreateBrains = !toggleCreateBrains;
		updateSkillIconsState();
	}


}
