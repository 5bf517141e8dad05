using UnityEngine;
using System.Collections.Generic;


public class characterMenuController : MonoBehaviour 
{
    public static characterMenuController instance;

	public static bool onCloseRestoreEndMenu = false;
	public static bool firstTimeQuestIntro = true;
	public static bool isAutoLuanch = false;
	public static int launchCharacterWithQuestFocusIndex = -1;

	// AUDIO FX
	public AudioClip Audio_LevelUpRef;
	public AudioClip Audio_QuestCompleteRef;

	public AudioClip BuyItemSound;
	public AudioClip LockedSound;

	public AudioClip activatePerkSlot;
	public AudioClip Audio_resetAllPerks;

	// UI ELEMENTS
	public UIButton backBtn;
	public UIProgressBar xpBarRef;
	public UIButton xbBarStrokeRef;
	public GameObject xpBarStepPrefab = null;
	public SpriteText xpForNextLevelTxt;
	public SpriteText xpForNextLevelSmallXPLabelTxt;
	public SpriteText currentLevelTxt;
	public SpriteText currentPointsAvailableTxt;

	public SpriteText questLabelText;

	public SpriteText perkCoinSpacingText;
	public SpriteText perkHatText;
	public SpriteText perkJumpText;
	public SpriteText perkMadnessText;
	public SpriteText perkMerchantText;
	public GameObject ResetPerkPointsButton;

	public UIButton BuyGoldPrompt_BG;
	public UIButton BuyGoldPrompt_Panel;
	public UIButton BuyGoldPrompt_CancelBtn;
	public UIButton BuyGoldPrompt_ConfirmBtn;
	public UIButton BuyGoldPrompt_GoldIcon;

	public SpriteText BuyGoldPrompt_TitleTxt;
	public SpriteText BuyGoldPrompt_InfoTxt;
	public SpriteText BuyGoldPrompt_costLabelTxt;
	public SpriteText BuyGoldPrompt_costTxt;

	public UIButton goldPanel;
	public SpriteText playerGoldTxt;

	public SpriteText notQuestsActiveTxtRef;

	public UIQuestHelper[] questItems = new UIQuestHelper[3];
	public Vector3[] questBarStartPositions = new Vector3[3];

	public GameObject levelUpEffectHolder;
	public UIButton LevelUpStreakTop;
	public UIButton LevelUpStreakBottom;
	public UIButton LevelUpBlob;

	private EZScreenPlacement screenEffectPlacer;

	// MISC
	public bool isOnStartMenu = false;

	public List<UIButton> perkSlotEffectIcons = new List<UIButton>(5);
	public List<UIButton> perkSlotEffectIconsMerchant = new List<UIButton>(5);
	public List<UIPerkSlotHelper> perkSlotsCoinSpacing = new List<UIPerkSlotHelper>(5);
	public List<UIPerkSlotHelper> perkSlotsHatStickyness = new List<UIPerkSlotHelper>(5);
	public List<UIPerkSlotHelper> perkSlotsJump = new List<UIPerkSlotHelper>(5);
	public List<UIPerkSlotHelper> perkSlotsMadness = new List<UIPerkSlotHelper>(5);
	public List<UIPerkSlotHelper> perkSlotsMerchant = new List<UIPerkSlotHelper>(5);

	// LOCAL VARS
	private bool isSpendPerkPrompt = false;
	private bool isResetAllPerksPrompt = false;

	private float itemPanelOffScreen = 150;	
	private float goldPanelOffScreen = 30;
	private float arrowOffScreen = 25;

	private Vector3 goldPanelStartPos;
	private Vector3 noGoldPromptStartPos;
	
	private bool showNotEnoughGoldPrompt = false;
	private int goldRequiredForPurchase;
	private int questIndexToSkip;
	private playerXPController.playerPerkTypes perkToInvest = playerXPController.playerPerkTypes.merchant;

	private float startXPpct;
	private float endXPpct;
	private int levelsToDing;

	private float prevFrameTime;
	private float targetXPdelta;

	private int playerCurrentLevel;
	private float playerCurrentXPReq;
	private float playerCurrentXPpct;
	private int playerCurrentPointsAvailable;
	public float playerCurrentLevelXPRequired;

	private bool performLevelUpdateEvent = false;

	//MENU ANIMATIONS
	private Vector3 backBtnStartPos;
	private bool hasStarted = false;
	private List<GameObject> xpBarStepObjects = new List<GameObject>(10);
	private float currentXpStepVal = 0f;
	
	//QUEST VARS
	private float startQuestPercent = 0f;
	private float endQuestPercent = 0.1f;
	private questObject animatingQuestRef;
	private bool performQuestUpdateEvent = false;

	void Awake() {
		instance = this;
		screenEffectPlacer = levelUpEffectHolder.transform.GetComponent<EZScreenPlacement>();
		Camera cam = GameObject.FindWithTag("EzGUICamera").camera;
		screenEffectPlacer.SetCamera(cam);
		goldPanel.transform.GetComponent<EZScreenPlacement>().SetCamera(cam);
		goldPanel.transform.GetComponent<EZScreenPlacement>().UpdateCamera();
	}

	// Use this for initialization
	void Start () {
		backBtnStartPos = backBtn.transform.position;
		noGoldPromptStartPos = BuyGoldPrompt_Panel.transform.localPosition;
		goldPanelStartPos = goldPanel.transform.position;

		questBarStartPositions[0] = questItems[0].transform.localPosition;
		questBarStartPositions[1] = questItems[1].transform.localPosition;
		questBarStartPositions[2] = questItems[2].transform.localPosition;

		performSetup();

		hasStarted = true;
	}

