/*
 * Base behaviour for a wearable hat. It tracks a strength value up to 1, drains it when the runner
 * falls, and drops the hat off with physics once strength runs out. Start subscribes to round
 * events and builds the HUD icons. It then begins the effect at once unless the runner is still in
 * the intro, in which case OnRoundIntroCompleteHat begins it later. Each FixedUpdate runs the
 * fall-off test and then the hatEffectFixedUpdate hook, and strength changes go through
 * modifyStrength, which shows or hides the low-strength warning icon and ends the effect when the
 * hat falls. Subclasses customise the hatEffectStart, hatEffectFixedUpdate, hatEffectEvent and
 * hatEffectEnd hooks and add their own event subscriptions in matching pairs.
 */
using UnityEngine;
using System.Collections;

public class hatController : MonoBehaviour {
	
	public itemStashClass.itemStashType itemType;
	public itemStashClass.activeItemEffectTypes hatEffect;
	
	protected runnerController runnerCtrl;
	
	protected gameHUDController gameHudCtrl;
	
	protected UIButton activeEffectIcon;
	public UIButton activeEffectChildIcon;
	public UIButton fallOffHUDIconPrefab;
	public UIButton fallOffHUDIconInst;
	
	/// <summary>
	/// Static, so shared by every hat; modifyStrength uses it to scale only strength losses, never
	/// gains.
	/// </summary>
	public static float hatStrengthenMultiplier = 1.0f;
	/// <summary>
	/// Shared by all hats and overwritten from the perk value on every negative modifyStrength
	/// call, so this initial 0.5 holds only until the first loss.
	/// </summary>
	public static float globalHatStrengthMult = 0.5f;
	
	/// <summary>
	/// modifyStrength clamps this to at most 1. At or below 0 the hat falls off, and below 0.2 the
	/// fall warning icon shows.
	/// </summary>
	protected float hatStrength = 1.0f;
	/// <summary>
	/// Turns the runner's downward velocity into strength loss; subclasses set their own value in
	/// Awake, which runs before Start.
	/// </summary>
	protected float hatStrengthMult = 0.05f;
	
	private Vector3 effectIconScale;
	
	protected bool isFlashing;
	
	/// <summary>
	/// Set when the round intro ends, or straight away in Start if the runner is already past the
	/// intro; it gates the fall-off test in FixedUpdate.
	/// </summary>
	protected bool introModeComplete;
	
	protected virtual void Start () {
		
		// Subscribing before anything else lets OnRoundIntroComplete reach this hat when it is
		// created during the intro.
		setupEventSubscriptions();
		
		// give the hat a kinemitic rigidbody to make it immune to crazy physics
		rigidbody.isKinematic = true;
		
		// add HUD icons
		addItemEffectIcon();
		
		// if we are starting with "run" as 
		if(runnerController.instance.currentBehaviour != runnerController.behaviourTypes.intro){
			introModeComplete = true;
			hatEffectStart();
		}
	}
	
	protected virtual void OnDestroy(){
		removeEventSubscriptions();
	}
	
	public virtual void updateSubElements(){
		if(fallOffHUDIconInst != null && activeEffectIcon != null){
			// Keeps the fall warning icon pinned up and to the left of the effect icon, at the
			// same offset showHatFallIconWarning uses, so it follows that icon if it moves.
			fallOffHUDIconInst.transform.position 	= activeEffectIcon.transform.position + new Vector3 (-26.4f,4.19f,-2);
		}
	}
	
	protected virtual void addItemEffectIcon(){
		itemStashClass.itemGroup iconGroup 		= itemStashController.collectItemGroupType(itemType);
		
		activeEffectIcon 			= gameHUDController.instance.collectItemEffectIcon(iconGroup);
		activeEffectChildIcon 		= gameHUDController.instance.collectHatItemEffectChildIcon();
		
		// store the scale 
		if(activeEffectIcon != null){
			// Saved as the rest scale: the pulses grow from it to 1.5 times, and stopIconFlashing
			// puts it back.
			effectIconScale = activeEffectIcon.transform.localScale;
		}
		
		// Created only once and left hidden until strength drops below 0.2.
		if(fallOffHUDIconInst == null){
			fallOffHUDIconInst =(UIButton)Instantiate(fallOffHUDIconPrefab);
			hideHatFallIconWarning();
		}
	}
	
