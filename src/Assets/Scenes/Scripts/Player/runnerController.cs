/*
 * Runs the player runner through a round. FixedUpdate calls the routine for the current
 * currentBehaviour; these keep the rigidbody moving forward at speed*speedMadnessMult, raise speed
 * over time and record the farthest z reached. Touch events from EventManager call jump. Hazard
 * contacts go through hazardCollisionResponse, which destroys the hazard, trips the runner or
 * calls die. die waits one second in loseRoundDelay and then ends the round, restarts the tutorial
 * or performs a life continue, where ExpendCharmParchmentItem chooses which equipped hat, charm or
 * parchment to spend. Many fields are static, so other scripts read them and their values carry
 * over until Awake, OnRestartRoundRunner or OnEndRoundRunner reset them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class runnerController : MonoBehaviour {
	/// <summary>
	/// States read by FixedUpdate. dying and lifeContinue have no case there, so in those states no
	/// per-state movement code runs and only the physics engine moves the body.
	/// </summary>
	public enum behaviourTypes {
		intro, 
		running, 
		dying, 
		tripping,
		jumping,
		surgeForward,
		surgeEnding,
		lifeContinue
	}
	
	//sound types
	public enum soundTypes {
		/// <summary>
		/// Keys passed to queSFX. playSFX maps each one to a single AudioClip field below; footStep
		/// picks one clip at random from an array.
		/// </summary>
		jump,
		falling,
		tumble,
		crash,
		footStep,
		enterMadnessMode,
		exitMadnessMode,
		collectItemBrain,
		collectItemPotion,
		collectGold,
		collectGoldChest,
		breakGreebleHazards,
		killBullHazard,
		buySkill,
		defaultBtnSound,
		lifeContinue,
		poisoned,
		poisonActivated,
		speedUp,
		slowDown
	}

	/// <summary>
	/// Set in Awake to the most recently created runner, so a second instance replaces the first.
	/// </summary>
	public static runnerController instance;

	/// <summary>
	/// Footstep clips. playSFX indexes this array with Random.Range(0, Length), so it must hold at
	/// least one entry.
	/// </summary>
	public AudioClip[] Audio_RunStep = new AudioClip[1];
	public AudioClip Audio_Running;
	public AudioClip Audio_Jump;
	public AudioClip Audio_falling;
	public AudioClip Audio_Tumble;
	public AudioClip Audio_Crash;
	public AudioClip Audio_Poisoned;
	public AudioClip Audio_PoisonActivated;
	public AudioClip Audio_EnterMadnessMode;
	public AudioClip Audio_ExitMadnessMode;
	/// <summary>
	/// Clip for the looping source built in SetUpActiveMadnessAudio. FixedUpdate starts and stops
	/// that source according to roundController.inMadnessMode.
	/// </summary>
	public AudioClip Audio_ActiveMadnessMode;
	public AudioClip Audio_CollectItemBrain;
	public AudioClip Audio_CollectItemPotion;
	public AudioClip Audio_CollectItemGold;
	public AudioClip Audio_CollectItemGoldChest;
	public AudioClip Audio_BreakGreebleHazards;
	public AudioClip Audio_KillBullHazard;
	public AudioClip Audio_BuySkillItem;
	public AudioClip Audio_DefaultMenuBtn;
	public AudioClip Audio_LifeContinue;
	public AudioClip Audio_SpeedUp;
	public AudioClip Audio_SlowDown;

	//all the hats we could potentially use for Evdanor, we position them via code and our active item to determine this
	public hatController EvdanorHat;
	/// <summary>
	/// These are prefabs. SetupHat instantiates the one matching activeHatItem and parents the copy
	/// to evdanorHeadBone. EvdanorHat itself is the prefab used for itemAG.
	/// </summary>
	public hatController EvdanorHat_Safety;
	public hatController EvdanorHat_Top;
	public hatController EvdanorHat_Union;
	public hatController EvdanorHat_OneGallon;
	public hatController EvdanorHat_IndianHeadDress;
	public hatController EvdanorHat_BungEyeSpecticles;
	public hatController EvdanorHat_EmperorQingsCap;
	public hatController EvdanorHat_Sumbrero;
	public hatController EvdanorHat_PowederedWig;

	/// <summary>
	/// Static, and read in Awake by SetupHat, SetupActiveCharm and SetupActiveParchment, so they
	/// must be set before the runner is created. The value none means no item of that kind is
	/// equipped.
	/// </summary>
	public static itemStashClass.itemStashType activeCharmItem;
	public static itemStashClass.itemStashType activeHatItem;
	public static itemStashClass.itemStashType activeParchmentItem;
	/// <summary>
	/// Type passed to the last die(type) call. A holeDeath contact is recorded here as cliffFace.
	/// </summary>
	public static hazardController.hazardTypes deathByType;
	
	//item effects, we want to init these prefabs and then use them accordingly
	public itemEffectController itemReduceMadnessRate;
	/// <summary>
	/// Effect prefabs chosen by getItemEffectClass from an item's effect type. Some prefabs serve
	/// more than one effect, such as itemLifeContinue for all three life-continue effects.
	/// </summary>
	public itemEffectController itemIncreaseMadnessRate;
	public itemEffectController itemLifeContinue;
	public itemEffectController itemSmallCactus; 
	public itemEffectController itemSkillRechargeFast;
	public itemEffectController itemGoldForKillingBoulder;
	public itemEffectController itemGoldForKillingCactus;
	public itemEffectController itemGoldForKillingAnimals;
	public itemEffectController itemIncreasedEvdanorJumpHeight;
	public itemEffectController itemNoMadnessModes;
	public itemEffectController itemStartWithMadnessTier;
	public itemEffectController itemStartWithMadnessTierTwo;
	public itemEffectController itemStartWithMadnessTierFour;
	public itemEffectController itemAccelFasterAtStart;
	public itemEffectController itemBullsKillSelves;
	public itemEffectController itemVulturesInduceMadness;
	public itemEffectController itemKeepCoyotesAsleep;
	public itemEffectController itemNotTripRockAccelSlower;
	public itemEffectController itemPotions2xMadnessAmount;
	public itemEffectController itemBrain2xMadnessAmount;
	public itemEffectController itemForcePlatformWidths;
	public itemEffectController itemBigHeadEvdanor;
	public itemEffectController itemNoCoinsChestDouble;
	public itemEffectController itemStartWithMadness;
	public itemEffectController itemExtraBanditCardPicks;
	public itemEffectController itemVultureLifeRessurrect;
	public itemEffectController itemEffectMiningPick;
	public itemEffectController itemStrengthenAllHats;
	public itemEffectController itemShowFirstBanditSooner;
	public itemEffectController itemEffectChargeBombs;
	public itemEffectController itemEffectChargeBeans;
	public itemEffectController itemEffectDunkMode; 
 
 	/// <summary>
 	/// evdanorHeadBone supplies the hat's position, rotation and parent. evdanorHeadBoneMesh
 	/// supplies the hat's scale and is the object setBigHeadEvdanor enlarges.
 	/// </summary>
 	public GameObject evdanorHeadBone,evdanorChestBone,evdanorHeadBoneMesh;
	/// <summary>
	/// setMiniMapCtrl instantiates this prefab. The copy, UI_miniMapCharacter, is moved every
	/// FixedUpdate and destroyed in OnDestroy.
	/// </summary>
	public UIButton UI_miniMapCharacterPrefab;
	UIButton UI_miniMapCharacter;

	public cameraController camCtrl;
	EventManager eventManagerRef;
	roundController roundCtrl;
	gameHUDController gameHudCtrl;
	miniMapController miniMapCtrl;

	/// <summary>
	/// The looping madness source made in SetUpActiveMadnessAudio. It is a child object, so
	/// stopping the runner's own AudioSource in die leaves it untouched.
	/// </summary>
	AudioSource madnessModeSound;

	/// <summary>
	/// Static flags that hazardCollisionResponse checks; either one lets destroyable hazards break
	/// on contact. Only the primary flag dispatches enter and exit events. Both are cleared in
	/// Awake and OnRestartRoundRunner.
	/// </summary>
	public static bool isInvincible;
	public static bool isInvincibleSecondary;
	/// <summary>
	/// The farthest z the body has reached. It only rises within a round, and
	/// distanceTravelledOffset is subtracted before the distance is broadcast.
	/// </summary>
	public static float distanceTravelled;
	public static float distanceTravelledOffset;
	public static float distanceOldHighScore;
	public static int playerActiveGold;
	public static int playerActiveGoldSpent;

	/// <summary>
	/// Speed restored by OnEndRoundRunner when a round ends.
	/// </summary>
	public static float defaultSpeed = 4.0f;
	/// <summary>
	/// Value acceleration is reset to in OnEndRoundRunner.
	/// </summary>
	static float defaulAcceleration = 0.3f;  //rate at which we increase speed over time both exponentially through perks etc.
	/// <summary>
	/// Static, so changes made through modifyAcceleration apply to every runner and last until
	/// OnEndRoundRunner.
	/// </summary>
	static float acceleration = 0.3f;  //rate at which we increase speed over time both exponentially through perks etc.
	/// <summary>
	/// Target forward speed in units per second. The velocity actually applied is
	/// speed*speedMadnessMult.
	/// </summary>
	public float	speed = 4.0f;
	/// <summary>
	/// Stays between 1.0 and 1.5. FixedUpdate raises it by 0.2 per second in madness mode and
	/// lowers it by 2 per second otherwise, so a full 1.5 falls back to 1.0 in a quarter second.
	/// </summary>
	public float speedMadnessMult = 1.0f;  //this is a modifier for madness modes, it allows us to speed up Evdanor and then restore to previous speed when mad mode subsides
	/// <summary>
	/// Floor used by slow, trip, performLifeContinue and endSurgeForwardBehaviour; modifySpeed uses
	/// its own lower floor of 1.
	/// </summary>
	float minRunSpeed = 4.0f;
	/// <summary>
	/// Example: at activeMadnessTier 3, speed grows by 0.3 + 0.02*3 = 0.36 per second while running
	/// on ground, so 4.0 becomes 7.6 after ten seconds.
	/// </summary>
	static float perMadnessIncrement = 0.02f;  //how much we we increase speed at each additional tier of madness

	float	footStepCount = 0f;  //used to count number of steps take before playing a footstep sound

	/// <summary>
	/// Captured when madness mode starts. On exit, speed is capped back down to this value.
	/// </summary>
	public float restoreSpeed;  //used for fancy stuff to allow Evdanor to change a speed and then restore to original

	public behaviourTypes currentBehaviour;

	/// <summary>
	/// Upward velocity change, in units per second, applied instantly at takeoff.
	/// </summary>
	static float jumpStrength = 6.0f;
	/// <summary>
	/// Set to jumpStrength - 1 = 5 at takeoff. Releasing the touch or landing zeroes it, and this
	/// ends the extra lift of a held jump.
	/// </summary>
	static float jumpAdditionalStrength;
	/// <summary>
	/// Overwritten at every takeoff by perkController.getPerkJumpDuration, so the 0.3 only holds
	/// before the first jump.
	/// </summary>
	static float jumpDuration = 0.3f;
	/// <summary>
	/// Seconds since takeoff. Each jump() call made while airborne advances it.
	/// </summary>
	float jumpTime;
	static float jumpDurationLimit = 0.6f;  //how long we hang around in the air for maximum jump

	public ParticleEmitter dustCloud;
	
	public ParticleSystem madnessParticles;
	public ParticleSystem poisonParticles;
	public ParticleSystem noxiousParticles;
	
	/// <summary>
	/// Accumulated poison. Zero means not poisoned; processSlowPoison kills the runner once it
	/// reaches 20.
	/// </summary>
	float poison;

	/// <summary>
	/// Live instances of the equipped items. They are null when the item is absent, during the
	/// tutorial for charm and parchment, or after the item has been spent.
	/// </summary>
	public hatController pazzosHatInst;
	public itemEffectController activeCharmInst;
	public itemEffectController activeParchmentInst;

	/// <summary>
	/// When false, most animation calls are skipped. surgeForward and behaviourTripping use the
	/// animation component regardless.
	/// </summary>
	public bool useAnimations = true;
	
	//dynamics
	float speedStepFactor = 0.75f;  //percent of Evdanor's speed used to determine frequency of footstep sounds


	#region Init methods
	/// <summary>
	/// Static state is reset here, so every new runner starts a round with zero distance and no
	/// invincibility. Item setup must run before the camera lookup only in the sense that both need
	/// the static item choices and scene references already in place.
	/// </summary>
	void Awake() {
		instance = this;
		gameHudCtrl = gameHUDController.instance;
		eventManagerRef = EventManager.instance;
		// Eight handlers are added here. destroyObject removes the same eight;
		// OnRestartRoundRunner removes only the first six.
		EventManager.OnTouchEndHitArea += OnTouchEndHitAreaRunner;
		EventManager.OnTouchHitArea += OnTouchHitAreaRunner;
		EventManager.OnRestartRound += OnRestartRoundRunner;
		EventManager.OnPauseRound += OnPauseRoundRunner;
		EventManager.OnUnPauseRound += OnUnPauseRoundRunner;
		EventManager.OnEndRound += OnEndRoundRunner;
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeRunner;
		EventManager.OnExitMadnessMode += OnExitMadnessModeRunner;

		//reset distances
		distanceTravelled = 0f;
		// distanceTravelled is static, so without this reset a new runner would keep the previous
		// round's maximum and send no distance events until it passed it.
		distanceTravelledOffset = 0f;
		
		//set up charms/hats/etc
		SetupHat();
		SetupActiveCharm();
		SetupActiveParchment();
		
		//default behavior, flags
		isInvincible = false;
		// Both invincibility flags are static, so they are cleared here in case a previous runner
		// left them set.
		isInvincibleSecondary = false;

		//lift weird gravity
		Physics.gravity = new Vector3(0, -20.0f, 0);
		
		//we want to run!
		rigidbody.velocity = Vector3.forward * speed;
		// Interpolation smooths the rendered motion between physics steps; the camera follows this
		// body.
		rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
		
		// All three effects start off. Madness particles are turned on by OnEnterMadnessModeRunner
		// and poison particles by modifyPoison.
		madnessParticles.enableEmission = false;
		madnessParticles.Stop();
		poisonParticles.enableEmission = false;
		poisonParticles.Stop();
		noxiousParticles.enableEmission = false;
		noxiousParticles.Stop();

		//locate camera (isn't instanced yet), assign
		camCtrl = (cameraController)FindObjectOfType(typeof(cameraController));
		// The camera must exist in the scene when Awake runs; it is given this runner as its
		// target.
		camCtrl.setTarget(this);
		// This must run before the first FixedUpdate, which reads madnessModeSound.isPlaying
		// without a null check.
		SetUpActiveMadnessAudio();
	}
	
	void Start () {
		// Sent from Start rather than Awake, so listeners receive a runner whose Awake setup,
		// items and camera target are already complete.
		eventManagerRef.DispatchOnCharacterCreated(this.gameObject);
	}

	public void setBigHeadEvdanor() {
		// SetupHat copies this mesh's scale onto the hat. If this runs first, the hat is created
		// at the same 2x scale.
		evdanorHeadBoneMesh.transform.localScale = Vector3.one*2.0f;		
	}

	/// <summary>
	/// Looks up the equipped hat's item data for its effect type, picks the matching hat prefab,
	/// then instantiates it at the head bone and parents it there so it follows animation.
	/// </summary>
	public void SetupHat () {
		hatController hatToUse = null;
		itemStashClass.activeItemEffectTypes itemEffectType = itemStashClass.activeItemEffectTypes.none;
		
		// With no hat equipped, hatToUse stays null and nothing is created.
		if (activeHatItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData data = itemStashController.collectItemData(activeHatItem);
			itemEffectType = data.itemEffect;
			switch (activeHatItem) {  //set up each hat to differing potential hats in the world depending on item type
			case itemStashClass.itemStashType.itemC :
					hatToUse = EvdanorHat_Safety;
					break;
			case itemStashClass.itemStashType.itemE :
					hatToUse = EvdanorHat_Top;
					break;
			case itemStashClass.itemStashType.itemF :
					hatToUse = EvdanorHat_Union;
					break;
			case itemStashClass.itemStashType.itemK :
					hatToUse = EvdanorHat_OneGallon;
					break;
			case itemStashClass.itemStashType.itemX :
					hatToUse = EvdanorHat_IndianHeadDress;
					break;
			case itemStashClass.itemStashType.itemAA :
					hatToUse = EvdanorHat_BungEyeSpecticles;
					break;
			case itemStashClass.itemStashType.itemAC :
					hatToUse = EvdanorHat_EmperorQingsCap;
					break;
			case itemStashClass.itemStashType.itemAD :
					hatToUse = EvdanorHat_Sumbrero;
					break;
			case itemStashClass.itemStashType.itemAE :
					hatToUse = EvdanorHat_PowederedWig;
					break;
			case itemStashClass.itemStashType.itemAG :
					hatToUse = EvdanorHat;
					break;
			// Item types without a hat prefab produce no hat, even though their effect type was
			// read.
			default :
					break;
			}
		}
		
		if (hatToUse != null) {
			pazzosHatInst = (hatController)Instantiate(hatToUse);
			// The effect type stored here is what checkIsLifeContinueHatEquipped and
			// ExpendCharmParchmentItem test later.
			pazzosHatInst.hatEffect = itemEffectType;
			pazzosHatInst.itemType = activeHatItem;
			pazzosHatInst.SetRunnerCtrl(this);
			pazzosHatInst.SetGameHudCtrl(gameHudCtrl);
			
			//now position the hat to evdanor
			pazzosHatInst.transform.position = evdanorHeadBone.transform.position;
			pazzosHatInst.transform.rotation = evdanorHeadBone.transform.rotation;
			
			//grab the scaling factor we need to apply to the hat in order to keep it uniform
			pazzosHatInst.transform.localScale = evdanorHeadBoneMesh.transform.localScale;
			
			//now parent him under the Bone.001 head bone, this allows him to follow evdanor around and animate properly
			pazzosHatInst.transform.parent = evdanorHeadBone.transform;
		}
	}

	/// <summary>
	/// Builds the effect object for the equipped charm from the prefab that getItemEffectClass
	/// returns. It is skipped entirely in the tutorial, and any existing instance is replaced.
	/// </summary>
	public void SetupActiveCharm () {
		// In the tutorial activeCharmInst stays as it was and no charm effect applies.
		if(roundController.isTutorial)
			return;
		
		if (activeCharmInst != null) {  //if doing a respawn we want to first destroy the charm object then create it anew
			Destroy(activeCharmInst.gameObject);
			activeCharmInst = null;
		}
		
		if (activeCharmItem != itemStashClass.itemStashType.none) {
			itemEffectController itemToUse = null;
			itemStashClass.itemData data = itemStashController.collectItemData(activeCharmItem);
			itemToUse = getItemEffectClass(data.itemEffect);  //grab item from mapping function
			
			// getItemEffectClass returns null for effect types it does not map, and then no charm
			// instance is made.
			if (itemToUse != null) {
				activeCharmInst = (itemEffectController)Instantiate(itemToUse);
				// The charm copy is forced to unit scale; the parchment setup below does not do
				// this.
				activeCharmInst.transform.localScale = Vector3.one;
				activeCharmInst.itemEffect = data.itemEffect;
				activeCharmInst.itemType = activeCharmItem;
				activeCharmInst.SetRunnerCtrl(this);
				activeCharmInst.SetGameHudCtrl(gameHudCtrl);
			}
		}
	}

	
	
	/// <summary>
	/// Works like SetupActiveCharm for the parchment slot: it skips the tutorial, destroys any
	/// existing instance, then instantiates the mapped effect prefab and wires it to this runner
	/// and the HUD.
	/// </summary>
	public void SetupActiveParchment () {
		if(roundController.isTutorial)
			return;
		
		if (activeParchmentInst != null) {  //if doing a respawn we want to first destroy the charm object then create it anew
			Destroy(activeParchmentInst.gameObject);
			activeParchmentInst = null;
		}
		
		if (activeParchmentItem != itemStashClass.itemStashType.none) {
			itemEffectController itemToUse = null;
			itemStashClass.itemData data = itemStashController.collectItemData(activeParchmentItem);
			itemToUse = getItemEffectClass(data.itemEffect);  //grab item from mapping function
			
			if (itemToUse != null) {
				
				activeParchmentInst = (itemEffectController)Instantiate(itemToUse);
				activeParchmentInst.itemEffect = data.itemEffect;
				activeParchmentInst.itemType = activeParchmentItem;
				activeParchmentInst.SetRunnerCtrl(this);
				activeParchmentInst.SetGameHudCtrl(gameHudCtrl);
			}
		}
	}
	

	
	/// <summary>
	/// Maps an effect type to one of the prefab fields above and returns null for anything
	/// unlisted. Callers receive the prefab itself, not a copy.
	/// </summary>
	public itemEffectController getItemEffectClass (itemStashClass.activeItemEffectTypes itemEffect) {
		itemEffectController output = null;
		
		switch(itemEffect) {  //set up active charms based on the effect statistic referred to on the charm item
		case itemStashClass.activeItemEffectTypes.decreasedMadnessRate :
				output = itemReduceMadnessRate;
				break;
		case itemStashClass.activeItemEffectTypes.increasedMadnessRate :
				output = itemIncreaseMadnessRate;
				break;
		// lifeContinueChance, lifeContinue and lifeContinueConsumable all share the
		// itemLifeContinue prefab. The instance's itemEffect field, set by the caller, tells them
		// apart.
		case itemStashClass.activeItemEffectTypes.lifeContinueChance :
				output = itemLifeContinue;
				break;
		case itemStashClass.activeItemEffectTypes.lifeContinue :
				output = itemLifeContinue;
				break;
		case itemStashClass.activeItemEffectTypes.lifeContinueConsumable :
				output = itemLifeContinue;
				break;
		case itemStashClass.activeItemEffectTypes.FiftyPctSmallCactus :
				output = itemSmallCactus;
				break;
		case itemStashClass.activeItemEffectTypes.skillRechargeSpeedFaster :
				output = itemSkillRechargeFast;
				break;
		case itemStashClass.activeItemEffectTypes.goldForKillBoulder :
				output = itemGoldForKillingBoulder;
				break;
		case itemStashClass.activeItemEffectTypes.goldForKillCactus :
				output = itemGoldForKillingCactus;
				break;
		case itemStashClass.activeItemEffectTypes.goldForKillAnimals :
				output = itemGoldForKillingAnimals;
				break;
		case itemStashClass.activeItemEffectTypes.increaseJumpHieght :
				output = itemIncreasedEvdanorJumpHeight;
				break;
		case itemStashClass.activeItemEffectTypes.noMadnessModes :
				output = itemNoMadnessModes;
				break;
		case itemStashClass.activeItemEffectTypes.startWithMadnessTier :
				output = itemStartWithMadnessTier;
				break;
		case itemStashClass.activeItemEffectTypes.startWithMadnessTierTwo :
				output = itemStartWithMadnessTierTwo;
				break;
		case itemStashClass.activeItemEffectTypes.startWithMadnessTierFour:
				output = itemStartWithMadnessTierFour;
				break;
		case itemStashClass.activeItemEffectTypes.accellFasterAtStart :
				output = itemAccelFasterAtStart;
				break;
		case itemStashClass.activeItemEffectTypes.bullsKillSelves :
				output = itemBullsKillSelves;
				break;
		case itemStashClass.activeItemEffectTypes.strengthenAllHats :
				output = itemStrengthenAllHats;
				break;
		case itemStashClass.activeItemEffectTypes.vultureInducesMadness :
				output = itemVulturesInduceMadness;
				break;
		case itemStashClass.activeItemEffectTypes.keepCoyoteSleeping :
				output = itemKeepCoyotesAsleep;
				break;
		case itemStashClass.activeItemEffectTypes.noRockTripAccelSlower :
				output = itemNotTripRockAccelSlower;
				break;
		case itemStashClass.activeItemEffectTypes.potion2xMadnessReduce :
				output = itemPotions2xMadnessAmount;
				break;
		// potionToLife reuses the same prefab as potion2xMadnessReduce.
		case itemStashClass.activeItemEffectTypes.potionToLife :
				output = itemPotions2xMadnessAmount;
				break;
		case itemStashClass.activeItemEffectTypes.brains2xMadnessIncrease :
				output = itemBrain2xMadnessAmount;
				break;
		case itemStashClass.activeItemEffectTypes.forcePlatformWidths :
				output = itemForcePlatformWidths;
				break;
		case itemStashClass.activeItemEffectTypes.bigHeadEvdanor :
				output = itemBigHeadEvdanor;
				break;
		case itemStashClass.activeItemEffectTypes.noCoinsChestsWorthMore :
				output = itemNoCoinsChestDouble;
				break;
		case itemStashClass.activeItemEffectTypes.startWithMadness :
				output = itemStartWithMadness;
				break;
		case itemStashClass.activeItemEffectTypes.banditCardPicks :
				output = itemExtraBanditCardPicks;
				break;
		case itemStashClass.activeItemEffectTypes.vultureLifeRessurrect :
				output = itemVultureLifeRessurrect;
				break;
		case itemStashClass.activeItemEffectTypes.miningPickGold :
				output = itemEffectMiningPick;
				break;
		case itemStashClass.activeItemEffectTypes.catchFirstBanditSooner :
				output = itemShowFirstBanditSooner;
				break;
		case itemStashClass.activeItemEffectTypes.chargeEffectBombs :
				output = itemEffectChargeBombs;
				break;
		case itemStashClass.activeItemEffectTypes.chargeEffectBeans :
				output = itemEffectChargeBeans;
				break;
		case itemStashClass.activeItemEffectTypes.moonshineDrunkenMode :
				output = itemEffectDunkMode;
				break;
		default :
				break;
		}
		
		return output;
	}

	/// <summary>
	/// Must be called before trip, modifyPoison, performLifeContinue or lifeContinueDelay runs,
	/// since each of them calls roundCtrl without a null check.
	/// </summary>
	public void setRoundCtrl (roundController ctrl) {
		roundCtrl = ctrl;
	}

	/// <summary>
	/// Creates the runner's minimap icon, parents it under the minimap and registers it with the
	/// HUD sprite manager. FixedUpdate only moves the icon once this has been called.
	/// </summary>
	public void setMiniMapCtrl (miniMapController ctrl)
	{
		miniMapCtrl = ctrl;
		UI_miniMapCharacter = (UIButton)Instantiate(UI_miniMapCharacterPrefab);
		UI_miniMapCharacter.transform.parent = miniMapCtrl.transform;
		gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapCharacter);
		
	}

	/// <summary>
	/// Builds a child AudioSource on the runner that loops the active madness clip. It starts
	/// stopped; FixedUpdate plays or stops it each step based on madness mode.
	/// </summary>
	void SetUpActiveMadnessAudio () {
		GameObject audioObj = new GameObject("active madness Looping audio");
		audioObj.transform.parent = transform;
		audioObj.transform.localPosition = Vector3.zero;
		AudioSource audioSource = audioObj.AddComponent<AudioSource>();
		// Linear rolloff from 0 to 50 units, so the sound fades to silence at 50 units from the
		// runner.
		audioSource.minDistance = 0.0f;
		audioSource.maxDistance = 50.0f;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.clip = Audio_ActiveMadnessMode;
		audioSource.volume = 1f;
		audioSource.playOnAwake = false;
		audioSource.loop = true;
		audioSource.Stop();
		madnessModeSound = audioSource;
	}

	#endregion

	/// <summary>
	/// Reads the rigidbody's position rather than the transform's, so it matches the physics state
	/// used by the behaviour routines.
	/// </summary>
	public Vector3 getEvdanorPosition () {
		return rigidbody.position;
	}
	
	//////////////////////////Main runner logic via behaviors
	#region Main behavior and info update logic
	void FixedUpdate () {
		// Skips all work while the game is paused with a time scale of 0. This includes distance,
		// madness and poison updates.
		if (Time.timeScale == 0 ) return;

		// Only the animation speed is refreshed in the running state; the other states move the
		// body without updating it.
		switch (currentBehaviour) {
		case behaviourTypes.intro :
			behaviourIntro();
			break;
		case behaviourTypes.running :
			UpdateRunningAnimation();
			behaviourRunning();
			break;
		case behaviourTypes.tripping :
			behaviourTripping();
			break;
		case behaviourTypes.jumping :
			behaviourJumping();
			break;
		case behaviourTypes.surgeForward :
			behaviourSurgeForward();
			break;
		case behaviourTypes.surgeEnding :
			behaviourSurgeEnding();
			break;			
		}

		//check to see if this is our new most distanced traveled point
		if (rigidbody.position.z > distanceTravelled) {
			// A distance event is sent only on a new maximum. Example: after a bounce back from z
			// 50 to 48, nothing is sent until z passes 50 again.
			distanceTravelled = rigidbody.position.z;
			eventManagerRef.DispatchOnDistanceTravel(distanceTravelled - distanceTravelledOffset);
		}
		
		//updating our madness stuff
		if (roundController.inMadnessMode) {
			// Example: speedMadnessMult takes 2.5 seconds to climb from 1.0 to its cap of 1.5,
			// which is a 50% rise in applied velocity.
			speedMadnessMult += Time.fixedDeltaTime*0.2f;
			if (speedMadnessMult > 1.5f) speedMadnessMult = 1.5f;			
			if(!madnessModeSound.isPlaying) madnessModeSound.Play();
		} else {
			// The decay is ten times faster than the climb, and values below 1.0 are clamped back
			// to 1.0.
			if (speedMadnessMult > 1.0f) speedMadnessMult -= Time.fixedDeltaTime*2;
			if (speedMadnessMult < 1.0f) speedMadnessMult = 1.0f;
			if(madnessModeSound.isPlaying) madnessModeSound.Stop();
		}
		
		// Poison keeps building every step until it is cured or kills the runner; it pauses only
		// once dying.
		if (poison > 0.0f && currentBehaviour != behaviourTypes.dying) {
			processSlowPoison();
		}
		
		// The icon exists only after setMiniMapCtrl has run.
		if ( (UI_miniMapCharacter!=null) ) {
			miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapCharacter, rigidbody.position);
		}
	}
	
	/// <summary>
	/// Two phases share this method. A call while running or tripping with ground below performs
	/// the takeoff. Any call while in the jumping state adds held-jump lift for a limited window.
	/// </summary>
	public void jump () {
		// Takeoff is refused in every other state, including surging, dying and already airborne.
		if (currentBehaviour == behaviourTypes.running || currentBehaviour == behaviourTypes.tripping) {
			LayerMask ground = 1 << 8;  //bitwise operators, two ways to do this
			LayerMask platform = 1 << 19;
			int combinedMask = platform | ground;
			
			// The ray starts one unit above the body (position minus Vector3.down) and is 2.3
			// units long, so ground or platform within 1.3 units below the body counts as footing.
			if (Physics.Raycast(rigidbody.position-Vector3.down, Vector3.down, 2.3f, combinedMask) ) {
				
				// VelocityChange ignores mass and adds 6 units per second of upward velocity at
				// once.
				rigidbody.AddForce(Vector3.up*jumpStrength, ForceMode.VelocityChange);  
				currentBehaviour = behaviourTypes.jumping;
				dustCloud.emit = false;
				
				if (useAnimations) {
					animation.CrossFade("jump", 0.1f);
					animation["jump"].wrapMode = WrapMode.Loop;
				}
				queSFX(soundTypes.jump, rigidbody.position, 1.0f);

				jumpAdditionalStrength = jumpStrength - 1;
				jumpTime = 0;
				// The duration is taken from perks at each takeoff, so perk changes apply from the
				// next jump.
				jumpDuration = perkController.getPerkJumpDuration();
				
				roundController.roundPlayerJumps++;
				eventManagerRef.DispatchOnPlayerJump();
			}			
		}
		
		// The takeoff call also falls through to this block with jumpTime 0, which adds no lift
		// yet because of the 0.02 lower bound.
		if (currentBehaviour == behaviourTypes.jumping && gameObject != null) { //in the air + holding the jump button
			//we want to apply jump force over time for about a third of a second
			float jumpdDurationTime = jumpDuration*roundController.playerJumpHieghtMultiplier;
			jumpdDurationTime = jumpdDurationTime > jumpDurationLimit? jumpDurationLimit : jumpdDurationTime;
			if (jumpTime > 0.02f && jumpTime <= jumpdDurationTime) { //avoiding us spending all the force in an instant 
				// Each call adds 5*280*deltaTime of force while the touch is held. A touch release
				// zeroes jumpAdditionalStrength, so later calls add nothing.
				rigidbody.AddRelativeForce(Vector3.up*jumpAdditionalStrength*280f*Time.deltaTime, ForceMode.Force);
			}
			jumpTime += Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Uses the unmultiplied jumpDuration, so this window can differ from the lift window used in
	/// jump when a height multiplier applies.
	/// </summary>
	public bool couldStillBejumping () {
		if (currentBehaviour == behaviourTypes.jumping && jumpTime <= jumpDuration) {  //used by hazard initiator (i.e. rock, spikes, vultures) to determine if we are in the air and would make contact with them soon
			return true;
		} else {
			return false;
		}
	}
	
	/// <summary>
	/// Treats the death as a cliff-face death.
	/// </summary>
	public void die () { //if nothing set, we default to platform cliff deaths
		die(hazardController.hazardTypes.cliffFace);
	}
	
	/// <summary>
	/// Runs only once per death. It records the cause, picks the sound, freezes effects, plays the
	/// death animation, tells listeners, then hands off to loseRoundDelay.
	/// </summary>
	public void die (hazardController.hazardTypes type) {
		if (currentBehaviour != behaviourTypes.dying) {
			deathByType = type;
			
			//choose FX
			if (type ==	hazardController.hazardTypes.cliffFace) {
				// Cliff deaths, including holes passed in as cliffFace, play the falling sound.
				// Poison plays its own sound, and every other hazard plays the crash.
				queSFX(soundTypes.falling, rigidbody.position, 1.0f);
				
			} else if (type ==	hazardController.hazardTypes.poison) {
				queSFX(soundTypes.poisoned, rigidbody.position, 1.0f);
				
			} else {
				queSFX(soundTypes.crash, rigidbody.position, 1.0f);
			}
			
			// Setting dying first makes later die calls and collision handling ignore this runner
			// until it is revived.
			currentBehaviour = behaviourTypes.dying;
			// Raising friction slows the body through contact once it stops being driven forward.
			// performLifeContinue sets this back to 0.
			collider.material.dynamicFriction = 1.0f;
			dustCloud.emit = false;
			
			madnessParticles.enableEmission = false;
			madnessParticles.Stop();
			poisonParticles.enableEmission = false;
			poisonParticles.Stop();
			noxiousParticles.enableEmission = false;
			noxiousParticles.Stop();
			
			// This stops the AudioSource on the runner's own object; the looping madness source is
			// a separate child.
			gameObject.audio.Stop();
			if (useAnimations) {
				animation["death"].wrapMode = WrapMode.Once;
				animation.Play("death");
			}
			
			eventManagerRef.DispatchOnPlayerDie();
			// Started by name, so the coroutine can be referred to by that same string elsewhere.
			StartCoroutine ( "loseRoundDelay" );  //gives time to show death animation also
		}
	}

	
	/// <summary>
	/// Counts a destroyed hazard in the round statistics. It awards the matching gold bonus to both
	/// the round total and the player's gold when that bonus is above zero, then broadcasts the
	/// destruction.
	/// </summary>
	public void reportHazardDestroyed (hazardController.hazardTypes type ) {
		switch(type) {
		case hazardController.hazardTypes.cactus :
				roundController.roundCactusDestroyed++;
				
				if (roundController.goldForKillingCactus > 0) {
					roundController.roundGoldCollected += roundController.goldForKillingCactus;
					gameController.instance.modifyPlayerGold(roundController.goldForKillingCactus);
				}
				break;
		// Rocks only count; no gold bonus is applied for them.
		case hazardController.hazardTypes.rock :
				roundController.roundRocksDestroyed++;
				break;
		case hazardController.hazardTypes.bull :
				roundController.roundBullsDestroyed++;
				
				if (roundController.goldForKillingAnimals > 0) {
					roundController.roundGoldCollected += roundController.goldForKillingAnimals;
					gameController.instance.modifyPlayerGold(roundController.goldForKillingAnimals);
				}
				break;
		case hazardController.hazardTypes.boulder :
				roundController.roundBouldersDestroyed++;
				if (roundController.goldForKillingBoulder > 0) {
					roundController.roundGoldCollected += roundController.goldForKillingBoulder;
					gameController.instance.modifyPlayerGold(roundController.goldForKillingBoulder);
				}
				break;
		case hazardController.hazardTypes.vulture :
				roundController.roundVulturesDestroyed++;
				if (roundController.goldForKillingAnimals > 0) {
					roundController.roundGoldCollected += roundController.goldForKillingAnimals;
					gameController.instance.modifyPlayerGold(roundController.goldForKillingAnimals);
				}
				break;
		case hazardController.hazardTypes.coyote :
				roundController.roundCoyoteDestroyed++;
				if (roundController.goldForKillingAnimals > 0) {
					roundController.roundGoldCollected += roundController.goldForKillingAnimals;
					gameController.instance.modifyPlayerGold(roundController.goldForKillingAnimals);
				}
				break;
		}
		
		// Guarded because this method is public and may run before Awake has set eventManagerRef.
		if (eventManagerRef!= null) {
			eventManagerRef.DispatchOnReportHazardDestroyed(type);
		}
	}

	/// <summary>
	/// Returns true only for boulders and rocks, and only when the round grants the matching
	/// ability to kill them.
	/// </summary>
	bool checkHazardDestroyable (hazardController hazard) {
		bool output = false;
		
		if (hazard.hazardType == hazardController.hazardTypes.boulder && roundController.playerKillsBoulders) {  //check boulder
			output = true;
		}
		
		if (hazard.hazardType == hazardController.hazardTypes.rock && roundController.playerKillsRocks) {  //check rocks
			output = true;
		}
		
		return output;
	}
	
	public bool isDestroyableHazard (hazardController hazard) {  //we never want to destroy these no matter what, cliffs, holes
		if (hazard.hazardType == hazardController.hazardTypes.cliffFace || hazard.hazardType == hazardController.hazardTypes.holeDeath) {
			return false;
		} else {
			return true;
		}
	}
	
	/// <summary>
	/// Bulls get their own sound at volume 2. Boulders are silent here, and every other type plays
	/// the breaking sound.
	/// </summary>
	void playHazardCollisionSound (hazardController hazard) {
		if (hazard.hazardType == hazardController.hazardTypes.bull) {
			queSFX(soundTypes.killBullHazard, rigidbody.position, 2.0f);
		}else if(hazard.hazardType!=hazardController.hazardTypes.boulder)
        {
			queSFX(soundTypes.breakGreebleHazards, rigidbody.position, 2.0f);
		}
	}
	
	/// <summary>
	/// forceActivated runs before the sound and report, and destroyed runs last.
	/// </summary>
	void destroyHazard (hazardController hazard) {
		hazard.forceActivated();
		playHazardCollisionSound(hazard);
		reportHazardDestroyed(hazard.hazardType);
		hazard.destroyed();
	}
	
	/// <summary>
	/// While in madness mode or its cooldown, invincible, or holding the power to kill this hazard,
	/// any hazard except cliffs and holes is broken. Otherwise the hazard type decides between
	/// tripping, bouncing back and dying, and vultures are removed.
	/// </summary>
	public void hazardCollisionResponse (hazardController hazard) {  //this is where we respond to being touched by a serious hazard as well as destroyable ones
		
		// Cliff faces and holes fall through this check even while invincible, so they can still
		// kill the runner.
		if (roundController.inMadnessMode || roundController.inMadnessModeCooldown || isInvincible || isInvincibleSecondary || checkHazardDestroyable(hazard)) {
			if (isDestroyableHazard(hazard)) {
				destroyHazard(hazard);
				return;
			}
		}
			
		if (currentBehaviour != behaviourTypes.dying) {  //avoid double stummble death
			
			// Miniature cacti are left out of the collision statistics because they are broken
			// below instead of causing harm.
			if (hazard.hazardType == hazardController.hazardTypes.cactus && hazard.isHazardMiniature) {
				//let him go by
			} else {
				reportCollision(hazard.hazardType);
			}
			
			switch (hazard.hazardType) {
			// Rocks only trip the runner. In madness mode or while rock-killing is active they
			// have already been destroyed above.
			case hazardController.hazardTypes.rock :
					trip();
					break;
			case hazardController.hazardTypes.cactus :
					// This matches destroyHazard step for step: the miniature cactus is broken and
					// counted as destroyed.
					if (hazard.isHazardMiniature) {
						hazard.forceActivated();
						playHazardCollisionSound(hazard);
						reportHazardDestroyed(hazard.hazardType);
						hazard.destroyed();
					} else {
						die(hazard.hazardType);
					}
					
					break;
			case hazardController.hazardTypes.cliffFace :
					rigidbody.velocity = new Vector3(rigidbody.velocity.x, rigidbody.velocity.y, -rigidbody.velocity.z);  //reverse the z velocity
					die(hazard.hazardType);
					break;
			case hazardController.hazardTypes.holeDeath :
					// Holes are recorded as cliff deaths, which gives them the falling sound and
					// cliffFace in deathByType.
					die(hazardController.hazardTypes.cliffFace);
					break;
			case hazardController.hazardTypes.bull :
					// Throws the body up 5 and back 15 units per second before dying.
					rigidbody.AddForce (new Vector3(0, 5, -15), ForceMode.VelocityChange);
					die(hazard.hazardType);
					break;
			case hazardController.hazardTypes.boulder :
					rigidbody.AddTorque(Vector3.right*-5 ,ForceMode.VelocityChange);
					rigidbody.AddForce (new Vector3(0, 10, 5), ForceMode.VelocityChange);
					die(hazard.hazardType);
					
					break;
			case hazardController.hazardTypes.coyote :
					die(hazard.hazardType);
					break;
			// Vultures are counted as destroyed and removed without harming the runner;
			// reportCollision above only broadcasts for them.
			case hazardController.hazardTypes.vulture :
					reportHazardDestroyed(hazard.hazardType);
					hazard.destroyed();
					break;
			}
		}
	}
	
	//reports on damage (or touches at least)
	public void reportCollision (hazardController.hazardTypes type) {
		// Types without a case, such as vulture and holeDeath, increment no counter, but the
		// collision event is still dispatched.
		switch (type) {  //iterate the correct count based on the type initiating the collision
		case hazardController.hazardTypes.cactus :
				roundController.roundCactusDeaths++;
				break;
		case hazardController.hazardTypes.cliffFace :
				roundController.roundCliffDeaths++;
				break;
		case hazardController.hazardTypes.rock :
				roundController.roundRockTrips++;
				break;
		case hazardController.hazardTypes.bull :
				roundController.roundBullDeaths++;
				break;
		case hazardController.hazardTypes.boulder :
				roundController.roundBoulderDeaths++;
				break;
		case hazardController.hazardTypes.coyote :
				roundController.roundCoyoteDeaths++;
				break;
		}
		
		if (eventManagerRef != null) {
			eventManagerRef.DispatchOnReportCollision();
		}

	}

	#endregion

	#region Runner change behavior/modifier methods

	/// <summary>
	/// Enters the surge state and turns on primary invincibility. behaviourSurgeForward then drives
	/// the body each step until endSurgeForwardBehaviour is called.
	/// </summary>
	public void surgeForward (float surgeStrength) {
		if (currentBehaviour != behaviourTypes.dying) {
			enterInvincibility();
			currentBehaviour = behaviourTypes.surgeForward;
			dustCloud.emit = false;
			animation.CrossFade("jump", 0.1f);
			animation["jump"].wrapMode = WrapMode.Loop;
		}
	}
	
	/// <summary>
	/// If there is ground right under the body, running resumes and invincibility ends half a
	/// second later. Otherwise the surgeEnding state keeps invincibility and damps motion until
	/// ground is found.
	/// </summary>
	public void endSurgeForwardBehaviour (float surgeStrength) {
		if (currentBehaviour != behaviourTypes.dying) {
			if (speed < minRunSpeed) speed = minRunSpeed;
			
			//check for left over ground
			LayerMask ground = 1 << 8;
			
			// This check uses the ground layer only, not platforms. A 1.1 unit ray from one unit
			// above the body means ground must be within 0.1 units below it.
			if (Physics.Raycast(rigidbody.position-Vector3.down, Vector3.down, 1.1f, ground.value) ) {
				StartCoroutine("endSurgeInvicibleDelay");
				startRunning();
			} else {
				currentBehaviour = behaviourTypes.surgeEnding;
			}
			
			// The camera snaps back to its normal position in both cases.
			cameraController.instance.ResetPositionHard();
		}
	}
	
	/// <summary>
	/// Only this coroutine clears the invincibility that surgeForward set.
	/// </summary>
	private IEnumerator endSurgeInvicibleDelay () {  //delay so they can clear the gap and come down
		yield return new WaitForSeconds(0.5f);
		exitInvincibility();
	}
	
	/// <summary>
	/// The default step raises both the target speed and the current velocity by 0.7.
	/// </summary>
	public void speedUp () {
		speedUp(0.70f);
	}
	
	/// <summary>
	/// Velocity changes at once and speed changes with it, so behaviourRunning keeps the new pace.
	/// There is no upper limit here.
	/// </summary>
	public void speedUp (float speedIncrease) {
		if (currentBehaviour != behaviourTypes.dying) {
			rigidbody.AddForce(Vector3.forward*speedIncrease, ForceMode.VelocityChange);
			speed += speedIncrease;
		}
	}

	/// <summary>
	/// The default step lowers speed by 0.7. Callers pass a negative strength to slow the runner.
	/// </summary>
	public void slow () {
		slow(-0.70f);
	}
	
	public void slow (float strength) {		
		if (currentBehaviour != behaviourTypes.dying) {
			float slowStrength = strength;
			rigidbody.AddForce(Vector3.forward*slowStrength, ForceMode.VelocityChange);
			speed += slowStrength;
			// Example: at speed 4.5 a default slow gives 3.8, which is clamped to 4.0, and the
			// velocity is reset straight forward at 4.0.
			if (speed < minRunSpeed) {
				speed = minRunSpeed;  //clamp for lower bound
				rigidbody.velocity = Vector3.forward*minRunSpeed;
			}
		}
	}
	
	/// <summary>
	/// Ignored while dying or in madness mode. It slows the runner by 0.7 with the same floor as
	/// slow, plays the tumble and adds the round's trip madness amount.
	/// </summary>
	public void trip () {
		if (currentBehaviour != behaviourTypes.dying && !roundController.inMadnessMode) {
			float slowStrength = -0.70f;
			rigidbody.AddForce(Vector3.forward*slowStrength, ForceMode.VelocityChange);
			speed += slowStrength;
			if (speed < minRunSpeed) {
				speed = minRunSpeed;  //clamp for lower bound
				rigidbody.velocity = Vector3.forward*minRunSpeed;
			}
			
			// A trip in mid-air keeps the jumping state, so landing, not the end of the tumble,
			// returns the runner to running.
			if (currentBehaviour != behaviourTypes.jumping) {
				currentBehaviour = behaviourTypes.tripping;
			}
			
			if (useAnimations) {
				animation["tumble"].wrapMode = WrapMode.Once;
				animation.Play("tumble");
			}
			queSFX(soundTypes.tumble, rigidbody.position, 1.0f);

			roundCtrl.modifyMadnessLevel(roundController.madnessTripAmount);
		}
	}

	public bool isPlayerPoisoned () {
		return (poison > 0) ? true : false;
	}
	
	/// <summary>
	/// Clears all poison, hides the poison particles and refreshes the HUD madness bar. Both are
	/// guarded so this can be called even when those objects are absent.
	/// </summary>
	public void curePoison () {
		poison = 0;
		if (poisonParticles != null && poisonParticles.enableEmission == true) {
			poisonParticles.enableEmission = false;
			poisonParticles.Stop();
		}
		if (gameHUDController.instance != null) {
			gameHUDController.instance.updateMadnessBar();
		}
	}
	
	/// <summary>
	/// Called only from FixedUpdate, where Time.deltaTime equals the fixed step, so poison grows by
	/// 1 per second. Poison starting near 0 kills the runner after about 20 seconds.
	/// </summary>
	void processSlowPoison () {
		modifyPoison(Time.deltaTime);
		if (poison >= 20.0f) {
			// A small forward roll is set before die so the body tips over as it falls.
			rigidbody.angularVelocity = Vector3.right*0.5f;
			die(hazardController.hazardTypes.poison);
		}
	}
	
	/// <summary>
	/// Each call also lowers madness by 1. processSlowPoison calls this every fixed step, so
	/// madness keeps draining while poisoned.
	/// </summary>
	public void modifyPoison (float poisonStrength) {
		roundCtrl.modifyMadnessLevel(-1.0f, false);
		
		poison += poisonStrength;
		// Negative values can lower poison, but never below zero.
		if (poison < 0) poison = 0;
		// The activation sound and particles start only on the first call after poison has been
		// cleared.
		if ( (poisonParticles != null) && (poisonParticles.enableEmission == false) ) {
			queSFX(soundTypes.poisonActivated, rigidbody.position, 1.0f);
			poisonParticles.enableEmission = true;
			poisonParticles.Play();
		}
	}
	
	#endregion

	#region Runner behavior logic
	/// <summary>
	/// Resets the body to straight-ahead running. It re-enables physics after the intro, centres x
	/// at 0, clears rotation and spin, and cancels any leftover jump lift.
	/// </summary>
	public void startRunning () {
		if (rigidbody.isKinematic) rigidbody.isKinematic = false;
		
		dustCloud.emit = true;
		currentBehaviour = behaviourTypes.running;
		if (useAnimations) {
			animation.CrossFade("running", 0.1f);
			animation.Play("running");
		}
		
		UpdateRunningAnimation();

		jumpTime = jumpDuration;  //so we don't have a jump out the gate after landing
		jumpAdditionalStrength = 0;  //so we don't have a jump out the gate after landing

		// Velocity is set directly, so any momentum from a landing or knockback is discarded.
		rigidbody.velocity = Vector3.forward*(speed*speedMadnessMult);
		rigidbody.position = new Vector3(0.0f, rigidbody.position.y, rigidbody.position.z);  //we don't want him to go left or right
		rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));  //we don't want him to be turned left or right too
		rigidbody.angularVelocity = Vector3.zero;  //we don't want him to be turned left or right too
	}

	/// <summary>
	/// Example: a speed of 5 plays the run cycle at normal rate, 1.0, while 4 plays it at 0.8.
	/// </summary>
	void UpdateRunningAnimation () {
		float animSpeed = speed*0.2f;
		if (useAnimations) {
			animation["running"].speed = animSpeed;
		}
	}
	
	/// <summary>
	/// Any contact while in the jumping state counts as a landing. That includes falling back after
	/// leaving a ledge, which behaviourRunning also marks as jumping.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if (currentBehaviour == behaviourTypes.jumping) {
			EventManager.instance.DispatchOnPlayerLand();
			startRunning();
		}
	}
	
	/// <summary>
	/// The intro moves a kinematic body forward at speed per second without physics. Running begins
	/// once z reaches 0, so the runner is expected to start at negative z.
	/// </summary>
	void behaviourIntro () {
		if (!rigidbody.isKinematic) {
			rigidbody.isKinematic = true;
		}
		
		rigidbody.position = new Vector3(rigidbody.position.x, rigidbody.position.y, rigidbody.position.z + speed*Time.fixedDeltaTime);
		
		if (rigidbody.position.z >= 0f) {
			startRunning();
		}
	}
	
	/// <summary>
	/// Each fixed step checks for ground; until it is found, velocity shrinks by 4% per step.
	/// Example: after 50 steps only about 13% of the starting velocity remains.
	/// </summary>
	void behaviourSurgeEnding () {
		//check for left over ground
		LayerMask layer = 1 << 8;
		
		if (Physics.Raycast(rigidbody.position-Vector3.down, Vector3.down, 1.1f, layer.value) ) {
			StartCoroutine("endSurgeInvicibleDelay");
			startRunning();
		} else {			
			//slow down surge
			rigidbody.velocity = rigidbody.velocity*0.96f;
			rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));  //align upright
			rigidbody.angularVelocity = Vector3.zero;
		}
	}
	
	
	/// <summary>
	/// Keeps the horizontal direction and drops vertical velocity, so the body neither rises nor
	/// falls. Its magnitude is set to (speed + boost) * speedMadnessMult.
	/// </summary>
	void behaviourSurgeForward () {
		Vector3 vel = new Vector3(rigidbody.velocity.x, 0, rigidbody.velocity.z);
		rigidbody.velocity = vel.normalized*((speed+SpeedBoostSkillClass.boostStrength) * speedMadnessMult);
		
		rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));  //align upright
		rigidbody.angularVelocity = Vector3.zero;
	}
	
	/// <summary>
	/// While footing is found, this holds the body at its target speed, raises that speed, and
	/// plays footsteps. Losing footing switches to the airborne state without a takeoff impulse.
	/// </summary>
	void behaviourRunning () {
		LayerMask ground = 1 << 8;
		LayerMask platform = 1 << 19;
		int combinedMask = platform | ground;
		
		// The reach matches jump: ground or platform within 1.3 units below the body.
		if (Physics.Raycast(rigidbody.position-Vector3.down, Vector3.down, 2.3f, combinedMask) ) {
			
			if (rigidbody.velocity.z < 0) {  //we don't want him to ever be going the wrong way
				rigidbody.velocity = Vector3.forward*minRunSpeed;
			}
			
			if (rigidbody.velocity.magnitude == 0f) {  //behavior for vel = 0
				rigidbody.velocity = Vector3.forward*(speed*speedMadnessMult);
			} else { //normalised velocity * desired speed
				// The direction is kept but the magnitude is replaced. Example: speed 6 with
				// multiplier 1.2 gives a velocity of length 7.2 along the current heading.
				rigidbody.velocity = rigidbody.velocity.normalized*(speed*speedMadnessMult);
			}
			
			rigidbody.MoveRotation(Quaternion.LookRotation(Vector3.forward));  //align upright
			rigidbody.angularVelocity = Vector3.zero;
			
			//increment up speed over time
			speed += ( (acceleration + perMadnessIncrement*skillController.activeMadnessTier)*Time.fixedDeltaTime);
			
			//play footsteps
			footStepCount += speed*speedStepFactor*Time.fixedDeltaTime;
			// Example: at speed 4 the counter gains 4*0.75 = 3 per second, so a step sound plays
			// about every third of a second. Faster running plays them more often.
			if(footStepCount>=1) {
				footStepCount=0f;
				queSFX(soundTypes.footStep, rigidbody.position, 0.5f);
			}
		} else {
			// No footing means the runner has left an edge; OnCollisionEnter returns it to running
			// on contact.
			currentBehaviour = behaviourTypes.jumping;
		}
	}
	
	/// <summary>
	/// Waits until no animation is playing, which is when the single-play tumble has finished,
	/// before running resumes.
	/// </summary>
	void behaviourTripping () {
		if (!animation.isPlaying) {
			startRunning();
		}
	}
	
	/// <summary>
	/// Nothing is driven in the air: gravity moves the body and jump() adds held lift.
	/// </summary>
	void behaviourJumping () {}
	#endregion

	/// <summary>
	/// Acceleration never drops below 0.01 per second. It is static, so the change persists until
	/// the round ends.
	/// </summary>
	public void modifyAcceleration (float val) {
		acceleration += val;
		if (acceleration < 0.01f) acceleration = 0.01f;
	}
	
	/// <summary>
	/// Unlike slow and trip, this uses a floor of 1.0 rather than minRunSpeed, and it does not
	/// touch the current velocity.
	/// </summary>
	public void modifySpeed (float val) {
		speed += val;
		if (speed < 1.0f) speed = 1.0f;
	}

	/// <summary>
	/// Waits one second after death so the death animation can show, then chooses the outcome. The
	/// tutorial resets and returns to the start menu, a life-continue response revives the runner,
	/// and otherwise the round ends.
	/// </summary>
	private IEnumerator loseRoundDelay (){
		yield return new WaitForSeconds(1f);
		if (roundController.isTutorial) {
			roundController.ResettingRound = true;
			eventManagerRef.DispatchOnEndRound();
			eventManagerRef.DispatchOnRestartRound();
			gameController.instance.changeActiveMenu(gameController.menuTypes.startMenu);
		} else if(roundController.deathResponse==roundController.deathResponseType.lifeContinue || roundController.deathResponseSecondary==roundController.deathResponseType.lifeContinue) {
			// Either the primary or the secondary death response can grant the continue.
			performLifeContinue();
		} else {
			eventManagerRef.DispatchOnEndRound();
		}
	}
	
	/// <summary>
	/// Revives the runner at the next platform after its position. It clears that platform's lethal
	/// hazards, cuts speed by 20%, spends the item that granted the continue, then pauses in the
	/// lifeContinue state until the round is unpaused.
	/// </summary>
	public void performLifeContinue () {
		platformController curPlatform = roundCtrl.getNextPlatformFromPoint(rigidbody.position);
		// platformOrigin is a 2D point whose x is used as world z and whose y as world height.
		Vector2 platformPos = curPlatform.platformOrigin;
		curPlatform.DestroyLethalHazards();
		
		collider.material.dynamicFriction = 0f;  //avoids shooting off into orbit if we happen to start him off staggered on a stair function
		rigidbody.position = new Vector3(0.0f, platformPos.y, platformPos.x-1.0f);  //keep us on top of the platform, the model is just a weird size it appears!
		rigidbody.angularVelocity = Vector3.zero;
		poison = 0f;
		// Example: speed 7 becomes 5.6, while 4.5 becomes 3.6 and is clamped to 4.0.
		speed = speed*0.8f;
		if (speed < minRunSpeed) {
			speed = minRunSpeed;
		}
		rigidbody.velocity = Vector3.forward*speed;
		
		if (roundController.inMadnessMode) {
			roundCtrl.modifyMadnessLevel(-1.0f, false);
		}
		
		// The primary response spends an equipped item. The secondary response only shows the
		// charm's phrase and resets itself, so it grants one continue.
		if (roundController.deathResponse==roundController.deathResponseType.lifeContinue) {
			ExpendCharmParchmentItem();
		} else if (roundController.deathResponseSecondary==roundController.deathResponseType.lifeContinue) {
			itemStashClass.itemData data = itemStashController.collectItemData(activeCharmItem);
			ItemContinuePhraseTxt = data.inGameEffectPhrase;
			roundController.deathResponseSecondary = roundController.deathResponseType.normal;
		}
		
		eventManagerRef.DispatchOnUseLifeContinue();
		// startRunning restores movement settings, and the state is then overridden so FixedUpdate
		// runs no behaviour until OnUnPauseRoundRunner restarts running.
		startRunning();
		currentBehaviour = behaviourTypes.lifeContinue;
		// poison was zeroed above, so this is only true when the spent item was a
		// lifeContinueChance charm, which adds 0.1 poison. In that case the continue sound is
		// skipped.
		if(!isPlayerPoisoned()){
			playSFX(soundTypes.lifeContinue, rigidbody.position, 1.0f);
		}
		// lifeContinueDelay shows the resume prompt and any item phrase, then pauses the round.
		StartCoroutine("lifeContinueDelay");
	}
	
	/// <summary>
	/// Lets the charm clean up through its own DestroyObject before its GameObject is destroyed and
	/// the reference cleared.
	/// </summary>
	public void removeActiveCharm ()
	{
		if(activeCharmInst!=null)
		{
			activeCharmInst.DestroyObject();
			Destroy(activeCharmInst.gameObject);
			activeCharmInst = null;
		}
	}

	
	public void removeActiveParchment () {
		if (activeParchmentInst != null) {
			activeParchmentInst.DestroyObject();
			Destroy(activeParchmentInst.gameObject);
			activeParchmentInst=null;
		}
	}
	
	public void removeActiveHat () {
		if (pazzosHatInst != null) {
			pazzosHatInst.DestroyObject();
			Destroy(pazzosHatInst.gameObject);
			pazzosHatInst=null;
		}
	}

	/// <summary>
	/// Phrase of the item that granted the last continue. lifeContinueDelay shows it once and
	/// clears it, and round end and restart also clear it.
	/// </summary>
	private string ItemContinuePhraseTxt = string.Empty;
	/// <summary>
	/// Waits one physics step so repositioning has settled before pausing the round, which also
	/// stops the madness loop through OnPauseRoundRunner.
	/// </summary>
	private IEnumerator lifeContinueDelay () {
		yield return new WaitForFixedUpdate();
		eventManagerRef.DispatchOnPauseRound();  //have to referesh, don't want to play in background for gold collection/repositioning
		roundCtrl.ShowResumeTxtSequence("CONTINUE","GO!", 2.0f , 1.0f, 0.5f);
		if(ItemContinuePhraseTxt!=string.Empty){
			
			Alert inst = roundCtrl.displayInGameSimpleText(ItemContinuePhraseTxt);
			inst.modifyScale(1.2f);
			inst.setYPos(0.76f);
			inst.setDelay(1.2f);
			inst.setColors(Alert.TextFormatTypes.standard);
			ItemContinuePhraseTxt=string.Empty;
		}
	}
	
	/// <summary>
	/// True for a hat with a lifeContinue or lifeContinueConsumable effect, or a potionToLife hat
	/// whose effect is currently running.
	/// </summary>
	public bool checkIsLifeContinueHatEquipped () {
		bool output = false;
		if (pazzosHatInst != null && activeHatItem != itemStashClass.itemStashType.none) {
			if (pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.lifeContinue || pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable) {
				output = true;
			}
		}
			
		if (pazzosHatInst != null && activeHatItem != itemStashClass.itemStashType.none && pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.potionToLife && pazzosHatInst.isHatRunningEffect()) {
			output = true;
		}

		return output;
	}
	
	/// <summary>
	/// True for a charm with any of the three life-continue effects.
	/// </summary>
	public bool checkIsLifeContinueCharmItemEquipped () {
		bool output = false;
		if (activeCharmInst != null && activeCharmItem != itemStashClass.itemStashType.none) {
			if (activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueChance) {
				output = true;
			}
		}
		return output;
	}
	
	/// <summary>
	/// True for a parchment with a lifeContinue or lifeContinueConsumable effect, or a
	/// vultureLifeRessurrect parchment whose effect is currently running.
	/// </summary>
	public bool checkIsLifeContinueParchmentItemEquipped () {
		bool output = false;
		if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none && activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.vultureLifeRessurrect && activeParchmentInst.isItemRunningEffect()) {
			output = true;
		}
		
		if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none) {
			if (activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable) {
				output = true;
			}
		}
		return output;
	}
	
	/// <summary>
	/// Combines the charm and parchment checks and leaves out the hat, so after a hat is spent it
	/// reports whether anything else can still grant a continue.
	/// </summary>
	public bool checkIsLifeContinueItemEquipped () {
		bool output = false;
		
		if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none && activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.vultureLifeRessurrect && activeParchmentInst.isItemRunningEffect()) {
			output = true;
		}
		
		if (activeCharmInst != null && activeCharmItem != itemStashClass.itemStashType.none) {
			if (activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueChance) {
				output = true;
			}
		}
		
		if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none) {
			if (activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable) {
				output = true;
			}
		}
		
		return output;
	}
	
	/// <summary>
	/// Spends the first matching item in priority order: a life-continue hat, a running
	/// potionToLife hat, a life-continue charm, a life-continue parchment, then a running vulture
	/// parchment. It stores that item's phrase, and it sets deathResponse to normal when no further
	/// continue should be granted.
	/// </summary>
	public void ExpendCharmParchmentItem () {
		if (pazzosHatInst != null && activeHatItem != itemStashClass.itemStashType.none) {
			if (pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.lifeContinue || pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable) {
				itemStashClass.itemData data = itemStashController.collectItemData(activeHatItem);
				ItemContinuePhraseTxt = data.inGameEffectPhrase;
				removeActiveHat();
				
				// The hat has been removed. The round keeps its continue only if a charm or
				// parchment can still grant one.
				if (!checkIsLifeContinueItemEquipped()) {
					roundController.deathResponse = roundController.deathResponseType.normal;
				}
				return;
			}
		}
		
		// A potionToLife hat is not removed; its running effect paid for this continue.
		if (pazzosHatInst != null && activeHatItem != itemStashClass.itemStashType.none && pazzosHatInst.hatEffect == itemStashClass.activeItemEffectTypes.potionToLife && pazzosHatInst.isHatRunningEffect()) {
			itemStashClass.itemData data = itemStashController.collectItemData(activeHatItem);
			ItemContinuePhraseTxt = data.inGameEffectPhrase;
			
			if (!checkIsLifeContinueItemEquipped()) {
				roundController.deathResponse = roundController.deathResponseType.normal;
			}
		} else {
			if (activeCharmInst != null && activeCharmItem != itemStashClass.itemStashType.none) {
				if (activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable || activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueChance) {
					itemStashClass.itemData data = itemStashController.collectItemData(activeCharmItem);
					ItemContinuePhraseTxt = data.inGameEffectPhrase;
					
					// A chance-based charm revives the runner poisoned, so poison starts building
					// again right after the continue.
					if (activeCharmInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueChance) {
						modifyPoison(0.1f);
					}
					
					removeActiveCharm();
					
					//charm is single use, with no turn decrement, we need to check and see if we still meant to use if we have a parchment remaining
					if (!checkIsLifeContinueParchmentItemEquipped()) {
						// After a charm is spent, only a parchment can keep the continue response.
						roundController.deathResponse = roundController.deathResponseType.normal;
					}
					return;
				}
			}
			
			if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none) {
				if (activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinue || activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.lifeContinueConsumable) {
					itemStashClass.itemData data = itemStashController.collectItemData(activeParchmentInst.itemType);
					ItemContinuePhraseTxt = data.inGameEffectPhrase;
					
					// The parchment consumes itself rather than being destroyed here, and
					// deathResponse is reset whether or not other items remain.
					activeParchmentInst.consumeItem();
					roundController.deathResponse = roundController.deathResponseType.normal;
					return;
				}
			}
			
			// A running vulture parchment is kept, but deathResponse becomes normal, so it grants
			// this one continue.
			if (activeParchmentInst != null && activeParchmentItem != itemStashClass.itemStashType.none && activeParchmentInst.itemEffect == itemStashClass.activeItemEffectTypes.vultureLifeRessurrect && activeParchmentInst.isItemRunningEffect()) {
				itemStashClass.itemData data = itemStashController.collectItemData(activeParchmentItem);
				ItemContinuePhraseTxt = data.inGameEffectPhrase;
				
				roundController.deathResponse = roundController.deathResponseType.normal;
			}
		}
	}

	/// <summary>
	/// Sets the static flag and dispatches an event so other objects can react.
	/// </summary>
	public void enterInvincibility () {
		isInvincible = true;
		eventManagerRef.DispatchOnEnterInvincibility();
	}
	
	public void exitInvincibility () {
		isInvincible = false;
		eventManagerRef.DispatchOnExitInvincibility();
	}
	
	/// <summary>
	/// Sets the secondary flag only; unlike the primary flag, no event is dispatched.
	/// </summary>
	public void enterInvincibilitySecondary () {
		isInvincibleSecondary = true;
	}
	
	public void exitInvincibilitySecondary () {
		isInvincibleSecondary = false;
	}

	/// <summary>
	/// Passes straight through to playSFX, so sounds play at once rather than being queued.
	/// </summary>
	public void queSFX (soundTypes type, Vector3 Pos, float Volume) {
		playSFX(type,Pos,Volume);
	}

	/// <summary>
	/// Maps the sound type to a clip and plays it at the given position. Any value not listed falls
	/// back to the jump clip, and a null clip plays nothing.
	/// </summary>
	void playSFX (soundTypes type, Vector3 Pos, float Volume) {
		AudioClip soundClipToUse = Audio_Jump;
		
		switch(type) {
		case soundTypes.poisonActivated :
				soundClipToUse = Audio_PoisonActivated;
				break;
		case soundTypes.poisoned :
				soundClipToUse = Audio_Poisoned;
				break;
		case soundTypes.crash :
				soundClipToUse = Audio_Crash;
				break;
		case soundTypes.falling :
				soundClipToUse = Audio_falling;
				break;
		case soundTypes.jump :
				soundClipToUse = Audio_Jump;
				break;
		case soundTypes.tumble :
				soundClipToUse = Audio_Tumble;
				break;
		case soundTypes.footStep :  //randomly choose a step sound
				// Random.Range with integer arguments excludes the upper bound, so every array
				// index can be chosen.
				int fsRand = UnityEngine.Random.Range(0, Audio_RunStep.Length);
				soundClipToUse = Audio_RunStep[fsRand];
				break;
		case soundTypes.enterMadnessMode :
				soundClipToUse = Audio_EnterMadnessMode;
				break;
		case soundTypes.collectItemBrain :
				soundClipToUse = Audio_CollectItemBrain;
				break;
		case soundTypes.collectItemPotion :
				soundClipToUse = Audio_CollectItemPotion;
				break;
		case soundTypes.collectGold :
				soundClipToUse = Audio_CollectItemGold;
				break;
		case soundTypes.collectGoldChest :
				soundClipToUse = Audio_CollectItemGoldChest;
				break;
		case soundTypes.breakGreebleHazards :
				soundClipToUse = Audio_BreakGreebleHazards;
				break;
		case soundTypes.exitMadnessMode :
				soundClipToUse = Audio_ExitMadnessMode;
				break;
		case soundTypes.buySkill :
				soundClipToUse = Audio_BuySkillItem;
				break;
		case soundTypes.defaultBtnSound :
				soundClipToUse = Audio_DefaultMenuBtn;
				break;
		case soundTypes.killBullHazard :
				soundClipToUse = Audio_KillBullHazard;
				break;
		case soundTypes.lifeContinue :
				soundClipToUse = Audio_LifeContinue;
				break;
		case soundTypes.speedUp :
				soundClipToUse = Audio_SpeedUp;
				break;
		case soundTypes.slowDown :
				soundClipToUse = Audio_SlowDown;
				break;
		default :
				break;
		}
		
		if (soundClipToUse!=null) {
			PlayMyClipAtPoint(soundClipToUse, Pos, Volume);
		}
	}

	/// <summary>
	/// Each call creates a temporary object that is destroyed after the clip's length. Linear
	/// rolloff keeps full volume within 10 units and silences the sound beyond 20.
	/// </summary>
	public void PlayMyClipAtPoint (AudioClip clipRef, Vector3 Pos, float Volume) {
		// A GameObject with an AudioSource that plays a clip and destroys itself when finished
		GameObject audioObj = new GameObject("One shot audio");
		audioObj.transform.position = Pos;
		AudioSource audioSource = audioObj.AddComponent<AudioSource>();
		audioSource.minDistance = 10.0f;
		audioSource.maxDistance = 20.0f;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.clip = clipRef;
		audioSource.volume = Volume;
		audioSource.Play();
		Destroy(audioObj, clipRef.length);
	}

	/// <summary>
	/// Played at the world origin rather than at the runner.
	/// </summary>
	public void PlayEnterMadnessSound () {
		queSFX(soundTypes.enterMadnessMode, Vector3.zero, 1.0f);
	}

	//events
	void OnEnterMadnessModeRunner () {
		// The speed at madness start is stored only when the particles exist, since the assignment
		// is inside this null check.
		if (madnessParticles != null) {
			madnessParticles.enableEmission = true;
			madnessParticles.Play();
			restoreSpeed = speed;
		}
	}
	
	void OnExitMadnessModeRunner () {
		
	madnessParticles.enableEmission = false;
		madnessParticles.Stop();
		
		if (currentBehaviour != runnerController.behaviourTypes.dying) {			
			// Example: if speed was 6 when madness began and reached 7 during it, it drops back to
			// 6. A speed that fell below 6 is left alone.
			if (speed > restoreSpeed) {  //was speedMadnessMult set too quickly on the last frame, then use this
				speed = restoreSpeed;
			}
			
			queSFX(soundTypes.exitMadnessMode, Vector3.zero, 1.0f);
			
		}
	}
	
	void OnExitMadnessModeByCooldownRunner () {
	}

	/// <summary>
	/// Resets speed, poison, acceleration and the continue phrase at round end, and silences the
	/// madness loop.
	/// </summary>
	void OnEndRoundRunner () {
		ItemContinuePhraseTxt = string.Empty;
		speed = defaultSpeed;
		poison = 0;
		acceleration = defaulAcceleration;
		
		if (madnessModeSound != null) {
			madnessModeSound.Stop();
		}
	}
	
	/// <summary>
	/// Silences the madness loop while paused. FixedUpdate restarts it after unpausing if madness
	/// mode is still on.
	/// </summary>
	void OnPauseRoundRunner () {
		if (madnessModeSound != null) {
			madnessModeSound.Stop();
		}
	}
	
	/// <summary>
	/// Unpausing is what ends the lifeContinue hold set by performLifeContinue; other states are
	/// unaffected.
	/// </summary>
	void OnUnPauseRoundRunner () {
		if (currentBehaviour == behaviourTypes.lifeContinue) {
			startRunning();
		}
	}
	
	/// <summary>
	/// Every touch on the hit area goes through jump, which decides between takeoff and held lift.
	/// </summary>
	void OnTouchHitAreaRunner (float touchDuration) {
		jump();
	}
	
	/// <summary>
	/// jumpTime is set to the end of the window and the extra strength to zero, so no further lift
	/// is added even if jump is called again.
	/// </summary>
	void OnTouchEndHitAreaRunner () {
		jumpTime = jumpDuration;  //breaks jump calculations
		jumpAdditionalStrength = 0;
	}
	
	/// <summary>
	/// Destroys the charm and hat instances, clears the continue phrase, resets the shared distance
	/// and invincibility statics, and removes six of the event handlers added in Awake.
	/// </summary>
	void OnRestartRoundRunner () {
		if (activeCharmInst != null) {  //Destroy current charm and items
			Destroy(activeCharmInst.gameObject);
			activeCharmInst = null;
		}
		
		if (pazzosHatInst != null) {
			pazzosHatInst.DestroyObject();
			Destroy(pazzosHatInst.gameObject);
			pazzosHatInst=null;
		}
		ItemContinuePhraseTxt = string.Empty;
		EventManager.OnTouchEndHitArea -= OnTouchEndHitAreaRunner;
		EventManager.OnTouchHitArea -= OnTouchHitAreaRunner;
		EventManager.OnRestartRound -= OnRestartRoundRunner;
		EventManager.OnPauseRound -= OnPauseRoundRunner;
		EventManager.OnUnPauseRound -= OnUnPauseRoundRunner;
		EventManager.OnEndRound -= OnEndRoundRunner;

		distanceTravelled = 0f;
		distanceTravelledOffset = 0f;
		isInvincible = false;
		isInvincibleSecondary = false;
	}

	/// <summary>
	/// Removes all eight event handlers added in Awake.
	/// </summary>
	public void destroyObject () {
		EventManager.OnTouchEndHitArea -= OnTouchEndHitAreaRunner;
		EventManager.OnTouchHitArea -= OnTouchHitAreaRunner;
		EventManager.OnRestartRound -= OnRestartRoundRunner;
		EventManager.OnPauseRound -= OnPauseRoundRunner;
		EventManager.OnUnPauseRound -= OnUnPauseRoundRunner;
		EventManager.OnEndRound -= OnEndRoundRunner;
		EventManager.OnEnterMadnessMode -= OnEnterMadnessModeRunner;
		EventManager.OnExitMadnessMode -= OnExitMadnessModeRunner;
	}

	#region necissary in-game events
	
	/// <summary>
	/// Destroys the minimap icon together with the runner.
	/// </summary>
	void OnDestroy() {
		if(UI_miniMapCharacter!=null){
			Destroy(UI_miniMapCharacter.gameObject);
			UI_miniMapCharacter = null;
		}	
	}
	#endregion
}