	void OnEnable() {
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		EventManager.OnPlayerGoldChange += HandleEventManagerOnPlayerGoldChange;
		
		if(hasStarted) {
			performSetup();
		}
	}

	void OnDisable() {
		performLevelUpdateEvent = false;
		
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
		EventManager.OnPlayerGoldChange -= HandleEventManagerOnPlayerGoldChange;
	}
	
	private void HandleOnAndroidSystemBack() {
		if(gameObject.activeInHierarchy == true) {
		}
	}
	
	void HandleEventManagerOnPlayerGoldChange (int changeVal, int totalVal)
	{
		string goldString = totalVal.ToString();
		if(totalVal >= 100000) {
			goldString = gameController.CapTextReadingToOneHundredK(totalVal);
		}
		playerGoldTxt.Text = goldString;
	}

	void updateQuestElements() {
		questLabelText.Hide(true);
		
		if(questManager.instance.getQuestCount() > 0) {
			
			notQuestsActiveTxtRef.gameObject.SetActive(false);
			
			for(int i = 0; i < questItems.Length; i++) {
				
				//RESET POSITION AND SHOW ITEM
				if(questItems[i].gameObject.activeSelf == false) {
					
					if(characterMenuController.firstTimeQuestIntro == true) {

						questItems[i].hideSkipCost(true);
						animateInQuestbar(questItems[i], questBarStartPositions[i], 0.2f * i);
						
					}else{
						questItems[i].gameObject.SetActive(true);
						questItems[i].hideSkipCost(false);
						questItems[i].gameObject.transform.localPosition = questBarStartPositions[i];
					}
					
					questItems[i].gameObject.transform.localScale = Vector3.one;
				}
				
				questObject questData = questManager.instance.getQuestDataByIndex(i); //questData
				string[] questText = questManager.instance.getQuestDescriptionData(i);

				questItems[i].updateTextElements(questText[0], questText[1], questData.rewardValue.ToString());
				UIButton catIcon = questData.getQuestCategoryIcon();
				questItems[i].setIcon(catIcon);
				float questPercentage = questData.prevRoundProgress;
				questItems[i].updateMeterElement(questPercentage);
				questItems[i].questItemIndex = i;
				int questSkipCost = questManager.instance.calculateGoldSkipCost(questData.rewardValue);
				questItems[i].updateSkipCostElements(questSkipCost);
			}
			
			if(firstTimeQuestIntro == true) {
				questLabelText.Hide(false);
				questLabelText.SetColor(new Color(1,1,1,0));
				FadeTextAlpha.Do(questLabelText, EZAnimation.ANIM_MODE.FromTo, new Color(1,1,1,0), new Color(1f,1f,1f,0.65f), EZAnimation.linear, 0.5f, 1f, null, null);
			}else{
				questLabelText.Hide(false);
			}
			
			firstTimeQuestIntro = false;
			
		}else{
			
			notQuestsActiveTxtRef.gameObject.SetActive(true);
			
			string quests_locked_text = "Quests will unlock at Level One";
			
			if(isOnStartMenu == true) {
				playerXPController.levelData curLevelData = playerXPController.getPlayerCurrentLevel();
				
				if(gameController.isTutorialEnabled == true &&
				   curLevelData.level == 0) {
					
					quests_locked_text = "Complete Tutorial Mode to start earning XP";
					
				}
			}
			
			notQuestsActiveTxtRef.Text = quests_locked_text;

		}
	}

	void performSetup() {
		
		for(int i = 0; i < questItems.Length; i++) {
			questItems[i].gameObject.SetActive(false);
		}

		setupMenuAnimations();
		
		hidePlayerGoldPanel();

		prepareLevelElements();

		updateQuestElements();

		if(launchCharacterWithQuestFocusIndex > -1) {
			processBuySkipQuest(launchCharacterWithQuestFocusIndex);
		}
	}

	void updateActivePerkSlots(int pointsAvailable) {
		
		perkCoinSpacingText.Text = "Coin Spacing";
		perkHatText.Text =		"Hat Stickiness";
		perkJumpText.Text =		"Jump Height";
		perkMadnessText.Text =	"Madness Duration";
		perkMerchantText.Text = "Merchant Discount";

		foreach (playerXPController.playerPerkTypes perks in System.Enum.GetValues(typeof(playerXPController.playerPerkTypes))) {
			switch (perks)
			{
				case playerXPController.playerPerkTypes.coinSpacing:
					updateperkSlotGroup(perkSlotsCoinSpacing, perks, pointsAvailable);
					break;
				case playerXPController.playerPerkTypes.hatStrength:
					updateperkSlotGroup(perkSlotsHatStickyness, perks, pointsAvailable);
					break;
				case playerXPController.playerPerkTypes.jump:
					updateperkSlotGroup(perkSlotsJump, perks, pointsAvailable);
					break;
				case playerXPController.playerPerkTypes.madness:
					updateperkSlotGroup(perkSlotsMadness, perks, pointsAvailable);
					break;
				case playerXPController.playerPerkTypes.merchant:
					updateperkSlotGroup(perkSlotsMerchant, perks, pointsAvailable);
				break;				
			}
		}

		int spentPerkPts = playerXPController.instance.getPlayerPerksSpent();
		if(spentPerkPts > 0) {
			ResetPerkPointsButton.gameObject.SetActive(true);
		}else{
			ResetPerkPointsButton.gameObject.SetActive(false);			
		}

		if(pointsAvailable > 0) {
			AnimateScale.Do(currentPointsAvailableTxt.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.95f, (Vector2.one * 1.1f), EZAnimation.sinusInOut, -0.4f, 0f, null, null);
		}else{
			EZAnimator.instance.Stop(currentPointsAvailableTxt.gameObject);
		}

	}
	
