/*
 * Implements a skill that slows game time and lets a slider push the runner up or down, while a
 * predicted path is drawn ahead of it. Tapping the slider starts the skill. While it is in use,
 * jump and land events switch this skill's time-scale entry between an airborne strength and a
 * grounded strength, and each landing after a jump spends part of the charge. Each frame in use
 * applies the slider force and re-simulates the upcoming path, which feeds a trail object and four
 * 2D markers. Ending or pausing sets the entry back to 1.0 and destroys the trail, and resetting
 * does the same without calling ChangeGameTimeScale.
 */
using UnityEngine;
using System.Collections.Generic;


public class slowTimeSkillClass : skillBaseClass {

	public UISlider gravitySliderControl;
	public AlertStatusText statusDisplayTextPrefab;
	
	/// <summary>
	/// Force scale for the slider: at slider 0 or 1 the extra force equals this magnitude, upward
	/// or downward (see RunGravityEffect).
	/// </summary>
	private float gravityMagnitude = 700.0f;
	/// <summary>
	/// Set by the jump event and cleared by the first landing after it, so only landings that
	/// follow a jump spend charge; it also picks the airborne strength when the skill starts or
	/// resumes.
	/// </summary>
	private bool realJump = false;
	private timeWarpTrail activeTimeWarpTrail = null;
	/// <summary>
	/// Jumps one full charge buys; each landing subtracts 1.001 divided by this, and RunTierUpdates
	/// sets it per tier.
	/// </summary>
	private float jumpsRechargeMax = 1.0f;
	/// <summary>
	/// Time-scale entries written under "slowTimeSkill": the lower one while airborne after a jump,
	/// the higher one on the ground.
	/// </summary>
	private float timeStrenghtJumping = 0.30f;
	private float timeStrengthGrounded = 0.6f;
	/// <summary>
	/// The capacity, 24, fixes how many predicted points addTrackingPoints creates; at 0.05 s per
	/// step that looks 1.2 s ahead.
	/// </summary>
	private List<Vector3> activeTrackerPoints = new List<Vector3>(24);
	/// <summary>
	/// Capacity 4 sets how many 2D markers Add2DSkillEffect makes, and the list is rebuilt with the
	/// same capacity on removal.
	/// </summary>
	private List<skillEffect2DController> active2DEffectSkills = new List<skillEffect2DController>(4);

	public slowTimeSkillClass(){
		//per skill info.
		skilldetails.baseGoldCost = 2000;
		skilldetails.goldCost = 0;
		skilldetails.numTiers = 3;
		skilldetails.skillName[0] = "GRAVITY WARP";
		skilldetails.description[0] = "Dramatically slows down time and allows the player to control gravity.";
		skilldetails.requiredMadnessTier = 3;
		skilldetails.displaySortOrder = 75;
		skilldetails.unlockLevelTarget = 14;
        skilldetails.subUnlockDescription = "that allows you to warp gravity";
	}

	/// <summary>
	/// Tier one shows both lines in one colour, higher tiers colour the jump count differently, and
	/// with no tier the result is an empty string.
	/// </summary>
	public override string getSkillRankCustomString(){	
		string strFloatRecharge = getSkillTotalRechargeTime().ToString("n1");
		string strFloatNumber = jumpsRechargeMax.ToString();
		string strFormattedText = string.Empty;
		if(currentTier == skillTiers.one){
			strFormattedText = "[#38004E]" + "Active: " + strFloatNumber + " Jumps" + "\nRecharge: "+strFloatRecharge+" sec";
		}else if(currentTier > skillTiers.one){
			strFormattedText = "[#38004E]" + "Active: "+"[#F5A0FF]" + strFloatNumber + " Jumps" + "\n[#38004E]"+"Recharge: "+strFloatRecharge+" sec";
		}
		return strFormattedText;
	}

