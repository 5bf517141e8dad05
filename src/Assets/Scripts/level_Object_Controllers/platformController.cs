/*
 * Builds, fills and recycles one runner platform: a row of pooled sections laid along world z,
 * plus hazards, items, signs and props taken from objectRecycleManager. createPlatform lays out a
 * random-length platform, scatters greeble, coins, items and signs, then starts a short coroutine
 * that may add a bull, boulder, vulture and coyote. createPreConfiguredPlatform places only what a
 * preConfiguredPlatform lists, and the tutorial and bandit builders both route through it. In
 * FixedUpdate the platform at display index 0 waits for its end to leave the camera view, then
 * resets itself, returning its objects to the pools, and rebuilds at a new position; every
 * platform also updates its minimap markers there. SetRoundCtrl and SetGameCtrl must be called and
 * a create method must run before FixedUpdate, which uses roundCtrl and the minimap controller
 * cached during creation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class platformController : MonoBehaviour
{
	/// <summary>
	/// Prefabs that addMiniMapElement clones once per platform: a bar for the platform's length and
	/// two markers for its ends.
	/// </summary>
	public UIButton UI_miniMapPlatformPrefab;
	public UIButton UI_miniMapPlatformLeftPrefab;
	public UIButton UI_miniMapPlatformRightPrefab;

	private gameController gameCtrl;
	private roundController roundCtrl;
	private miniMapController miniMapCtrl;

	/// <summary>
	/// Static, so one slot is shared by every platform; AddVulture only spawns while it is null,
	/// and VultureRemoved or the round-end handler clear it.
	/// </summary>
	public static hazardVultureController activeVulture = null;
	
	/// <summary>
	/// Set by AddBull when a bull spawns; DestroyLethalHazards, ClearPlatform, resetPlatform and
	/// OnEndRoundPlatform read or clear it.
	/// </summary>
	public bullController activeBull;
	
	/// <summary>
	/// Holds only cacti and rocks; AddGreeble and createPreConfiguredPlatform replace it with a
	/// fresh list, and resetPlatform or ClearPlatform set it to null, so it is null between those
	/// points and overlap checks must allow for that.
	/// </summary>
	private List<hazardController> activeGreebleList;
	private List<sectionController> activeSectionList;
	private List<itemController> activeItemsList;
	private List<signController> activeSignsList;
	private List<displayPropController> activeDisplayPropsList;

	/// <summary>
	/// Vector2 in track terms: x is the distance along the run and is written to world z, y is the
	/// height written to world y; world x is the lateral offset (0 on the track, negative for signs
	/// and props).
	/// </summary>
	public Vector2 platformOrigin;
	/// <summary>
	/// Used only in the collider math that stretches the start section's BoxCollider past the
	/// platform end.
	/// </summary>
	private float platformEndEdgeFactor = 0.5f;

	/// <summary>
	/// True while the platform is being built or recycled; FixedUpdate skips the off-screen check
	/// until a create method sets it false, so a rebuild cannot re-trigger itself.
	/// </summary>
	private bool isSettingUp = true;
	/// <summary>
	/// Pulls the minimap bar and left marker back by 2 units from platformOrigin.x.
	/// </summary>
	private float platformStartEdgeFactor = 2f;
	/// <summary>
	/// Sum of the middle and end section widths only; the start section's width is never added.
	/// </summary>
	public float platformWidth;
	/// <summary>
	/// Tutorial slot this platform shows, or -1 when it is not a tutorial platform; FixedUpdate
	/// adds 4 to it when asking whether the tutorial has reached its end.
	/// </summary>
	public int platformArrayIndex = -1;
	
	private UIButton UI_miniMapDisplay;
	private UIButton UI_miniMapLeftEdgeDisplay;
	private UIButton UI_miniMapRightEdgeDisplay;

	public bool runningInTutorialMode;

	/// <summary>
	/// Carries the coyote decision from createPlatform to the delayed coroutine; it also suppresses
	/// the cactus so both are never rolled on the same platform.
	/// </summary>
	private bool canAddCoyote;

	private void Start()
	{
		// Each platform resets itself with endRound true when the round ends.
		EventManager.OnEndRound += OnEndRoundPlatform;
	}

	public void SetRoundCtrl(roundController ctrl)
	{
		roundCtrl = ctrl;
	}

	public void SetGameCtrl(gameController ctrl)
	{
		gameCtrl = ctrl;
	}

	/// <summary>
	/// Lazily creates the three minimap sprites, parents them under the minimap and registers them
	/// with the HUD sprite manager; the null checks mean they are created once and reused across
	/// every rebuild of this platform. It also caches miniMapCtrl, which FixedUpdate needs.
	/// </summary>
	private void addMiniMapElement()
	{
		if (miniMapCtrl == null)
		{
			miniMapCtrl = miniMapController.instance;
		}
		if (UI_miniMapDisplay == null)
		{
			UI_miniMapDisplay = (UIButton)Instantiate(UI_miniMapPlatformPrefab);
			UI_miniMapDisplay.name = "miniMap_" + transform.name;
			UI_miniMapDisplay.transform.parent = miniMapCtrl.transform;
			gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapDisplay);
		}
		if (UI_miniMapLeftEdgeDisplay == null)
		{
			UI_miniMapLeftEdgeDisplay = (UIButton)Instantiate(UI_miniMapPlatformLeftPrefab);
			UI_miniMapLeftEdgeDisplay.name = "miniMapLeft_" + transform.name;
			UI_miniMapLeftEdgeDisplay.transform.parent = miniMapCtrl.transform;
			gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapLeftEdgeDisplay);
		}
		if (UI_miniMapRightEdgeDisplay == null)
		{
			UI_miniMapRightEdgeDisplay = (UIButton)Instantiate(UI_miniMapPlatformRightPrefab);
			UI_miniMapRightEdgeDisplay.name = "miniMapRight_" + transform.name;
			UI_miniMapRightEdgeDisplay.transform.parent = miniMapCtrl.transform;
			gameHUDController.instance.GameHudSpriteManager.AddSprite(UI_miniMapRightEdgeDisplay);
		}
	}

	/// <summary>
	/// Same as createPlatform(newPos, 1), so the random middle count can be as low as 1.
	/// </summary>
	public void createPlatform(Vector2 newPos)
	{
		createPlatform (newPos, 1);
	}

	public void createPlatform(Vector2 newPos, int minWidth)
	{
		addMiniMapElement();

		platformOrigin = newPos;
		platformWidth = 0f;

		// Integer Random.Range excludes its upper bound, so this yields minWidth through 10 middle
		// sections.
		int maxPlatformWidth = Random.Range (minWidth, 11);

		if (roundController.forceConsistantPlatformWidths) {
			// With forced widths every platform gets 11 middle sections, one more than the random
			// roll can reach.
			maxPlatformWidth = 11;
		}

		// Adds the start and end sections to the count; e.g. a roll of 4 gives 6 sections: index 1
		// is the start, 2 to 5 are middles, 6 is the end.
		maxPlatformWidth += 2;

		activeSectionList = new List<sectionController>(maxPlatformWidth);
		activeItemsList = new List<itemController>(20);
		activeSignsList = new List<signController>(20);
		activeDisplayPropsList = new List<displayPropController>(10);

		//create sections
		for (int i = 1; i <= maxPlatformWidth; i++) { 
			// The start section sits at platformOrigin.x but adds nothing to platformWidth, so the
			// first middle section is placed at the same z.
			if (i == 1) {//make first section
				sectionController firstSource = objectRecycleManager.GetStartPlatformSection();
				activeSectionList.Add(firstSource);
				firstSource.transform.position = new Vector3(0f, platformOrigin.y, platformOrigin.x); //use actual platform origin position here
			} else if (i == maxPlatformWidth) {//make last section
				sectionController lastSource = objectRecycleManager.GetEndPlatformSection();
				activeSectionList.Add(lastSource);
				lastSource.transform.position = new Vector3(0f,platformOrigin.y,platformOrigin.x + platformWidth);
				platformWidth += lastSource.width;
			} else {//make middle sections
				sectionController middleSource = objectRecycleManager.GetRandomMiddleSection () ;
				activeSectionList.Add(middleSource);
				middleSource.transform.position = new Vector3(0f,platformOrigin.y,platformOrigin.x + platformWidth);
				platformWidth += middleSource.width;
			}
		}

		// Decided before greeble is added, because a coming coyote turns the cactus off in
		// AddGreeble.
		canAddCoyote = testAddCoyote ();

		// Platforms at or before the run origin get no cactus or rocks, and activeGreebleList is
		// not rebuilt for them.
		if (platformOrigin.x > 0f) {
			AddGreeble (!canAddCoyote, true);
		}

		// Order matters: greeble exists before coins and items so checkItemOverlap can avoid it,
		// coins precede random items so items avoid coins, and signs come last.
		AddGoldItems ();
		AddPlatformItems ();
		AddSignGreeble ();

		// Bull, boulder, vulture and coyote are added after a short wait rather than during
		// construction.
		StartCoroutine (addBullByDelay());

		// Stretches the start section's BoxCollider to cover the whole platform; e.g.
		// platformWidth 10 and start width 2 give center 5 - 1 + 0.25 - 0.075 + 0.0625 = 4.2375
		// and size 10 + 2 + 0.5 + 0.15 - 0.125 = 12.525, spanning local z from -2.025 to 10.5.
		float extendedEdgeCenter = platformWidth / 2 - activeSectionList[0].width / 2 + platformEndEdgeFactor / 2 - 0.075f + 0.0625f;

		float extendedEdgeSize = platformWidth + activeSectionList[0].width + platformEndEdgeFactor + 0.15f - 0.125f;
		
		Vector3 edgeBoxSize = new Vector3(activeSectionList[0].transform.GetComponent<BoxCollider>().size.x, activeSectionList[0].transform.GetComponent<BoxCollider>().size.y, extendedEdgeSize);
		Vector3 edgeBoxCenter = new Vector3(activeSectionList[0].transform.GetComponent<BoxCollider>().center.x, activeSectionList[0].transform.GetComponent<BoxCollider>().center.y, extendedEdgeCenter);
		
		activeSectionList[0].transform.GetComponent<BoxCollider>().size = edgeBoxSize;
		activeSectionList[0].transform.GetComponent<BoxCollider>().center = edgeBoxCenter;

		// Enables FixedUpdate's off-screen check for this layout.
		isSettingUp = false;
	}

	/// <summary>
	/// Stores the tutorial index first, because FixedUpdate uses platformArrayIndex to decide when
	/// the tutorial sequence ends.
	/// </summary>
	public void createTutorialPlatform(int index)
	{
		platformArrayIndex = index;

		preConfiguredPlatform platformData = tutorialPlatformManager.instance.collectPlatformData(platformArrayIndex);

		createPreConfiguredPlatform(platformData);
	}

	/// <summary>
	/// Builds a fixed set-piece with three chosen middle sections, a dying bandit, a sign and two
	/// display props, then advances the round's bandit stage.
	/// </summary>
	private void createBanditPlatform()
	{
		// Stores the runner's distance at the moment the bandit platform is built, before asking
		// for its new position.
		roundCtrl.banditPreviousCatchDistance = runnerController.distanceTravelled;

		Vector2 pos = roundCtrl.recyclePlatform(false);

		// sectionList values are ids passed to GetSpecificMiddleSection; the start and end
		// sections are added around them automatically.
		preConfiguredPlatform platform = new preConfiguredPlatform{
			position = pos,
			sectionList = new List<int> { 5, 9, 6 }
		};
		// Positions in these entries are offsets from platformOrigin.x, so the bandit stands 7
		// units into the platform.
		platform.hazardsList.Add( new platformHazardsList(hazardController.hazardTypes.dyingBandit, 7f ) );

		platform.signsList.Add( new platformSignList("TRAITOR", "SCUM!", string.Empty, string.Empty, 0f) );

		platform.propsList.Add( new platformDisplayProbList(displayPropTypes.fencePostWidthEagle, 11f) );

		// Alternates the second prop by stage parity: stage 0, 2, 4 get the hang man stand, odd
		// stages the windmill.
		if (roundCtrl.banditStage % 2 == 0) {
			platform.propsList.Add( new platformDisplayProbList(displayPropTypes.hangManStand, 4f) );
		} else {
			platform.propsList.Add( new platformDisplayProbList(displayPropTypes.windMill, 4f) );
		}

		createPreConfiguredPlatform(platform);

		// Incremented after building, so the parity test above uses the stage value from before
		// this platform.
		roundCtrl.banditStage++;
	}

	/// <summary>
	/// Places exactly what data lists with no random greeble, coins, item or sign rolls and no
	/// delayed bull, boulder, vulture or coyote coroutine; data.position becomes platformOrigin.
	/// </summary>
	public void createPreConfiguredPlatform(preConfiguredPlatform data)
	{
		addMiniMapElement();

		platformOrigin = data.position;
		platformWidth = 0f;

		activeSectionList = new List<sectionController>(data.sectionList.Count);
		activeItemsList = new List<itemController>(20);
		activeSignsList = new List<signController>(20);
		activeDisplayPropsList = new List<displayPropController>(10);
		
		//start
		sectionController firstSource = objectRecycleManager.GetStartPlatformSection();
		// As in createPlatform, the start section is positioned at the origin but its width is
		// left out of platformWidth.
		activeSectionList.Add(firstSource);
		firstSource.transform.position = new Vector3(0f, platformOrigin.y, platformOrigin.x); //use actual platform origin position here


		//middle
		for (int i=0; i < data.sectionList.Count; i++) {
			sectionController middleSource = objectRecycleManager.GetSpecificMiddleSection( data.sectionList[i] );
			activeSectionList.Add(middleSource);
			middleSource.transform.position = new Vector3(0f,platformOrigin.y,platformOrigin.x + platformWidth);
			platformWidth += middleSource.width;
		}


		//make last section
		sectionController lastSource = objectRecycleManager.GetEndPlatformSection();
		// The end section closes the platform and its width completes platformWidth.
		activeSectionList.Add(lastSource);
		lastSource.transform.position = new Vector3(0f,platformOrigin.y,platformOrigin.x + platformWidth);
		platformWidth += lastSource.width;


		//start middle

		float extendedEdgeCenter = platformWidth / 2 - activeSectionList[0].width / 2 + platformEndEdgeFactor / 2 - 0.075f + 0.0625f;
		
		// Same collider stretch as createPlatform, done before any hazards are placed.
		float extendedEdgeSize = platformWidth + activeSectionList[0].width + platformEndEdgeFactor + 0.15f - 0.125f;
		
		Vector3 edgeBoxSize = new Vector3(activeSectionList[0].transform.GetComponent<BoxCollider>().size.x, activeSectionList[0].transform.GetComponent<BoxCollider>().size.y, extendedEdgeSize);
		Vector3 edgeBoxCenter = new Vector3(activeSectionList[0].transform.GetComponent<BoxCollider>().center.x, activeSectionList[0].transform.GetComponent<BoxCollider>().center.y, extendedEdgeCenter);
		
		activeSectionList[0].transform.GetComponent<BoxCollider>().size = edgeBoxSize;
		activeSectionList[0].transform.GetComponent<BoxCollider>().center = edgeBoxCenter;
		//end middle

		activeGreebleList = new List<hazardController> (10);

		// Hazard positions are offsets from platformOrigin.x; types without a case here are
		// skipped.
		if (data.hazardsList.Count > 0) {
			for (int i = 0; i < data.hazardsList.Count; i++) {
				hazardController hazard;
				float relHazardPositionX;
				Vector3 setupPosition;
				switch (data.hazardsList[i].type) {
				case hazardController.hazardTypes.cactus:
					relHazardPositionX = platformOrigin.x + data.hazardsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y, relHazardPositionX);
					hazard = objectRecycleManager.GetRandomCactusGreeble ();
					hazard.parentPlatformControl = this;
					hazard.performSetup ();
					hazard.name = "cactus_" + transform.name;
					// Rotated about local x by 270 degrees with a random spin about local z so
					// repeated cacti do not look identical.
					hazard.transform.localEulerAngles = new Vector3 (270, 0f, Random.Range (-180f, 180f));
					hazard.transform.position = setupPosition;
					this.activeGreebleList.Add (hazard);
					EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.cactus, hazard);
					break;
				case hazardController.hazardTypes.rock:
					relHazardPositionX = platformOrigin.x + data.hazardsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y, relHazardPositionX);
					hazard = objectRecycleManager.GetRandomRockGreeble ();
					hazard.parentPlatformControl = this;
					hazard.performSetup ();
					hazard.name = "rock_" + transform.name;
					rotateHazardChildren (hazard.transform);
					hazard.transform.position = setupPosition;
					this.activeGreebleList.Add (hazard);
					EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.rock, hazard);
					break;
				// The dying bandit is reported like the other hazards but is not added to
				// activeGreebleList, so overlap checks, DestroyLethalHazards, ClearPlatform and
				// resetPlatform do not see it.
				case hazardController.hazardTypes.dyingBandit:
					relHazardPositionX = platformOrigin.x + data.hazardsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y, relHazardPositionX);
					dyingBanditController dyingBandit = objectRecycleManager.GetDyingBandit ();
					dyingBandit.parentPlatformControl = this;
					dyingBandit.performSetup ();
					dyingBandit.name = "dyingBandit_" + transform.name;
					dyingBandit.transform.position = setupPosition;
					EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.dyingBandit, dyingBandit);
					break;
				default:
					break;
				}
			}
		}

		// Items float half a unit above the platform surface.
		float greebleOffsetY = 0.5f;

		if (data.itemsList.Count > 0) {
			for (int i = 0; i < data.itemsList.Count; i++) {
				float relItemPositionX;
				Vector3 setupPosition;
				itemController item;
				switch (data.itemsList[i].type) {
				case itemController.itemTypes.brain:
					// Brain, potion and gold items share one pattern: take from the pool,
					// position, link to this platform, run setup and track in activeItemsList.
					relItemPositionX = platformOrigin.x + data.itemsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y + greebleOffsetY, relItemPositionX);
					item = objectRecycleManager.GetBrainItem ();
					item.transform.position = setupPosition;
					item.parentPlatformControl = this;
					item.performSetup ();
					this.activeItemsList.Add (item);
					break;
				case itemController.itemTypes.potion:
					relItemPositionX = platformOrigin.x + data.itemsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y + greebleOffsetY, relItemPositionX);
					item = objectRecycleManager.GetPotionItem ();
					item.transform.position = setupPosition;
					item.parentPlatformControl = this;
					item.performSetup ();
					this.activeItemsList.Add (item);
					break;
				case itemController.itemTypes.gold:
					relItemPositionX = platformOrigin.x + data.itemsList[i].position;
					setupPosition = new Vector3 (0f, platformOrigin.y + greebleOffsetY, relItemPositionX);
					item = objectRecycleManager.GetGoldItem ();
					item.transform.position = setupPosition;
					item.parentPlatformControl = this;
					item.performSetup ();
					this.activeItemsList.Add (item);
					break;
				// The chest is taken from the pool before its position is computed, but is placed
				// and tracked the same way as the other items.
				case itemController.itemTypes.goldChest:
					item = objectRecycleManager.GetGoldChestItem();
					relItemPositionX = platformOrigin.x + data.itemsList[i].position;
					Vector3 setupChestPosition = new Vector3 (0f, platformOrigin.y + greebleOffsetY, relItemPositionX);
					item.transform.position = setupChestPosition;
					item.parentPlatformControl = this;
					item.performSetup();
					this.activeItemsList.Add(item);
					break;
				default:
					break;
				}
			}
		}

		// Props are placed at a negative world x, beside the track, and are not linked back to
		// this platform; resetPlatform frees them through activeDisplayPropsList.
		if (data.propsList.Count > 0) {
			for (int i = 0; i < data.propsList.Count; i++) {
				float relPropPositionX;
				Vector3 propSetupPosition;

				switch (data.propsList[i].type) {

				//fence with eagle drawing
				case displayPropTypes.fencePostWidthEagle:
					displayPropController displayFence = objectRecycleManager.GetDyingBanditFencePost ();
					relPropPositionX = platformOrigin.x + data.propsList[i].position;
					propSetupPosition = new Vector3 (-0.67f, platformOrigin.y, relPropPositionX);
					displayFence.transform.position = propSetupPosition;
					this.activeDisplayPropsList.Add (displayFence);
					break;

				//hang man
				case displayPropTypes.hangManStand:
					displayPropController displayHangMan = objectRecycleManager.GetDyingBanditHangMan ();
					relPropPositionX = platformOrigin.x + data.propsList[i].position;
					propSetupPosition = new Vector3 (-1.0f, platformOrigin.y, relPropPositionX);
					displayHangMan.transform.position = propSetupPosition;
					this.activeDisplayPropsList.Add (displayHangMan);
					break;

				//windmill
				case displayPropTypes.windMill:
					displayPropController displayWindMill = objectRecycleManager.GetDyingBanditWindmill ();
					relPropPositionX = platformOrigin.x + data.propsList[i].position;
					propSetupPosition = new Vector3 (-0.9f, platformOrigin.y, relPropPositionX);
					displayWindMill.transform.position = propSetupPosition;
					this.activeDisplayPropsList.Add (displayWindMill);
					break;
				default:
					break;
				}
			}
		}

		// Each sign gets all four message fields from data and a random tilt of up to 10 degrees
		// either way.
		if (data.signsList.Count > 0f) {
			for (int i = 0; i < data.signsList.Count; i++) {
				float relSignPositionX = platformOrigin.x + data.signsList[i].position;
				Vector3 setupPosition = new Vector3 (-0.5f, platformOrigin.y, relSignPositionX);
				signController sign = objectRecycleManager.GetRandomSign ();
				sign.Setup(data.signsList[i].msgTop, data.signsList[i].msgBottom, data.signsList[i].msgNumber, data.signsList[i].msgSmlBottom);
				sign.transform.eulerAngles = new Vector3 (0, 90f, Random.Range(-10f, 10f));
				sign.transform.position = setupPosition;
				this.activeSignsList.Add (sign);
			}
		}

		//end
		this.isSettingUp = false;
	}

	/// <summary>
	/// Waits 0.05 through gameCtrl's wait routine, so SetGameCtrl must have run; each add method
	/// then rolls its own chance independently.
	/// </summary>
	private IEnumerator addBullByDelay()
	{
		yield return StartCoroutine(gameCtrl.WaitForRTSeconds (0.05f) );

		AddBull ();
		AddBoulders ();
		AddVulture ();

		if (canAddCoyote) {
			AddCoyote();
		}

		// Cleared after use so a later rebuild starts with no pending coyote.
		canAddCoyote = false;
	}

	/// <summary>
	/// A 20% roll, tried only when the platform is at least the round's minimum coyote width and
	/// starts far enough along the run.
	/// </summary>
	private bool testAddCoyote()
	{
		bool addCoyote = false;

		if (platformWidth >= roundController.minPlatformWidthForCoyote && 
		    platformOrigin.x >= roundController.minRunDistanceToShowCoyote && 
		    Random.value < 0.2f) {

			addCoyote = true;
		}

		return addCoyote;
	}

	public void AddCoyote()
	{
		float offsetFromEdge = 3f;

		// Keeps the coyote 3 units inside each end; e.g. origin.x 100 and width 20 give a z
		// between 103 and 117.
		float relCoyotePositionX = platformOrigin.x + offsetFromEdge + Random.Range(0f, platformWidth - offsetFromEdge * 2);

		coyoteController coyote = objectRecycleManager.GetCoyote ();

		Vector3 coyoteSetupPosition = new Vector3 (0f, platformOrigin.y, relCoyotePositionX);

		coyote.transform.position = coyoteSetupPosition;

		runnerController mCharacter = roundCtrl.GetCharacter ();

		coyote.setCharacterRef (mCharacter);
		coyote.parentPlatformControl = this;
		// The coyote is given the platform's origin and width as well as the runner reference
		// before its setup runs.
		coyote.setParentPlatformOriginWidth (platformOrigin, platformWidth);
		coyote.performSetup ();

		EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.coyote, coyote);
	}

	/// <summary>
	/// Only clears the shared static slot, which allows a vulture on a later platform.
	/// </summary>
	public void VultureRemoved()
	{
		activeVulture = null;
	}

	public void AddVulture()
	{
		// Requires an active skill, a wide enough platform far enough along the run, no vulture
		// anywhere, and a 20% roll.
		if ( skillController.currentActiveSkill != skillBaseClass.skillTypes.none && 
		    platformWidth >= roundController.minPlatformWidthForVulture && 
		    platformOrigin.x >= roundController.minRunDistanceToShowVulture && 
		    activeVulture == null && 
		    Random.value < 0.2f 
		)
		{
			runnerController mCharacter = roundCtrl.GetCharacter( );

			// Random spot from the platform start to 2 units before its end.
			float relVulPositionX = platformOrigin.x + Random.Range(0f, platformWidth - 2);

			hazardVultureController vulture = objectRecycleManager.GetVulture();

			Vector3 vulSetupPosition = new Vector3 (0f, platformOrigin.y +  hazardVultureController.offsetYFlyPos, relVulPositionX);

			// Assigned straight away so any other platform's AddVulture sees that a vulture
			// exists.
			activeVulture = vulture;
			vulture.transform.position = vulSetupPosition;

			vulture.parentPlatformControl = this;
			vulture.setParentPlatformOrigin(this.platformOrigin);
			vulture.setCharacterRef(mCharacter);
			vulture.performSetup();

			EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.vulture, vulture);
		}
	}

	public void AddBoulders()
	{
		if ( platformWidth >= roundController.minPlatformWidthForBoulder && 
			platformOrigin.x >= roundController.minRunDistanceToShowBoulder && 
		    Random.value < 0.2f 
		   )
		{
			runnerController mCharacter = roundCtrl.GetCharacter( );
			
			float relBouldPositionX = platformOrigin.x;
			
			hazardBoulderController boulder = objectRecycleManager.GetBoulder();
			// Raised by the sphere collider radius so the boulder's bottom sits on the platform
			// surface at its start.
			float boulderRadius = boulder.gameObject.GetComponent<SphereCollider>().radius;

			Vector3 bouldSetupPosition = new Vector3 (0f, platformOrigin.y + boulderRadius, relBouldPositionX);
			
			boulder.transform.position = bouldSetupPosition;
			
			boulder.parentPlatformControl = this;
			boulder.setCharacterRef(mCharacter);
			// Current time plus a random value, written as a string, gives each boulder an id that
			// is very unlikely to repeat.
			boulder.boulderID = (Time.time + Random.Range(0f, 10000f)).ToString();
			boulder.performSetup();
			
			EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.boulder, boulder);
			
		}
	}

	public void AddBull()
	{
		// Unlike the other hazards, the distance gate uses the runner's travelled distance, not
		// the platform's origin, and the chance is 50%.
		if ( platformWidth >= roundController.minPlatformWidthForBull && 
				runnerController.distanceTravelled >= roundController.minRunDistanceToShowBull && //check if we travelled the required distance
				Random.value < 0.5f 
		   )
		{
			// Placed 2 units before the platform end.
			float relBullPositionX = platformOrigin.x + platformWidth - 2;

			Vector3 bullSetupPosition = new Vector3 (0f, platformOrigin.y, relBullPositionX);

			bullController bull = objectRecycleManager.GetBull( );

			activeBull = bull;

			bull.setParentPlatformOrigin(this.platformOrigin);
			bull.setCharacterRef(roundCtrl.GetCharacter( ));
			bull.transform.position = bullSetupPosition;
			bull.parentPlatformControl = this;
			
			EventManager.instance.DispatchOnReportHazardCreated (hazardController.hazardTypes.bull, bull);
		}
	}

	/// <summary>
	/// First tries to place at most one gold chest on a multiple of 100 run units, then lays evenly
	/// spaced coins unless the round disables platform coins.
	/// </summary>
	public void AddGoldItems()
	{
		float offsetFromPlatform = 0.5f;

		float mItemActiveCheckRadius = 100f;
		// Shifts the search start back by 80% of the start section's width.
		float extraRunBuffer = activeSectionList[0].width * 0.8f;

		float distOfPlatform = platformWidth - (0.4f);

		// First multiple of 100 at or after origin.x minus the buffer; e.g. origin.x 230 with a
		// 2-wide start section gives 228.4 / 100 = 2.284, ceil 3, so 300.
		float distFromBestRun = Mathf.Ceil( ((platformOrigin.x - extraRunBuffer) + 0) / mItemActiveCheckRadius ) * mItemActiveCheckRadius;
		int loopCount = 0;

		bool chestAdded = false;

		// This is only positive when origin.x is positive, which is also when AddGreeble has built
		// the greeble list that checkGreebleOverlap reads.
		if (distFromBestRun > 0f) {
			// Steps 1 unit at a time for up to 10 tries while still inside the platform; e.g. from
			// 300 it may try 300 to 309.
			while (distFromBestRun < platformOrigin.x + distOfPlatform && loopCount < 10) {
				if(checkItemOverlap(distFromBestRun) && checkGreebleOverlap(distFromBestRun)){

					//bonus chest
					itemController itemToAdd = objectRecycleManager.GetGoldChestItem();

					float relItemPositionX = distFromBestRun;
					Vector3 itemSetupPosition = new Vector3 (0f, platformOrigin.y + offsetFromPlatform, relItemPositionX);
					itemToAdd.transform.position = itemSetupPosition;

					itemToAdd.parentPlatformControl = this;
					itemToAdd.performSetup();
					activeItemsList.Add(itemToAdd);

					chestAdded = true;

					// Stops at the first clear spot, so a platform gets at most one chest here.
					break;
				}
				distFromBestRun += 1;
				loopCount++;
			}
		}

		if (!roundController.disablePlatformCoins) {
			float platformCoinMinSpacing = perkController.getPerkCoinSpacing();

			// e.g. width 20 and spacing 3 give floor(18 / 3) = 6 coins; the spacing comes from the
			// perk controller.
			int platformItemMaxCount = (int)Mathf.Floor ((platformWidth - 2f) / platformCoinMinSpacing);

			// A short platform with no chest still gets one coin attempt.
			if (platformItemMaxCount == 0 && chestAdded == false) {
				platformItemMaxCount = 1;
			}

			for (int i=0; i < platformItemMaxCount; i++) {
				// Each coin is jittered by -1.5 to +2.5 units; a coin whose spot lies within 1
				// unit of greeble or an existing item is skipped, not moved.
				float posZ = platformOrigin.x + i * platformCoinMinSpacing + Random.Range (-1.5f, 2.5f);
				Vector3 itemSetupPosition = new Vector3 (0f, platformOrigin.y + offsetFromPlatform, posZ);
				//check if coin are too close to other items
				if (checkItemOverlap (posZ)) {

					itemController itemToAdd = objectRecycleManager.GetGoldItem ();
					itemToAdd.transform.position = itemSetupPosition;

					itemToAdd.parentPlatformControl = this;
					itemToAdd.performSetup ();
					activeItemsList.Add (itemToAdd);

				}
			}
		}
		
	}

	/// <summary>
	/// Places best-run and last-run markers, distance signs every 25 units, and a warning sign on
	/// platforms near the run origin.
	/// </summary>
	public void AddSignGreeble()
	{
		float bestRunDistance = gameController.GetbestRun ();
		float extraRunBuffer = activeSectionList[0].width * 0.8f;
		
		float distOfPlatform = platformWidth - (0.4f);//0.4 is the slight offset its made from the left edge and the end / 2 ... 
		
		// The best-run distance must fall in a window that starts one buffer before origin.x and
		// stops one buffer short of the platform's usable end.
		if (bestRunDistance > 0 &&
		    bestRunDistance > platformOrigin.x - extraRunBuffer && 
		    bestRunDistance < platformOrigin.x + distOfPlatform - extraRunBuffer) {

			Vector3 setupPosition = new Vector3 (-0.5f, platformOrigin.y, bestRunDistance);
			
			//check if sign can be placed on this section
			if(canCreateStaticHazardOnSection(setupPosition)){
				//sign
				signController sign = objectRecycleManager.GetRandomSign();
				// Existing signs are not checked for the best-run sign, only sections that forbid
				// static hazards.
				sign.Setup("BEST", "RUN", string.Empty, string.Empty);
				
				sign.transform.eulerAngles = new Vector3 (0, 90f, Random.Range(-10f, 10f));
				sign.transform.position = setupPosition;
				
				activeSignsList.Add(sign);
			}
		}

		float lastRunDistance = gameController.GetLastRun ();

		if (lastRunDistance > 0 &&
		    lastRunDistance > platformOrigin.x - extraRunBuffer && 
		    lastRunDistance < platformOrigin.x + distOfPlatform - extraRunBuffer) {
				
			// The last-run sign also checks sign overlap, so it is dropped if it would stand
			// within 1.25 units of the best-run sign.
			Vector3 setupPosition = new Vector3 (-0.5f, platformOrigin.y, lastRunDistance);
			
			//check if sign is too close to other signs
			if(canCreateStaticHazardOnSection(setupPosition) && checkSignOverlap(lastRunDistance)){
				//sign
				signController sign = objectRecycleManager.GetRandomSign();
				sign.Setup("LAST", "RUN", string.Empty, string.Empty);
				
				sign.transform.eulerAngles = new Vector3 (0, 90f, Random.Range(-10f, 10f));
				sign.transform.position = new Vector3 (-0.5f, platformOrigin.y, lastRunDistance);
				
				activeSignsList.Add(sign);
			}
		}
			
		//SIGN GREEBLES

		float miniSignSpace = 25f;
				
		// First multiple of 25 at or after origin.x minus the buffer; e.g. origin.x 60 with a 1.6
		// buffer gives 58.4 / 25 = 2.336, ceil 3, so 75.
		float distFromBestRun = Mathf.Ceil( ((platformOrigin.x - extraRunBuffer) + 0) / miniSignSpace ) * miniSignSpace;
		int loopCount = 0;
		
		if (distFromBestRun > 0) {

			// At most 4 marks are tried, each 25 units further, while still on the platform.
			while (distFromBestRun < platformOrigin.x + distOfPlatform && loopCount < 4) {
				if(checkSignOverlap(distFromBestRun)){

					Vector3 setupPosition = new Vector3 (-0.5f, platformOrigin.y, distFromBestRun);
					
					//check if sign can be placed on this section
					if(canCreateStaticHazardOnSection(setupPosition)){
						
						//sign
						signController sign = objectRecycleManager.GetRandomSign();
						
						// The mark is shown as a number with a YARDS caption; a float like 75
						// prints as "75".
						sign.Setup(string.Empty, string.Empty, distFromBestRun.ToString(), "YARDS");
						
						sign.transform.eulerAngles = new Vector3 (0, 90f, Random.Range(-10f, 10f));
						sign.transform.position = new Vector3 (-0.5f, platformOrigin.y, distFromBestRun);
						
						activeSignsList.Add(sign);
						
					}
				}
				distFromBestRun += miniSignSpace;
				loopCount++;
			}
		}

		float mDisableXAmount = 1f;

		// Platforms starting before 1 unit get a warning sign 10 units in, placed without overlap
		// or section checks.
		if (platformOrigin.x < (mDisableXAmount)) {

			Vector3 setupPosition = new Vector3 (-0.5f, platformOrigin.y, platformOrigin.x + 10);
			
			signController sign = objectRecycleManager.GetRandomSign();
			
			sign.Setup("TROUBLE", "AHEAD", string.Empty, string.Empty);
			
			sign.transform.eulerAngles = new Vector3 (0, 90f, Random.Range(-10f, 10f));
			sign.transform.position = setupPosition;
			
			activeSignsList.Add(sign);
		}
	}

	/// <summary>
	/// Returns false when posX is within 1 unit of any greeble or tracked item; null entries are
	/// skipped and a null greeble list is allowed.
	/// </summary>
	private bool checkItemOverlap(float posX)
	{
		//if item is too close to a greeble or another item return false;
		float mItemActiveCheckRadius = 1f;

		if (activeGreebleList != null) {
			for (int i = 0; i < activeGreebleList.Count; i++) {
				if (activeGreebleList[i] != null) {
					float distFromOverlap = Mathf.Abs (this.activeGreebleList [i].transform.position.z - posX);
					if (distFromOverlap < mItemActiveCheckRadius) {
						return false;
					}
				}
			}
		}

		for (int i = 0; i < activeItemsList.Count; i++) {
			if (activeItemsList [i] != null) {
				float distFromOverlap = Mathf.Abs (this.activeItemsList [i].transform.position.z - posX);
				if (distFromOverlap < mItemActiveCheckRadius) {
					return false;
				}
			}
		}

		return true;
	}

	/// <summary>
	/// Returns false within 1.25 units of any tracked sign; entries are read without null checks.
	/// </summary>
	private bool checkSignOverlap(float posX)
	{
		float checkRadius = 1.25f;
		
		for (int i = 0; i < activeSignsList.Count; i++) {
			float distFromOverlap = Mathf.Abs(this.activeSignsList[i].transform.position.z - posX);
			if(distFromOverlap < checkRadius){
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Returns false within 1.25 units of any greeble; unlike checkItemOverlap it requires
	/// activeGreebleList to exist.
	/// </summary>
	private bool checkGreebleOverlap(float posX)
	{
		float checkRadius = 1.25f;
		
		for (int i = 0; i < activeGreebleList.Count; i++) {
			float distFromOverlap = Mathf.Abs(this.activeGreebleList[i].transform.position.z - posX);
			if(distFromOverlap < checkRadius){
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Adds both the cactus and rock rolls.
	/// </summary>
	private void AddGreeble()
	{
		AddGreeble (true, true);
	}

	/// <summary>
	/// Returns false when pos.z lies inside any section flagged disableStaticHazards, counting both
	/// ends of its range, from its z to z plus its width.
	/// </summary>
	private bool canCreateStaticHazardOnSection(Vector3 pos)
	{
		bool canCreateMini = true;
		
		for (int i = 0; i < activeSectionList.Count; i++) {
			if (activeSectionList [i].disableStaticHazards) {
				if (pos.z >= activeSectionList [i].transform.position.z) {
					if (pos.z <= activeSectionList [i].transform.position.z + activeSectionList [i].width) {
						canCreateMini = false;
						break;
					}
				}
			}
		}

		return canCreateMini;
	}

	/// <summary>
	/// Rebuilds activeGreebleList, then rolls for one cactus and a row of rock clusters; any
	/// position that lands on a section that forbids static hazards is skipped.
	/// </summary>
	private void AddGreeble(bool addCactus, bool addRocks)
	{
		activeGreebleList = new List<hazardController> (10);

		//CACTUS
		if (addCactus && platformWidth > 12f && Random.value < platformWidth / 24f ) {

			// A cactus needs width over 12 and a roll under width / 24, so width 18 gives 75% and
			// width 24 or more always rolls one.
			float cactusSpacingFromEdge = 3f;
		
			float minCactusPositionX = platformOrigin.x + cactusSpacingFromEdge;
		
			// e.g. width 18 picks a z from origin.x + 3 to origin.x + 13.5 (3 + 18 - 7.5).
			float relCacPositionX = Random.Range(minCactusPositionX, minCactusPositionX + platformWidth - cactusSpacingFromEdge * 2.5f );

			Vector3 cacSetupPosition = new Vector3 (0f, platformOrigin.y, relCacPositionX);

			if(canCreateStaticHazardOnSection(cacSetupPosition)){
				hazardController cactus = objectRecycleManager.GetRandomCactusGreeble();

				cactus.parentPlatformControl = this;
				cactus.performSetup();

				cactus.name = "cactus_" + transform.name;
				cactus.transform.localEulerAngles = new Vector3 (270, 0f, Random.Range(-180f, 180f));

				cactus.transform.position = cacSetupPosition;
				this.activeGreebleList.Add(cactus);

				EventManager.instance.DispatchOnReportHazardCreated(hazardController.hazardTypes.cactus, cactus);
			}
		}

		//ROCKS
		float distBetweenRockCollections = 8f;
		
		
		// One rock roll per full 8 units of width; e.g. width 18 gives 2 rolls at 33% each.
		float numRockCollections = Mathf.Floor (platformWidth / distBetweenRockCollections);
		
		float rockChance = 0.33f;
		

		if (addRocks && numRockCollections > 0) {
		
			for (int i = 0; i < numRockCollections; i++) {

				if (Random.value < rockChance) {
					
					// Each rock goes anywhere from the platform start to 2 units before its end;
					// rocks are not tested against each other.
					float relRocPositionX = platformOrigin.x + Random.Range(0f, platformWidth - 2);
					
					Vector3 rocSetupPosition = new Vector3 (0f, platformOrigin.y, relRocPositionX);
					
					//check if rock can be placed on this section
					if(canCreateStaticHazardOnSection(rocSetupPosition)){
						hazardController rock = objectRecycleManager.GetRandomRockGreeble();
					
						rock.parentPlatformControl = this;
						rock.performSetup();
						
						rock.name = "rock_" + transform.name;
						rotateHazardChildren(rock.transform);
						
						rock.transform.position = rocSetupPosition;
						this.activeGreebleList.Add(rock);
						
						EventManager.instance.DispatchOnReportHazardCreated(hazardController.hazardTypes.rock, rock);
					}
				}
			}
		}
	}

	/// <summary>
	/// Spins every direct child by the same random angle about its local z axis; the parent itself
	/// is not rotated.
	/// </summary>
	private void rotateHazardChildren(Transform parent)
	{
		float rotationAmount = Random.Range(-180f, 180f);
		foreach(Transform child in parent){
			child.localRotation = Quaternion.AngleAxis (rotationAmount, Vector3.forward);
		}
	}

	/// <summary>
	/// One 50% roll per full 8 units of width; each success picks a random item type from the pool
	/// at a random spot.
	/// </summary>
	private void AddPlatformItems()
	{
		float itemSpacing = 8f;
		
		float numItemsActive = Mathf.Floor (platformWidth / itemSpacing);
		
		float itemChance = 0.5f;
		
		if (numItemsActive > 0) {
			
			for (int i = 0; i < numItemsActive; i++) {
				
				if (Random.value < itemChance) {
					
					float relitemPositionX = platformOrigin.x + Random.Range(0f, platformWidth - 2);
					
					// This is an absolute run position, so nothing is placed before world z 8,
					// which only affects platforms near the run start.
					if(relitemPositionX < 8f){
						relitemPositionX = 8f;
					}
					
					float offsetFromPlatform = 0.5f;
					
					Vector3 itemSetupPosition = new Vector3 (0f, platformOrigin.y + offsetFromPlatform, relitemPositionX);
					
					//check if item is too close to other items
					if(checkItemOverlap(relitemPositionX)){
										
						itemController itemToAdd = objectRecycleManager.GetRandomItem();
						
						itemToAdd.transform.position = itemSetupPosition;
						
						itemToAdd.parentPlatformControl = this;
						itemToAdd.performSetup();
						
						activeItemsList.Add(itemToAdd);
						
					}
				}
			}
		}
	}

	/// <summary>
	/// Tries up to 20 random spots for an item of the given type and returns it, or null if every
	/// spot was within 1 unit of greeble or another item.
	/// </summary>
	public itemController AddPlatformSpecificItem(itemController.itemTypes type)
	{
		float relitemPositionX = platformOrigin.x + Random.Range(0f, platformWidth - 2);

		if (relitemPositionX < 8f) {
			relitemPositionX = 8f;
		}

		float offsetFromPlatform = 0.5f;

		Vector3 itemSetupPosition = new Vector3 (0f, platformOrigin.y + offsetFromPlatform, relitemPositionX);

		itemController item = null;

		// The loop ends once an item is placed; each pass re-rolls the spot, and only the first
		// spot is clamped to 8.
		for (int i=0; item == null && i < 20; i++) {
			//check if item is too close to other items
			if (checkItemOverlap (relitemPositionX)) {
				itemSetupPosition = new Vector3 (0f, platformOrigin.y + offsetFromPlatform, relitemPositionX);

				switch (type) {
				case itemController.itemTypes.goldChest:
					item = objectRecycleManager.GetGoldChestItem();
					break;
				case itemController.itemTypes.brain:
					item = objectRecycleManager.GetBrainItem();
					break;
				case itemController.itemTypes.potion:
					item = objectRecycleManager.GetPotionItem();
					break;
				default:
					break;
				}
					
				item.transform.position = itemSetupPosition;
				
				item.parentPlatformControl = this;
				item.performSetup();
				
				activeItemsList.Add(item);

			}
			//it has failed to add, so reattempt with new position
			relitemPositionX = platformOrigin.x + Random.Range(0f, platformWidth - 2);
		}

		return item;
	}

	/// <summary>
	/// Puts an item of the new type where the old one was, links it to this platform, then destroys
	/// the old one and returns the replacement.
	/// </summary>
	public itemController transmuteItem(itemController item, itemController.itemTypes type){

		itemController itemReplaced = null;
		switch (type) {
			case itemController.itemTypes.goldChest:
			itemReplaced = objectRecycleManager.GetGoldChestItem();
						break;
			case itemController.itemTypes.brain:
			itemReplaced = objectRecycleManager.GetBrainItem();
						break;
			case itemController.itemTypes.potion:
			itemReplaced = objectRecycleManager.GetPotionItem();
						break;
			default:
						break;
				}
					
		itemReplaced.transform.position = item.transform.position;
				
		itemReplaced.parentPlatformControl = this;
		itemReplaced.performSetup();
				
		activeItemsList.Add(itemReplaced);

		// The replacement is in place before the old item is destroyed, so there is no gap at that
		// position.
		item.DestroyItem ();

		return itemReplaced;
	}
	
	/// <summary>
	/// Runs every fixed step for every platform, but only the one at display index 0 checks for
	/// recycling; the minimap update below runs for all.
	/// </summary>
	private void FixedUpdate()
	{
		int displayIndex = roundCtrl.getDisplayIndex(this);

		//We can only check out the 0 index platform
		if (!isSettingUp && displayIndex == 0) {
			// Converts the platform's end point to viewport space; x below 0 means the whole
			// platform has scrolled off the left of the camera.
			Vector3 mPlatformEndPos = Camera.main.WorldToViewportPoint (new Vector3 (0f, platformOrigin.y, platformOrigin.x + platformWidth));
			if (mPlatformEndPos.x < 0) {
				// Set before rebuilding so the check cannot fire again until the new layout
				// finishes.
				isSettingUp = true;
				if(runningInTutorialMode){
					// When the tutorial manager reports the end for index + 4, this platform
					// leaves tutorial mode and becomes a normal random platform; otherwise it
					// loads the next tutorial slot.
					if(tutorialPlatformManager.instance.checkReachedEnd(platformArrayIndex + 4)){
						runningInTutorialMode = false;
						resetPlatform (false);
						Vector2 pos = roundCtrl.recyclePlatform();
						createPlatform(pos);
					}else{
						int index = tutorialPlatformManager.instance.recyclePlatformToNext();
						resetPlatform (false);
						createTutorialPlatform( index );
					}
				}else{
					// Outside the tutorial the round decides whether the next platform is a bandit
					// set-piece or a normal one; either way the old content is freed first.
					if(roundCtrl.checkForBandit()){
						resetPlatform (false);
						createBanditPlatform();
					}else{
						resetPlatform (false);
						Vector2 pos = roundCtrl.recyclePlatform();
						createPlatform(pos);
					}
				}
			}
		}
		// The bar starts 2 units before origin.x and spans width + 2; e.g. origin.x 100 and width
		// 20 draw from 98 to 120, with markers at 98 and 120.
		miniMapCtrl.UpdateMiniMapPlatformDisplay(UI_miniMapDisplay, new Vector3 ( 0f, platformOrigin.y, platformOrigin.x - platformStartEdgeFactor), (platformWidth + platformStartEdgeFactor) );
		miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapLeftEdgeDisplay, new Vector3 ( 0f, platformOrigin.y, platformOrigin.x - platformStartEdgeFactor) );
		miniMapCtrl.UpdateMiniMapPointDisplay(UI_miniMapRightEdgeDisplay, new Vector3 ( 0f, platformOrigin.y, platformOrigin.x - platformStartEdgeFactor + platformWidth + platformStartEdgeFactor) );
	}

	/// <summary>
	/// Only cacti among the greeble and the bull are destroyed; rocks and other hazards remain.
	/// </summary>
	public void DestroyLethalHazards()
	{
		if (activeGreebleList != null && activeGreebleList.Count > 0) {
			for (int i = 0; i < activeGreebleList.Count; i++) {
				if (activeGreebleList [i] != null && activeGreebleList [i].gameObject.activeInHierarchy) {
					if (activeGreebleList [i].hazardType == hazardController.hazardTypes.cactus) {
						activeGreebleList [i].destroyed(false);
					}
				}
			}
		}
		
		if (activeBull != null && activeBull.gameObject.activeInHierarchy) {
			activeBull.destroyed ();
		}
	}
	/*
		THIS CLEARS REMAINING GEAR ON THE PLATFORM, IT DOES NOT RECYCLE PLATFORM
	*/
	public void ClearPlatform()
	{
		// Greebles are freed and items still on the platform are force-collected then freed, but
		// sections stay in place.
		if (activeGreebleList != null && activeGreebleList.Count > 0) {
			for (int i = 0; i < activeGreebleList.Count; i++) {
				if (activeGreebleList [i] != null && activeGreebleList [i].gameObject.activeInHierarchy) {
					objectRecycleManager.FreeUpPlatformGreeble (activeGreebleList [i]);
				}
			}
			
			activeGreebleList = null;
		}
		
		if (activeItemsList != null && activeItemsList.Count > 0) {
			for (int i = 0; i < activeItemsList.Count; i++) {
				if (activeItemsList [i] != null && activeItemsList [i].gameObject.activeInHierarchy && isItemActuallyOnPlatform(activeItemsList [i].gameObject)) {
					//player is near end of round, so collect items near players position
					activeItemsList[i].forceItemCollected();
					objectRecycleManager.FreeUpItem (activeItemsList [i]);
				}
			}
			
			activeItemsList = null;
		}
		
		// The bull is destroyed but activeBull keeps its reference.
		if (activeBull != null) {			
			activeBull.DestroyObject();
		}
	}

	/// <summary>
	/// Only checks that the item is not past the platform end; there is no lower bound.
	/// </summary>
	private bool isItemActuallyOnPlatform(GameObject item){
		float mPlatformEnd = platformOrigin.x + platformWidth;
		if (item.transform.position.z <= mPlatformEnd) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Frees everything this platform spawned back to the pools; endRound also ends tutorial mode
	/// and force-collects every owned item regardless of position.
	/// </summary>
	private void resetPlatform(bool endRound)
	{
		if (endRound) {
			runningInTutorialMode = false;
		}

		platformArrayIndex = -1;

		activeBull = null;

		if (activeDisplayPropsList != null && activeDisplayPropsList.Count > 0) {
			for (int i = 0; i < activeDisplayPropsList.Count; i++) {
				if (activeDisplayPropsList [i] != null && activeDisplayPropsList [i].gameObject.activeInHierarchy) {
					objectRecycleManager.FreeUpDyingBanditDisplayProp (activeDisplayPropsList [i]);
				}
			}
			
			activeDisplayPropsList = null;
		}
		
		if (activeSignsList != null && activeSignsList.Count > 0) {
			for (int i = 0; i < activeSignsList.Count; i++) {
				if (activeSignsList [i] != null && activeSignsList [i].gameObject.activeInHierarchy) {
					objectRecycleManager.FreeUpSign (activeSignsList [i]);
				}
			}
			
			activeSignsList = null;
		}
		
		if (activeItemsList != null && activeItemsList.Count > 0) {
			for (int i = 0; i < activeItemsList.Count; i++) {
				// An item is freed only if it is active and its parent platform has the same
				// origin as this one, which excludes items already handed to another platform.
				if (activeItemsList [i] != null && activeItemsList [i].gameObject.activeInHierarchy && activeItemsList[i].parentPlatformControl != null && activeItemsList[i].parentPlatformControl.platformOrigin == platformOrigin) {
					// Outside round end, items past the platform end are left out of the free
					// pass, yet the list is still cleared.
					if(endRound || isItemActuallyOnPlatform(activeItemsList [i].gameObject)){
						if(endRound){
							//player is near end of round, so collect items near players position
							activeItemsList[i].forceItemCollected();
						}
						objectRecycleManager.FreeUpItem (activeItemsList [i]);
					}
				}
			}
			
			activeItemsList = null;
		}
		
		if (activeGreebleList != null && activeGreebleList.Count > 0) {
			for (int i = 0; i < activeGreebleList.Count; i++) {
				// The same ownership test applies to greeble.
				if (activeGreebleList [i] != null && activeGreebleList [i].gameObject.activeInHierarchy && activeGreebleList[i].parentPlatformControl != null && activeGreebleList[i].parentPlatformControl.platformOrigin == platformOrigin) {
					objectRecycleManager.FreeUpPlatformGreeble (activeGreebleList [i]);
				}
			}
			
			activeGreebleList = null;
		}
		
		// Sections go back to the pool, but activeSectionList keeps its entries until the next
		// create replaces it.
		for (int i = 0; i < activeSectionList.Count; i++) {
			if(activeSectionList [i] != null){
				objectRecycleManager.FreeUpPlatformSection (activeSectionList [i]);
			}
		}

	}

	/*
		GET PLATFORM RELATIVE REFERENCE POSITIONS

	*/

	public Vector3 getPlatformStartEdge()
	{
		// The start section's z minus its width, which matches the collider stretch extending
		// behind the origin.
		return new Vector3(activeSectionList [0].transform.position.x, activeSectionList [0].transform.position.y, activeSectionList [0].transform.position.z - activeSectionList [0].width);
	}

	public Vector3 getPlatformEndEdge()
	{
		// Built from origin and width, so it works even though the start section's width is left
		// out of platformWidth.
		return new Vector3 (0, platformOrigin.y, platformOrigin.x + platformWidth);
	}

	public itemController getClosestItem(Vector3 pos)
	{
		// Gold chests are ignored by default.
		return getClosestItem (pos, itemController.itemTypes.goldChest);
	}

	/// <summary>
	/// Returns the nearest active item strictly ahead of pos.z whose type differs from filterOut;
	/// items 10000 or more ahead are never chosen, and null means none qualified.
	/// </summary>
	public itemController getClosestItem(Vector3 pos, itemController.itemTypes filterOut)
	{
		itemController closestItem = null;
		float mClosestDist = 10000f;
		
		for (int i = 0; i < activeItemsList.Count; i++) {
			//only grab pickup items, and ignore chest..
			if (activeItemsList [i].itemType != filterOut) {
				if (activeItemsList [i].transform.position.z > pos.z) { //we only want items ahead
					
					if (activeItemsList [i].gameObject.activeInHierarchy) {
						float distFromPlayer = activeItemsList [i].transform.position.z - pos.z;
						if (distFromPlayer < mClosestDist) {
							closestItem = activeItemsList [i];
							mClosestDist = distFromPlayer;
						}
					}
				}
			}
		}

		return closestItem;
	}

	/// <summary>
	/// Destroys and forgets the bull, releases the shared vulture slot, then runs the end-of-round
	/// reset.
	/// </summary>
	private void OnEndRoundPlatform()
	{
		if (activeBull != null) {			
			activeBull.DestroyObject();
			activeBull = null;
		}
		
		if(activeVulture != null){
			activeVulture = null;
		}

		resetPlatform (true);
	}

	/*
		CLASSES
	
	*/
	public class platformItemsList
	{
		/// <summary>
		/// Item entry for createPreConfiguredPlatform; position is an offset from platformOrigin.x.
		/// </summary>
		public itemController.itemTypes type;
		public float position;

		public platformItemsList(itemController.itemTypes itemType, float pos)
		{
			type = itemType;
			position = pos;
		}
	}

	public class platformHazardsList
	{
		/// <summary>
		/// Hazard entry; createPreConfiguredPlatform places cactus, rock and dyingBandit and skips
		/// any other type.
		/// </summary>
		public hazardController.hazardTypes type;
		public float position;
		
		public platformHazardsList(hazardController.hazardTypes hazardType, float pos)
		{
			type = hazardType;
			position = pos;
		}
	}

	public class platformSignList
	{
		/// <summary>
		/// Four text fields passed in this order to signController.Setup; position is an offset
		/// along the platform.
		/// </summary>
		public string msgTop;
		public string msgBottom;
		public string msgNumber;
		public string msgSmlBottom;
		public float position;
		
		public platformSignList(string msgTopVal, string msgBottomVal, string msgNumVal, string msgSmlBtmVal, float pos)
		{
			msgTop = msgTopVal;
			msgBottom = msgBottomVal;
			msgNumber = msgNumVal;
			msgSmlBottom = msgSmlBtmVal;
			position = pos;
		}
	}

	/// <summary>
	/// Set-piece props that createPreConfiguredPlatform places beside the track, each at its own
	/// lateral offset.
	/// </summary>
	public enum displayPropTypes {
		windMill,
		fencePostWidthEagle,
		hangManStand
	}

	public class platformDisplayProbList
	{
		/// <summary>
		/// Prop entry; position is an offset from platformOrigin.x.
		/// </summary>
		public displayPropTypes type;
		public float position;
		
		public platformDisplayProbList(displayPropTypes propType, float pos)
		{
			type = propType;
			position = pos;
		}
	}

	public class preConfiguredPlatform
	{
		/// <summary>
		/// Full description of a fixed platform: position becomes platformOrigin, sectionList holds
		/// middle section ids only, and the other lists are placed in the order given.
		/// </summary>
		public Vector2  position = new Vector2();
		public List<int> sectionList = new List<int>(6);
		public List<platformHazardsList> hazardsList = new List<platformHazardsList>();
		public List<platformItemsList> itemsList = new List<platformItemsList>();
		public List<platformDisplayProbList> propsList = new List<platformDisplayProbList>();
		public List<platformSignList> signsList = new List<platformSignList>();
	}
	
}
