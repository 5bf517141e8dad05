/*
 * Hat that turns collected potions into a temporary extra life. A potion, reported as a negative
 * madness amount, fires hatEffectEvent, which adds strength, sets the death response to
 * lifeContinue, starts a 10-second cooldown, and shows particles and an extra HUD icon.
 * hatEffectFixedUpdate counts the cooldown down and calls hatEffectEnd when it expires. A brain
 * item ends the effect early and weakens the hat, while using the life continue costs 0.82
 * strength and also ends it.
 */
using UnityEngine;

public class hatEmperorQingController : hatController {
	
	public ParticleSystem EffectParticlePrefab;
	public UIButton extraHUDIconPrefab;
	public UIButton extraHUDIconInst;
	
	private ParticleSystem activeParicleInst;
	
	private float potionCooldown;
	private float potionCoolDownDuration = 10.0f;
	private float potionStrengthen = 0.05f;
	private float brainStrengthen = -0.1f;
	
	void Awake () {
		// Half the base 0.05, so falls drain this hat at half the base rate.
		hatStrengthMult = 0.025f;
	}
	
	protected override void Start () {
		base.Start();
		
		// runnerCtrl must already be set through SetRunnerCtrl before Start runs, because the
		// particles are parented to the runner just above its origin.
		activeParicleInst 			= (ParticleSystem)Instantiate(EffectParticlePrefab);
		activeParicleInst.enableEmission = false;
		activeParicleInst.Stop();
		activeParicleInst.transform.parent 			= runnerCtrl.transform;
		activeParicleInst.transform.localPosition 		= new Vector3 (0, 0.6f, 0.05f);
	}
	
	protected override void addItemEffectIcon(){
		base.addItemEffectIcon();
		
		if(extraHUDIconInst == null){
			
			extraHUDIconInst = (UIButton)Instantiate(extraHUDIconPrefab);
			
			// position it under the fall off
			if(activeEffectIcon != null){
				// A provisional spot; updateSubElements and hatEffectEvent move the icon below the
				// fall warning before it is shown.
				extraHUDIconInst.transform.position = activeEffectIcon.transform.position +new Vector3(10,0,-1);
			}
			
			extraHUDIconInst.Hide(true);
		}
		
	}
	
	public override void updateSubElements(){
		base.updateSubElements();
		
		if(extraHUDIconInst != null){
			
			// The potion icon is shown only while the cooldown runs; hatEffectEnd hides it.
			if(potionCooldown > 0.0f){
				
				extraHUDIconInst.Hide(false);
				
				if(activeEffectIcon != null){
					// Same horizontal offset as the fall warning but mirrored vertically, so the
					// two icons stack.
					extraHUDIconInst.transform.position 		= activeEffectIcon.transform.position + new Vector3 (-26.4f,-4.19f,-2);
				}
				
			}
			
		}
		
	}
	
	protected override void hatEffectEvent(){
		
		base.hatEffectEvent();
		
		// Checked again here because the base early return only exits the base body; a fallen hat
		// grants nothing.
		if(hatStrength <= 0.0f){
			return;
		}
		
		// The +0.05 is added unscaled, since modifyStrength scales only losses.
		modifyStrength(potionStrengthen);
		
		if(extraHUDIconInst != null){
			extraHUDIconInst.Hide(false);
			
			// position it under the fall off
			if(activeEffectIcon != null){
				extraHUDIconInst.transform.position = activeEffectIcon.transform.position + new Vector3 (-26.4f,-4.19f,-2);
			}
		}
		
		roundController.deathResponse = roundController.deathResponseType.lifeContinue;
		// A second potion during the cooldown restarts it at the full 10 seconds instead of adding
		// to what is left.
		potionCooldown = potionCoolDownDuration;
		
		if(activeParicleInst != null){
			activeParicleInst.enableEmission = true;
			activeParicleInst.Play();
		}
		
		performIconPulse();
		
	}
	
	protected override void setupEventSubscriptions(){
		base.setupEventSubscriptions();
		
		EventManager.OnCollectMadnessItem += OnCollectMadnessItemHat;
		EventManager.OnUseLifeContinue += OnUseLifeContinueHat;
	}
	
