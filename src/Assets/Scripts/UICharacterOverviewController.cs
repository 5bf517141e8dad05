using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Character overview: animates the XP bar from the previous to the current level fraction, draws
/// dash markers, and shows the perk badge and quest summaries.
/// </summary>
public class UICharacterOverviewController : MonoBehaviour {
	public SpriteText currentLevelTxtRef;
	public SpriteText xpToNextTxtRef;
	public SpriteText questLabelTxtRef;
	public UIProgressBar xpMeterBar;
	public UIButton xbBarStrokeRef;
	public GameObject MoreInfoHintRef;
	public UIButton PerkPointsAvailableRef;

	public GameObject xpBarStepPrefab;
	private List<GameObject> xpBarStepObjects = new List<GameObject>(10);

	private float startXPpct;
	private float endXPpct;
	private float prevFrameTime;
	private float targetXPdelta;
	private bool performXpUpdateEvent;
	
	private float playerCurrentXPReq;
	private float playerCurrentXPpct;
	public float playerCurrentLevelXPRequired;
	
	private float currentXpStepVal;

	public UIQuestOverviewHelper[] questItems = new UIQuestOverviewHelper[3];

	private float delayUpdate = 1f;

	// Use this for initialization
	void Start () {
	
	}

	void Enable() {

	}

