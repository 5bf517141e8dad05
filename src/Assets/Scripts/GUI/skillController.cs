/*
 * Runs the skill selection menu and the tracking of each round's active skill and madness stage.
 * Round events subscribed in Start raise the madness stage and, after a short wait, open the
 * selector. The selector groups skill buttons into a scroll list by unlock state and stage
 * requirement. Pressing a button opens one prompt, whose mode is kept in activeSkillPromptType,
 * and confirmSkillSelection then activates the skill, spends gold on an unlock or a stage, or
 * opens the store kit. Tier, gold cost and text lookups all scan skillPrefabsList by skill type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class skillController : MonoBehaviour {
	
	/// <summary>
	/// Mode of the prompt currently shown. showSelectorPrompt and showBuyMadnessTierPrompt set it,
	/// and confirmSkillSelection branches on it, so it must be set before the confirm button can be
	/// pressed.
	/// </summary>
	public static skillPromptTypes activeSkillPromptType = skillPromptTypes.activateSkill;
	public enum skillPromptTypes
	{
		activateSkill = 0,
		rapidUnlockSkill = 1,
		buyMadnessTier = 2,
		showStoreKit = 3
	}
	
	//--------------------------------------------------------------
	// START NEW SKILL SYSTEM
	//--------------------------------------------------------------
	public static skillController instance;
	
	// color for locked skill desc previews
	public static string lockedSKillDescriptionColor = "[#C88126]";
	// if so the next round will auto create a skill menu for the player
	public static bool useAutoSkillSelection = false;
	
	// default start madness tier
	public static int defaultStartMadessTier = 0;

	// tiers are number of times exiting madness mode goes from start at tier zero
	public static int activeMadnessTier = 0;
	/// <summary>
	/// The stage reached by exiting madness mode or buying a stage is not checked against this
	/// value anywhere in this class.
	/// </summary>
	public static int maxMadnessTier = 5;

	/// <summary>
	/// Amount added to activeMadnessTier on each exit from madness mode, and on a bought stage when
	/// no skill requirement is in focus.
	/// </summary>
	public static int madnessTierCollectAmount = 1;
	
	// 0    -       1    -    2    -    3    -    4     -    5     -     6       -         7      -        8
    //FREE  - NOT AVAIL  - 10g - 20g - 50g  - 100g - 200g  - 500g  -  1000 g
	public static List<int> buyMadnessTierCost = new List<int>(8) {0,0,10,20,50,100,200,500,1000};
	
	/// <summary>
	/// Stage required by the skill whose prompt is open; 0 means advance by one stage only. It is
	/// set in showSelectorPrompt and read by the cost and confirm code. confirmSkillSelection and
	/// cancelSkillSelection set it back to 0 so that a later plain stage purchase is not priced as
	/// a jump.
	/// </summary>
	public static int focusSkillMadnessTierReq = 0;
	
    /// <summary>
    /// Prefab skills that carry the tier, cost and text data used by every lookup below. Tier
    /// changes in confirmSkillSelection are written to these prefab objects, not to the spawned
    /// copies in skillInstList.
    /// </summary>
    public List<skillBaseClass> skillPrefabsList = new List<skillBaseClass>(2);

    public UIListItem skillBuyMadnessRanksRef;
    public SpriteText skillBuyMadnessRanksGoldTxt;
    public UIButton skillBuyMadnessIconRef;

    /// <summary>
    /// Button objects that sortSkillListItems moves in and out of the scroll list each time the
    /// selector opens; they are re-parented, not destroyed.
    /// </summary>
    public List<skillShopButton> skillButtonPrefabList = new List<skillShopButton>(10);
    public List<skillShopButton> activeSkillButtonInstances = new List<skillShopButton>(10);
    public List<skillShopButton> previewSkillButtonInstances = new List<skillShopButton>(10);
    public List<skillShopButton> upgradeSkillButtonInstances = new List<skillShopButton>(10);
    public List<UIButton> skillDependantLinkInstances = new List<UIButton>(10);
    public List<UIButton> skillPreviewDependantLinkInstances = new List<UIButton>(10);
    public List<int> skillsAllowedByUpgradeCount = new List<int>(5) {-1, 0, 1, 3, 6, 10};
	
    // active skill
    public static skillBaseClass.skillTypes currentActiveSkill = skillBaseClass.skillTypes.none;
	
	public roundController roundCtrl;
    public EventManager eventManagerRef;
    public AudioClip btnBuySound;
	public AudioClip btnSelectSkillSound;

    public UIButton goldPanelIcon;
    public UIButton goldPanel;
    public UIButton storeKitBtn;
    private float goldPanelOffScreen = 30.0f;
    private Vector3 backBtnStartPos;
    private Vector3 goldPanelStartPos;

	public SpriteText playerGoldTxt;
	public SpriteText playerGoldPlusTxt;

    public UIButton leftArrow;
    public UIButton rightArrow;
    public UIScrollList skillItemsScroller;
    public SpriteText detailsTxt;
	public SpriteText usageHintTxt;
    public SpriteText skillNameTxt;
    public SpriteText skillDescriptionTxt;
    public UIPanel skillSelectorPanel;
    public UIButton selectSkillButtonRef;
    public UIButton rapidBuySKillButtonRef;
    public UIButton activeSkillsRegion;
    public UIButton dependancyLinkRef;
    public List<UIButton> skillDependancyIndicators = new List<UIButton>(10);

    /// <summary>
    /// Live copies spawned from skillPrefabsList by setupSkillInstances, in the same order.
    /// </summary>
    public List<skillBaseClass> skillInstList = new List<skillBaseClass>(2);

    public UIButton selectorPromptBG;
    public UIButton selectorPromptPanel;
    public UIButton selectorPromptCancelBtn;
    public UIButton selectorPromptConfirmBtn;
    public UIButton selectorPromptStoreKitBtn;
	public UIButton selectorPromptTitleIcon;
    public SpriteText selectorPromptInfoTxt;
    public SpriteText selectorPromptTitleTxt;
    public SpriteText selectorPromptSmallTxt;
    public SpriteText selectorPromptGoldLabelTxt;
    public SpriteText selectorPromptGoldAmountTxt;
	public UIButton selectorPromptGoldIconTxt;

    /// <summary>
    /// Button last pressed in the selector. processRapidSKillUnlock refreshes only when this is
    /// set, and closing the selector or ending the round clears it.
    /// </summary>
    public skillShopButton selectedActiveSkillButton;
    /// <summary>
    /// Skill type picked by the last button press, read by the activate and rapid-unlock branches
    /// of confirmSkillSelection.
    /// </summary>
    public skillBaseClass.skillTypes skillToPurchase;
    /// <summary>
    /// Local position given to each spawned skill under activeSKillsHolder.
    /// </summary>
    private Vector3 activeSkillPositionOffset = new Vector3(-25, 25, 0);

    public SpriteText InGameSkillTokensTxt;
    public bool showInGameHUD;
    public UIButton skillSHopButton;
    public UIPanel gameHUDPanel;
    public GameObject activeSKillsHolder;
    
    /// <summary>
    /// Scroll list index pressed last. sortSkillListItems reselects it when no unlocked,
    /// stage-eligible skill matches currentActiveSkill; round restart sets it back to 0.
    /// </summary>
    private int prevSelectedItem;
	
	/// <summary>
	/// Colour tag put in front of the stage text. showSelectorPrompt switches it to the red tag
	/// when a skill's stage requirement is unmet, and other prompt paths set it back.
	/// </summary>
	private string madnessNumberColorTag = "[#FFFFFF]";
	private string madnessNumberColorTagRED = "[#FF0000]";

    // Use this for initialization
    void Start()
	{
        // Set before anything else so other scripts can reach this controller through the static
        // field.
        instance = this;

        roundCtrl = roundController.instance;
        
		eventManagerRef = EventManager.instance;

		// Starts with the prompt fully hidden so its buttons cannot take input before a skill is
		// chosen.
		hideSelectorPrompt(true);

        // update the ingame HUD
        UpdateGameHudDisplay();


        // The start menu scene never shows the HUD, whatever the inspector value, so no event
        // handlers are attached there and no skills are spawned.
        if (Application.loadedLevelName == "startMenuScene")
        {
            showInGameHUD = false;
        }

        if (showInGameHUD)
        {
            setupEventSubscriptions();
            setupSkillInstances();
        }
    }

    /// <summary>
    /// Attaches the round handlers below to the static EventManager events. Every attach adds one
    /// more handler, so this is only called once, from Start.
    /// </summary>
    private void setupEventSubscriptions()
    {
        EventManager.OnEnterMadnessMode += new EventManager.RoundHandler(OnEnterMadnessModeSkillController);
        EventManager.OnExitMadnessMode += new EventManager.RoundHandler(OnExitMadnessModeSkillController);
        EventManager.OnEndRound += new EventManager.RoundHandler(OnEndRoundSkillController);
        EventManager.OnPlayerDie += new EventManager.RoundHandler(OnPlayerDieSkillController);
        EventManager.OnRestartRound += new EventManager.RoundHandler(OnRestartRoundSkillController);
        EventManager.OnUseLifeContinue += new EventManager.RoundHandler(OnUseLifeContinueSkillController);
    }

    /// <summary>
    /// Spawns one active copy of each prefab skill under the holder, all at the same offset, and
    /// keeps them in prefab order.
    /// </summary>
    private void setupSkillInstances()
    {
        for (int n = 0; n < skillPrefabsList.Count; n++)
        {
            skillBaseClass tmpSKill = (skillBaseClass)Instantiate(skillPrefabsList[n]);
            tmpSKill.gameObject.SetActive(true);
            tmpSKill.transform.parent = activeSKillsHolder.transform;
            tmpSKill.transform.localPosition = activeSkillPositionOffset;
            skillInstList.Add(tmpSKill);
        }
    }


    /// <summary>
    /// Returns the spawned copy whose type matches. An unknown type gets the first copy instead of
    /// null, so the list must hold at least one instance.
    /// </summary>
    public skillBaseClass GetActiveSkillInstance(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillInstList.Count; i++)
        {
            if (skillInstList[i].type == type)
            {
                return skillInstList[i];
            }
        }

        // if not found -- return first..
        return skillInstList[0];
    }
    
    
    private void UpdateGameHudDisplay()
    {
        if (showInGameHUD)
        {
        }
    }
    
    
    /// <summary>
    /// Refreshes the stage label and the gold text, and hides any open prompt as part of the
    /// refresh. Gold of 100000 or more is formatted by the shared capping helper instead of being
    /// printed in full.
    /// </summary>
    private void UpdateSKillSelectorHudDisplay()
    {
        detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;

		// ensure buy skill prompt is  off
		hideSelectorPrompt(true);
		
		
        string s = runnerController.playerActiveGold.ToString();
        
		if (runnerController.playerActiveGold >= 100000)
        {
            s = gameController.CapTextReadingToOneHundredK(runnerController.playerActiveGold);
        }

        playerGoldTxt.Text = s;
    }

    

    /// <summary>
    /// Hides the gold panel, its icon and texts, and the store button, and stops their running
    /// animations. The panel is moved left of goldPanelStartPos by goldPanelOffScreen, so the start
    /// position must be set first, as showSkillSelectorMenu does.
    /// </summary>
    public void resetMenuANimations()
    {
        goldPanel.transform.localPosition = goldPanelStartPos - Vector3.right * goldPanelOffScreen;
        storeKitBtn.Hide(true);
        goldPanel.Hide(true);
        goldPanelIcon.Hide(true);

        playerGoldTxt.Hide(true);
        playerGoldPlusTxt.Hide(true);

        EZAnimator.instance.Stop(storeKitBtn.gameObject);
        EZAnimator.instance.Stop(goldPanel.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        // Arrows follow the normalised scroll position. The left arrow shows above 0.4 and the
        // right arrow below 0.6, so both show between 0.4 and 0.6. The IsHidden checks call Hide
        // only when the state changes.
        if (skillSelectorPanel.gameObject.activeInHierarchy)
        {
            if (skillItemsScroller.ScrollPosition > 0.4f)
            {
                if (leftArrow.IsHidden())
                {
                    leftArrow.Hide(false);
                }
            }
            else
            {
                if (!leftArrow.IsHidden())
                {
                    leftArrow.Hide(true);
                }
            }

            if (skillItemsScroller.ScrollPosition < 0.6f)
            {
                if (rightArrow.IsHidden())
                {
                    rightArrow.Hide(false);
                }
            }
            else
            {
                if (!rightArrow.IsHidden())
                {
                    rightArrow.Hide(true);
                }
            }
        }
        else
        {
            if (!rightArrow.IsHidden())
            {
                rightArrow.Hide(true);
            }

            if (!leftArrow.IsHidden())
            {
                leftArrow.Hide(true);
            }
        }
    }

    /// <summary>
    /// Returns the prefab skill of this type, or null if none matches.
    /// </summary>
    public skillBaseClass collectSkill(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                return skillPrefabsList[i];
            }
        }

        return null;
    }

    public skillBaseClass.Skilldata collectSkillDetails(skillBaseClass.skillTypes skillType)
    {

        // Fallback data with one-element name arrays, returned when no prefab matches, so callers
        // that read skillName[0] still get an element.
        skillBaseClass.Skilldata nullData = new skillBaseClass.Skilldata(new string[1], new string[1], 1);

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            skillBaseClass currSKill = skillPrefabsList[i];
            skillBaseClass.skillTypes currSKillType = currSKill.type;

            if (currSKillType == skillType)
            {
                nullData = currSKill.skilldetails;
                break;
            }
        }

        return nullData;
    }

    /// <summary>
    /// Returns 0 when the type has no prefab.
    /// </summary>
    public int collectSkillGoldCost(skillBaseClass.skillTypes skillType)
    {
        int _goldCost = 0;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
			skillBaseClass currSKill = skillPrefabsList[i];
			skillBaseClass.skillTypes currSKillType = currSKill.type;

            if (currSKillType == skillType)
            {
                _goldCost = currSKill.getGoldCost();
                break;
            }
        }

        return _goldCost;
    }

    /// <summary>
    /// Clears the pending purchase and destroys every spawned button and link object in the
    /// instance lists. The link lists and the active and upgrade button lists are then replaced by
    /// empty lists of the same capacity.
    /// </summary>
    private void resetTechTree()
    {
        skillToPurchase = skillBaseClass.skillTypes.none;

        for (int p = 0; p < previewSkillButtonInstances.Count; p++)
        {
            if (previewSkillButtonInstances[p] != null)
            {
                Destroy(previewSkillButtonInstances[p].gameObject);
            }
        }

        for (int a = 0; a < activeSkillButtonInstances.Count; a++)
        {
            if (activeSkillButtonInstances[a] != null)
            {
                Destroy(activeSkillButtonInstances[a].gameObject);
            }
        }

        for (int s = 0; s < skillDependantLinkInstances.Count; s++)
        {
            if (skillDependantLinkInstances[s] != null)
            {
                Destroy(skillDependantLinkInstances[s].gameObject);
            }
        }

        for (int q = 0; q < skillPreviewDependantLinkInstances.Count; q++)
        {
            if (skillPreviewDependantLinkInstances[q] != null)
            {
                Destroy(skillPreviewDependantLinkInstances[q].gameObject);
            }
        }

        skillPreviewDependantLinkInstances = new List<UIButton>(skillPreviewDependantLinkInstances.Capacity);

        activeSkillButtonInstances = new List<skillShopButton>(activeSkillButtonInstances.Capacity);
        skillDependantLinkInstances = new List<UIButton>(skillDependantLinkInstances.Capacity);
        upgradeSkillButtonInstances = new List<skillShopButton>(upgradeSkillButtonInstances.Capacity);
    }

    /// <summary>
    /// Rebuilds the scroll list in three groups. First come unlocked skills whose stage requirement
    /// is met, then unlocked skills that need a higher stage, and last the skills that are still
    /// locked. Before regrouping, every button is taken off the list with its input delegate
    /// removed and deactivated. The delegate is added again below, so each button keeps exactly
    /// one.
    /// </summary>
    public void sortSkillListItems()
    {
        hideSelectorPrompt(true);

		// Buttons are removed only when the list has items. On the first opening the list is empty
		// and there is nothing to take off.
		if (skillItemsScroller.Count > 0)
		{
	        for (int n = 0; n < skillButtonPrefabList.Count; n++)
	        {
	            UIListItem l = skillButtonPrefabList[n].transform.GetComponent<UIListItem>();
	            l.RemoveInputDelegate(MyDelegate);

	            skillItemsScroller.RemoveItem(l, false);
	            l.transform.gameObject.SetActive(false);
	        }
		}

        List < skillShopButton > categorySkills02UPMadnessTier = new List< skillShopButton >(10);
        List < skillShopButton > categorySkills02Back = new List< skillShopButton >(10);
        List < skillShopButton > categorySkills01 = new List< skillShopButton >(10);

        for (int v = 0; v < skillButtonPrefabList.Count; v++)
        {
            UIListItem li = skillButtonPrefabList[v].transform.GetComponent<UIListItem>();
            li.AddInputDelegate(MyDelegate);
            
            string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillButtonPrefabList[v].skillType);

            skillBaseClass.Skilldata skilldetails = collectSkillDetails(skillButtonPrefabList[v].skillType);

            // A skill goes into the first group whose test it passes. For example, an unlocked
            // skill that needs stage 3 while activeMadnessTier is 1 goes into the middle group.
            if (!gameController.retreiveSkillIsUnlocked(skillName))
            {   
                categorySkills02Back.Add(skillButtonPrefabList[v]);
            }
            else if (activeMadnessTier < skilldetails.requiredMadnessTier)
            {
                categorySkills02UPMadnessTier.Add(skillButtonPrefabList[v]);
            }
            else
            {
                categorySkills01.Add(skillButtonPrefabList[v]);
            }
                
        }


        // active skills
        categorySkills01.Sort(new SkillStageComparer());
        // level up
        categorySkills02UPMadnessTier.Sort(new SkillStageComparer());
        // locked skills
        categorySkills02Back.Sort(new SkillStageDisplayOrderComparer());
        
        // The previous pick is the default selection. It is overridden by the index of the button
        // whose skill is currently active, but only if that button is in the first group.
        int selectedIndx = prevSelectedItem;
		
        for (int i = 0; i < categorySkills01.Count; i++)
        {
            UIListItem l = categorySkills01[i].transform.GetComponent<UIListItem>();
            
            l.transform.gameObject.SetActive(true);
            skillItemsScroller.AddItem(l);
            
            l.SetColor(new Color(169f / 255f, 35f / 255f, 223f / 255f));
            if (categorySkills01[i].skillType == currentActiveSkill)
            {
                selectedIndx = l.Index;
            }
        }

        for (int i = 0; i < categorySkills02UPMadnessTier.Count; i++)
        {
            UIListItem l = categorySkills02UPMadnessTier[i].transform.GetComponent<UIListItem>();
            
            l.transform.gameObject.SetActive(true);
            
            skillItemsScroller.AddItem(l);
            l.SetColor(new Color(169f / 255f, 35f / 255f, 223f / 255f));
        }

        // Shows the price of the next stage. The index is clamped to the last cost entry, so at
        // stage 8 or above the text stays at the last listed cost instead of reading past the
        // list.
        int madnessDisplayTier = activeMadnessTier + 1;
		madnessDisplayTier = madnessDisplayTier > buyMadnessTierCost.Count - 1 ? buyMadnessTierCost.Count - 1 : madnessDisplayTier;
		
        skillBuyMadnessRanksGoldTxt.Text = buyMadnessTierCost[madnessDisplayTier].ToString();

        for (int i = 0; i < categorySkills02Back.Count; i++)
        {
            UIListItem l = categorySkills02Back[i].transform.GetComponent<UIListItem>();

            l.transform.gameObject.SetActive(true);
            
            skillItemsScroller.AddItem(l);
            l.SetColor(new Color(101 / 255f, 21 / 255f, 133/ 255f));
        }

        // With no active skill, the list jumps to the selected index right away; otherwise only
        // the delayed scroll below moves it.
        if (currentActiveSkill == skillBaseClass.skillTypes.none)
        {
            skillItemsScroller.ScrollToItem(selectedIndx, 0);
        }
        skillItemsScroller.PositionItems();
        skillItemsScroller.UpdateCamera();
        skillItemsScroller.SetSelectedItem(selectedIndx);

        // Index 0 needs no scroll. Otherwise, the scroll to the selection is repeated at the end
        // of the frame so it works on the positions just laid out.
        if(selectedIndx > 0)
        {
            StartCoroutine("scrollUpdaterDelay", selectedIndx);
        }
    }

    IEnumerator scrollUpdaterDelay(int index)
    {
        yield return new WaitForEndOfFrame();
        skillItemsScroller.ScrollToItem(index, 0);
    }

    /// <summary>
    /// Returns the list button for this type, or null.
    /// </summary>
    private skillShopButton getSkillButtonPrefab(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillButtonPrefabList.Count; i++)
        {
            if (skillButtonPrefabList[i].skillType == type)
            {
                return skillButtonPrefabList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true when a preview button of this type exists.
    /// </summary>
    private bool CheckSKillNotAlreadyOnPreviewStage(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < previewSkillButtonInstances.Count; i++)
        {
            if (previewSkillButtonInstances[i].skillType == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Forwards to the matching prefab's upgrade-tier check; false when the type has no prefab.
    /// </summary>
    public bool CheckIsUpgradeSKillAtMaxTier(skillBaseClass.skillTypes type, int upgradeTier)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                return skillPrefabsList[i].IsSkillUpgradeAtMaxTier(upgradeTier);
            }
        }

        return false;
    }

    public bool CheckIsSKillAtMaxTier(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                return skillPrefabsList[i].IsSkillAtMaxTier();
            }
        }

        return false;
    }

    /// <summary>
    /// Counts upgrades as tiers above the first. For example, prefabs at tiers 1, 3 and 2 give 0 +
    /// 2 + 1 = 3; tier 0 adds nothing.
    /// </summary>
    public int getUpgradedSkillsCount()
    {
        int totalUpgradeCount = 0;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if ((int)skillPrefabsList[i].currentTier > 1)
            {
                totalUpgradeCount += (int)skillPrefabsList[i].currentTier -1;
            }
        }

        return totalUpgradeCount;
    }

    /// <summary>
    /// Counts prefabs at any tier above 0.
    /// </summary>
    public int getActiveSkillsCount()
    {
        int activeSkillsCount = 0;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if ((int)skillPrefabsList[i].currentTier > 0)
            {
                activeSkillsCount ++;
            }
        }

        return activeSkillsCount;
    }

    /// <summary>
    /// Asks the matching prefab whether it is compatible with the player's choice; a type with no
    /// prefab counts as available.
    /// </summary>
    public bool checkIsSkillAvailableByPlayerSkillChoice(skillBaseClass.skillTypes skillType, skillBaseClass.skillTypes playerChoice)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == skillType)
            {
                return skillPrefabsList[i].checkNotMutualWithSkill(this, playerChoice); 
            }
        }

        return true;


    }

    /// <summary>
    /// Returns 0 when the type has no prefab.
    /// </summary>
    public float getSkillRechargeTime(skillBaseClass.skillTypes type)
    {
        float skillTime = 0;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                skillTime = skillPrefabsList[i].getSkillTotalRechargeTime();
                break;
            }
        }

        return skillTime;
    }

    /// <summary>
    /// Sets the prefab skill to the current madness stage before reading its rank string, so this
    /// call changes that prefab's state as well as reading it.
    /// </summary>
    public string getSkillCustomDetailsString(skillBaseClass.skillTypes type)
    {
        string s = string.Empty;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                skillPrefabsList[i].setSkillToMadnessTier();
                
                s = skillPrefabsList[i].getSkillRankCustomString();

                break;
            }
        }

        return s;
    }


    public string getSkillDescription(skillBaseClass.skillTypes type)
    {
        string s = string.Empty;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                s = skillPrefabsList[i].getSkillDescription();
                break;
            }
        }

        return s;

    }

    public string getSkillUnlockDescription(skillBaseClass.skillTypes type)
    {
        string s = string.Empty;

        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                s = skillPrefabsList[i].getUnlockConditionInfo();
                break;
            }
        }

        return s;
    }

    /// <summary>
    /// Delegates to the prefab's own availability check, passing this controller; false when no
    /// prefab matches.
    /// </summary>
    public bool isSkillAvailableForDisplay(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type)
            {
                return skillPrefabsList[i].checkIsSkillAvailable(this);
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the current tier of the matching skill, or 0 when it is missing or at tier 0.
    /// </summary>
    public int checkPlayerHasSkill(skillBaseClass.skillTypes type)
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            if (skillPrefabsList[i].type == type && (int)skillPrefabsList[i].currentTier > 0)
            {
                return (int)skillPrefabsList[i].currentTier;
            }
        }

        return 0;
    }

    /// <summary>
    /// Saves the unlock for skillToPurchase and sends the upgrade event only if the current stage
    /// already meets the skill's requirement. The selector is then redrawn so the skill moves out
    /// of the locked group. Gold has already been taken by the caller.
    /// </summary>
    public void processRapidSKillUnlock()
    {
		string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillToPurchase);

		gameController.saveSkillData(skillName, 1);

		skillBaseClass.Skilldata skilldetails = collectSkillDetails(skillToPurchase);

        if (activeMadnessTier >= skilldetails.requiredMadnessTier)
        {
            eventManagerRef.DispatchOnUpgradeSkill(skillToPurchase);
        }

        if (selectedActiveSkillButton != null)
        {
            selectedActiveSkillButton.performSetup();
            UpdateSKillSelectorHudDisplay();

            sortSkillListItems();
        }
    }

    /// <summary>
    /// Copies the chosen skill's name, cost and type into the shared shop details, then closes the
    /// selector and switches to the skill library menu, which reads them.
    /// </summary>
    public void rapidUnlockSkill()
    {
        skillBaseClass.Skilldata skilldetails = collectSkillDetails(skillToPurchase);

        gameController.activeShopItemDetails.itemName = skilldetails.skillName[0];
        gameController.activeShopItemDetails.goldCost = skilldetails.goldCost;		
        gameController.activeShopItemDetails.itemType = itemListInfoButton.itemShopTypes.skills;
        gameController.activeShopItemDetails.type = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillToPurchase);

        skillSelectorPanel.StartTransition("Dismiss Back");
        skillSelectorPanel.gameObject.SetActive(false);

        gameController.instance.changeActiveMenu(gameController.menuTypes.skillMenuLibrary);
    }

    /// <summary>
    /// Switches the whole prompt on or off. The cancel and confirm buttons are enabled or disabled
    /// as controls, the background and panel objects are activated or deactivated, and every part
    /// is hidden or shown. Callers that show the prompt hide the parts they do not need afterwards.
    /// </summary>
    public void hideSelectorPrompt(bool hide)
    {
        selectorPromptCancelBtn.controlIsEnabled = !hide;
        selectorPromptConfirmBtn.controlIsEnabled = !hide;

        selectorPromptBG.gameObject.SetActive(!hide);
        selectorPromptPanel.gameObject.SetActive(!hide);

        selectorPromptBG.Hide(hide);
        selectorPromptCancelBtn.Hide(hide);
        selectorPromptConfirmBtn.Hide(hide);
        selectorPromptTitleIcon.Hide(hide);
        selectorPromptPanel.Hide(hide);
        selectorPromptInfoTxt.Hide(hide);
        selectorPromptTitleTxt.Hide(hide);
        selectorPromptSmallTxt.Hide(hide);
        selectorPromptStoreKitBtn.Hide(hide);

        selectorPromptGoldLabelTxt.Hide(hide);
        selectorPromptGoldAmountTxt.Hide(hide);
        selectorPromptGoldIconTxt.Hide(hide);
    }


    /// <summary>
    /// Sets the active skill without any of the tier or counter changes that setActiveSkill makes.
    /// </summary>
    public void activateSpecificSkill(skillBaseClass.skillTypes type)
    {
        currentActiveSkill = type;
        eventManagerRef.DispatchOnChangeActiveSkill(currentActiveSkill);
    }
    
    /// <summary>
    /// Chooses a random skill that is both unlocked and allowed at the current stage; with no such
    /// skill, nothing changes.
    /// </summary>
    public void activateRandomSkill ()  
    {
        List <skillBaseClass.skillTypes> categorySkills01 = new List<skillBaseClass.skillTypes>(10);
        
        for (int v = 0; v < skillButtonPrefabList.Count; v++)
        {
            string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillButtonPrefabList[v].skillType);
            skillBaseClass.Skilldata skilldetails = collectSkillDetails(skillButtonPrefabList[v].skillType);
            
            if (!gameController.retreiveSkillIsUnlocked(skillName))
            {
                continue;
            }

            if (activeMadnessTier < skilldetails.requiredMadnessTier)
            {
                continue;
            }

            categorySkills01.Add(skillButtonPrefabList[v].skillType);
        }

        if (categorySkills01.Count > 0)
        {
            int ranDex = Random.Range(0, categorySkills01.Count);
            currentActiveSkill = categorySkills01[ranDex];
            eventManagerRef.DispatchOnChangeActiveSkill(currentActiveSkill);
            UpdateGameHudDisplay();
        }

    }



    /// <summary>
    /// Runs the action chosen by activeSkillPromptType, after the gold panel and prompt are reset.
    /// </summary>
    public void confirmSkillSelection()
    {
        resetMenuANimations();

        hideSelectorPrompt(true);
        if (activeSkillPromptType == skillPromptTypes.activateSkill)
        {
            for (int i = 0; i < skillPrefabsList.Count; i++)
            {
                if (skillPrefabsList[i].type == skillToPurchase)
                {
                    // Raises the skill one tier, capped at its tier count. With 3 tiers, a skill
                    // at tier 2 goes to 3 and a skill at tier 3 stays at 3.
                    int theTier = (int)skillPrefabsList[i].currentTier + 1;

                    if (theTier > skillPrefabsList[i].skilldetails.numTiers)
                    {
                        theTier = skillPrefabsList[i].skilldetails.numTiers;
                    }

                    skillPrefabsList[i].currentTier = (skillBaseClass.skillTiers)theTier;
                }
            }	

            runnerController player = roundCtrl.GetCharacter();
			player.queSFX(runnerController.soundTypes.defaultBtnSound, Vector3.zero, 1);
        
            currentActiveSkill = skillToPurchase;
            setActiveSkill(currentActiveSkill, selectedActiveSkillButton);

            UpdateSKillSelectorHudDisplay();
            UpdateGameHudDisplay();

			// Activating a skill also closes the selector and resumes the round.
			EventCloseSkillSelector();
			
        }
        else if(activeSkillPromptType == skillPromptTypes.rapidUnlockSkill)
        {
            gameController.instance.PlayOneShotAtPoint(btnBuySound, Camera.main.transform.position, 1);

            // Gold is taken before processRapidSKillUnlock, which only saves the unlock and
            // refreshes the list.
            int skillCost = collectSkillGoldCost(skillToPurchase);
            gameController.instance.modifyPlayerGold(-skillCost);
            
            processRapidSKillUnlock();
        }
        else if (activeSkillPromptType == skillPromptTypes.buyMadnessTier)
        {
            gameController.instance.PlayOneShotAtPoint(btnBuySound, Camera.main.transform.position, 1);

            roundController.playerHasAdvancedMadnessTier = 1;

            // The price is computed before the stage changes, because getAdvanceMadnessTierCost
            // sums costs from the current stage upward.
            int buyMadnessTierCostOfMaxSKill = getAdvanceMadnessTierCost(focusSkillMadnessTierReq);
			
            // Jumps straight to the required stage of the focused skill when it is higher than the
            // current one; otherwise moves forward by madnessTierCollectAmount.
            if (activeMadnessTier < focusSkillMadnessTierReq)
			{
				activeMadnessTier = focusSkillMadnessTierReq;
			}
			else
			{
	            activeMadnessTier += madnessTierCollectAmount;
			}

            gameController.instance.modifyPlayerGold(-buyMadnessTierCostOfMaxSKill);

            sortSkillListItems();
            UpdateSKillSelectorHudDisplay();
            
			// Reset ..
			focusSkillMadnessTierReq = 0;
        }
        else if (activeSkillPromptType == skillPromptTypes.showStoreKit)
        {
            EventShowStoreKit();
        }
    }

    /// <summary>
    /// Closes the selector and opens the store kit menu, recording toSkillSelector as the store's
    /// close method first.
    /// </summary>
    public void EventShowStoreKit()
    {
        resetMenuANimations();
        hideSelectorPrompt(true);
        
        storeKitShopController.storeCloseMethod = storeKitShopController.closeMethod.toSkillSelector;

        skillSelectorPanel.StartTransition("Dismiss Back");
        skillSelectorPanel.gameObject.SetActive(false);

        gameController.instance.changeActiveMenu(gameController.menuTypes.storeKitMenu);
    }

    /// <summary>
    /// Drops any focused stage requirement and hides the prompt; the HUD refresh also puts back the
    /// stage label with the current colour tag.
    /// </summary>
    public void cancelSkillSelection()
    {
		// reset
		focusSkillMadnessTierReq = 0;
		
        resetMenuANimations();

        hideSelectorPrompt(true);
        UpdateSKillSelectorHudDisplay();
    }

    /// <summary>
    /// Waits for the scroll to arrive before opening the prompt. The wait grows with the distance
    /// still to scroll. For example, with 5 items and item 4 selected, the target is 4 / 4 = 1.0;
    /// from position 0.25 the gap is 0.75, so the wait is 0.375 + 0.16 seconds.
    /// </summary>
    private IEnumerator TestScrollerArrivedAtItem()
    {
        // If items are more than 1 flick away, add a buffer to adjust for longer anim times.
        float scrollDiff = Mathf.Abs(skillItemsScroller.ScrollPosition - (skillItemsScroller.SelectedItem.Index / (skillItemsScroller.Count - 1f)));
        float timeWait = scrollDiff * 0.5f;
        
		yield return StartCoroutine(gameController.instance.WaitForRTSeconds(timeWait));
        yield return StartCoroutine(gameController.instance.WaitForRTSeconds(0.16f));

        showSelectorPrompt();
    }

    /// <summary>
    /// Picks the prompt for the selected item. An unlocked skill below its required stage gets the
    /// stage purchase prompt, and an unlocked skill that is allowed gets the activate prompt. A
    /// locked skill gets either the rapid unlock prompt or, when gold is short, the store kit
    /// prompt. A list item without a skill button gets the plain stage purchase prompt.
    /// </summary>
    private void showSelectorPrompt()
    {
        Transform item = skillItemsScroller.SelectedItem.transform;
        skillShopButton skillBtn = item.GetComponent<skillShopButton>();

        if (skillBtn != null)
        {
            skillBaseClass.Skilldata details = collectSkillDetails(skillBtn.skillType);

            // check purchase status
            string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillBtn.skillType);

            if (gameController.retreiveSkillIsUnlocked(skillName))
            {   // show upgrade price gold skill unlock ... or add context for madness 1
                // Records the requirement so the stage prompt prices a jump to it, and turns the
                // stage label red.
                if (activeMadnessTier < details.requiredMadnessTier)
                {
                    focusSkillMadnessTierReq = details.requiredMadnessTier;
                    
                    madnessNumberColorTag = madnessNumberColorTagRED;
                    
                    detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;

                    showBuyMadnessTierPrompt();
                }
                else
                {
                    hideSelectorPrompt(false);

                    selectorPromptGoldLabelTxt.Hide(true);
                    selectorPromptGoldIconTxt.Hide(true);
                    selectorPromptGoldAmountTxt.Hide(true);

                    selectorPromptSmallTxt.Hide(true);
					selectorPromptStoreKitBtn.Hide(true);
                    
                    activeSkillPromptType = skillPromptTypes.activateSkill;
					
					selectorPromptTitleTxt.Text = "[#330047]" + "ACTIVATE SKILL";
                    selectorPromptInfoTxt.Text = details.skillName[0];

					madnessNumberColorTag = "[#FFFFFF]";
					detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;
					
                }
            }

            else
            {   // activate or rapid unlock 

                hideSelectorPrompt(false);
				
				int skillCost = collectSkillGoldCost(skillBtn.skillType);

                // RAPID UNLOCK WITH GOLD
                if (runnerController.playerActiveGold < skillCost)
                {
					showGoldPanelAnimations();
					
					activeSkillPromptType = skillPromptTypes.showStoreKit;

					selectorPromptStoreKitBtn.Hide(false);
					selectorPromptConfirmBtn.Hide(true);
					
					selectorPromptGoldLabelTxt.Hide(false);
					selectorPromptGoldIconTxt.Hide(false);
					selectorPromptGoldAmountTxt.Hide(false);

					selectorPromptGoldAmountTxt.Text = "[#FF0000]" + skillCost.ToString();
					
					selectorPromptTitleTxt.Text = "[#330047]NOT ENOUGH GOLD!";
					selectorPromptInfoTxt.Hide(true);
					
					selectorPromptSmallTxt.Hide(false);
					selectorPromptSmallTxt.Text = "[#FFFFFF]Would you like to get more gold?";
                    
				}
                else
                {
                    showGoldPanelAnimations();
					
					selectorPromptStoreKitBtn.Hide(true);
					selectorPromptConfirmBtn.Hide(false);
                    activeSkillPromptType = skillPromptTypes.rapidUnlockSkill;
                    selectorPromptTitleTxt.Text = "[#330047]RAPID UNLOCK " + details.skillName[0].ToUpper();
                    
                    selectorPromptSmallTxt.Hide(false);
                    selectorPromptInfoTxt.Hide(true);
                    selectorPromptSmallTxt.Text = "[#FFFFFF]Spend gold to unlock this skill?";
                    
					selectorPromptGoldLabelTxt.Hide(false);
					selectorPromptGoldIconTxt.Hide(false);
                    selectorPromptGoldAmountTxt.Hide(false);
                    selectorPromptGoldAmountTxt.Text = "[#330047]" + skillCost.ToString();
                }
                
				madnessNumberColorTag = "[#FFFFFF]";
				detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;
            }
        }
        else
        {   // madness tiers ...
			
			madnessNumberColorTag = "[#FFFFFF]";
			detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;
			
            showBuyMadnessTierPrompt();
        }
    }

    /// <summary>
    /// Price of advancing the stage. With a required stage, each cost from the next stage up to it
    /// is added: from stage 1 to stage 4 this is 10 + 20 + 50 = 80. A required stage at or below
    /// the current one adds nothing. Without one, the cost is the next single stage, clamped to the
    /// last entry.
    /// </summary>
    private int getAdvanceMadnessTierCost(int skillsRequiredTier)
    {
        int buyMadnessTierCostOfMaxSKill = 0;

        if (skillsRequiredTier > 0)
        {
            for (int r = activeMadnessTier + 1; r <= skillsRequiredTier; r++)
            {
                buyMadnessTierCostOfMaxSKill += buyMadnessTierCost[r];
            }
        }
        else
        {
            int madnessDisplayTier = activeMadnessTier + 1;
            madnessDisplayTier = madnessDisplayTier > buyMadnessTierCost.Count - 1 ? buyMadnessTierCost.Count - 1 : madnessDisplayTier;
            buyMadnessTierCostOfMaxSKill = buyMadnessTierCost[madnessDisplayTier];
        }

        return buyMadnessTierCostOfMaxSKill;
    }

    /// <summary>
    /// Shows the stage purchase prompt with the price from getAdvanceMadnessTierCost. It offers the
    /// store kit when gold is short and the purchase otherwise. The title names the required stage
    /// only while that stage is above the current one.
    /// </summary>
    private void showBuyMadnessTierPrompt()
    {
        hideSelectorPrompt(false);
        
        
        selectorPromptGoldLabelTxt.Hide(true);
        selectorPromptGoldIconTxt.Hide(true);
        selectorPromptGoldAmountTxt.Hide(true);

        int buyMadnessTierCostOfMaxSKill = getAdvanceMadnessTierCost(focusSkillMadnessTierReq);

        if (runnerController.playerActiveGold < buyMadnessTierCostOfMaxSKill)
        {
            activeSkillPromptType = skillPromptTypes.showStoreKit;
            
            selectorPromptStoreKitBtn.Hide(false);
            selectorPromptConfirmBtn.Hide(true);
            
            
            selectorPromptGoldLabelTxt.Hide(false);
            selectorPromptGoldIconTxt.Hide(false);
            selectorPromptGoldAmountTxt.Hide(false);

            selectorPromptGoldAmountTxt.Text = "[#FF0000]" + buyMadnessTierCostOfMaxSKill.ToString();
            
            selectorPromptTitleTxt.Text = "[#330047]NOT ENOUGH GOLD!";
            selectorPromptInfoTxt.Hide(true);
            
            selectorPromptSmallTxt.Hide(false);
            selectorPromptSmallTxt.Text = "[#FFFFFF]Would you like to get more gold?";


			showGoldPanelAnimations();
        }
        else
        {
			showGoldPanelAnimations();
			
            selectorPromptStoreKitBtn.Hide(true);
            selectorPromptConfirmBtn.Hide(false);
            activeSkillPromptType = skillPromptTypes.buyMadnessTier;
            
            
            
			if (focusSkillMadnessTierReq > 0 && focusSkillMadnessTierReq > activeMadnessTier)
			{
				selectorPromptTitleTxt.Text = "[#330047]REQUIRES MADNESS STAGE " + focusSkillMadnessTierReq;
				selectorPromptSmallTxt.Text = "[#FFFFFF]Advance to Madness Stage " + focusSkillMadnessTierReq + " ?";
			}
			else
			{
				selectorPromptTitleTxt.Text = "[#330047]ADVANCE MADNESS STAGE";
				selectorPromptSmallTxt.Text = "[#FFFFFF]Advance to the next Madness Stage?";
			}
			
            selectorPromptSmallTxt.Hide(false);
            selectorPromptInfoTxt.Hide(true);
            
            selectorPromptGoldLabelTxt.Hide(false);
            selectorPromptGoldIconTxt.Hide(false);
            selectorPromptGoldAmountTxt.Hide(false);
            selectorPromptGoldAmountTxt.Text = "[#330047]" + buyMadnessTierCostOfMaxSKill.ToString();
        }
    }

    /// <summary>
    /// Opens the stage purchase prompt straight from its own button, with the white stage label.
    /// </summary>
    public void EventPressRapidMadness()
    {
		madnessNumberColorTag = "[#FFFFFF]";
		detailsTxt.Text = madnessNumberColorTag + "CURRENT MADNESS STAGE: " + activeMadnessTier;
		
		showBuyMadnessTierPrompt();
    }

    /// <summary>
    /// Records the pressed skill as the pending pick, moves the selection indicator from the old
    /// button to this one and scrolls to it. The arrival coroutine is stopped and started again, so
    /// rapid presses open only one prompt, timed from the last press.
    /// </summary>
    public void EventPressSkillButton ()
	{
        Transform item = skillItemsScroller.SelectedItem.transform;
        skillShopButton skillBtn = item.GetComponent<skillShopButton>();

		if (skillBtn != null)
        {
		if (skillItemsScroller.SelectedItem != null)
		{	
			prevSelectedItem = skillItemsScroller.SelectedItem.Index;
		}
		
		if (selectedActiveSkillButton != null)
		{
			selectedActiveSkillButton.dontShowSelectionIndicator(true);
			selectedActiveSkillButton = null;
		}
		
		selectedActiveSkillButton = skillBtn;
        skillToPurchase = skillBtn.skillType;
	
		skillBtn.dontShowSelectionIndicator(false);
        skillBtn.buttonEventType = skillShopButton.skillEventType.activeSkill;
        
        }
		
		skillItemsScroller.ScrollToItem(skillItemsScroller.SelectedItem, 1.0f);
        StopCoroutine("TestScrollerArrivedAtItem");
		StartCoroutine("TestScrollerArrivedAtItem");
	}

    /// <summary>
    /// Steps one item left from the larger of the snapped and selected indices. For example,
    /// snapped 3 and selected 2 move the selection to 2. The selection is first forced to item 0
    /// when there is none.
    /// </summary>
    public void scrollListLeft()
    {
        if (skillItemsScroller.SelectedItem == null)
        {
            skillItemsScroller.SetSelectedItem(0);
        }

        int snapIndex = skillItemsScroller.SnappedItem != null ? skillItemsScroller.SnappedItem.Index : 0;
        int selIndex = skillItemsScroller.SelectedItem != null ? skillItemsScroller.SelectedItem.Index : 0;
        int index = snapIndex > selIndex ? snapIndex : selIndex;
            
        if (index > 0)
        {
			HideSelectedItemIndicator();
			
            skillItemsScroller.ScrollToItem(index-1, .5f);
            skillItemsScroller.SetSelectedItem(index - 1);
        }
    }

    /// <summary>
    /// Hides the indicator on the selected button, if the selected item is a skill button.
    /// </summary>
    private void HideSelectedItemIndicator()
    {
        if (skillItemsScroller.SelectedItem != null)
        {
            Transform item = skillItemsScroller.SelectedItem.transform;
            skillShopButton skillBtn = item.GetComponent<skillShopButton>();

            if (skillBtn != null)
            {
                skillBtn.dontShowSelectionIndicator(true);
            }
        }
    }
    
    /// <summary>
    /// Steps one item right from the smaller of the snapped and selected indices. It moves only
    /// while that index is below Count - 2: with 6 items, index 3 moves to 4 and index 4 does not
    /// move.
    /// </summary>
    public void scrollListRight()
    {
        if (skillItemsScroller.SelectedItem == null)
        {
            skillItemsScroller.SetSelectedItem(0);
        }
        int snapIndex = skillItemsScroller.SnappedItem != null ? skillItemsScroller.SnappedItem.Index : 0;
        int selIndex = skillItemsScroller.SelectedItem != null ? skillItemsScroller.SelectedItem.Index : 0;
        int index = snapIndex < selIndex ? snapIndex : selIndex;

        if (index < skillItemsScroller.Count - 2)
        {
			HideSelectedItemIndicator();
			
            skillItemsScroller.ScrollToItem(index+1, .5f);
            skillItemsScroller.SetSelectedItem(index+1);
        }
    }
    
    public void SetIsSelectedSkill(skillShopButton btn)
    {
        selectedActiveSkillButton = btn;
    }

    /// <summary>
    /// Sets and announces the active skill, then adds one to the round's equip counter for that
    /// type. Types not listed in the switch change no counter.
    /// </summary>
    public void setActiveSkill(skillBaseClass.skillTypes type, skillShopButton btn)
    {
        currentActiveSkill = type;
        selectedActiveSkillButton = btn;
        eventManagerRef.DispatchOnChangeActiveSkill(type);
		
		switch (type)
		{
			case skillBaseClass.skillTypes.airJump:
		        roundController.ongoingSkillAirJumpEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.airWalker:
		        roundController.ongoingSkillAirWalkerEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.forcefield:
		        roundController.ongoingSkillForcefieldEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.madnessPulse:
		        roundController.ongoingSkillMadnessPulseEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.slowTime:
		        roundController.ongoingSkillSlowTimeEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.speedBoost:
		        roundController.ongoingSkillSpeedBoostEquipped += 1;	
				break;
			case skillBaseClass.skillTypes.tnt:
		        roundController.ongoingSkillTNTEquipped += 1;	
				break;
		}
    }

    /// <summary>
    /// Does nothing while the time scale is zero or below. Otherwise it pauses the round, brings in
    /// the panel, rebuilds the list and starts the icon's punch rotation.
    /// </summary>
    public void showSkillSelectorMenu()
    {
		if (Time.timeScale <= 0)
		{
			return;
		}
		
        eventManagerRef.DispatchOnPauseRound();

        skillSelectorPanel.gameObject.SetActive(true);
        skillSelectorPanel.StartTransition("Bring In Forward");
        
        // The gold panel's rest position is the panel origin at its current depth. It is set
        // before resetMenuANimations, which moves the panel relative to it.
        goldPanelStartPos = new Vector3(0, 0, goldPanel.transform.localPosition.z);
        resetMenuANimations();

        UpdateSKillSelectorHudDisplay();
        sortSkillListItems();
        
        // Added here and removed in EventCloseSkillSelector, so each opening attaches the list
        // delegate once.
        skillItemsScroller.AddInputDelegate(MyDelegate);

		skillBuyMadnessIconRef.gameObject.transform.rotation = Quaternion.identity;
		PunchRotation.Do(skillBuyMadnessIconRef.gameObject, new Vector3(0, 0, 30), -0.8f, -4.0f);
    }
    
    /// <summary>
    /// Dragging the list hides the selection indicator, since the selection no longer matches the
    /// item in view.
    /// </summary>
    private void MyDelegate(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {   // HIDE SELECTION
            if (skillItemsScroller.SelectedItem != null)
            {
                HideSelectedItemIndicator();
            }
        }
    }
    
	/// <summary>
	/// Stops earlier animations, puts the gold panel goldPanelOffScreen units to the left and
	/// springs it over half a second. The store button is then scaled from zero with an elastic
	/// curve after a half-second delay.
	/// </summary>
	private void showGoldPanelAnimations()
	{
        EZAnimator.instance.Stop(storeKitBtn.gameObject);
        storeKitBtn.Hide(true);
        playerGoldPlusTxt.Hide(true);

        EZAnimator.instance.Stop(goldPanel.gameObject);
        goldPanel.Hide(false);
        goldPanelIcon.Hide(false);
        playerGoldTxt.Hide(false);

        Vector3 startPos = goldPanelStartPos;
        Vector3 destPos = goldPanelStartPos - Vector3.right * goldPanelOffScreen;
        
        goldPanel.transform.localPosition = destPos;
        AnimatePosition.Do(goldPanel.gameObject, EZAnimation.ANIM_MODE.To, destPos, startPos,
                           new EZAnimation.Interpolator(EZAnimation.spring), 0.5f, 0f);

        storeKitBtn.transform.localScale = Vector3.zero;
        storeKitBtn.Hide(false);
        playerGoldPlusTxt.Hide(false);

        AnimateScale.Do(storeKitBtn.gameObject, EZAnimation.ANIM_MODE.To, (Vector3.one * .2f), Vector3.one,
                        new EZAnimation.Interpolator(EZAnimation.elasticOut), 0.8f, 0.5f);
    }

    /// <summary>
    /// Waits six end-of-frame yields before rebuilding the list.
    /// </summary>
    IEnumerator sortSkillSelecterByDelay()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        sortSkillListItems();
    }

    /// <summary>
    /// Reports skill achievements, detaches the list delegate, stops the icon animation and closes
    /// the panel. The resume countdown runs only when the in-game HUD is on.
    /// </summary>
    public void EventCloseSkillSelector()
    {
		GameCenterController.ReportSkillsAchievements();
		
        skillItemsScroller.RemoveInputDelegate(MyDelegate);

		EZAnimator.instance.Stop(skillBuyMadnessIconRef.gameObject);
		
		selectedActiveSkillButton = null;
		
        skillSelectorPanel.StartTransition("Dismiss Back");
        skillSelectorPanel.gameObject.SetActive(false);

        if (showInGameHUD)
        {
            roundCtrl.ShowResumeTxtSequence("GET READY", "GO!");
        }
    }

    private void OnUseLifeContinueSkillController()
    {
        showInGameHUD = true;
    }

    private void OnPlayerDieSkillController()
    {
        showInGameHUD = false;
        UpdateGameHudDisplay();
    }
    
    /// <summary>
    /// A restart clears the stage, active skill, auto selection and saved list index, and turns the
    /// HUD back on.
    /// </summary>
    private void OnRestartRoundSkillController()
    {
		prevSelectedItem = 0;

		showInGameHUD = true;
        useAutoSkillSelection = false;

		activeMadnessTier = defaultStartMadessTier;
        currentActiveSkill = skillBaseClass.skillTypes.none;

        UpdateGameHudDisplay();
    }

    private void resetAcquiredSkills()
    {
        for (int i = 0; i < skillPrefabsList.Count; i++)
        {
            skillPrefabsList[i].resetSkillData();
        }
    }

    /// <summary>
    /// Stops any pending selector reveal by name, which works because it was started by name, and
    /// clears the same per-round state as a restart but leaves the HUD off.
    /// </summary>
    private void OnEndRoundSkillController()
    {
        StopCoroutine("startSkillSelectorReveil");

        selectedActiveSkillButton = null;

        showInGameHUD = false;
        useAutoSkillSelection = false;
		activeMadnessTier = defaultStartMadessTier;
        currentActiveSkill = skillBaseClass.skillTypes.none;

        UpdateGameHudDisplay();
    }

    private void OnEnterMadnessModeSkillController()
    {
    }

    /// <summary>
    /// Each exit from madness mode that does not happen during death raises the stage by
    /// madnessTierCollectAmount. Outside the tutorial, it then either picks a random skill or
    /// starts the delayed selector reveal.
    /// </summary>
    private void OnExitMadnessModeSkillController()
    {
        if (roundCtrl != null && roundCtrl.GetCharacter().currentBehaviour != runnerController.behaviourTypes.dying)
        {
            activeMadnessTier += madnessTierCollectAmount;
            if (!roundController.isTutorial)
            {
	            if (useAutoSkillSelection)
	            {
	                activateRandomSkill();
	            }
	            else
	            {
	                StartCoroutine("startSkillSelectorReveil");
	            }
            }
        }
		
        UpdateGameHudDisplay();
    }


    /// <summary>
    /// Waits 0.3 seconds, then checks at the end of each frame until the character is running or
    /// dying. It opens the selector only if the character is not dying, so a death during the wait
    /// opens no menu.
    /// </summary>
    private IEnumerator startSkillSelectorReveil()
    {
        yield return new WaitForSeconds(0.3f);

        bool isDone = false;

        while (!isDone)
        {
            yield return new WaitForEndOfFrame();
            if (roundCtrl != null)
            {
                if ((roundCtrl.GetCharacter().currentBehaviour == runnerController.behaviourTypes.running) || (roundCtrl.GetCharacter().currentBehaviour == runnerController.behaviourTypes.dying))
                {
                    isDone = true;
                }
            }
        }


        if (roundCtrl != null && roundCtrl.GetCharacter().currentBehaviour != runnerController.behaviourTypes.dying)
        {
            showSkillSelectorMenu();
        }
    }


}
