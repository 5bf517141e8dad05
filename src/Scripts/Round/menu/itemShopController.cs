/*
 * Runs the in-game shop menu: it fills a scrolling list with stash items and locked skills, shows
 * a buy prompt for the chosen row, charges gold, and animates the shop chrome, the scroll arrows
 * and a gear aspect graph. Start or OnEnable rebuilds the list in one of two ways. The
 * insertItemsPerFrame coroutine walks every stash type, spreading the work across frames.
 * performSetup instead re-sorts the rows already held in itemPrefabList after a two-frame delay.
 * EventPressItem copies the chosen row into gameController.activeShopItemDetails, which
 * showBuyItemPrompt and PerformPurchase then read. activeCloseType records which layer a close or
 * back press dismisses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Start runs once for setup and OnEnable rebuilds the list on every later opening. Update runs the
/// aspect bar animation and the scroll arrow slides every frame.
/// </summary>
public class itemShopController : MonoBehaviour
{
		/// <summary>
		/// Picks the layer that EventCloseShop closes: the whole shop, the not-enough-gold prompt,
		/// or the buy-item prompt.
		/// </summary>
		public enum shopCloseType
		{
				closeShop,
				closeStorePrompt,
				closeBuyItemPrompt
		}

		/// <summary>
		/// ShowBuyStoreKitPrompt sets this to closeStorePrompt and showBuyItemPrompt sets it to
		/// closeBuyItemPrompt. hideBuyItemPrompt, EventCloseStoreKitPrompt and the end of
		/// EventCloseShop set it back to closeShop, so each close press removes only the topmost
		/// open layer.
		/// </summary>
		private shopCloseType activeCloseType = shopCloseType.closeShop;

		/// <summary>
		/// Assigned in Start and null before that. showBuyItemPrompt reaches collectSkillItemIcon
		/// through it.
		/// </summary>
		public static itemShopController instance = null;
		/// <summary>
		/// Used only for its collectItemIcon lookup, which supplies the stash item icon cloned into
		/// the buy prompt.
		/// </summary>
		public itemStashClass itemStashPrefab = null;

		/// <summary>
		/// Searched by type in getSkillDetails. If a skill type has no entry here, getSkillDetails
		/// returns null.
		/// </summary>
		public List<skillBaseClass> skillPrefabsList = new List<skillBaseClass>(2);
		/// <summary>
		/// Every list row built so far, both stash rows cloned in this class and skill rows. Rows
		/// are deactivated and taken out of the scroller rather than destroyed, so later openings
		/// reuse them. performSetup replaces this list with a newly ordered one.
		/// </summary>
		public List<itemListInfoButton> itemPrefabList = new List<itemListInfoButton>(10);
		/// <summary>
		/// Lookup table for collectSkillItemIcon. Its first entry doubles as the fallback icon, so
		/// the list needs at least one entry.
		/// </summary>
		public List<PrefabListSKillImageItem> skillItemIcons = new List<PrefabListSKillImageItem>(10);

		/// <summary>
		/// Serializable so that the skill-type-to-icon pairs can be filled in the inspector.
		/// </summary>
		[System.Serializable]
		public class PrefabListSKillImageItem
		{
				public skillBaseClass.skillTypes skillType;
				public UIButton imageIcon;
		}

		public AudioClip BuyItemSound;
		public AudioClip CanBuySound;
		public AudioClip LockedSound;

		public AudioClip getGoldSound;

		/// <summary>
		/// If left unassigned, Start fills this from gameController.instance. EventCloseShop calls
		/// menuGoBack on it.
		/// </summary>
		public gameController gameCtrl;
		public skillController skillCtrl;
		public UIScrollList skillListScroller;
		public SpriteText playerGoldTxt;
		public SpriteText menuStatusTxt;
		public UIButton loaderOverlay;

		/// <summary>
		/// Template cloned with Instantiate for every stash type that has no row in itemPrefabList
		/// yet.
		/// </summary>
		public itemListInfoButton shopItemPrefabRef;
		public UIListItem shopItemProxyprefabRef;

		public UIButton backBtn;
		public UIButton upArrow;
		public UIButton downArrow;
		public UIButton goldPanel;
		public UIButton storeKitBtn;
		/// <summary>
		/// Number of rows one arrow press moves the selection. It is also the gap beyond which the
		/// selection is re-synced to the snapped row.
		/// </summary>
		private int arrowScrollStep = 4;
		/// <summary>
		/// Offsets in world units from each rest position. arrowOffScreen also sets how far the
		/// back button slides in from the right.
		/// </summary>
		private float arrowOffScreen = 25.0f;
		private float goldPanelOffScreen = 30.0f;
		private float goldItemPanelOffScreen = 60.0f;

		/// <summary>
		/// Slide distance both for the buy-item panel and for the not-enough-gold panel, which both
		/// enter from above.
		/// </summary>
		private float itemPanelOffScreen = 150.0f;

		//***** Buy Item Dialog vars
		public UIButton BuyGoldPrompt_BG;
		public UIButton BuyGoldPrompt_Panel;
		public UIButton BuyGoldPrompt_CancelBtn;
		public UIButton BuyGoldPrompt_ConfirmBtn;
		public SpriteText BuyGoldPrompt_TitleTxt;
		public SpriteText BuyGoldPrompt_InfoTxt;

		//************** Tutorial vars
		public GameObject tutorialTaskList;
		public GameObject tutorialBuyTitle;
		public UIStateToggleBtn tutorialHatCheck;
		public UIStateToggleBtn tutorialParchCheck;
		public UIStateToggleBtn tutorialCharmCheck;
		public SpriteText TutorialHatTxt;
		public SpriteText TutorialParchTxt;
		public SpriteText TutorialCharmTxt;
		public SpriteText TutorialBackHintTxt;

		public SpriteText TutorialGoldTxt;

		//***************** Buy Prompt vars
		public GameObject BuyPromptHolder;
		public SpriteText BuyPrompt_skillNameTxt;
		public SpriteText BuyPrompt_skillGoldCostTxt;
		public SpriteText BuyPrompt_itemDescriptionTxt;
		public SpriteText BuyPrompt_itemEffectTxt;
		public SpriteText BuyPrompt_skillGoldCostLabelTxt;
		public UIButton BuyPrompt_bg;
		public UIButton BuyPrompt_CancelBtn;
		public UIButton BuyPrompt_ConfirmBtn;
		public UIButton BuyPrompt_goldCostPanel;
		public UIButton BuyPrompt_goldIcon;
		public GameObject BuyPrompt_itemIconSlot;
		public UIButton BuyPrompt_itemIconSlotSquare;
		private GameObject BuyPrompt_itemIconInstance;
		public GameObject BuyPrompt_currencyPanel;

		public UIButton BuyPrompt_itemPanel;
		public UIButton BuyPrompt_itemLeftSubPanel;
		public UIButton BuyPrompt_itemRapidPurchase;

		public UIButton BuyPrompt_itemAmountCircle;
		public SpriteText BuyPrompt_itemAmountNumber;
		public SpriteText BuyPrompt_itemAmountLabel;
		public UIButton BuyPrompt_itemAmountPLUS;

		public SpriteText BuyPrompt_progressTowardsGoalTxt;

		/// <summary>
		/// Fixed row appended to the end of the scroller once every other row is placed. Pressing
		/// it opens the store menu instead of a buy prompt.
		/// </summary>
		public itemListInfoButton ShopItemGetMoreGold;

		public GameObject gearGraphHolder;
		public UIButton BarStashAspectGold;
		public UIButton BarStashAspectMadness;
		public UIButton BarStashAspectSafety;
		public UIButton BarStashAspectLuck;
		/// <summary>
		/// Aspect totals for one item, drawn in the small graph inside the buy prompt.
		/// updateGearSingleGraph zeroes every key before summing, so the starting waste value of 10
		/// is overwritten on first use. Being static, it is shared across all instances.
		/// </summary>
		public static Dictionary<itemStashClass.itemAspectTypes, float> activeDisplaySingleGraphAspects = new Dictionary<itemStashClass.itemAspectTypes, float>
		(7) {
			{ itemStashClass.itemAspectTypes.gold, 0f}, 
			{ itemStashClass.itemAspectTypes.madness, 0f}, 
			{ itemStashClass.itemAspectTypes.safety, 0f}, 
			{ itemStashClass.itemAspectTypes.luck, 0f}, 
			{ itemStashClass.itemAspectTypes.flamboyance, 0f}, 
			{ itemStashClass.itemAspectTypes.mayhem, 0f}, 
			{ itemStashClass.itemAspectTypes.waste, 10 }
		};

		/// <summary>
		/// Sum of the aspects of the equipped hat, parchment and charm, recomputed by
		/// updateGearComboGraph. Update animates the overlay bars from prevDisplayAspects toward
		/// these values.
		/// </summary>
		public static Dictionary<itemStashClass.itemAspectTypes, float> activeDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>
		(7) {
			{ itemStashClass.itemAspectTypes.gold, 0f}, 
			{ itemStashClass.itemAspectTypes.madness, 0f}, 
			{ itemStashClass.itemAspectTypes.safety, 0f}, 
			{ itemStashClass.itemAspectTypes.luck, 0f}, 
			{ itemStashClass.itemAspectTypes.flamboyance, 0f}, 
			{ itemStashClass.itemAspectTypes.mayhem, 0f}, 
			{ itemStashClass.itemAspectTypes.waste, 10 }
		};

		/// <summary>
		/// Starts empty. updateGearComboGraph fills it with the previous totals before it activates
		/// gearAspectOverlay, and Update reads it only while that overlay is active.
		/// </summary>
		public static Dictionary<itemStashClass.itemAspectTypes, float> prevDisplayAspects = new Dictionary<itemStashClass.itemAspectTypes, float>
		(7);
		

		

		public GameObject gearAspectOverlay;
		public UIButton BarStashAspectPromptGold;
		public UIButton BarStashAspectPromptMadness;
		public UIButton BarStashAspectPromptSafety;
		public UIButton BarStashAspectPromptLuck;


		/// <summary>
		/// Bar tints captured in Start, so that flashAspectBar can fade a bar back to its own color
		/// after the white flash.
		/// </summary>
		private Color aspectGoldColor;
		private Color aspectMadnessColor;
		private Color aspectSafetyColor;
		private Color aspectLuckColor;

		/// <summary>
		/// Full-width x scales: 2.5 for the single-item graph and 9 for the combo overlay, where a
		/// display value of 1 gives a scale of 9.
		/// </summary>
		private float barMaxSingleScale = 2.5f;
		private float barMaxScale = 9.0f;
		/// <summary>
		/// Set while the bars animate, when a bar's target differs from its start and is nonzero.
		/// Each flag is cleared the first time it is read after the animation window, so each bar
		/// flashes once.
		/// </summary>
		private bool aspectGoldUpdated = false;
		private bool aspectMadnessUpdated = false;
		private bool aspectSafetyUpdated = false;
		private bool aspectLuckUpdated = false;
		/// <summary>
		/// The row pressed in EventPressItem. PerformPurchase takes it out of the scroller after a
		/// non-consumable purchase.
		/// </summary>
		private UIListItem activeItemBuying = null;

		/// <summary>
		/// OnEnable also runs before Start on first activation. This guard keeps OnEnable from
		/// rebuilding before Start has captured the rest positions.
		/// </summary>
		private bool hasStarted = false;

		/// <summary>
		/// Rest positions captured in Start. Every slide animation runs from rest plus an
		/// off-screen offset back to rest.
		/// </summary>
		private Vector3 downArrowSTartPos;
		private Vector3 upArrowSTartPos;
		private bool downArrowVisible = false;
		private bool upArrowVisible = false;

		private Vector3 backBtnStartPos;
		private Vector3 goldPanelStartPos;
		
		private Vector3 itemPanelStartPos;
		private Vector3 goldItemPanelStartPos;
		private Vector3 noGoldPromptStartPos;

		/// <summary>
		/// Stays at -1 until insertItemsPerFrame reaches its last phase. After that it holds the
		/// index of the last stash row given its extra elements. OnEnable compares it with
		/// itemPrefabList.Count - 8 to choose the rebuild path.
		/// </summary>
		private int currentItemUpdating = -1;

		/// <summary>
		/// Seconds of real time after updateGearComboGraph when Update hides the combo overlay.
		/// </summary>
		private float _autoDismissAspectGraph = 1.25f;

		/// <summary>
		/// Measured with Time.realtimeSinceStartup, so the bar animation is unaffected by
		/// Time.timeScale.
		/// </summary>
		private float _currentTime = 0f;
		private float _realTimeStart = 0f;
		/// <summary>
		/// Start of the bar animation window. Nothing in this class assigns it, so the window runs
		/// from 0 to 0.5 seconds.
		/// </summary>
		private float _delayAspectUpdate = 0f;

		// Use this for initialization
		void Start ()
		{
				// The colors are read before any flash can tint the bars.
				aspectGoldColor = BarStashAspectPromptGold.color;
				aspectMadnessColor = BarStashAspectPromptMadness.color;
				aspectSafetyColor = BarStashAspectPromptSafety.color;
				aspectLuckColor = BarStashAspectPromptLuck.color;
	
				instance = this;
				
				// Resizes the scroller for the device aspect before any list layout happens.
				scaleContentForIpad ();
				
				// The rest positions must be captured before resetMenuANimations moves the widgets
				// off screen. Otherwise the off-screen spots would become the rest positions that
				// every slide returns to.
				downArrowSTartPos = downArrow.transform.position;
				upArrowSTartPos = upArrow.transform.position;
				
				backBtnStartPos = backBtn.transform.position;
				goldPanelStartPos = goldPanel.transform.position;
				
				// The prompt panels are stored as local positions, and hideBuyItemPrompt and
				// EventCloseStoreKitPrompt park them relative to these.
				itemPanelStartPos = BuyPrompt_itemPanel.transform.localPosition;
				goldItemPanelStartPos = BuyPrompt_currencyPanel.transform.localPosition;
				noGoldPromptStartPos = BuyGoldPrompt_Panel.transform.localPosition;
				
				// Starts with the chrome hidden off screen and the gold prompt closed, ready for
				// the slide-in that the list build triggers.
				resetMenuANimations ();
				EventCloseStoreKitPrompt ();
				
				if (gameCtrl == null) {
						gameCtrl = gameController.instance;
				}
				// Set before the prompt is hidden and the list built, so a later OnEnable takes
				// the rebuild path.
				hasStarted = true;
				hideBuyItemPrompt ();

				
				// The tutorial checklist and gold reward text stay hidden unless initTutorialMenu
				// turns them on.
				tutorialTaskList.SetActive (false);
				TutorialGoldTxt.gameObject.SetActive (false);

				// The first visit shows only the three tutorial items. Every other visit builds
				// the full list through the per-frame coroutine.
				if (gameController.showFirstTimeTutorialShop) {
						initTutorialMenu ();
						
				} else {
						loopInitMenu ();
				}

		}
		
		/// <summary>
		/// Routes the Android back button, and does nothing while a tutorial round runs or the shop
		/// is inactive. With no prompt open it closes the shop. Otherwise it closes the gold prompt
		/// first, and the buy prompt only when the gold prompt is not showing.
		/// </summary>
		void HandleOnAndroidSystemBack ()
		{
				if (gameObject.activeInHierarchy && !roundController.isTutorial) {
			
						if (!BuyPromptHolder.activeSelf && !BuyGoldPrompt_Panel.gameObject.activeSelf) {
								EventCloseShop ();
						} else if (BuyGoldPrompt_Panel.gameObject.activeSelf) {
								EventCloseStoreKitPrompt ();
						} else if (BuyPromptHolder.activeSelf) {
								EventCancel ();
						}
				}
		}

		/// <summary>
		/// Subscribes on every enable. OnDisable unsubscribes, so the handler is never attached
		/// twice. The rebuild below runs only for openings after Start.
		/// </summary>
		void OnEnable ()
		{
				EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;
				if (hasStarted) {
						scaleContentForIpad ();
				
						EventCloseStoreKitPrompt ();
						hideBuyItemPrompt ();
						tutorialTaskList.SetActive (false);
						if (gameController.showFirstTimeTutorialShop) {
								initTutorialMenu ();
						} else {
								// Chooses the coroutine rebuild when more items are unpurchased
								// than itemPrefabList.Count - 8, or when the coroutine never got
								// that far (including -1). Otherwise initMenu reuses the rows.
								// Example: with 20 rows and 15 unpurchased, 15 > 12, so
								// loopInitMenu runs.
								if (gameController.retrieveNotPurchasedItemCount () > itemPrefabList.Count - 8 || currentItemUpdating < itemPrefabList.Count - 8) {
										loopInitMenu ();
								} else {
										initMenu ();
								}
			
						}
				}
		}

		/// <summary>
		/// Stops a pending delayed setup so it cannot run after the shop closes. Stopping by name
		/// works only because initMenu started it by the same string.
		/// </summary>
		void OnDisable ()
		{
				EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;
				// Only the delayed performSetup is stopped here. A running insertItemsPerFrame is
				// not stopped by name.
				StopCoroutine ("performSetupByDelay");
		}
		
		/// <summary>
		/// Hides both arrows, parks the down arrow below and the up arrow above its rest spot, and
		/// clears both visibility flags. Update then slides each arrow in when the scroll position
		/// calls for it.
		/// </summary>
		void setupScrollArrows ()
		{
				downArrowVisible = false;
				upArrowVisible = false;
				downArrow.Hide (true);
				upArrow.Hide (true);
		
				downArrow.transform.position = downArrowSTartPos - (Vector3.up * arrowOffScreen);
				
				
				upArrow.Hide (true);
				upArrow.transform.position = upArrowSTartPos + (Vector3.up * arrowOffScreen);
		}
		
		
		/// <summary>
		/// Slides the back button in from the right and the gold panel in from the left over 0.5
		/// seconds. The store button stays hidden until the gold panel's completion callback.
		/// Stopping running animations first keeps an interrupted slide from fighting the new one.
		/// </summary>
		void setupMenuAnimations ()
		{
				EZAnimator.instance.Stop (storeKitBtn.gameObject);
				storeKitBtn.Hide (true);
		
				// In a tutorial round the back hint is shown along with the chrome.
				if (roundController.isTutorial) {
						showTutorialBackHint ();
				}
		
		
		
				EZAnimator.instance.Stop (backBtn.gameObject);
				Vector3 animPos = backBtnStartPos;
				Vector3 tempPos = backBtnStartPos + (Vector3.right * arrowOffScreen);
				backBtn.transform.position = tempPos;
				AnimatePosition.Do (backBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, tempPos, animPos, EZAnimation.spring, 0.5f, 0f, null);
				
				
				EZAnimator.instance.Stop (goldPanel.gameObject);
				goldPanel.Hide (false);
				playerGoldTxt.Hide (false);
				animPos = goldPanelStartPos;
				tempPos = goldPanelStartPos - (Vector3.right * goldPanelOffScreen);
				goldPanel.transform.position = tempPos;
				// goldPanelCompleted is passed as the completion callback, so the store button
				// appears only after the gold panel has landed.
				AnimatePosition.Do (goldPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, tempPos, animPos, EZAnimation.spring, 0.5f, 0f, null, goldPanelCompleted);
		}
		
		/// <summary>
		/// Shows the store button from zero scale and springs it from 0.2 to full size over 0.8
		/// seconds.
		/// </summary>
		void goldPanelCompleted (EZAnimation anim)
		{
				storeKitBtn.transform.localScale = Vector3.zero;
				storeKitBtn.Hide (false);
				AnimateScale.Do (storeKitBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.2f, Vector3.one, EZAnimation.elasticOut, 0.8f, 0f);
		}
		
		/// <summary>
		/// Moves the selection down by arrowScrollStep rows. It starts from row 0 when nothing is
		/// selected. If the player has dragged more than the step away from the selection, it
		/// continues from the snapped row instead.
		/// </summary>
		public void scrollListDown ()
		{
				if (skillListScroller.SelectedItem == null) {
						skillListScroller.SetSelectedItem(0);
				}

				if (skillListScroller.SnappedItem != null) {
						var diff = Mathf.Abs (skillListScroller.SnappedItem.Index - skillListScroller.SelectedItem.Index);
						if(diff > arrowScrollStep){
								skillListScroller.SelectedItem = skillListScroller.SnappedItem;
						}
			 
				}
	
				// The target is clamped to the last row. Example: with 10 rows and row 7 selected,
				// 7 + 4 = 11 becomes 9. When the last row is already selected, nothing happens.
				int nextItem = skillListScroller.SelectedItem.Index + arrowScrollStep;
				nextItem = (skillListScroller.SelectedItem.Index < skillListScroller.Count - 1 && nextItem > skillListScroller.Count - 1) ? skillListScroller.Count - 1 : nextItem;

				if (skillListScroller.SelectedItem.Index < skillListScroller.Count - 1) {
						skillListScroller.ScrollToItem (nextItem, 0.5f);
						skillListScroller.SetSelectedItem (nextItem);
				}
		}
		
		/// <summary>
		/// Moves the selection up by arrowScrollStep rows, re-syncing to the snapped row the same
		/// way scrollListDown does.
		/// </summary>
		public void scrollListUp ()
		{
				if (skillListScroller.SelectedItem == null) {
						skillListScroller.SetSelectedItem(0);
				}

				if (skillListScroller.SnappedItem != null) {
						var diff = Mathf.Abs (skillListScroller.SnappedItem.Index - skillListScroller.SelectedItem.Index);
						if(diff > arrowScrollStep){
								skillListScroller.SelectedItem = skillListScroller.SnappedItem;
						}
			 
				}
		
				int nextItem = skillListScroller.SelectedItem.Index - arrowScrollStep;
				nextItem = (skillListScroller.SelectedItem.Index > 0 && nextItem < 0f) ? 0 : nextItem;
				// When fewer than arrowScrollStep rows remain above the selection, the list only
				// scrolls to the top and the selection is left alone. Example: with row 2 selected
				// and a step of 4, it scrolls to row 0 but row 2 stays selected.
				if (skillListScroller.SelectedItem.Index - arrowScrollStep >= 0) {
						skillListScroller.ScrollToItem (nextItem, 0.5f);
						skillListScroller.SetSelectedItem (nextItem);
				} else {
						if (skillListScroller.ScrollPosition > 0) {
								skillListScroller.ScrollToItem (0, 0.5f);
						}
				}
		}

		/// <summary>
		/// Sets a combo bar's x scale to barMaxScale times the interpolated display value, keeping
		/// y and z. The value is capped at 1 but not floored. Example: start 0.2, target 0.6, t 0.5
		/// gives 0.4 and a scale of 3.6. When start equals target the bar keeps the scale
		/// updateGearComboGraph gave it.
		/// </summary>
		private void UpdateAspectMeter (UIButton bar, float startVal, float destVal, float t)
		{
				if (startVal != destVal) {
						float nVal = Mathf.Lerp (startVal, destVal, t);
						nVal = nVal > 1f ? 1f : nVal;
			
						bar.transform.localScale = new Vector3 (barMaxScale * nVal, bar.transform.localScale.y, bar.transform.localScale.z);
				}
		}

		/// <summary>
		/// Fades the bar to white over 0.2 seconds, then back to its own color over another 0.2
		/// seconds with a 0.2-second delay, so the two fades run back to back.
		/// </summary>
		private void flashAspectBar (UIButton bar, Color dest)
		{
				float t = 0.2f;
				FadeSprite.Do (bar, EZAnimation.ANIM_MODE.To, Color.white, EZAnimation.linear, t, 0);
				FadeSprite.Do (bar, EZAnimation.ANIM_MODE.To, dest, EZAnimation.linear, t, t);
		}

		/// <summary>
		/// Does two independent jobs each frame: it animates the combo aspect overlay while that
		/// overlay is active, and it slides the scroll arrows in or out.
		/// </summary>
		void Update ()
		{
				if (gearAspectOverlay.gameObject.activeSelf) {
						// Time elapsed since updateGearComboGraph stamped _realTimeStart.
						_currentTime = Time.realtimeSinceStartup - _realTimeStart;
						if (_currentTime <= 0.5f && _currentTime >= _delayAspectUpdate) {

								float inc = _currentTime - _delayAspectUpdate; // minus Delay time
								// Doubling the elapsed time makes the bars reach their targets at
								// 0.5 seconds. Example: at 0.25 seconds, t is 0.5.
								float t = inc * 2;
								t = inc > 1f ? 1f : t;
								
								// Each aspect is converted to display units by
								// endRoundMenuController, both for the new totals and the previous
								// ones, before interpolating.
								float activeVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (activeDisplayAspects [itemStashClass.itemAspectTypes.gold]);
								float prevVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.gold]);
								// A bar is marked for a flash only when its displayed value
								// changed and the new value is nonzero.
								aspectGoldUpdated = ((activeVal != prevVal) && (Mathf.Abs (activeVal) > 0)) ? true : false;
								UpdateAspectMeter (BarStashAspectPromptGold, prevVal, activeVal, t);
								
								activeVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (activeDisplayAspects [itemStashClass.itemAspectTypes.madness]);
								prevVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.madness]);
								aspectMadnessUpdated = ((activeVal != prevVal) && (Mathf.Abs (activeVal) > 0)) ? true : false;
								UpdateAspectMeter (BarStashAspectPromptMadness, prevVal, activeVal, t);
								
								activeVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (activeDisplayAspects [itemStashClass.itemAspectTypes.safety]);
								prevVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.safety]);
								aspectSafetyUpdated = ((activeVal != prevVal) && (Mathf.Abs (activeVal) > 0)) ? true : false;
								UpdateAspectMeter (BarStashAspectPromptSafety, prevVal, activeVal, t);
								
								activeVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (activeDisplayAspects [itemStashClass.itemAspectTypes.luck]);
								prevVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.luck]);
								aspectLuckUpdated = ((activeVal != prevVal) && (Mathf.Abs (activeVal) > 0)) ? true : false;
								UpdateAspectMeter (BarStashAspectPromptLuck, prevVal, activeVal, t);
								
						} else {
								// Runs once the animation window has passed and flashes each
								// changed bar a single time, because every flag is cleared on use.
								if (aspectGoldUpdated) {
										aspectGoldUpdated = false;
										flashAspectBar (BarStashAspectPromptGold, aspectGoldColor);
								}
			
								if (aspectMadnessUpdated) {
										aspectMadnessUpdated = false;
										flashAspectBar (BarStashAspectPromptMadness, aspectMadnessColor);
								}
			
								if (aspectSafetyUpdated) {
										aspectSafetyUpdated = false;
										flashAspectBar (BarStashAspectPromptSafety, aspectSafetyColor);
								}
			
								if (aspectLuckUpdated) {
										aspectLuckUpdated = false;
										flashAspectBar (BarStashAspectPromptLuck, aspectLuckColor);
								}
								// Autommatically hide the panel after wait a certain period
								if(_currentTime > _autoDismissAspectGraph){
										gearAspectOverlay.gameObject.SetActive(false);
				
								}
						}

			
				}

				// The arrows are managed only when there are more than 6 rows. ScrollPosition runs
				// from 0 at the top to 1 at the bottom. Past 0.02 the up arrow is shown, and below
				// 0.98 the down arrow is shown.
				if (skillListScroller.Count > 6) {
			
						if (skillListScroller.ScrollPosition > 0.02f) {
								// The visibility flag makes each slide start only on a change of
								// state, not on every frame. Sliding in uses a one-second bounce
								// from off screen.
								if (!upArrowVisible) {
										if (upArrow.IsHidden ()) {
												upArrow.Hide (false);
										}
					
										upArrowVisible = true;
										Vector3 A = upArrowSTartPos;
										Vector3 B = upArrowSTartPos + (Vector3.up * arrowOffScreen);
										EZAnimator.instance.Stop (upArrow.gameObject);
										AnimatePosition.Do (upArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, B, A, EZAnimation.bounceOut, 1f, 0f);
								}
						} else {
								// Sliding out unhides the arrow and then moves it off screen in
								// 0.1 seconds, so it leaves by moving rather than by being hidden.
								if (upArrowVisible) {
										if (upArrow.IsHidden ()) {
												upArrow.Hide (false);
										}
					
										upArrowVisible = false;
										Vector3 A = upArrowSTartPos + (Vector3.up * arrowOffScreen);
										Vector3 B = upArrowSTartPos;
										EZAnimator.instance.Stop (upArrow.gameObject);
										AnimatePosition.Do (upArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, B, A, EZAnimation.linear, 0.1f, 0f);
								}
						}

						if (skillListScroller.ScrollPosition < 0.98f) {
								if (!downArrowVisible) {
										if (downArrow.IsHidden ()) {
												downArrow.Hide (false);
										}
					
										downArrowVisible = true;
										Vector3 A = downArrowSTartPos;
										Vector3 B = downArrowSTartPos - (Vector3.up * arrowOffScreen);
										EZAnimator.instance.Stop (downArrow.gameObject);
										AnimatePosition.Do (downArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, B, A, EZAnimation.bounceOut, 1f, 0f);
								}
						} else {
								if (downArrowVisible) {
										if (downArrow.IsHidden ()) {
												downArrow.Hide (false);
										}
					
										downArrowVisible = false;
										Vector3 A = downArrowSTartPos - (Vector3.up * arrowOffScreen);
										Vector3 B = downArrowSTartPos;
										EZAnimator.instance.Stop (downArrow.gameObject);
										AnimatePosition.Do (downArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, B, A, EZAnimation.linear, 0.1f, 0f);
								}
						}
			
				}

		}

		/// <summary>
		/// Activates the back hint and fades its text from a light tone to a darker one, stopping
		/// any earlier fade on it first.
		/// </summary>
		public void showTutorialBackHint ()
		{
				TutorialBackHintTxt.gameObject.SetActive (true);
				TutorialBackHintTxt.Hide (false);
				EZAnimator.instance.Stop (TutorialBackHintTxt);
				FadeText.Do (TutorialBackHintTxt, EZAnimation.ANIM_MODE.FromTo, new Color (251f / 255f, 232f / 255f, 203f / 255f), new Color (171f / 255f, 131f / 255f, 70f / 255f), EZAnimation.sinusInOut, -0.6f, 0f);
		}
		
		/// <summary>
		/// Builds the first-visit tutorial shop from three fixed stash types. It shows the gold
		/// reward text fading out with a sound, and adds the checklist. The back button stays
		/// deactivated until PerformPurchase sees three purchases.
		/// </summary>
		void initTutorialMenu ()
		{
		
		
				List<itemStashClass.itemData> itemsToCollect = new List<itemStashClass.itemData> (3);
		
				itemStashClass.itemData hatData = itemStashController.collectItemData (itemStashClass.itemStashType.itemAG);
				itemStashClass.itemData parchData = itemStashController.collectItemData (itemStashClass.itemStashType.itemAH);
				itemStashClass.itemData charmData = itemStashController.collectItemData (itemStashClass.itemStashType.itemAI);
		
				itemsToCollect.Add (hatData);
				itemsToCollect.Add (parchData);
				itemsToCollect.Add (charmData);
		
				// Refreshes the gold readout with the current total. The change amount is not used
				// by the handler.
				HandleEventManagerOnPlayerGoldChange (0, runnerController.playerActiveGold);
				ShopItemGetMoreGold.transform.gameObject.SetActive (false);
				loaderOverlay.Hide (true);
				menuStatusTxt.Hide (true);
		
		
				TutorialGoldTxt.gameObject.SetActive (true);
				TutorialGoldTxt.Hide (false);
				TutorialGoldTxt.Text = "&" + tutorialStageManager.tutorialGoldReward.ToString ();
				Color curColor = TutorialGoldTxt.color;
				Color gotoColor = new Color (curColor.r, curColor.g, curColor.b, 0f);
				// The reward text fades to transparent over 0.6 seconds after a 1-second delay.
				FadeText.Do (TutorialGoldTxt, EZAnimation.ANIM_MODE.FromTo, curColor, gotoColor, EZAnimation.sinusInOut, 0.6f, 1f, null);
				gameController.instance.PlayOneShotAtPoint (getGoldSound, Camera.main.transform.position, 1f);
		
				// Tutorial rows are built only while itemPrefabList holds 8 rows or fewer. Every
				// existing row is deactivated, and the three new rows are appended to the end of
				// the scroller.
				if (itemPrefabList.Count <= 8) {
						for (var i = 0; i < itemPrefabList.Count; i++) {
								itemPrefabList [i].transform.gameObject.SetActive (false);
						}

						for (var i = 0; i < itemsToCollect.Count; i++) {
				 
								itemListInfoButton itemInstance = Instantiate (shopItemPrefabRef) as itemListInfoButton;
								itemInstance.itemStashType = itemsToCollect [i].type;
								itemInstance.shopCtrl = this;
								itemInstance.Name = itemsToCollect [i].itemName;
								itemInstance.Description = itemsToCollect [i].itemEffectDescription;
								itemInstance.LockedDescription = itemsToCollect [i].getUnlockDescription ();
								itemInstance.itemType = itemListInfoButton.itemShopTypes.stash;
								itemInstance.GoldCost = itemsToCollect [i].goldCost;
								itemInstance.activeItemData = itemsToCollect [i];
								itemInstance.SetDetails ();
				
								itemPrefabList.Add (itemInstance);
				
								UIListItem itemButton = itemInstance.transform.GetComponent<UIListItem> ();
								itemInstance.UpdateButton ();
								itemInstance.AddExtraElements ();
								skillListScroller.AddItem (itemButton);
						}
				}

				tutorialTaskList.SetActive (true);
				// The checklist is pinned at a fixed local position under the list.
				tutorialTaskList.transform.localPosition = new Vector3 (0f, -70.8f, -4f);

				// A player who already owns three items gets the back hint right away.
				if (gameController.retreievePurchasedItemCount () >= 3) {
						showTutorialBackHint ();
				}
				// Pulses the buy title between normal size and 110 percent.
				AnimateScale.Do (tutorialBuyTitle, EZAnimation.ANIM_MODE.FromTo, Vector3.one, Vector3.one * 1.10f, EZAnimation.sinusInOut, -0.4f, 0f);
		
				setupMenuAnimations ();
				// setupMenuAnimations slides the back button in, but it is then deactivated so the
				// tutorial cannot be left early.
				backBtn.gameObject.SetActive (false);
		}
		
		/// <summary>
		/// Takes the coroutine rebuild only when something is still unpurchased. With nothing left,
		/// initMenu reuses the existing rows. The coroutine is started by name.
		/// </summary>
		void loopInitMenu ()
		{
				if (gameController.retrieveNotPurchasedItemCount () > 0) {
						StartCoroutine ("insertItemsPerFrame");
				} else {
						initMenu ();
				}
		}
		
		/// <summary>
		/// Rebuilds the full list in three phases: it places stash rows by sorted order, then
		/// locked skill rows, then gives every stash row its extra elements. Each newly created
		/// row, each skill row and each extra-elements step waits one frame.
		/// </summary>
		IEnumerator insertItemsPerFrame ()
		{
				// A non-empty item name means a purchase was still pending when the shop was left,
				// so its prompt is reopened.
				if (gameController.activeShopItemDetails.itemName != string.Empty) {
						showBuyItemPrompt ();
				}

				// A parent named "Mover" marks a row that currently sits inside the scroller.
				// RemoveItem is called only in that case. The get-more-gold row is taken out here
				// so that it can be re-appended last.
				if (ShopItemGetMoreGold.transform.parent != null && ShopItemGetMoreGold.transform.parent.name == "Mover") {

						UIListItem item = ShopItemGetMoreGold.transform.GetComponent<UIListItem> ();
						skillListScroller.RemoveItem (item, false);
						ShopItemGetMoreGold.transform.gameObject.SetActive (false);
				}
		
				// Parked far to the right and deactivated until every other row is placed.
				ShopItemGetMoreGold.transform.localPosition = Vector3.right * 1000f;
				ShopItemGetMoreGold.transform.gameObject.SetActive (false);
		
				menuStatusTxt.Hide (true);
				loaderOverlay.Hide (true);
		
				HandleEventManagerOnPlayerGoldChange (0, runnerController.playerActiveGold);
		
		
				setupScrollArrows ();
		
		
				var lockedStashList = new List<itemStashClass.itemData>(100);
				var unlockedItemList = new List<itemStashClass.itemData>(100);
				var sortedItems = new List<itemStashClass.itemData>(100);
				
				
				var unlockedSKillItemList = new List<itemListInfoButton>(100);
		
				//loop through each item listed in the stash enum in the item stash controller, collect the itemData, and compile lists sorting by the priority of locked and unlocked items

				foreach (itemStashClass.itemStashType itemTyp in System.Enum.GetValues(typeof(itemStashClass.itemStashType))) {
						if (itemTyp != itemStashClass.itemStashType.none) {
								string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemTyp);
				 
								itemStashClass.itemData data = itemStashController.collectItemData (itemTyp);
				 
								if (data != null) {
										if (!gameController.retreiveItemHasBeenPurchased (itemTypeStr) || data.isConsumable) {

												if (!gameController.retreiveItemIsUnlocked (itemTypeStr)) {
														data.goldSort = GetLockedCost (data);
														lockedStashList.Add (data);
												} else {
														data.goldSort = data.goldCost;
														unlockedItemList.Add (data);
												}
										} else {
								
												// need to check if the item does exist in prefabList to remove from scrollList
												int itemExistsIndex = itemStashExist (data.type);
												if (itemExistsIndex > -1) {
														UIListItem item = itemPrefabList [itemExistsIndex].transform.GetComponent<UIListItem> ();
														// need to check listItem is new chile under the scroller so that it doesn't remove from the parent hierarchy everytime.
														if(item.transform.parent != null && item.transform.parent.name == "Mover") {
															skillListScroller.RemoveItem (item, false);
														}
														item.transform.gameObject.SetActive (false);
												}
										}
					
								}
						}
			
				}
		
		
		
				// Locked items are added first, but the final order comes from shopDataComparer,
				// which reads the goldSort values set above.
				sortedItems.AddRange (lockedStashList);
				sortedItems.AddRange (unlockedItemList);
		
				sortedItems.Sort (new shopDataComparer ());
		
		
				//Clears the item from the scroller. Not destroyed, only removed from hierarchy
				for (var i = 0; i < itemPrefabList.Count; i++) {
						itemPrefabList [i].transform.gameObject.SetActive (false);
			
						itemListInfoButton itemClass = itemPrefabList [i].transform.GetComponent<itemListInfoButton> ();
			
						if (itemClass.itemType == itemListInfoButton.itemShopTypes.skills) {
								unlockedSKillItemList.Add (itemPrefabList [i]);
						}
				}
		
				unlockedSKillItemList.Sort (new shopItemComparer ());
		
				// Insert positions start at 1, and each row placed in the scroller advances the
				// counter.
				int itemCounter = 1;
				setupMenuAnimations ();
				//Loop through the sorted items, collect the itemStashType and check if it exists in the itemPrefabList. Item will be added if found, or new item instance will be created if not contained
		
				for (var i = 0; i < sortedItems.Count; i++) {
						// Creates any missing row from the template. Only this branch waits a
						// frame, so rows that already exist are placed without waiting.
						int itemExistsIndex = itemStashExist (sortedItems [i].type);

						//can not found the item from ItemPrefabList, create one
						if (itemExistsIndex == -1) {
				
								itemListInfoButton stashItem = Instantiate (shopItemPrefabRef) as itemListInfoButton;
								stashItem.itemStashType = sortedItems [i].type;
								stashItem.shopCtrl = this;
								stashItem.Name = sortedItems [i].itemName;
								stashItem.Description = sortedItems [i].itemEffectDescription;
								stashItem.LockedDescription = sortedItems [i].getUnlockDescription ();
								stashItem.itemType = itemListInfoButton.itemShopTypes.stash;
								stashItem.GoldCost = sortedItems [i].goldCost;
								stashItem.activeItemData = sortedItems [i];
								stashItem.SetDetails ();

								itemPrefabList.Add (stashItem);
				
								UIListItem item = stashItem.transform.GetComponent<UIListItem> ();
								stashItem.UpdateButton ();
				
								string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), stashItem.itemStashType);
								
								// Only count the non-purchased item
								if (!gameController.retreiveItemHasBeenPurchased (itemTypeStr) || sortedItems[i].isConsumable) {
										skillListScroller.InsertItem (item, itemCounter);
										item.transform.gameObject.SetActive (true);
										
										itemCounter += 1;
								} else {
										//if item has been purchased
										
										// need to check listItem is new chile under the scroller so that it doesn't remove from the parent hierarchy everytime.
										if(item.transform.parent != null && item.transform.parent.name == "Mover") {
											skillListScroller.RemoveItem (item, false);
										}
										item.transform.gameObject.SetActive (false);
								}


								yield return new WaitForEndOfFrame ();
						} else { //item has been found from ItemPrefabList
								string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), sortedItems [i].type);
								UIListItem item = itemPrefabList [itemExistsIndex].transform.GetComponent<UIListItem> ();
				
				
								if (gameController.retreiveItemHasBeenPurchased (itemTypeStr)  && !sortedItems[i].isConsumable) {
										// need to check listItem is new chile under the scroller so that it doesn't remove from the parent hierarchy everytime.
										if(item.transform.parent != null && item.transform.parent.name == "Mover") {
											skillListScroller.RemoveItem (item, false);
										}
										itemPrefabList [itemExistsIndex].transform.gameObject.SetActive (false);
								} else {
										
										//Still show consumable item in the scroller
										if (item.Index != itemCounter ) {
												//If this index doesn't equal to the order, meaning something has changed. re-insert the scroller item again
												skillListScroller.RemoveItem (item, false);
												skillListScroller.InsertItem (item, itemCounter);
												item.transform.gameObject.SetActive (true);
										}
										
										// need to check listItem is new chile under the scroller so that it doesn't remove from the parent hierarchy everytime.
										if(item.transform.parent != null && item.transform.parent.name == "Mover") {
											// if true, it mean this item is already in the scroller , so we do not need to show these up
											itemPrefabList [itemExistsIndex].transform.gameObject.SetActive (true);
										}

										itemCounter += 1;
				
								}
						}

			
				}
		
				//Loop through unlocked skills to see which skills aren't unlocked and then add them to the scroller item list
				for (var i = 0; i < unlockedSKillItemList.Count; i++) {
			 
						UIListItem item = unlockedSKillItemList [i].transform.GetComponent<UIListItem> ();
						itemListInfoButton itemClass = unlockedSKillItemList [i].transform.GetComponent<itemListInfoButton> ();
						itemClass.shopCtrl = this;
						itemClass.UpdateButton ();
			
						if (itemClass.itemType == itemListInfoButton.itemShopTypes.skills) {

								skillListInfoButton itemSKill = unlockedSKillItemList [i].transform.GetComponent<skillListInfoButton> ();
				
								string skillTypeStr = System.Enum.GetName (typeof(skillBaseClass.skillTypes), itemSKill.skillType);
								if (!gameController.retreiveSkillIsUnlocked (skillTypeStr)) {
										//Only add the skill if it isn't already in the list as being added already to the scroller
										if(item.transform.parent == null || item.transform.parent.name != "Mover") { 
											skillListScroller.InsertItem (item, itemCounter);
										}
										item.transform.gameObject.SetActive (true);
										itemCounter += 1;
								} else {
										// need to check listItem is new chile under the scroller so that it doesn't remove from the parent hierarchy everytime.
										if(item.transform.parent != null && item.transform.parent.name == "Mover") {
											skillListScroller.RemoveItem (item, false);
										}
										item.transform.gameObject.SetActive (false);

								}
								yield return new WaitForEndOfFrame ();
						}

			
				}

				//don't show the retrieving btn until all items has been retrieved, because it will affect the position, instead, we just use hide()
				if (skillListScroller.Count > 1) {
						ShopItemGetMoreGold.transform.localPosition = Vector3.zero;
						skillListScroller.AddItem (ShopItemGetMoreGold.gameObject);
				} else {
						ShopItemGetMoreGold.transform.gameObject.SetActive (false);
				}
				// The third phase starts here. currentItemUpdating records progress so that
				// OnEnable can tell whether this phase got far enough.
				currentItemUpdating = 0;
				
				for (var i = currentItemUpdating; i < itemPrefabList.Count; i++) {
						itemListInfoButton itemClass = itemPrefabList [i].transform.GetComponent<itemListInfoButton> ();
						
						//only for the item which belong to the stash group
						if (itemClass.itemType == itemListInfoButton.itemShopTypes.stash) {

								itemClass.AddExtraElements ();
								
								currentItemUpdating = i;
								
								yield return new WaitForEndOfFrame ();
				
						}
						
				} 
		}

		/// <summary>
		/// Rebuild path that reuses rows. It hides the arrows and every row, shows the loading
		/// overlay and text, then runs performSetup two frames later.
		/// </summary>
		private void initMenu ()
		{
				upArrow.Hide (true);
				downArrow.Hide (true);
		
				HandleEventManagerOnPlayerGoldChange (0, runnerController.playerActiveGold);
		
				for (var i = 0; i < itemPrefabList.Count; i++) {
			
						UIListItem itemButton = itemPrefabList [i].transform.GetComponent<UIListItem> ();
						itemButton.transform.gameObject.SetActive (false);
				}
		
				loaderOverlay.Hide (false);
		
				menuStatusTxt.Text = "LOADING ITEMS...";
				menuStatusTxt.Hide (false);
		
				StartCoroutine ("performSetupByDelay");
		}
		
		/// <summary>
		/// The two end-of-frame waits give two frames in which the loading overlay is visible
		/// before performSetup hides it.
		/// </summary>
		IEnumerator performSetupByDelay ()
		{
				yield return new WaitForEndOfFrame ();
				yield return new WaitForEndOfFrame ();
				performSetup ();
		}

		
		/// <summary>
		/// Attaches the gold readout to EventManager's gold change event.
		/// </summary>
		void setupEventSubscription ()
		{
				EventManager.OnPlayerGoldChange += HandleEventManagerOnPlayerGoldChange;
		}

		/// <summary>
		/// Shows the total gold. Totals below 100000 appear as the plain number, for example 99999.
		/// From 100000 up, gameController.CapTextReadingToOneHundredK formats the text.
		/// </summary>
		void HandleEventManagerOnPlayerGoldChange (int changeVal, int totalVal)
		{
				string goldStr = totalVal.ToString ();
				
				if (totalVal >= 100000) {
						goldStr =  gameController.CapTextReadingToOneHundredK (totalVal);
				}
				
				playerGoldTxt.Text = goldStr;
		}
		
		/// <summary>
		/// Re-lays the list from the rows already in itemPrefabList. It clears the scroller, sorts
		/// locked and unlocked stash rows together, adds skill rows after them, and inserts only
		/// what is still for sale. It then animates the chrome in and restores a pending prompt.
		/// </summary>
		void performSetup ()
		{
				gearAspectOverlay.gameObject.SetActive (false);
				menuStatusTxt.Hide (true);
		
				setupScrollArrows ();
		
				// When the scroller has rows, every row in itemPrefabList is taken out of it and
				// deactivated, so the inserts below start from an empty scroller.
				if (skillListScroller.Count > 0) {
						for (var i = 0; i < itemPrefabList.Count; i++) {
				
								UIListItem item = itemPrefabList [i].transform.GetComponent<UIListItem> ();
								if(item.transform.parent != null && item.transform.parent.name == "Mover") skillListScroller.RemoveItem (item, false);
								item.transform.gameObject.SetActive (false);
				
						}
				}
		
				if (ShopItemGetMoreGold.transform.parent != null && ShopItemGetMoreGold.transform.parent.name == "Mover") {

						UIListItem item = ShopItemGetMoreGold.transform.GetComponent<UIListItem> ();
						skillListScroller.RemoveItem (item, false);
						ShopItemGetMoreGold.transform.gameObject.SetActive (false);
				}
		
				var lockedStashList = new List<itemListInfoButton>(100);
				var unlockedStashList = new List<itemListInfoButton>(100);
				var skillItemList = new List<itemListInfoButton>(100);
				

				//loop through the list of items(NOT ON THE SCROLLER LIST YET)
				for (var i = 0; i < itemPrefabList.Count; i++) {
				
						itemListInfoButton itemClass = itemPrefabList [i].transform.GetComponent<itemListInfoButton> ();
						if (itemClass.itemType == itemListInfoButton.itemShopTypes.stash) {
				
								string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemClass.itemStashType);

						
								// A locked row's price and unlock text are recomputed because they
								// depend on the player's level. Unlocked rows go back to their
								// base cost.
								if (!gameController.retreiveItemIsUnlocked (itemTypeStr)) {
										// refresh the cost & description for locked up stash item

										itemPrefabList[i].GoldCost = GetLockedCost(itemPrefabList[i].activeItemData);
										itemPrefabList[i].LockedDescription = itemPrefabList[i].activeItemData.getUnlockDescription();
										itemPrefabList[i].SetDetails();

				
										//Add locked items
										lockedStashList.Add (itemPrefabList [i]);
								} else {
										// refresh the cost & description (in case of player level up or recover the saved game)
										itemPrefabList[i].GoldCost = itemPrefabList[i].activeItemData.goldCost;
										itemPrefabList[i].SetDetails();

										//Add unlocked items
										unlockedStashList.Add (itemPrefabList [i]);
								}
				
						} else { //skill items
								skillItemList.Add (itemPrefabList [i]);
						}
			
				}
				skillItemList.Sort (new shopItemComparer ());
		
				//Collate these lists together, the first item to be loaded into the scroller is always the Locked Gold Item
				itemPrefabList = unlockedStashList;
				itemPrefabList.AddRange (lockedStashList);

				itemPrefabList.Sort (new shopItemComparer ());
		
				itemPrefabList.AddRange (skillItemList);
		
				// The skill row that matches a pending activeShopItemDetails, which the scroller
				// jumps to at the end.
				UIListItem activeItem = null;
				int itemCounter = 1;
		
				//loop through each item, by now collecting the order of priority. locked gold item will always be loaded first
				for (var i = 0; i < itemPrefabList.Count; i++) {

						UIListItem itemButton = itemPrefabList [i].transform.GetComponent<UIListItem> ();
						itemListInfoButton itemClass = itemPrefabList [i].transform.GetComponent<itemListInfoButton> ();
				
						itemClass.shopCtrl = this;
						itemClass.UpdateButton ();

		
						// Only rows that are not already inside the scroller are inserted.
						if ( itemButton.transform.parent == null || itemButton.transform.parent.name != "Mover") { //reuse scroller item rather than add one

								if (itemClass.itemType == itemListInfoButton.itemShopTypes.skills) {
										skillListInfoButton itemSKill = itemPrefabList [i].transform.GetComponent <skillListInfoButton> ();
					
										string skillTypeStr = System.Enum.GetName (typeof(skillBaseClass.skillTypes), itemSKill.skillType);
					
										//only include locked skills
										if (!gameController.retreiveSkillIsUnlocked (skillTypeStr)) {
												skillListScroller.InsertItem (itemButton, itemCounter);

												itemCounter += 1;

												if (gameController.activeShopItemDetails.itemName != string.Empty && gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.skills) {
														skillBaseClass.skillTypes skillName = (skillBaseClass.skillTypes)System.Enum.Parse (typeof(skillBaseClass.skillTypes), gameController.activeShopItemDetails.type);
							
														if (itemSKill.skillType == skillName) {
																//set the active skill to open at first
																activeItem = itemButton;
												
														}
												}

										} else {
												itemPrefabList [i].transform.gameObject.SetActive (false);

										}
								} else {

									//ADD UNLOCKED & PURCHASED
										string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemClass.itemStashType);
										itemStashClass.itemData itemData = itemStashController.collectItemData (itemClass.itemStashType);

										// Because && binds tighter than ||, this reads as not
										// purchased or consumable, so consumables stay listed
										// after purchase.
										if (!gameController.retreiveItemHasBeenPurchased (itemTypeStr) && !itemData.isConsumable || itemData.isConsumable) { //unlocked and not purchased
												itemPrefabList [i].transform.gameObject.SetActive (true);
												skillListScroller.InsertItem (itemButton, itemCounter);
												itemCounter += 1;
										} else {
												itemPrefabList [i].transform.gameObject.SetActive (false);
										}
					
								}
				
						}
			
				}
		
		
				//don't show the retrieving btn until all items has been retrieved, because it will affect the position, instead, we just use hide()
				if (skillListScroller.Count > 1) {
						ShopItemGetMoreGold.transform.localPosition = Vector3.zero;
						skillListScroller.AddItem (ShopItemGetMoreGold.gameObject);
				} else {
						ShopItemGetMoreGold.transform.gameObject.SetActive (false);
				}
				loaderOverlay.Hide (true);
				
				setupMenuAnimations (); //animate in like normal
		
				// A pending item name means the player left from the buy prompt, for example to
				// get gold, so the list scrolls back to it and the prompt reopens.
				if (gameController.activeShopItemDetails.itemName != string.Empty) {
						//scroll to the item the player was looking at
						if(activeItem != null) skillListScroller.ScrollToItem (activeItem, 0f);
			
						//show the prompt if player is coming back from the prompt showing getting gold menu
						showBuyItemPrompt ();
				}
		
		
		}

		/// <returns>First item index gotten from the itemrefablist </returns>
		/// <param name="type">the item type to look for</param>
		private int itemStashExist (itemStashClass.itemStashType type)
		{
				if (itemPrefabList.Count > 0) {
						for (var i = 0; i < itemPrefabList.Count; i++) {
								if (itemPrefabList [i].itemStashType == type) {
										return i;
								}
						}
				}
		
				return -1;
		}

		/// <summary>
		/// Leaves the scroller alone for an aspect of exactly 1.5. At exactly 4:3 it shrinks to 0.9
		/// scale with a viewable height of 198. Above 1.6 it uses full scale with a height of 180.
		/// The collider is resized to match each time.
		/// </summary>
		private void scaleContentForIpad ()
		{
				float aspect = gameController.getDeviceAspect ();
				if (aspect != 1.5f) {
						float aspectIpad = 4f / 3f;
						if (aspect == aspectIpad) {
								skillListScroller.transform.localScale = Vector3.one * 0.9f;
				
								skillListScroller.viewableArea = new Vector2(skillListScroller.viewableArea.x, 198f);
								skillListScroller.transform.GetComponent <BoxCollider> ().size = new Vector3(320f, 198f, 0.1f);
				
								// need to update the mouse collider for screen drag scroll, as the content size has changed for iPad
								skillListScroller.UpdateCamera();
						}

						if (aspect > 1.6f) {
								skillListScroller.transform.localScale = Vector3.one * 1f;
				
								skillListScroller.viewableArea = new Vector2(skillListScroller.viewableArea.x, 180f);
								skillListScroller.transform.GetComponent <BoxCollider> ().size = new Vector3(320f, 180f, 0.1f);
				
								skillListScroller.UpdateCamera();
						}
				}
		}
		
		/// <summary>
		/// Returns the icon of the first entry whose skill type matches, or the first entry's icon
		/// when none matches.
		/// </summary>
		public UIButton collectSkillItemIcon (skillBaseClass.skillTypes type)
		{
				UIButton sIcon = skillItemIcons [0].imageIcon;
				for (var i = 0; i < skillItemIcons.Count; i++) {
						if (skillItemIcons [i].skillType == type) {
								sIcon = skillItemIcons [i].imageIcon;
								break;
						}
				}
				
				return sIcon;
		}
		
		/// <summary>
		/// Returns the first prefab of that type, or null. showBuyItemPrompt uses the result
		/// without checking it for null.
		/// </summary>
		public skillBaseClass getSkillDetails (skillBaseClass.skillTypes type)
		{
				for (var i = 0; i < skillPrefabsList.Count; i++) {
						if (skillPrefabsList [i].type == type) {
								return skillPrefabsList [i];
						}
				}
				
				return null;
		}
		
		/// <summary>
		/// Plays the locked sound, drops the not-enough-gold panel in from above, and marks it as
		/// the layer to close. The title shows the item's full cost from activeShopItemDetails, not
		/// the shortfall.
		/// </summary>
		public void ShowBuyStoreKitPrompt ()
		{
				gameController.instance.PlayOneShotAtPoint (LockedSound, Camera.main.transform.position, 1f);
				
				EZAnimator.instance.Stop (BuyGoldPrompt_Panel.gameObject);
				Vector3 animPos = noGoldPromptStartPos;
				Vector3 tempPos = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
				BuyGoldPrompt_Panel.transform.position = tempPos;
				AnimatePosition.Do (BuyGoldPrompt_Panel.gameObject, EZAnimation.ANIM_MODE.FromTo, tempPos, animPos, EZAnimation.spring, 0.5f, 0f, null);
				
				
				activeCloseType = shopCloseType.closeStorePrompt;
				
				BuyGoldPrompt_Panel.gameObject.SetActive (true);
				BuyGoldPrompt_BG.Hide (false);
				BuyGoldPrompt_Panel.Hide (false);
				
				BuyGoldPrompt_CancelBtn.Hide (false);
				BuyGoldPrompt_ConfirmBtn.Hide (false);
				BuyGoldPrompt_TitleTxt.Hide (false);
				BuyGoldPrompt_InfoTxt.Hide (false);
				
				int itemCost = gameController.activeShopItemDetails.goldCost;
				BuyGoldPrompt_TitleTxt.Text = "NOT ENOUGH GOLD - " + "[#FF0000]" + "NEED " + itemCost + " GOLD";
		}
		
		/// <summary>
		/// Hides every part of the not-enough-gold prompt and sets the close target back to the
		/// whole shop. It also parks the buy-item panel above the gold prompt's rest spot.
		/// </summary>
		public void EventCloseStoreKitPrompt ()
		{
				activeCloseType = shopCloseType.closeShop;
				BuyPrompt_itemPanel.transform.localPosition = noGoldPromptStartPos + (Vector3.up * itemPanelOffScreen);
				
				BuyGoldPrompt_Panel.gameObject.SetActive (false);
				BuyGoldPrompt_BG.Hide (true);
				BuyGoldPrompt_Panel.Hide (true);
				BuyGoldPrompt_CancelBtn.Hide (true);
				BuyGoldPrompt_ConfirmBtn.Hide (true);
				BuyGoldPrompt_TitleTxt.Hide (true);
				BuyGoldPrompt_InfoTxt.Hide (true);
		}
		
		/// <summary>
		/// Hides the shop chrome before opening the store menu, which opens only if its controller
		/// instance exists.
		/// </summary>
		public void EventOpenStoreKitShop ()
		{
				resetMenuANimations ();
		
				if (storeKitMyController.instance != null) {
						storeKitMyController.instance.showStoreKitMenu ();
				}
		}
		
		/// <summary>
		/// Rapid-purchase price: the item's own unlock cost, plus its dependency's unlock cost
		/// while that dependency is unpurchased. Only one level of dependency is checked. Example:
		/// item base 100 needing level 12, dependency base 50 needing level 11, player at level 10,
		/// gives 300 + 100 = 400.
		/// </summary>
		public int GetLockedCost (itemStashClass.itemData item)
		{
				//One Layer Dependancy check
				int dependancyCost = 0;
				if (item.itemDependancy != itemStashClass.itemStashType.none) {
						string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), item.itemDependancy);
						if (!gameController.retreiveItemHasBeenPurchased (itemTypeStr)) {
				
								itemStashClass.itemData dData = itemStashController.collectItemData (item.itemDependancy);
				
								dependancyCost = calculateUnlockCost (dData.goldCost, dData.itemCondition.targetGoal);
						}

				}
		
				int itemCost = calculateUnlockCost (item.goldCost, item.itemCondition.targetGoal);
				return itemCost + dependancyCost;
		}
		
		/// <summary>
		/// Charges the base cost once plus once more for each level still missing, with the gap
		/// floored at 0. Example: base 100, level 12 required, player at level 10 gives 100 + 2 ×
		/// 100 = 300. At level 15 it costs 100.
		/// </summary>
		public int calculateUnlockCost (int baseCost, int levelReq)
		{
				playerXPController.levelData prevLevelData = playerXPController.getPlayerCurrentLevel ();
		
				int lvlDis = levelReq - prevLevelData.level;
				lvlDis = (lvlDis < 0) ? 0 : lvlDis;
				return Mathf.CeilToInt (baseCost + (lvlDis * baseCost));
		}
		
		/// <summary>
		/// Copies the selected row into gameController.activeShopItemDetails and opens the buy
		/// prompt. The get-more-gold row clears the pending item and opens the store instead. A row
		/// must be selected in the scroller, since SelectedItem is used without a null check.
		/// </summary>
		public void EventPressItem ()
		{
				itemListInfoButton itemClass	= skillListScroller.SelectedItem.transform.GetComponent<itemListInfoButton> ();
				activeItemBuying = skillListScroller.SelectedItem.transform.GetComponent<UIListItem>();
				if (itemClass.itemType != itemListInfoButton.itemShopTypes.getMoreGold) {
						gameController.instance.PlayOneShotAtPoint (CanBuySound, Camera.main.transform.position, 1f);

						if (itemClass.itemType == itemListInfoButton.itemShopTypes.skills) {
								skillListInfoButton itemSKill = skillListScroller.SelectedItem.transform.GetComponent <skillListInfoButton> ();
								skillBaseClass.Skilldata skillData = skillCtrl.collectSkillDetails (itemSKill.skillType);
				
								// Skills take the first entry of the name and description arrays
								// and their cost from skillCtrl. The skill type is also stored in
								// skillCtrl.skillToPurchase.
								gameController.activeShopItemDetails.itemName = skillData.skillName [0];
								gameController.activeShopItemDetails.info = "[#FFFFFF]" + skillData.description [0];
								gameController.activeShopItemDetails.goldCost = skillCtrl.collectSkillGoldCost (itemSKill.skillType);
				
				
								gameController.activeShopItemDetails.itemType = itemListInfoButton.itemShopTypes.skills;
								gameController.activeShopItemDetails.type = System.Enum.GetName (typeof(skillBaseClass.skillTypes), itemSKill.skillType);
				
								skillCtrl.skillToPurchase = itemSKill.skillType;
						} else if (itemClass.itemType == itemListInfoButton.itemShopTypes.stash) {

								string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemClass.itemStashType);
		
								// Marks the stash item as viewed and refreshes its row.
								gameController.saveShopItemBeenViewed (itemTypeStr);
								itemClass.UpdateButton ();
				
								//save data from the iten class
								gameController.activeShopItemDetails.itemLocked = false;
				
								//default cost
								int itemCost = itemClass.GoldCost;
								// A locked stash item is priced with GetLockedCost and its name
								// gets the "RAPID PURCHASE - " prefix.
								if (itemClass.isLocked) {
										gameController.activeShopItemDetails.itemLocked = true;
										itemCost = GetLockedCost (itemClass.activeItemData);
								}
				
				
								gameController.activeShopItemDetails.itemName = (itemClass.isLocked) ? "RAPID PURCHASE - " + itemClass.Name : itemClass.Name;
								gameController.activeShopItemDetails.info = "[#FFAA05]" + itemClass.activeItemData.itemDescription;
								gameController.activeShopItemDetails.infoEffect = "[#FFFFFF]" + itemClass.activeItemData.itemEffectDescription;
								gameController.activeShopItemDetails.goldCost = itemCost;
								gameController.activeShopItemDetails.itemType = itemListInfoButton.itemShopTypes.stash;
								gameController.activeShopItemDetails.type = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemClass.itemStashType);
								gameController.activeShopItemDetails.itemGroups = itemClass.activeItemData.groupType;	
						}
				
				
				
				
						// Both branches open the same prompt. A shortage of gold is handled later,
						// when PerformPurchase runs.
						if (runnerController.playerActiveGold < gameController.activeShopItemDetails.goldCost) {
								showBuyItemPrompt ();
						} else {
								showBuyItemPrompt ();
						}
				} else {
						gameController.activeShopItemDetails.itemName = string.Empty;
						EventOpenStoreKitShop ();
				}
		}
		
		/// <summary>
		/// Scales the amount circle, or the PLUS badge while the circle is hidden, from 1.5 to 2.25
		/// over 0.2 seconds and back over 0.3 seconds starting at 0.2 seconds.
		/// </summary>
		void pulseAmountNumber ()
		{
				Vector3 ogScale = Vector3.one * 1.5f;
				if (BuyPrompt_itemAmountCircle.IsHidden ()) {
						AnimateScale.Do (BuyPrompt_itemAmountPLUS.gameObject, EZAnimation.ANIM_MODE.FromTo, ogScale, ogScale * 1.5f, EZAnimation.linear, 0.2f, 0f);
						AnimateScale.Do (BuyPrompt_itemAmountPLUS.gameObject, EZAnimation.ANIM_MODE.FromTo, ogScale * 1.5f, ogScale, EZAnimation.linear, 0.3f, 0.2f);
				} else {
						AnimateScale.Do (BuyPrompt_itemAmountCircle.gameObject, EZAnimation.ANIM_MODE.FromTo, ogScale, ogScale * 1.5f, EZAnimation.linear, 0.2f, 0f);
						AnimateScale.Do (BuyPrompt_itemAmountCircle.gameObject, EZAnimation.ANIM_MODE.FromTo, ogScale * 1.5f, ogScale, EZAnimation.linear, 0.3f, 0.2f);
				}
		}

		/// <summary>
		/// Shows or hides the circle, number and label together. The PLUS badge is hidden and
		/// deactivated in every case, and callers re-show it only for amounts over 99.
		/// </summary>
		public void hideItemAmountElement(bool hide){

			BuyPrompt_itemAmountCircle.Hide (hide);
			BuyPrompt_itemAmountNumber.Hide (hide);
			BuyPrompt_itemAmountLabel.Hide (hide);
			BuyPrompt_itemAmountPLUS.Hide (true);
			
			BuyPrompt_itemAmountPLUS.gameObject.SetActive(false);

		}
		
		/// <summary>
		/// Moves the current totals into prevDisplayAspects, sums the aspects of the equipped hat,
		/// parchment and charm, and sets each bar to its previous value. The overlay is activated
		/// last, so Update animates from the old totals to the new ones starting at this moment.
		/// Example: hat gold 2 plus charm gold 1 gives a gold total of 3.
		/// </summary>
		private void updateGearComboGraph ()
		{
				aspectGoldUpdated = false;
				aspectMadnessUpdated = false;
				aspectSafetyUpdated = false;
				aspectLuckUpdated = false;
		
				_realTimeStart = Time.realtimeSinceStartup;
			
				// The keys are copied first because writing dictionary values while enumerating
				// its Keys collection throws on the .NET runtimes Unity uses.
				List<itemStashClass.itemAspectTypes> aspectTypeKey = new List<itemStashClass.itemAspectTypes> (activeDisplayAspects.Keys);

				foreach (itemStashClass.itemAspectTypes key in aspectTypeKey) {

						prevDisplayAspects [key] = activeDisplayAspects [key];
						activeDisplayAspects [key] = 0f;
				}
		
				itemStashClass.itemData hatData = itemStashController.collectItemData (runnerController.activeHatItem);
				itemStashClass.itemData parchData = itemStashController.collectItemData (runnerController.activeParchmentItem);
				itemStashClass.itemData charmData = itemStashController.collectItemData (runnerController.activeCharmItem);
		
				//Check if hatData exists
				if (hatData != null) {
						foreach (KeyValuePair<itemStashClass.itemAspectTypes, float> entry in hatData.itemAspects) {
								activeDisplayAspects [entry.Key] += entry.Value;
						}
			
				}
		
				//check if parchData exists
				if (parchData != null) {
						foreach (KeyValuePair<itemStashClass.itemAspectTypes, float> entry in parchData.itemAspects) {
								activeDisplayAspects [entry.Key] += entry.Value;
						}
			
				}
		
				//check the charm data
				if (charmData != null) {
						foreach (KeyValuePair<itemStashClass.itemAspectTypes, float> entry in charmData.itemAspects) {
								activeDisplayAspects [entry.Key] += entry.Value;
						}
				}
		
		
				// The bars start at the previous totals, with no cap at 1 here.
				float aspectVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.gold]);
				BarStashAspectPromptGold.transform.localScale = new Vector3 (barMaxScale * aspectVal, 
                                                         BarStashAspectPromptGold.transform.localScale.y, 
                                                         BarStashAspectPromptGold.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.madness]);
				BarStashAspectPromptMadness.transform.localScale = new Vector3 (barMaxScale * aspectVal, 
                                                           BarStashAspectPromptMadness.transform.localScale.y, 
                                                           BarStashAspectPromptMadness.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.safety]);
				BarStashAspectPromptSafety.transform.localScale = new Vector3 (barMaxScale * aspectVal, 
                                                           BarStashAspectPromptSafety.transform.localScale.y, 
                                                           BarStashAspectPromptSafety.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectComboToUnitDisplay (prevDisplayAspects [itemStashClass.itemAspectTypes.luck]);
				BarStashAspectPromptLuck.transform.localScale = new Vector3 (barMaxScale * aspectVal, 
                                                        BarStashAspectPromptLuck.transform.localScale.y, 
                                                        BarStashAspectPromptLuck.transform.localScale.z);
		
				gearAspectOverlay.gameObject.SetActive (true);
		
		}
		
		/// <summary>
		/// Zeroes every aspect, adds those of the given item (skipped when it is null), and scales
		/// the four small bars to barMaxSingleScale times the adjusted display value.
		/// </summary>
		private void updateGearSingleGraph (itemStashClass.itemData theData)
		{
		
				//Ready the dictionary for data collection
		
				List<itemStashClass.itemAspectTypes> aspectTypeKey = new List<itemStashClass.itemAspectTypes> (activeDisplaySingleGraphAspects.Keys);
				foreach (itemStashClass.itemAspectTypes key in aspectTypeKey) {
			
						activeDisplaySingleGraphAspects [key] = 0f; 
				}
		
				if (theData != null) {
						foreach (KeyValuePair<itemStashClass.itemAspectTypes, float> entry in theData.itemAspects) {
								activeDisplaySingleGraphAspects [entry.Key] += entry.Value;
						}
			
				}
		
				float aspectVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay (activeDisplaySingleGraphAspects [itemStashClass.itemAspectTypes.gold]);
				BarStashAspectGold.transform.localScale = new Vector3 (barMaxSingleScale * tweakForSmallGraph (aspectVal), 
                                                      BarStashAspectGold.transform.localScale.y, 
                                                      BarStashAspectGold.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay (activeDisplaySingleGraphAspects [itemStashClass.itemAspectTypes.madness]);
				BarStashAspectMadness.transform.localScale = new Vector3 (barMaxSingleScale * tweakForSmallGraph (aspectVal), 
                                                         BarStashAspectMadness.transform.localScale.y, 
                                                         BarStashAspectMadness.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay (activeDisplaySingleGraphAspects [itemStashClass.itemAspectTypes.safety]);
				BarStashAspectSafety.transform.localScale = new Vector3 (barMaxSingleScale * tweakForSmallGraph (aspectVal), 
                                                           BarStashAspectSafety.transform.localScale.y, 
                                                           BarStashAspectSafety.transform.localScale.z);
		
				aspectVal = endRoundMenuController.CalculateAspectSingleToUnitDisplay (activeDisplaySingleGraphAspects [itemStashClass.itemAspectTypes.luck]);
				BarStashAspectLuck.transform.localScale = new Vector3 (barMaxSingleScale * tweakForSmallGraph (aspectVal), 
                                                         BarStashAspectLuck.transform.localScale.y, 
                                                         BarStashAspectLuck.transform.localScale.z); 
		}
		
		/// <summary>
		/// Maps a nonzero value v to v × 0.96 + 0.04 × sign(v), so small values still draw a
		/// visible bar while 0 stays 0 and 1 stays 1. Example: 0.1 becomes 0.136 and -0.5 becomes
		/// -0.52.
		/// </summary>
		private float tweakForSmallGraph (float val)
		{
				float nVal = val;
		
				float tweak = 0.04f;
		
				if (nVal != 0) {
						nVal = (nVal * (1f - tweak)) + (tweak * Mathf.Sign (nVal));
				}
		
				return nVal;  
		}
		
		private void hidePromptAspects ()
		{
				gearGraphHolder.SetActive (false);
		}
		
		/// <summary>
		/// Shows the small gear graph only for items that contain aspects. The item must not be
		/// null, since containsAspects is called on it directly.
		/// </summary>
		private void updatePromptAspects (itemStashClass.itemData theData)
		{
		
				//show the gear graph version of the combo graph
				if (theData.containsAspects ()) {
						updateGearSingleGraph (theData);
			
						gearGraphHolder.SetActive (true);
				} else {
						gearGraphHolder.SetActive (false);
				}
		
		
		}

		/// <summary>
		/// Builds the buy prompt from gameController.activeShopItemDetails. It slides the item
		/// panel down and the currency panel up, swaps in a new icon, styles the prompt for a skill
		/// or a stash item, and writes the cost text.
		/// </summary>
		public void showBuyItemPrompt ()
		{
		
				activeCloseType = shopCloseType.closeBuyItemPrompt;
		
				
				
				// Set to the stash item's base cost so that a higher rapid-purchase price can be
				// shown split into two parts. It stays 0 for skills.
				int prevItemAmount = 0;
				EZAnimator.instance.Stop (BuyPrompt_itemPanel.gameObject);
				EZAnimator.instance.Stop (BuyPrompt_currencyPanel.gameObject);
				
				Vector3 animPos = itemPanelStartPos;
				Vector3 tempPos = itemPanelStartPos + (Vector3.up * itemPanelOffScreen);
				BuyPrompt_itemPanel.transform.position = tempPos;
				AnimatePosition.Do (BuyPrompt_itemPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, tempPos, animPos, EZAnimation.spring, 0.5f, 0f, null);
				
				
				animPos = goldItemPanelStartPos;
				tempPos = goldItemPanelStartPos - (Vector3.up * goldItemPanelOffScreen);
				BuyPrompt_currencyPanel.transform.position = tempPos;
				AnimatePosition.Do (BuyPrompt_currencyPanel.gameObject, EZAnimation.ANIM_MODE.FromTo, tempPos, animPos, EZAnimation.spring, 0.5f, 0f, null);
				
				BuyPrompt_itemPanel.Hide (false);
				BuyPrompt_bg.Hide (false);
				
				BuyPromptHolder.SetActive (true);
				BuyPrompt_skillNameTxt.Hide (false);
				BuyPrompt_skillGoldCostTxt.Hide (false);
				BuyPrompt_itemDescriptionTxt.Hide (false);
				BuyPrompt_itemEffectTxt.Hide (true);
				BuyPrompt_CancelBtn.Hide (false);
				BuyPrompt_ConfirmBtn.Hide (false);
				BuyPrompt_goldCostPanel.Hide (false);
				BuyPrompt_goldIcon.Hide (false);
				BuyPrompt_skillGoldCostLabelTxt.Hide (false);
				BuyPrompt_itemRapidPurchase.Hide (true);
				hideItemAmountElement(true);
		
		
				// The previous icon is deleted before the new clone is made, so the slot only ever
				// holds one icon.
				if (BuyPrompt_itemIconInstance != null) {
						BuyPrompt_itemIconInstance.GetComponent<UIButton> ().Delete ();
						Destroy (BuyPrompt_itemIconInstance);
				}
		
				BuyPrompt_itemDescriptionTxt.Text = gameController.activeShopItemDetails.info;
				BuyPrompt_itemEffectTxt.Text = gameController.activeShopItemDetails.infoEffect;
				BuyPrompt_skillNameTxt.Text = gameController.activeShopItemDetails.itemName.ToUpper ();
				
				// Names longer than 34 characters use character size 10 instead of 12.
				if(gameController.activeShopItemDetails.itemName.Length > 34){
						BuyPrompt_skillNameTxt.SetCharacterSize(10.0f);
				} else {
						BuyPrompt_skillNameTxt.SetCharacterSize(12.0f);
				}
				
				// Player Level is already saved therefore it can be directly retrieved from level
				playerXPController.levelData prevLevelData = playerXPController.getPlayerCurrentLevel ();
		
				// Skills get the purple styling, a skill icon at 80 percent size, and the levels
				// left until the skill's unlock level, floored at 0. Example: target level 8 with
				// the player at level 5 gives "Unlocked in 3 Levels".
				if (gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.skills) {
						//Set the Buy Prompt Hint Colors
						
						hidePromptAspects ();
						
						BuyPrompt_itemIconSlotSquare.Hide (true);
						BuyPrompt_itemLeftSubPanel.SetColor (new Color (228f/255f, 126f/255f, 248f/255f));
						BuyPrompt_itemPanel.SetColor (new Color (108f/255f, 0f/255f, 149f/255f));
						BuyPrompt_itemDescriptionTxt.SetColor (new Color (307f/255f, 28f/255f, 149f/255f));
						
						skillBaseClass.skillTypes skillName = (skillBaseClass.skillTypes)System.Enum.Parse (typeof(skillBaseClass.skillTypes), gameController.activeShopItemDetails.type);
						skillBaseClass skillInfo = getSkillDetails (skillName);
			
						UIButton prefabIcon = instance.collectSkillItemIcon (skillName);
						BuyPrompt_itemIconInstance = Instantiate (prefabIcon.gameObject) as GameObject;
						UIButton iconBtn = BuyPrompt_itemIconInstance.transform.GetComponent<UIButton> ();
						BuyPrompt_itemIconInstance.transform.parent = BuyPrompt_itemIconSlot.transform; 
						BuyPrompt_itemIconInstance.transform.localPosition = new Vector3 (0f, 0f, -2f);
						
						float tweakScale = 0.8f;
						iconBtn.SetSize (iconBtn.width * tweakScale, iconBtn.height * tweakScale);
						
						BuyPrompt_progressTowardsGoalTxt.Hide (false);
						BuyPrompt_itemRapidPurchase.Hide (false);
						int lvlTarget = skillInfo.skilldetails.unlockLevelTarget - prevLevelData.level;
						lvlTarget = (lvlTarget < 0) ? 0 : lvlTarget;
						BuyPrompt_progressTowardsGoalTxt.Text = "Unlocked in " + lvlTarget + " Levels";
			
			
				} else if (gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.stash) {
						BuyPrompt_itemIconSlotSquare.Hide (false);
						BuyPrompt_itemPanel.SetColor (new Color (135f/255f, 81f/255f, 28f/255f));
						BuyPrompt_itemLeftSubPanel.SetColor (new Color (88f/255f, 53f/255f, 18f/255f));
						BuyPrompt_itemDescriptionTxt.SetColor (Color.white);
					
						// Set progress circle colors
						if (gameController.activeShopItemDetails.itemGroups == itemStashClass.itemGroup.charm){
								BuyPrompt_itemAmountCircle.SetColor (new Color (0f/255f, 109f/255f, 255f/255f));
						
								BuyPrompt_itemAmountPLUS.SetColor (new Color (0f/255f, 109f/255f, 255f/255f));
								
						} else if (gameController.activeShopItemDetails.itemGroups == itemStashClass.itemGroup.hat){
								BuyPrompt_itemAmountCircle.SetColor (new Color (152f/255f, 0f/255f, 0f/255f));
					
								BuyPrompt_itemAmountPLUS.SetColor (new Color (152f/255f, 0f/255f, 0f/255f));
						} else if (gameController.activeShopItemDetails.itemGroups == itemStashClass.itemGroup.parchment){
								BuyPrompt_itemAmountCircle.SetColor (new Color (36f/255f, 126f/255f, 0f/255f));
						
								BuyPrompt_itemAmountPLUS.SetColor (new Color (36f/255f, 126f/255f, 0f/255f));
						} else if (gameController.activeShopItemDetails.itemGroups == itemStashClass.itemGroup.normal){
								BuyPrompt_itemAmountCircle.SetColor (new Color (102f/255f, 63f/255f, 17f/255f));
					
								BuyPrompt_itemAmountPLUS.SetColor (new Color (102f/255f, 63f/255f, 17f/255f));
						}
					
						BuyPrompt_itemEffectTxt.Hide (false);
			
						itemStashClass.itemStashType itemStashName = (itemStashClass.itemStashType)System.Enum.Parse (typeof(itemStashClass.itemStashType), gameController.activeShopItemDetails.type);
						UIButton prefabIcon = itemStashPrefab.collectItemIcon (itemStashName);
						BuyPrompt_itemIconInstance = Instantiate (prefabIcon.gameObject) as GameObject;
						BuyPrompt_itemIconInstance.transform.parent = BuyPrompt_itemIconSlot.transform; 
						BuyPrompt_itemIconInstance.transform.localPosition = new Vector3 (0f, 0f, -1f);
			
						if (gameController.activeShopItemDetails.itemLocked) {
								BuyPrompt_itemRapidPurchase.Hide (false);
						}
			
			
						itemStashClass.itemData itemData = itemStashController.collectItemData (itemStashName);
			
						prevItemAmount = itemData.goldCost;
			
			
						// An item with a dependency always shows which item it needs. The wording
						// differs for a normal-group item and for a gear item.
						if (itemData.itemCondition.conditionType == itemStashClass.unlockConditionTypes.itemDependancy) {
			
								itemStashClass.itemData dependancyItemData = itemStashController.collectItemData (itemData.itemCondition.itemDependancy);
								if (dependancyItemData.groupType == itemStashClass.itemGroup.normal) {
										BuyPrompt_progressTowardsGoalTxt.Text = "Requires the " + dependancyItemData.itemName.ToUpper () + " investment";
								} else {
										BuyPrompt_progressTowardsGoalTxt.Text = "Requires the gear item " + dependancyItemData.itemName.ToUpper ();
								}
				
								BuyPrompt_progressTowardsGoalTxt.Hide (false);


			
						} else {
								// For level or tutorial conditions the progress line is written,
								// but shown only when the item is locked.
								if (itemData.itemCondition.conditionType == itemStashClass.unlockConditionTypes.playerLevelReached) {
										int lvlTarget = itemData.itemCondition.targetGoal - prevLevelData.level;
										lvlTarget = (lvlTarget < 0) ? 0 : lvlTarget;
										BuyPrompt_progressTowardsGoalTxt.Text = "Unlocked in " + lvlTarget + " Levels";
								}
								if (itemData.itemCondition.conditionType == itemStashClass.unlockConditionTypes.tutorialMode) {
										BuyPrompt_progressTowardsGoalTxt.Text = "Complete Tutorial Mode to unlock";
								}
			
			
								if (!gameController.activeShopItemDetails.itemLocked) {
										BuyPrompt_progressTowardsGoalTxt.Hide (true);
								} else {
										BuyPrompt_progressTowardsGoalTxt.Hide (false);
								}
						}

						// Update the gear graph
						updatePromptAspects(itemData); 

			
						//For the amount circle
						if (itemData.isConsumable) {
								if (!gameController.retreiveItemIsUnlocked (gameController.activeShopItemDetails.type)) {
										hideItemAmountElement(true);
								} else {
										hideItemAmountElement(false);
								}
								if (itemData.amount > 99) {
										BuyPrompt_itemAmountNumber.Hide (true);
										BuyPrompt_itemAmountCircle.Hide (true);
										BuyPrompt_itemAmountPLUS.Hide (false);
										BuyPrompt_itemAmountPLUS.gameObject.SetActive (true);
								} else {
										BuyPrompt_itemAmountNumber.Text = itemData.amount.ToString ();
								}
				
						}
			
				}
		
				// A cost of 0 hides the price. Otherwise the price goes red when the player cannot
				// afford it, and skills always use the blue key, which overrides the red.
				int itemCost = gameController.activeShopItemDetails.goldCost;
				if (itemCost > 0) {
						BuyPrompt_skillGoldCostTxt.Hide (false);
						string colorKey = "[#FFE042]"; //gold
						string colorKey2 = "[#68F1FF]"; //blue
						BuyPrompt_skillGoldCostTxt.SetColor (Color.white);
			
						if (runnerController.playerActiveGold < itemCost) {
								colorKey = "[#FF0000]";
						}
			
						if (gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.skills) {
								colorKey = "[#68F1FF]";
						}
			
						// If The player has already paid some of the gold. Subtract that from the gold cost
						if (prevItemAmount > 0 && prevItemAmount < itemCost) {
								BuyPrompt_skillGoldCostTxt.Text = colorKey + prevItemAmount.ToString () + colorKey2 + "&" + (itemCost - prevItemAmount).ToString ();   
				
						} else {
								BuyPrompt_skillGoldCostTxt.Text = colorKey + itemCost.ToString ();
				
						}
				} else {
						BuyPrompt_skillGoldCostTxt.Hide (true);
				}
		}
		
		/// <summary>
		/// Parks both prompt panels off screen at their local rest spots, hides every element and
		/// sets the close target back to the whole shop. The icon clone is only hidden here; the
		/// next showBuyItemPrompt destroys it.
		/// </summary>
		public void hideBuyItemPrompt ()
		{
				activeCloseType = shopCloseType.closeShop;
		
				if (BuyPrompt_itemIconInstance != null) {
						BuyPrompt_itemIconInstance.GetComponent<UIButton> ().Hide (true);
				}
		
				BuyPrompt_itemPanel.transform.localPosition = itemPanelStartPos + (Vector3.up * itemPanelOffScreen);
				BuyPrompt_currencyPanel.transform.localPosition = goldItemPanelStartPos - (Vector3.up * goldItemPanelOffScreen);
				BuyPrompt_bg.Hide (true);
				BuyPromptHolder.SetActive (false);
				BuyPrompt_itemPanel.Hide (true);
				BuyPrompt_skillNameTxt.Hide (true);
				BuyPrompt_skillGoldCostTxt.Hide (true);
				BuyPrompt_skillGoldCostLabelTxt.Hide (true);
				BuyPrompt_itemDescriptionTxt.Hide (true);
				BuyPrompt_itemEffectTxt.Hide (true);
				BuyPrompt_itemIconSlotSquare.Hide (true);
		
				BuyPrompt_bg.Hide (true);
				BuyPrompt_CancelBtn.Hide (true);
				BuyPrompt_ConfirmBtn.Hide (true);
				BuyPrompt_goldCostPanel.Hide (true);
				BuyPrompt_goldIcon.Hide (true);
				BuyPrompt_itemRapidPurchase.Hide (true);
		}
		
		/// <summary>
		/// Puts the back button and gold panel back at their off-screen start spots and hides the
		/// chrome and the back hint, ready for setupMenuAnimations to slide them in.
		/// </summary>
		public void resetMenuANimations ()
		{
				//Set the animation to the start positions
				backBtn.transform.position = backBtnStartPos + (Vector3.right * arrowOffScreen);
				goldPanel.transform.position = goldPanelStartPos - (Vector3.right * goldPanelOffScreen);
				storeKitBtn.Hide (true);
				goldPanel.Hide (true);
				playerGoldTxt.Hide (true);
				downArrow.Hide (true);
				upArrow.Hide (true);
				
				EZAnimator.instance.Stop(TutorialBackHintTxt);
				TutorialBackHintTxt.gameObject.SetActive(false);
				TutorialBackHintTxt.Hide (true);

		}
		
		/// <summary>
		/// Clears the pending item first so that reopening the shop does not restore the prompt. It
		/// closes only the topmost layer. Only when no prompt is open does it leave the shop and
		/// bring back the skill selector, if a skill button is selected.
		/// </summary>
		public void EventCloseShop ()
		{
				gameController.activeShopItemDetails.itemName = string.Empty;
		
				if (activeCloseType == shopCloseType.closeBuyItemPrompt) {
						hideBuyItemPrompt ();
				} else if (activeCloseType == shopCloseType.closeStorePrompt) {
						EventCloseStoreKitPrompt ();
				} else {
						resetMenuANimations ();
						gameCtrl.menuGoBack ();
						if (skillCtrl.selectedActiveSkillButton != null) {
								skillCtrl.skillSelectorPanel.gameObject.SetActive (true);
								skillCtrl.skillSelectorPanel.StartTransition ("Bring In Forward");
						}
				}
		
				activeCloseType = shopCloseType.closeShop;
		}
		
		/// <summary>
		/// Buys the item held in activeShopItemDetails. Without enough gold it swaps to the gold
		/// prompt and charges nothing. Otherwise it unlocks the skill or buys the stash item and
		/// any dependency, updates the list, deducts the gold, advances the tutorial checklist, and
		/// refreshes the gear overlay.
		/// </summary>
		private void PerformPurchase ()
		{
				bool hideBuyPrompt = true;
				bool prevWasLocked = false;
				int prevItmAmt = 0;
				int itemAmt = 0;
		
				//Check if Player has enough gold
				if (runnerController.playerActiveGold < gameController.activeShopItemDetails.goldCost) {
			
						hideBuyItemPrompt ();
						ShowBuyStoreKitPrompt ();
			
			
				} else { //player DOES HAVE ENOUGH GOLD
						gameController.instance.PlayOneShotAtPoint (BuyItemSound, Camera.main.transform.position, 1f);
			
						switch (gameController.activeShopItemDetails.itemType) {
						case itemListInfoButton.itemShopTypes.skills:

							skillController.instance.processRapidSKillUnlock();
							break;
						case itemListInfoButton.itemShopTypes.stash:
								// Records whether the item was unpurchased before this buy, which
								// decides later whether the prompt's price is reset.
								if (!gameController.retreiveItemHasBeenPurchased (gameController.activeShopItemDetails.type)) {
										prevWasLocked = true;
								}
				
								itemStashClass.buyItemStash (gameController.activeShopItemDetails.type);
								break;
						};
			
						//logic for purchasable item
						if (gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.stash) {
				
				
								itemStashClass.itemStashType itemStashName = (itemStashClass.itemStashType)System.Enum.Parse (typeof(itemStashClass.itemStashType), gameController.activeShopItemDetails.type);
								itemStashClass.itemData itemData = itemStashController.collectItemData (itemStashName);
								
								// The item's base cost, used to reset the prompt's price after a
								// consumable's first rapid purchase.
								prevItmAmt = itemData.goldCost; //previous cost
					
								// rapid purchase handling removing dependancy
								if (itemData.itemDependancy != itemStashClass.itemStashType.none) {
						
										string itemTypeStr2 = System.Enum.GetName (typeof(itemStashClass.itemStashType), itemData.itemDependancy);
										if (!gameController.retreiveItemHasBeenPurchased (itemTypeStr2)) {
												itemStashClass.buyItemStash (itemTypeStr2);
										}
								}
				
				
								// Consumables keep the prompt open so they can be bought again.
								// The amount is refreshed and pulsed, and the number is replaced
								// by the PLUS badge from 100 up.
								if (itemData.isConsumable) {
										hideItemAmountElement(false);
										
										if (itemData.amount > 99) {
												BuyPrompt_itemAmountNumber.Hide (true);
												BuyPrompt_itemAmountCircle.Hide (true);
												BuyPrompt_itemAmountPLUS.Hide (false);
												BuyPrompt_itemAmountPLUS.gameObject.SetActive (true);
										} else {
												BuyPrompt_itemAmountNumber.Text = itemData.amount.ToString ();
												
												// update the prompt name each time the event is triggered
												gameController.activeShopItemDetails.itemName = itemData.itemName;
												BuyPrompt_skillNameTxt.Text = gameController.activeShopItemDetails.itemName.ToUpper ();
										}
						
										itemAmt = itemData.amount;
										pulseAmountNumber ();
										hideBuyPrompt = false;

								}
					
								//disable the button so the player cannot add or change the consumable item whilst waiting for it to be registered as being added.
								if (activeItemBuying != null && !itemData.isConsumable) {
										if(activeItemBuying.transform.parent != null && activeItemBuying.transform.parent.name == "Mover") {
											skillListScroller.RemoveItem (activeItemBuying, false);
										}
										activeItemBuying.transform.gameObject.SetActive (false);
					
								}
				
						} else { // if the item is a skill, there's no adjustment neccessary for the consumable system, simply disable the buy button of the skill
								if(activeItemBuying.transform.parent != null && activeItemBuying.transform.parent.name == "Mover") {
									skillListScroller.RemoveItem (activeItemBuying, false);
								}
								activeItemBuying.transform.gameObject.SetActive (false);
						}
			
						// Loop through the activescroll items to see if they are still available for purchase
						if (skillListScroller.Count > 0) {
								int skillCount = 0;
								for (var i = 0; i < skillListScroller.Count; i++) {
					
										IUIListObject skillItm = skillListScroller.GetItem (i);
										itemListInfoButton listBtn = skillItm.transform.GetComponent<itemListInfoButton> ();
					
										if (listBtn != null) {
						
												if (listBtn.itemType == itemListInfoButton.itemShopTypes.stash) {
							
														string itemTypeStr = System.Enum.GetName (typeof(itemStashClass.itemStashType), listBtn.itemStashType);
							
														if (!listBtn.activeItemData.isConsumable && gameController.retreiveItemHasBeenPurchased (itemTypeStr)) {

																if(skillItm.transform.parent != null && skillItm.transform.parent.name == "Mover") {
																	skillListScroller.RemoveItem (skillItm, false);
																}
																skillItm.transform.gameObject.SetActive (false);
						
														}
							
							
														if (gameController.retreiveItemIsUnlocked (itemTypeStr)) {
																//update cost and description
																listBtn.GoldCost = listBtn.activeItemData.goldCost;
																listBtn.SetDetails ();
							
																listBtn.UpdateButton ();
																skillCount++; // Do not count visible status of the item, actually just counting the num of available for purchase.
														}
													
												
												} else if (listBtn.itemType == itemListInfoButton.itemShopTypes.skills) {
														skillCount ++;				
												}
					
					
										}
					
					
								}

						}
			
						// Gold is deducted only for a positive cost, by passing the negated cost
						// to modifyPlayerGold.
						if (gameController.activeShopItemDetails.goldCost > 0) {
								gameCtrl.modifyPlayerGold (-gameController.activeShopItemDetails.goldCost);
						}
			
						// Only the name is cleared, so the prompt is not restored on the next
						// opening. The type and group stay set for the tutorial and gear steps
						// below.
						gameController.activeShopItemDetails.itemName = string.Empty;

						HandleEventManagerOnPlayerGoldChange (0, runnerController.playerActiveGold);
			
						GameCenterController.ReportShopAchievements ();
			
						if (hideBuyPrompt) {
								hideBuyItemPrompt ();
						} else {
								// After a consumable's first purchase the prompt drops the
								// rapid-purchase price and badge, shows the base cost and the new
								// amount, and stays open.
								if (prevWasLocked && gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.stash) {	
										gameController.activeShopItemDetails.goldCost = prevItmAmt;
										BuyPrompt_skillGoldCostTxt.Text = prevItmAmt.ToString ();
										BuyPrompt_itemRapidPurchase.Hide (true);
										BuyPrompt_itemAmountNumber.Text = itemAmt.ToString ();
								}
						}
			
						// During the tutorial the purchased item's group ticks its checklist entry
						// and dims its text. A parchment purchase also removes its row and closes
						// the prompt.
						if (gameController.showFirstTimeTutorialShop) {
								itemStashClass.itemStashType itemStashName = (itemStashClass.itemStashType)System.Enum.Parse (typeof(itemStashClass.itemStashType), gameController.activeShopItemDetails.type);
								itemStashClass.itemData itemData = itemStashController.collectItemData (itemStashName);
				
								switch (itemData.groupType) {
								case itemStashClass.itemGroup.hat:
										tutorialHatCheck.SetState (1);
										TutorialHatTxt.SetColor (new Color (255f/255f, 255f/255f, 255f/255f, 0.3f));
					
										AnimateScale.Do (tutorialHatCheck.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.2f, Vector3.one * 0.6f, EZAnimation.elasticOut, 0.8f, 0f);
										break;
					
								case itemStashClass.itemGroup.parchment:
										tutorialParchCheck.SetState (1);
					
										TutorialParchTxt.SetColor (new Color (255f/255f, 255f/255f, 255f/255f, 0.3f));
										AnimateScale.Do (tutorialParchCheck.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.2f, Vector3.one * 0.6f, EZAnimation.elasticOut, 0.8f, 0f);
					
										// Parchment, Charm, and Hat are not a fixed item to buy. Remove Parchment Selling level by removeing it from the list
										if (activeItemBuying != null) {
												if(activeItemBuying.transform.parent != null && activeItemBuying.transform.parent.name == "Mover") {
													skillListScroller.RemoveItem (activeItemBuying, false);
												}
												activeItemBuying.transform.gameObject.SetActive (false);
										}
										hideBuyItemPrompt ();//key line to hide the buy item prompt
					
										break;
					
								case itemStashClass.itemGroup.charm:
										tutorialCharmCheck.SetState (1);
					
										float pct = 0.3f;
										TutorialCharmTxt.SetColor (new Color (255f/255f, 255f/255f, 255f/255f, pct));
					
										AnimateScale.Do (tutorialCharmCheck.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.2f, Vector3.one * 0.6f, EZAnimation.elasticOut, 0.8f, 0f);
										break;
								}
				
								// Three purchased items end the tutorial. Every scroller row
								// except the one at index 0 is removed, the back button and
								// get-more-gold row return, the full list is rebuilt, and
								// completion is saved.
								if (gameController.retreievePurchasedItemCount () >= 3) {
										tutorialTaskList.SetActive (false);
										gameController.showFirstTimeTutorialShop = false;
										//Remove all items that do not have have first time tutorial property
										for (var i = skillListScroller.Count - 1; i > 0; i--) {
												IUIListObject itmObj = skillListScroller.GetItem (i);
												skillListScroller.RemoveItem (itmObj, false);
												itmObj.transform.gameObject.SetActive (false);
										}

										backBtn.gameObject.SetActive (true);
										showTutorialBackHint ();

										ShopItemGetMoreGold.transform.gameObject.SetActive (true);
										
										

										loopInitMenu ();
					
										gameController.instance.saveTutorialMerchantCompleted ();
										EZAnimator.instance.Stop (tutorialBuyTitle);
								}
						}

						// Buying a stash item outside the normal group changes the equipped gear,
						// so the combo overlay is recomputed and shown.
						if (gameController.activeShopItemDetails.itemType == itemListInfoButton.itemShopTypes.stash && gameController.activeShopItemDetails.itemGroups != itemStashClass.itemGroup.normal) {
								updateGearComboGraph ();
						}
				}
		}
		
		/// <summary>
		/// Button handler for the buy prompt's confirm button.
		/// </summary>
		public void EventBuyItem ()
		{
				PerformPurchase ();
		}

		/// <summary>
		/// Button handler that closes the buy prompt without buying anything.
		/// </summary>
		public void EventCancel ()
		{
				hideBuyItemPrompt ();
		}
		
		/// <summary>
		/// Button handler that closes the combo overlay before its automatic dismissal.
		/// </summary>
		public void EventCloseGearAspect ()
		{
				gearAspectOverlay.gameObject.SetActive (false);
		}
}