	protected virtual void showHatFallIconWarning(){
		
		// The IsHidden check keeps repeated calls, while strength stays low, from restarting the
		// pulse every physics step.
		if(fallOffHUDIconInst != null && fallOffHUDIconInst.IsHidden()){
			// pulse as warning
			AnimateScale.Do(fallOffHUDIconInst.gameObject, EZAnimation.ANIM_MODE.FromTo, effectIconScale, effectIconScale *1.5f, EZAnimation.linear, -0.2f);
			fallOffHUDIconInst.Hide(false);
			
			if(activeEffectIcon != null){
				fallOffHUDIconInst.transform.position 		= activeEffectIcon.transform.position + new Vector3 (-26.4f,4.19f,-2);
			}
		}
		
	}
	protected virtual void hideHatFallIconWarning(){
		if(fallOffHUDIconInst != null){
			fallOffHUDIconInst.Hide(true);
			EZAnimator.instance.Stop(fallOffHUDIconInst.gameObject);
		}
	}
	
	protected virtual void removeItemEffectIcon(){
		
		stopIconFlashing();
		
		if(activeEffectIcon != null){
			// Hides the HUD slot of the hat item group, whatever itemType is.
			gameHUDController.instance.hideItemEffectIcon(itemStashClass.itemGroup.hat);
		}
		
		activeEffectIcon		= null;
	}
	
	protected virtual void startIconFlashing(){
		
		isFlashing = true;
		
		if(activeEffectIcon != null){
			// convert to an easy animator pulse
			AnimateScale.Do(activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.FromTo, effectIconScale, effectIconScale *1.5f, EZAnimation.linear, -0.2f);
		}
		
	}
	
	protected virtual void stopIconFlashing(){
		
		isFlashing = false;
		
		if(activeEffectIcon != null){
			// convert to an easy animator pulse
			EZAnimator.instance.Stop(activeEffectIcon.gameObject);
			// Stopping the animation can leave the icon mid-pulse, so the rest scale is restored
			// by hand.
			activeEffectIcon.gameObject.transform.localScale = effectIconScale;
		}
		
	}
	
	protected virtual void performIconPulse(){
		if(activeEffectIcon != null){
			// convert to an easy animator pulse
			AnimateScale.Do(activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.FromTo, effectIconScale, effectIconScale *1.5f, EZAnimation.linear, 0.2f);
			// The shrink starts after a 0.2 delay, once the 0.2 grow has finished, so together the
			// two make one grow-and-shrink pulse.
			AnimateScale.Do(activeEffectIcon.gameObject, EZAnimation.ANIM_MODE.FromTo, effectIconScale *1.5f, effectIconScale, EZAnimation.linear, 0.3f,0.2f);
		}
	}
	
	protected virtual void hatEffectStart(){
		
	}
	
	protected virtual void hatEffectFixedUpdate(){
		
		// This early return only leaves the base body. Overrides that call base keep running and
		// must check strength themselves.
		if(hatStrength <= 0.0f){
			return;
		}
		
	}
	
	protected virtual void hatEffectEvent(){
		
		if(hatStrength <= 0.0f){
			return;
		}
		
	}
	
	protected virtual void hatEffectEnd(){
		
	}
	
	public void SetGameHudCtrl(gameHUDController ctrl){
		gameHudCtrl = ctrl;
	}
	
	protected virtual void modifyStrength(float val){
		
		// negative modification lessen the effect, decreasing the duration of hat
		if(val < 0){
	
			// Losses are scaled by the perk multiplier, refreshed here, and by the shared
			// strengthen multiplier. For example, -0.2 with a perk value of 0.5 and a multiplier
			// of 1 removes 0.1. Gains are added unscaled.
			globalHatStrengthMult = perkController.getPerkHatStrength();
			hatStrength += val * globalHatStrengthMult * hatStrengthenMultiplier;
	
		}else{
			hatStrength += val;
		}
		
		// Strength never goes above 1, so any gain made at full strength is lost.
		if(hatStrength > 1.0f){
			hatStrength = 1.0f;
		}
		
		// The parent check makes the fall happen once; after the unparenting, later calls skip
		// this branch.
		if(hatStrength <= 0.0f && transform.parent != null){
			
			// if the strength is alsready spent, we need to unparent it and let is fall off
			transform.parent = null;
			// add acting physics
			rigidbody.isKinematic = false;
			rigidbody.AddTorque(-35.0f,0,0);
			hideHatFallIconWarning();
			hatEffectEnd();
			gameHUDController.instance.showHatFallingOffText();
			// Started by name so that DestroyObject can cancel it with StopCoroutine using the
			// same string.
			StartCoroutine("destroyHatDelay");
			
		}else if(hatStrength < 0.2f){
			
			// For example, strength 0.15 shows the pulsing warning, and recovering to 0.25 hides
			// it again through the else branch.
			showHatFallIconWarning();
			
		}else{
			hideHatFallIconWarning();
		}
		
	}
	
