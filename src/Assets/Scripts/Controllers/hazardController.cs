/*
 * Base for the hazards. A shared activated flag stops a hazard from acting twice until a round
 * restart or life continue clears it. destroyed spawns a cactus or rock explosion piece at the
 * hazard and returns the hazard to objectRecycleManager. Start finds the minimap controller, then
 * subscribes to round events through the overridable setupEventSubscriptions. Miniature hazards
 * can be sprung down to half scale once.
 */
using UnityEngine;
public class hazardController : MonoBehaviour {	
	public platformController parentPlatformControl;
	public ObjectRecycler recylerControl;
	
	protected miniMapController miniMapCtrl;	
	public UIButton UI_miniMapCactusPrefab;
	protected UIButton UI_miniMapDisplay;
	
	
	
	public enum hazardTypes {cactus=0, cliffFace, rock, holeDeath, bull, boulder, vulture, coyote, dyingBandit, poison, brainBag};
	public hazardTypes hazardType;	
	
	protected bool activated = false;
	public bool isHazardMiniature = false;
	protected bool hasScaledToMiniature = false;
	
	public virtual void SetIsMiniature() {
		this.isHazardMiniature = true;
	}
	
	protected void animateScaleToMiniature() {
		if (!this.hasScaledToMiniature) {
			this.hasScaledToMiniature = true;
			// Springs to half size over 0.4 seconds. hasScaledToMiniature makes later calls do
			// nothing until resetGreeble.
			AnimateScale.Do(this.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one*0.5f, EZAnimation.spring,0.4f,0f,null,null);
		}
	}
	
	// Use this for initialization
	protected virtual void Start () {
		if (this.miniMapCtrl == null) {
			this.miniMapCtrl = miniMapController.instance;
		}
		setupEventSubscriptions();	
	}
	
	protected virtual void setupEventSubscriptions() {
		EventManager.OnRestartRound += OnRestartRoundHazard;
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeHazard;
		EventManager.OnExitMadnessModeByCooldown += OnExitMadnessModeCooldownHazard;
		EventManager.OnUseLifeContinue += OnUseLifeContinueHarzard;
	}
	
	public virtual void resetGreeble() {
		EZAnimator.instance.Stop(this.gameObject);
		this.isHazardMiniature = false;
		this.hasScaledToMiniature = false;
		this.transform.localScale = Vector3.one;
		activated = false;
	}	
	
	public bool getIsActivated() {
		return activated;	
	}
	
	public virtual void forceActivated() {
		activated = true;
	}
	
	public virtual void performSetup() {
		
	}
	
	/// <summary>
	/// Goes through the virtual overload, so subclass overrides of destroyed(bool) apply here too.
	/// </summary>
	public virtual void destroyed() {
		destroyed(false);
	}
	
	public virtual void destroyed(bool reverse) {
		activated = true;
		switch(hazardType) {			
		case hazardTypes.cactus:
			greebleExplodeController explCact =  objectRecycleManager.GetGreebleCactusExplode();
			explCact.transform.position = this.transform.position;
			if(reverse) {
				explCact.reverseExplode();
			}
			else{
				explCact.Explode();
			}
			break;
		case hazardTypes.rock:
			greebleExplodeController expl =  objectRecycleManager.GetGreebleRockExplode();
			expl.transform.position = this.transform.position;
			if(reverse) {
				expl.reverseExplode();			
			}
			else{
				expl.Explode();
			}
			break;	
		}
		// Other hazard types are freed without an explosion.
		if (this.gameObject.activeInHierarchy) {
			objectRecycleManager.FreeUpPlatformGreeble(this);	
		}
	}
	
	protected virtual void OnRestartRoundHazard() {
		activated = false;
	}
	
	protected virtual void OnEnterMadnessModeHazard() {
	}
	
	protected virtual void OnExitMadnessModeCooldownHazard() {
	}
	
	protected virtual void OnUseLifeContinueHarzard() {
		activated = false;
	}
}