	protected override void Start(){
		base.Start();
		// Routes presses and taps on the slider to MyInputDel, which is how the skill gets
		// activated.
		gravitySliderControl.SetInputDelegate(MyInputDel);
	}





	private void MyInputDel( ref POINTER_INFO ptr )
	{
		switch (ptr.evt)
		{
		case POINTER_INFO.INPUT_EVENT.PRESS:
		case POINTER_INFO.INPUT_EVENT.TAP:
		
			// A time scale of 0 means the game is paused, so taps are ignored then, as they are
			// when the skill is not ready or the runner is dying.
			if(Time.timeScale!=0)
			if(currentState == skillState.active){
				if(runnerCtrl.currentBehaviour != runnerController.behaviourTypes.dying){
					activateSkill();
				}
			}			
			break;
		}
	}


	
	protected override void SetupEventSubscription(){
		base.SetupEventSubscription();
		EventManager.OnPlayerJump +=OnPlayerJumpSkill;
		EventManager.OnPlayerLand +=OnPlayerLandSkill;
	}
	
	
	private void OnPlayerJumpSkill(){
		realJump = true;
		if(gameObject.activeInHierarchy){
			if(currentState == skillState.isUsing ){
				// Switches to the airborne strength as soon as the jump happens, but only while
				// the skill is in use.
				roundController.timeScaleAdjust["slowTimeSkill"] = timeStrenghtJumping;
				roundController.ChangeGameTimeScale(1.0f);
			}
		}
	}
	
	private void OnPlayerLandSkill(){
		if(gameObject.activeInHierarchy){
			if(currentState == skillState.isUsing ){
				if(realJump){
					realJump = false;
					// Example: at tier 2 jumpsRechargeMax is 4, so each landing subtracts 0.25025,
					// and four landings remove 1.001, just over one full charge.
					currentCharge -= (1.001f / jumpsRechargeMax);
					roundController.timeScaleAdjust["slowTimeSkill"]  = timeStrengthGrounded;
					roundController.ChangeGameTimeScale(1.0f);
				}
			}
		}
	}





	public override void RunTierUpdates(){
		// The tier is cast to int: tiers 1 to 5 raise jumps per charge and recharge rate (tier 3
		// gives 6 jumps at rate 0.5), tier 0 leaves the values unchanged, and any other value
		// falls back to 2 jumps with no recharge.
		switch ((int)currentTier) {
			case 0: //none;
				break;
			case 1://basic;
				jumpsRechargeMax = 2.0f;
				rechargeRate = 0.1667f;
				break;
			case 2://super;
				jumpsRechargeMax = 4.0f;
				rechargeRate = 1.0f/4.0f;
				break;
			case 3://awesome;
				jumpsRechargeMax = 6.0f;
				rechargeRate = 1.0f/2.0f;
				break;
			case 4://awesome;
				jumpsRechargeMax = 8.0f;
				rechargeRate = 1.0f;
				break;
			case 5://awesome;
				jumpsRechargeMax = 10.0f;
				rechargeRate = 2.0f;
				break;
			default:
				jumpsRechargeMax = 2.0f;
				rechargeRate = 0.0f;
				break;
		}
		// Runs after the tier values are set, so the base works with them.
		base.RunTierUpdates();
	}
	
	public override void updateSkillIconsState(){
		base.updateSkillIconsState();
		// The slider shows only when UI is on, this skill is the selected one and it is not
		// locked.
		if(showUIElements && skillController.currentActiveSkill == type && currentState != skillState.locked){
			gravitySliderControl.gameObject.SetActive(true);
		}else{
			// hideAtStart is set true right after this check, so if it starts false the first pass
			// leaves the slider as it is and every later pass hides it.
			if(gravitySliderControl.hideAtStart){
				gravitySliderControl.gameObject.SetActive(false);
			}
			gravitySliderControl.hideAtStart = true;
		}
	}