	protected override void removeEventSubscriptions(){
		base.removeEventSubscriptions();
		
		EventManager.OnCollectMadnessItem -= OnCollectMadnessItemHat;
		EventManager.OnUseLifeContinue -= OnUseLifeContinueHat;
	}
	
	protected override void hatEffectFixedUpdate(){
		base.hatEffectFixedUpdate();
		
		if(potionCooldown > 0.0f){

			// Counts down in physics time. When the cooldown expires, hatEffectEnd runs; until
			// then, lifeContinue is reapplied on any step where the death response has changed, so
			// it holds for the whole cooldown.
			potionCooldown -= Time.fixedDeltaTime;
			
			// check to see if cooldown expired
			if(potionCooldown <= 0.0f){
				hatEffectEnd();
				
			}else if(roundController.deathResponse != roundController.deathResponseType.lifeContinue){
				// affect the runner controller
				roundController.deathResponse = roundController.deathResponseType.lifeContinue;
			} 
		
		}	
	}
	
	protected override void hatEffectEnd(){
		base.hatEffectEnd();		
		
		// Zeroing the cooldown makes isHatRunningEffect report false and stops the countdown in
		// hatEffectFixedUpdate.
		potionCooldown = 0.0f;
		
		if(activeParicleInst != null){
			activeParicleInst.enableEmission = false;
			activeParicleInst.Stop();
		}
		
		if(extraHUDIconInst != null){
			extraHUDIconInst.Hide(true);
		}
		
		// only revert to normnal if the charm is off!
		if(!runnerController.instance.checkIsLifeContinueItemEquipped()){
			roundController.deathResponse = roundController.deathResponseType.normal;
		}
	}
	
	public override bool isHatRunningEffect(){
		if(potionCooldown > 0.0f){
			return true;
		}
		return false;
	}
	
	public override void DestroyObject(){
		base.DestroyObject();
		
		if(activeParicleInst != null){
			activeParicleInst.enableEmission = false;
			activeParicleInst.Stop();
			Destroy(activeParicleInst.gameObject);
		}
		
		if(extraHUDIconInst != null){
			EZAnimator.instance.Stop(extraHUDIconInst.gameObject);
			extraHUDIconInst.Delete();
			Destroy(extraHUDIconInst);
			extraHUDIconInst = null;
		}
		
	}
	
	private void OnUseLifeContinueHat(){
		
		hatController.globalHatStrengthMult = perkController.getPerkHatStrength();
		// Dividing by the same multipliers that modifyStrength applies cancels them, so the hat
		// loses exactly 0.82. From full strength that leaves 0.18, which is under the 0.2 warning
		// threshold.
		modifyStrength(-0.82f / hatController.globalHatStrengthMult / hatController.hatStrengthenMultiplier);
		hatEffectEnd();
		
	}
	
	protected override void OnRoundIntroCompleteHat(){
		// Does not call hatEffectStart; this hat's effect begins only when a potion is collected.
		introModeComplete = true;
	}
	
	public void OnCollectMadnessItemHat(float amount, Vector3 pos){
		
		// Negative amounts are potions and start the effect; zero or positive amounts end it and
		// cost strength.
		if(amount < 0.0f){
			hatEffectEvent();
		}else{
			hatEffectEnd();
			// The divisions undo modifyStrength's scaling, using the shared multiplier as it was
			// last refreshed, so the net loss is about 0.1.
			modifyStrength(brainStrengthen / hatController.globalHatStrengthMult / hatController.hatStrengthenMultiplier);
		}
		
	}
	
	protected override void performIconPulse(){
		base.performIconPulse();
		
		if(extraHUDIconInst != null){
			// Kept at zero scale until the animation, delayed by 0.3, grows it in from 1.5 down to
			// 1.
			extraHUDIconInst.transform.localScale = Vector3.zero;
			AnimateScale.Do(extraHUDIconInst.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one *1.5f, Vector3.one, EZAnimation.linear, 0.3f, 0.3f);
		}
	}
	
}