	public void SetRunnerCtrl(runnerController ctrl){
		runnerCtrl = ctrl;
	}
	
	protected virtual void FixedUpdate () {
		
		// The fall-off test needs runnerCtrl, set from outside through SetRunnerCtrl, and waits
		// for the intro to end; the effect hook below runs on every step regardless.
		if(introModeComplete && runnerCtrl != null){
			// check to see if we have moved upwards or downwards on this fixed update
			testHatFallOff();
		}
		
		hatEffectFixedUpdate();
	}
	
	public virtual void hatFallOffCondition(){
		
		// the base hat is falls off due to relative vertical movement
		if(runnerCtrl.rigidbody.velocity.y < -0.1f && runnerCtrl.currentBehaviour != runnerController.behaviourTypes.dying){
			// Only downward speed beyond 0.1, while the runner is not dying, costs strength. At
			// velocity.y -10, hatStrengthMult 0.05 and a 0.02 fixed step, the request is -0.01,
			// which modifyStrength then scales.
			modifyStrength(runnerCtrl.rigidbody.velocity.y * hatStrengthMult * Time.fixedDeltaTime);
		}
		
	}
	
	public virtual void testHatFallOff(){
		
		// Runs only while the hat is still worn and has strength left, so a fallen hat isn't
		// tested again.
		if(transform.parent != null && hatStrength > 0.0f){
			hatFallOffCondition();
		}
		
	}
	
	IEnumerator destroyHatDelay() {
        // The one-second wait lets the hat tumble off before the runner removes it.
        yield return new WaitForSeconds(1.0f);
		
		runnerCtrl.removeActiveHat();
		
	}
	
	public virtual bool isHatRunningEffect(){
		// A base hat counts as running its effect for as long as it exists; overrides can narrow
		// this.
		return true;
	}
	
	/// <summary>
	/// Tears down what this hat owns: it halts the icon pulse, the pending removal coroutine and
	/// the event subscriptions, then deletes the fall warning icon this hat instantiated.
	/// </summary>
	public virtual void DestroyObject(){
		
		stopIconFlashing();
		StopCoroutine("destroyHatDelay");
		removeEventSubscriptions();
		
		if(fallOffHUDIconInst != null){
			EZAnimator.instance.Stop(fallOffHUDIconInst.gameObject);
			fallOffHUDIconInst.Delete();
			Destroy(fallOffHUDIconInst);
			fallOffHUDIconInst = null;
		}
		
	}
	
	

	
	/// <summary>
	/// Each handler added here must be removed in removeEventSubscriptions; overrides extend both
	/// methods in pairs.
	/// </summary>
	protected virtual void setupEventSubscriptions(){
		EventManager.OnRoundIntroComplete += OnRoundIntroCompleteHat;
		EventManager.OnRestartRound += OnRestartRoundHat;
		EventManager.OnEndRound += OnEndRoundHat;
	}
	
	protected virtual void removeEventSubscriptions(){
		EventManager.OnRoundIntroComplete -= OnRoundIntroCompleteHat;
		EventManager.OnRestartRound -= OnRestartRoundHat;
		EventManager.OnEndRound -= OnEndRoundHat;
	}
	
	protected virtual void OnEndRoundHat(){
		
		hideHatFallIconWarning();
		
	}
	
	protected virtual void OnRoundIntroCompleteHat(){
		introModeComplete = true;
		hatEffectStart();
	}
	
	private void OnRestartRoundHat(){
		// Calls the virtual removal, so subclasses' extra subscriptions are dropped too when the
		// round restarts.
		removeEventSubscriptions();
	}
	
	
}
