/*
 * Runs the tutorial as an ordered list of stageObject records, each holding a distance, display
 * settings and a behaviour kind. Start builds the list, creates the message prompt and the skill
 * and gear panels already dismissed, then reStartTutorialSequence enters stage 0 once the frame
 * has ended. Each Update dispatches on the active stage's behaviour; its handler walks
 * activeStageSubStage through numbered steps, doing one-time setup at 1 and then polling distance,
 * madness mode, skill uses or a timer before calling changeStage for the next list index. Round
 * events record deaths and skill uses, and they rewind the current stage on restart.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tutorial stage manager.
/// This class controls all the discrete actions of tutorial mode
/// prompts, locking stage timer, locking user input. All tutorial
/// events are controlled by this manager.
/// </summary>
public class tutorialStageManager : MonoBehaviour
{

	/// <summary>
	/// Set in Start, so a script that reads it before this object's Start has run gets null or an
	/// earlier manager; tutorialSkillSelector calls back through it.
	/// </summary>
	public static tutorialStageManager instance;

	public enum tutorialImageList { none, A_introImage, 
		B_jumpImage, C_miniMapImage, D_cactusImage, E_rocksImage, 
		F_madnessImage, G_madnessModeImage, H_skillUseImage };

	public enum messageBehaviours { introMessage, standardMessage, 
		showMiniMapMessage, madnessMessage, exitMadnessMessage, skillMessage, 
		gearSkillUnlockMessage, exitTutorialMessage };


	public tutorialPromptController tutorialPromptPrefab;
	public UIPanel tutorialSkillSelectPrefab;
	public UIPanel tutorialGearInfoPromptPrefab;
	/// <summary>
	/// Gold granted in the gear stage, only while the tutorial merchant has not been completed.
	/// </summary>
	public static int tutorialGoldReward = 500;

	/// <summary>
	/// One tutorial step. index is written by changeStage, not in Start; the other fields are set
	/// once when Start builds the list.
	/// </summary>
	public class stageObject
	{
		public int index;
		/// <summary>
		/// Read mainly while the previous stage is active: the distance-polling handlers compare
		/// runnerController.distanceTravelled with the next stage's distance to decide when to
		/// enter it. For example, on the jump stage the move to the minimap stage happens at 38.
		/// </summary>
		public int distance;
		public string message = string.Empty;
		public float fadeDelay = 30.0f;
		public float fadeDuration = 0.25f;
		public tutorialImageList image;
		public float characterSpeedFactorReset;
		public messageBehaviours behaviour;
		public float displayAngle;
		public bool pauseForMessage;
		public float tapContMsgOffset = 0;
	}

	/// <summary>
	/// List position is the stage index used by changeStage, getFutureStage and
	/// OnRestartRoundStage, so the insertion order in Start sets the sequence, not the distance
	/// values.
	/// </summary>
	private List<stageObject> stageObjectsArray = new List<stageObject>(10);
	public stageObject activeStage = null;
	private tutorialPromptController activeMessageInstance;
	private UIPanel activeTutorialSelectPrompt;
	private UIPanel activeTutorialGearPrompt;
	/// <summary>
	/// Step within the active stage. changeStage and resetToCurrentStage set it to 1 so the
	/// handler's one-time setup runs on the next Update; handlers then move it upward, and
	/// setActiveSubStage lets other objects push it from outside.
	/// </summary>
	private int activeStageSubStage = 0;

	/// <summary>
	/// Seconds accumulated in the skill stage's final step before it moves on.
	/// </summary>
	private float stageEndDelayCounter = 0;
	/// <summary>
	/// Skill uses since the skill stage's setup step; incremented by the OnSkillUsed event for any
	/// skill type.
	/// </summary>
	private int skillUseCounter = 0;

	/// <summary>
	/// Set on player death and cleared only by resetToCurrentStage; while it is set, the
	/// exit-madness stage cannot advance.
	/// </summary>
	private bool playerIsDead = false;
	private tutorialSkillSelector skillSelectorPanelRef;
	private tutorialGearInfoPrompts gearInfoPanelRef;
	/// <summary>
	/// Fetched lazily in the skill stage's setup step; its state turns the skill hint on and off.
	/// </summary>
	public skillBaseClass activeTNTSKillInst;

	private void Start ()
	{
		instance = this;
		runnerController.activeHatItem = itemStashClass.itemStashType.none;
		SetupEventSubscriptions();
		activeMessageInstance = Instantiate(tutorialPromptPrefab, new Vector3(0,0,5), Quaternion.identity) as tutorialPromptController;
		// The prompt and both panels are created once here and reused by every stage; they start
		// hidden or dismissed until a stage shows them.
		activeMessageInstance.hideMessage();

		activeTutorialSelectPrompt = Instantiate(tutorialSkillSelectPrefab) as UIPanel;
		activeTutorialSelectPrompt.Dismiss();
		// The prefab must have a direct child named scriptController that carries the component;
		// otherwise FindChild returns null and the GetComponent call throws.
		skillSelectorPanelRef = activeTutorialSelectPrompt.transform.FindChild("scriptController").GetComponent<tutorialSkillSelector>();

		activeTutorialGearPrompt = Instantiate(tutorialGearInfoPromptPrefab) as UIPanel;
		activeTutorialGearPrompt.Dismiss();
		gearInfoPanelRef = activeTutorialGearPrompt.transform.FindChild("scriptController").GetComponent<tutorialGearInfoPrompts>();

		//intro
		stageObject _stageObject = new stageObject();
		_stageObject.distance = 0;
		_stageObject.message = "This is Evdanor".ToUpper();
		_stageObject.image = tutorialImageList.A_introImage;
		_stageObject.behaviour = messageBehaviours.introMessage;
		stageObjectsArray.Add(_stageObject);


		// jump
		stageObject _stageObjectA = new stageObject();
		_stageObjectA.distance = 10;

		_stageObjectA.image = tutorialImageList.B_jumpImage;
		_stageObjectA.behaviour = messageBehaviours.standardMessage;
		_stageObjectA.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectA);

		// illustrate minimap
		stageObject _stageObjectB = new stageObject();
		_stageObjectB.distance = 38;
		_stageObjectB.image = tutorialImageList.C_miniMapImage;
		_stageObjectB.behaviour = messageBehaviours.showMiniMapMessage;
		_stageObjectB.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectB);

		// cactus hint
		stageObject _stageObjectC = new stageObject();
		_stageObjectC.distance = 63;
		_stageObjectC.image = tutorialImageList.D_cactusImage;
		_stageObjectC.behaviour = messageBehaviours.showMiniMapMessage;
		_stageObjectC.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectC);

		// rocks
		stageObject _stageObjectD = new stageObject();
		_stageObjectD.distance = 108;
		_stageObjectD.image = tutorialImageList.E_rocksImage;
		_stageObjectD.behaviour = messageBehaviours.showMiniMapMessage;
		_stageObjectD.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectD);

		// madness
		stageObject _stageObjectE = new stageObject();
		_stageObjectE.distance = 131;
		_stageObjectE.image = tutorialImageList.F_madnessImage;
		_stageObjectE.behaviour = messageBehaviours.madnessMessage;
		_stageObjectE.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectE);

		// exit madness
		stageObject _stageObjectF = new stageObject();
		_stageObjectF.distance = 179;
		_stageObjectF.image = tutorialImageList.G_madnessModeImage;
		_stageObjectF.behaviour = messageBehaviours.exitMadnessMessage;
		_stageObjectF.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectF);

		// skill use
		stageObject _stageObjectG = new stageObject();
		_stageObjectG.distance = 209;
		_stageObjectG.image = tutorialImageList.H_skillUseImage;
		_stageObjectG.behaviour = messageBehaviours.skillMessage;
		// Unlike its neighbours this stage does not set pauseForMessage; its setup step pauses the
		// round itself and shows its message only after the skill is chosen.
		stageObjectsArray.Add(_stageObjectG);

		//gear prompt
		stageObject _stageObjectI = new stageObject();
		// Entered after the skill stage although its distance is lower, because the skill stage
		// advances on a timer rather than by distance; the gear stage itself moves on through its
		// sub-step 3.
		_stageObjectI.distance = 20;
		_stageObjectI.image = tutorialImageList.G_madnessModeImage;
		_stageObjectI.behaviour = messageBehaviours.gearSkillUnlockMessage;
		_stageObjectI.pauseForMessage = true;
		stageObjectsArray.Add(_stageObjectI);


		//stage end
		stageObject _stageObjectH = new stageObject();
		_stageObjectH.distance = 410;
		_stageObjectH.fadeDelay = 2f;
		_stageObjectH.message = "This is stage END".ToUpper();
		_stageObjectH.behaviour = messageBehaviours.exitTutorialMessage;
		stageObjectsArray.Add(_stageObjectH);

		reStartTutorialSequence();
	}

	/// <summary>
	/// Resets the sub-step and turns off the distance display, minimap and madness before entering
	/// stage 0; OnRestartRoundStage also calls this when no stage is active.
	/// </summary>
	private void reStartTutorialSequence()
	{
		activeStageSubStage = 0;
		
		gameHUDController.showDistanceDisplay = false;
		miniMapController.isMiniMapEnable = false;
		roundController.isMadnessModeEnabled = false;
		gameHUDController.instance.updateMadnessBar();
		// The coroutine is started by name, so the string must match the method name; stage 0 is
		// entered only after the current frame has finished.
		StartCoroutine("beginDelay");
	}

	private IEnumerator beginDelay()
	{
		yield return new WaitForEndOfFrame();
		changeStage(0);
	}

	/// <summary>
	/// Re-runs the active stage's setup step on the next Update without changing stage, and clears
	/// the death flag that holds the exit-madness stage.
	/// </summary>
	public void resetToCurrentStage()
	{
		activeStageSubStage = 1;
		playerIsDead = false;
	}

	private void changeStage(int index)
	{
		// Outside tutorial mode, stage changes are ignored and activeStage keeps its old value.
		if (!roundController.isTutorial)
		{
			return;
		}

		activeMessageInstance.resetPrompt();

		if (activeStage != null)
		{

		}
		// update stage values
		activeStage = stageObjectsArray[index];
		// Storing the index on the stage is what lets handlers and getFutureStage find its
		// neighbours; an index outside 0 to 9 would already have thrown on the list lookup above.
		activeStage.index = index;
		
		// Sub-step 1 makes the new stage's handler run its setup on the next Update.
		activeStageSubStage = 1;

	}

	/// <summary>
	/// Both getters return 0 when no stage is active, as before stage 0 is entered or after
	/// endTutorialMode.
	/// </summary>
	public float getCurrentStageDistance()
	{
		if (activeStage != null)
		{
			return activeStage.distance;
		}
		return 0.0f;
	}

	public float getCurrentStageSpeedReset()
	{
		if (activeStage != null)
		{
			return activeStage.characterSpeedFactorReset;
		}
		return 0.0f;
	}

	private void SetupEventSubscriptions()
	{
		EventManager.OnEndRound += new EventManager.RoundHandler(OnEndRoundStage);
		EventManager.OnRestartRound += new EventManager.RoundHandler(OnRestartRoundStage);
		EventManager.OnPlayerDie += new EventManager.RoundHandler(OnPlayerDieStageManager);
		EventManager.OnSkillUsed += new EventManager.skillTypeHandler(OnSkillUsedStageManager);
	}

	//-------- helpers ----------

	private stageObject getFutureStage()
	{
		// With no active stage the lookup starts from 0, so it returns the second entry, not the
		// first.
		int stageIndex = 0;
		if (activeStage != null)
		{
			stageIndex = activeStage.index;
		}

		// Returns null past the end: with the ten stages built in Start, index 9 gives 10 > 9.
		// Every stage that Start gives a distance-polling handler has a successor, and those
		// handlers read the result without a null check.
		if (((stageIndex + 1) > stageObjectsArray.Count - 1))
		{
			return null;
		}

		return stageObjectsArray[stageIndex + 1];

	}

	//-------- helpers ----------

	private void Update ()
	{
		// Nothing runs before stage 0 is entered or after endTutorialMode clears the stage.
		if (activeStage == null)
		{
			return;
		}

		// Only the active stage's handler runs each frame. Inside each handler the sub-step checks
		// are separate ifs, so a step that raises the number falls straight into the next step in
		// the same frame.
		switch (activeStage.behaviour)
		{
			case messageBehaviours.exitMadnessMessage:
				ExitMadnessMessageBehaviour();
				break;
			case messageBehaviours.exitTutorialMessage:
				ExitTutorialBehaviour();
				break;
			case messageBehaviours.gearSkillUnlockMessage:
				GearSkillUnlockBehaviour();
				break;
			case messageBehaviours.madnessMessage:
				MadnessMessageBehaviour();
				break;
			case messageBehaviours.showMiniMapMessage:
				ShowMiniMapMessageBehaviour();
				break;
			case messageBehaviours.skillMessage:
				SkillMessageBehaviour();
				break;
			case messageBehaviours.standardMessage:
				StandardMessageBehaviour();
				break;
			case messageBehaviours.introMessage:
				IntroMessageBehaviour();
				break;
		}

	}

	/// <summary>
	/// Plays the intro animation once, then waits for the next stage's distance (10 for the jump
	/// stage) before entering it.
	/// </summary>
	void IntroMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			activeMessageInstance.animateIntroStagePrompts();
			activeStageSubStage = 2;
		}
		if (activeStageSubStage == 2)
		{
			stageObject _stageObject = getFutureStage();
			if (runnerController.distanceTravelled >= _stageObject.distance)
			{
				changeStage(activeStage.index + 1);
				activeMessageInstance.showThumbHint(true);
			}
		}

	}

	/// <summary>
	/// Shows the stage's message and image once with its angle, bounce and offset settings, then
	/// advances when the next stage's distance is reached.
	/// </summary>
	void StandardMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			activeMessageInstance.showThumbHint(false);
			activeMessageInstance.showMessage(activeStage.message, activeStage.image);
			activeMessageInstance.setRotation(activeStage.displayAngle);
			activeMessageInstance.setBounceInScale(activeStage.pauseForMessage);
			activeMessageInstance.setTapContinueOffset(activeStage.tapContMsgOffset);
			activeStageSubStage = 2;
		}
		if (activeStageSubStage == 2)
		{
			stageObject _stageObject = getFutureStage();
			if (runnerController.distanceTravelled >= _stageObject.distance)
			{
				changeStage(activeStage.index + 1);
			}
		}

	}

	/// <summary>
	/// Turns on the minimap and madness, raises the madness level to 0.6 and shows the message; it
	/// advances when madness mode starts, not on distance.
	/// </summary>
	void MadnessMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			activeMessageInstance.hideThumbHint();
			miniMapController.isMiniMapEnable = true;
			roundController.isMadnessModeEnabled = true;
			gameHUDController.instance.updateMadnessBar();
			roundController.instance.modifyMadnessLevel(0.6f, false);
			activeMessageInstance.showMessage(activeStage.message, activeStage.image);
			activeMessageInstance.setBounceInMadnessMessageScale();
			activeMessageInstance.setTapContinueOffset(activeStage.tapContMsgOffset);
			activeStageSubStage = 2;
			roundController.shownFirstMadnessModePrompt = true;
		}

		if (activeStageSubStage == 2)
		{
			if (roundController.inMadnessMode)
			{
				changeStage(activeStage.index + 1);
			}
		}

	}

	/// <summary>
	/// Raises madness to 1 and shows the message, then waits for madness mode to end while the
	/// player is alive and not dying before moving on.
	/// </summary>
	void ExitMadnessMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			miniMapController.isMiniMapEnable = true;
			activeMessageInstance.hideThumbHint();
			roundController.isMadnessModeEnabled = true;
			gameHUDController.instance.updateMadnessBar();

			if (!roundController.inMadnessMode)
			{
				roundController.shownFirstMadnessModePrompt = true;
			}

			roundController.instance.modifyMadnessLevel(1f, false);
			activeMessageInstance.showMessage(activeStage.message, activeStage.image);
			activeMessageInstance.setRotation(activeStage.displayAngle);
			activeMessageInstance.setBounceInScale(activeStage.pauseForMessage);
			activeMessageInstance.setTapContinueOffset(activeStage.tapContMsgOffset);
			activeStageSubStage = 2;
		}
		if (activeStageSubStage == 2)
		{
			// playerIsDead stays set until resetToCurrentStage, so a death here holds the stage
			// even after madness ends.
			if (!playerIsDead && !roundController.inMadnessMode && roundController.instance.GetCharacter().currentBehaviour != runnerController.behaviourTypes.dying)
			{
				changeStage(activeStage.index + 1);
			}
		}
	}

	/// <summary>
	/// Same steps as StandardMessageBehaviour, plus enabling the minimap; the minimap, cactus and
	/// rocks stages all use it.
	/// </summary>
	void ShowMiniMapMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			miniMapController.isMiniMapEnable = true;
			activeMessageInstance.showThumbHint(false);
			activeMessageInstance.showMessage(activeStage.message, activeStage.image);
			activeMessageInstance.setRotation(activeStage.displayAngle);
			activeMessageInstance.setBounceInScale(activeStage.pauseForMessage);
			activeMessageInstance.setTapContinueOffset(activeStage.tapContMsgOffset);
			activeStageSubStage = 2;
		}
		if (activeStageSubStage == 2)
		{
			stageObject _stageObject = getFutureStage();

			if (runnerController.distanceTravelled >= _stageObject.distance)
			{
				changeStage(activeStage.index + 1);
			}
		}
	}

	/// <summary>
	/// Lets tutorialSkillSelector, and the gear stage through instance, jump the active stage to a
	/// given step; the value is not range-checked.
	/// </summary>
	public void setActiveSubStage(int val)
	{
		activeStageSubStage = val;
	}

	/// <summary>
	/// Skill stage steps: 1 sets up, pauses the round and opens the skill selector; 2 waits until
	/// the selector sets 3; 3 shows the message and hit area; 4 waits for two skill uses; 5 waits
	/// two seconds of non-dying time, then advances.
	/// </summary>
	void SkillMessageBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			if (activeTNTSKillInst == null)
			{
				activeTNTSKillInst = skillController.instance.GetActiveSkillInstance(skillBaseClass.skillTypes.tnt);
			}
			miniMapController.isMiniMapEnable = true;
			activeMessageInstance.hideThumbHint();

			roundController.isMadnessModeEnabled = true;
			gameHUDController.instance.updateMadnessBar();

			// Raises the madness tier to at least 1 and leaves a higher tier unchanged.
			if (skillController.activeMadnessTier < 1)
			{
				skillController.activeMadnessTier = 1;
			}

			activeTutorialSelectPrompt.BringIn();
			skillSelectorPanelRef.showPrompt(true);
			activeStageSubStage = 2;
			// Uses are counted from this setup step, so skill uses earlier in the round do not
			// count.
			skillUseCounter = 0;

			cameraController.forceMusicPlayOnPause = true;
			EventManager.instance.DispatchOnPauseRound();

		}

		if (activeStageSubStage == 2)
		{
		}


		if (activeStageSubStage == 3)
		{
			activeMessageInstance.showMessage(activeStage.message, activeStage.image);
			activeMessageInstance.setRotation(activeStage.displayAngle);
			activeMessageInstance.setBounceInScale(true, 0);
			activeMessageInstance.setSKillStageAlpha(1f);
			activeMessageInstance.showSkillActivateHitArea();
			activeMessageInstance.setTapContinueOffset(activeStage.tapContMsgOffset);
			activeStageSubStage = 4;
		}

		if (activeStageSubStage == 4)
		{
			// Two uses end the step: after the first use the alternate message shows, and after
			// the second the hint fades and the end timer starts at 0.
			if (skillUseCounter >= 2)
			{
				activeMessageInstance.setSKillStageAlpha(0f);
				stageEndDelayCounter = 0.0f;
				activeStageSubStage = 5;
			}
			else
			{
				if (skillUseCounter > 0)
				{
					activeMessageInstance.showSKillAltMessge(true);
				}
				else
				{
					activeMessageInstance.showSKillAltMessge(false);
				}

				// The hint alpha follows the TNT skill state: full while the skill is active,
				// hidden otherwise.
				if (activeTNTSKillInst != null)
				{
					if (activeTNTSKillInst.currentState == skillBaseClass.skillState.active)
					{
						activeMessageInstance.setSKillStageAlpha(1f);
					}
					else
					{
						activeMessageInstance.setSKillStageAlpha(0f);
					}
				}

			}

		}

		if (activeStageSubStage == 5)
		{
			// The timer only runs while the character is not dying. The check comes before the
			// increment, so the stage changes on the first frame after more than 2 seconds have
			// been added.
			if (roundController.instance.GetCharacter().currentBehaviour != runnerController.behaviourTypes.dying)
			{
				if (stageEndDelayCounter > 2.0f)
				{
					changeStage(activeStage.index + 1);
				}
				else
				{
					stageEndDelayCounter += Time.deltaTime;
				}
			}
		}

	}

	/// <summary>
	/// Runs once. It marks three items as owned when they are not yet purchased and pauses the
	/// round. If the tutorial merchant is not completed, it grants gold, opens the stash menu,
	/// starts the gear prompts and leaves the step at 2 until setActiveSubStage(3) is called;
	/// otherwise it sets 3 at once.
	/// </summary>
	void GearSkillUnlockBehaviour()
	{
		if (activeStageSubStage == 1)
		{
			activeStageSubStage = 2;
			itemUnlocksManager.instance.resetQueItems();

			itemStashClass.itemStashType tempType = itemStashClass.itemStashType.itemAG;
			// The save key is the enum member's name.
			string key = System.Enum.GetName(typeof(itemStashClass.itemStashType), tempType);
			// Each grant is skipped when its item key is already recorded as purchased.
			if (!gameController.retreiveItemHasBeenPurchased(key))
			{
				gameController.saveItemData(key, 1);
			}

			tempType = itemStashClass.itemStashType.itemAH;
			key = System.Enum.GetName(typeof(itemStashClass.itemStashType), tempType);
			if (!gameController.retreiveItemHasBeenPurchased(key))
			{
				gameController.saveItemData(key, 1);
			}

			tempType = itemStashClass.itemStashType.itemAI;
			key = System.Enum.GetName(typeof(itemStashClass.itemStashType), tempType);
			if (!gameController.retreiveItemHasBeenPurchased(key))
			{
				gameController.saveItemData(key, 1);
			}

			key = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillBaseClass.skillTypes.speedBoost);
			if (!gameController.retreiveSkillIsUnlocked(key))
			{
			}

			if (!gameController.retreiveSkillIsUnlocked(key))
			{
			}

			EventManager.instance.DispatchOnPauseRound();

			itemQuePromptCycle.interuptForTutorialMode = true;

			if (!gameController.instance.hasTutorialMerchantCompleted())
			{
				gameController.showFirstTimeTutorialShop = true;
				gameController.instance.modifyPlayerGold(tutorialGoldReward);
			}

			if (!gameController.instance.hasTutorialMerchantCompleted())
			{
				gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
				showGearPromptMessages();
			}
			else
			{
				// Setting 3 here lets the check below move to the end stage within this same call.
				instance.setActiveSubStage(3);
			}
		}


		if (activeStageSubStage == 3)
		{
			changeStage(activeStage.index + 1);
		}
	}

	/// <summary>
	/// Public so the gear prompts can be brought in from outside; startCycleItems runs after
	/// BringIn.
	/// </summary>
	public void showGearPromptMessages()
	{
		activeTutorialGearPrompt.BringIn();
		gearInfoPanelRef.startCycleItems();
	}

	//after message behaviour

	void ExitTutorialBehaviour()
	{
		// Sets up the end prompts once; no step here leaves the stage, which stays active until
		// endTutorialMode is called.
		if (activeStageSubStage == 1)
		{
			activeMessageInstance.animateEndStagePrompts();
			activeStageSubStage = 2;

			miniMapController.isMiniMapEnable = true;
			roundController.isMadnessModeEnabled = true;
			gameHUDController.instance.updateMadnessBar();
			activeMessageInstance.hideThumbHint();
		}
	}

	/// <summary>
	/// Leaves tutorial mode. It clears activeStage so Update stops dispatching, clears the tutorial
	/// flags and grants XP. When a HUD exists it applies the equipped hat, charm and parchment,
	/// then it saves tutorial completion and raises the end-tutorial event.
	/// </summary>
	public void endTutorialMode()
	{
		gameHUDController.showDistanceDisplay = true;

		runnerController.distanceTravelledOffset = runnerController.distanceTravelled;

		activeStage = null;
		roundController.isTutorial = false;
		gameController.isTutorialEnabled = false;
		itemQuePromptCycle.tutorialModeShowStash = false;

		playerXPController.instance.modifyPlayerXP(1.0f);

		if (gameHUDController.instance != null)
		{
			gameController.instance.SaveActiveCharmHatItem();
			runnerController.instance.SetupHat();
			runnerController.instance.SetupActiveCharm();
			runnerController.instance.SetupActiveParchment();
			gameHUDController.instance.showItemEffectIcon(itemStashClass.itemGroup.hat);
			gameHUDController.instance.showItemEffectIcon(itemStashClass.itemGroup.charm);
			gameHUDController.instance.showItemEffectIcon(itemStashClass.itemGroup.parchment);
			gameHUDController.instance.animateItemActivationText();
		}

		activeMessageInstance.hideThumbHint();
		gameController.instance.saveTutorialMode(false);
		gameController.instance.saveTutorialModeCompeleteResponseVars();
		EventManager.instance.DispatchOnEndTutorialModeMode();
	}

	//-------- events ----------

	private void OnPlayerDieStageManager()
	{
		playerIsDead = true;
	}

	private void OnEndRoundStage()
	{
		activeMessageInstance.hideThumbHint();
		activeMessageInstance.resetPrompt();
	}

	private void OnRestartRoundStage()
	{
		// Acts only while both tutorial flags are set; once endTutorialMode clears them, restarts
		// are ignored.
		if (roundController.isTutorial && gameController.isTutorialEnabled)
		{
			gameHUDController.showDistanceDisplay = false;
			miniMapController.isMiniMapEnable = false;
			roundController.isMadnessModeEnabled = false;
			gameHUDController.instance.updateMadnessBar();

			if (activeStage == null)
			{
				reStartTutorialSequence();
			}
			else
			{
				// revert to before
				if (activeStage.index == (stageObjectsArray.Count - 1))
				{
					// On the last stage, the end stage at index 9, a restart goes back to index 8,
					// the gear stage, whose item grants skip items already purchased.
					changeStage(activeStage.index - 1);
				}
				else
				{
					// Any other stage is re-entered from its setup step.
					changeStage(activeStage.index);
				}
			}

		}		

	}

	private void OnSkillUsedStageManager(skillBaseClass.skillTypes type)
	{
		// Counts uses of every skill type; the type argument is not checked.
		skillUseCounter++;
	}

	//-------- events ----------

}
