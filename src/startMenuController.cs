/*
 * Runs the start menu: on Start it records where each menu and item button rests, shows the best
 * run distance, the new-stash badge and the equipped item icons, then moves the buttons off their
 * rest positions with input disabled. After one frame it springs them back in a staggered
 * sequence, and when that sequence ends their input is enabled again. Each time the object is
 * re-enabled it subscribes to character-menu and Android back events, then after a frame refreshes
 * the badge, item icons, flashing and remove-ads button. OnDisable removes those subscriptions and
 * stops the pulse animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic; 

public class startMenuController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach the last awakened start menu through it.
    /// </summary>
    public static startMenuController instance;

    public SpriteText bestRunDistanceTxt;

    public UIButton stashBtn;
    public UIButton profileBtn;
    public UIButton MoreGamesBtn;
    public UIButton OptionsBtn;
    public UIButton newStashIcon;

    public UIButton activeCharmBtn;
    public UIButton activeHatBtn;
    public UIButton activeParchmentBtn;

    public UIButton activeCharmIcon;
    public UIButton activeHatIcon;
    public UIButton activeParchmentIcon;

    public UIButton gameGuideFlashIcon;

    public UIButton noItemWarningIcon;

    public itemStashClass itemStashPrefab;

    public UIButton RunBtn;

    public GameObject removeAdsBtn;
    
    public UIPanel characterMenuPanelRef;
    
    public UIStartMenuCharacterOverview CharacterOverviewRef;
    
    
    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so this flag keeps OnEnable from
    /// running setup before Start has captured positions.
    /// </summary>
    private bool hasStarted = false;
    
    /// <summary>
    /// Rest positions captured in Start; setupMenuAnimations uses them as the animation targets.
    /// </summary>
    private Vector3 startPosStash;
    private Vector3 startPosProfile;
    private Vector3 startPosMoreGames;
    private Vector3 startPosOptions;
    
    private Vector3 startPosCharm;
    private Vector3 startPosHat;
    private Vector3 startPosParchment;

    /// <summary>
    /// The right offset sets the slide-in start for most buttons, the left offset is used only by
    /// resetMenuANimations, and the negative bottom offset starts the options button 40 units
    /// lower.
    /// </summary>
    private float posRightOffset = 110.0f;
    private float posLeftOffset = -120.0f;
	private float posBottomOffset = -40.0f;
    
    /// <summary>
    /// Clones of stash icons currently shown in each item slot, kept across calls so they can be
    /// hidden or replaced later.
    /// </summary>
    private UIButton activeHatIconInst;
	private UIButton activeCharmIconInst;
	private UIButton activeParchmentIconInst;
	
    void Awake () 
    {
	    instance = this;
    }
    
    // Use this for initialization
    void Start () 
    {
        // Forces normal time speed whatever value it had on entry.
        Time.timeScale = 1.0f;
        
        MoreGamesBtn.gameObject.SetActive(gameController.showAndroidMoreGamesButton);
        // Captured before resetMenuANimations moves these buttons; reading them afterwards would
        // make the off-screen positions the animation targets.
        startPosStash = stashBtn.transform.localPosition;
        startPosProfile = profileBtn.transform.localPosition;
        startPosMoreGames = MoreGamesBtn.transform.localPosition;
        startPosOptions = OptionsBtn.transform.localPosition;

        float distance = gameController.getRunDistanceHighScore();
        this.bestRunDistanceTxt.Text = "BEST RUN: " + distance;

        checkForNewStash(true);
        updateActiveItemsDisplay();

        this.gameGuideFlashIcon.Hide(true);
        
        // These three must also be read before resetMenuANimations, which moves them.
        startPosCharm = activeCharmBtn.transform.localPosition;
        startPosHat = activeHatBtn.transform.localPosition;
        startPosParchment = activeParchmentBtn.transform.localPosition;
        
        hasStarted = true;
        
        StartRunFlashing();
        
        // Moves the buttons and disables them now; the coroutine then waits a frame before
        // setupMenuAnimations places them at their start offsets and animates them home.
        resetMenuANimations();
        StartCoroutine("animationDelay");        
        
        CharacterOverviewRef.performSetup();
    }
    
    public void updateShowMoreGames()
    {
        MoreGamesBtn.gameObject.SetActive(gameController.showAndroidMoreGamesButton);
    }

    void HandleOnCloseCharacterMenu()
    {
        CharacterOverviewRef.performSetup();
    }
    
    /// <summary>
    /// Back closes the character menu when its panel is active; otherwise it quits, but only while
    /// this menu is active in the hierarchy.
    /// </summary>
    void HandleOnAndroidSystemBack()
    {
        if(this.characterMenuPanelRef.gameObject.activeSelf)
        {
            characterMenuController.instance.EventCloseMenu();
        }
        else if(this.gameObject.activeInHierarchy)
        {
            Application.Quit();
        }
    }

    System.Collections.IEnumerator animationDelay()
    {
        yield return new WaitForEndOfFrame();
		setupMenuAnimations();

	    checkToSHowRemoveAds();
	}

#region Enable/Disable
    void OnEnable()
    {
        // Subscriptions are added here and removed in OnDisable, so each enable leaves exactly one
        // handler of each kind registered.
        EventManager.OnCloseCharacterMenu += HandleOnCloseCharacterMenu;
        EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
        // Started by name, so it can also be stopped by name; Unity stops it if the object is
        // disabled before the frame ends.
        StartCoroutine("menuActivateDelay");
        if(hasStarted)
        {
            CharacterOverviewRef.performSetup();
        }
    }
    
    System.Collections.IEnumerator menuActivateDelay()
    {
        yield return new WaitForEndOfFrame();
        
        // Passing false shows the badge immediately if new stash items exist.
        checkForNewStash(false);    
        this.gameGuideFlashIcon.Hide(true);
        updateActiveItemsDisplay(true);
		
		if(hasStarted)
		{
			StartRunFlashing();
			flashGameGuideIcon();
			checkToSHowRemoveAds();
		}
    }

    void checkToSHowRemoveAds()
    {
        // The remove-ads button appears only when in-app ad removal is enabled and the first ad
        // has already been shown; any other case hides it.
        if(gameController.isInApAdsEnabled && MyGoogleMobileAdsDemoScript.hasShownFirstTimeAd)
        {
            removeAdsBtn.SetActive(true);
        }
        else
        {
            removeAdsBtn.SetActive(false);
        }
    }

    void OnDisable()
    {
        EventManager.OnCloseCharacterMenu -= HandleOnCloseCharacterMenu;
        EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;

        // Unity reports destroyed objects as null, so these checks avoid stopping animations on
        // objects already torn down.
        if(RunBtn != null)
        {
            EZAnimator.instance.Stop(RunBtn.gameObject);
        }

        if(gameGuideFlashIcon != null)
        {
            EZAnimator.instance.Stop(gameGuideFlashIcon.gameObject);
        }
    }
#endregion Enable/Disable

	void setupMenuAnimations()
	{
	    Vector3 stashPos = startPosStash;
	    // Example: a stash button resting at (200, 50, 0) starts at (310, 50, 0) and springs left
	    // to its rest position.
	    Vector3 startStashPos = startPosStash + Vector3.right * posRightOffset;
	    
	    Vector3 profilePos = startPosProfile;
	    Vector3 startProfilePos = startPosProfile + Vector3.right * posRightOffset;
	    
	    Vector3 moreGamesPos = startPosMoreGames;
	    Vector3 startMoreGamesPos = startPosMoreGames + Vector3.right * posRightOffset;
	    
	    Vector3 optionsPos = startPosOptions;
	    // The options button slides up instead, starting at its rest y minus 40.
	    Vector3 startOptionsPos = startPosOptions + Vector3.up * posBottomOffset;
	    
	    //charm
	    Vector3 charmPos = startPosCharm;
	    Vector3 startCharmPos = startPosCharm + Vector3.right * posRightOffset;
	    
	    //hat
	    Vector3 hatPos = startPosHat;
	    Vector3 startHatPos = startPosHat + Vector3.right * posRightOffset;
	    
	    //parchment
	    Vector3 parchmentPos = startPosParchment;
	    Vector3 startParchmentPos = startPosParchment + Vector3.right * posRightOffset;
        

        // Stops any animation still running on these buttons so the new FromTo animation does not
        // compete with it.
        EZAnimator.instance.Stop(stashBtn.gameObject);
        EZAnimator.instance.Stop(profileBtn.gameObject);
        EZAnimator.instance.Stop(MoreGamesBtn.gameObject);
        EZAnimator.instance.Stop(OptionsBtn.gameObject);
        
        EZAnimator.instance.Stop(activeCharmBtn.gameObject);
        EZAnimator.instance.Stop(activeHatBtn.gameObject);
        EZAnimator.instance.Stop(activeParchmentBtn.gameObject);

	    // Sets the start positions explicitly so no button shows at rest while its animation delay
	    // elapses.
	    stashBtn.transform.localPosition = startStashPos;
	    profileBtn.transform.localPosition = startProfilePos;
	    MoreGamesBtn.transform.localPosition = startMoreGamesPos;
	    OptionsBtn.transform.localPosition = startOptionsPos;
	    
	    activeCharmBtn.transform.localPosition = startCharmPos;
	    activeHatBtn.transform.localPosition = startHatPos;
	    activeParchmentBtn.transform.localPosition = startParchmentPos;

	    // Resulting delays: stash 0.2, profile 0.3, more games 0.4, options 0.5, hat 0.7,
	    // parchment 0.8 and charm 0.9 seconds, each lasting 0.5 seconds.
	    float baseDelay = 0.1f;

        AnimatePosition.Do(stashBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startStashPos,stashPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.1f);	        
	    AnimatePosition.Do(profileBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startProfilePos,profilePos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.2f);	        
	    AnimatePosition.Do(MoreGamesBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startMoreGamesPos,moreGamesPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.3f);	        
	    AnimatePosition.Do(OptionsBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startOptionsPos,optionsPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.4f);	        
	    
	    // The hat animation carries itemPanelsStart, which activates all three item buttons
	    // together.
	    AnimatePosition.Do(activeHatBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startHatPos,hatPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.6f,itemPanelsStart);	        
	    AnimatePosition.Do(activeParchmentBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startParchmentPos,parchmentPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.7f);
	    // menuCompleteANim is attached to the charm animation, which has the largest delay, so
	    // input returns only near the end of the sequence.
	    AnimatePosition.Do(activeCharmBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,startCharmPos,charmPos,new EZAnimation.Interpolator(EZAnimation.spring),0.5f,baseDelay + 0.8f, null,menuCompleteANim);
	}

    void itemPanelsStart(EZAnimation anim)
    {
        this.activeCharmBtn.gameObject.SetActive(true);
        this.activeHatBtn.gameObject.SetActive(true);
        this.activeParchmentBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// Re-enables the input that resetMenuANimations turned off, then starts the guide hint pulse.
    /// </summary>
    void menuCompleteANim(EZAnimation anim)
    {
        this.stashBtn.controlIsEnabled = true;
        this.profileBtn.controlIsEnabled = true;
        this.MoreGamesBtn.controlIsEnabled = true;
        this.OptionsBtn.controlIsEnabled = true;
        
        this.activeCharmBtn.controlIsEnabled = true;
        this.activeHatBtn.controlIsEnabled = true;
        this.activeParchmentBtn.controlIsEnabled = true;

        flashGameGuideIcon();
    }

    void flashGameGuideIcon()
    {
        if(gameController.showGameGuideMenuHintIcon)
        {
            gameGuideFlashIcon.Hide(false);
            // Stopping first keeps repeated calls from stacking scale animations on the icon.
            EZAnimator.instance.Stop(this.gameGuideFlashIcon.gameObject);
            AnimateScale.Do(this.gameGuideFlashIcon.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.99f, Vector3.one * 1.12f, new EZAnimation.Interpolator(EZAnimation.sinusInOut), -0.4f);
        }
    }

    public void resetMenuANimations()
    {
        // Positions here are absolute offsets from the parent origin, e.g. (110, 0, 0), not
        // offsets from the stored rest positions.
        this.stashBtn.transform.localPosition = Vector3.right * posRightOffset;   
        this.profileBtn.transform.localPosition = Vector3.right * posRightOffset;   
        this.MoreGamesBtn.transform.localPosition = Vector3.right * posRightOffset;   
        this.OptionsBtn.transform.localPosition = Vector3.up * posBottomOffset;  
        
        this.activeCharmBtn.transform.localPosition = Vector3.right * posLeftOffset;   
        this.activeHatBtn.transform.localPosition = Vector3.right * posLeftOffset;   
        this.activeParchmentBtn.transform.localPosition = Vector3.right * posLeftOffset;   
        
        this.stashBtn.controlIsEnabled = false;
        this.profileBtn.controlIsEnabled = false;
        this.MoreGamesBtn.controlIsEnabled = false;
        this.OptionsBtn.controlIsEnabled = false;
        
        this.activeCharmBtn.controlIsEnabled = false;
        this.activeHatBtn.controlIsEnabled = false;
        this.activeParchmentBtn.controlIsEnabled = false;
    }
	
	void StartRunFlashing()
	{
        // Stopped first so each call restarts the pulse rather than adding another.
        EZAnimator.instance.Stop(RunBtn.gameObject);
		
		AnimateScale.Do(this.RunBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.99f, Vector3.one * 1.05f, new EZAnimation.Interpolator(EZAnimation.sinusInOut), -0.4f);
	}
	
	void updateActiveItemsDisplay()
	{
		updateActiveItemsDisplay(false);
	}
	
	/// <summary>
	/// Handles the charm, hat and parchment slots the same way: an equipped item gets a clone of
	/// its stash icon at the placeholder position and the placeholder is hidden; with nothing
	/// equipped, any clone is hidden and the placeholder shown.
	/// </summary>
	void updateActiveItemsDisplay(bool positionToDestination)
	{
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none)                
		{
            UIButton stashItem = itemStashPrefab.collectItemIcon(runnerController.activeCharmItem);
            // The previous clone is deleted and destroyed only when its name differs from the
            // fetched icon's name.
            if(this.activeCharmIconInst != null && activeCharmIconInst.name != stashItem.name)
            {
                this.activeCharmIconInst.Delete();                              
			    Destroy(this.activeCharmIconInst.gameObject);
            }

            activeCharmIconInst = addStashIconToPanel(stashItem,activeCharmIcon);

		    this.activeCharmIcon.gameObject.SetActive (false);
		}
		else 
		{	
			// The clone is only deactivated, not destroyed, so the field still holds it for the
			// next call.
			if(this.activeCharmIconInst != null)
			{
	            this.activeCharmIconInst.gameObject.SetActive (false);
			}
			
	        this.activeCharmIcon.gameObject.SetActive (true);
		}
		
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none)                
		{
            UIButton stashItem = itemStashPrefab.collectItemIcon(runnerController.activeHatItem);
            if(this.activeHatIconInst != null && activeHatIconInst.name != stashItem.name)
            {
                this.activeHatIconInst.Delete();                              
			    Destroy(this.activeHatIconInst.gameObject);
            }

            activeHatIconInst = addStashIconToPanel(stashItem,activeHatIcon);

		    this.activeHatIcon.gameObject.SetActive (false);
		}
		else 
		{	
			if(this.activeHatIconInst != null)
			{
	            this.activeHatIconInst.gameObject.SetActive (false);
			}
			
	        this.activeHatIcon.gameObject.SetActive (true);
		}
		
		if(runnerController.activeParchmentItem != itemStashClass.itemStashType.none)                
		{
            UIButton stashItem = itemStashPrefab.collectItemIcon(runnerController.activeParchmentItem);
            if(this.activeParchmentIconInst != null && activeParchmentIconInst.name != stashItem.name)
            {
                this.activeParchmentIconInst.Delete();                              
			    Destroy(this.activeParchmentIconInst.gameObject);
            }

            activeParchmentIconInst = addStashIconToPanel(stashItem,activeParchmentIcon);

		    this.activeParchmentIcon.gameObject.SetActive (false);
		}
		else 
		{	
			if(this.activeParchmentIconInst != null)
			{
	            this.activeParchmentIconInst.gameObject.SetActive (false);
			}
			
	        this.activeParchmentIcon.gameObject.SetActive (true);
		}
	}

    UIButton addStashIconToPanel(UIButton icon,UIButton iconToModify)
    {
        // Clones the icon under the placeholder's parent at the placeholder's local position, so
        // the clone takes over the placeholder's spot.
        GameObject charmDesplayInst = (GameObject)Instantiate(icon.gameObject);
        charmDesplayInst.transform.parent = iconToModify.transform.parent;
        charmDesplayInst.transform.localPosition = iconToModify.transform.localPosition;
        UIButton charmDisplay = charmDesplayInst.transform.GetComponent<UIButton>();	            
        // Item icons are drawn at 75% of the placeholder height; the placeholder itself keeps full
        // size.
        float iconScale = icon != noItemWarningIcon ? 0.75f : 1.0f;
	    // Height follows the placeholder and width keeps the icon's aspect ratio. Example:
	    // placeholder height 40 and an icon 60 by 30 give width 40 × 2 × 0.75 = 60 and height 30.
	    charmDisplay.SetSize(noItemWarningIcon.height * (icon.width/icon.height) * iconScale, noItemWarningIcon.height * iconScale);
        return charmDisplay;
    }

	void checkForNewStash(bool animate)
	{
		// When no new items exist the badge is both hidden and deactivated.
		if(itemStashController.newStashItems())
		{
			// Both branches currently give the same visible result; animate only routes through
			// flashNewBadge.
			if(animate)
			{
				flashNewBadge();
			}
			else
			{
				this.newStashIcon.gameObject.SetActive(true);
				this.newStashIcon.Hide(false);
			}
		}
		else
		{
			this.newStashIcon.Hide(true);
			this.newStashIcon.gameObject.SetActive(false);
		}
	}
	
	void flashNewBadge()
	{
		this.newStashIcon.gameObject.SetActive(true);
		this.newStashIcon.Hide(false);
	}
	
	void Update()
	{
		
	}

    public void showActiveCharm()
    {
        // Does nothing when the slot is empty; otherwise the item is stored as preselected before
        // the stash menu opens so that menu can find it.
        if(runnerController.activeCharmItem != itemStashClass.itemStashType.none)
        {
            gameController.preselectedStashItem = runnerController.activeCharmItem;
            gameController.instance.changeActiveMenu( gameController.menuTypes.playerStashMenu );
        }
    }
    
    public void showActiveHat()
    {
        if(runnerController.activeHatItem != itemStashClass.itemStashType.none)
        {
            gameController.preselectedStashItem = runnerController.activeHatItem;
            gameController.instance.changeActiveMenu( gameController.menuTypes.playerStashMenu );
        }
    }
    
    public void showActiveParchment()
    {
        if(runnerController.activeParchmentItem != itemStashClass.itemStashType.none)
        {
            gameController.preselectedStashItem = runnerController.activeParchmentItem;
            gameController.instance.changeActiveMenu( gameController.menuTypes.playerStashMenu );
        }
    }

    public void EventRemoveAds()
    {
        // Sets the forced remove-ads purchase flag before opening the store menu, and only when
        // the store controller exists.
        if(storeKitMyController.instance != null)
        {
            storeKitMyController.forceBuyRemoveAds = true;
            storeKitMyController.instance.showStoreKitMenu();
        }
    }
    
    public void EventLuanchCharacterMenu()
    {
        // The open event is dispatched before the panel is activated.
        EventManager.instance.DispatchOnLuanchCharacterMenu();
        this.characterMenuPanelRef.gameObject.SetActive(true);        
    }
    
    public void LuanchLeaderBoards()
    {

    }
    
    public void LaunchGameCentre()
    {           
      
    }
    
    void playerAuthenticatedStartMenu() 
    {
        
    }
    
    void playerFailedToAuthenticateStartMenu(string error)
    {
        
    }
    
    void playerLoggedOutStartMenu() 
    {
        
    }

    void OnApplicationPause(bool pause)
    {
        // Unity passes true when the app is paused, so the inverted value means active.
        applicationActiveStateChange(!pause);
    }
    void OnApplicationFocus(bool focus)
    {
    }

    void applicationActiveStateChange(bool active)
    {
        if(!active)
        {
            if(!GameCenterController.stopAppPausedReAuthentication)
            {
                if(!GameCenterController.isGCPlayerAuthenticated())
                {
                    
                }
            }
        }
        else
        {
            
        }
    }
    
}