	protected override void Add2DSkillEffect(){
		Remove2DSkillEffect();
		// Removing first means repeated calls never stack markers; Capacity markers (4) are made,
		// all at the runner's position until UpdateTrackingPoints moves them.
		for(int i = 0; i < active2DEffectSkills.Capacity; i++){
			skillEffect2DController effectObj = (skillEffect2DController)Instantiate(skillUse2DEffectRef);
			effectObj.SetTrackingObject(runnerCtrl.rigidbody.position);
			active2DEffectSkills.Add(effectObj);
		}
	}


	protected override void Remove2DSkillEffect(){
		for(int i = 0 ; i< active2DEffectSkills.Count ; i++){
			active2DEffectSkills[i].DestroyObject();
			Destroy(active2DEffectSkills[i].gameObject);
			active2DEffectSkills[i] = null;
		}
		// A new empty list with the same capacity keeps the marker count at 4 for the next
		// Add2DSkillEffect.
		active2DEffectSkills = new List<skillEffect2DController>(active2DEffectSkills.Capacity);
	}


	
	protected override void Update(){
		base.Update();
		// Only isUsing shows the slider opaque and hides the skill button; the other states keep
		// the slider fully transparent with the button shown, and paused also hides the slider
		// outright.
		switch(currentState) {
		case skillState.active:
			if(showUIElements){
				gravitySliderControl.SetColor(new Color(1,1,1,0));
				gravitySliderControl.Hide(false);
				if(skillButton.IsHidden()){
					skillButton.Hide(false);
				}
			}
			break;
		case skillState.isUsing:
			if(showUIElements){
				gravitySliderControl.SetColor(new Color(1,1,1,1));
				gravitySliderControl.Hide(false);
				if(!skillButton.IsHidden()){
					skillButton.Hide(true);
				}
			}
			break;
		case skillState.recharging:
			if(showUIElements){
				gravitySliderControl.SetColor(new Color(1,1,1,0));
				gravitySliderControl.Hide(false);
				if(skillButton.IsHidden()){
					skillButton.Hide(false);
				}
			}
			break;			
		case skillState.disabled:
			if(showUIElements){
				gravitySliderControl.SetColor(new Color(1,1,1,0));
				gravitySliderControl.Hide(false);
				if(skillButton.IsHidden()){
					skillButton.Hide(false);
				}
			}
			break;
		case skillState.paused: //pause skill all together
			if(showUIElements){
				gravitySliderControl.SetColor(new Color(1,1,1,0));
				gravitySliderControl.Hide(true);
				if(skillButton.IsHidden()){
					skillButton.Hide(false);
				}
			}
			break;
		}

	}



	public override void useSkill(){
		// Centres the slider, since 0.5 gives zero extra force, and picks the time strength from
		// whether the runner is airborne after a jump.
		gravitySliderControl.Value = 0.5f;	
		roundController.timeScaleAdjust["slowTimeSkill"] = realJump?timeStrenghtJumping:timeStrengthGrounded;
		roundController.ChangeGameTimeScale(1.0f);	
		addTrackingPoints();
	}

	public override void isUsingSkill(){
		base.isUsingSkill();
		// The force and the prediction both read the same slider value each frame.
		RunGravityEffect(gravitySliderControl.Value);
		UpdateTrackingPoints();
	}
	
	protected override void isUsingSkillEnd(){
		base.isUsingSkillEnd();
		//force - 1.0f game time scale, immediate effect;
		roundController.timeScaleAdjust["slowTimeSkill"] = 1.0f;
		roundController.ChangeGameTimeScale(1.0f);
		// Re-centres the slider and destroys the trail so the next use starts from scratch.
		ResetGravityEffect();
		removeTrackingPoints();
	}
	
	protected override void isUsingSkillPause(){
		base.isUsingSkillPause();
		//force - 1.0f game time scale, immediate effect;
		roundController.timeScaleAdjust["slowTimeSkill"] = 1.0f;
		roundController.ChangeGameTimeScale(1.0f);
		ResetGravityEffect();
		removeTrackingPoints();
	}
	
