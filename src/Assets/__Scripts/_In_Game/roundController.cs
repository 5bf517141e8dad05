/*
 * Runs one round of an endless runner: it holds static tuning values, item and power-up modifiers,
 * and per-round and ongoing stat counters, and it builds the scene from parallax mesa layers, a
 * row of platforms, the runner and a group of intro bandits. Awake stores the singleton and
 * subscribes handlers to EventManager events; Start then calls StartSetup, which resets round
 * stats and picks tutorial or normal setup. Platforms and third-ground mesas are kept in lists
 * used as rings: recycle methods move the front entry to the back and place it after the entry
 * before it. A madness meter rises on each physics step, drains once madness mode is entered, and
 * drives the enter, exit and cooldown events. Round-end and restart events put the modifiers back
 * to defaults, and a restart also destroys the runner and runs setup again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class roundController : MonoBehaviour {

	/// <summary>
	/// Copied from gameController.isTutorialEnabled in Awake and again on every restart, so a
	/// tutorial toggle takes effect on the next restart.
	/// </summary>
	public static bool isTutorial = false;
	/// <summary>
	/// Every value in this map multiplies the scale requested through ChangeGameTimeScale, so
	/// entries of 0.5 and 0.8 turn a request of 1 into 0.4.
	/// </summary>
	public static Dictionary<string, float> timeScaleAdjust = new Dictionary<string, float>();
	/// <summary>
	/// While true at round end, the interstitial ad and lose menu step is skipped;
	/// OnRestartRoundController sets it back to false.
	/// </summary>
	public static bool ResettingRound = false;
	/// <summary>
	/// Both death response fields are put back to normal by resetControlProperties at round end.
	/// </summary>
	public static deathResponseType deathResponse = deathResponseType.normal;
	public static deathResponseType deathResponseSecondary = deathResponseType.normal;

	/// <summary>
	/// Set by initIntroSequence and cleared in introCompleteDelegate, so it stays true while the
	/// camera intro animation runs.
	/// </summary>
	public static bool runningLevelIntro = false;
	/// <summary>
	/// checkForBandit only returns true once the runner has travelled more than this far past
	/// banditPreviousCatchDistance.
	/// </summary>
	public static float banditCatchGap = 350;
	/// <summary>
	/// showStartRoundMessage clears this to empty when an equipped item starts the run with
	/// madness, and an empty value shows no alert; it is restored at intro end and at round end.
	/// </summary>
	public static string roundStartMessage = "RUN EVDANOR RUN!\n- TAP TO JUMP -";

	/// <summary>
	/// When false, modifyMadnessLevel returns at once, so the meter, floaters and madness events
	/// all stop; round end sets it back to true.
	/// </summary>
	public static bool isMadnessModeEnabled = true;
	/// <summary>
	/// Limits the madness-mode prompt to one showing per round; StartSetup and round end clear it.
	/// </summary>
	public static bool shownFirstMadnessModePrompt = false;
	public static bool inMadnessMode = false;
	/// <summary>
	/// Set together with inMadnessMode on entry and cleared only by the cooldown-exit event, which
	/// fires one second after madness drains to zero.
	/// </summary>
	public static bool inMadnessModeCooldown = false;
	/// <summary>
	/// Compounded by modifyMadnessIncreaseMult and reset to 1 at round end.
	/// </summary>
	public static float madnessIncreaseRateMultiplier = 1f;
	public static float madnessReduceRateMultiplier = 1f;
	// BALANCE
	public static float madnessIncreaseRate = 0.020f; // how much per second
	/// <summary>
	/// FixedUpdate overwrites this from perkController.getPerkMadnessRate on every step in madness
	/// mode, so this start value holds only until the first such step.
	/// </summary>
	public static float madnessReduceRate = 0.100f; // how much per second
	public static float madnessTripAmount = 0.05f;
	public static float madnessBrainItemAmount = 0.20f;
	public static float madnessBrainItemMult = 1f;
	public static float madnessPotionItemAmount = -0.20f;
	public static float madnessPotionItemMult = 1f;
	public static float madnessSurvivedXPMult = 1f;
	
	public static int goldCollectionAmount = 1;
	public static int goldCollectionAmountMult = 1;
	public static int goldChestCollectionAmount = 5;
	/// <summary>
	/// SetNoCoinsChestsWorthTriple and SetNoCoinsChestsWorthFiveTimes set this to 3 or 5; round end
	/// puts it back to 1.
	/// </summary>
	public static int goldChestCollectionMult = 1;
	public static int goldForKillingAnimals = 0;
	public static int goldForKillingBoulder = 0;
	public static int goldForKillingCactus = 0;
	public static float playerJumpHieghtMultiplier = 1f;
	public static bool disableVulturesAbility = false;
	public static bool forceCoyoteToSleep = false;
	public static bool playerNotTrippedByRocks = false;
	public static bool playerKillsRocks = false;
	public static bool playerKillsBoulders = false;
	/// <summary>
	/// Set by SetupPlatforms when any equipped charm, parchment or hat has the forcePlatformWidths
	/// effect; cleared at round end.
	/// </summary>
	public static bool forceConsistantPlatformWidths = false;
	public static bool disablePlatformCoins = false;

	/// <summary>
	/// No method in this class zeroes the ongoing counters, unlike the round counters below.
	/// </summary>
	public static int ongoingBullsDodged = 0;
	public static int ongoingBullDeaths = 0;
	public static int ongoingCliffDeaths = 0;
	public static int ongoingCactusDeaths = 0;
	public static int ongoingRockTrips = 0;
	public static int ongoingItemsCollected = 0;
	public static float ongoingRunDistance = 0;
	public static int ongoingRocksDestroyed = 0;
	public static int ongoingCactusDestroyed = 0;
	public static int ongoingBullsDestroyed = 0;
	public static int ongoingPlayerJumps = 0;
	public static int ongoingGoldCollected = 0;
	public static int ongoingGoldMissed = 0;
	public static int ongoingMadnessModesSurvived = 0;
	public static int ongoingBoulderDeaths = 0;
	public static int ongoingBouldersDestroyed = 0;
	public static int ongoingBouldersDodged = 0;
	public static int ongoingVulturesDestroyed = 0;
	public static int ongoingCoyoteDeaths = 0;
	public static int ongoingCoyoteDestroyed = 0;
	public static int ongoingRunCount = 0;
	public static int ongoingBanditsCaught = 0;
	public static int playerHasAdvancedMadnessTier = 0;
	public static int playerHasEquippedMaxTierSkill = 0;
	public static int ongoingSkillAirJumpEquipped;
	public static int ongoingSkillAirWalkerEquipped;
	public static int ongoingSkillForcefieldEquipped;
	public static int ongoingSkillMadnessPulseEquipped;
	public static int ongoingSkillSlowTimeEquipped;
	public static int ongoingSkillSpeedBoostEquipped;
	public static int ongoingSkillTNTEquipped;	

	/// <summary>
	/// The round counters are zeroed by resetRoundRecordedValues in StartSetup and on restart;
	/// performSetup then raises roundRunCount, so a normal round starts at 1 and a tutorial round
	/// stays at 0.
	/// </summary>
	public static float roundXPCollected = 0;
	public static int roundRunCount = 0;
	public static int roundBullsDodged = 0;
	public static int roundBullDeaths = 0;
	public static int roundCliffDeaths = 0;
	public static int roundCactusDeaths = 0;
	public static int roundRockTrips = 0;
	public static int roundItemsCollected = 0;
	public static int roundRocksDestroyed = 0;
	public static int roundCactusDestroyed = 0;
	public static int roundBullsDestroyed = 0;
	public static int roundPlayerJumps = 0;
	public static int roundGoldCollected = 0;
	public static int roundGoldMissed = 0;
	public static int roundBoulderDeaths = 0;
	public static int roundBouldersDestroyed = 0;
	public static int roundBouldersDodged = 0;
	public static int roundVulturesDestroyed = 0;
	public static int roundCoyoteDeaths = 0;
	public static int roundCoyoteDestroyed = 0;
	public static int roundBanditsCaught = 0;
	public static int roundMadnessModesSurvived = 0;

	/// <summary>
	/// In these mesa positions, x holds the depth, y the height and z the distance along the run;
	/// the same layout holds for the middle and fore layers below.
	/// </summary>
	public static float mesaThirdGroundDepth = -40;
	public static float mesaThirdGroundY = -6f;
	public static float mesaThirdGroundMaxSpacing = 10;

	public static float mesaMiddleGroundY = -10;
	public static float mesaMiddleGroundDepth = -20;
	public static float mesaMiddleGroundMinSpacing = 5;
	public static float mesaMiddleGroundCameraEdge = 50f;
	public static float mesaMiddleGroundMaxSpacing = 20;

	public static float mesaForeGroundY = -6;
	public static float mesaForeGroundDepth = 3;
	public static float mesaForeGroundMinSpacing = 10;
	public static float mesaForeGroundCameraEdge = 50f;
	public static float mesaForeGroundMaxSpacing = 20;

	public static float minPlatformWidthForBull = 40;
	public static float minRunDistanceToShowBull = 10;
	public static float minPlatformWidthForVulture = 20;
	public static float minRunDistanceToShowVulture = 0;
	public static float minPlatformWidthForBoulder = 30;
	public static float minRunDistanceToShowBoulder = 100;
	public static float minPlatformWidthForCoyote = 15;
	public static float minRunDistanceToShowCoyote = 400;

	// >> simple
	public static roundController instance;

	/// <summary>
	/// Added to the camera's usual offset position at intro start, so the camera begins behind and
	/// closer and is then animated back.
	/// </summary>
	private Vector3 introCameraStartOffset = new Vector3(-4, 0, -9);
	/// <summary>
	/// Between them, the delay and duration set where the runner starts: SetupCharacter puts it at
	/// z = -(defaultSpeed * 3.1), so at a defaultSpeed of 10 it starts at z = -31.
	/// </summary>
	private float introStartDelay = 1.9f;
	private float introDuration = 1.2f;
	
	public GameObject inGameTxtRef;
	public GameObject inGameTxtSequenceRef;
	public GameObject inGameTxtSimpleRef;
	public numberFloaterController numberTxtPrefab;

	public MesaThirdgroundPlaneController mesaThirdgroundPrefab;
	public platformController platformPrefab;
	/// <summary>
	/// Six prefabs are used: middleground mesas use indices 0 to 5 and foreground mesas reuse
	/// indices 0 to 2.
	/// </summary>
	public mesaMiddlegroundController[] mesaMiddlegroundPrefabs = new mesaMiddlegroundController[6];
	public runnerController characterPrefab;

	public AudioClip Audio_banditIntro;
	// >> bandits
	public int banditStage = 0;
	/// <summary>
	/// Minimum runner speed for each bandit stage, rising by 1.5 from 7 to 23.5 over 12 entries;
	/// checkForBandit stops returning true once banditStage reaches the count.
	/// </summary>
	public List<float> banditCatchSpeeds = new List<float>(12){ 7, 8.5f, 10, 11.5f, 13, 14.5f, 16, 17.5f, 19, 20.5f, 22, 23.5f };
	/// <summary>
	/// Distance travelled at the last catch; tutorial setup sets it to 400 and round end puts it
	/// back to 0.
	/// </summary>
	public float banditPreviousCatchDistance = 0;
	/// <summary>
	/// Created by SetupBanditPosse on first use and played again on later setups rather than
	/// created anew.
	/// </summary>
	private AudioSource activeBanditAudioIntrInst;
	
	public tutorialPlatformManager tutorialPlatformPrefab;
	public tutorialPlatformManager activePlatformManager;

	public tutorialStageManager activeStageManagerPrefab;
	public tutorialStageManager activeStageManager;
	
	public gameController gameCtrl;
	public miniMapController miniMapCtrl;

	/// <summary>
	/// Raised and lowered only through modifyMadnessLevel, which keeps it at 0 or above and clamps
	/// it at 1 only while the runner is not dying.
	/// </summary>
	public float madnessLevel = 0; // 0 = no madness, 1 = full mad
	private EventManager eventManagerRef;

	//list
	private List<MesaThirdgroundPlaneController> activeThirdgroundMesa = new List<MesaThirdgroundPlaneController>(3);
	/// <summary>
	/// The capacities of these ring lists set how many objects are built: 3 third-ground, 6
	/// middleground and 3 foreground mesas, and 4 platforms, since each setup loop runs up to
	/// Capacity.
	/// </summary>
	private List<mesaMiddlegroundController> activeMiddlegroundMesa = new List<mesaMiddlegroundController>(6);
	private List<mesaMiddlegroundController> activeForegroundMesa = new List<mesaMiddlegroundController>(3);
	private List<platformController> activePlatforms = new List<platformController>(4);
	/// <summary>
	/// Gap added between a platform's right edge and the next platform's origin, before the random
	/// x offset.
	/// </summary>
	public float platformSpacing = 5;
	/// <summary>
	/// Height band that GetRandomPosition keeps each new platform's y inside.
	/// </summary>
	private float platformHeightMin = -3;
	private float platformHeightMax = 5;
	private runnerController character;
	private cameraController mainCameraRef;

	/// <summary>
	/// Sets the singleton before other scripts may read it in Start, looks up the EventManager
	/// object by name, and subscribes the round, madness and gold handlers.
	/// </summary>
	void Awake () {
		instance = this;

		// setup player persistant data
		isTutorial = gameController.isTutorialEnabled;
	
		gameCtrl = gameController.instance;
		miniMapCtrl = miniMapController.instance;

		eventManagerRef = GameObject.Find("EventManager").GetComponent<EventManager>();

		EventManager.OnEndRound += OnEndRoundController;
		EventManager.OnRestartRound += OnRestartRoundController;
		EventManager.OnEnterMadnessMode += OnEnterMadnessModeController;
		EventManager.OnExitMadnessMode += OnExitMadnessModeController;
		EventManager.OnExitMadnessModeByCooldown += OnExitMadnessModeByCooldownController;
		EventManager.OnCollectMadnessItem += OnCollectMadnessItemController;
		EventManager.OnPlayerGoldChange += OnPlayerGoldChangeController;
	}

	void Start () {
		StartSetup();
	}



	/// <summary>
	/// Madness flags and round counters are cleared before either setup path runs, so setup starts
	/// from a zero meter and zero stats.
	/// </summary>
	private void StartSetup() {
		mainCameraRef = Camera.main.transform.GetComponent<cameraController>();

		inMadnessMode = false;
		inMadnessModeCooldown = false;
		shownFirstMadnessModePrompt = false;
		
		resetRoundRecordedValues();

		if (isTutorial) {
			peformTutorialSetup();
		} else {
			performSetup();
		}
	}
	
	/// <summary>
	/// A time scale of 0 counts as paused, so the meter is frozen.
	/// </summary>
	void FixedUpdate () {
		if(Time.timeScale == 0) {
			return;
		}

		// At the default rate of 0.020 per second with multiplier 1, the meter fills from 0 to 1
		// in 50 seconds; each step's change is far below 0.03, so it never spawns a floater.
		if(isMadnessModeEnabled) {
			if(inMadnessMode) {
				madnessReduceRate = perkController.getPerkMadnessRate();
				float val = - (Time.fixedDeltaTime * (madnessReduceRate * madnessReduceRateMultiplier));
				modifyMadnessLevel(val);
			} else {
				float val2 = Time.fixedDeltaTime * (madnessIncreaseRate * madnessIncreaseRateMultiplier);
				modifyMadnessLevel(val2);
			}
		}
	}
	
	/// <summary>
	/// Order matters: mesas and platforms are laid out first, then the runner is spawned, then
	/// bandits, and finally the HUD is hidden and the camera intro starts.
	/// </summary>
	private void performSetup() {
		ChangeGameTimeScale(1f);
				
		roundRunCount++;

		setupMesaForeGround();
		setupMesaMiddleGround();
		setupMesaThirdGround();
		
		SetupPlatforms();
		SetupCharacter();
		
		SetupBanditPosse();
		
		gameHUDController.instance.hideGameHUD(true);
		initIntroSequence();
	}

	/// <summary>
	/// Camera updates are stopped so the intro animation alone moves the camera until
	/// introCompleteDelegate turns them back on.
	/// </summary>
	private void initIntroSequence() {
		runningLevelIntro = true;
		mainCameraRef.runUpdate = false;
		
		mainCameraRef.transform.position = mainCameraRef.getCameraOffsetPosition() + introCameraStartOffset;
		StartCoroutine("startIntroDelay");
	}
	
	/// <summary>
	/// Waits one frame end, then animates the camera from the intro offset back to its usual offset
	/// position over introDuration, after introStartDelay, and calls introCompleteDelegate when
	/// done.
	/// </summary>
	private IEnumerator startIntroDelay() {
		yield return new WaitForEndOfFrame();
		AnimatePosition.Do(mainCameraRef.gameObject, EZAnimation.ANIM_MODE.To, mainCameraRef.getCameraOffsetPosition(), EZAnimation.sinusIn, introDuration, introStartDelay, null, introCompleteDelegate);
	}

	/// <summary>
	/// Gives control back to the camera, shows the start message outside the tutorial, places
	/// bandit map points, clears the intro flag and then dispatches round-intro-complete.
	/// </summary>
	private void introCompleteDelegate(EZAnimation anim) {
		gameHUDController.instance.introGameHUD();
		mainCameraRef.runUpdate = true;

		if (!isTutorial) {
			roundStartMessage = "RUN EVDANOR RUN!\n- TAP TO JUMP -";
			showStartRoundMessage();
		}
		
		setupBanditPosseMapPoints();
		runningLevelIntro = false;

		eventManagerRef.DispatchOnRoundIntroComplete();
	}
	
	/// <summary>
	/// Checks the charm, parchment and hat slots in turn; if any equipped item has the
	/// startWithMadness effect, the message is cleared and no alert is shown.
	/// </summary>
	private void showStartRoundMessage() {
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData charmData = itemStashController.collectItemData(runnerController.activeCharmItem);
			if(charmData.itemEffect == itemStashClass.activeItemEffectTypes.startWithMadness) {
				roundStartMessage = string.Empty;
			}
		}
		if(runnerController.activeParchmentItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData parchmentData = itemStashController.collectItemData(runnerController.activeParchmentItem);
			if(parchmentData.itemEffect == itemStashClass.activeItemEffectTypes.startWithMadness) {
				roundStartMessage = string.Empty;
			}
		}
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData hatData = itemStashController.collectItemData(runnerController.activeHatItem);
			if(hatData.itemEffect == itemStashClass.activeItemEffectTypes.startWithMadness) {
				roundStartMessage = string.Empty;
			}
		}
		
		if(roundStartMessage != string.Empty) {
			Alert newAlert = displayInGameText(roundStartMessage);
			newAlert.modifyScale(0.6f);
			newAlert.modifyFontSize(0.6f);
			newAlert.setYPos(0.15f);
			newAlert.setDelay(0);
			newAlert.setColors(Alert.TextFormatTypes.standard);
		}
	}
	
	/// <summary>
	/// On the first call, the tutorial platform and stage managers are created and stagePos stays
	/// zero, which takes the intro path; on later calls, each manager resets to its current stage
	/// and the runner respawns at that stage position with no intro.
	/// </summary>
	public void peformTutorialSetup() {
		banditPreviousCatchDistance = 400;

		// All three equipment slots are cleared and saved, so tutorial runs have no item effects.
		runnerController.activeHatItem = itemStashClass.itemStashType.none;
		runnerController.activeCharmItem = itemStashClass.itemStashType.none;
		runnerController.activeParchmentItem = itemStashClass.itemStashType.none;
		gameController.instance.SaveActiveCharmHatItem();

		
		ChangeGameTimeScale(1f);

		setupMesaForeGround();
		setupMesaMiddleGround();
		setupMesaThirdGround();


		Vector3 stagePos = Vector3.zero;
		float stageSpeedReset = 0;
		if(activePlatformManager == null) {
			activePlatformManager = (tutorialPlatformManager)Instantiate(tutorialPlatformPrefab);
		} else {
			stagePos = activePlatformManager.resetToCurrentStage();
			if (activePlatformManager.checkStageResetBeyondPlatforms()) {
				// The stage position's z, the run axis, and y become the platform start x and y.
				SetupPlatformsFromPosition(new Vector2(stagePos.z, stagePos.y));
			}
		}

		if(activeStageManager == null) {
			activeStageManager = (tutorialStageManager)Instantiate(activeStageManagerPrefab);
		} else {
			activeStageManager.resetToCurrentStage();
			stageSpeedReset = tutorialStageManager.instance.getCurrentStageSpeedReset();
		}

		if (stagePos == Vector3.zero) {
			SetupCharacter();
			SetupBanditPosse();
		
			gameHUDController.instance.hideGameHUD(true);
			initIntroSequence();
		} else {
			SetupCharacter(stagePos);
			// A stored stage speed is applied only when it is positive; otherwise the runner keeps
			// its prefab speed.
			if (stageSpeedReset > 0) {
				character.speed = stageSpeedReset;
			}
		}

		eventManagerRef.DispatchOnStartTutorialModeMode();
	}

	/// <summary>
	/// Adds a platform made elsewhere to the ring that the platform lookup and recycle methods
	/// read.
	/// </summary>
	public void addPLatformsToRoundPLatform(platformController platform) {
		if (activePlatforms.Count <= activePlatforms.Capacity) {
			activePlatforms.Add(platform);
		}
	}
	
	public List<platformController> getActivePlatforms() {
		return activePlatforms;
	}

	/// <summary>
	/// Rotates the front platform to the back without working out a new position, unlike
	/// recyclePlatform.
	/// </summary>
	public void recycleTutorialPlatform() {
		platformController tmpPlat = activePlatforms[0];
		activePlatforms.RemoveAt(0);
		activePlatforms.Insert(activePlatforms.Count, tmpPlat);
	}
	
	private void resetRoundRecordedValues() {
		roundXPCollected = 0;
		roundRunCount = 0;
		roundBullsDodged = 0;
		roundBullDeaths = 0;
		roundBullsDestroyed = 0;
		roundCactusDeaths = 0;
		roundCliffDeaths = 0;
		roundRockTrips = 0;
		roundItemsCollected = 0;
		roundRocksDestroyed = 0;
		roundCactusDestroyed = 0;
		roundPlayerJumps = 0; 
		roundGoldCollected = 0; 
		roundGoldMissed = 0; 
		roundBoulderDeaths = 0; 
		roundBouldersDestroyed = 0; 
		roundBouldersDodged = 0; 
		roundVulturesDestroyed = 0; 
		roundCoyoteDeaths = 0; 
		roundCoyoteDestroyed = 0; 
		roundBanditsCaught = 0;
		roundMadnessModesSurvived = 0;
	}
	
	/// <summary>
	/// Multiplies the requested scale by every adjustment entry and clamps negative results to 0;
	/// with no entries the request is used as is.
	/// </summary>
	public static void ChangeGameTimeScale(float val){
		float newVal = val;
		foreach(float val1 in timeScaleAdjust.Values){
			newVal = newVal * val1;
		}
		
		if (newVal < 0){ newVal = 0;}
		Time.timeScale = newVal;
	}
	
	/// <summary>
	/// The first call creates a mesa for each slot, because Count equals i only while the list is
	/// still filling; later calls only move the existing mesas. Each mesa starts after the previous
	/// one's width plus a random gap, so a 30-wide mesa with a gap of 4 puts the next one at z 34.
	/// </summary>
	private void setupMesaThirdGround(){
		float posXTravel = 0;
		for (int i=0; i<activeThirdgroundMesa.Capacity;i++){
			if (activeThirdgroundMesa.Count == i){
				MesaThirdgroundPlaneController newMesa = (MesaThirdgroundPlaneController)Instantiate(mesaThirdgroundPrefab);
				newMesa.name = "mesaThirdground_" + i;
				newMesa.transform.position = new Vector3(mesaThirdGroundDepth, mesaThirdGroundY, posXTravel);
				newMesa.SetRoundCtrl(this);
				newMesa.randomSetup();
				activeThirdgroundMesa.Add (newMesa);
			} else {
				activeThirdgroundMesa[i].transform.position = new Vector3(mesaThirdGroundDepth, mesaThirdGroundY, posXTravel);
			}
			
			posXTravel += activeThirdgroundMesa[i].width + Random.Range(0, mesaThirdGroundMaxSpacing);
		}
	}
	
	/// <summary>
	/// Mesas are spaced at 5 plus a random 0 to 20 along z and given a random yaw; on later calls
	/// the rotation is added to the current one rather than replacing it.
	/// </summary>
	private void setupMesaMiddleGround(){
		float posXTravel = 0;
		for (int i=0; i<activeMiddlegroundMesa.Capacity;i++){
			if (activeMiddlegroundMesa.Count == i){
				mesaMiddlegroundController newMesa = (mesaMiddlegroundController)Instantiate(mesaMiddlegroundPrefabs[i]);
				newMesa.name = "mesaMiddleground_" + i;
				newMesa.mesaGroundCameraEdge = mesaMiddleGroundCameraEdge;
				newMesa.mesaGroundMaxSpacing = mesaMiddleGroundMaxSpacing;
				newMesa.transform.Rotate(Vector3.up, (float)Random.Range(0, 360));
				newMesa.transform.position = new Vector3(mesaMiddleGroundDepth, mesaMiddleGroundY, posXTravel);
				activeMiddlegroundMesa.Add (newMesa);
			} else {
				activeMiddlegroundMesa[i].transform.position = new Vector3(mesaMiddleGroundDepth, mesaMiddleGroundY, posXTravel);
				activeMiddlegroundMesa[i].transform.Rotate(Vector3.up, (float)Random.Range(0, 360));
			}
			
			posXTravel += mesaMiddleGroundMinSpacing + Random.Range(0, mesaMiddleGroundMaxSpacing);
		}
	}
	
	/// <summary>
	/// Built from the first three middleground prefabs, scaled down to 0.4 by 0.5 by 0.4, and
	/// placed at the foreground depth.
	/// </summary>
	private void setupMesaForeGround(){
		float posXTravel = 0;
		for (int i=0; i<activeForegroundMesa.Capacity;i++){
			if (activeForegroundMesa.Count == i){
				mesaMiddlegroundController newMesa = (mesaMiddlegroundController)Instantiate(mesaMiddlegroundPrefabs[i]);
				newMesa.name = "mesaForeground_" + i;
				newMesa.mesaGroundCameraEdge = mesaForeGroundCameraEdge;
				newMesa.mesaGroundMaxSpacing = mesaForeGroundMaxSpacing;
				newMesa.transform.localScale = new Vector3(.4f, .5f, .4f);
				newMesa.transform.Rotate(Vector3.up, (float)Random.Range(0, 360));
				newMesa.transform.position = new Vector3(mesaForeGroundDepth, mesaForeGroundY, posXTravel);
				activeForegroundMesa.Add (newMesa);
			} else {
				activeForegroundMesa[i].transform.position = new Vector3(mesaForeGroundDepth, mesaForeGroundY, posXTravel);
				activeForegroundMesa[i].transform.Rotate(Vector3.up, (float)Random.Range(0, 360));
			}
			
			posXTravel += mesaForeGroundMinSpacing + Random.Range(0, mesaForeGroundMaxSpacing);
		}
	}
	
	/// <summary>
	/// Places four pooled bandit map markers ahead of the start at z = 20 + random 0 to 1.5 + i *
	/// 3; the third one (i = 2) lands between 26 and 27.5.
	/// </summary>
	private void setupBanditPosseMapPoints(){
		float mapTotal = 4;
		float banditZOffset = 3;
		
		for (int i=0; i<mapTotal; i++){
			introBanditMapController newMapItem = objectRecycleManager.GetIntroBanditMap();
			newMapItem.transform.position = new Vector3(0, 0, 20 + Random.Range(0, banditZOffset/2) + (i*banditZOffset));
			newMapItem.performSetup();
		}
	}
	
	/// <summary>
	/// Places seven pooled bandits in two files, x -0.3 for even i and 0.3 for odd i, starting at z
	/// -12 and stepping 0.5 with up to 0.25 of jitter; i = 3 lands at x 0.3 and z from -10.5 to
	/// -10.25.
	/// </summary>
	private void SetupBanditPosse(){
		int bandNumb = 7;
		float zOffset = 0.5f;
		
		for (int i=0; i<bandNumb; i++){
			introBanditController newBandit = objectRecycleManager.GetIntroBandit();
			newBandit.performSetup();
			newBandit.transform.position = new Vector3(-0.3f + (0.6f * (i%2)), 0.07f, -12 + Random.Range(0, zOffset / 2) + (i*zOffset));
		}

		if(activeBanditAudioIntrInst == null) {
			activeBanditAudioIntrInst = playAudioClip(Audio_banditIntro, "banditIntro");
			activeBanditAudioIntrInst.Play();
		} else {
			activeBanditAudioIntrInst.Play();
		}
	}

	/// <summary>
	/// Starts the runner far enough back that, at defaultSpeed, it covers the intro delay plus
	/// duration and reaches about z 0 as the intro ends.
	/// </summary>
	private void SetupCharacter() {
		SetupCharacter(new Vector3(0, 0, - (runnerController.defaultSpeed * (introStartDelay + introDuration)) ) );
	}

	/// <summary>
	/// Keeps the new runner in the character field, which the madness, gold and platform offset
	/// code read, and hands it this controller and the minimap.
	/// </summary>
	private void SetupCharacter(Vector3 pos) {
		character = (runnerController)Instantiate(characterPrefab, pos, Quaternion.identity);
		character.setRoundCtrl(this);
		character.setMiniMapCtrl(miniMapCtrl);
	}
	
	public runnerController GetCharacter () {
		return character;
	}
	
	/// <summary>
	/// Multiplies rather than sets, so two calls with 1.5 give a rate multiplier of 2.25 until
	/// round end resets it.
	/// </summary>
	public static void modifyMadnessIncreaseMult(float val) {
		madnessIncreaseRateMultiplier *= val;
	}
	
	public void modifyMadnessLevel(float val) {
		modifyMadnessLevel (val, true);
	}

	/// <summary>
	/// Changes larger than 0.03 spawn a floater 1.5 above the runner, with positives prefixed by
	/// "&amp;"; for example, a change of 0.2 shows about 20.
	/// </summary>
	public void modifyMadnessLevel(float val, bool displayTxt) {
		if(!isMadnessModeEnabled) {
			return;
		}

		if(displayTxt && Mathf.Abs(val) > 0.03f) {
			if(val > 0) {
				CreateFloaterText(character.rigidbody.position + Vector3.up * 1.5f, "&" + val * 100f, numberFloaterController.TextFormats.positive);
			} else {
				CreateFloaterText(character.rigidbody.position + Vector3.up * 1.5f, "" + val * 100f, numberFloaterController.TextFormats.negative);
			}
		}
		
		float maxMadness = 1;
		
		madnessLevel += val;
		
		if(eventManagerRef == null) {
			eventManagerRef = GameObject.Find("EventManager").GetComponent<EventManager>();
		}
		// Draining to zero while in madness mode dispatches the exit event and starts the
		// one-second cooldown; the level is then held at 0.
		if(madnessLevel <= 0) {
			if(inMadnessMode) {
				eventManagerRef.DispatchOnExitMadnessMode();
				StartCoroutine("ProcessMadnessModeCooldown");
			}
			madnessLevel = 0;
		} else if (madnessLevel >= maxMadness && character.currentBehaviour != runnerController.behaviourTypes.dying){
			if(!inMadnessMode) {
				// The enter event is dispatched only when the flag is still false; the subscribed
				// handler is what sets inMadnessMode.
				eventManagerRef.DispatchOnEnterMadnessMode();
			}
			if(madnessLevel > maxMadness) {
				madnessLevel = maxMadness;
			}
		}

		// Dispatched on every call that gets past the enabled check, even when the level did not
		// cross a limit.
		eventManagerRef.DispatchOnPlayerMadnessLevelChange(madnessLevel, maxMadness);
	}
	
	/// <summary>
	/// After one second, dispatches cooldown-exit only if the cooldown flag is still set, so a
	/// second fire for an already-ended cooldown does nothing.
	/// </summary>
	private IEnumerator ProcessMadnessModeCooldown () {
		yield return new WaitForSeconds(1f);
		StopCoroutine("ProcessMadnessModeCooldown");
		if(inMadnessModeCooldown) {
			eventManagerRef.DispatchOnExitMadnessModeByCooldown();
		}
	}
	
	/// <summary>
	/// Sets both the mode and cooldown flags on entry, plays the entry sound, and shows the madness
	/// prompt once per round.
	/// </summary>
	private void OnEnterMadnessModeController () {
		if(!inMadnessMode) {
			inMadnessMode = true;
			inMadnessModeCooldown = true;
			character.PlayEnterMadnessSound();
			if(!shownFirstMadnessModePrompt) {
				shownFirstMadnessModePrompt = true;
				Alert newAlert = displayInGameText("- MADNESS MODE -\nBASH HAZARDS");
				newAlert.modifyScale(0.8f);
				newAlert.modifyFontSize(0.6f);
				newAlert.setYPos(0.15f);
				newAlert.setColors(Alert.TextFormatTypes.pink);
			}
		}
	}
	
	private void OnExitMadnessModeByCooldownController () {
		inMadnessModeCooldown = false;
	}
	
	/// <summary>
	/// Each exit from madness mode counts as one mode survived for the round.
	/// </summary>
	private void OnExitMadnessModeController () {
		roundMadnessModesSurvived++;
		inMadnessMode = false;
	}

	private void OnCollectMadnessItemController (float amount, Vector3 pos) {
		modifyMadnessLevel(amount);
	}
	
	/// <summary>
	/// Gold floaters sit 2.5 above the runner, higher than madness floaters; a change of zero takes
	/// the negative branch and shows "0".
	/// </summary>
	private void OnPlayerGoldChangeController(int changeVal, int totalVal) {
		if(changeVal > 0) {
			CreateFloaterText(character.rigidbody.position + Vector3.up * 2.5f, "&" + changeVal, numberFloaterController.TextFormats.positiveGold);
		} else {
			CreateFloaterText(character.rigidbody.position + Vector3.up * 2.5f, "" + changeVal, numberFloaterController.TextFormats.negative);
		}
	}
	
	/// <summary>
	/// Returns true only outside the tutorial and outside madness mode, while stages remain, the
	/// distance since the last catch is over banditCatchGap, and the runner is at or above the
	/// stage's speed. For example, at stage 0 with a last catch at 0, a distance of 360 and a speed
	/// of 7.2 give true. It does not advance banditStage.
	/// </summary>
	public bool checkForBandit () {
		bool issueABanditGlobal = false;
		if(!isTutorial) {
			bool issueABandit = false;
			if(!inMadnessMode) {
				if(banditStage < banditCatchSpeeds.Count) {
					if((runnerController.distanceTravelled - banditPreviousCatchDistance) > banditCatchGap) {
						float nextSpeedCatch = banditCatchSpeeds[banditStage];
						if(runnerController.instance.speed >= nextSpeedCatch) {
							issueABandit = true;
						}
					}
				}
			}

			issueABanditGlobal = issueABandit;
		}
		
		return issueABanditGlobal;
	}

	/// <summary>
	/// Both setters turn off platform coins and set the chest multiplier outright, so they replace
	/// rather than stack with each other.
	/// </summary>
	public void SetNoCoinsChestsWorthTriple() {
		disablePlatformCoins = true;
		goldChestCollectionMult = 3;
	}

	public void SetNoCoinsChestsWorthFiveTimes() {
		disablePlatformCoins = true;
		goldChestCollectionMult = 5;
	}

	/// <summary>
	/// The first platform is built with 4 sections at the start position; every later one gets 1
	/// section, since sections stays 1 once set, plus a random offset from the previous platform.
	/// posXTravel advances by each platform's width plus spacing, and the random x offset moves
	/// only that one platform.
	/// </summary>
	private void SetupPlatformsFromPosition(Vector2 startPos) {
		int sections = 4;
		float posXTravel = startPos.x;
		float posYTravel = startPos.y;
		for (int i=0; i<activePlatforms.Capacity;i++) {
			if (activePlatforms.Count == i) {
				platformController newPlat = (platformController)Instantiate(platformPrefab);
				newPlat.name = "platformController_" + i;
				newPlat.SetRoundCtrl(this);
				newPlat.SetGameCtrl (gameCtrl);
				activePlatforms.Add(newPlat);
				Vector2 platOffset = Vector2.zero;
				if (i > 0) {
					sections = 1;
					platformController prevPlat = activePlatforms[i-1];
					platOffset = GetRandomPosition(prevPlat.platformOrigin);
				}

				newPlat.createPlatform(new Vector2(posXTravel + platOffset.x, posYTravel + platOffset.y), sections);
			} else {			
				Vector2 platOffset = Vector2.zero;
				if (i > 0) {
					sections = 1;
					platformController prevPlat = activePlatforms[i-1];
					platOffset = GetRandomPosition(prevPlat.platformOrigin);
				}
				
				activePlatforms[i].createPlatform(new Vector2(posXTravel + platOffset.x, posYTravel + platOffset.y), sections);
			}
			
			posXTravel += activePlatforms[i].platformWidth + platformSpacing;
		}
	}

	/// <summary>
	/// Builds the fixed opening platform at (-12, 0): sections 1 and 2, then a coin-flip choice of
	/// 5 or 6, 3 or 4, and 1 or 7, with a single rock hazard entry.
	/// </summary>
	public platformController.preConfiguredPlatform getStartPlatform () {
		platformController.preConfiguredPlatform preConfPlat = new platformController.preConfiguredPlatform();
		preConfPlat.position = new Vector2(-12, 0);
		
		int secondSection = Random.value < 0.5f ? 5 : 6;
		int thirdSection = Random.value < 0.5f ? 3 : 4;
		int fourthSection = Random.value < 0.5f ? 1 : 7;
		preConfPlat.sectionList = new List<int>{1, 2, secondSection, thirdSection, fourthSection};
		
		hazardController.hazardTypes hazType = hazardController.hazardTypes.rock;
		preConfPlat.hazardsList.Add(new platformController.platformHazardsList(hazType, 16));

		return preConfPlat;
	}
	
	/// <summary>
	/// Each of the three equipment slots is checked for the forcePlatformWidths effect and then for
	/// the chest effect; several matching items still give a multiplier of 3, because the triple
	/// setter sets the value rather than multiplying it.
	/// </summary>
	private void SetupPlatforms () {
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData charmData = itemStashController.collectItemData(runnerController.activeCharmItem);
			if(charmData.itemEffect == itemStashClass.activeItemEffectTypes.forcePlatformWidths) {
				forceConsistantPlatformWidths = true;
			}
		}
		if (runnerController.activeParchmentItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData parchmentData = itemStashController.collectItemData(runnerController.activeParchmentItem);
			if(parchmentData.itemEffect == itemStashClass.activeItemEffectTypes.forcePlatformWidths) {
				forceConsistantPlatformWidths = true;
			}
		}
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData hatData = itemStashController.collectItemData(runnerController.activeHatItem);
			if(hatData.itemEffect == itemStashClass.activeItemEffectTypes.forcePlatformWidths) {
				forceConsistantPlatformWidths = true;
			}
		}
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData charmData = itemStashController.collectItemData(runnerController.activeCharmItem);
			if(charmData.itemEffect == itemStashClass.activeItemEffectTypes.noCoinsChestsWorthMore) {
				SetNoCoinsChestsWorthTriple();
			}
		}
		if (runnerController.activeParchmentItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData parchmentData = itemStashController.collectItemData(runnerController.activeParchmentItem);
			if(parchmentData.itemEffect == itemStashClass.activeItemEffectTypes.noCoinsChestsWorthMore) {
				SetNoCoinsChestsWorthTriple();
			}
		}
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none) {
			itemStashClass.itemData hatData = itemStashController.collectItemData(runnerController.activeHatItem);
			if(hatData.itemEffect == itemStashClass.activeItemEffectTypes.noCoinsChestsWorthMore) {
				SetNoCoinsChestsWorthTriple();
			}
		}

		// Slot 0 always gets the preconfigured opening platform. Each later slot starts at the
		// previous origin x plus its width, platformSpacing and the random x offset, and uses the
		// offset's y as its absolute height.
		platformController.preConfiguredPlatform preConfPlat = getStartPlatform();

		for (int i=0; i<activePlatforms.Capacity;i++){
			if (activePlatforms.Count == i){
				platformController newPlat = (platformController)Instantiate(platformPrefab);
				newPlat.name = "platformController_" + i;
				newPlat.SetRoundCtrl(this);
				newPlat.SetGameCtrl (gameCtrl);
				activePlatforms.Add(newPlat);
				
				Vector2 platOffset = Vector2.zero;
				if (i > 0) {
					platformController prevPlat = activePlatforms[i-1];

					platOffset = GetRandomPosition(prevPlat.platformOrigin);
					
					newPlat.createPlatform(new Vector2(platformSpacing + prevPlat.platformOrigin.x + prevPlat.platformWidth + platOffset.x, platOffset.y), 1);
				} else {
					newPlat.createPreConfiguredPlatform(preConfPlat);
				}
			} else {
				Vector2 platOffset = Vector2.zero;
				if (i > 0) {
					platformController prevPlat = activePlatforms[i-1];

					platOffset = GetRandomPosition(prevPlat.platformOrigin);
					
					activePlatforms[i].createPlatform(new Vector2(platformSpacing + prevPlat.platformOrigin.x + prevPlat.platformWidth + platOffset.x, platOffset.y), 1);
				} else {
					activePlatforms[i].createPreConfiguredPlatform(preConfPlat);		
				}
			}
		}
	}

	/// <summary>
	/// Scans from the back and returns the furthest-ahead platform whose origin is behind pos.z,
	/// which relies on the ring staying ordered by origin. With origins 0, 50, 100 and 150 and
	/// pos.z of 120, it returns the platform at 100; it returns null when pos.z is behind every
	/// origin.
	/// </summary>
	public platformController getCurrentPlatformFromPoint (Vector3 pos) {
		platformController plat = null;
		for (int i = activePlatforms.Count - 1; i >= 0; i--) {
			platformController plat1 = activePlatforms[i];
			if (plat1.platformOrigin.x < pos.z) {
				plat = plat1;
				break;
			}
		}
		
		return plat;
	}
	
	/// <summary>
	/// Scans from the front, so it returns the oldest platform whose origin is behind pos.z; in the
	/// same example, that is the one at 0.
	/// </summary>
	public platformController getPastPlatformFromPoint (Vector3 pos) {
		platformController plat = null;
		for (int i=0; i<activePlatforms.Count; i++) {
			platformController plat1 = activePlatforms[i];
			if (plat1.platformOrigin.x < pos.z) {
				plat = plat1;
				break;
			}
		}
		
		return plat;
	}
	
	/// <summary>
	/// Returns the first platform whose origin is ahead of pos.z; in the same example, that is the
	/// one at 150, and it returns null when none is ahead.
	/// </summary>
	public platformController getNextPlatformFromPoint (Vector3 pos) {
		platformController plat = null;
		for (int i=0; i<activePlatforms.Count; i++) {
			platformController plat1 = activePlatforms[i];
			if (plat1.platformOrigin.x > pos.z) {
				plat = plat1;
				break;
			}
		}
		
		return plat;
	}
	
	/// <summary>
	/// Searches the current platform only while the runner is still left of its right edge, and
	/// otherwise tries the next platform ahead. currentPlat then points at the platform searched
	/// last, which is the one asked to transmute. A brain request makes a brain and any other type
	/// makes a potion.
	/// </summary>
	public itemController transmuteClosestItemoEvdanor (itemController.itemTypes itemToMake) {
		itemController transmuteItem = null;
		Vector3 pazPosition = runnerController.instance.getEvdanorPosition();
		platformController currentPlat = getCurrentPlatformFromPoint(pazPosition);
		itemController closestItem = null;
		if (currentPlat != null) {
			float platRightPos = currentPlat.platformOrigin.x + currentPlat.platformWidth;
			if (pazPosition.z < platRightPos) {
				closestItem = currentPlat.getClosestItem(pazPosition, itemToMake);
			}
		}
		// if no item on curret platform, check next platform
		if (closestItem == null) {
			currentPlat = getNextPlatformFromPoint(pazPosition);
			if (currentPlat != null) {
				closestItem = currentPlat.getClosestItem(pazPosition, itemToMake);
			}
		}

		if (closestItem != null) {
			if (itemToMake == itemController.itemTypes.brain) {
				transmuteItem = currentPlat.transmuteItem(closestItem, itemController.itemTypes.brain);
			} else {
				transmuteItem = currentPlat.transmuteItem(closestItem, itemController.itemTypes.potion);
			}
		}
		
		return transmuteItem;
	}
	
	/// <summary>
	/// Returns the hazard with the smallest positive z distance ahead of the runner, within 10000
	/// units, and leaves it unchanged; it returns null when no active hazard is ahead.
	/// </summary>
	public hazardController transmuteClosestHazardToEvdanor () {
		hazardController closestHazard = null;
		Vector3 pazPosition = runnerController.instance.getEvdanorPosition();
		List<GameObject> activeHazards = objectRecycleManager.collectAllActiveHazards();
		float testVal = 10000;
		for (int i=0; i<activeHazards.Count; i++){
			if (activeHazards[i].transform.position.z > pazPosition.z){
				float tmpNumb = activeHazards[i].transform.position.z - pazPosition.z;
				if (tmpNumb < testVal){
					closestHazard = activeHazards[i].GetComponent<hazardController>();
					testVal = tmpNumb;
				}
			}
		}
		
		return closestHazard;
	}
	
	/// <summary>
	/// The x offset is speed * 0.5 - 2, clamped to 0..6: speed 10 gives 3, speed 3 gives 0 and
	/// speed 20 gives 6. In madness mode the runner's restoreSpeed is used, and with no runner the
	/// speed counts as 0.
	/// </summary>
	private Vector2 GetRandomPosition(Vector2 startOrigin) {
		Vector2 newVec = new Vector2();
		float charSpeed = 0;
		
		if (character != null) {
			charSpeed = inMadnessMode ? character.restoreSpeed : character.speed;
		}
		float refSpeed = character != null ? charSpeed : 0f;
		
		newVec.x = refSpeed * 0.5f - 2;
		if (newVec.x < 0) {
			newVec.x = 0;
		} else if (newVec.x > 6) {
			newVec.x = 6;
		}

		newVec.y = startOrigin.y;
		
		// A coin flip picks up or down; the start height is first pulled in so a full 2.5 step
		// stays inside -3..5, then moved by a random 0..2.5. From 4 going up, it becomes 2.5, so
		// the result is 2.5 to 5; from -2 going down, it becomes -0.5, so the result is -3 to
		// -0.5.
		float range = 2.5f;
		bool directionAdd = Random.value < 0.5f ? true : false;
		if (directionAdd && newVec.y + range > platformHeightMax) {
			newVec.y = platformHeightMax - range;
		}
		if (!directionAdd && newVec.y - range < platformHeightMin) {
			newVec.y = platformHeightMin + range;
		}
		
		if (directionAdd) {
			newVec.y = newVec.y + Random.value * range;
		} else {
			newVec.y = newVec.y - Random.value * range;
		}
		return newVec;
	}
	
	/// <summary>
	/// Returns the platform's place in the ring, or -1 when it is not in the list.
	/// </summary>
	public int getDisplayIndex (platformController platform){
		int index = activePlatforms.IndexOf(platform);
		return index;
	}
	
	/// <summary>
	/// Works out a placement like recyclePlatform but does not rotate the ring, so it builds on
	/// whatever platform sits second from the back now. The returned y is absolute, and z is 0.
	/// </summary>
	public Vector3 getRecyclePos(){
		platformController prevPlat = activePlatforms[activePlatforms.Count - 2];
		Vector2 platOffset = GetRandomPosition(prevPlat.platformOrigin);
		
		float finalOffsetX = prevPlat.platformOrigin.x + prevPlat.platformWidth + platformSpacing + platOffset.x;
		Vector2 finalVec = new Vector2(finalOffsetX, platOffset.y);
		return new Vector3(finalVec.x, finalVec.y);
	}
	
	/// <summary>
	/// After the front platform moves to the back, the second-from-back entry is the platform that
	/// was last, so the new position follows it. With an origin x of 100, a width of 40, spacing 5
	/// and an offset of 3, that gives x 148. With randomY false, it keeps that platform's height.
	/// </summary>
	public Vector2 recyclePlatform(bool randomY){
		platformController newPlat = activePlatforms[0];
		activePlatforms.RemoveAt(0);
		activePlatforms.Insert(activePlatforms.Count, newPlat);
		
		platformController prevPlat = activePlatforms[activePlatforms.Count - 2];
		Vector2 platOffset = GetRandomPosition(prevPlat.platformOrigin);
		if (!randomY) {
			platOffset.y = prevPlat.platformOrigin.y;
		}
		
		float finalOffsetX = prevPlat.platformOrigin.x + prevPlat.platformWidth + platformSpacing + platOffset.x;
		Vector2 finalVec = new Vector2(finalOffsetX, platOffset.y);
		
		return finalVec;
	}
	public Vector2 recyclePlatform(){ return recyclePlatform(true);
	}
	
	/// <summary>
	/// Rotates the front mesa to the back and returns the z position just past the previous mesa's
	/// width plus a random gap; the caller is left to move the mesa there.
	/// </summary>
	public float recycleMesaThirdBackground(){
		MesaThirdgroundPlaneController thirdMesa = activeThirdgroundMesa[0];
		activeThirdgroundMesa.RemoveAt(0);
		activeThirdgroundMesa.Insert(activeThirdgroundMesa.Count, thirdMesa);
		
		MesaThirdgroundPlaneController prevThirdMesa = activeThirdgroundMesa[activeThirdgroundMesa.Count - 2];
		float randXSpace = Random.Range(0, mesaThirdGroundMaxSpacing);
		
		float finalZPos = prevThirdMesa.transform.position.z + prevThirdMesa.width + randXSpace;
		return finalZPos;
	}
	
	/// <summary>
	/// Puts item, power-up and madness modifiers and bandit progress back to defaults; the round
	/// counters and madnessLevel are left to the callers.
	/// </summary>
	private void resetControlProperties() {
		// reset persistant active skills
		hatController.hatStrengthenMultiplier = 1f;

		banditLootMenuController.cardRetryCount = 0; // -> used by bandit rarity menu
		
		banditStage = 0; // -> caught bandit for level
		banditPreviousCatchDistance = 0; // -> caught bandit for level
		roundStartMessage = "RUN EVDANOR RUN!\n- TAP TO JUMP -"; // -> First time at the start of the level
		playerKillsRocks = false;
		playerKillsBoulders = false;
		disablePlatformCoins = false;

		//set up non persistant variables -> global to the round
		goldChestCollectionMult = 1;
		goldCollectionAmountMult = 1;
		isMadnessModeEnabled = true;
		playerJumpHieghtMultiplier = 1f;
		disableVulturesAbility = false;
		forceCoyoteToSleep = false;
		playerNotTrippedByRocks = false;
		forceConsistantPlatformWidths = false;
		goldForKillingAnimals = 0;
		goldForKillingCactus = 0;
		goldForKillingBoulder = 0;
		
		//>> BUY POWER UPS
		madnessIncreaseRateMultiplier = 1f;
		madnessReduceRateMultiplier = 1f;
		madnessPotionItemMult = 1f;
		madnessBrainItemMult = 1f;
		madnessSurvivedXPMult = 1f;
		//<< BUY POWER UPS
		
		//#MADNESS
		inMadnessMode = false; // -> Round is over
		deathResponse = roundController.deathResponseType.normal; // -> Round is over
		deathResponseSecondary = roundController.deathResponseType.normal;
		inMadnessModeCooldown = false; // -> Round over
	}
		
	/// <summary>
	/// Stops the bandit intro audio and resets state. Outside the tutorial it saves player and
	/// achievement data and, unless a reset is in progress, asks for an interstitial ad, opening
	/// the lose menu only when that request returns false.
	/// </summary>
	private void OnEndRoundController() {
		if (activeBanditAudioIntrInst != null) {
			activeBanditAudioIntrInst.Stop();
		}
		
		resetControlProperties();
		shownFirstMadnessModePrompt = false;
		
		madnessLevel = 0;
		
		if (!isTutorial) {
			gameCtrl.saveGeneralPlayerData();
			gameCtrl.saveEndRoundAchievementData ();

			if(!ResettingRound) {
				//Show an ad when you get to the end of the game
				if(!MyGoogleMobileAdsDemoScript.instance.ShowInterstitial(MyGoogleMobileAdsDemoScript.triggerLocation.endRound)) {
					if (gameCtrl != null) {
						gameCtrl.changeActiveMenu(gameController.menuTypes.loseMenu);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets modifiers and counters before tearing down the runner, so the setup that follows
	/// rebuilds from defaults; the velocity is zeroed only on a non-kinematic body.
	/// </summary>
	private void OnRestartRoundController() { 
		resetControlProperties();
		resetRoundRecordedValues();
		
		ResettingRound = false;
		if (!character.rigidbody.isKinematic) {
			character.rigidbody.velocity = Vector3.zero;
		}
		
		character.destroyObject();
		
		Destroy(character.gameObject);
		isTutorial = gameController.isTutorialEnabled;
		if (isTutorial) {
			peformTutorialSetup();
		} else {
			performSetup();
		}
	}
	
	public void ShowResumeTxtSequence(string smallTxt, string endTxt) {
		ShowResumeTxtSequence(smallTxt, endTxt, 2.0f, 1.0f, 0.25f);
	}
	
	/// <summary>
	/// Builds a countdown of ten entries formatted with "n1" in the current culture, from "1.0" at
	/// i = 0 down to "0.1" at i = 9, then adds endTxt for eleven entries in all. When the sequence
	/// finishes, its completion task unpauses the game.
	/// </summary>
	public void ShowResumeTxtSequence(string smallTxt, string endTxt, float largeTxtScale, float smallTxtScale, float startDelay) {
		List<string> tmpTextList = new List<string>(10);
		for (int i=0; i<10;i++) {
			float num = 1.0f - (float)i / 10.0f;
			tmpTextList.Add(num.ToString("n1"));
		}
		tmpTextList.Add (endTxt);
		
		AlertSequence alertSequence = displayInGameTextSequence(tmpTextList);
		alertSequence.SetSpacingDelay (0.1f);
		alertSequence.setYPos(0.5f);
		alertSequence.setDelay(0.25f);
		alertSequence.modifyScale(largeTxtScale);
		alertSequence.modifySmallTxtScale(smallTxtScale);
		alertSequence.setSmallText(smallTxt);
		alertSequence.setColors(Alert.TextFormatTypes.standard);
		alertSequence.setCompletionTask(Alert.completionTasks.unPauseGame);
	}
	
	/// <summary>
	/// Spawns a text sequence at (0, 0, 10), gives it the event list and the event manager, and
	/// returns it so the caller can adjust placement, scale and colours.
	/// </summary>
	public AlertSequence displayInGameTextSequence (List<string> text) {
		GameObject newTxtInst = (GameObject)Instantiate(inGameTxtSequenceRef, new Vector3(0, 0, 10), Quaternion.identity);//Object is a fire and forget...gameobj returned so you customise values -> placement etc.
		
		AlertSequence alertRef = newTxtInst.GetComponent<AlertSequence>();
		alertRef.SetTextSequence(text);
		alertRef.setEventManagerRef(eventManagerRef);
		return alertRef;
	}
	
	/// <summary>
	/// Unlike the sequence version, this one sets the event manager before init, so the alert has
	/// it when init runs.
	/// </summary>
	public Alert displayInGameText (string txt) {
		GameObject newTxtInst = (GameObject)Instantiate(inGameTxtRef, new Vector3(0, 0, 10), Quaternion.identity);//Object is a fire and forget...gameobj returned so you customise values -> placement etc.
		
		Alert alertRef = newTxtInst.GetComponent<Alert>();
		alertRef.setEventManagerRef(eventManagerRef);
		alertRef.init(txt);
		return alertRef;
	}
	
	public Alert displayInGameSimpleText (string txt) {
		GameObject newTxtInst = (GameObject)Instantiate(inGameTxtSimpleRef, new Vector3(0, 0, 10), Quaternion.identity);//Object is a fire and forget...gameobj returned so you customise values -> placement etc.
		
		Alert alertRef = newTxtInst.GetComponent<Alert>();
		alertRef.setEventManagerRef(eventManagerRef);
		alertRef.init(txt);
		return alertRef;
	}
	
	/// <summary>
	/// Takes a floater from the pool, parks it at (0, 0, 10) with zero scale, and then lets Setup
	/// place it at pos with the message and format.
	/// </summary>
	public numberFloaterController CreateFloaterText(Vector3 pos, string msg, numberFloaterController.TextFormats format) {
		numberFloaterController NE = objectRecycleManager.GetNumberTxt();
		NE.transform.position = new Vector3(0, 0, 10);
		NE.transform.localScale = Vector3.zero;
		NE.Setup (pos, msg, format);
		return NE;
	}

	/// <summary>
	/// Creates a child object with a non-looping source, linear rolloff from 0 to 50 and full
	/// volume, and leaves it stopped; callers such as SetupBanditPosse start playback themselves.
	/// </summary>
	public AudioSource playAudioClip(AudioClip clip, string name) {
		GameObject sample = new GameObject("audio_"+name);
		sample.transform.parent = this.transform;
		AudioSource audInst = sample.AddComponent<AudioSource>();
		audInst.minDistance = 0;
		audInst.maxDistance = 50;
		audInst.rolloffMode = AudioRolloffMode.Linear;
		audInst.clip = clip;
		audInst.volume = 1;
		audInst.playOnAwake = false;
		audInst.loop = false;
		audInst.Stop();
		
		return audInst;
	}

	/// <summary>
	/// Both deathResponse fields are reset to normal at round end.
	/// </summary>
	public enum deathResponseType {
		normal, lifeContinue
	}
}