	void updateperkSlotGroup(List<UIPerkSlotHelper> slotItems, playerXPController.playerPerkTypes perk, int pointsAvailable) {
		for (int i = 0; i < slotItems.Count; i++) {
			//>>SET DATA TYPE
			slotItems[i].perkType = perk;

			if(i < playerXPController.playerPerksArray[perk]) {
				//>> ENABLE IF ALREADY BOUGHT
				//PROCESS ICON TYPE
				if(i == playerXPController.playerPerksArray[perk] - 1) {
					//IS ACTIVE/UPGRADE
					if(perk == playerXPController.playerPerkTypes.merchant) {
						slotItems[i].setSlotIcon(perkSlotEffectIconsMerchant[i+1]);
					}else{
						slotItems[i].setSlotIcon(perkSlotEffectIcons[i+1]);
					}
				}else{
					//IS HISTORY
					if(perk == playerXPController.playerPerkTypes.merchant) {
						slotItems[i].setSlotIcon(perkSlotEffectIconsMerchant[0]);
					}else{
						slotItems[i].setSlotIcon(perkSlotEffectIcons[0]);
					}
				}
				slotItems[i].setActive();
			}else if(pointsAvailable > 0 && i == playerXPController.playerPerksArray[perk]) {
				//>> ENABLE ICON FOR PURCHASE IF PLAYER HAS POINTS AVAILABLE
				slotItems[i].setAsPurchaseButton();
			}else{
				//>> DISABLE BY DEFAULT
				slotItems[i].setEmpty();
			}
		}
	}
	void prepareLevelElements() {
		
		int pointsSpent = playerXPController.instance.getPlayerPerksSpent();

		playerXPController.levelData startLevelData = playerXPController.getPlayerPreviousLevel();
		float startTotalXPRequired = playerXPController.instance.getXpRequiredForNextLevel(startLevelData.level);
		
		int startPointsAvailable = startLevelData.level - pointsSpent;
		startPointsAvailable = startPointsAvailable < 0 ? 0 : startPointsAvailable;

		playerXPController.levelData curLevelData = playerXPController.getPlayerCurrentLevel();
		float curTotalXPRequired = playerXPController.instance.getXpRequiredForNextLevel(curLevelData.level);
		
		if(startLevelData.level >= questManager.minLevelToEnableQuests) {
			updateQuestElements();
		}
		
		int endPointsAvailable = curLevelData.level - pointsSpent;
		endPointsAvailable = endPointsAvailable < 0 ? 0 : endPointsAvailable;

		
		startXPpct = startLevelData.xpRemaining / startTotalXPRequired;
		endXPpct = curLevelData.xpRemaining / curTotalXPRequired;
		levelsToDing = curLevelData.level - startLevelData.level;
		
		playerCurrentLevel = curLevelData.level;
		playerCurrentXPReq = curTotalXPRequired - curLevelData.xpRemaining;
		playerCurrentPointsAvailable = endPointsAvailable;
		playerCurrentXPpct = endXPpct;
		playerCurrentLevelXPRequired = curTotalXPRequired;

		updateActivePerkSlots(startPointsAvailable);

		setupXpBarSteps(startTotalXPRequired);

		updateProgressBar(startXPpct);
		xpForNextLevelTxt.Text = (startTotalXPRequired - startLevelData.xpRemaining).ToString();

		currentLevelTxt.Text = "LEVEL " + playerXPController.getLevelToStringDisplay(startLevelData.level);
		positionXpLabelToNextXp();

		currentPointsAvailableTxt.Text = startPointsAvailable.ToString();

		if(curLevelData.level > startLevelData.level) {
			performLevelUpdateEvent = true;
			prevFrameTime = Time.realtimeSinceStartup;
			targetXPdelta = 1; //max
		}else if(startXPpct < endXPpct) {
			performLevelUpdateEvent = true;
			prevFrameTime = Time.realtimeSinceStartup;
			targetXPdelta = endXPpct;
			endXPpct = 0; //reset to zero for next stage
		}else{
			updateUIToLevelData(playerCurrentLevel);
			checkToAnimateQuests();
		}

		playerXPController.instance.setPrevXpToCurrent();

	}

	void positionEffectToEvdanor() {
		Vector3 chestPos = menu3DEvdanorController.instance.getEvdanorChestScreenPos();
		screenEffectPlacer.PositionOnScreen((int)chestPos.x, (int)chestPos.y, levelUpEffectHolder.transform.localPosition.z);
	}

