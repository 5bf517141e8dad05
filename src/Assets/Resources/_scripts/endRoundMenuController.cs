/*
 * Drives the end-of-round menu. It shows the death icon and a random hazard quip, counts the run's
 * distance and gold up with sounds and high-score badges, slides its panels into view, and
 * animates four gear-aspect bars from the previously shown totals to those of the equipped hat,
 * parchment and charm. Awake fills the tip and death-message tables, and Start caches colours,
 * positions and scales before anything reads them; later showings go through OnEnable, which waits
 * one frame and repeats the display steps. showDistance decides whether to hand off to the
 * character menu or an item prompt before animateEndRoundValuesDisplay arms the counters that
 * Update advances by real time. Per-round flags are re-armed by the end-round event, so panel
 * slides and counting happen once per round and later calls only write final values.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class endRoundMenuController : MonoBehaviour {

	/// <summary>
	/// Set in Awake to the most recently awakened instance, so only one end menu is expected to
	/// exist at a time.
	/// </summary>
	public static endRoundMenuController instance;
	/// <summary>
	/// True once per round: setupMenuAnimations consumes it for the slide-in, and OnEndRoundEndMenu
	/// sets it again for the next round.
	/// </summary>
	private bool playMenuANimations = true;
	public AudioClip Audio_CounterPrefab;

	#region textVars
	public endMenu_unlockedItem unlockedItemPrefab;
	//list of messages for which to draw from when showing hazard messages
	Dictionary<string,List<String>> msgLookUpTable = new Dictionary<string, List<String>>();
	/// <summary>
	/// Replaced wholesale in Awake, so this initial list is never read.
	/// </summary>
	List<String> gameTipsArray = new List<String>(10);
	/// <summary>
	/// Rebuilt in buildRecentItemUnlocks with three slots; populateItemUnlocks fills as many slots
	/// as there are matching items and hides the rest.
	/// </summary>
	List<endMenu_unlockedItem> itemsUnlockedList = new List<endMenu_unlockedItem>(40);

	/// <summary>
	/// Both flags are cleared by OnEndRoundEndMenu; while set, updateSocialButtons greys out and
	/// disables the matching button.
	/// </summary>
	public bool submittedFacebook;
	public bool submittedTwitter;
	#endregion
	
	#region new layout vars

	public UIButton RunBtn;
	public UIButton backBtn;
	public UIButton stashBtn;
	public GameObject panelParentHolder;
	public UIButton activeCharmBtn;
	public UIButton activeHatBtn;
	public UIButton activeParchmentBtn;
	public GameObject groupPanelScores;
	public GameObject groupPanelItems;
	public GameObject groupPanelRun;
	public GameObject groupPanelHints;
	public SpriteText distanceTravelledTxt;
	public SpriteText goldCollectedTxt;
	public SpriteText deathMessageTxt;
	public GameObject DeathImageHolder;

	public UIButton faceBookBtn;
	public UIButton twitterBtn;
	public UIButton faceBookBtnBadge;
	public UIButton twitterBtnBadge;
	public UIButton newScoreBadge;
	
	public GameObject itemUnlocksHolder;
	public SpriteText selectItemUnlockLabel;
	public SpriteText upcomingItemTitle;
	public endMenu_unlockedItem upcomingItemUnlockA;
	public endMenu_unlockedItem upcomingItemUnlockB;
	
	public SpriteText tipsLabelTxt;
	public SpriteText tipsDisplayTxt;
	public UIButton tipBulbIcon;
	public UIButton tipRemoveAdIcon;
	public UIButton tipRemoveAdButton;
	
	/// <summary>
	/// The x scale of each bar is its length, set from a unit value times barMaxScale; the colours
	/// are captured from these in Start.
	/// </summary>
	public UIButton BarStashAspectGold;
	public UIButton BarStashAspectMadness;
	public UIButton BarStashAspectSafety;
	public UIButton BarStashAspectLuck;
	
	public UIPanel characterMenuPanelRef;
	public UICharacterOverviewController characterOverviewRef;
	
	/// <summary>
	/// Colours read from the bars in Start, used to restore the bars after flashes and to force
	/// them back in updateGearComboGraph.
	/// </summary>
	private Color aspectGoldColor;
	private Color aspectMadnessColor;
	private Color aspectSafetyColor;
	private Color aspectLuckColor;
	
	/// <summary>
	/// Set each frame while the bars are animating when the new unit value differs from the old and
	/// is non-zero; the first frame after the animation window flashes those bars once and clears
	/// the flags.
	/// </summary>
	private bool aspectGoldUpdated;
	private bool aspectMadnessUpdated;
	private bool aspectSafetyUpdated;
	private bool aspectLuckUpdated;
	
	/// <summary>
	/// Local positions captured in Start; every slide-in ends here, and the off-screen positions
	/// are these plus an offset.
	/// </summary>
	private Vector3 panelScoresStartPos;
	private Vector3 panelItemsStartPos;
	private Vector3 panelRunStartPos;
	private Vector3 panelHintsStartPos;
	
	/// <summary>
	/// Created once by playAudioClip in animateEndRoundValuesDisplay and reused on later rounds;
	/// OnDisable stops them.
	/// </summary>
	private AudioSource Audio_CounterDistanceInst;
	private AudioSource Audio_CounterGoldInst;
	
	/// <summary>
	/// Pairs a hazard type with the icon to show when the runner died from it;
	/// showCorrectDeathMessage shows only the icons whose type matches.
	/// </summary>
	[System.Serializable]
	public class PrefabDeathImage
	{
		public hazardController.hazardTypes deathType;
		public UIButton imageIcon;
	}
	public List<PrefabDeathImage> deathItemIcons = new List<PrefabDeathImage>(6);
	/// <summary>
	/// Set at the end of Start, so OnEnable skips its refresh on the first enable, which Unity runs
	/// before Start, and Start does the work itself.
	/// </summary>
	private bool hasStarted;

#endregion
	
	/// <summary>
	/// Offsets from the cached start positions: the back arrow starts 25 units right, the score and
	/// item panels 350 right, the run panel 240 down and the hints panel 40 down.
	/// </summary>
	private float arrowOffScreen = 25.0f;
	private float panelOffscreen = 350.0f;
	private float panelBelowScreen = -40.0f;
	private float panelBigBelowScreen = -240.0f;

	#region end menu floating indicator vars

	/// <summary>
	/// Set by animateEndRoundValuesDisplay and cleared by Update once the shown distance reaches
	/// the final value.
	/// </summary>
	public bool animateDistanceCounter;
	private bool animateGoldCounter;
	/// <summary>
	/// True for the first display of a round; animateEndRoundValuesDisplay clears it so later calls
	/// in the same round write final values instead of counting.
	/// </summary>
	public bool animateCounters = true;
	private bool playGoldSound;
	private bool playDistanceSound;
	private float goldStartTime;
	private float distanceStartTime;
	/// <summary>
	/// Gold at or below this is written straight to the label by showDistance and never counted up.
	/// </summary>
	private float minGoldCountVal = 25.0f;
	/// <summary>
	/// The gold counting sound plays, and the gold timer is restarted, only when the rounded gold
	/// total exceeds this.
	/// </summary>
	private float minGoldSoundVal = 30.0f;
	private UIButton activeEvdanorPortrait;
	private Vector3 runBUttonOrigScale;
	
#endregion

	//core aspect building
	public static Dictionary<itemStashClass.itemAspectTypes,float> activeDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>(7)
	{
		{itemStashClass.itemAspectTypes.gold, 0.0f},
		{itemStashClass.itemAspectTypes.madness, 0.0f},
		{itemStashClass.itemAspectTypes.safety, 0.0f},
		{itemStashClass.itemAspectTypes.luck, 0.0f},
		{itemStashClass.itemAspectTypes.flamboyance, 0.0f},
		{itemStashClass.itemAspectTypes.mayhem, 0.0f},
		{itemStashClass.itemAspectTypes.waste, 10.0f}
	};
	
	/// <summary>
	/// Holds the totals that were shown before the latest updateGearComboGraph; both dictionaries
	/// are static, so the previous gear survives between openings and the bars can grow or shrink
	/// from it.
	/// </summary>
	public static Dictionary<itemStashClass.itemAspectTypes,float> prevDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>(7);

	#region main setup code
	/// <summary>
	/// Builds the text tables before any Start or OnEnable refresh reads them.
	/// </summary>
	void Awake()
	{
		instance = this;

		// A tip is chosen uniformly from this list in showTipMessage; the list must not be empty
		// or the indexing there fails.
		gameTipsArray = new List<String>(36)
		{
			"Going too fast? Grab a potion or tumble over rocks to slow down",
			"Impossible jumps? Use the mini map to plan your jump sequence",
			"Use items to advance madness stages, to get better skills",
			"Remember you can use a skill while waiting after exiting the skill selector",
			"Watch the mini map for those unexpected hazards on the path ahead",

			"Max tier dynamite skill lets you throw four sticks at once!",
			"See the future with the Timewarp skill. Alter gravity to adjust your jumps",
			"Speed surge skill will rush you forward, destroying everything in it's way",
			"Timing is everything with madness pulse - once mastered you'll be unstoppable",
			"Forcefield skill, automatic protection but it only has limited absorbs",
			"Airjump skill is a homage to the old school doublejump - make sure you land safely",
			"Air Walker skill creates bridges between cliffs and charges evdanor's madness level",
			"The dash jump! Use the speed surge skill and jump before it finishes",

			"Want a second chance? Certain items can reward you with one life when equipped",
			"Lacking coins? Purchase mountains of loot using the in-app purchase menu",
			"Want free coins? Like us on Facebook - found in the in-app purchase menu",
			"You can collect coins by killing hazards with certain items equipped",
			"Parchments can only be used once per run, so remember to stock up",
			"Blue Belly Cap increases platform lengths, which means less jumping and easier runs",
			"Bandit card rewards are random, but a particular item gives you a second chance",
			"Getting distracted by all this madness stuff, just equip the missing tooth!",
			
			"A well-timed dynamite or madness pulse can destroy a hard to avoid cactus",
			"Boulders roll from behind, watch for the caution sign and time your jump well",
			"Boulders destroy everything in their path, even gold",
			"Vultures deactivate your skill - best take it down before you're under it",
			"Coyotes run after you making evdanor panic and run faster",
			"Listen carefully! A bull roars before charging at you",

			"Don't forget to check the leaderboards to compare scores from around the world",
			"Enjoy this game? Check out our other exciting games in the app store",
			"Turn on tutorial in the option menu in case your brain forgets",
			"\"Speeding bullet\" combo: harmonica & powdered wig & air walker",
			"\"Fly like an eagle\" combo: locket & sombrero & air jump",
			"\"I am Immortal!\" Combo: safety helmet & snake oil & governor's pardon",
			"\"Money Maker\" combo: one gallon hat & mining pick & fiesta checklist & dynamite",
			"\"Strobe Light\" combo: fog watch & madness pulse",

		};
		
	
	//death messages for each hazard type
	List<String> cactusDeathMessages = new List<String>(2)
	{
		"Species: Pricklius, Genus: Lethalosa", 
		"Look! Grandma's pin cushion has got a moustache",
	};
	
	List<String> cliffDeathMessages = new List<String>(5)
	{
		"The Good, the Bad and the Splattered",
		"For a few dollars more... they could have built a bridge",
		"Don't feel bad, erosion was the real killer here",
		"A fistful of dollars wouldn't have helped make you fly",
		"Free as a bird...till you hit the bottom",
	};
	
	List<String> bullDeathMessages = new List<String>(2)
	{
		"Don't confuse a bull with a steer, molto stupido!",
		"Remember keep a spare heifer around in case you meet an angry bull",
	};
	
	List<String> boulderDeathMessages = new List<String>(2)
	{
		"Playing with big heavy round toys can be dangerous",
		"The Good, the Bad and the Flat",
	};
	
	List<String> coyoteDeathMessages = new List<String>(2)
	{
		"Remember you can dance with wolves, not coyotes",
		"Do not feed the wildlife (your self)",
	};
	
	List<String> poisonDeathMessages = new List<String>(1)
	{
		"Once upon a time in the west, you got sick and died!",
	};
	
	// Keys must match hazardController.hazardTypes names exactly, because showCorrectDeathMessage
	// looks up the enum name of the death type and the dictionary indexer throws for a missing
	// key.
	msgLookUpTable.Add("cactus",cactusDeathMessages);
	msgLookUpTable.Add("cliffFace",cliffDeathMessages);
	msgLookUpTable.Add("bull",bullDeathMessages);
	msgLookUpTable.Add("boulder",boulderDeathMessages);
	msgLookUpTable.Add("coyote",coyoteDeathMessages);
	msgLookUpTable.Add("poison",poisonDeathMessages);
		
	}
	
	// Use this for initialization
	void Start () {
		
		// Colours, scales and positions must be cached before the calls below, which read them to
		// animate and to move panels off-screen.
		aspectGoldColor = BarStashAspectGold.color;
		aspectMadnessColor = BarStashAspectMadness.color;
		aspectSafetyColor = BarStashAspectSafety.color;
		aspectLuckColor = BarStashAspectLuck.color;
		
		// Re-arms the per-round animation flags each time a round ends, even while this menu is
		// inactive.
		EventManager.OnEndRound+=OnEndRoundEndMenu;
		scaleContentForIpad();
		buildRecentItemUnlocks();
		// StartRunFlashing scales from this cached value, so it must be read before any scale
		// animation alters it.
		runBUttonOrigScale = RunBtn.transform.localScale;
		backBtnStartPos = backBtn.transform.position;
		panelScoresStartPos = groupPanelScores.transform.localPosition;
		panelItemsStartPos = groupPanelItems.transform.localPosition;
		panelRunStartPos= groupPanelRun.transform.localPosition;
		panelHintsStartPos = groupPanelHints.transform.localPosition;

		updateSocialButtons();
		// Places the panels off-screen so setupMenuAnimations can slide them in from there.
		resetMenuANimations();
		
		// From here on, each later enable repeats the display steps below through OnEnable.
		hasStarted = true;
		showDistance();
		updateActiveItemsDisplay();
		
		showCorrectDeathMessage();

		StartRunFlashing();
		
		updateGearComboGraph();
		
	}
	
	/// <summary>
	/// Back on the character menu closes that menu first; only when it is closed does back leave to
	/// the main menu.
	/// </summary>
	void HandleOnAndroidSystemBack()
	{
		if(this.characterMenuPanelRef.gameObject.activeSelf) {
			characterMenuController.instance.EventCloseMenu();
		}
		else if(this.gameObject.activeInHierarchy) {
			EventEndRoundMainMenu();
		}		
	}
	#endregion
	
	/// <summary>
	/// Existing animations are stopped first so repeated calls do not stack a second scale or
	/// rotation on the same object.
	/// </summary>
	private void StartRunFlashing()
	{
		//run button
		EZAnimator.instance.Stop(RunBtn.gameObject);
		AnimateScale.Do(RunBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,runBUttonOrigScale*0.99f,runBUttonOrigScale*1.12f,EZAnimation.sinusInOut, -0.4f, 0.0f);
		//stash button
		EZAnimator.instance.Stop(stashBtn.gameObject);
		AnimateScale.Do(stashBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,runBUttonOrigScale*0.99f,runBUttonOrigScale*1.04f,EZAnimation.sinusInOut, -0.5f, 0.0f);
		
		EZAnimator.instance.Stop(tipBulbIcon.gameObject);
		EZAnimator.instance.Stop(tipRemoveAdIcon.gameObject);
		
		// After an ad has been shown, the tip bulb is swapped for the remove-ads icon and button;
		// rotations are reset to identity so a stopped punch does not leave them tilted.
		if(MyGoogleMobileAdsDemoScript.hasRecentlyShownAd) {
			this.tipBulbIcon.gameObject.SetActive(false);
			this.tipRemoveAdIcon.gameObject.SetActive(true);
			this.tipRemoveAdIcon.transform.rotation = Quaternion.identity;
			this.tipRemoveAdButton.gameObject.SetActive(true);
		}
		else {
			this.tipBulbIcon.gameObject.SetActive(true);
			this.tipRemoveAdIcon.gameObject.SetActive(false);
			this.tipRemoveAdButton.gameObject.SetActive(false);
			this.tipBulbIcon.transform.rotation = Quaternion.identity;	
		}
		
		//animate tip messages
		if(this.tipBulbIcon.gameObject.activeSelf) {
			PunchRotation.Do(tipBulbIcon.gameObject,new Vector3(0,0,15),-0.8f,-4.0f);
		}
		else if(tipRemoveAdIcon.gameObject.activeSelf){	
			PunchRotation.Do(tipRemoveAdIcon.gameObject,new Vector3(0,0,30),-0.8f,-4.0f);
		}
		
	}
	
	/// <summary>
	/// Snapshots the current aspect totals into prevDisplayAspects, rebuilds activeDisplayAspects
	/// from the three equipped items, and draws the bars at the previous values; Update then
	/// animates them toward the new totals.
	/// </summary>
	private void updateGearComboGraph()
	{
		aspectGoldUpdated = false;
		aspectMadnessUpdated = false;
		aspectSafetyUpdated = false;
		aspectLuckUpdated = false;
		
		// Update measures its half-second delay and half-second animation window from this time.
		_realTimeStart = Time.realtimeSinceStartup;
		//build data for item effects
		//list of gear aspects, 
		//empty previous active aspect counter
		List<itemStashClass.itemAspectTypes> aspectKeys = new List<itemStashClass.itemAspectTypes>(activeDisplayAspects.Keys);
		// Keys are copied to a list because the loop writes to the dictionary it would otherwise
		// be enumerating.
		foreach(itemStashClass.itemAspectTypes i in aspectKeys) {
			prevDisplayAspects[i] = activeDisplayAspects[i];
			activeDisplayAspects[i] = 0.0f;
		}
		//update any new effect data with active items
		itemStashClass.itemData hatData = itemStashController.collectItemData(runnerController.activeHatItem); //ok for null
		itemStashClass.itemData parchmentData = itemStashController.collectItemData(runnerController.activeParchmentItem); //ok for null
		itemStashClass.itemData charmData = itemStashController.collectItemData(runnerController.activeCharmItem); //ok for null
		
		// Aspects from hat, parchment and charm are summed; each aspect key an item carries must
		// be one of the seven seeded keys, because += reads the entry first.
		if(hatData != null) {
			foreach(var v in hatData.itemAspects) {
				activeDisplayAspects[v.Key]+=v.Value;
			}
		}
		if(parchmentData != null) {
			foreach(var v in parchmentData.itemAspects) {
				activeDisplayAspects[v.Key]+=v.Value;
			}			
		}
		if(charmData != null) {
			foreach(var v in charmData.itemAspects) {
				activeDisplayAspects[v.Key]+=v.Value;
			}			
		}
		
		// Bars start at the previous values. For example, a previous gold total of 2 gives a unit
		// of about 0.238 and an x scale of about 1.07.
		float _barGoldUnit = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.gold]);
		this.BarStashAspectGold.transform.localScale = new Vector3(barMaxScale * _barGoldUnit,this.BarStashAspectGold.transform.localScale.y,this.BarStashAspectGold.transform.localScale.z);
		
		float _barMadnessUnit = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.madness]);
		this.BarStashAspectMadness.transform.localScale = new Vector3(barMaxScale * _barMadnessUnit,this.BarStashAspectMadness.transform.localScale.y,this.BarStashAspectMadness.transform.localScale.z);
		
		float _barSafetyUnit = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.safety]);
		this.BarStashAspectSafety.transform.localScale = new Vector3(barMaxScale * _barSafetyUnit,this.BarStashAspectSafety.transform.localScale.y,this.BarStashAspectSafety.transform.localScale.z);
		
		float _barLuckUnit = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.luck]);
		this.BarStashAspectLuck.transform.localScale = new Vector3(barMaxScale * _barLuckUnit,this.BarStashAspectLuck.transform.localScale.y,this.BarStashAspectLuck.transform.localScale.z);
		
		#region force aspect colors
		// Colours are reset in case a flash animation was stopped before fading back.
		this.BarStashAspectGold.SetColor(aspectGoldColor);
		
		this.BarStashAspectMadness.SetColor(aspectMadnessColor);
		
		this.BarStashAspectSafety.SetColor(aspectSafetyColor);
	
		this.BarStashAspectLuck.SetColor(aspectLuckColor);
		#endregion

	}
	
	/// <summary>
	/// Maps a summed aspect score to a signed bar fraction between -1 and 1, with zero staying
	/// exactly zero.
	/// </summary>
	public static float CalculateAspectComboToUnitDisplay(float val)
	{
		//given a range of aspect scores return a normalized curve representing the score as a bar length
		float _ret = 0.0f;
		float _maxVal = 10.0f;
		float _bigmidMinPoint = 1.5f;
		// The curve works on the magnitude and the sign is restored afterwards, so -3 and 3 give
		// bars of equal length in opposite directions.
		float _inputVal = Mathf.Abs(val);
		if(_inputVal > 0.0f) {
			// Quadratic fit. For 2: 4×-0.0372 + 2×1.2129 + 0.1064 ≈ 2.383, giving 0.238 after
			// dividing by 10. For -3: about 3.41, giving -0.341.
			_ret = _inputVal*_inputVal*(-0.0372365f) + _inputVal * (1.212896f) + 0.106400825f;
			
			_ret = _ret > _maxVal ? _maxVal : _ret;
			// Any non-zero score gets at least 1.5 of 10, so small values stay visible: 0.5 would
			// give 0.70 but is raised to 1.5, returning 0.15.
			_ret = _ret < _bigmidMinPoint ? _bigmidMinPoint : _ret;
			_ret*=Mathf.Sign(val);
			_ret/=_maxVal;
		}
		return _ret;
	}
	
	/// <summary>
	/// Same shape as the combo mapping but with a steeper curve and no minimum length beyond zero.
	/// </summary>
	public static float CalculateAspectSingleToUnitDisplay(float val)
	{
		//given a range of aspect scores return a normalized curve representing the score as a bar length
		float _ret = 0.0f;
		float _maxVal = 10.0f;
		float _minPoint = 0.0f;
		float _inputVal = Mathf.Abs(val);
		if(_inputVal > 0.0f) {
			// For 1: -0.1744 + 2.7270 + 0.0118 ≈ 2.564, giving 0.256. For 5: about 9.286, giving
			// 0.929; larger inputs are capped at 1.
			_ret = _inputVal*_inputVal*(-0.17443182f) + _inputVal * (2.7270455f) + 0.011818182f;
			
			_ret = _ret > _maxVal ? _maxVal : _ret;
			_ret = _ret < _minPoint ? _minPoint : _ret;
			_ret*=Mathf.Sign(val);
			_ret/=_maxVal;
		}
		return _ret;
	}
	
	/// <summary>
	/// Creates three slot instances under itemUnlocksHolder at x -25 and y 0, -8 and -16;
	/// populateItemUnlocks later fills or hides them.
	/// </summary>
	void buildRecentItemUnlocks()
	{
		int maxItems = 3;
		
		float yIncrement = 8.0f;
		
		itemsUnlockedList = new List<endMenu_unlockedItem>(maxItems);
		
		for(int i = 0; i < maxItems; i++)
		{
			endMenu_unlockedItem item = (endMenu_unlockedItem)Instantiate(unlockedItemPrefab);
			item.transform.parent = itemUnlocksHolder.transform;
			item.transform.localPosition = new Vector3(-25.0f,(-yIncrement*i),0.0f);
			itemsUnlockedList.Add(item);
		}
	
	}
	
	//this method is used to update the unlocks display panel stored on the back of the endmenu gui unit
	//it auto gleans newly unlocked items
	void populateItemUnlocks(bool playAnimation)
	{
		// Gathers every item that is unlocked but not yet purchased, stamps each with its saved
		// time for the sort, and shows the first entries in the fixed slots.
		List<itemStashClass.itemData> _items = new List<itemStashClass.itemData>(100);
		//lets collect all unlocked items into an array
		foreach(itemStashClass.itemStashType item in Enum.GetValues(typeof(itemStashClass.itemStashType)))
		{
			//skip none type
			if(item != itemStashClass.itemStashType.none) {
				string itemName = Enum.GetName(typeof(itemStashClass.itemStashType),item);
				bool unlocked = gameController.retreiveItemIsUnlocked(itemName);
				// Items already purchased are left out, so the list only contains unlocks the
				// player still has to buy.
				if(unlocked && !gameController.retreiveItemHasBeenPurchased(itemName)) {
					//collect data object for item
					itemStashClass.itemData idata = itemStashController.collectItemData(item);
					// recentPurchase is always set to "false" here, so every filled slot below
					// ends up with recentPurchase false.
					idata.timeStamp = gameController.collectItemSavedTime(itemName);
					idata.recentPurchase = "false";
					//add new element to global itemstash for all items
					_items.Add(idata);
				}
			}
		}		
		
		//sort for most recent unlocks
		_items.Sort(new itemStashReverseComparer());
		
		//update unlock gui elements
		//one item delayed
		float oneItemDelay = 0.1f;
		
		// Slots beyond the number of collected items are hidden; with five matches only the first
		// three are shown.
		for(int j = 0; j < itemsUnlockedList.Count; j++) { 
							
			if(j < _items.Count) {
				//set recent purchase, either true or false				
				if(_items[j].recentPurchase == "true") {
					itemsUnlockedList[j].recentPurchase = true;
				}
				else {
					itemsUnlockedList[j].recentPurchase = false;
				}
	
				//use actual purchased data object for item display
				itemsUnlockedList[j].SetLabel(_items[j].itemName);
				itemsUnlockedList[j].hideItem(false);
				itemsUnlockedList[j].type = _items[j].type;
				itemsUnlockedList[j].activeData = _items[j];
				itemsUnlockedList[j].updateDisplay();
				itemsUnlockedList[j].addItemIcon();
				//animate items in
				if(playAnimation) {
					UIButton button = itemsUnlockedList[j].GetComponent<UIButton>();
					EZAnimator.instance.Stop(button.gameObject);

					button.transform.localScale = (Vector3.zero*0.1f);
					
					// Each slot pops from 0.1 to 0.5 scale after a staggered delay: 0.2 s, 0.3 s
					// and 0.4 s for the three slots.
					AnimateScale.Do(button.gameObject,EZAnimation.ANIM_MODE.FromTo,Vector3.one*0.1f,Vector3.one*0.5f,EZAnimation.elasticOut,0.8f,0.2f+(oneItemDelay*j));
				}
			}
			else {
				//hide
				itemsUnlockedList[j].hideItem(true);
			}
		}
		// The upcoming-unlock pair is refreshed on every call, whether or not the slots animated.
		updateUpcomingItemUnlocks();
	
	}
	
	/// <summary>
	/// Shrinks the whole menu to 90% on squarer screens; an aspect value of 1.33 is below the 1.4
	/// cut-off and is scaled, while 1.78 is left at full size.
	/// </summary>
	private void scaleContentForIpad()
	{
		float _aspect = gameController.getDeviceAspect();
		//apply minor scaling for ipad
		if(_aspect < 1.4f) {
			this.panelParentHolder.transform.localScale = Vector3.one* 0.9f;
		}
	}
	
	/// <summary>
	/// Cached in Start; this uses world position while the panels use local position.
	/// </summary>
	private Vector3 backBtnStartPos;
	
	/// <summary>
	/// Slides the back arrow and the four panels in once per round, then refreshes the unlock slots
	/// and the tip.
	/// </summary>
	private void setupMenuAnimations()
	{
		bool newRun = false;
		bool origAnimate = this.playMenuANimations;
		
		// Only the first call after a round ends animates; the flag is cleared at once so any
		// later call in the same round takes the else branch.
		if(this.playMenuANimations) {
			newRun = true;
			this.playMenuANimations = false;
			
			EZAnimator.instance.Stop(backBtn.gameObject);
			
			
			Vector3 final = backBtnStartPos;
			Vector3 destination = backBtnStartPos+(Vector3.right*this.arrowOffScreen);
			backBtn.transform.position = destination;

			// The arrow springs back from 25 units right over 0.5 s.
			AnimatePosition.Do(backBtn.gameObject,EZAnimation.ANIM_MODE.FromTo,destination,final,EZAnimation.spring, 0.5f, 0.0f);
			
			// These off-screen positions match those set in resetMenuANimations, so a panel does
			// not jump when its slide starts.
			Vector3 panelScoresDestination = panelScoresStartPos+(Vector3.right*this.panelOffscreen);
			Vector3 panelItemDestination = panelItemsStartPos+(Vector3.right*this.panelOffscreen);
			Vector3 panelRunDestination = panelRunStartPos+(Vector3.up*this.panelBigBelowScreen);
			Vector3 panelHintDestination = panelHintsStartPos+(Vector3.up*this.panelBelowScreen);
			
			//letstop any animations from interrupting
			EZAnimator.instance.Stop(this.groupPanelScores); 
			EZAnimator.instance.Stop(this.groupPanelItems);
			EZAnimator.instance.Stop(this.groupPanelRun);
			EZAnimator.instance.Stop(this.groupPanelHints);
			
			//move panel from view_______________________________
			this.groupPanelScores.transform.localPosition = panelScoresDestination;
			this.groupPanelItems.transform.localPosition = panelItemDestination;
			this.groupPanelRun.transform.localPosition = panelRunDestination;
			this.groupPanelHints.transform.localPosition = panelHintDestination;
			
			this.hidePanel(this.groupPanelScores,false);
			this.hidePanel(this.groupPanelItems,false);
			this.hidePanel(this.groupPanelRun,false);
			this.hidePanel(this.groupPanelHints,false);
			
			hideUnlockedItems();
			
			//animate panel into view_______________________________
			AnimatePosition.Do(groupPanelScores,EZAnimation.ANIM_MODE.FromTo,panelScoresDestination,panelScoresStartPos,EZAnimation.spring, 0.5f, 0.0f);

			// The panels arrive in sequence: scores at once, items after 0.1 s, run after 0.2 s,
			// and hints after 1.5 s.
			AnimatePosition.Do(groupPanelItems,EZAnimation.ANIM_MODE.FromTo,panelItemDestination,panelItemsStartPos,EZAnimation.spring, 0.5f, 0.1f);
	
			AnimatePosition.Do(groupPanelRun,EZAnimation.ANIM_MODE.FromTo,panelRunDestination,panelRunStartPos,EZAnimation.spring, 0.5f, 0.2f);
			
			AnimatePosition.Do(groupPanelHints,EZAnimation.ANIM_MODE.FromTo,panelHintDestination,panelHintsStartPos,EZAnimation.spring, 0.5f, 1.5f);
			
			///////////////////////////////hide badges first
			this.twitterBtnBadge.Hide(true);
			this.faceBookBtnBadge.Hide(true);
			this.newScoreBadge.Hide(true);
			
		}
		else {
			// Without a slide, the hints panel is put straight back in place in case it was left
			// off-screen.
			this.groupPanelHints.transform.localPosition = this.panelHintsStartPos;
		}
	
		// The item slots pop in only on the animated pass; the tip changes only on a new run
		// unless the remove-ads message takes over.
		this.populateItemUnlocks(origAnimate);
		this.showTipMessage(newRun);

	}
	
	//put back in the start positions for the main menu animations
	public void resetMenuANimations() {
		//move arrow back
		backBtn.transform.position =backBtnStartPos +(Vector3.right * arrowOffScreen);
		//move panels off view
		hidePanel(groupPanelScores,true);
		hidePanel(groupPanelItems,true);
		hidePanel(groupPanelRun,true);
		hidePanel(groupPanelHints,true);
		
		// Moves everything to the same off-screen offsets used as the slide-in start, so the next
		// setupMenuAnimations begins from here.
		groupPanelScores.transform.localPosition = panelScoresStartPos+(Vector3.right*this.panelOffscreen);
		groupPanelItems.transform.localPosition = panelItemsStartPos+(Vector3.right*this.panelOffscreen);
		groupPanelRun.transform.localPosition = panelRunStartPos+(Vector3.up*this.panelBigBelowScreen);
		groupPanelHints.transform.localPosition = panelHintsStartPos+(Vector3.up*this.panelBelowScreen);
		
		hideUnlockedItems();

	}
	
	private void hidePanel(GameObject panel, bool hide)
	{
	}
	#region menu life cycle methods
	/// <summary>
	/// The Android back handler is hooked only while the menu is enabled and is removed in
	/// OnDisable.
	/// </summary>
	void OnEnable() {
		EventManager.OnAndroidSystemBack+=HandleOnAndroidSystemBack;
		if(hasStarted) {
			showCorrectDeathMessage();
			updateSocialButtons();
			
			// Started by name, so it could be stopped by that name; the wait inside lets runner
			// values settle first.
			StartCoroutine("showDetailsByDelay");
		}
	}
	//wait a frame so that values set by the runner are ready for display
	IEnumerator showDetailsByDelay() {
		// Waiting until the end of the frame gives the runner values time to be set before they
		// are displayed.
		yield return new WaitForEndOfFrame();
		showDistance();
		StartRunFlashing();
		updateActiveItemsDisplay();
		//animate tip messages
		if(tipRemoveAdIcon.gameObject.activeSelf) {
			showTipMessage(true);
		}
		
		// Resets the aspect animation clock, so the bars animate again on every showing.
		updateGearComboGraph();
		
		//lauch tracking quest event
		EventManager.instance.DispatchOnLuanchEndRoundMenu();
	}
	
	/// <summary>
	/// Stops looping animations and counter sounds so nothing keeps playing while the menu is
	/// hidden, then announces the close.
	/// </summary>
	void OnDisable() {
		
		EventManager.OnAndroidSystemBack-=HandleOnAndroidSystemBack;
		if(RunBtn != null) {
			EZAnimator.instance.Stop(RunBtn.gameObject);
			EZAnimator.instance.Stop(tipBulbIcon.gameObject);
			EZAnimator.instance.Stop(tipRemoveAdIcon.gameObject);
			
			EZAnimator.instance.Stop(stashBtn.gameObject);	
			EZAnimator.instance.Stop(this.BarStashAspectGold);
			EZAnimator.instance.Stop(this.BarStashAspectMadness);
			EZAnimator.instance.Stop(this.BarStashAspectSafety);
			EZAnimator.instance.Stop(this.BarStashAspectLuck);
			
		}
		// The sources exist only after the first counter animation, hence the null checks.
		if(Audio_CounterGoldInst != null) {
			Audio_CounterGoldInst.Stop();
		}
		if(Audio_CounterDistanceInst != null) {
			Audio_CounterDistanceInst.Stop();
		}
		
		EventManager.instance.DispatchOnCloseEndRoundMenu();

	}
	#endregion
	
	/// <summary>
	/// A submitted network shows at 40% alpha and ignores taps; otherwise it shows at full alpha
	/// and is enabled.
	/// </summary>
	public void updateSocialButtons()
	{
		//enable facebook submit
		if(this.submittedFacebook) {
			this.faceBookBtn.controlIsEnabled = false;
			this.faceBookBtn.SetColor(new Color(1.0f,1.0f,1.0f,0.4f));
		}
		else {
			this.faceBookBtn.controlIsEnabled = true;
			this.faceBookBtn.SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
		}
		
		//enable twitter submit
		if(this.submittedTwitter) {
			this.twitterBtn.controlIsEnabled = false;
			this.twitterBtn.SetColor(new Color(1.0f,1.0f,1.0f,0.4f));
		}
		else {
			this.twitterBtn.controlIsEnabled = true;
			this.twitterBtn.SetColor(new Color(1.0f,1.0f,1.0f,1.0f));
		}

		updateSocialBadges();
	}
	
	/// <summary>
	/// Shows a network's badge when this run's floored distance beats the stored score for it. For
	/// example, 1234.7 travelled with offset 0 floors to 1234, which shows the badge against a
	/// stored score of 1200 but not of 1234.
	/// </summary>
	private void updateSocialBadges()
	{
		//first check if real highscore or one the server has
		float distanceResult = Mathf.Floor(runnerController.distanceTravelled-runnerController.distanceTravelledOffset);

		if(distanceResult > mySocialNetworkingController.facebookHighScore) {
			this.faceBookBtnBadge.Hide(false);
		}
		else {
			this.faceBookBtnBadge.Hide(true);
		}
		
		if(distanceResult > mySocialNetworkingController.twitterHighScore) {
			this.twitterBtnBadge.Hide(false);
		}
		else {
			this.twitterBtnBadge.Hide(true);
		}
	}
	
	/// <summary>
	/// The remove-ads prompt takes priority over tips whenever an ad was just shown and in-app ads
	/// are enabled, whatever newTip says.
	/// </summary>
	private void showTipMessage(bool newTip)
	{
		//first check to see if remove ad method should take over
		if(MyGoogleMobileAdsDemoScript.hasRecentlyShownAd && gameController.isInApAdsEnabled) {
			// The colour tags in the text below switch colour inside the label.
			this.tipsLabelTxt.gameObject.SetActive(false);
			this.tipBulbIcon.gameObject.SetActive(false);
			this.tipRemoveAdIcon.gameObject.SetActive(true);
			this.tipRemoveAdButton.gameObject.SetActive(true);
			this.tipsDisplayTxt.Text = "[#FEC500]Tired of the ads - [#FFFFFF]Tap here to disable";
			this.tipsDisplayTxt.SetCharacterSize(9.0f);
		}
		else  if(newTip) {
			// With newTip false and no ad prompt, the tip already on screen is kept.
			int totalTips = gameTipsArray.Count;
			// The integer Range excludes its upper bound, so the index runs from 0 to Count-1.
			int selTip = UnityEngine.Random.Range(0,totalTips);
			
			string msg = gameTipsArray[selTip];
			
			float chSize = 9.0f;
			
			this.tipsLabelTxt.gameObject.SetActive(true);
			this.tipBulbIcon.gameObject.SetActive(true);
			this.tipRemoveAdIcon.gameObject.SetActive(false);
			this.tipRemoveAdButton.gameObject.SetActive(false);
			this.tipsDisplayTxt.SetCharacterSize(chSize);
			this.tipsDisplayTxt.Text = msg;
		}
	}
	
	/// <summary>
	/// Shows only the icon matching the death type, then picks one of that hazard's messages at
	/// random.
	/// </summary>
	private void showCorrectDeathMessage()
	{
		//loop through icon images of hazards and hide the ones that are not related to end menu hazard type
		string hType = Enum.GetName(typeof(hazardController.hazardTypes),runnerController.deathByType);
		for(int i = 0; i < deathItemIcons.Count; i++) {
			
			
			if(deathItemIcons[i].deathType == runnerController.deathByType) {
				deathItemIcons[i].imageIcon.Hide(false);
			}
			else {
				deathItemIcons[i].imageIcon.Hide(true);
			}
		}
					
		// The death type's enum name must be a key in msgLookUpTable, or this indexer throws.
		List<String> arr = msgLookUpTable[hType];
		int total = arr.Count;
		int sel = UnityEngine.Random.Range(0,total);
		
		this.deathMessageTxt.Text = arr[sel];
	}
	
	/// <summary>
	/// Creates a child object holding a stopped, non-looping source for the clip; it does not play
	/// anything, and Update calls Play when counting starts.
	/// </summary>
	AudioSource playAudioClip(AudioClip clip, string name)
	{
		GameObject nextModeGameObj = new GameObject("audio"+"_"+name);
		nextModeGameObj.transform.parent = this.transform;
		AudioSource source;
		source = nextModeGameObj.AddComponent<AudioSource>();
		source.minDistance = 0.0f;
		source.maxDistance = 50.0f;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.clip = clip;
		source.volume = 1.0f;
		source.playOnAwake = false;
		source.loop = false;
		// playOnAwake is false and the source is stopped, so the clip waits for an explicit Play.
		source.Stop();
		
		return source;
	}
	
	/// <summary>
	/// Resets the counters and labels, then either opens the character menu for level-ups, finished
	/// quests or a store return, or shows an item prompt; only when neither happens does it start
	/// the counters here.
	/// </summary>
	private void showDistance()
	{
		this.distanceTravelledTxt.Text = "0";
		
		// Gold above the minimum starts at 0 so it can be counted up; smaller amounts are shown as
		// they are, because they never animate.
		float val = roundController.roundGoldCollected > minGoldCountVal ? 0.0f : roundController.roundGoldCollected; 
		this.goldCollectedTxt.Text = val.ToString();	
			
		//reset counter statuses
		animateDistanceCounter = false;
		animateGoldCounter = false;

		//check for any updated quests
		if(playerXPController.instance.checkPerformLevelUpdateEvent() > 0
		|| questManager.instance.checkAnyQuestsComplete()
		|| storeKitShopController.storeCloseMethod == storeKitShopController.closeMethod.toCharacterSelector)
		{
			// The store route is reset to normal so the redirect to the character menu happens
			// only once.
			storeKitShopController.storeCloseMethod = storeKitShopController.closeMethod.normal;
			characterMenuController.onCloseRestoreEndMenu = true;
			characterMenuController.isAutoLuanch = true;
			EventLuanchCharacterMenu();
		}
		else {
			//check if item unlock prompt is next in queue
			bool _hasItem = itemUnlocksManager.instance.showItemPromptCycle();
			if(!_hasItem) {
				animateEndRoundValuesDisplay();
			}
		}
	}
	//animates a numerical display from start position to target (rounded) at an approximately consistent rate
	private float calculateTimerStep(float target, float countSize, float startTime, float secs)
	{
		// Returns the value to show now: it ramps from target - countSize to target over secs
		// seconds of real time. With target 1200, count 500 and secs 1.8 it runs from 700 to 1200
		// and shows 950 at 0.9 s.
		float _srcVal = target - countSize;
		// A target below the ramp size counts from zero instead of a negative start: target 300
		// with count 500 ramps from 0 to 300.
		if(target < countSize) {
			countSize = target;
			_srcVal = 0.0f;
		}
		float _timeDelta = Time.realtimeSinceStartup - startTime;
		// Clamping elapsed time at secs pins the result at target once the ramp ends, which the
		// callers use to stop counting.
		if(_timeDelta > secs) {
			_timeDelta = secs;
		}
		float _interp = (_timeDelta / secs);
		return _srcVal + (_interp*countSize);
	}
	
	//final step in the unlock display cyle - this method kicks off the animate of the counters and prepares the scene
	public void animateEndRoundValuesDisplay()
	{
		// Arms the distance counter that Update runs; the gold counter is armed by Update halfway
		// through the distance count.
		if(animateCounters) {
			//let adjust gold and stuff
			playGoldSound = true;
			playDistanceSound = true;
			animateDistanceCounter = true; //sets animate in update to animate values
			// Cleared so that repeat calls in this round take the else branch and write the final
			// values at once.
			animateCounters = false; //flag dirty subsequent end menu calls call 
			
			// The two sources are created once and reused on later rounds.
			if(this.Audio_CounterDistanceInst == null) {
				this.Audio_CounterDistanceInst = playAudioClip(Audio_CounterPrefab,"distanceCounter");
				this.Audio_CounterGoldInst = playAudioClip(Audio_CounterPrefab,"goldCounter");
			}
			

		}
		else{
			// The direct path shows final values and reveals badges at once instead of pulsing
			// them during a count.
			this.goldCollectedTxt.Text = Mathf.Round(roundController.roundGoldCollected).ToString();
			float _distanceResult = Mathf.Floor(runnerController.distanceTravelled-runnerController.distanceTravelledOffset);
			this.distanceTravelledTxt.Text = _distanceResult.ToString();
			
			// The new-score badge also shows on a tie with the old high score, while the social
			// badges need a strictly higher distance.
			if(_distanceResult >= runnerController.distanceOldHighScore) {
				this.newScoreBadge.Hide(false);
			}
			if(_distanceResult > mySocialNetworkingController.facebookHighScore) {
				this.faceBookBtnBadge.Hide(false);
			}
			if(_distanceResult > mySocialNetworkingController.twitterHighScore) {
				this.twitterBtnBadge.Hide(false);
			}
		}
		
		//lauch tracking quest event
		EventManager.instance.DispatchOnLuanchEndRoundMenu();

		// Runs on both paths, so the panels slide in and the unlock slots refresh whether or not
		// the counters animate.
		setupMenuAnimations();
		
		this.characterOverviewRef.performSetup();
	}
	
	/// <summary>
	/// Pops a badge from 0.2 to full scale with an elastic ease over 0.8 s after making it visible.
	/// </summary>
	private void pulseBadge(UIButton badge)
	{
		EZAnimator.instance.Stop(badge.gameObject);
		badge.transform.localScale = Vector3.zero*0.3f;
		
		badge.Hide(false);
		
		// The animation starts from 0.2 scale, not from the scale set just above.
		AnimateScale.Do(badge.gameObject,EZAnimation.ANIM_MODE.FromTo,Vector3.one*0.2f,Vector3.one,EZAnimation.elasticOut, 0.8f,0.0f);
		
	}
	
	/// <summary>
	/// The x scale a bar has at a unit value of 1.
	/// </summary>
	private float barMaxScale = 4.5f;
	
	/// <summary>
	/// Sets a bar's length from the interpolation between two unit values. For example, from 0.15
	/// to 0.238 at t 0.5 the unit is 0.194, giving an x scale of about 0.87.
	/// </summary>
	private void UpdateAspectMeter(UIButton bar, float startVal, float destVal, float t)
	{
		if(startVal != destVal) {
			float _targ = Mathf.Lerp(startVal,destVal,t);
		
			// Only the upper end is clamped; a negative unit value gives a negative x scale.
			_targ = _targ > 1.0f ? 1.0f : _targ;
		
			bar.transform.localScale = new Vector3(barMaxScale* _targ,bar.transform.localScale.y,bar.transform.localScale.z);	
		}
	}
	
	/// <summary>
	/// Sets the bar to its colour, fades it to white over 0.2 s, then fades back to the colour
	/// after a 0.2 s delay.
	/// </summary>
	private void flashAspectBar(UIButton bar, Color dest)
	{
		float _time = 0.2f;
		
		bar.Color = dest;
		
		FadeSprite.Do(bar,EZAnimation.ANIM_MODE.To,Color.white,EZAnimation.linear,_time,0.0f);
		FadeSprite.Do(bar,EZAnimation.ANIM_MODE.To,dest,EZAnimation.linear,_time,_time);
	}
	
	private float _currentTime;
	/// <summary>
	/// Set by updateGearComboGraph; the aspect bars animate relative to this time.
	/// </summary>
	private float _realTimeStart;
	/// <summary>
	/// The bars hold their previous values for this long before interpolating.
	/// </summary>
	private float _delayAspectUpdate = 0.5f;
	/// <summary>
	/// Each frame it drives three timed effects: the aspect bars, the distance counter and the gold
	/// counter.
	/// </summary>
	void Update()
	{
		_currentTime = Time.realtimeSinceStartup - _realTimeStart;
		
		// Bars move only from 0.5 s to 1.0 s after the graph was rebuilt. t is (elapsed - 0.5) ×
		// 2, so 0.75 s gives t 0.5 and the bar is halfway.
		if(_currentTime <= 1.0f && _currentTime >= _delayAspectUpdate)
		{
			float _newTime = _currentTime- _delayAspectUpdate;
			float t = _newTime*2.0f;
			t = _newTime > 1.0f ? 1.0f : t;
			//update aspect bars
			float gUnitCurr = CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.gold]);
			float gUnitPrev = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.gold]);
			//flag we need to flash this aspect up at finish
			aspectGoldUpdated = (gUnitCurr != gUnitPrev) && Mathf.Abs(gUnitCurr) > 0.0f ? true : false;
			UpdateAspectMeter(BarStashAspectGold,gUnitPrev,gUnitCurr,t);
			
			gUnitCurr = CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.madness]);
			gUnitPrev = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.madness]);
			//flag we need to flash this aspect up at finish
			aspectMadnessUpdated = (gUnitCurr != gUnitPrev) && Mathf.Abs(gUnitCurr) > 0.0f ? true : false;
			UpdateAspectMeter(BarStashAspectMadness,gUnitPrev,gUnitCurr,t);
			
			gUnitCurr = CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.safety]);
			gUnitPrev = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.safety]);
			//flag we need to flash this aspect up at finish
			aspectSafetyUpdated = (gUnitCurr != gUnitPrev) && Mathf.Abs(gUnitCurr) > 0.0f ? true : false;
			UpdateAspectMeter(BarStashAspectSafety,gUnitPrev,gUnitCurr,t);
			
			gUnitCurr = CalculateAspectComboToUnitDisplay(activeDisplayAspects[itemStashClass.itemAspectTypes.luck]);
			gUnitPrev = CalculateAspectComboToUnitDisplay(prevDisplayAspects[itemStashClass.itemAspectTypes.luck]);
			//flag we need to flash this aspect up at finish
			aspectLuckUpdated = (gUnitCurr != gUnitPrev) && Mathf.Abs(gUnitCurr) > 0.0f ? true : false;
			UpdateAspectMeter(BarStashAspectLuck,gUnitPrev,gUnitCurr,t);
			
		}
		else {
			//update flashes
			if(aspectGoldUpdated) {
				// Each flag is cleared as its flash starts, so a bar flashes once per update of
				// the graph; before the window opens the flags are still false from
				// updateGearComboGraph, so nothing flashes early.
				aspectGoldUpdated = false;
				flashAspectBar(BarStashAspectGold,aspectGoldColor);
			}
			if(aspectMadnessUpdated) {
				aspectMadnessUpdated = false;
				flashAspectBar(BarStashAspectMadness,aspectMadnessColor);
			}
			if(aspectSafetyUpdated) {
				aspectSafetyUpdated = false;
				flashAspectBar(BarStashAspectSafety,aspectSafetyColor);
			}
			if(aspectLuckUpdated) {
				aspectLuckUpdated = false;
				flashAspectBar(BarStashAspectLuck,aspectLuckColor);
			}
			
		}
		
		if(animateDistanceCounter) {
			
			// The first counting frame plays the sound and starts the distance clock; both happen
			// only once per arming.
			if(this.Audio_CounterDistanceInst != null && playDistanceSound) {
				playDistanceSound = false;
				Audio_CounterDistanceInst.Play();
				distanceStartTime = Time.realtimeSinceStartup;
			}
			float _distanceResult = Mathf.Floor(runnerController.distanceTravelled-runnerController.distanceTravelledOffset);
			// The distance climbs through its last 500 units over 1.8 s; a run of 1200 shows 700
			// and counts up to 1200.
			float _val = calculateTimerStep(_distanceResult, 500,distanceStartTime,1.8f);
		
			// Each badge pulses at the moment the count passes that score, and only if it is still
			// hidden, so it pulses once.
			if(_val > runnerController.distanceOldHighScore && this.newScoreBadge.IsHidden()) {
				pulseBadge(this.newScoreBadge);
			}
			
			if(_val > mySocialNetworkingController.twitterHighScore && this.twitterBtnBadge.IsHidden()) {
				pulseBadge(this.twitterBtnBadge);
			}
			
			if(_val > mySocialNetworkingController.facebookHighScore && this.faceBookBtnBadge.IsHidden()) {
				pulseBadge(this.faceBookBtnBadge);
			}
			
			// Stops once the ramp reaches the floored result; the label below still gets that
			// final value this frame.
			if(_val >= _distanceResult) {
				animateDistanceCounter = false;
			}
			
			distanceTravelledTxt.Text = Mathf.Floor(_val).ToString();
		
			// Gold starts counting when distance is halfway, and only if it exceeds the 25-coin
			// minimum that showDistance leaves at 0.
			if(_val >= (_distanceResult/2) && roundController.roundGoldCollected > minGoldCountVal) {
				//enable gold counter animation
				animateGoldCounter = true;
			}
			
		}
		
		if(animateGoldCounter) {
			float _total = Mathf.Round((float)roundController.roundGoldCollected);
			// Gold climbs through its last 50 coins over 1.8 s; 80 coins counts from 30 to 80, and
			// totals under 50 count from 0.
			float _val = calculateTimerStep(_total, 50.0f,goldStartTime,1.8f);
			
			
			// Totals of 30 or less, such as 28, count silently and never restart goldStartTime.
			if(_total > minGoldSoundVal && this.Audio_CounterGoldInst != null && playGoldSound) {
				Audio_CounterGoldInst.Play();
				playGoldSound = false;
				goldStartTime = Time.realtimeSinceStartup;
			}
			
			// The ramp ends exactly at the total because calculateTimerStep clamps elapsed time.
			if(_val >= _total)
			{
				animateGoldCounter = false;
			}
			
			this.goldCollectedTxt.Text = Mathf.Round(_val).ToString();	
		}
	}
	
	/// <summary>
	/// Hides every unlock slot, skipping null entries.
	/// </summary>
	private void hideUnlockedItems() {
		for(int i = 0; i < itemsUnlockedList.Count; i++) {
			if(itemsUnlockedList[i] != null){
				itemsUnlockedList[i].hideItem(true);
			}
		}
	}
	
	/// <summary>
	/// Fetches unlock probabilities, sorts them with upcomingItemComparer, and shows the first two
	/// entries in slots A and B; the title and empty slots are hidden when there are none.
	/// </summary>
	private void updateUpcomingItemUnlocks() {
		List<itemUnlocksManager.itemUnlockProbability> upcomingUnlocks = itemUnlocksManager.collectAllItemUnlockProbabilities();
		//first item
		if(upcomingUnlocks.Count > 0) {
			// Slot A always takes the entry sorted first and slot B the second.
			upcomingUnlocks.Sort(new upcomingItemComparer());
			if(upcomingUnlocks[0] != null) {

				upcomingItemUnlockA.type = upcomingUnlocks[0].data.type;
				upcomingItemUnlockA.activeData = upcomingUnlocks[0].data;
				upcomingItemUnlockA.SetLabel(upcomingUnlocks[0].msg);
				upcomingItemUnlockA.addItemIcon();
				//unhide
				upcomingItemTitle.Hide(false);
			}
			else {
				upcomingItemUnlockA.hideItem(true);
				
				//clear message
				upcomingItemUnlockA.SetLabel(string.Empty);
				//hide
				upcomingItemTitle.Hide(true);
			}
			//second item
			if(upcomingUnlocks.Count > 1 && upcomingUnlocks[1] != null) {
				// Slot B is filled only when a second non-null entry exists; otherwise its label
				// is cleared and it is hidden.
				upcomingItemUnlockB.type = upcomingUnlocks[1].data.type;
				upcomingItemUnlockB.activeData = upcomingUnlocks[1].data;
				upcomingItemUnlockB.SetLabel(upcomingUnlocks[1].msg);
				upcomingItemUnlockB.addItemIcon();
				
			}
			else {
				//hide other
				upcomingItemUnlockB.SetLabel(string.Empty);
				upcomingItemUnlockB.hideItem(true);
				
			}
		}
		else {
			//no unlocks at all
			upcomingItemUnlockA.SetLabel(string.Empty);
			// With no upcoming unlocks at all, both slots and the title are cleared and hidden.
			upcomingItemUnlockB.SetLabel(string.Empty);
			upcomingItemUnlockA.hideItem(true);
			upcomingItemUnlockB.hideItem(true);
			
			upcomingItemTitle.Hide(true);
			
		}
		
	}
	
	/// <summary>
	/// hide true disables both the control and its BoxCollider so taps do nothing; the button must
	/// carry a BoxCollider or the second line fails.
	/// </summary>
	void disableButtonCollider(UIButton buttonControl, bool hide) {
		buttonControl.controlIsEnabled = !hide;
		// Disabling the collider as well as the control stops the button from receiving touches at
		// all.
		buttonControl.transform.GetComponent<BoxCollider>().enabled = !hide;
	}
	
	/// <summary>
	/// Labels each active-item button with the equipped item's name and makes it tappable, or shows
	/// a placeholder in a muted colour and disables it.
	/// </summary>
	private void updateActiveItemsDisplay() {
		float _yIncrement = 8.0f; //each option takes up a percentage of the vertical area of the content holder
		float _newPosY = -(_yIncrement); //set starting point based on first option
		// If collectItemData returns null, the label keeps whatever text it had before.
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none) {
			activeCharmBtn.Hide(false);
			_newPosY-=_yIncrement;
			itemStashClass.itemData itemData = itemStashController.collectItemData(runnerController.activeCharmItem);
			if(itemData != null) {
				activeCharmBtn.Text = itemData.itemName;
			}
			activeCharmBtn.spriteText.SetColor(Color.white);
			disableButtonCollider(activeCharmBtn,false);
		}
		else {
			//nothing selected
			activeCharmBtn.Text = "No Active Charm";
			// Placeholder text uses the colour (191, 146, 80) scaled into the 0–1 range.
			activeCharmBtn.spriteText.SetColor(new Color(191.0f/255.0f,146.0f/255.0f,80.0f/255.0f,1.0f));
			_newPosY-=_yIncrement;
			disableButtonCollider(activeCharmBtn,true);
		}
		
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none) {
			activeHatBtn.Hide(false);
			_newPosY-=_yIncrement;
			itemStashClass.itemData itemData = itemStashController.collectItemData(runnerController.activeHatItem);
			if(itemData != null) {
				activeHatBtn.Text = itemData.itemName;
			}
			activeHatBtn.spriteText.SetColor(Color.white);
			disableButtonCollider(activeHatBtn,false);
		}
		else {
			_newPosY-=_yIncrement;
			//nothing selected
			activeHatBtn.Text = "No Active Hat";
			activeHatBtn.spriteText.SetColor(new Color(191.0f/255.0f,146.0f/255.0f,80.0f/255.0f,1.0f));
			disableButtonCollider(activeHatBtn,true);
		}
		
		if(runnerController.activeParchmentItem != itemStashClass.itemStashType.none) {
			activeParchmentBtn.Hide(false);
			itemStashClass.itemData itemData = itemStashController.collectItemData(runnerController.activeParchmentItem);
			if(itemData != null) {
				activeParchmentBtn.Text = itemData.itemName;
			}
			activeParchmentBtn.spriteText.SetColor(Color.white);
			disableButtonCollider(activeParchmentBtn,false);
		}
		else {
			//nothing selected
			activeParchmentBtn.Text = "No Active Parchment";
			activeParchmentBtn.spriteText.SetColor(new Color(191.0f/255.0f,146.0f/255.0f,80.0f/255.0f,1.0f));
			disableButtonCollider(activeParchmentBtn,true);
		}
	}
	
	//end menu functionality
	public void EventShowStash()
	{
		// Opens the stash with no item preselected, unlike the showActive methods below.
		gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
	}
	
	/// <summary>
	/// Subscribed in Start to the end-round event; re-arms the slide-in and the counters and clears
	/// the social submissions for the new result.
	/// </summary>
	private void OnEndRoundEndMenu() 
	{
		// Both flags are consumed on the next display, giving one animated showing per round.
		playMenuANimations = true;
		animateCounters = true;
		submittedFacebook = false;
		submittedTwitter = false;
		updateSocialButtons();
	}
	
	
	/// <summary>
	/// Announces the launch before the panel is activated.
	/// </summary>
	public void EventLuanchCharacterMenu()
	{
		EventManager.instance.DispatchOnLuanchCharacterMenu();

		// While this panel is active, the Android back button closes it instead of leaving the end
		// menu.
		this.characterMenuPanelRef.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Does nothing if the store controller has no instance.
	/// </summary>
	public void EventRemoveAds()
	{
			//we want to be able to launch into the ios store kit purchase menu from the end menu, if we are coming from the remove ads prompt tag
			if(storeKitMyController.instance != null) {
				// The flag is set before the menu opens so the store starts on the remove-ads
				// purchase.
				storeKitMyController.forceBuyRemoveAds = true;
				storeKitMyController.instance.showStoreKitMenu();
			}
	}
		
	//end menu functionality
	public void showActiveCharm()
	{
		// Preselection is set before the menu change so the stash opens on the equipped charm;
		// with no charm equipped nothing happens.
		if(runnerController.activeCharmItem != itemStashClass.itemStashType.none) {
			gameController.preselectedStashItem = runnerController.activeCharmItem;
			
			gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
		}
	}

	/// <summary>
	/// Works like showActiveCharm, but for the equipped hat.
	/// </summary>
	public void showActiveHat()
	{
		//if we have an active hat, show it in the stash menu
		if(runnerController.activeHatItem != itemStashClass.itemStashType.none) {
			gameController.preselectedStashItem = runnerController.activeHatItem;
			
			gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
		}
	}
	
	/// <summary>
	/// Works like showActiveCharm, but for the equipped parchment.
	/// </summary>
	public void showActiveParchment()
	{
		//if we have an active parchment, show it in the stash menu
		if(runnerController.activeParchmentItem != itemStashClass.itemStashType.none) {
			gameController.preselectedStashItem = runnerController.activeParchmentItem;
			gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
		}
	}
	
	/// <summary>
	/// Posts the floored run distance as an integer and greys the button out right away, if the
	/// social controller exists.
	/// </summary>
	public void EventPostToFaceBook()
	{
		//grab highest distance value from last run
		float distanceResult = Mathf.Floor(runnerController.distanceTravelled-runnerController.distanceTravelledOffset);
		if(mySocialNetworkingController.instance != null) {
			//disable facebook submit
			this.faceBookBtn.controlIsEnabled = false;
			// Uses the same 40% alpha that updateSocialButtons uses for a submitted network.
			this.faceBookBtn.SetColor(new Color(1.0f,1.0f,1.0f,0.4f));
			mySocialNetworkingController.instance.facebook_processUserPost((int)distanceResult,string.Empty);
		}
	}
	
	/// <summary>
	/// Works like EventPostToFaceBook, but greys out and posts through the Twitter button.
	/// </summary>
	public void EventPostToTwitter()
	{
		
		//grab highest distance value from last run
		float distanceResult = Mathf.Floor(runnerController.distanceTravelled-runnerController.distanceTravelledOffset);
		if(mySocialNetworkingController.instance != null) {
			//disable twitter submit
			this.twitterBtn.controlIsEnabled = false;
			this.twitterBtn.SetColor(new Color(1.0f,1.0f,1.0f,0.4f));
			mySocialNetworkingController.instance.twitter_processUserPost((int)distanceResult,string.Empty);
		}
	}
	
	/// <summary>
	/// Dispatches the quit event before quitting the game.
	/// </summary>
	public void EventEndRoundMainMenu()
	{
		EventManager.instance.DispatchOnQuitToStartMenu();
		// Clears the ad flag so the next end menu shows a tip instead of the remove-ads prompt.
		MyGoogleMobileAdsDemoScript.hasRecentlyShownAd = false;
		gameController.instance.quitGame();
	}
	
	/// <summary>
	/// ShowInterstitial is given the restart trigger; when it returns false the level restarts here
	/// at once, and when it returns true nothing further happens here.
	/// </summary>
	public void EventRetryGame()
	{
		if(!MyGoogleMobileAdsDemoScript.instance.ShowInterstitial(MyGoogleMobileAdsDemoScript.triggerLocation.restartRun)) {
			MyGoogleMobileAdsDemoScript.hasRecentlyShownAd = false;
			triggerLevelRestart();
		}
	}
	
	/// <summary>
	/// Resets the panels off-screen, signals the restart, and returns to the start menu.
	/// </summary>
	public void triggerLevelRestart() {
		
		// Runs first so the panels are already off-screen when the menu next opens and slides in.
		resetMenuANimations();
		
		EventManager.instance.DispatchOnRestartRound();
		
		//force to starting menu (may be un-neccessary)
		gameController.instance.changeActiveMenu(gameController.menuTypes.startMenu);
		
	}

}