	protected override void isUsingSkillResume(){
		base.isUsingSkillResume();
		// Restores the same time state useSkill sets and rebuilds the trail, but keeps the slider
		// where it is.
		roundController.timeScaleAdjust["slowTimeSkill"] = realJump?timeStrenghtJumping:timeStrengthGrounded;
		roundController.ChangeGameTimeScale(1.0f);	
		addTrackingPoints();
	}
	
	protected override void ResetSkill(){
		base.ResetSkill();
		// Writes the entry back to 1.0 without calling ChangeGameTimeScale, and clears realJump so
		// a landing before the next jump spends nothing.
		roundController.timeScaleAdjust["slowTimeSkill"] = 1.0f;
		removeTrackingPoints();
		realJump = false;
	}
	
	public override void activateExtraControl(){
	}


	private void ResetGravityEffect(){
		gravitySliderControl.Value = 0.5f;
	}
	
	private void addTrackingPoints(){
		// Runs only on an empty list, so repeated calls neither duplicate points nor spawn a
		// second trail.
		if(activeTrackerPoints.Count == 0){
			for(int i = 0; i < activeTrackerPoints.Capacity ; i++){
				activeTrackerPoints.Add(Vector3.zero);
			}			
			//setup gameobject/ links it for this instance of objects;
			if(activeTimeWarpTrail == null){
				GameObject trailGO = (GameObject)Instantiate(skillUseEffectRef);
				activeTimeWarpTrail = trailGO.transform.GetComponent<timeWarpTrail>();
			}
		}
	}

	private void UpdateTrackingPoints(){
		// Count is either 0 or 24 here, so the RemoveRange of 4 below always has enough points.
		if(activeTrackerPoints.Count >0){
			List<Vector3> data = new List<Vector3>(2);
			data.Add(runnerCtrl.rigidbody.position);
			data.Add(runnerCtrl.rigidbody.velocity);
	
			// Each CalculateFuture call advances 0.05 s, so point i lies (i+1) * 0.05 s ahead; for
			// example, point 23 is 1.2 s ahead.
			List<Vector3> futureData = CalculateFuture(data);
			int curEffect = 0;
			float intervalPeriod = 6;
			float curPeriod = 1f;
			for(int i = 0 ; i< activeTrackerPoints.Count ; i++){
				activeTrackerPoints[i] = futureData[0];
				futureData = CalculateFuture(futureData);

				// curPeriod starts at 1 and resets to 0 on reaching 6, so the markers go to points
				// 5, 11, 17 and 23.
				if(curPeriod >= intervalPeriod ){
					curPeriod = 0;
					if(curEffect < active2DEffectSkills.Count){
						active2DEffectSkills[curEffect].SetTrackingObject(activeTrackerPoints[i]);
						curEffect += 1;
					}
				}				
				curPeriod += 1;
			}
			
			//strip first 4 positions - not needed;
			List<Vector3> trimLeft = new List<Vector3>(activeTrackerPoints);
			// This leaves 20 points for the trail.
			trimLeft.RemoveRange(0,4);
			if(activeTimeWarpTrail!=null){
				activeTimeWarpTrail.SetSectionPoints(trimLeft);			
			}
			
			
		}
	}

	private void removeTrackingPoints(){
		if(activeTrackerPoints.Count > 0){
			// A new empty list makes Count 0, which stops UpdateTrackingPoints and lets
			// addTrackingPoints refill it.
			activeTrackerPoints = new List<Vector3>(activeTrackerPoints.Capacity);
		}

		if(activeTimeWarpTrail != null){
			activeTimeWarpTrail.DestroyObject();
			Destroy(activeTimeWarpTrail.gameObject);
			activeTimeWarpTrail = null;
		}
	}

