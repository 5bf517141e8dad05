/*
 * Runs a card-picking reward screen. Setup picks a random bandit name, raises the cards, then fans
 * them out. Tapping a card draws a weighted random reward, and the reward is revealed on a
 * separate chosen-card object and applied to gold, madness, the item stash or the hat. Control
 * passes from setup through startStageSetup and startStageA, then chooseCard and startStageB, then
 * revielRewardCard and EventTapHitArea, which moves either to a bonus pick or back to the game.
 * Animation-complete callbacks chain the stages, chosenReward and chosenCardIndex carry the pick
 * into the reveal, and the static cardRetryCount limits bonus picks until the end-round event
 * clears it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq; 

public class banditLootMenuController : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. Each positive count allows one bonus pick in
    /// EventTapHitArea, which decrements it; OnEndRoundBanditMenu resets it to zero.
    /// </summary>
    public static int cardRetryCount = 0;
    public itemStashClass itemStashPrefab;
    public mySpriteFrameAnimator pianoGuy;

    /// <summary>
    /// Relative weights, not percentages; chooseReward sums only the entries it makes eligible.
    /// With just smallGold, largeGold and madnessTier eligible the sum is 220, so smallGold wins
    /// about 100 in 220 draws.
    /// </summary>
    public static Dictionary<rewardTypes, float> rewardsTable = new Dictionary<rewardTypes, float>()
	{
        {rewardTypes.smallGold, 100f},
        {rewardTypes.largeGold, 60f},
        {rewardTypes.instantMadness, 60f},
        {rewardTypes.madnessTier, 60f},
		{rewardTypes.consumable_GovenorsPardon, 5f},
        {rewardTypes.consumable_LoveLetter, 15f},
        {rewardTypes.consumable_ProspectorMap, 15f},
        {rewardTypes.consumable_RansomNote, 15f},
        {rewardTypes.consumable_SheetMusic, 15f},
        {rewardTypes.consumable_WontedPoster, 15f},
        {rewardTypes.consumable_UglyEaglesIOU, 15f},
        {rewardTypes.consumable_FiestaChecklist, 15f},
        {rewardTypes.pazzos_hat, 100f}
	};

    /// <summary>
    /// One description is picked from these with Random.Range over Count and appended to
    /// entryPrefixLine. Each enum value needs an entry here and in rewardsTable, because
    /// chooseReward indexes both tables directly.
    /// </summary>
    public static Dictionary<rewardTypes, List<string>> rewardsDescriptionsTable = new Dictionary<rewardTypes, List<string>>
	{
        {rewardTypes.smallGold, new List<string>(3){"for his love of gold ... and kittens", "for his weakness of all things shiny", "for his obsession to horde treasure"}},
        {rewardTypes.largeGold, new List<string>(2){"for his family connection to railway big money", "for his keen eye to spot a good investment"}},
		{rewardTypes.instantMadness, new List<string>(2){"for always saying the wrong thing", "for his lack of people skills"}},
        {rewardTypes.madnessTier, new List<string>(3){"for saying \"better out than in!\"", "for being able to channel his energies"}},


        {rewardTypes.consumable_GovenorsPardon, new List<string>(1){"for his \"special\" relationship with the governor"}},
        {rewardTypes.consumable_LoveLetter, new List<string>(1){"for always misreading the affections of pen pals"}},
        {rewardTypes.consumable_ProspectorMap, new List<string>(1){"for always saying that \"pay-dirt\" was just over the ridge "}},
        {rewardTypes.consumable_RansomNote, new List<string>(1){"for never getting over his father issues"}},
        {rewardTypes.consumable_SheetMusic, new List<string>(1){"for always having a banjo within arms reach"}},
        {rewardTypes.consumable_WontedPoster, new List<string>(1){"for his love of the spotlight"}},
        {rewardTypes.consumable_UglyEaglesIOU, new List<string>(1){"for his unbridled enthusiasm for bird watching"}},
        {rewardTypes.consumable_FiestaChecklist, new List<string>(1){"for always going to hard during a fiesta"}},
        {rewardTypes.pazzos_hat, new List<string>(1){"for coming from a long line of milliners"}},
	};

    /// <summary>
    /// Declaration order differs from the table order, which does not matter because both tables
    /// are keyed by value.
    /// </summary>
    public enum rewardTypes
    {
        smallGold,
        largeGold,
        madnessTier,
        instantMadness,
        consumable_GovenorsPardon,
        consumable_LoveLetter,
        consumable_ProspectorMap,
        consumable_SheetMusic,
        consumable_RansomNote,
        consumable_WontedPoster,
        consumable_UglyEaglesIOU,
        consumable_FiestaChecklist,
        pazzos_hat
    }

    /// <summary>
    /// Set by chooseReward inside chooseCard and read by revielRewardCard when the chosen card
    /// flips.
    /// </summary>
    private rewardData chosenReward;

    public AudioClip Audio_CardAppearClip;
    public AudioClip Audio_CardRevealClip;

    /// <summary>
    /// Awake replaces both name lists, so values set in the inspector are discarded.
    /// </summary>
    public List<string> banditNamesList = new List<string>(10);
    public List<string> banditNickNamesList = new List<string>(10);
    /// <summary>
    /// A card's position in this list is its index for chooseCard, chosenCardIndex and
    /// helper.arrayIndex.
    /// </summary>
    public List<UIButton> cardList = new List<UIButton>(4);

    /// <summary>
    /// One pair of corner icons per card house; assignRandomHouse shows exactly one pair on the
    /// revealed card.
    /// </summary>
    [System.Serializable]
    public class cardHouseIcons
    {
        public UIButton topCorner;
        public UIButton bottomCorner;
    };
    public List<cardHouseIcons> chosenCardHouses = new List<cardHouseIcons>(4);

    public UIButton tapContinueHitArea;
    public SpriteText titleText;
    public SpriteText infoText;
    public SpriteText titleChosenText;
    public SpriteText infoChosenText;

    private bool hasStarted;

    public UIButton chosenCard;
    public UIButton chosenCardGoldIcon;
    public UIButton chosenCardMadnessIcon;
    public UIButton chosenCardMadnessTierIcon;
    public SpriteText chosenCardTextReading;
    public SpriteText chosenCardTextDescription;

    public GameObject textHolder;
    public GameObject textChosenHolder;

    private int chosenCardIndex;

    /// <summary>
    /// Fan geometry: cards sit on an arc of this radius around origin, angleSpread degrees apart.
    /// </summary>
    private float radius = 102.0f;
    private Vector3 origin = new Vector3(0f, -80f, -2f);
    private float angleSpread = 26f;

    /// <summary>
    /// Downward offset used to slide the unpicked cards and the question text off the bottom in
    /// startStageB.
    /// </summary>
    private float possYBottomScreen = -110f;
    private float firstTextHolderOffset = -80f;
    private Vector3 chosenCardPosition = new Vector3(0f, 40f, -2f);

    /// <summary>
    /// "Who was known " on the first pick and "...AND " on bonus picks, so the description reads as
    /// a continuing sentence.
    /// </summary>
    private string entryPrefixLine = string.Empty;

    /// <summary>
    /// The item or hat icon attached to the chosen card; it is destroyed before another is created
    /// so icons never pile up across bonus picks.
    /// </summary>
    private UIButton activeItemIconInst;

    /// <summary>
    /// Supplies 20 first names and 21 nicknames; assignRandomBanditDetails draws from each
    /// independently.
    /// </summary>
    private void Awake()
    {
        banditNamesList = new List<string>(21) { "Johnny", "Bill", "Clint", "Django", "Curly", "Sergei", "Paco", "Ringo", "Joe", "Tuco",
                                                "Wallace", "Antonio", "Jackson", "Milton", "Frank", "Henry", "Manuel", "Marco", "Keoma", "Juan" };
        banditNickNamesList = new List<string>(21) { "The Rat", "\"Short stuff\"", "\"Wobbles\"", "\"Knuckles\"", "Hard Head",
                                                                "\"Crazy Fist\"", "\"No Name\"", "Del Chico", "\"Fast Fingers\"", "\"War Horse\"", 
                                                                "The Mexican", "The Skinny", "\"Saddle Bags\"", "\"Yella Belly\"", "\"Boom Pow\"",
                                                                "\"Eagle Eyes\"", "The Stranger", "The Specialist", "The Blindman", "The Red Coat", "The Gun"};
    }

    // Use this for initialization
    private void Start()
    {
        // The first setup runs here. Unity calls OnEnable before Start, so hasStarted stops
        // OnEnable from running setup before the event subscription exists.
        EventManager.OnEndRound += OnEndRoundBanditMenu;
        hasStarted = true;
        performSetup();
    }

    private void OnEnable()
    {
        // Only later re-enables of the menu run setup from here.
        if (hasStarted)
        {
            performSetup();
        }
    }

    private void OnEndRoundBanditMenu()
    {
        // Clears leftover bonus picks so they do not carry into the next round.
        cardRetryCount = 0;
    }

    private void performSetup()
    {
        // A missing "music" preference counts as full volume; the attached AudioSource plays at
        // 0.3 only while music is above zero.
        float musicVolume = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1f;
        if (musicVolume > 0f)
        {
            audio.Play();
            audio.volume = 0.3f;
        }
        
        // The continue area stays off until revielRewardCard enables it, so a tap cannot skip the
        // pick.
        disableHitArea(true);

        assignRandomBanditDetails();
        startStageSetup();
    }

    private void assignRandomBanditDetails()
    {
        int banditIndex = UnityEngine.Random.Range(0, banditNamesList.Count);
        int nickNameIndex = UnityEngine.Random.Range(0, banditNickNamesList.Count);

        // Both parts are upper-cased before they are combined into the title.
        string sbPrefix = banditNamesList[banditIndex].ToUpper();
        string sbSuffix = banditNickNamesList[nickNameIndex].ToUpper();

        // Quoted nicknames go before the name and plain ones after, giving "\"WOBBLES\" CLINT" but
        // "CLINT THE RAT". The first character is read, so every nickname must be non-empty.
        if (sbSuffix.Substring(0, 1) == "\"")
        {
            titleChosenText.Text = sbSuffix + " " + sbPrefix;
        }
        else
        {
            titleChosenText.Text = sbPrefix + " " + sbSuffix;
        }
        // titleChosenText keeps the bandit name for the reveal.
        titleText.Text = titleChosenText.Text;
    }

    /// <summary>
    /// Hides the chosen card and its text, then raises every card from 80 units below origin up to
    /// origin, over 0.3 s after a 0.1 s delay.
    /// </summary>
    private void startStageSetup()
    {
        titleText.Text = "PICK A CARD - ANY CARD!";
        infoText.Text = "Who is this bandit from the " + gameController.gangName + " gang?";

        hideObject(chosenCard.gameObject, true);
        hideObject(textChosenHolder.gameObject, true);

        textHolder.transform.localPosition = Vector3.up * firstTextHolderOffset;

        for(int count = 0; count < cardList.Count; count++)
        {
            cardList[count].transform.localRotation = Quaternion.identity;
            cardList[count].transform.localPosition = origin - Vector3.up * 80f;
            // All cards share the same timing, so only the first one carries the completion
            // callback; this starts stage A once rather than once per card.
            if(count == 0)
                AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, origin, EZAnimation.linear, 0.3f, 0.1f, null, startStageADelay);
            else
                AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, origin, EZAnimation.linear, 0.3f, 0.1f, null, null);
        }
    }

    /// <summary>
    /// Adapts the EZAnimation completion delegate signature to the parameterless startStageA.
    /// </summary>
    private void startStageADelay(EZAnimation anim)
    {
        startStageA();
    }

    /// <summary>
    /// Fans the stacked cards out along an arc. Cards stay disabled until the text holder settles
    /// and stageAComplete enables them.
    /// </summary>
    private void startStageA()
    {
        entryPrefixLine = "Who was known ";

        gameController.instance.PlayOneShotAtPoint(Audio_CardAppearClip, Camera.main.transform.position, 1f);
        
        hideObject(chosenCard.gameObject, true);
        hideObject(textChosenHolder.gameObject, true);

        textHolder.transform.localPosition = Vector3.up * firstTextHolderOffset;

        for (int count = 0; count < cardList.Count; count++)
        {
            // Cards are un-hidden here because revielRewardCard hides the picked card on an
            // earlier pass.
            cardList[count].Hide(false);
            cardList[count].controlIsEnabled = false;

            // Each card needs a child named "scriptHelper"; the helper stores the picked flag and
            // the fan slot that bonus picks return to.
            banditCardHelperScript helper = cardList[count].transform.FindChild("scriptHelper").GetComponent<banditCardHelperScript>();

            // Centres the spread on zero. With 4 cards and 26 degrees the angles are -39, -13, 13
            // and 39 degrees.
            float angle = ((angleSpread * count - angleSpread * (cardList.Count - 1f) / 2f) * Mathf.Deg2Rad);
            cardList[count].transform.localPosition = origin;
            cardList[count].transform.localRotation = Quaternion.identity;

            // Sin gives x and cos gives y, so angle zero points straight up. At 13 degrees: x is
            // about 102 * 0.225 = 22.9 and y is about 102 * 0.974 - 80 = 19.4. z is -count - 2, so
            // later cards stack in front.
            Vector3 target = new Vector3(Mathf.Sin(angle) * radius, Mathf.Cos(angle) * radius, -count) + origin;
            // A negative angle about the forward axis tilts each card outward along the arc.
            Quaternion ql = Quaternion.AngleAxis(-angle * Mathf.Rad2Deg, Vector3.forward);

            if (helper != null)
            {
                helper.hasBeenPicked = false;
                helper.arrayIndex = count;
                // Stored so stageSetupForRePick can send unpicked cards back to the same slot.
                helper.targetPosition = target;
            }

            // Cancels any tween still running on the card, such as the rise from startStageSetup,
            // before the fan tweens start.
            EZAnimator.instance.Stop(cardList[count].gameObject);

            AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.FromTo, origin, target, EZAnimation.sinusOut, 0.5f, 0.0f, null, null);

			AnimateRotation.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.FromTo, ql.eulerAngles, EZAnimation.sinusOut, 0.5f, 0.0f, null, null);
        }

        pianoGuy.StartANimation();
        // The 0.2 s delay and 0.6 s spring on the question text set when cards become tappable,
        // through stageAComplete.
        AnimatePosition.Do(textHolder.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.spring, 0.6f, 0.2f, null, stageAComplete);
    }

    private void stageAComplete(EZAnimation anim)
    {
        // Enables every card, since none has been picked yet on this pass.
        for (int count = 0; count < cardList.Count; count++)
        {
            cardList[count].controlIsEnabled = true;
        }
    }

    /// <summary>
    /// smallGold, largeGold and madnessTier are always eligible. instantMadness needs madness mode
    /// enabled, not already active, and a level under 0.85. Each consumable needs its stash item
    /// unlocked, checked by enum name. The hat needs an active hat item with no hat instance,
    /// outside the tutorial and after at least one run.
    /// </summary>
    private void chooseReward()
    {
        List<rewardData> currentRewardsList = new List<rewardData>(4);

        currentRewardsList.Add(new rewardData(rewardTypes.smallGold, banditLootMenuController.rewardsTable[rewardTypes.smallGold], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.smallGold]));
        currentRewardsList.Add(new rewardData(rewardTypes.largeGold, banditLootMenuController.rewardsTable[rewardTypes.largeGold], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.largeGold]));

        if (!roundController.inMadnessMode && roundController.instance.madnessLevel < 0.85f && roundController.isMadnessModeEnabled)
        {
            currentRewardsList.Add(new rewardData(rewardTypes.instantMadness, banditLootMenuController.rewardsTable[rewardTypes.instantMadness], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.instantMadness]));
        }

        currentRewardsList.Add(new rewardData(rewardTypes.madnessTier, banditLootMenuController.rewardsTable[rewardTypes.madnessTier], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.madnessTier]));

        string name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemG);
        if (gameController.retreiveItemIsUnlocked(name))
        {
			currentRewardsList.Add(new rewardData(rewardTypes.consumable_GovenorsPardon, banditLootMenuController.rewardsTable[rewardTypes.consumable_GovenorsPardon], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_GovenorsPardon]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemB);
		if (gameController.retreiveItemIsUnlocked(name))
        {
			currentRewardsList.Add(new rewardData(rewardTypes.consumable_LoveLetter, banditLootMenuController.rewardsTable[rewardTypes.consumable_LoveLetter], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_LoveLetter]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemAB);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_ProspectorMap, banditLootMenuController.rewardsTable[rewardTypes.consumable_ProspectorMap], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_ProspectorMap]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemZ);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_RansomNote, banditLootMenuController.rewardsTable[rewardTypes.consumable_RansomNote], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_RansomNote]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemW);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_SheetMusic, banditLootMenuController.rewardsTable[rewardTypes.consumable_SheetMusic], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_SheetMusic]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemAF);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_WontedPoster, banditLootMenuController.rewardsTable[rewardTypes.consumable_WontedPoster], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_WontedPoster]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemY);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_UglyEaglesIOU, banditLootMenuController.rewardsTable[rewardTypes.consumable_UglyEaglesIOU], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_UglyEaglesIOU]));
        }

        name = System.Enum.GetName(typeof(itemStashClass.itemStashType), itemStashClass.itemStashType.itemL);
		if (gameController.retreiveItemIsUnlocked(name))
        {
            currentRewardsList.Add(new rewardData(rewardTypes.consumable_FiestaChecklist, banditLootMenuController.rewardsTable[rewardTypes.consumable_FiestaChecklist], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.consumable_FiestaChecklist]));
        }

        // Offers the hat only when the runner has a hat item but no hat object in the scene.
        if (runnerController.activeHatItem != itemStashClass.itemStashType.none && runnerController.instance.pazzosHatInst == null && !roundController.isTutorial && roundController.roundRunCount > 0)
        {
            currentRewardsList.Add(new rewardData(rewardTypes.pazzos_hat, banditLootMenuController.rewardsTable[rewardTypes.pazzos_hat], banditLootMenuController.rewardsDescriptionsTable[rewardTypes.pazzos_hat]));
        }

        float probabilitySum = 0f;

        for (int i = 0; i < currentRewardsList.Count; i++)
        {
            if (currentRewardsList[i] != null)
            {
                probabilitySum += currentRewardsList[i].probability;
            }
        }

        // Float Random.Range includes both ends, so the draw lies in [1, sum].
        float selector = UnityEngine.Random.Range(1f, probabilitySum);

        int chosenIndex = 0;

        // Subtracts weights in list order until the selector goes below zero. For [100, 60, 60]
        // and a selector of 150: 150 - 100 = 50, then 50 - 60 = -10, so largeGold wins. A selector
        // equal to the sum reaches exactly zero, so chosenIndex stays 0 and smallGold is taken.
        for (int j = 0; j < currentRewardsList.Count; j++)
        {
            if (currentRewardsList[j] != null)
            {
                selector -= currentRewardsList[j].probability;
                if (selector < 0f)
                {
                    chosenIndex = j;
                    break;
                }
            }
        }

        chosenReward = currentRewardsList[chosenIndex];
    }

    /// <summary>
    /// Pairs a reward type with its weight and its description list, which are both read from the
    /// static tables.
    /// </summary>
    public class rewardData
    {
        public rewardTypes type;
        public float probability;
        public List<string> personaDescriptions;
        public rewardData(rewardTypes assignType, float prob, List<string> personas)
        {
            type = assignType;
            probability = prob;
            personaDescriptions = personas;
        }
    }

    /// <summary>
    /// Entry point for a card tap. chooseReward must run first because the description text reads
    /// chosenReward.
    /// </summary>
    public void chooseCard(int index)
    {
        chooseReward();

        infoChosenText.Text = entryPrefixLine + chosenReward.personaDescriptions[UnityEngine.Random.Range(0, chosenReward.personaDescriptions.Count)];

        banditCardHelperScript helper = cardList[index].transform.FindChild("scriptHelper").GetComponent<banditCardHelperScript>();
        // Marking the card picked keeps it out of later bonus picks and out of
        // cardsStillRemaining.
        helper.hasBeenPicked = true;

		chosenCardIndex = index;
		startStageB();
    } 

    private void assignRandomHouse()
    {
        // Hides every house pair except one random index, then shows that one, so exactly one pair
        // is visible.
        int houseIndex = UnityEngine.Random.Range(0, chosenCardHouses.Count);

        for (int houseCount = 0; houseCount < chosenCardHouses.Count; houseCount++)
        {
            if (houseCount != houseIndex)
            {
                chosenCardHouses[houseCount].bottomCorner.Hide(true);
                chosenCardHouses[houseCount].topCorner.Hide(true);
            }
        }
        chosenCardHouses[houseIndex].bottomCorner.Hide(false);
        chosenCardHouses[houseIndex].topCorner.Hide(false);
    }

    /// <summary>
    /// Returns true once any checked card is unpicked. The loop runs to chosenCardHouses.Count but
    /// indexes cardList, so cardList must hold at least that many cards.
    /// </summary>
    private bool cardsStillRemaining()
    {
        bool rtnVal = false;
        for (int count = 0; count < chosenCardHouses.Count; count++)
        {
            banditCardHelperScript helper = cardList[count].transform.FindChild("scriptHelper").GetComponent<banditCardHelperScript>();
            if (!helper.hasBeenPicked)
            {
                rtnVal = true;
                break;
            }
        }
        return rtnVal;
    }

	/// <summary>
	/// Disables every card, drops the unchosen ones, and centres and straightens the chosen one.
	/// The chosen card's rotation callback triggers the reveal.
	/// </summary>
	private void startStageB()
	{
		for(int count = 0; count < cardList.Count; count++)
		{
			cardList[count].controlIsEnabled = false;
			
			if(count != chosenCardIndex)
			{
				// Uses the card's world position with possYBottomScreen added to y, so each card
				// drops 110 units from wherever it sits.
				Vector3 target2 = new Vector3(cardList[count].transform.position.x, cardList[count].transform.position.y + possYBottomScreen, cardList[count].transform.position.z);
				AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, target2, EZAnimation.linear, 0.4f, 0f, null, null);
			}
			else
			{
				AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, chosenCardPosition, EZAnimation.sinusOut, 0.3f, 0.2f, null, null);
				AnimateRotation.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.sinusOut, 0.3f, 0.2f, null, revielRewardCard);
			}
		}

        Vector3 target = new Vector3(textHolder.transform.position.x, possYBottomScreen, textHolder.transform.position.z);
        AnimatePosition.Do(textHolder.gameObject, EZAnimation.ANIM_MODE.To, target, EZAnimation.linear, 0.3f, 0f, null, null);

        // The chosen-card text starts at 0.4 scale and springs up to full size.
        textChosenHolder.transform.localScale = Vector3.one * 0.4f;
        hideObject(textChosenHolder.gameObject, false);
        AnimateScale.Do(textChosenHolder.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.spring, 0.8f, 0.2f, null, null);
	}

    /// <summary>
    /// Swaps the tapped card for chosenCard at the same local pose and starts it at 0.8 scale. It
    /// then applies the reward, springs the card to full scale and enables the continue area.
    /// </summary>
    private void revielRewardCard(EZAnimation anim)
    {
        pianoGuy.stopAnimation();
        chosenCard.transform.localPosition = cardList[chosenCardIndex].transform.localPosition;
        chosenCard.transform.localRotation = cardList[chosenCardIndex].transform.localRotation;
        cardList[chosenCardIndex].Hide(true);
        chosenCard.transform.localScale = Vector3.one * 0.8f;
        chosenCard.Hide(false);
 
        assignRandomHouse();

        switch (chosenReward.type)
        {
            case rewardTypes.smallGold:
                chosenCardGoldIcon.Hide(false);
                chosenCardTextReading.Hide(false);
                chosenCardTextDescription.Hide(true);
                // The colour-tag prefix is SpriteText markup; the 25 shown matches the 25 gold
                // added below.
                chosenCardTextReading.Text = "[#000000]25";
                if (gameController.instance != null)
                {
                    // Gold is added both to the round tally and through modifyPlayerGold.
                    roundController.roundGoldCollected += 25;
                }
                gameController.instance.modifyPlayerGold(25);
                break;
            case rewardTypes.largeGold:
                chosenCardGoldIcon.Hide(false);
                chosenCardTextReading.Hide(false);
                chosenCardTextDescription.Hide(true);
                chosenCardTextReading.Text = "[#000000]50";
                if (gameController.instance != null)
                {
                    roundController.roundGoldCollected += 50;
                }
                gameController.instance.modifyPlayerGold(50);
                break;
            case rewardTypes.instantMadness:
                chosenCardMadnessIcon.Hide(false);
                chosenCardTextReading.Hide(false);
                chosenCardTextReading.Text = "[#330047]&100";

                chosenCardTextDescription.Hide(true);
                if (roundController.instance != null)
                {
                    // Passes 1f to modifyMadnessLevel.
                    roundController.instance.modifyMadnessLevel(1f);
                }
                break;
            case rewardTypes.madnessTier:
                chosenCardMadnessTierIcon.Hide(false);
                chosenCardTextDescription.Hide(true);
                // Raises the shared madness tier by one, with no cap applied here.
                skillController.activeMadnessTier++;
                break;
            case rewardTypes.consumable_GovenorsPardon:
                assignItemReward(itemStashClass.itemStashType.itemG);
                break;
            case rewardTypes.consumable_LoveLetter:
                assignItemReward(itemStashClass.itemStashType.itemB);
                break;
            case rewardTypes.consumable_ProspectorMap:
                assignItemReward(itemStashClass.itemStashType.itemAB);
                break;
            case rewardTypes.consumable_RansomNote:
                assignItemReward(itemStashClass.itemStashType.itemZ);
                break;
            case rewardTypes.consumable_SheetMusic:
                assignItemReward(itemStashClass.itemStashType.itemW);
                break;
            case rewardTypes.consumable_WontedPoster:
                assignItemReward(itemStashClass.itemStashType.itemAF);
                break;
            case rewardTypes.consumable_UglyEaglesIOU:
                assignItemReward(itemStashClass.itemStashType.itemY);
                break;
            case rewardTypes.consumable_FiestaChecklist:
                assignItemReward(itemStashClass.itemStashType.itemL);
                break;
            case rewardTypes.pazzos_hat:
                reEquipEvdanorHat(runnerController.activeHatItem);
                break;
        }
        AnimateScale.Do(chosenCard.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, EZAnimation.spring, 0.4f, 0f, null, null);

        // Only now can a tap continue or start a bonus pick.
        disableHitArea(false);

        AudioSource.PlayClipAtPoint(Audio_CardRevealClip, Camera.main.transform.position);
    }

    /// <summary>
    /// Shows the active hat's stash icon on the card and restores the hat through
    /// runnerController.SetupHat. The HUD icon is shown only when a HUD instance exists.
    /// </summary>
    private void reEquipEvdanorHat(itemStashClass.itemStashType type)
    {
        if (activeItemIconInst != null)
        {
            activeItemIconInst.Delete();
            GameObject.Destroy(activeItemIconInst.gameObject);
            activeItemIconInst = null;
        }

        UIButton templateObj = itemStashPrefab.collectItemIcon(type);

        // The icon becomes a child of the chosen card at 0.6 scale, slightly in front of it on z.
        activeItemIconInst = (UIButton)Instantiate(templateObj);
        activeItemIconInst.transform.parent = chosenCard.transform;
        activeItemIconInst.transform.localPosition = new Vector3(0f, 0f, -1f);
        activeItemIconInst.transform.localScale = Vector3.one * 0.6f;

        chosenCardTextDescription.Hide(false);
        chosenCardTextDescription.Text = "HAT\nRECOVERED";

        runnerController.instance.SetupHat();
        if (gameHUDController.instance != null)
        {
            gameHUDController.instance.showItemEffectIcon(itemStashClass.itemGroup.hat);
        }
    }

    /// <summary>
    /// Shows the item's icon on the card, adds one of that item to the stash by its enum name and
    /// records it as viewed.
    /// </summary>
    private void assignItemReward(itemStashClass.itemStashType type)
    {

        if (activeItemIconInst != null)
        {
            activeItemIconInst.Delete();
            GameObject.Destroy(activeItemIconInst.gameObject);
            activeItemIconInst = null;
        }

        UIButton templateObj = itemStashPrefab.collectItemIcon(type);

        activeItemIconInst = (UIButton)Instantiate(templateObj);
        activeItemIconInst.transform.parent = chosenCard.transform;
        activeItemIconInst.transform.localPosition = new Vector3(0f, 0f, -1f);
        activeItemIconInst.transform.localScale = Vector3.one * 0.6f;
        

        chosenCardTextDescription.Hide(false);
        chosenCardTextDescription.Text = "ADDED\nTO STASH";


        string buyAction = System.Enum.GetName(typeof(itemStashClass.itemStashType), type);

        // When a parchment item is active, the call passes false as a third argument; otherwise it
        // uses the two-argument form.
        if (runnerController.activeParchmentItem != itemStashClass.itemStashType.none)
        {
            itemStashClass.buyItemStash(buyAction, 1, false);
        }
        else
        {
            itemStashClass.buyItemStash(buyAction, 1);
        }

        gameController.saveStashItemBeenViewed(buyAction);
    }

    /// <summary>
    /// Sets up a bonus pick: cards that are still unpicked return to their stored fan slots, while
    /// picked cards stay down. All cards stay disabled until stageNewPickComplete runs.
    /// </summary>
    private void stageSetupForRePick()
    {
        pianoGuy.StartANimation();
        titleText.Text = "- BONUS CARD -";
        // Produces descriptions such as "...AND for his love of the spotlight".
        entryPrefixLine = "...AND ";

        AudioSource.PlayClipAtPoint(Audio_CardAppearClip, Camera.main.transform.position);

        hideObject(chosenCard.gameObject, true);
        hideObject(textChosenHolder.gameObject, true);

        for (int count = 0; count < cardList.Count; count++)
        {
            cardList[count].controlIsEnabled = false;
            
            banditCardHelperScript helper = cardList[count].transform.FindChild("scriptHelper").GetComponent<banditCardHelperScript>();
            if (count != chosenCardIndex && !helper.hasBeenPicked)
            {
                // The chosen card is also marked picked, so it is skipped here as well.
                AnimatePosition.Do(cardList[count].gameObject, EZAnimation.ANIM_MODE.To, helper.targetPosition, EZAnimation.sinusOut, 0.4f, 0.1f, null, null);
            }
        }

        AnimatePosition.Do(textHolder.gameObject, EZAnimation.ANIM_MODE.To, Vector3.zero, EZAnimation.spring, 0.6f, 0.2f, null, stageNewPickComplete);
    }

    /// <summary>
    /// Enables only unpicked cards, so a card can never be drawn twice in one visit.
    /// </summary>
    private void stageNewPickComplete(EZAnimation anim)
    {
        for (int count = 0; count < cardList.Count; count++)
        {
            banditCardHelperScript helper = cardList[count].transform.FindChild("scriptHelper").GetComponent<banditCardHelperScript>();
            if (count != chosenCardIndex && !helper.hasBeenPicked)
            {
                cardList[count].controlIsEnabled = true;
            }
        }
    }

    /// <summary>
    /// Hides or shows the UIButton on the object and on its direct children, plus any SpriteText on
    /// those children; deeper descendants are untouched.
    /// </summary>
    public void hideObject(GameObject obj, bool hide)
    {
        UIButton mainObject = obj.GetComponent<UIButton>();
        if (mainObject != null)
        {
            mainObject.Hide(hide);
        }
        foreach (Transform child in obj.transform)
        {
            UIButton gfxObj = child.GetComponent<UIButton>();
            SpriteText tfxObj = child.GetComponent<SpriteText>();
            if (gfxObj != null)
            {
                gfxObj.Hide(hide);
            }
            if (tfxObj != null)
            {
                tfxObj.Hide(hide);
            }
        }
    }

    /// <summary>
    /// Toggles both the control flag and the BoxCollider, so the area needs a BoxCollider
    /// component.
    /// </summary>
    public void disableHitArea(bool disable)
    {
        tapContinueHitArea.controlIsEnabled = !disable;
        tapContinueHitArea.transform.GetComponent<BoxCollider>().enabled = !disable;
    }

    public void EventTapHitArea()
    {
        // With cardRetryCount at 2 and four cards, the player gets two bonus picks. Once the count
        // is zero or every card is picked, the tap resumes the game.
        if (cardRetryCount > 0 && cardsStillRemaining())
        {
            cardRetryCount--;
            disableHitArea(true);
            stageSetupForRePick();
        }
        else
        {
            EventResumeGame();
        }
    }

    public void EventResumeGame()
    {
        // Stops the piano animation and the menu music before returning to the start menu with the
        // resume text.
        pianoGuy.stopAnimation();
        audio.Stop();
        roundController.instance.ShowResumeTxtSequence("GET READY", "GO!");
        gameController.instance.changeActiveMenu(gameController.menuTypes.startMenu);
    }

    //IEnumerators
    public IEnumerator WaitForRTSeconds(float seconds)
    {
        // Measures elapsed time with Time.realtimeSinceStartup, which does not follow
        // Time.timeScale, and yields each step until the given number of seconds has passed.
        float timeStarted = Time.realtimeSinceStartup;

        while (true)
        {
            yield return new WaitForSeconds(0f);

            float dt = Time.realtimeSinceStartup - timeStarted;
            if (dt >= seconds) break;
        }
    }

}
