/*
 * Runs the stash menu, which shows purchased items as a scrolling grid of buttons. Selecting one
 * fills a details panel, and hats, charms and parchments can be equipped. Start or OnEnable lays
 * out the grid either in one call through performSetup or one new button per frame through
 * insertItemsPerFrame, and button and empty-slot instances are kept in two lists between openings
 * for reuse. EventPressItem sets selectedItem; the equip and unequip events then write that item
 * into runnerController's active slots and call updateGearComboGraph, which stores old and new
 * aspect sums in static dictionaries and stamps a start time. Update animates the overlay bars
 * from those values and also slides the scroll arrows in and out, and closing resets the list and
 * panel so the next opening rebuilds from current purchases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class itemStashController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; gives static access to the running controller.
	/// </summary>
	public static itemStashController instance;
	
	/// <summary>
	/// Filled from gameController.instance in Start when left unset in the inspector.
	/// </summary>
	public gameController gameCtrl;
	public AudioClip MenuOffSoundRef;
	public UIScrollList stashListScroller;
	
	/// <summary>
	/// One button per item type laid out so far; resetScrollList deactivates these rather than
	/// destroying them, and the next layout reuses them.
	/// </summary>
	public List<itemStashClass> itemInstanceList = new List<itemStashClass>(100);
	/// <summary>
	/// Empty-slot placeholders that pad the last grid row; taken by index and only grown when a
	/// layout needs more than the list holds.
	/// </summary>
	public List<UIButton> itemSlotInstanceList = new List<UIButton>(100);
	public GameObject itemStashIconHolder;
	public UIListItem shopButtonRef;
	public itemStashClass itemStashPrefab;
	public UIButton itemEquippRef;
	public UIButton itemUnEquippRef;
	public UIButton equipItemHatIcon;
	public UIButton equipItemCharmIcon;
	public UIButton equipItemParchmentIcon;
	public UIButton unEquipItemIcon;
	public UIButton itemStashSlotPrefab;
	
	public SpriteText menuTitleTxt;
	public SpriteText menuStatusTxt;
	public SpriteText detailsItemNameTxt;
	public SpriteText detailsItemInfoTxt;
	public SpriteText detailsItemInfoEffectTxt;
	
	public SpriteText detailsItemViewHintTxt;
	public UIButton detailsPanelRef;
	
	public UIButton backBtn;
	public UIButton upArrow;
	public UIButton downArrow;
	
	public UIListItemContainer itemListContainer;
	public UIListItemContainer titleListContainer;
	
	//grear aspect comp graph
	public UIButton iconMadnessRef;
	public UIButton iconLuckRef;
	public UIButton iconFlamboyanceRef;
	public UIButton iconGoldRef;
	public UIButton iconSafetyRef;
	public UIButton iconMayhemRef;
	
	public UIButton iconMadnessNegativeRef;
	public UIButton iconLuckNegativeRef;
	public UIButton iconGoldNegativeRef;
	public UIButton iconSafetyNegativeRef;
	
	
	public UIButton aspectPlusIcon;
	public UIButton aspectNegativeIcon;
	
	/// <summary>
	/// Summed aspects of the equipped hat, parchment and charm, rebuilt by updateGearComboGraph.
	/// Waste starts at 10, but that method zeroes every key before summing, so the start value
	/// lasts only until the first equip change. Every aspect key an item carries must be one of
	/// these seven, because summing uses += on the indexer and an absent key throws
	/// KeyNotFoundException.
	/// </summary>
	public static Dictionary<itemStashClass.itemAspectTypes, float> activeDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>(7){
		{itemStashClass.itemAspectTypes.gold,0},
		{itemStashClass.itemAspectTypes.madness,0},
		{itemStashClass.itemAspectTypes.safety,0},
		{itemStashClass.itemAspectTypes.luck,0},
		{itemStashClass.itemAspectTypes.flamboyance,0},
		{itemStashClass.itemAspectTypes.mayhem,0},
		{itemStashClass.itemAspectTypes.waste,10}
	};
	
	/// <summary>
	/// Aspect values of the one pressed item for the small details graph; EventPressItem zeroes
	/// every key and adds that item's aspects, so the same rule holds: item keys must already be
	/// present here.
	/// </summary>
	public static Dictionary<itemStashClass.itemAspectTypes, float> detailsItemDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>(7){
		{itemStashClass.itemAspectTypes.gold,0},
		{itemStashClass.itemAspectTypes.madness,0},
		{itemStashClass.itemAspectTypes.safety,0},
		{itemStashClass.itemAspectTypes.luck,0},
		{itemStashClass.itemAspectTypes.flamboyance,0},
		{itemStashClass.itemAspectTypes.mayhem,0},
		{itemStashClass.itemAspectTypes.waste,10}
	};
	
	/// <summary>
	/// Copy of activeDisplayAspects from before the latest equip change. It starts empty and gets
	/// its keys only in updateGearComboGraph, which is also the only place that activates the
	/// overlay, so Update never reads it before it is filled.
	/// </summary>
	public static Dictionary<itemStashClass.itemAspectTypes, float> prevDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>(7);
	
	public UIButton gearAspectOverlay;
	public UIButton BarStashAspectGold;
	public UIButton BarStashAspectMadness;
	public UIButton BarStashAspectSafety;
	public UIButton BarStashAspectLuck;
	
	
	
	
	public GameObject gearAspectSmallHolder;
	public UIButton BarStashSmallAspectGold;
	public UIButton BarStashSmallAspectMadness;
	public UIButton BarStashSmallAspectSafety;
	public UIButton BarStashSmallAspectLuck;
	
	/// <summary>
	/// Bar tints captured in Start; flashAspectBar fades each bar back to its tint after the white
	/// flash.
	/// </summary>
	private Color aspectGoldColor;
	private Color aspectMadnessColor;
	private Color aspectSafetyColor;
	private Color aspectLuckColor;
	/// <summary>
	/// Set by Update while a bar animates to a changed, non-zero value, then consumed once the
	/// animation window ends to flash that bar a single time.
	/// </summary>
	private bool aspectGoldUpdated = false;
	private bool aspectMadnessUpdated = false;
	private bool aspectSafetyUpdated = false;
	private bool aspectLuckUpdated = false;
	
	
	public SpriteText TutorialBackHintTxt;
	public GameObject tutorialMerchantCTA;
	public GameObject tutorialMerchantCTAArrow;
	
	
	/// <summary>
	/// Item whose details are shown; null until the first press, which is why every equip event
	/// checks it first.
	/// </summary>
	private itemStashClass selectedItem;
	/// <summary>
	/// Clone of the selected item's icon under itemStashIconHolder; destroyed before a new one is
	/// made and also by resetScrollList.
	/// </summary>
	private GameObject itemIconInstance;

	/// <summary>
	/// Guards the first layout. Unity runs OnEnable before Start, so the first enable sees false
	/// and leaves the build to Start, while later enables rebuild through showMenuDelay.
	/// </summary>
	private bool hasStarted = false;
	/// <summary>
	/// Resting positions captured in Start before resetMenuANimations pushes the buttons
	/// off-screen; every slide animation is measured from these.
	/// </summary>
	private Vector3 downArrowSTartPos;
	private Vector3 upArrowSTartPos;
	private Vector3 backBtnStartPos;
	
	/// <summary>
	/// Track which arrows are on screen so Update starts a slide only when the state changes, not
	/// on every frame.
	/// </summary>
	private bool downArrowVisible;
	private bool upArrowVisible;
	/// <summary>
	/// Columns per grid row. scaleContentForIpad may change it to 5 or 7 by aspect ratio, and
	/// nothing sets it back to 6.
	/// </summary>
	private float gridSize = 6;
	private float iPadGridSize = 5;
	/// <summary>
	/// Distance in local units between neighbouring grid cells, both across and down.
	/// </summary>
	private float gridSpacing = 35;
	/// <summary>
	/// Depth of empty slots; item buttons sit at itemDepth - 1 so they are one unit nearer than a
	/// slot in the same cell.
	/// </summary>
	private float itemDepth = -1;
	/// <summary>
	/// How far arrows and the back button start or end away from their resting positions when
	/// sliding.
	/// </summary>
	private float arrowOffScreen = 25;
	
	/// <summary>
	/// X scale of a full bar in the overlay graph: a unit value of 1 gives scale 9, and 0.5 gives
	/// 4.5.
	/// </summary>
	private float barMaxScale = 9;
	private float barMaxScaleSmallGrpah = 4;
	/// <summary>
	/// Seconds of real time after updateGearComboGraph at which Update hides the overlay by itself.
	/// </summary>
	private float _autoDismissAspectGraph = 1.25f;
	private float _currentTime;
	/// <summary>
	/// Time.realtimeSinceStartup at the last equip change; real time keeps the animation
	/// independent of Time.timeScale.
	/// </summary>
	private float _realTimeStart;
	/// <summary>
	/// Seconds after _realTimeStart before bars begin to move; Update subtracts it from the elapsed
	/// time.
	/// </summary>
	private float _delayAspectUpdate;
	
	
	/// <summary>
	/// The resting positions must be read before resetMenuANimations moves the buttons, otherwise
	/// every later slide target would include the off-screen offset.
	/// </summary>
	private void Start()
	{
		instance = this;
		aspectGoldColor = BarStashAspectGold.color;
		aspectMadnessColor = BarStashAspectMadness.color;
		aspectSafetyColor = BarStashAspectSafety.color;
		aspectLuckColor = BarStashAspectLuck.color;
		
		TutorialBackHintTxt.gameObject.SetActive(false);
		
		// Sets the column count before anything is laid out, since cell positions and centering
		// depend on gridSize.
		scaleContentForIpad();
		
		downArrowSTartPos = downArrow.transform.position;
		upArrowSTartPos = upArrow.transform.position;
		backBtnStartPos = backBtn.transform.position;
		resetMenuANimations();
		
		
		
		if (gameCtrl == null) gameCtrl = gameController.instance;
		if (!hasStarted)
		{
			// First build happens here rather than in OnEnable, which ran earlier while hasStarted
			// was still false.
			loopInitMenu();
			hasStarted = true;
		}
	}
	
	/// <summary>
	/// Removes the handler added in OnEnable, so repeated enable and disable cycles never leave
	/// more than one subscription.
	/// </summary>
	void OnDisable()
	{
		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
		
		// Stops the colour fade started by showTutorialBackHint.
		if (roundController.isTutorial){
			EZAnimator.instance.Stop(TutorialBackHintTxt);
			
		}
	}
	
	/// <summary>
	/// Closes the stash on the system back button only while the menu is visible and not in
	/// tutorial mode; in the tutorial the button is ignored here.
	/// </summary>
	private void HandleOnAndroidSystemBack()
	{
		if (this.gameObject.activeInHierarchy && !roundController.isTutorial)
			EventCloseStash();
	}
	
	/// <summary>
	/// Subscribes to the Android back event on every enable; only enables after Start has run
	/// rebuild the grid here.
	/// </summary>
	void OnEnable()
	{
		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
		if (hasStarted) {
			StartCoroutine("showMenuDelay");
			updateDetailsPanelHint();
		}	
		
	}
	
	/// <summary>
	/// Shows the tutorial back hint and restarts its fade between a light and a darker tint. Any
	/// fade already running is stopped first so two animations never drive the colour at once.
	/// </summary>
	public void showTutorialBackHint()
	{
		TutorialBackHintTxt.gameObject.SetActive(true);
		TutorialBackHintTxt.Hide(false);
		EZAnimator.instance.Stop(TutorialBackHintTxt);
		FadeText.Do(TutorialBackHintTxt,EZAnimation.ANIM_MODE.FromTo,new Color(251/255.0f,232/255.0f,203/255.0f),new Color(171/255.0f,131/255.0f,70/255.0f),EZAnimation.sinusInOut,-0.6f);
	}
	
	/// <summary>
	/// Shows the merchant call-to-action with a pulsing arrow, scaled between 1 and 1.1, only while
	/// the first-time shop tutorial flag is set.
	/// </summary>
	public void showMerchantCTA()
	{
		if(gameController.showFirstTimeTutorialShop){
			tutorialMerchantCTA.SetActive(true);
			AnimateScale.Do(tutorialMerchantCTAArrow,EZAnimation.ANIM_MODE.FromTo,Vector3.one,Vector3.one*1.1f,EZAnimation.sinusInOut,-0.4f);
		}
	}
	
	
	/// <summary>
	/// Prepares the entry animations after a layout. The back button is placed 25 units right of
	/// its rest spot and springs back over 0.5 s unless the first-time shop tutorial hides it. Both
	/// scroll arrows are then parked off-screen and hidden.
	/// </summary>
	private void setupMenuAnimations()
	{
		EZAnimator.instance.Stop(backBtn.gameObject);
		EZAnimator.instance.Stop(tutorialMerchantCTAArrow);
		
		Vector3 dest = backBtnStartPos;
		Vector3 initPos = backBtnStartPos+Vector3.right*arrowOffScreen;
		backBtn.transform.position = initPos;
		
		if (gameController.showFirstTimeTutorialShop){
			backBtn.gameObject.SetActive(false);
		}else{
			tutorialMerchantCTA.SetActive(false);
			backBtn.gameObject.SetActive(true);
			AnimatePosition.Do (backBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,initPos,dest,EZAnimation.spring,0.5f);
		}
		
		// In tutorial mode the back hint appears unless itemQuePromptCycle.tutorialModeShowStash
		// is set; outside the tutorial it is hidden and disabled.
		if (roundController.isTutorial){
			if (!itemQuePromptCycle.tutorialModeShowStash)
				showTutorialBackHint();
		}else{
			TutorialBackHintTxt.Hide(true);
			TutorialBackHintTxt.gameObject.SetActive(false);
		}
		
		// Cleared together with the hides below; if the flags stayed true, Update would treat the
		// arrows as shown and never slide them back in.
		downArrowVisible = false;
		upArrowVisible = false;
		
		downArrow.Hide(true);
		downArrow.transform.position = downArrowSTartPos - Vector3.up * arrowOffScreen;
		
		upArrow.Hide(true);
		upArrow.transform.position = upArrowSTartPos + Vector3.up * arrowOffScreen;
	}
	
	/// <summary>
	/// Snaps the back button and arrows to their off-screen start points and hides the arrows, with
	/// no animation.
	/// </summary>
	public void resetMenuANimations()
	{
		backBtn.transform.position = backBtnStartPos+Vector3.right*arrowOffScreen;
		downArrow.transform.position = downArrowSTartPos - Vector3.up * arrowOffScreen;
		upArrow.transform.position = upArrowSTartPos + Vector3.up * arrowOffScreen;
		
		upArrow.Hide(true);
		downArrow.Hide(true);
	}


    /// <summary>
    /// Rebuild path for every enable after the first. After the end of the frame it reapplies the
    /// column count, then takes the per-frame build when there are more purchases than buttons and
    /// more than 3 purchases. Example: 10 purchased with 6 buttons from an earlier opening goes to
    /// insertItemsPerFrame, while 3 purchased always goes to initMenu.
    /// </summary>
    IEnumerator showMenuDelay()
    {
        yield return new WaitForEndOfFrame();
        scaleContentForIpad();
        if (itemInstanceList.Count < gameController.retreievePurchasedItemCount() && gameController.retreievePurchasedItemCount() > 3) {
			// Centers the grid horizontally: half of gridSize times gridSpacing, so 6 * 35 / 2 =
			// 105 units to the left.
			itemListContainer.transform.localPosition = new Vector3(-(gridSize * gridSpacing) / 2,itemListContainer.transform.localPosition.y,itemListContainer.transform.localPosition.z);
       		stashListScroller.transform.parent.localPosition = new Vector3(-40,stashListScroller.transform.parent.localPosition.y,stashListScroller.transform.parent.localPosition.z);
            StartCoroutine("insertItemsPerFrame");
        } else {
            initMenu();
        }
    }

    /// <summary>
    /// Scrolls to the last entry of the list over 0.4 seconds.
    /// </summary>
    public void scrollListDown()
    {
        stashListScroller.ScrollToItem(stashListScroller.Count - 1, 0.4f);
    }

    /// <summary>
    /// Scrolls back to the first entry of the list over 0.4 seconds.
    /// </summary>
    public void scrollListUp()
    {
        stashListScroller.ScrollToItem(0, 0.4f);
    }

    //animates and shows on screen info arrows
    bool checkToShowArrows()
    {
        // Arrows are shown only when the grid has more than 3 rows, where rows = ceil(purchases /
        // gridSize). With 6 columns, 18 purchases make 3 rows and no arrows, while 19 make 4 rows
        // and show them.
        int amount = gameController.retreievePurchasedItemCount();
        float yCount = Mathf.Ceil((float)amount / gridSize);
        if (yCount > 3)
            return true;
        return false;
    }
	
	/// <summary>
	/// Sets one overlay bar's width partway from startVal to destVal. Only values above 1 are
	/// capped. When start and end are equal the bar is left alone, since updateGearComboGraph
	/// already drew it at that value.
	/// </summary>
	private void UpdateAspectMeter(UIButton bar,float startVal, float destVal, float t){
		if(startVal!=destVal){
			float tempVal = Mathf.Lerp(startVal,destVal,t);
			tempVal = tempVal > 1 ? 1 : tempVal;
			bar.transform.localScale = new Vector3(barMaxScale*tempVal, bar.transform.localScale.y, bar.transform.localScale.z);
		}
	}
	
	/// <summary>
	/// Fades the bar to white over 0.2 s, then back to its own colour; the second call passes
	/// flashTime again as its last argument, which places it after the first fade.
	/// </summary>
	private void flashAspectBar(UIButton bar, Color dest){
		float flashTime = 0.2f;
		FadeSprite.Do(bar, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, flashTime);
		FadeSprite.Do(bar, EZAnimation.ANIM_MODE.To, dest, EZAnimation.linear, flashTime, flashTime);
	}

    /// <summary>
    /// Each frame handles two independent jobs: the equip-change animation of the overlay graph
    /// while it is active, and the scroll arrows while the grid is tall enough.
    /// </summary>
    void Update()
    {
		
		if(gearAspectOverlay.gameObject.activeSelf){
			_currentTime = Time.realtimeSinceStartup-_realTimeStart;
			// Bars move while total elapsed time is between _delayAspectUpdate and 0.5 s.
			// timeSample is twice the time since the delay, so with no delay 0.5 s maps to 1 and
			// at 0.25 s each bar is halfway from its old to its new value.
			if(_currentTime <= 0.5 && _currentTime>=_delayAspectUpdate){
				float tempTime = _currentTime-_delayAspectUpdate;
				float timeSample = tempTime*2;
				timeSample = tempTime>1?1:timeSample;
				
				// Each aspect sum, new and previous, is converted to a display unit before
				// lerping; a bar is flagged to flash only when its unit value changed and is not
				// zero.
				float val = endRoundMenuController.CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.gold]);
				float valPrev = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.gold]);
				aspectGoldUpdated = val != valPrev && Mathf.Abs(val) > 0?true:false;
				UpdateAspectMeter(BarStashAspectGold,valPrev,val,timeSample);
				val = endRoundMenuController.CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.madness]);
				valPrev = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.madness]);
				aspectMadnessUpdated = val != valPrev && Mathf.Abs(val) > 0?true:false;
				UpdateAspectMeter(BarStashAspectMadness,valPrev,val,timeSample);
				val = endRoundMenuController.CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.safety]);
				valPrev = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.safety]);
				aspectSafetyUpdated = val != valPrev && Mathf.Abs(val) > 0?true:false;
				UpdateAspectMeter(BarStashAspectSafety,valPrev,val,timeSample);
				val = endRoundMenuController.CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.luck]);
				valPrev = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.luck]);
				aspectLuckUpdated = val != valPrev && Mathf.Abs(val) > 0?true:false;
				UpdateAspectMeter(BarStashAspectLuck,valPrev,val,timeSample);
			}else{
				if (aspectGoldUpdated){
					aspectGoldUpdated = false;
					flashAspectBar(BarStashAspectGold,aspectGoldColor);
				}
				
				if (aspectMadnessUpdated){
					aspectMadnessUpdated = false;
					flashAspectBar(BarStashAspectMadness,aspectMadnessColor);
				}
				
				if (aspectSafetyUpdated){
					aspectSafetyUpdated = false;
					flashAspectBar(BarStashAspectSafety,aspectSafetyColor);
				}
				
				if (aspectLuckUpdated){
					aspectLuckUpdated = false;
					flashAspectBar(BarStashAspectLuck,aspectLuckColor);
				}
				
				if (_currentTime>_autoDismissAspectGraph)
					gearAspectOverlay.gameObject.SetActive(false);
			}
		}
		
        // Arrow handling only applies past 3 rows; with fewer rows the arrows stay hidden where
        // setupMenuAnimations left them.
        if (checkToShowArrows())
        {
            // A ScrollPosition of 0 is the top. Past 0.05 there is content above, so the up arrow
            // drops in from 25 units higher with a 1 s bounce, and back at the top it slides out
            // in 0.1 s.
            if (stashListScroller.ScrollPosition > 0.05f)
            {
                if (!upArrowVisible)
                {
                    if (upArrow.IsHidden()){
                        upArrow.Hide(false);
                    }
						

                    upArrowVisible = true;
                    Vector3 dest = upArrowSTartPos;
                    Vector3 initPos = upArrowSTartPos + (Vector3.up * arrowOffScreen);
					
					// Stopping the running slide first lets a reversal start cleanly from the
					// other end.
					EZAnimator.instance.Stop(upArrow.gameObject);
					AnimatePosition.Do (upArrow.gameObject,EZAnimation.ANIM_MODE.FromTo,initPos,dest,EZAnimation.bounceOut,1.0f);
                }
            }
            else
            {
                if (upArrowVisible)
                {
                    upArrowVisible = false;
                    Vector3 dest = upArrowSTartPos + (Vector3.up * arrowOffScreen);
                    Vector3 initPos = upArrowSTartPos;
					EZAnimator.instance.Stop(upArrow.gameObject);
					AnimatePosition.Do (upArrow.gameObject,EZAnimation.ANIM_MODE.FromTo,initPos,dest,EZAnimation.linear,0.1f);
                }
            }

            // The same rule at the bottom: below 0.95 there is more content further down, so the
            // down arrow rises in from 25 units lower, and at the end it slides out again.
            if (stashListScroller.ScrollPosition < 0.95f)
            {
                if (!downArrowVisible)
                {
					if (downArrow.IsHidden()){
						downArrow.Hide(false);
					}
                    downArrowVisible = true;
                    Vector3 dest = downArrowSTartPos;
                    Vector3 initPos = downArrowSTartPos - (Vector3.up * arrowOffScreen);
					EZAnimator.instance.Stop(downArrow.gameObject);
					AnimatePosition.Do (downArrow.gameObject,EZAnimation.ANIM_MODE.FromTo,initPos,dest,EZAnimation.bounceOut,1.0f);
                }
            }
            else
            {
                if (downArrowVisible)
                {
					if (downArrow.IsHidden()){
						downArrow.Hide(false);
					}
                    downArrowVisible = false;
                    Vector3 dest = downArrowSTartPos - (Vector3.up * arrowOffScreen);
                    Vector3 initPos = downArrowSTartPos;
					EZAnimator.instance.Stop(downArrow.gameObject);
					AnimatePosition.Do (downArrow.gameObject,EZAnimation.ANIM_MODE.FromTo,initPos,dest,EZAnimation.linear,0.1f);
                }
            }
        }
    }

    /// <summary>
    /// First build from Start: with no buttons yet and more than 3 purchases the instantiation is
    /// spread over frames, otherwise the layout goes through initMenu.
    /// </summary>
    private void loopInitMenu()
    {
        updateDetailsPanelHint();
        if (itemInstanceList.Count < 1 && gameController.retreievePurchasedItemCount() > 3)
        {
            StartCoroutine("insertItemsPerFrame");
        }
        else
        {
            initMenu();
        }
    }

    /// <summary>
    /// Builds the grid at a pace of one new button per frame. The order is: hide and reset the
    /// menu, sort purchases, attach the container to the scroll list, place items row by row, pad
    /// the last row with empty slots, then put the shop button below the grid. Only newly made
    /// buttons yield; reused ones are placed within the same frame.
    /// </summary>
    IEnumerator insertItemsPerFrame()
    {
        shopButtonRef.Hide(true);
        upArrow.Hide(true);
        downArrow.Hide(true);
        menuStatusTxt.Hide(true);
        resetDetailPanel();
        setupMenuAnimations();
        menuStatusTxt.Hide(true);
        
        // Deactivates every button and slot from the previous layout; only those taken again below
        // are reactivated.
        resetScrollList();
        resetDetailPanel();
        List<itemStashClass.itemData> sortedItems = SortStashItems();

        stashListScroller.AddItem(itemListContainer);
        itemListContainer.transform.localPosition = new Vector3(-(gridSize * gridSpacing) / 2, itemListContainer.transform.localPosition.y, itemListContainer.transform.localPosition.z);
        stashListScroller.transform.parent.localPosition = new Vector3(-40, stashListScroller.transform.parent.localPosition.y, stashListScroller.transform.parent.localPosition.z);
        float gridX = 0;
        float gridY = 0;
        int counter = 0;
        for (int i = 0; i < sortedItems.Count; i++)
        {
            itemStashClass item = null;
            // Cell position is the column times 35 across and the row times 35 down (negative y),
            // at itemDepth - 1. Example with 6 columns: the item at i = 7 lands in column 1, row
            // 1, at (35, -35).
            Vector3 pos = new Vector3(gridX * gridSpacing, -(gridY * gridSpacing), itemDepth - 1);

            // A type with no button gets a new instance, named after its enum value and given this
            // controller. Types that already have one reuse instances from itemInstanceList in
            // list order through counter.
            if (!itemExist(sortedItems[i].type))
            {
                item = (itemStashClass)Instantiate(itemStashPrefab);
                string itemTypeStr = System.Enum.GetName(typeof (itemStashClass.itemStashType), sortedItems[i].type);
                item.transform.name = "itemStashButton_" + itemTypeStr;
                item.itemDisplayIndex = i;
                itemInstanceList.Add(item);
				itemStashClass.itemData data = sortedItems[i];
                item.itemType = sortedItems[i].type;
                item.itemGroupType = sortedItems[i].groupType;
                item.activeItemData = data;
                itemListContainer.MakeChild(item.gameObject);
                item.gameObject.transform.localPosition = pos;
                item.assignItemController(this);
                // Yields after each new instance, so a large first build is spread across frames.
                yield return new WaitForEndOfFrame();
            }
            else
            {
                item = itemInstanceList[counter];
                item.itemDisplayIndex = i;
                itemStashClass.itemData data = sortedItems[i];
                item.itemType = sortedItems[i].type;
                item.itemGroupType = sortedItems[i].groupType;
                item.activeItemData = data;
                item.gameObject.gameObject.SetActive(true);

                itemListContainer.MakeChild(item.gameObject);
                item.gameObject.transform.localPosition = pos;
                counter++;
            }
            // Advances the column and wraps to the next row after gridSize items.
            gridX++;
            if (gridX >= gridSize)
            {
                gridX = 0;
                gridY++;
            }
        }

        //insert remainders
        float remainder = gridSize - gridX;
        // Counts the empty cells left in the last row. With 6 columns and 8 items, gridX ends at
        // 2, so 4 slots fill columns 2 to 5 of row 1; with 12 items the row is full, gridX is 0,
        // and no slot is added.
        remainder = gridX == 0 ? 0 : remainder;
        // With no purchases a full row of gridSize empty slots is drawn on row 0.
        if (sortedItems.Count < 1)// no items instantiated lower the remainder so it does not add over the lowest amount
            remainder = gridSize;
        if (((remainder > 0 && gridX > 0)) || sortedItems.Count < 1)
        {
            for (int i = 0; i < remainder; i++)
            {
                Vector3 pos = new Vector3(gridX * gridSpacing, -(gridY * gridSpacing), itemDepth);
                // Slot instances are taken by index; a new one is made only when the list is
                // shorter than the number of slots needed.
                if (i >= itemSlotInstanceList.Count)
                {
                    UIButton itemSlot = (UIButton)Instantiate(itemStashSlotPrefab);
                    itemSlotInstanceList.Add(itemSlot);
                    itemListContainer.MakeChild(itemSlot.gameObject);
                    itemSlot.gameObject.transform.localPosition = pos;
                }
                else
                {
                    itemSlotInstanceList[i].gameObject.SetActive(true);
                    itemListContainer.MakeChild(itemSlotInstanceList[i].gameObject);
                    itemSlotInstanceList[i].gameObject.transform.localPosition = pos;
                }
                gridX++;
            }
        }

        // Deactivates slot instances from index remainder up to the item count, for as many of
        // those entries as exist.
        if (remainder < sortedItems.Count)
        {
            for (int i = (int)remainder; i < sortedItems.Count; i++)
            {
                if (i < itemSlotInstanceList.Count && itemSlotInstanceList[i] != null)
                    itemSlotInstanceList[i].gameObject.SetActive(false);
            }
        }


        shopButtonRef.Hide(false);
        // The shop button is added only if its parent is not named Mover. Its y is one row height
        // below the container per row of items, plus 6: 8 items over 6 columns give ceil(8/6) = 2
        // rows, so 70 + 6 units down. An empty stash counts as one row, matching its row of empty
        // slots.
        if (shopButtonRef.transform.parent == null || shopButtonRef.transform.parent.name != "Mover")
        {
            stashListScroller.AddItem(shopButtonRef);
            int itemCount = sortedItems.Count;
            if (itemCount < 1) itemCount = 1;
            float posY = itemListContainer.transform.localPosition.y - Mathf.Ceil((float)itemCount / gridSize) * gridSpacing;
            stashListScroller.UpdateCamera();
            shopButtonRef.transform.localPosition = new Vector3(0, posY - 6, shopButtonRef.transform.localPosition.z);
        }
        // Reapplies the horizontal centering and the list offset once the shop button has been
        // added.
        itemListContainer.transform.localPosition = new Vector3(-(gridSize * gridSpacing) / 2, itemListContainer.transform.localPosition.y, itemListContainer.transform.localPosition.z);
        stashListScroller.transform.parent.localPosition = new Vector3(-40, stashListScroller.transform.parent.localPosition.y, stashListScroller.transform.parent.localPosition.z);
		
		// If an item was preselected elsewhere, it is pressed a few frames later through
		// preselectItemDelay.
		if (gameController.preselectedStashItem != itemStashClass.itemStashType.none )
			StartCoroutine("preselectItemDelay");
			
			
    }

    /// <summary>
    /// Clears the details panel and hides the controls, then lays out the grid through performSetup
    /// after a short wait. The wait is 0.1 s of real time with a loading message when no buttons
    /// exist and there are more than 5 purchases, and otherwise one end of frame.
    /// </summary>
    private void initMenu()
    {
        shopButtonRef.Hide(true);
        upArrow.Hide(true);
        downArrow.Hide(true);
        detailsItemNameTxt.Text = string.Empty;
        detailsItemInfoTxt.Text = string.Empty;
        detailsItemInfoEffectTxt.Text = string.Empty;
        itemEquippRef.Hide(true);
        itemUnEquippRef.Hide(true);
		equipItemCharmIcon.Hide(true);
		equipItemHatIcon.Hide(true);
		unEquipItemIcon.Hide(true);
		equipItemParchmentIcon.Hide(true);
        if (itemInstanceList.Count < 1 && gameController.retreievePurchasedItemCount() > 5)
        {
            menuStatusTxt.Text = "LOADING ITEMS...";
            menuStatusTxt.Hide(false);
            StartCoroutine("performSetupByDelay");
        }
        else
        {
            StartCoroutine("performOtherSetupByDelay");
        }
        updateDetailsPanelHint();
    }

    /// <summary>
    /// Shows the details hint text only when at least one item has been purchased.
    /// </summary>
    private void updateDetailsPanelHint()
    {
        if (gameController.retreievePurchasedItemCount() > 0)
        {
            detailsItemViewHintTxt.gameObject.SetActive(true);
        }
        else
        {
            detailsItemViewHintTxt.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 0.1 s through gameCtrl.WaitForRTSeconds before performSetup, so the loading text is up
    /// for that time.
    /// </summary>
    IEnumerator performSetupByDelay()
    {
        yield return StartCoroutine(gameCtrl.WaitForRTSeconds(0.1f));
        performSetup();
    }

    IEnumerator performOtherSetupByDelay()
    {
        yield return new WaitForEndOfFrame();
        performSetup();
    }

    /// <summary>
    /// Empties the details panel: text cleared, equip, unequip and group icons hidden, small aspect
    /// graph hidden, and the hint shown again.
    /// </summary>
    private void resetDetailPanel()
    {
        detailsItemNameTxt.Text = string.Empty;
        detailsItemInfoTxt.Text = string.Empty;
        detailsItemInfoEffectTxt.Text = string.Empty;
        itemEquippRef.Hide(true);
        itemUnEquippRef.Hide(true);
		equipItemHatIcon.Hide(true);
		equipItemCharmIcon.Hide(true);
		unEquipItemIcon.Hide(true);
		equipItemParchmentIcon.Hide(true);
        detailsItemViewHintTxt.gameObject.SetActive(true);
		gearAspectSmallHolder.SetActive(false);
    }

    /// <summary>
    /// Builds the display order of purchased items. Every enum value but none is looked up in
    /// itemStashClass.itemDataList, and those with data and a purchase record get their saved time
    /// and go into a bucket by group. Each bucket is sorted with itemStashComparer, then the
    /// buckets are joined as hats, parchments, charms and normal items. A group outside these four
    /// cases matches no branch, so that item is left out.
    /// </summary>
    private List<itemStashClass.itemData> SortStashItems()
    {
        List<itemStashClass.itemData> returnList = new List<itemStashClass.itemData>(100);

        List<itemStashClass.itemData> hatList = new List<itemStashClass.itemData>(100);
        List<itemStashClass.itemData> charmList = new List<itemStashClass.itemData>(100);
        List<itemStashClass.itemData> parchmentList = new List<itemStashClass.itemData>(100);
        List<itemStashClass.itemData> miscList = new List<itemStashClass.itemData>(100);

        foreach (itemStashClass.itemStashType item in Enum.GetValues(typeof(itemStashClass.itemStashType)))
        {
            if (item != itemStashClass.itemStashType.none)
            {
                string itemTypeStr = System.Enum.GetName(typeof(itemStashClass.itemStashType), item);
                itemStashClass.itemData itemData = collectItemData(item);
				
                if (itemData != null && gameController.retreiveItemHasBeenPurchased(itemTypeStr))
                {
					// The saved time is written onto the shared entry from itemDataList before the
					// buckets are sorted.
					itemData.timeStamp = gameController.collectItemSavedTime(itemTypeStr);
                    switch (itemData.groupType)
                    {
                        case itemStashClass.itemGroup.hat: { hatList.Add(itemData); break; }
                        case itemStashClass.itemGroup.charm: { charmList.Add(itemData); break; }
                        case itemStashClass.itemGroup.parchment: { parchmentList.Add(itemData); break; }
                        case itemStashClass.itemGroup.normal: { miscList.Add(itemData); break; }
                    }
                }
            }
        }
        hatList.Sort(new itemStashComparer());
        charmList.Sort(new itemStashComparer());
        parchmentList.Sort(new itemStashComparer());
        miscList.Sort(new itemStashComparer());
        returnList.AddRange(hatList);
        returnList.AddRange(parchmentList);
        returnList.AddRange(charmList);
        returnList.AddRange(miscList);
        return returnList;
    }

    /// <summary>
    /// Does the same layout as insertItemsPerFrame in a single call. It has no yields, attaches the
    /// container to the scroll list only after items and slots are placed, and runs
    /// setupMenuAnimations at the end. It does not call resetScrollList itself.
    /// </summary>
    private void performSetup()
    {
        menuStatusTxt.Hide(true);
        resetDetailPanel();
        List<itemStashClass.itemData> sortedItems = SortStashItems();

        float gridX = 0;
        float gridY = 0;
        int counter = 0;
        for (int i = 0; i < sortedItems.Count; i++)
        {
            itemStashClass item = null;
            Vector3 pos = new Vector3(gridX * gridSpacing, -(gridY * gridSpacing), itemDepth - 1);

            if (!itemExist(sortedItems[i].type))
            {
                item = (itemStashClass)Instantiate(itemStashPrefab);
                string itemTypeStr = System.Enum.GetName(typeof (itemStashClass.itemStashType), sortedItems[i].type);
                item.transform.name = "itemStashButton_" + itemTypeStr;
                itemInstanceList.Add(item);
                item.itemDisplayIndex = i;
                itemStashClass.itemData data = sortedItems[i];
                item.itemType = sortedItems[i].type;
                item.itemGroupType = sortedItems[i].groupType;
                item.activeItemData = data;
                itemListContainer.MakeChild(item.gameObject);
                item.gameObject.transform.localPosition = pos;
                item.assignItemController(this);
            }
            else
            {
                item = itemInstanceList[counter];
                item.itemDisplayIndex = i;
                itemStashClass.itemData data = sortedItems[i];
                item.itemType = sortedItems[i].type;
                item.itemGroupType = sortedItems[i].groupType;
                item.activeItemData = data;
                item.gameObject.gameObject.SetActive(true);

                itemListContainer.MakeChild(item.gameObject);
                item.gameObject.transform.localPosition = pos;
                counter++;
            }
            gridX++;
            if (gridX >= gridSize)
            {
                gridX = 0;
                gridY++;
            }
        }

        //insert remainders
        float remainder = gridSize - gridX;
        // Uses the same padding rule as the per-frame build: the empty cells left in the last row,
        // or none when that row is full.
        remainder = gridX == 0 ? 0 : remainder;
        if (sortedItems.Count < 1)// no items instantiated lower the remainder so it does not add over the lowest amount
            remainder = gridSize;
        if (((remainder > 0 && gridX > 0)) || sortedItems.Count < 1)
        {
            for (int i = 0; i < remainder; i++)
            {
                Vector3 pos = new Vector3(gridX * gridSpacing, -(gridY * gridSpacing), itemDepth);
                if (i >= itemSlotInstanceList.Count)
                {
                    UIButton itemSlot = (UIButton)Instantiate(itemStashSlotPrefab);
                    itemSlotInstanceList.Add(itemSlot);
                    itemListContainer.MakeChild(itemSlot.gameObject);
                    itemSlot.gameObject.transform.localPosition = pos;
                }
                else
                {
                    itemSlotInstanceList[i].gameObject.SetActive(true);
                    itemListContainer.MakeChild(itemSlotInstanceList[i].gameObject);
                    itemSlotInstanceList[i].gameObject.transform.localPosition = pos;
                }
                gridX++;
            }
        }

        // The container joins the scroll list after its cells are placed, whereas the per-frame
        // build attaches it first.
        stashListScroller.AddItem(itemListContainer);
        itemListContainer.transform.localPosition = new Vector3(-(gridSize * gridSpacing) / 2, itemListContainer.transform.localPosition.y, itemListContainer.transform.localPosition.z);
        stashListScroller.transform.parent.localPosition = new Vector3(-40, stashListScroller.transform.parent.localPosition.y, stashListScroller.transform.parent.localPosition.z);

        if (remainder < sortedItems.Count)
        {
            for (int i = (int)remainder; i < sortedItems.Count; i++)
            {
                if (i < itemSlotInstanceList.Count && itemSlotInstanceList[i] != null)
                    itemSlotInstanceList[i].gameObject.SetActive(false);
            }
        }


        shopButtonRef.Hide(false);
        // The shop button goes ceil(count / gridSize) rows plus 6 units below the grid; this path
        // makes no UpdateCamera call.
        if (shopButtonRef.transform.parent == null || shopButtonRef.transform.parent.name != "Mover")
        {
            stashListScroller.AddItem(shopButtonRef);
            int itemCount = sortedItems.Count;
            if (itemCount < 1) itemCount = 1;
            float posY = itemListContainer.transform.localPosition.y - Mathf.Ceil((float)itemCount / gridSize) * gridSpacing;
            shopButtonRef.transform.localPosition = new Vector3(0, posY - 6, shopButtonRef.transform.localPosition.z);
        }
        // Entry animations start only once the layout is finished.
        setupMenuAnimations();
		if (gameController.preselectedStashItem != itemStashClass.itemStashType.none )
			StartCoroutine("preselectItemDelay");
        
    }
	
	/// <summary>
	/// Waits three end-of-frame points so the newly laid-out buttons have been through several
	/// frames before the preselected one is pressed.
	/// </summary>
	private IEnumerator preselectItemDelay()
	{
		yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        preselectStashItem(gameController.preselectedStashItem);
	}

    //handles updating of aspects comp gear graph
	private void updateGearComboGraph(){
		aspectGoldUpdated = false;
		aspectMadnessUpdated = false;
		aspectSafetyUpdated = false;
		aspectLuckUpdated = false;
		
		_realTimeStart = Time.realtimeSinceStartup;
		
		// Keys are copied to a list first because the loop writes to the dictionary, which would
		// break an enumeration over its own Keys.
		List<itemStashClass.itemAspectTypes> keyList = new List<itemStashClass.itemAspectTypes>(activeDisplayAspects.Keys);
		foreach(var key in keyList)
		{
			prevDisplayAspects[key] = activeDisplayAspects[key];
			activeDisplayAspects[key] = 0;
		}
		
		// collectItemData returns null for a type missing from itemDataList, and such a slot then
		// adds nothing.
		itemStashClass.itemData hatData = collectItemData(runnerController.activeHatItem);
		itemStashClass.itemData parchData = collectItemData(runnerController.activeParchmentItem);
		itemStashClass.itemData charmData = collectItemData(runnerController.activeCharmItem);
		
		//first hat
		if(hatData != null)
		{
			foreach(KeyValuePair<itemStashClass.itemAspectTypes,float>kvp in hatData.itemAspects)
			{
				activeDisplayAspects[kvp.Key] += kvp.Value;
			}
		}
		
		if(parchData != null)
		{
			foreach(KeyValuePair<itemStashClass.itemAspectTypes,float>kvp in parchData.itemAspects)
			{
				activeDisplayAspects[kvp.Key] += kvp.Value;
			}
		}
		
		
		if(charmData != null)
		{
			foreach(KeyValuePair<itemStashClass.itemAspectTypes,float>kvp in charmData.itemAspects)
			{
				activeDisplayAspects[kvp.Key] += kvp.Value;
			}
		}
		
		// Bars start at the old values, so the animation has a point to grow or shrink from.
		float goldVal = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.gold]);
		BarStashAspectGold.transform.localScale = new Vector3(barMaxScale*goldVal, BarStashAspectGold.transform.localScale.y, BarStashAspectGold.transform.localScale.z);
		float madnessVal = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.madness]);
		BarStashAspectMadness.transform.localScale = new Vector3(barMaxScale*madnessVal, BarStashAspectMadness.transform.localScale.y, BarStashAspectMadness.transform.localScale.z);
		float safetyVal = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.safety]);
		BarStashAspectSafety.transform.localScale = new Vector3(barMaxScale*safetyVal, BarStashAspectSafety.transform.localScale.y, BarStashAspectSafety.transform.localScale.z);
		float luckVal = endRoundMenuController.CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.luck]);
		BarStashAspectLuck.transform.localScale = new Vector3(barMaxScale*luckVal, BarStashAspectLuck.transform.localScale.y, BarStashAspectLuck.transform.localScale.z);
		gearAspectOverlay.gameObject.SetActive(true);
	}

    /// <summary>
    /// Linear search for a button whose item data has the given type, skipping null entries.
    /// </summary>
    private bool itemExist(itemStashClass.itemStashType type)
    {
        if (itemInstanceList.Count > 0)
        {
            for (int i = 0; i < itemInstanceList.Count; i++)
            {
                if (itemInstanceList[i] != null && itemInstanceList[i].activeItemData.type == type)
                    return true;
            }
        }
        return false;
    }
	
	/// <summary>
	/// Returns the last button of the given type. When none matches it falls back to the first
	/// button in the list, and it returns null only when the list is empty.
	/// </summary>
	private itemStashClass findStashItem(itemStashClass.itemStashType type)
    {
		itemStashClass returnItem = itemInstanceList.Count > 0 ? itemInstanceList[0] : null;
        if (itemInstanceList.Count > 0)
        {
            for (int i = 0; i < itemInstanceList.Count; i++)
            {
                if (itemInstanceList[i].activeItemData.type == type)
                    returnItem = itemInstanceList[i];
            }
        }
		return returnItem;
    }

    /// <summary>
    /// Tears down the current layout without destroying buttons. The detail icon clone is
    /// destroyed, the container and shop button leave the scroll list, and slots leave the
    /// container and are deactivated. Every item button is deactivated but stays in
    /// itemInstanceList, so the next build can reuse it.
    /// </summary>
    private void resetScrollList()
    {
        upArrow.Hide(true);
        downArrow.Hide(true);
        if (itemIconInstance != null)
        {
            Destroy(itemIconInstance);
            itemIconInstance = null;
        }
        if (stashListScroller.Count > 0)
        {
            stashListScroller.RemoveItem(shopButtonRef, false);
            stashListScroller.RemoveItem(itemListContainer, false);
        }
        if (itemSlotInstanceList.Count > 0)
        {
            for (int i = 0; i < itemSlotInstanceList.Count; i++)
            {
                itemListContainer.RemoveChild(itemSlotInstanceList[i].gameObject);
                itemSlotInstanceList[i].gameObject.SetActive(false);
            }
        }
        if (itemInstanceList.Count > 0)
        {
            for (int i = 0; i < itemInstanceList.Count; i++)
            {
                if (itemInstanceList[i] != null && itemInstanceList[i].gameObject != null)
                {
                    // Only buttons still parented under an object named itemListContainer are
                    // removed from it, and their parent is then cleared.
                    if (itemInstanceList[i].transform.parent != null && itemInstanceList[i].transform.parent.name == "itemListContainer")
                    {
                        itemListContainer.RemoveChild(itemInstanceList[i].gameObject);
                        itemInstanceList[i].transform.parent = null;
                    }

                    itemInstanceList[i].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// True if any entry of itemDataList is marked as new or newly gifted in the saved data; the
    /// scan always runs through the whole list.
    /// </summary>
    public static bool newStashItems()
    {
        bool returnVal = false;
        for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
        {
            string itemTypeStr = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemDataList[i].type);
            if (gameController.checkIsItemNew(itemTypeStr) || gameController.checkIsItemNewlyGifted(itemTypeStr))
                returnVal = true;
        }
        return returnVal;
    }

    /// <summary>
    /// Group of the first matching entry, or normal when the type is not in itemDataList.
    /// </summary>
    public static itemStashClass.itemGroup collectItemGroupType(itemStashClass.itemStashType type)
    {
        for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
        {
            if (itemStashClass.itemDataList[i].type == type)
            {
                return itemStashClass.itemDataList[i].groupType;
            }
        }
        return itemStashClass.itemGroup.normal;
    }

    /// <summary>
    /// First entry of itemDataList with the type, or null if none; callers receive the shared list
    /// entry itself.
    /// </summary>
    public static itemStashClass.itemData collectItemData(itemStashClass.itemStashType type)
    {
        for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
        {
            if (itemStashClass.itemDataList[i].type == type)
            {
                return itemStashClass.itemDataList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Every entry whose itemDependancy equals the type, or an empty list when none depend on it.
    /// </summary>
    public static List<itemStashClass.itemData> collectAnyDependantItems(itemStashClass.itemStashType type)
    {
        List<itemStashClass.itemData> returnList = new List<itemStashClass.itemData>(20);
        for (int i = 0; i < itemStashClass.itemDataList.Count; i++)
        {
			if (itemStashClass.itemDataList[i].itemDependancy == type)
            {
                returnList.Add(itemStashClass.itemDataList[i]);
            }
        }
        return returnList;
    }

    //adjust item view since on iPad we switch to 5 columns over 6 like on iPhone
    private void scaleContentForIpad()
    {
        // Picks the column count from the screen aspect ratio. Exactly 1.5 keeps the current
        // count, the float value of 4:3 gives 5, and anything above 1.6 (16:9 is about 1.78) gives
        // 7; any other ratio keeps the current count.
        float aspect = gameController.getDeviceAspect();
        if (aspect != 1.5f)
        {
            if (aspect == 1.3333334f)
            {
                gridSize = iPadGridSize;
            }
			else if(aspect > 1.6f)
			{
				gridSize = 7;
			}
        }
    }

	/// <summary>
	/// Presses the button found by findStashItem, which falls back to the first button when the
	/// type has none.
	/// </summary>
	public void preselectStashItem(itemStashClass.itemStashType focusType)
    {
		itemStashClass item = findStashItem(focusType);
		if(item != null)
		{
			EventPressItem(item);
		}
    }
	
	#region Events
	
	/// <summary>
	/// Equips the selected item in its group's slot. An item already in that slot is found and
	/// marked unequipped first, the new type is stored in runnerController, and the change is
	/// reported through EventManager. Equip states and the overlay graph are refreshed for any
	/// selection, normal items included.
	/// </summary>
	public void EventEquipItem()
	{
		if (selectedItem != null)
        {
            if (selectedItem.itemGroupType != itemStashClass.itemGroup.normal)
            {
                
				if (selectedItem.itemGroupType == itemStashClass.itemGroup.charm)
                {
					// The old charm is unequipped only when the slot holds something; none means
					// the slot is empty.
					if (runnerController.activeCharmItem != itemStashClass.itemStashType.none){
						itemStashClass tempItem = findStashItem(runnerController.activeCharmItem);
                        tempItem.setItemEquipped(false);
					}
                    runnerController.activeCharmItem = selectedItem.itemType;
                    selectedItem.setItemEquipped(true);
                    EventManager.instance.DispatchOnReportStashItemEquipped(itemStashClass.itemGroup.charm,selectedItem.itemType);
                }
				else if (selectedItem.itemGroupType == itemStashClass.itemGroup.hat)
                {
					if (runnerController.activeHatItem != itemStashClass.itemStashType.none){
						itemStashClass tempItem = findStashItem(runnerController.activeHatItem);
                        tempItem.setItemEquipped(false);
					}
                    runnerController.activeHatItem = selectedItem.itemType;
                    selectedItem.setItemEquipped(true);
                    EventManager.instance.DispatchOnReportStashItemEquipped(itemStashClass.itemGroup.hat,selectedItem.itemType);
                }else if (selectedItem.itemGroupType == itemStashClass.itemGroup.parchment){						
					if (runnerController.activeParchmentItem != itemStashClass.itemStashType.none){
						itemStashClass tempItem = findStashItem(runnerController.activeParchmentItem);
                        tempItem.setItemEquipped(false);
					}
                    runnerController.activeParchmentItem = selectedItem.itemType;
                    selectedItem.setItemEquipped(true);
                    EventManager.instance.DispatchOnReportStashItemEquipped(itemStashClass.itemGroup.parchment,selectedItem.itemType);
                }
                itemEquippRef.Hide(true);
                itemUnEquippRef.Hide(false);
            }
			updateEquipStates();
			updateGearComboGraph();
        }
	}
	
	/// <summary>
	/// Clears the selected item's group slot in runnerController and marks the item unequipped; the
	/// last branch handles parchment and any other non-normal group. The overlay graph is refreshed
	/// even with nothing selected.
	/// </summary>
	public void EventUnEquipItem()
	{
		if (selectedItem != null)
        {
            itemEquippRef.Hide(false);
            itemUnEquippRef.Hide(true);
            if (selectedItem.itemGroupType != itemStashClass.itemGroup.normal)
            {
                if (selectedItem.itemGroupType == itemStashClass.itemGroup.charm)
                {
					runnerController.activeCharmItem = itemStashClass.itemStashType.none;
                    selectedItem.setItemEquipped(false);
                    
                }else if (selectedItem.itemGroupType == itemStashClass.itemGroup.hat){
					runnerController.activeHatItem = itemStashClass.itemStashType.none;
                    selectedItem.setItemEquipped(false);
				}else{
					runnerController.activeParchmentItem = itemStashClass.itemStashType.none;
                    selectedItem.setItemEquipped(false);
				}
            }
			updateEquipStates();
        }
		updateGearComboGraph();
	}

    /// <summary>
    /// Resets the animations, details panel and list, then switches the active menu to
    /// skillMenuLibrary.
    /// </summary>
    public void EventLoadShop()
    {
        resetMenuANimations();
        resetDetailPanel();
        resetScrollList();
        gameController.instance.changeActiveMenu(gameController.menuTypes.skillMenuLibrary);
    }

    /// <summary>
    /// Selects a button and fills the details panel. It deselects the previous button, records the
    /// item as viewed, clears its new badge and clones its icon into the holder. It then fits and
    /// sets the title, builds the info and effect text, refreshes the equip buttons, and draws the
    /// small graph for items with aspects.
    /// </summary>
    public void EventPressItem(itemStashClass btnFocus)
    {
        if (selectedItem != null)
            selectedItem.setIsSelected(false);

        selectedItem = btnFocus;
        btnFocus.setIsSelected(true);
        string itemTypeStr = System.Enum.GetName(typeof (itemStashClass.itemStashType), btnFocus.itemType);
        gameController.saveStashItemBeenViewed(itemTypeStr);
        btnFocus.showItemAsNew(false);
        if (itemIconInstance != null)
        {
            Destroy(itemIconInstance);
            itemIconInstance = null;
        }
        UIButton itemIcon = btnFocus.collectItemIcon(btnFocus.itemType);
        itemIconInstance = (GameObject)Instantiate(itemIcon.gameObject);
        itemIconInstance.transform.parent = itemStashIconHolder.transform;
        itemIconInstance.transform.localPosition = Vector3.zero;
        itemIconInstance.transform.name = btnFocus.itemType.ToString();


        // Shrinks the title one size step at a time from 11 until it fits maxWidth, giving up
        // after 50 steps. Example: a title too wide at 11 and 10 but fitting at 9 ends at 9 after
        // two steps.
        int itemNameAttempts = 0;
        float size = 11;
        detailsItemNameTxt.SetCharacterSize(size);
        string titleHolder = btnFocus.activeItemData.itemName.ToUpper();
        while (detailsItemNameTxt.GetWidth(titleHolder) > detailsItemNameTxt.maxWidth && itemNameAttempts < 50)
        {
            size--;
            detailsItemNameTxt.SetCharacterSize(size);
            itemNameAttempts++;
        }
        detailsItemNameTxt.Text = titleHolder;
        string infoHolder = btnFocus.activeItemData.itemDescription;
        // The bracketed hex values are SpriteText colour tags, so the effect line and the added
        // stock and stickiness lines render in their own colours.
        string infoEffectHolder = "[#FFAA00]" + btnFocus.activeItemData.itemEffectDescription;
		itemStashClass.itemData itemData = collectItemData(btnFocus.itemType);
		// Consumables add their current stock from itemData.amount, and hats add a stickiness
		// percentage from itemStashClass.getHatStickiness.
		if (itemData.isConsumable)
			infoEffectHolder +="\n[#281500]Current Stock: "+itemData.amount;
		
		if (itemData.groupType == itemStashClass.itemGroup.hat){
			float stickiness = itemStashClass.getHatStickiness(itemData.type);
			infoEffectHolder +="\n[#281500]Stickiness: "+stickiness+"%";
		}
		detailsItemInfoTxt.Text = infoHolder;
        detailsItemInfoEffectTxt.Text = infoEffectHolder;
        updateEquipStates();
        detailsItemViewHintTxt.gameObject.SetActive(false);
		// For an item with aspects, the details graph is rebuilt from zero for this item alone and
		// the effect text moves up to y -28.6; without aspects the text sits at -60 and the graph
		// is hidden.
		if (btnFocus.activeItemData.containsAspects()){//full item graph
			List<itemStashClass.itemAspectTypes> keyList = new List<itemStashClass.itemAspectTypes>(detailsItemDisplayAspects.Keys);
				foreach(var key in keyList)
			{
				detailsItemDisplayAspects[key] = 0;
			}
			if(itemData != null)
			{
				foreach(KeyValuePair<itemStashClass.itemAspectTypes,float>kvp in btnFocus.activeItemData.itemAspects)
				{
					detailsItemDisplayAspects[kvp.Key] += kvp.Value;
				}
			}
			
			// Single-item values go through CalculateAspectSingleToUnitDisplay, whereas the
			// overlay uses the combo variant, and they scale against the smaller full width of 4.
			float goldVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay(detailsItemDisplayAspects[itemStashClass.itemAspectTypes.gold]);
			BarStashSmallAspectGold.transform.localScale = new Vector3(barMaxScaleSmallGrpah*goldVal, BarStashSmallAspectGold.transform.localScale.y, BarStashSmallAspectGold.transform.localScale.z);
			float madnessVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay(detailsItemDisplayAspects[itemStashClass.itemAspectTypes.madness]);
			BarStashSmallAspectMadness.transform.localScale = new Vector3(barMaxScaleSmallGrpah*madnessVal, BarStashSmallAspectMadness.transform.localScale.y, BarStashSmallAspectMadness.transform.localScale.z);
			float safetyVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay(detailsItemDisplayAspects[itemStashClass.itemAspectTypes.safety]);
			BarStashSmallAspectSafety.transform.localScale = new Vector3(barMaxScaleSmallGrpah*safetyVal, BarStashSmallAspectSafety.transform.localScale.y, BarStashSmallAspectSafety.transform.localScale.z);
			float luckVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay(detailsItemDisplayAspects[itemStashClass.itemAspectTypes.luck]);
			BarStashSmallAspectLuck.transform.localScale = new Vector3(barMaxScaleSmallGrpah*luckVal, BarStashSmallAspectLuck.transform.localScale.y, BarStashSmallAspectLuck.transform.localScale.z);
			detailsItemInfoEffectTxt.transform.localPosition = new Vector3(detailsItemInfoTxt.transform.localPosition.x,-28.6f,detailsItemInfoTxt.transform.localPosition.z);
			gearAspectSmallHolder.SetActive(true);
		}else{
			detailsItemInfoEffectTxt.transform.localPosition = new Vector3(detailsItemInfoTxt.transform.localPosition.x,-60,detailsItemInfoTxt.transform.localPosition.z);
			gearAspectSmallHolder.SetActive(false);
		}
    }

    /// <summary>
    /// Shows the equip controls for the selected item and needs selectedItem to be set. All four
    /// icons are hidden first. An item in its group's slot then shows the unequip icon, its group
    /// icon and the unequip button; a non-normal item not equipped shows the equip button and its
    /// group icon; a normal item shows neither button.
    /// </summary>
    private void updateEquipStates()
    {
        equipItemHatIcon.Hide(true);
        equipItemCharmIcon.Hide(true);
        equipItemParchmentIcon.Hide(true);
        unEquipItemIcon.Hide(true);
        if (selectedItem.activeItemData.groupType != itemStashClass.itemGroup.normal)
		{
			if (selectedItem.activeItemData.groupType == itemStashClass.itemGroup.charm &&
			 runnerController.activeCharmItem == selectedItem.itemType)
			{
				unEquipItemIcon.Hide(false);
			    equipItemCharmIcon.Hide(false);
				itemEquippRef.Hide(true);
			    itemUnEquippRef.Hide(false);
			}else if (selectedItem.activeItemData.groupType == itemStashClass.itemGroup.hat && 
			 	runnerController.activeHatItem == selectedItem.itemType)
			{
				unEquipItemIcon.Hide(false);
			    equipItemHatIcon.Hide(false);
				itemEquippRef.Hide(true);
			    itemUnEquippRef.Hide(false);
			}else if (selectedItem.activeItemData.groupType == itemStashClass.itemGroup.parchment && 
			 	runnerController.activeParchmentItem == selectedItem.itemType)
			{
				unEquipItemIcon.Hide(false);
			    equipItemParchmentIcon.Hide(false);
				itemEquippRef.Hide(true);
			    itemUnEquippRef.Hide(false);		
			}else{
				itemEquippRef.Hide(false);
				itemUnEquippRef.Hide(true);
				if (selectedItem.activeItemData.groupType == itemStashClass.itemGroup.charm){
					equipItemCharmIcon.Hide(false);
				}else if (selectedItem.activeItemData.groupType == itemStashClass.itemGroup.hat){
					equipItemHatIcon.Hide(false);
				}else{
					equipItemParchmentIcon.Hide(false);
				}
			}
		}else{
			itemEquippRef.Hide(true);
            itemUnEquippRef.Hide(true);
		}
    }
	
	/// <summary>
	/// Hides the overlay at once; Update stops animating because it only runs the graph while the
	/// overlay is active.
	/// </summary>
	public void EventCloseGearAspect(){	
        gearAspectOverlay.gameObject.SetActive(false);	
    }

	/// <summary>
	/// Leaves the stash. The preselection is cleared so the next opening selects nothing on its
	/// own, the equipped items are saved through gameCtrl.SaveActiveCharmHatItem, and the list and
	/// panel are reset before going back a menu.
	/// </summary>
	public void EventCloseStash()
	{
        resetMenuANimations();
        gameController.preselectedStashItem = itemStashClass.itemStashType.none;
        gameCtrl.SaveActiveCharmHatItem();
		resetScrollList();
        resetDetailPanel();
        gameController.instance.menuGoBack();
	}
	
	#endregion
}
