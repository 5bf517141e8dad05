/*
 * Builds a scrolling stats screen. At start it makes one list item holding the platform
 * achievements and leaderboards buttons, then four score groups (distance, wildlife, hazards,
 * misc) filled from gameController's score dictionaries. It keeps the created label and reading
 * texts in per-group lists and slides the groups in with staggered spring animations. Each later
 * enable rewrites those texts in place and replays the slide-in a frame later, while closing or
 * the Android back key parks everything off screen. Update shows or hides the up and down arrows
 * from the scroll position, and sign-in events and app pause enable or dim the two platform
 * buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using System;
using Prime31;

public class statsMenuController : MonoBehaviour
{
	public UIButton upArrow;
	public UIButton downArrow;
	public UIButton backBtn;
	public UIScrollList scroller;
	public UIListButton leaderboardsButton;
	public UIListButton achievementsButton;

	public SpriteText scoreLabelPrefab;
	public SpriteText scoreReadingPrefab;
	public UIButton groupPanelPrefab;
	public UIButton groupPanelTitlePrefab;
	public UIButton achievementsIOSPrefab;
	public UIButton scoresIOSPrefab;

	/// <summary>
	/// Assigned by setup and null until Start has run, which resetMenuANimations tests through
	/// containerRun.
	/// </summary>
	GameObject containerGameCenter;
	GameObject containerRun;
	GameObject containerWildLife;
	GameObject containerHazards;
	GameObject containerMisc;

	/// <summary>
	/// Unity calls OnEnable before Start on first activation, so this flag keeps OnEnable from
	/// refreshing tables that setup has not built yet.
	/// </summary>
	bool hasStarted = false;

	/// <summary>
	/// Each list pair holds one group's label and reading texts in dictionary enumeration order,
	/// and UpdateGroupScores relies on that same order later. The 40 is only an initial capacity.
	/// </summary>
	List<SpriteText> scoreTableReadings = new List<SpriteText>(40);
	List<SpriteText> scoreTableLabels = new List<SpriteText>(40);

	List<SpriteText> wildLifeTableReadings = new List<SpriteText>(40);
	List<SpriteText> wildLifeTableLabels = new List<SpriteText>(40);

	List<SpriteText> hazardsTableReadings = new List<SpriteText>(40);
	List<SpriteText> hazardsTableLabels = new List<SpriteText>(40);

	List<SpriteText> miscTableReadings = new List<SpriteText>(40);
	List<SpriteText> miscTableLabels = new List<SpriteText>(40);

	/// <summary>
	/// World distance the arrows and back button sit past their resting spots while parked.
	/// </summary>
	float arrowOffScreen = 25;

	/// <summary>
	/// Resting positions captured in Start, before any animation has moved these controls.
	/// </summary>
	Vector3 downArrowSTartPos;
	Vector3 upArrowSTartPos;
	Vector3 backBtnStartPos;

	/// <summary>
	/// Record the state each arrow is animating toward, so Update starts an animation only when
	/// that state flips rather than every frame.
	/// </summary>
	bool downArrowVisible = false;
	bool upArrowVisible = false;

	/// <summary>
	/// Items moved per arrow press.
	/// </summary>
	int arrowScrollStep = 1;

	/// <summary>
	/// Local x offset where group containers wait before sliding in to x = 0.
	/// </summary>
	float panelOffscreen = 250;
	/// <summary>
	/// Labels sit at x = -spread and readings at x = +spread, so panels are 2*spread plus padding
	/// wide.
	/// </summary>
	float spread = 90f;
	/// <summary>
	/// Row height inside a score group, also used to size its panel.
	/// </summary>
	float verticalSpacing = 15;
	float panelPadding = 15; // for the whole thing


	void Start ()
	{
		//	Set up a reswet for the menu animations
		downArrowSTartPos = downArrow.transform.position;
		upArrowSTartPos = upArrow.transform.position;
		backBtnStartPos = backBtn.transform.position;

		// The containers don't exist yet, so this only parks the back button and arrows.
		resetMenuANimations ();

		checkGooglePlayUserValid ();



		// Set before setup so later OnEnable calls take the refresh path; setup then builds the
		// groups and starts their slide-in.
		hasStarted = true;
		setup ();
	}

	/// <summary>
	/// Subscriptions are paired with the removals in OnDisable, so a disabled menu ignores sign-in
	/// events and the back key.
	/// </summary>
	void OnEnable()
	{
		GPGManager.authenticationSucceededEvent += playerAuthenticatedStartMenu;
		GPGManager.authenticationFailedEvent += playerFailedToAuthenticateStartMenu;
		GPGManager.userSignedOutEvent += playerLoggedOutStartMenu;

		EventManager.OnAndroidSystemBack += HandleOnAndroidSystemBack;	//	to handle the android BACK key press

		if (hasStarted)
		{
			updateTable ();
			checkGooglePlayUserValid ();
		}
	}

	void OnDisable()
	{
		GPGManager.authenticationSucceededEvent -= playerAuthenticatedStartMenu;
		GPGManager.authenticationFailedEvent -= playerFailedToAuthenticateStartMenu;
		GPGManager.userSignedOutEvent -= playerLoggedOutStartMenu;

		EventManager.OnAndroidSystemBack -= HandleOnAndroidSystemBack;	//	to handle the android BACK key press
	}

	/// <summary>
	/// Enables both platform buttons at full alpha for an authenticated player, otherwise disables
	/// them and dims them to 0.4 alpha; the event handlers below apply the same rule.
	/// </summary>
	void checkGooglePlayUserValid()
	{
		if (GameCenterController.isGCPlayerAuthenticated ())
		{
			achievementsButton.controlIsEnabled = true;	//usingGk
			achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 1.0f);
			
			leaderboardsButton.controlIsEnabled = true;	//usingGk
			leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 1.0f);
		} else
		{
			achievementsButton.controlIsEnabled = false;	
			achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 0.4f);

			leaderboardsButton.controlIsEnabled = false;	
			leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 0.4f);
		}
	}

	//	to handle android back key
	void HandleOnAndroidSystemBack()
	{
		// Parks the menu first, then hands navigation back to the game controller.
		if (this.gameObject.activeInHierarchy)
		{
			closeMenu ();
			gameController.instance.menuGoBack ();

		}
	}

	/// <summary>
	/// Moves the selection arrowScrollStep items down. If the list was dragged so the snapped item
	/// is more than one step from the selection, the selection jumps to the snapped item first, so
	/// the step starts from what is on screen. Example with 5 items and selection 0: endIndex 1 is
	/// raised to 2, and the list scrolls to item 2 over 0.5 s.
	/// </summary>
	public void scrollListDown()
	{
		// With no selection yet, counting starts from item 0.
		if (scroller.SelectedItem == null)
			scroller.SetSelectedItem(0);

		//	Too fast scrolling
		if (scroller.SnappedItem != null)
		{
			int diff = Mathf.Abs(scroller.SnappedItem.Index - scroller.SelectedItem.Index);
			if (diff > arrowScrollStep)
			{
				scroller.SelectedItem = scroller.SnappedItem;
			}
		}

		int endIndex = scroller.SelectedItem.Index + arrowScrollStep;
		if (endIndex < 2)
		{
			endIndex = 2;
		}
		// The clamp to the last item applies only while the selection isn't already last. With 5
		// items and selection 4, endIndex stays 5, but the check below then skips the scroll.
		endIndex = (scroller.SelectedItem.Index < scroller.Count-1 && endIndex > scroller.Count-1) ? scroller.Count-1 : endIndex;

		if (scroller.SelectedItem.Index < scroller.Count-1)
		{
			scroller.ScrollToItem(endIndex, 0.5f);

			scroller.SetSelectedItem(endIndex);
		}
	}
	
	/// <summary>
	/// Moves the selection arrowScrollStep items up, with the same snapped-item correction as
	/// scrollListDown. At selection 0 no item changes, but a list still scrolled past the top is
	/// scrolled back to item 0.
	/// </summary>
	public void scrollListUp()
	{
		if (scroller.SelectedItem == null)
			scroller.SetSelectedItem(0);
		
		//	Too fast scrolling
		if (scroller.SnappedItem != null)
		{
			int diff = Mathf.Abs(scroller.SnappedItem.Index - scroller.SelectedItem.Index);
			if (diff > arrowScrollStep)
			{
				scroller.SelectedItem = scroller.SnappedItem;
			}
		}
		
		int endIndex = scroller.SelectedItem.Index - arrowScrollStep;
		endIndex = (scroller.SelectedItem.Index > 0 && endIndex < 0) ? 0 : endIndex;


		// Targets below 2 become 0, so with a step of 1, selection 3 goes to 2 and selection 2
		// goes straight to 0.
		if (endIndex < 2)
		{
			endIndex = 0;
		}

		if (scroller.SelectedItem.Index - arrowScrollStep >= 0)
		{


			scroller.ScrollToItem(endIndex, 0.5f);
			
			scroller.SetSelectedItem(endIndex);

		}
		else if (scroller.ScrollPosition > 0)
		{
			scroller.ScrollToItem(0, 0.5f);
		}
	}

	/// <summary>
	/// Replays the menu entrance, and needs the containers built by setup. The back button springs
	/// in from the right. Both arrows are hidden just off screen with their flags cleared, so
	/// Update animates them in again. Each group container is stopped, reset to x = panelOffscreen,
	/// has its child buttons and labels unhidden, and springs to x = 0 over 0.5 s, with delays of
	/// 0, 0.1, 0.2, 0.3 and 0.4 s for game center, distance, wildlife, hazards and misc.
	/// </summary>
	void setupMenuAnimations()
	{
		// Stopping first keeps a running tween from overriding the new start position.
		EZAnimator.instance.Stop (backBtn.gameObject);
		Vector3 toPos1 = backBtnStartPos;
		
		Vector3 startPos = backBtnStartPos + (Vector3.right * arrowOffScreen);
		
		backBtn.transform.position = startPos;
		
		// slide the back button in
		AnimatePosition.Do(backBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, startPos, toPos1, EZAnimation.spring, 0.5f, 0f, null, null);
		
		// make sure the arrows are off screen
		downArrowVisible = false;
		upArrowVisible = false;
		downArrow.Hide(true);
		downArrow.transform.position = downArrowSTartPos - (Vector3.up * arrowOffScreen);
		upArrow.Hide(true);
		upArrow.transform.position = upArrowSTartPos + (Vector3.up * arrowOffScreen);
		
		
		// set the scroller items to the proper place
		Vector3 groupPosGameCetner = Vector3.up*containerGameCenter.transform.localPosition.y;
		// Only each container's local y is kept. x becomes 0 at rest or panelOffscreen when
		// parked, and z is set to 0.
		Vector3 offPosGameCenter = Vector3.up*containerGameCenter.transform.localPosition.y + Vector3.right*panelOffscreen;
		
		Vector3 groupPosDistance = Vector3.up*containerRun.transform.localPosition.y;
		Vector3 offPosDistance = Vector3.up*containerRun.transform.localPosition.y + Vector3.right*panelOffscreen;
		
		Vector3 groupPosWildlife = Vector3.up*containerWildLife.transform.localPosition.y;
		Vector3 offPosWildlife = Vector3.up*containerWildLife.transform.localPosition.y + Vector3.right*panelOffscreen;
		
		Vector3 groupPosHazards = Vector3.up*containerHazards.transform.localPosition.y;
		Vector3 offPosHazards = Vector3.up*containerHazards.transform.localPosition.y + Vector3.right*panelOffscreen;
		
		Vector3 groupPosMisc = Vector3.up*containerMisc.transform.localPosition.y;
		Vector3 offPosMisc = Vector3.up*containerMisc.transform.localPosition.y + Vector3.right*panelOffscreen;



		// run through the whole lot of these -> stopping the containers and reposition
		EZAnimator.instance.Stop (containerGameCenter);
		EZAnimator.instance.Stop (containerRun);
		EZAnimator.instance.Stop (containerHazards);
		EZAnimator.instance.Stop (containerWildLife);
		EZAnimator.instance.Stop (containerMisc);
		
		// set the container pos to the start
		containerGameCenter.transform.localPosition = offPosGameCenter;
		containerRun.transform.localPosition = offPosDistance;
		containerHazards.transform.localPosition = offPosHazards;
		containerWildLife.transform.localPosition = offPosWildlife;
		containerMisc.transform.localPosition = offPosMisc;
		
		//hide the panels
		hidePanel (containerGameCenter, false);
		hidePanel (containerRun, false);
		hidePanel (containerHazards, false);
		hidePanel (containerWildLife, false);
		hidePanel (containerMisc, false);
		
		// animate the positions
		AnimatePosition.Do(containerGameCenter, EZAnimation.ANIM_MODE.FromTo, offPosGameCenter, groupPosGameCetner, EZAnimation.spring, 0.5f, 0f, null, null);
		AnimatePosition.Do(containerRun, EZAnimation.ANIM_MODE.FromTo, offPosDistance, groupPosDistance, EZAnimation.spring, 0.5f, 0.1f, null, null);
		AnimatePosition.Do(containerWildLife, EZAnimation.ANIM_MODE.FromTo, offPosWildlife, groupPosWildlife, EZAnimation.spring, 0.5f, 0.2f, null, null);
		AnimatePosition.Do(containerHazards, EZAnimation.ANIM_MODE.FromTo, offPosHazards, groupPosHazards, EZAnimation.spring, 0.5f, 0.3f, null, null);
		AnimatePosition.Do(containerMisc, EZAnimation.ANIM_MODE.FromTo, offPosMisc, groupPosMisc, EZAnimation.spring, 0.5f, 0.4f, null, null);
	}

	/// <summary>
	/// Parks the menu without animating. If the containers exist, it hides their children and moves
	/// them to x = panelOffscreen, keeping y. It then shifts the back button and arrows past their
	/// resting spots and hides the arrows. Testing containerRun is enough because setup creates all
	/// five containers in the same call.
	/// </summary>
	public void resetMenuANimations()
	{
		if (containerRun != null)
		{
			//hide the panels
			hidePanel (containerGameCenter, true);
			hidePanel (containerRun, true);
			hidePanel (containerHazards, true);
			hidePanel (containerWildLife, true);
			hidePanel (containerMisc, true);
			
			// set the container pos to the start
			containerGameCenter.transform.localPosition = (Vector3.up*containerGameCenter.transform.localPosition.y + Vector3.right*panelOffscreen);
			containerRun.transform.localPosition = (Vector3.up*containerRun.transform.localPosition.y + Vector3.right*panelOffscreen);
			containerHazards.transform.localPosition = (Vector3.up*containerHazards.transform.localPosition.y + Vector3.right*panelOffscreen);
			containerWildLife.transform.localPosition = (Vector3.up*containerWildLife.transform.localPosition.y + Vector3.right*panelOffscreen);
			containerMisc.transform.localPosition = (Vector3.up*containerMisc.transform.localPosition.y + Vector3.right*panelOffscreen);
		}
		
		backBtn.transform.position = backBtnStartPos + (Vector3.right * arrowOffScreen);
		
		downArrow.transform.position = downArrowSTartPos - (Vector3.up * arrowOffScreen);
		upArrow.transform.position = upArrowSTartPos + (Vector3.up * arrowOffScreen);
		
		upArrow.Hide(true);
		downArrow.Hide(true);
	}

	/// <summary>
	/// Hides or shows each direct child of panel that carries a UIButton or SpriteText. Deeper
	/// descendants are left alone, and a child with both components gets both calls.
	/// </summary>
	void hidePanel(GameObject panel, bool hide)
	{
		foreach (Transform child in panel.transform)
		{
			UIButton btn = child.GetComponent<UIButton>();
			SpriteText lbl = child.GetComponent<SpriteText>();
			if (btn != null)
			{
				btn.Hide(hide);
			}
			if (lbl != null)
			{
				lbl.Hide(hide);
			}
		}

	}

	/// <summary>
	/// Drives the arrows from the scroll position. The up arrow bounces in over 1 s once
	/// ScrollPosition passes 0.05 and slides out in 0.1 s at or below it. The down arrow bounces in
	/// below 0.95 and slides out at or above it.
	/// </summary>
	void Update ()
	{
		// dont like updating every frame but fi the time is too short there seems to e a weird hide/show happening
		if (scroller.ScrollPosition > 0.05f)
		{
			if (upArrowVisible ==  false)
			{
				if (upArrow.IsHidden())
				{
					upArrow.Hide(false);
				}

				upArrowVisible = true;

				Vector3 toPos = upArrowSTartPos;
				Vector3 startPos = upArrowSTartPos + (Vector3.up * arrowOffScreen);

				EZAnimator.instance.Stop(upArrow.gameObject);
				AnimatePosition.Do(upArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, startPos, toPos, EZAnimation.bounceOut, 1f, 0f, null, null);
			}
		} else
		{
			// The exit only moves the arrow above its resting spot; it isn't hidden.
			if (upArrowVisible == true)
			{
				upArrowVisible = false;
				
				Vector3 startPos = upArrowSTartPos + (Vector3.up * arrowOffScreen);
				Vector3 toPos = upArrowSTartPos;

				
				EZAnimator.instance.Stop(upArrow.gameObject);
				AnimatePosition.Do(upArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, toPos, startPos, EZAnimation.linear, 0.1f, 0f, null, null);
				
			}
		}

		if (scroller.ScrollPosition < 0.95f)
		{
			if (downArrowVisible == false)
			{
				if (downArrow.IsHidden())
				{
					downArrow.Hide(false);
				}

				downArrowVisible = true;
				
				Vector3 toPos = downArrowSTartPos;
				Vector3 startPos = downArrowSTartPos - (Vector3.up * arrowOffScreen);
				
				EZAnimator.instance.Stop(downArrow.gameObject);
				AnimatePosition.Do(downArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, startPos, toPos, EZAnimation.bounceOut, 1f, 0f, null, null);
			}

		} else
		{
			if (downArrowVisible == true)
			{
				if (downArrow.IsHidden())
				{
					downArrow.Hide(false);
				}

				downArrowVisible = false;
				
				Vector3 startPos = downArrowSTartPos - (Vector3.up * arrowOffScreen);
				Vector3 toPos = downArrowSTartPos;
				
				EZAnimator.instance.Stop(downArrow.gameObject);
				AnimatePosition.Do(downArrow.gameObject, EZAnimation.ANIM_MODE.FromTo, toPos, startPos, EZAnimation.linear, 0.1f, 0f, null, null);
				
			}
		}
	}

	/// <summary>
	/// Builds the five scroll list items once and in list order: the platform group first, then the
	/// distance, wildlife, hazards and misc groups. It then starts the entrance animation. The
	/// platform group wraps a panel with achievements at y 0 and leaderboards one button height
	/// below it.
	/// </summary>
	void setup()
	{
		// game center Group

		GameObject groupGC = new GameObject("group_GameCenter");
		containerGameCenter = groupGC;

		UIListItemContainer gameCenter = groupGC.AddComponent<UIListItemContainer>();

			UIButton Panel = (UIButton)Instantiate(groupPanelPrefab);
			// Sized 2*90+15 = 195 wide and two button heights plus 15 tall.
			Panel.SetSize(spread*2f + panelPadding, 2*achievementsButton.height + panelPadding);
			Panel.transform.position = new Vector3(0f, 32f, -4f);
			
			achievementsButton.transform.position = new Vector3(0f, 0f, -6f);
			leaderboardsButton.transform.position = new Vector3(0f, (-achievementsButton.height), -6f);

			gameCenter.MakeChild(Panel.gameObject);
			gameCenter.MakeChild(achievementsButton.gameObject);
			gameCenter.MakeChild(leaderboardsButton.gameObject);


		// add it to the scroller list
		scroller.AddItem((IUIListObject)gameCenter);

		// Distance Group
		Dictionary<string, float> scoresD = gameController.collectDistanceScoreData();
		// Each group's created texts go into that group's lists, which updateTable later rewrites
		// in the same order.
		containerRun = addScoreTableGroup (scoresD, "DISTANCE", scoreTableLabels, scoreTableReadings);

		// WildLife Group
		Dictionary<string, float> scoresWL = gameController.collectWildLifeScoreData();
		containerWildLife = addScoreTableGroup (scoresWL, "WILDLIFE", wildLifeTableLabels, wildLifeTableReadings);

		// Hazards Group
		Dictionary<string, float> scoresH = gameController.collectHazardScoreData();
		containerHazards = addScoreTableGroup (scoresH, "HAZARDS", hazardsTableLabels, hazardsTableReadings);

		// misc
		Dictionary<string, float> scoresM = gameController.collectMiscScoreData();
		containerMisc = addScoreTableGroup (scoresM, "miscellaneous".ToUpper(), miscTableLabels, miscTableReadings);

		// animate them
		setupMenuAnimations();

	}
	
	/// <summary>
	/// Creates one score group and appends it to the scroll list: a background panel, a title, then
	/// a label and a reading per dictionary entry. Rows step down by verticalSpacing from y -20, so
	/// 3 entries sit at -20, -35 and -50, and the panel is 195 wide and (3+1)*15+15 = 75 tall. An
	/// empty dictionary yields just the panel and title.
	/// </summary>
	GameObject addScoreTableGroup(Dictionary<string, float> scores, string groupTitle, List<SpriteText> labelsArray, List<SpriteText> scoresArray)
	{
		GameObject groupContainer = new GameObject ("group_" + groupTitle);

		UIListItemContainer groupScoreContainer = groupContainer.AddComponent<UIListItemContainer>();

		

		UIButton Panel = (UIButton)Instantiate(groupPanelPrefab);
		Panel.SetSize(spread*2f + panelPadding, (scores.Count + 1)*verticalSpacing + panelPadding);
		Panel.transform.position = new Vector3(0f, panelPadding, -4f);

		groupScoreContainer.MakeChild(Panel.gameObject);

		// Scores Title
		UIButton scoresTitle = (UIButton)Instantiate(groupPanelTitlePrefab);
		scoresTitle.spriteText.SetColor(new Color (1f, 224f/255, 122f/255));

		scoresTitle.name ="title_"+groupTitle;
		scoresTitle.spriteText.Text = groupTitle;
		// The title prefab must have a child named controlDrop_text carrying a SpriteText, or this
		// line throws.
		scoresTitle.transform.FindChild("controlDrop_text").GetComponent<SpriteText>().Text = groupTitle;

		scoresTitle.transform.position = new Vector3(0f, 0f, -5f);

		groupScoreContainer.MakeChild(scoresTitle.gameObject);

		int iter = 1;
		foreach (KeyValuePair<string,float> kvp in scores)
		{
			// add in the label
			SpriteText label = (SpriteText) Instantiate (scoreLabelPrefab);	
			label.name="LABEL_" + iter;
			label.Text = kvp.Key.ToString ();
			label.transform.position = new Vector3 (-spread, (-verticalSpacing*iter - 5f), -5f);

			// add in the score
			SpriteText score = (SpriteText) Instantiate (scoreReadingPrefab);	
			score.name="SCORE_" + iter;
			// Readings use default float formatting for the current culture, with no rounding
			// applied here.
			score.Text = kvp.Value.ToString ();
			score.transform.position = new Vector3 (spread, (-verticalSpacing*iter - 5f), -5f);


			groupScoreContainer.MakeChild(label.gameObject);
			groupScoreContainer.MakeChild(score.gameObject);


			iter++;

			// add to our list for keeping track:
			labelsArray.Add(label);
			scoresArray.Add(score);
		}
		
		// add it to the scroller list
		scroller.AddItem (groupContainer);
		
		// return the group
		return groupContainer;
	}

	/// <summary>
	/// Refreshes the existing text objects with freshly collected scores instead of rebuilding the
	/// groups, so the row count set by setup is kept.
	/// </summary>
	void updateTable()
	{
		// reclaculate the scores
		
		// Run table
		Dictionary<string, float> scoresR = gameController.collectDistanceScoreData();		
		UpdateGroupScores (scoresR, scoreTableLabels, scoreTableReadings);
		
		// WildLife table
		Dictionary<string, float> scoresW = gameController.collectWildLifeScoreData();
		UpdateGroupScores (scoresW, wildLifeTableLabels, wildLifeTableReadings);
		
		// Hazards table
		Dictionary<string, float> scoreH = gameController.collectHazardScoreData();
		UpdateGroupScores (scoreH, hazardsTableLabels, hazardsTableReadings);
		
		// Misc table
		Dictionary<string, float> scoreM = gameController.collectMiscScoreData();
		UpdateGroupScores (scoreM, miscTableLabels, miscTableReadings);

		// setup the animations after a delay
		StartCoroutine("animationDelay");
	}

	/// <summary>
	/// Defers setupMenuAnimations to the end of the frame in which updateTable ran.
	/// </summary>
	IEnumerator animationDelay()
	{
		yield return new WaitForEndOfFrame();

		setupMenuAnimations();
	}

	/// <summary>
	/// Writes entries onto existing texts by position: the n-th entry goes to the n-th label and
	/// reading. Entries beyond the texts created in setup are skipped, and texts beyond the entries
	/// keep their old values. This relies on the dictionary enumerating keys in the same order as
	/// when the group was built.
	/// </summary>
	void UpdateGroupScores(Dictionary<string, float> scores, List<SpriteText> labelsArray, List<SpriteText> scoresArray )
	{
		int iter = 0;
		foreach (KeyValuePair<string,float> kvp in scores)
		{
			if (iter < scoresArray.Count  &&  iter < labelsArray.Count  &&  scoresArray[iter] != null)
			{
				scoresArray[iter].Text = kvp.Value.ToString();
				labelsArray[iter].Text = kvp.Key.ToString();
			}
			iter++;
		}
	}

	public void closeMenu()
	{
		resetMenuANimations();
	}


	/// <summary>
	/// Opens leaderboards only for an authenticated player. It first sets
	/// stopAppPausedReAuthentication, so a later pause skips the button disabling in
	/// applicationActiveStateChange; nothing here clears the flag.
	/// </summary>
	public void LuanchLeaderBoards()
	{
		if (GameCenterController.isGCPlayerAuthenticated ())
		{
			GameCenterController.stopAppPausedReAuthentication = true;

			GameCenterController.LaunchLeaderboardsAllTime();
		}
	}
	
	/// <summary>
	/// Same flow as LuanchLeaderBoards, for the achievements view.
	/// </summary>
	public void LaunchAchievements()
	{
		if (GameCenterController.isGCPlayerAuthenticated ())
		{
			GameCenterController.stopAppPausedReAuthentication = true;

			GameCenterController.LaunchAchievements();
		}
	}


	/// <summary>
	/// The three event handlers apply the enable and dim rule directly, without querying state:
	/// success enables both buttons, while failure and sign-out disable them.
	/// </summary>
	void playerAuthenticatedStartMenu( string param )
	{
		achievementsButton.controlIsEnabled = true;	//usingGk
		achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 1.0f);
		
		leaderboardsButton.controlIsEnabled = true;	//usingGk
		leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 1.0f);
	}

	
	void playerFailedToAuthenticateStartMenu( string error )
	{
		achievementsButton.controlIsEnabled = false;	
		achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 0.4f);
		
		leaderboardsButton.controlIsEnabled = false;	
		leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 0.4f);
	}
	
	
	void playerLoggedOutStartMenu()
	{
		achievementsButton.controlIsEnabled = false;	
		achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 0.4f);
		
		leaderboardsButton.controlIsEnabled = false;	
		leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 0.4f);
	}

	/// <summary>
	/// Unity passes true when the app pauses, so the value is inverted into an active flag.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		applicationActiveStateChange( !pause );
	}
	
	void OnApplicationFocus(bool focus)
	{

	}



	/// <summary>
	/// Acts only when the app becomes inactive and stopAppPausedReAuthentication is false. In that
	/// case, if the player is no longer authenticated, both platform buttons are disabled and
	/// dimmed to 0.4 alpha. Resuming does nothing here.
	/// </summary>
	void applicationActiveStateChange(bool active)
	{
		if (!active)
		{
			// code here to run when app is paused

			if (GameCenterController.stopAppPausedReAuthentication == false)
			{
				if (GameCenterController.isGCPlayerAuthenticated() == false)
				{

					achievementsButton.controlIsEnabled = false;	
					leaderboardsButton.controlIsEnabled = false;	

					achievementsButton.Color = new Color(achievementsButton.color.r, achievementsButton.color.g, achievementsButton.color.b, 0.4f);	
					leaderboardsButton.Color = new Color(leaderboardsButton.color.r, leaderboardsButton.color.g, leaderboardsButton.color.b, 0.4f);
				}
			}

			

		}
	}
}