	private bool performingLevelUpEffect = false;
	void PerformLevelUpEffect() {

		if(performingLevelUpEffect == false) {
			levelUpEffectHolder.SetActive(true);

			EZAnimator.instance.Stop(LevelUpStreakTop.gameObject);	
			EZAnimator.instance.Stop(LevelUpStreakBottom.gameObject);	
			LevelUpStreakTop.SetColor(Color.white);
			LevelUpStreakBottom.SetColor(Color.white);
			LevelUpBlob.SetColor(Color.white);
			LevelUpStreakTop.transform.localScale = Vector3.zero;
			LevelUpStreakBottom.transform.localScale = Vector3.zero;
			LevelUpBlob.transform.localScale = Vector3.zero;
			
			AnimateScale.Do(LevelUpStreakTop.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, (Vector2.one * 1.5f), EZAnimation.spring, 0.4f, 0.4f, null, null);	
			AnimateScale.Do(LevelUpStreakBottom.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, (Vector2.one * 1.5f), EZAnimation.spring, 0.4f, 0.4f, null, null);
			AnimateScale.Do(LevelUpBlob.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.zero, (Vector2.one * 2f), EZAnimation.spring, 0.3f, 0.8f, null, null);
			
			Shake.Do(LevelUpStreakTop.gameObject, new Vector3(0.1f, -2f, 0), 10f, -1, 0, null, null);
			Shake.Do(LevelUpStreakBottom.gameObject, new Vector3(-0.1f, 2f, 0), 10f, -1, 0, null, null);	
			
			FadeSpriteAlpha.Do(LevelUpStreakBottom, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0f), EZAnimation.linear, 0.3f, 1f, null, null);	
			FadeSpriteAlpha.Do(LevelUpStreakTop, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0f), EZAnimation.linear, 0.3f, 1f, null, onCompleteLevelEffect);	
			FadeSpriteAlpha.Do(LevelUpBlob, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0f), EZAnimation.linear, 0.2f, 0.9f, null, onCompleteLevelEffect);	

			performingLevelUpEffect = true;
		}

	}
	void onCompleteLevelEffect(EZAnimation anim) { 
		levelUpEffectHolder.SetActive(false);
		performingLevelUpEffect = false;
	}

	void updateUIToLevelData(int lvl) {


		setupXpBarSteps(playerCurrentLevelXPRequired);
		updateProgressBar(playerCurrentXPpct);
		xpForNextLevelTxt.Text = playerCurrentXPReq.ToString();

		currentLevelTxt.Text = "LEVEL " + playerXPController.getLevelToStringDisplay(playerCurrentLevel);
		positionXpLabelToNextXp();
		updateActivePerkSlots(playerCurrentPointsAvailable);
		currentPointsAvailableTxt.Text = playerCurrentPointsAvailable.ToString();

	}
	
	void positionXpLabelToNextXp() {
		Vector3 pos = xpForNextLevelSmallXPLabelTxt.transform.localPosition;
		pos.x = xpForNextLevelTxt.transform.localPosition.x + xpForNextLevelTxt.TotalWidth;
		xpForNextLevelSmallXPLabelTxt.transform.localPosition = pos;
	}

	void aniamteQuestComplete(UIQuestHelper questBar, Vector3 startPos) {
		questBar.hideSkipCost(true);
		AnimateScale.Do(questBar.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one, (Vector2.one * 1.25f), EZAnimation.linear, 0.2f, 0f, null, null);
		AnimateScale.Do(questBar.gameObject, EZAnimation.ANIM_MODE.FromTo, (Vector3.one * 1.25f), Vector2.zero, EZAnimation.linear, 0.2f, 0.2f, null, completeBounce);
		animateInQuestbar(questBar, startPos, 0.35f, false);
	}
	void completeBounce(EZAnimation anim) {
		GameObject go = (GameObject)anim.GetSubject();
		go.transform.localScale = Vector3.one;
	}
	
	void animateInQuestbar(UIQuestHelper questBar, Vector3 startPos, float delay) { 
		questBar.hideSkipCost(true);
		animateInQuestbar(questBar, startPos, delay, true);
	}
	void animateInQuestbar(UIQuestHelper questBar, Vector3 startPos, float delay, bool setToIntialPos) {	

		Vector3 loc = startPos;
		Vector3 offScreenLoc = startPos + (Vector3.right * (arrowOffScreen * 10));
		
		if(setToIntialPos == true) {
			EZAnimator.instance.Stop(questBar);
			questBar.transform.position = offScreenLoc;
			questBar.gameObject.SetActive(true);
		}
		
		AnimatePosition.Do(questBar.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, delay, null, completeBringInQuestBar);
	}
	void completeBringInQuestBar(EZAnimation anim) { 
		GameObject questItem = (GameObject)anim.GetSubject();
		
		UIQuestHelper questBar = questItem.transform.GetComponent<UIQuestHelper>();
		questBar.SkipCostPanelRef.transform.localScale = new Vector3(0,0,1f);
		
		questBar.hideSkipCost(false);
		AnimateScale.Do(questBar.SkipCostPanelRef, EZAnimation.ANIM_MODE.FromTo, new Vector3(0,0,1f), (new Vector3(1f,1f,1f)), EZAnimation.elasticOut, 0.8f, 0f, null, null);
	}
	
	void setupMenuAnimations() {

		EZAnimator.instance.Stop(backBtn.gameObject);
		Vector3 loc = backBtnStartPos;
		Vector3 offScreenLoc = backBtnStartPos + (Vector3.right * arrowOffScreen);
		backBtn.transform.position = offScreenLoc;
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
	
	}
	
	void Update() {

		if(performingLevelUpEffect == true) {
			positionEffectToEvdanor();
		}


		if(performLevelUpdateEvent == true) {
			
			float delta = Time.realtimeSinceStartup - prevFrameTime;
			prevFrameTime = Time.realtimeSinceStartup;
			
			startXPpct += delta;
			startXPpct = startXPpct > 1 ? 1 : startXPpct;
			
			updateProgressBar(startXPpct);
			
			if(startXPpct >= targetXPdelta) {
				
				if(targetXPdelta == 1) {
					AnimateScale.Do(currentLevelTxt.gameObject, EZAnimation.ANIM_MODE.FromTo, ((Vector3.one) * 1.5f), Vector3.one, EZAnimation.elasticOut, 1f, 0f, null, null);

					if(menu3DEvdanorController.instance.isPlayingLevelUp() == false) {
						PerformLevelUpEffect();
						gameController.instance.PlayOneShotAtPoint(Audio_LevelUpRef, Camera.main.transform.position, 1.0f);
					}
					EventManager.instance.DispatchOnPlayerLevelUp(playerCurrentLevel);
				}
				
				levelsToDing--;
				
				currentLevelTxt.Text = "LEVEL " + playerXPController.getLevelToStringDisplay(playerCurrentLevel - levelsToDing);
				
				if(levelsToDing > 0) {
					startXPpct = 0;
				}else{
					
					if(endXPpct > 0) {
						startXPpct = 0;
						targetXPdelta = endXPpct;
						endXPpct = 0;
					}else{
						completeLevelUpEvent();
					}
				}				
			}			
		}

		if(performQuestUpdateEvent == true) {

			float delta = Time.realtimeSinceStartup - prevFrameTime;
			prevFrameTime = Time.realtimeSinceStartup;
			
			startQuestPercent += delta;
			startQuestPercent = startQuestPercent > 1 ? 1 : startQuestPercent;
			
			questItems[animatingQuestRef.index].updateMeterElement(startQuestPercent);
			
			if(startQuestPercent >= endQuestPercent) {
				
				questManager.instance.setPrevProgressToCurrentProgress(animatingQuestRef.index);
				
				performQuestUpdateEvent = false;
				
				if(animatingQuestRef.flagCompleted == true) {
					gameController.instance.PlayOneShotAtPoint(Audio_QuestCompleteRef, Camera.main.transform.position, 1.0f);
					aniamteQuestComplete(questItems[animatingQuestRef.index], questBarStartPositions[animatingQuestRef.index]);
					playerXPController.instance.modifyPlayerXP(animatingQuestRef.rewardValue);
					questManager.instance.cleanUpQuestObject(animatingQuestRef, false);
					
					prepareLevelElements();
				}else{
					checkToAnimateQuests();	
				}
				updateQuestElements();

			}
		}



	}
	
	void completeLevelUpEvent() {
		performLevelUpdateEvent = false;
		updateUIToLevelData(playerCurrentLevel);
		updateQuestElements();
		playerXPController.instance.savePlayerCharacterData();

		checkToAnimateQuests();
	}
	
	void checkToAnimateQuests() {
		
		if(questManager.instance.checkAnyQuestsComplete() == true) {
			performQuestUpdateEvent = true;
			animatingQuestRef = questManager.instance.getQuestFlaggedComplete();
			startQuestPercent = animatingQuestRef.prevRoundProgress;
			endQuestPercent = 1;
		}else{
			if(questManager.instance.getQuestProgressUpdate() > 0) {
				animatingQuestRef = questManager.instance.getQuestRequireProgressUpdate();
				startQuestPercent = animatingQuestRef.prevRoundProgress;
				endQuestPercent = questManager.instance.getQuestProgressUpdate();
				endQuestPercent = endQuestPercent > 1 ? 1 : endQuestPercent;
				if(endQuestPercent > startQuestPercent) {
					performQuestUpdateEvent = true;
				}
			}
		}
		
	}
	
	public void resetMenuANimations() {
		backBtn.transform.position = backBtnStartPos + (Vector3.right * arrowOffScreen);
		
		EZAnimator.instance.Stop(currentPointsAvailableTxt.gameObject);
	}

	void updateProgressBar(float val) {
		float adjVal = val;
		float barAdjVal = progressBarPCTAdj(adjVal);
		xpBarRef.Value = barAdjVal;
		float newImageX = -xpBarRef.width / 2 + (xpBarRef.width * xpBarRef.Value);
		xbBarStrokeRef.transform.localPosition = new Vector3(newImageX, xbBarStrokeRef.transform.localPosition.y, xbBarStrokeRef.transform.localPosition.z);
	}

	float progressBarPCTAdj(float pct) {
		return ((pct * 0.9676898f) + 0.01615509f);
	}

	void setupXpBarSteps(float xpRequiredForLevel) {

		float newXpStepVal = roundingMethods.dashSpacer(xpRequiredForLevel);

		int xpPerStep = Mathf.RoundToInt(newXpStepVal * xpRequiredForLevel);

		if(currentXpStepVal != newXpStepVal) {

			for(int i = 0; i < xpBarStepObjects.Count; i++) {
				xpBarStepObjects[i].SetActive(false);
			}

			currentXpStepVal = newXpStepVal;

			int curDash = 0;
			for(float i = newXpStepVal; (i * 1.001f) <= 1f; i += newXpStepVal) {

				if(curDash > (xpBarStepObjects.Count - 1)) {
					
					GameObject newDash;
					newDash = Instantiate(xpBarStepPrefab) as GameObject;
					newDash.name = "xpBarDash_" + curDash.ToString();
					newDash.transform.parent = xpBarRef.transform;
					newDash.transform.localRotation = Quaternion.identity;
					
					xpBarStepObjects.Add(newDash);
				}
				
				xpBarStepObjects[curDash].SetActive(true);

				SpriteText dashTxt = xpBarStepObjects[curDash].transform.GetChild(0).GetComponent<SpriteText>();
				dashTxt.gameObject.SetActive(true);

				float newImageX = -xpBarRef.width / 2 + (xpBarRef.width * progressBarPCTAdj(i));
				xpBarStepObjects[curDash].transform.localPosition = new Vector3(newImageX, 5.16f, xbBarStrokeRef.transform.localPosition.z);
				
					int curDashLevel = xpPerStep * (curDash+1);

					dashTxt.Text = Mathf.Round(curDashLevel).ToString();
				
				curDash++;

			}
		}
		
	}
	
	/***********************************************
	 * QUEST RAPID FIRE SKIP
	 * ********************************************/
	
	public void rapidSkipChosenQuest(int questIndex) {
		
		questObject questData = questManager.instance.getQuestDataByIndex(questIndex);
		
		gameController.instance.PlayOneShotAtPoint(Audio_QuestCompleteRef, Camera.main.transform.position, 1.0f);
		aniamteQuestComplete(questItems[questIndex], questBarStartPositions[questIndex]);
		playerXPController.instance.modifyPlayerXP(questData.rewardValue);
		questManager.instance.cleanUpQuestObject(questData, false);
		
		prepareLevelElements();

		//deduct the cost here
		if(goldRequiredForPurchase > 0) {
			gameController.instance.modifyPlayerGold(-goldRequiredForPurchase);
		}
		HandleEventManagerOnPlayerGoldChange(0, runnerController.playerActiveGold);
	}
	
	//BUY GOLD SECTION
	void showPlayerGoldPanel() {
		
		HandleEventManagerOnPlayerGoldChange(0, runnerController.playerActiveGold);

		EZAnimator.instance.Stop(goldPanel.gameObject);
		goldPanel.gameObject.SetActive(true);
		
		goldPanel.Hide(false);
		playerGoldTxt.Hide(false);
		
		Vector3 loc = goldPanelStartPos;
		Vector3 offScreenLoc = goldPanelStartPos - (Vector3.right * goldPanelOffScreen);
		goldPanel.transform.position = offScreenLoc;
		AnimatePosition.Do(goldPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
	}
	
	void hidePlayerGoldPanel() {
		
		goldPanel.gameObject.SetActive(false);
		
		goldPanel.Hide(true);
		playerGoldTxt.Hide(true);
		
		Vector3 offScreenLoc = goldPanelStartPos - (Vector3.right * goldPanelOffScreen);
		goldPanel.transform.position = offScreenLoc;
		
	}


	public void processSpendPoint(playerXPController.playerPerkTypes perkType) {
		perkToInvest = perkType;
		showSpendPerkPrompt();		
	}

	public void spentPoint() {

		gameController.instance.PlayOneShotAtPoint(activatePerkSlot, Camera.main.transform.position, 1.0f);

		playerXPController.instance.modifyPlayerSpentPerks(perkToInvest, 1);
		playerXPController.instance.savePlayerCharacterData();

		playerXPController.levelData curLevelData = playerXPController.getPlayerCurrentLevel();
		int pointsSpent = playerXPController.instance.getPlayerPerksSpent();
		int endPointsAvailable = curLevelData.level - pointsSpent;
		endPointsAvailable = endPointsAvailable < 0 ? 0 : endPointsAvailable;
		playerCurrentPointsAvailable = endPointsAvailable;

		updateActivePerkSlots(endPointsAvailable);
		currentPointsAvailableTxt.Text = playerCurrentPointsAvailable.ToString();
		
	}


	public void processResetAllperks() {
		int totalCost = playerXPController.instance.calculateResetPerksCost();
		
		if(runnerController.playerActiveGold < totalCost) {
			goldRequiredForPurchase = totalCost;
			ShowBuyStoreKitPrompt();
		}else{
			ShowResetAllSpentPerksPrompt();
		}
	}

	public void buyResetPerkPoints() {
		gameController.instance.PlayOneShotAtPoint(Audio_resetAllPerks, Camera.main.transform.position, 1.0f);

		int totalCost = playerXPController.instance.calculateResetPerksCost();
		if(totalCost > 0) {
			gameController.instance.modifyPlayerGold(-totalCost);
		}

		playerXPController.instance.resetallPlayerPerkPoints();
		playerXPController.levelData curLevelData = playerXPController.getPlayerCurrentLevel();
		playerCurrentPointsAvailable = curLevelData.level;
		currentPointsAvailableTxt.Text = playerCurrentPointsAvailable.ToString();

		updateActivePerkSlots(playerCurrentPointsAvailable);

		playerXPController.instance.savePlayerCharacterData();
	}

	//ITEM STORE PURCHASE
	public void processBuySkipQuest(int questIndex) {

		showPlayerGoldPanel();

		questObject questData = questManager.instance.getQuestDataByIndex(questIndex);
		
		goldRequiredForPurchase = questManager.instance.calculateGoldSkipCost(questData.rewardValue);
		questIndexToSkip = questIndex;
		
		if(runnerController.playerActiveGold < goldRequiredForPurchase) {
			ShowBuyStoreKitPrompt();			
		}else{
			ShowBuySkipQuestPrompt();
		}
		
	}
	
	/**********************************************************************
	 * PLAYER PERK SPEND POINT PROMPT
	 * *******************************************************************/
	public void showSpendPerkPrompt() {
		
		EventManager.instance.DispatchOnCharacterMenuShowPrompt();

		EZAnimator.instance.Stop(BuyGoldPrompt_Panel.gameObject);
		
		Vector3 loc = noGoldPromptStartPos;
		Vector3 offScreenLoc = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
		BuyGoldPrompt_Panel.transform.position = offScreenLoc;
		AnimatePosition.Do(BuyGoldPrompt_Panel.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
		
		BuyGoldPrompt_BG.gameObject.SetActive(true);
		BuyGoldPrompt_Panel.gameObject.SetActive(true);
		
		BuyGoldPrompt_BG.Hide(false);
		BuyGoldPrompt_Panel.Hide(false);
		BuyGoldPrompt_CancelBtn.Hide(false);
		BuyGoldPrompt_ConfirmBtn.Hide(false);
		
		BuyGoldPrompt_TitleTxt.Hide(false);
		BuyGoldPrompt_InfoTxt.Hide(false);
		
		BuyGoldPrompt_costLabelTxt.Hide(true);
		BuyGoldPrompt_costTxt.Hide(true);
		
		BuyGoldPrompt_GoldIcon.Hide(true);
    	string perkActionString = string.Empty;
		string perkActionFlavorString = string.Empty;

		switch (perkToInvest)
		{
			case playerXPController.playerPerkTypes.coinSpacing:
				perkActionString = "upgrade coin spacing";
				perkActionFlavorString = "Increase the amount of coins that appear on each platforms.";
			break;
			case playerXPController.playerPerkTypes.hatStrength:
				perkActionString = "upgrade hat stickiness";
				perkActionFlavorString = "Hats stay on Evdanor for longer.";
			break;
			case playerXPController.playerPerkTypes.jump:
				perkActionString = "upgrade jump height";
				perkActionFlavorString = "Increases the maximum jump limit.";
			break;
			case playerXPController.playerPerkTypes.madness:
				perkActionString = "upgrade madness duration";
				perkActionFlavorString = "Decreases the rate of madness decay in Madness Mode.";
			break;
			case playerXPController.playerPerkTypes.merchant:
				perkActionString = "upgrade merchant discount";
				perkActionFlavorString = "Reduces the cost of gear in the Merchant.";
			break;				
		}
		
		BuyGoldPrompt_TitleTxt.Text = "[#330047]" + perkActionString.ToUpper();
		BuyGoldPrompt_InfoTxt.Text = perkActionFlavorString + "\n[#741E75]Are you sure you want to spend a perk point?";
		
		isSpendPerkPrompt = true;
		
	}

	/**********************************************************************
	 * RESET ALL SPENT PERKS PROMPT
	 * *******************************************************************/
	public void ShowResetAllSpentPerksPrompt() {
		
		EventManager.instance.DispatchOnCharacterMenuShowPrompt();
		
		showPlayerGoldPanel();
		
		EZAnimator.instance.Stop(BuyGoldPrompt_Panel.gameObject);
		
		Vector3 loc = noGoldPromptStartPos;
		Vector3 offScreenLoc = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
		BuyGoldPrompt_Panel.transform.position = offScreenLoc;
		AnimatePosition.Do(BuyGoldPrompt_Panel.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
		
		BuyGoldPrompt_BG.gameObject.SetActive(true);
		BuyGoldPrompt_Panel.gameObject.SetActive(true);
		
		BuyGoldPrompt_BG.Hide(false);
		BuyGoldPrompt_Panel.Hide(false);
		BuyGoldPrompt_CancelBtn.Hide(false);
		BuyGoldPrompt_ConfirmBtn.Hide(false);
		
		BuyGoldPrompt_TitleTxt.Hide(false);
		BuyGoldPrompt_InfoTxt.Hide(true);
		
		BuyGoldPrompt_costLabelTxt.Hide(false);
		BuyGoldPrompt_costTxt.Hide(false);
		
		BuyGoldPrompt_GoldIcon.Hide(false);

		int totalCost = playerXPController.instance.calculateResetPerksCost();
		BuyGoldPrompt_costTxt.Text = totalCost.ToString();
		
		BuyGoldPrompt_TitleTxt.Text = "RESET ALL PERK UPGRADES";
		
		isResetAllPerksPrompt = true;
		
	}
	/**********************************************************************
	 * SKIP QUEST PROMPT
	 * *******************************************************************/
	
	public void ShowBuySkipQuestPrompt() {
		
		EventManager.instance.DispatchOnCharacterMenuShowPrompt();
		
		EZAnimator.instance.Stop(BuyGoldPrompt_Panel.gameObject);
		
		Vector3 loc = noGoldPromptStartPos;
		Vector3 offScreenLoc = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
		BuyGoldPrompt_Panel.transform.position = offScreenLoc;
		AnimatePosition.Do(BuyGoldPrompt_Panel.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
		
		BuyGoldPrompt_BG.gameObject.SetActive(true);
		BuyGoldPrompt_Panel.gameObject.SetActive(true);
		
		BuyGoldPrompt_BG.Hide(false);
		BuyGoldPrompt_Panel.Hide(false);
		BuyGoldPrompt_CancelBtn.Hide(false);
		BuyGoldPrompt_ConfirmBtn.Hide(false);

		BuyGoldPrompt_TitleTxt.Hide(false);
		BuyGoldPrompt_InfoTxt.Hide(true);

		BuyGoldPrompt_costLabelTxt.Hide(false);
		BuyGoldPrompt_costTxt.Hide(false);

		BuyGoldPrompt_GoldIcon.Hide(false);

		int goldCost = goldRequiredForPurchase;
		
		BuyGoldPrompt_TitleTxt.Text = "INSTANT COMPLETE THIS QUEST?";
		BuyGoldPrompt_costTxt.Text = goldCost.ToString();
		
	}
	
	
	//NOT ENOUGH GOLD SECTION
	public void ShowBuyStoreKitPrompt() {
		
		EventManager.instance.DispatchOnCharacterMenuShowPrompt();
		
		showNotEnoughGoldPrompt = true;
		
		gameController.instance.PlayOneShotAtPoint(LockedSound, Camera.main.transform.position, 1.0f);
		
		EZAnimator.instance.Stop(BuyGoldPrompt_Panel.gameObject);
		
		Vector3 loc = noGoldPromptStartPos;
		Vector3 offScreenLoc = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
		BuyGoldPrompt_Panel.transform.position = offScreenLoc;
		AnimatePosition.Do(BuyGoldPrompt_Panel.gameObject, EZAnimation.ANIM_MODE.FromTo, offScreenLoc, loc, EZAnimation.spring, 0.5f, 0f, null, null);
		
		BuyGoldPrompt_BG.gameObject.SetActive(true);
		BuyGoldPrompt_Panel.gameObject.SetActive(true);
		
		BuyGoldPrompt_BG.Hide(false);
		BuyGoldPrompt_Panel.Hide(false);
		BuyGoldPrompt_CancelBtn.Hide(false);
		BuyGoldPrompt_ConfirmBtn.Hide(false);
		
		BuyGoldPrompt_TitleTxt.Hide(false);
		BuyGoldPrompt_InfoTxt.Hide(false);
		
		BuyGoldPrompt_costLabelTxt.Hide(true);
		BuyGoldPrompt_costTxt.Hide(true);
		
		BuyGoldPrompt_GoldIcon.Hide(true);
		
		int goldCost = goldRequiredForPurchase;
		
		BuyGoldPrompt_TitleTxt.Text = "NOT ENOUGH GOLD - [#FF0000]NEED " + goldCost + " GOLD";
		BuyGoldPrompt_InfoTxt.Text = "Would you like to buy more?";
		
	}
	/**********************************************************************
	 * PROMPT CONFIRMTATION METHODS
	 * *******************************************************************/
	public void EventClosePrompt() {
		
		if(BuyGoldPrompt_BG.gameObject.activeSelf == true) {
			EventManager.instance.DispatchOnCharacterMenuClosePrompt();
		}
		
		BuyGoldPrompt_BG.gameObject.SetActive(false);
		BuyGoldPrompt_Panel.gameObject.SetActive(false);
		
		BuyGoldPrompt_BG.Hide(true);
		BuyGoldPrompt_Panel.Hide(true);
		BuyGoldPrompt_CancelBtn.Hide(true);
		BuyGoldPrompt_ConfirmBtn.Hide(true);
		
		BuyGoldPrompt_TitleTxt.Hide(true);
		BuyGoldPrompt_InfoTxt.Hide(true);
		
		BuyGoldPrompt_costLabelTxt.Hide(true);
		BuyGoldPrompt_costTxt.Hide(true);
		
		BuyGoldPrompt_GoldIcon.Hide(true);
		
		hidePlayerGoldPanel();

		isResetAllPerksPrompt = false;
		isSpendPerkPrompt = false;
		showNotEnoughGoldPrompt = false;
	}
	
	public void EventConfirmSelection() {

		if(isResetAllPerksPrompt == true) {
			isResetAllPerksPrompt = false;
			buyResetPerkPoints();
		}else if(isSpendPerkPrompt == true) {
			isSpendPerkPrompt = false;
			spentPoint();		
		}else{

			if(showNotEnoughGoldPrompt == false) {
				rapidSkipChosenQuest(questIndexToSkip);
			} else {
				EventOpenStoreKitShop();
			}
			showNotEnoughGoldPrompt = false;				
		}
		
		EventClosePrompt();
	}
	
	public void EventCancelSelection() {
		EventClosePrompt();
	}

	public void EventOpenStoreKitShop() {

		resetMenuANimations();

		if(storeKitMyController.instance != null) {
			storeKitShopController.storeCloseMethod = storeKitShopController.closeMethod.toCharacterSelector;
			EventCloseMenu();
			storeKitMyController.instance.showStoreKitMenu();
		}
	}
	
	public void EventResetPoints() {
		processResetAllperks();		
	}

	public void EventCloseMenu() {

		resetMenuANimations();

		EventClosePrompt();

		isAutoLuanch = false;
		performingLevelUpEffect = false;

		gameObject.transform.parent.gameObject.SetActive(false);

		characterMenuController.launchCharacterWithQuestFocusIndex = -1;

		if (storeKitShopController.storeCloseMethod != storeKitShopController.closeMethod.toCharacterSelector) {
			if (endRoundMenuController.instance != null)
			{
				bool itemUnlockPrompt =  itemUnlocksManager.instance.showItemPromptCycle();
				if(itemUnlockPrompt == false) {
					if (characterMenuController.onCloseRestoreEndMenu)
					{
						endRoundMenuController.instance.animateEndRoundValuesDisplay();
					}
					else
					{
						endRoundMenuController.instance.characterOverviewRef.performSetup();
					}
				}
			}
		}else if (endRoundMenuController.instance != null) {
			endRoundMenuController.instance.characterOverviewRef.performSetup();
		}

		characterMenuController.onCloseRestoreEndMenu = false;

		EventManager.instance.DispatchOnCloseCharacterMenu();
	}
}