	//launch menu with profiel data setup
	public void performSetup() {
		//get current xp values
		playerXPController.levelData currentLevelData = playerXPController.getPlayerCurrentLevel();
		float playerXpNext = playerXPController.instance.getXpRequiredForNextLevel(currentLevelData.level);
		playerXPController.levelData prevLevelData = playerXPController.getPlayerPreviousLevel();
		float prevXpNext = playerXPController.instance.getXpRequiredForNextLevel(prevLevelData.level); 
		
		// Each value is xpRemaining divided by that level's requirement. For example, 50 of 200
		// gives 0.25.
		startXPpct = prevLevelData.xpRemaining/prevXpNext;
		endXPpct = currentLevelData.xpRemaining/playerXpNext;

		//set level text
		currentLevelTxtRef.Text = "LEVEL "+playerXPController.getLevelToStringDisplay(currentLevelData.level);
		// This shows the previous level's figure at first; Update swaps in playerCurrentXPReq when
		// the fill finishes.
		xpToNextTxtRef.Text = (prevXpNext-prevLevelData.xpRemaining).ToString()+" XP TO NEXT LEVEL";
		//set dashes
		setupXpBarSteps(prevXpNext);

		//launch animation
		updateProgressBar(startXPpct); //start at current xp

		playerCurrentXPReq = playerXpNext-currentLevelData.xpRemaining;
		playerCurrentXPpct = endXPpct;
		playerCurrentLevelXPRequired = playerXpNext;
		//create animation update in Update() method below
		delayUpdate = 1f;

		//hide or show new xp spends message
		int points = playerXPController.instance.getPlayerPerksSpent();
		int available = currentLevelData.level-points;
		// Clamped so that spending more perks than levels shows no badge instead of a negative
		// count.
		available = (available < 0)? 0 : available;

		EZAnimator.instance.Stop(PerkPointsAvailableRef.gameObject);
		if (available > 0) {
			PerkPointsAvailableRef.gameObject.SetActive(true);
			// Undo this hide, for some reason ez gui is not showing more than once sometiems if it has been hidden
			PerkPointsAvailableRef.Hide(false);
			EZAnimation pulse = AnimateScale.Do(PerkPointsAvailableRef.gameObject, EZAnimation.ANIM_MODE.PingPong , Vector3.one*0.95f, Vector2.one*1.1f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
			// Advances the new pulse by 0.2 so it does not start from its minimum scale.
			pulse.Step(0.2f);
		} else {
			PerkPointsAvailableRef.Hide(true);
			PerkPointsAvailableRef.gameObject.SetActive(false);
		}

		//handle quests information
		if (currentLevelData.level >= questManager.minLevelToEnableQuests) {
			questLabelTxtRef.Text = "Current Quests:";
			questLabelTxtRef.transform.localPosition = new Vector3(questLabelTxtRef.transform.localPosition.x, -52.3f, questLabelTxtRef.transform.localPosition.z);
			updateQuestElements();
			questLabelTxtRef.SetCharacterSize(7f);
		} else {
			//disable quest items until level is reached
			for (int i=0; i<questItems.Length; i++) {
				questItems[i].gameObject.SetActive(false);
			}
			questLabelTxtRef.Text = "Quests will unlock at Level One";
			MoreInfoHintRef.SetActive(false);
			questLabelTxtRef.SetCharacterSize(9f);
			questLabelTxtRef.transform.localPosition = new Vector3(questLabelTxtRef.transform.localPosition.x, -62f, questLabelTxtRef.transform.localPosition.z);
		}
		//activate quest updates

		checkToAnimateXpBar();
	}

	public void checkToAnimateXpBar() {
		// Animates only when the bar grows. Zeroing endXPpct means a second call cannot restart
		// the fill.
		if (startXPpct < endXPpct) {
			performXpUpdateEvent = true;
			prevFrameTime = Time.realtimeSinceStartup;
			targetXPdelta = endXPpct;
			endXPpct = 0f;
		}
	}

	//updates the character explorer quest item details based on objects in questmanager
	private void updateQuestElements() {
		// Once any quest exists, every slot is filled by index, so the quest manager must hold
		// data for all questItems slots. Each description needs at least three entries, and entry
		// 2 must parse as a float.
		if (questManager.instance.getQuestCount() > 0) {
			for (int i=0; i<questItems.Length; i++) {
				if (!questItems[i].gameObject.activeSelf) {
					//reactivate object ready for update
					questItems[i].gameObject.SetActive(true);
				}
				//update goal description and icon
				questObject quest = questManager.instance.getQuestDataByIndex(i);
				string[] questDesc = questManager.instance.getQuestDescriptionData(i);
				questItems[i].updateTextElements(questDesc[0]); //goal amount
				
				UIButton icon = quest.getQuestCategoryIcon();
				questItems[i].setIcon(icon); 

				//update meter
				float pctComplete = float.Parse(questDesc[2]);
				questItems[i].updateMeterElement(pctComplete);

				questItems[i].questItemIndex = i;
			}
		}
	}

	//update progress bar UI
	private void updateProgressBar(float val) {
		float pct = val;
		
		//update progressbar value, tweaked percentages to match bar (because of rounded cap)
		float xpMeterVal = progressBarPCTAdj(pct);
		xpMeterBar.Value = xpMeterVal;
		
		//update stroke
		float xPos = -xpMeterBar.width/2 + xpMeterBar.width*xpMeterBar.Value;
		xbBarStrokeRef.transform.localPosition = new Vector3(xPos,
		                                                    xbBarStrokeRef.transform.localPosition.y,
		                                                    xbBarStrokeRef.transform.localPosition.z);
	}

	//maps a 0-1 percentage onto the visible (unrendered cap excluded) part of the progress bar
	private float progressBarPCTAdj(float pct) {
		// Example: 0 maps to 0.0162, 0.5 to 0.5, and 1 to 0.9838, leaving an equal margin at each
		// end.
		return pct*0.9676898f+0.016155088f;
	}

	//draws xp bar dash markers on a set amount
	private void setupXpBarSteps(float xpRequiredForLevel) {
		
		//deactivate dashes if different data is being loaded
		float dashVal = roundingMethods.dashSpacer(xpRequiredForLevel);
		// Dashes are rebuilt only when the spacing changes. Pooled marks are reused, and any
		// extras stay inactive.
		if (currentXpStepVal != dashVal) {
			for (int i=0; i<xpBarStepObjects.Count; i++) {
				xpBarStepObjects[i].SetActive(false);
			}
			//store new val
			currentXpStepVal = dashVal;
		} else {
			//data is the same. don't bother remaking the steps
			return;
		}

		int iStep = 0;
		// dashVal is a fraction of the bar and must be above zero, or this loop never ends. The
		// 1.001 factor drops a mark at the very end: 0.25 gives marks at 0.25, 0.5 and 0.75 only.
		for (float val=dashVal; val*1.001f <= 1f; val+=dashVal) {
			if (iStep > xpBarStepObjects.Count - 1) {
				//create new
				GameObject mark = (GameObject)Instantiate(xpBarStepPrefab);
				mark.name = "xpBarDash" +"_"+iStep.ToString();
				mark.transform.parent = xpMeterBar.transform;
				mark.transform.localRotation = Quaternion.identity;
				mark.transform.localScale = Vector3.one;
				xpBarStepObjects.Add(mark);
			} 
				
			//set object to active and move
			xpBarStepObjects[iStep].SetActive(true);

			//position dash mark on the bar
			float xPos = -xpMeterBar.width/2 + xpMeterBar.width*progressBarPCTAdj(val);
			xpBarStepObjects[iStep].transform.localPosition = new Vector3(xPos,
			                                                              5.12f,
			                                                              xbBarStrokeRef.transform.localPosition.z);
				
			iStep++;
		}
	}

	// Update is called once per frame
	void Update () {
		if (performXpUpdateEvent) {
			// Real time keeps the animation running while the time scale is zero.
			float dt = Time.realtimeSinceStartup - prevFrameTime;
			prevFrameTime = Time.realtimeSinceStartup;
			if (delayUpdate <= 0f) {
				// Fills at one full bar per second, capped at 1.
				startXPpct += dt;
				startXPpct = (startXPpct > 1f)? 1f : startXPpct;
				updateProgressBar(startXPpct);
				
				//perform xp requirement update text near end of loop
				if (startXPpct >= targetXPdelta) {
					// Snaps to the exact current fraction and redraws the dashes for the current
					// level's requirement.
					updateProgressBar(playerCurrentXPpct);
					setupXpBarSteps(playerCurrentLevelXPRequired);
					xpToNextTxtRef.Text = playerCurrentXPReq.ToString()+" XP TO NEXT LEVEL";
					performXpUpdateEvent = false;
				}
			} else {
				delayUpdate -= dt;
			}
		}
	}
}