	private void RunGravityEffect(float val){

		// Force applies only while in use and while the runner is neither running nor still able
		// to be jumping.
		if(currentState == skillState.isUsing){
			if(runnerCtrl.currentBehaviour != runnerController.behaviourTypes.running ){
				if(!runnerCtrl.couldStillBejumping()){
					// Maps the slider to a force: 0.5 gives 0, 1 gives 700 (pushing down), and 0
					// gives -700 (pushing up), then scales it by frame time.
					float additionalForcedGravityMagnitude = ((val*2.0f ) * gravityMagnitude);
					additionalForcedGravityMagnitude = additionalForcedGravityMagnitude - gravityMagnitude;
					runnerCtrl.rigidbody.AddForce(Vector3.up * -additionalForcedGravityMagnitude * Time.deltaTime,ForceMode.Force);
				}
			}
		}
	}
	/// <summary>
	/// Takes and returns [position, velocity] and advances one 0.05 s step under Physics.gravity,
	/// so its output can be fed straight back in.
	/// </summary>
	public List<Vector3> CalculateFuture(List<Vector3> testPoint){
		float predictIntervalTime = 0.05f;
		Vector3 currentPosition = testPoint[0];
		Vector3 currentVelocity = testPoint[1];
		
		Vector3 futurePosition = currentPosition;
		Vector3 futureVelocity = currentVelocity;
		
		futureVelocity += Physics.gravity * predictIntervalTime;
		futurePosition += currentVelocity * predictIntervalTime;
		futurePosition += Physics.gravity * (predictIntervalTime * predictIntervalTime);
		
		float inverseK = 1.4f;					// same variable used as runnerController;
		// Adds the slider to the predicted velocity: slider 1 takes 0.7 off the upward speed per
		// step, and slider 0 adds 0.7.
		futureVelocity += Vector3.up * inverseK  *  (0.5f - gravitySliderControl.Value); 
		
		float fixYCoord = futurePosition.y; 	// check		
		float fixZCoord = futurePosition.z; 	// base-line z coord;
		// When not rising, casts down from 0.2 above the current height at the next x and z,
		// across this step's drop, on layer-mask bit 8 only; a hit snaps y to the surface and
		// zeroes vertical speed.
		if(currentVelocity.y < 0.1f){
			RaycastHit hitInfo;
			LayerMask gameSceneLayer = 1 << 8;
			float rayCastDist = 0.2f;
			Vector3 rayCastOrigin = new Vector3(futurePosition.x, currentPosition.y + rayCastDist, futurePosition.z);
			if(Physics.Raycast(rayCastOrigin, Vector3.down , out hitInfo, Mathf.Abs(currentPosition.y - futurePosition.y +  rayCastDist),gameSceneLayer.value)){
				fixYCoord = hitInfo.point.y;
				futureVelocity.y = 0; //!!REAL predict;
			}
		}

		// When moving forward, casts along z from 0.2 behind the current z across this step's
		// travel; a hit snaps z to the surface and zeroes forward speed.
		if(currentVelocity.z > 0.1f){
			RaycastHit hitInfo;
			LayerMask gameSceneLayer = 1 << 8;
			float rayCastDist = - 0.2f;
			Vector3 rayCastOrigin = new Vector3(futurePosition.x, futurePosition.y, currentPosition.z + rayCastDist);
			if(Physics.Raycast(rayCastOrigin, Vector3.forward , out hitInfo,  futurePosition.z - currentPosition.z - rayCastDist ,gameSceneLayer.value)){
				fixZCoord = hitInfo.point.z;
				//mid-air status - for predict Z;
				futureVelocity.z = 0; //!!REAL predict;
			}
		}

		futurePosition.y = fixYCoord; //check
		futurePosition.z = fixZCoord;
		
		List<Vector3> ret = new List<Vector3>(2);
		ret.Add(futurePosition);
		ret.Add(futureVelocity);
		return ret;		
	}



}
