/*
 * Shows newly unlocked skills, received gift items and unlocked items one per panel, in a fixed
 * order: skills first, then gifts, then unlocks. SetupData fills the three queues and starts a
 * coroutine that brings the first panel in once the frame ends. Each continue press runs
 * EventCycleItem, which slides the panel out; when the slide ends, the panel springs back in while
 * UpdateCycleItem advances the indices and redraws the content. The queues and display indices are
 * state shared by all these methods. CloseItemCycle and EventShowShopStash both reset that state
 * and hide the parent object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class itemQuePromptCycle : MonoBehaviour
{
    public itemStashClass itemStashPrefab;
    public itemShopController shopController;
    public AudioClip Audio_showQueItem;


    public GameObject panelHolder;

    public SpriteText titleTxt;
    public SpriteText itemNameTxt;
    public SpriteText itemDescriptionTxt;
    public SpriteText itemEffectTxt;

    public UIButton backgroundPanel;
    public UIButton itemIconSlot;
    public UIButton itemIconInstance;

    public UIButton itemShopBtn;
    public UIButton itemStashBtn;
    public UIButton itemContinueBtn;
    public UIButton skillContinueBtn;

    public UIButton itemGiftIcon;
    public UIButton itemNewIcon;

    /// <summary>
    /// Pending entries for each category; SetupData fills them and resetItemQues replaces them with
    /// empty lists.
    /// </summary>
    private List<itemStashClass.itemData> itemGiftsQue = new List<itemStashClass.itemData>(100);
    private List<itemStashClass.itemData> itemUnlocksQue = new List<itemStashClass.itemData>(100);
    private List<skillBaseClass> skillUnlocksQue = new List<skillBaseClass>(100);

    /// <summary>
    /// Current position in each queue, or -1 when that queue is empty or finished. SetupData sets
    /// every non-empty queue to 0 at the same time, and UpdateCycleItem moves to the next category
    /// by setting the finished one back to -1.
    /// </summary>
    private int giftDisplayIndex = -1;
    private int unlockDisplayIndex = -1;
    private int skillDisplayIndex = -1;

    /// <summary>
    /// Index of the entry last drawn from each queue, written by the showQueItem overloads;
    /// EventCycleItem adds one to these to decide whether anything remains to show.
    /// </summary>
    private int activeDisplaySkill = -1;
    private int activeDisplayUnlockItem = -1;
    private int activeDisplayGiftItem = -1;

    /// <summary>
    /// Resting text positions captured in Awake; the skill layout offsets the text from them and
    /// the item layout restores them.
    /// </summary>
    private Vector3 nameTextStashPos = Vector3.one;
    private Vector3 infoTextStashPos = Vector3.one;

    /// <summary>
    /// Horizontal distance the panel holder travels when sliding out and back in.
    /// </summary>
    private float edge = 250;


    /// <summary>
    /// Set in Awake to the most recently woken component.
    /// </summary>
    public static itemQuePromptCycle instance = null;


    public static bool interuptForTutorialMode = false;
    public static bool tutorialModeShowStash = false;


    void Awake()
    {
        instance = this;

        // Must run before any skill panel shifts the text, otherwise the shifted position would be
        // stored as the resting one.
        nameTextStashPos = itemNameTxt.transform.localPosition;
        infoTextStashPos = itemDescriptionTxt.transform.localPosition;
    }

    IEnumerator showFirstQue()
    {
        // Waits for the end of the frame in which SetupData ran before showing the first panel.
        yield return new WaitForEndOfFrame();

        if (skillDisplayIndex > -1 || giftDisplayIndex > -1 || unlockDisplayIndex > -1)
        {
            bringInFirstPanel();
        }
    }

    /// <summary>
    /// Appends to the current queues rather than replacing them, and drops any type the controllers
    /// resolve to null. Example: skills [A, B] where B resolves to null queue only A, and
    /// skillDisplayIndex becomes 0.
    /// </summary>
    public void SetupData(List<itemStashClass.itemStashType> gifts, List<itemStashClass.itemStashType> unlocks, List<skillBaseClass.skillTypes> skills)
    {
        for (int i = 0; i < skills.Count; i++)
        {
            skillBaseClass item = skillController.instance.collectSkill(skills[i]);
            if (item != null)
            {
                skillUnlocksQue.Add(item);
            }
        }

        for (int i = 0; i < gifts.Count; i++)
        {
            itemStashClass.itemData item = itemStashController.collectItemData(gifts[i]);
            if (item != null)
            {
                itemGiftsQue.Add(item);
            }
        }

        
        for (int i = 0; i < unlocks.Count; i++)
        {
            itemStashClass.itemData item = itemStashController.collectItemData(unlocks[i]);
            if (item != null)
            {
                itemUnlocksQue.Add(item);
            }
        }

        
        if (skillUnlocksQue.Count > 0)
        {
            skillDisplayIndex = 0;
        }

        if (itemGiftsQue.Count > 0)
        {
            giftDisplayIndex = 0;
        }

        if (itemUnlocksQue.Count > 0)
        {
            unlockDisplayIndex = 0;
        }


        // Parks the panel holder at (edge, 0, 0) so the first slide-in starts from the same place
        // later ones do.
        if (giftDisplayIndex > -1 || unlockDisplayIndex > -1 || skillDisplayIndex > -1)
        {
            panelHolder.transform.localPosition = -Vector3.left * edge;
        }

        StartCoroutine("showFirstQue");
    }


    /// <summary>
    /// Redraws the shared panel for a skill: purple colours, no item slot, the new badge and the
    /// skill continue button. It copies skillDisplayIndex into activeDisplaySkill, so the index
    /// must already be set before the call.
    /// </summary>
    void showQueItem(skillBaseClass skill)
    {
        activeDisplaySkill = skillDisplayIndex;
        

        backgroundPanel.SetColor(new Color(161f/255f, 41f/255f, 217f/255f));
        itemDescriptionTxt.SetColor(Color.white);
        titleTxt.SetColor(new Color(202f/255f, 77f/255f, 226f/255f));
        itemNameTxt.SetColor(Color.white);

        itemIconSlot.Hide(true);
        skillContinueBtn.Hide(false);

        gameController.instance.PlayOneShotAtPoint(Audio_showQueItem, Camera.main.transform.position, 1f);

        string skillAvailableMsg = "Skill is now available for use";
        titleTxt.Text = "SKILL UNLOCKED - NOW AVAILABLE";
        itemShopBtn.Hide(true);
        itemStashBtn.Hide(true);

        itemGiftIcon.Hide(true);
        itemNewIcon.Hide(false);
        itemContinueBtn.Hide(true);


        // The icon from the previous panel is detached and destroyed, so the null check below
        // always creates a fresh copy.
        if (itemIconInstance != null)
        {
            itemIconInstance.transform.parent = null;
            itemIconInstance.Delete();
            Destroy(itemIconInstance.gameObject);
            itemIconInstance = null;
        }

        //if there are no icon in play, create it
        if (itemIconInstance == null)
        {
            // Copies the shop's icon button for this skill type into the slot, slightly lowered
            // and scaled to 90 percent.
            UIButton buttonItem = shopController.collectSkillItemIcon(skill.type);

            GameObject g = (GameObject)Instantiate(buttonItem.gameObject);
            g.name = "_QUEPROMPT_ICON";
            itemIconInstance = g.transform.GetComponent<UIButton>();
            itemIconInstance.transform.parent = itemIconSlot.transform;
            itemIconInstance.transform.localPosition = new Vector3(0f, -4f, -1f);

            float sizeFactor = 0.9f;
            itemIconInstance.SetSize(itemIconInstance.width * sizeFactor, itemIconInstance.height * sizeFactor);

        }

        itemNameTxt.SetCharacterSize(15);
        itemDescriptionTxt.SetCharacterSize(10);

        // Skill text sits 8 and 10 units below the stored resting positions; the item layout moves
        // it back.
        itemNameTxt.transform.localPosition = new Vector3(nameTextStashPos.x, nameTextStashPos.y - 8, nameTextStashPos.z);
        itemDescriptionTxt.transform.localPosition = new Vector3(infoTextStashPos.x, infoTextStashPos.y - 10, infoTextStashPos.z);
        
        // Bracketed hex codes are inline SpriteText colour tags; only the first entry of the name
        // and description collections is used.
        itemNameTxt.Text = "[#330047]" + skill.skilldetails.skillName[0].ToUpper();
        itemDescriptionTxt.Text = "[#F2A1FB]" + skill.skilldetails.description[0];
        itemEffectTxt.Text = "[#330047]" + skillAvailableMsg;

        // Running animations on these objects are stopped before new ones start, so successive
        // panels do not stack effects.
        EZAnimator.instance.Stop(titleTxt);
        EZAnimator.instance.Stop(itemNewIcon.gameObject);

        FadeText.Do(titleTxt, EZAnimation.ANIM_MODE.By, new Color(202f / 255f, 77f / 255f, 226f / 255f), Color.white, EZAnimation.sinusInOut, -0.6f, 0f, null, null);
        AnimateScale.Do(itemNewIcon.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one * 0.8f, Vector3.one * 1.3f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
    }

    /// <summary>
    /// Redraws the panel for a gift when isGift is true, otherwise for an unlocked item, and
    /// records the matching active index. The caller must set giftDisplayIndex or
    /// unlockDisplayIndex first.
    /// </summary>
    void showQueItem(itemStashClass.itemData item, bool isGift)
    {
        if(isGift)
        {
            activeDisplayGiftItem = giftDisplayIndex;
        }
        else
        {
            activeDisplayUnlockItem = unlockDisplayIndex;
        }

        gameController.instance.PlayOneShotAtPoint(Audio_showQueItem, Camera.main.transform.position, 1f);

        //lets setup the show button

        itemContinueBtn.Hide(false);
        skillContinueBtn.Hide(true);

        itemNameTxt.SetCharacterSize(10);
        itemDescriptionTxt.SetCharacterSize(9);
        

        // Restores the positions that an earlier skill panel may have shifted.
        itemNameTxt.transform.localPosition = nameTextStashPos;
        itemDescriptionTxt.transform.localPosition = infoTextStashPos;


        itemIconSlot.Hide(false);
        



        backgroundPanel.SetColor(new Color(135f / 255f, 81f / 255f, 28f / 255f));
        itemNameTxt.SetColor(Color.white);
        titleTxt.SetColor(new Color(255f / 255f, 158f / 255f, 0f / 255f));


        Vector3 browsePos = itemContinueBtn.gameObject.transform.localPosition;

        //lets see if we are using this prompt cycle during our tutorial mode
        //unlock an item , show prompt cyle, show item, slide panel disappear
        EZAnimator.instance.Stop(itemNewIcon.gameObject);
        EZAnimator.instance.Stop(itemGiftIcon.gameObject);
        EZAnimator.instance.Stop(titleTxt);

        // Only the x of the continue button changes: 0 in tutorial stash mode, 30 otherwise, with
        // y and z kept.
        if (tutorialModeShowStash)
        {
            itemContinueBtn.gameObject.transform.localPosition = new Vector3(0f, browsePos.y, browsePos.z);
        }
        else
        {
            itemContinueBtn.gameObject.transform.localPosition = new Vector3(30f, browsePos.y, browsePos.z);
        }

        if (isGift)
        {
            if (tutorialModeShowStash)
            {
                titleTxt.Text = "TUTORIAL REWARD";
            }
            else
            {
                titleTxt.Text = "RECEIVED REWARD";
            }


            itemShopBtn.Hide(true);

            // The stash button is revealed only outside tutorial mode; in tutorial mode its
            // earlier visibility is left as it was.
            if (!tutorialModeShowStash)
            {
                itemStashBtn.Hide(false);
            }

            itemGiftIcon.Hide(false);
            itemNewIcon.Hide(true);

            AnimateScale.Do(itemGiftIcon.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one * 0.8f, Vector3.one * 1.3f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
        }
        else
        {
            titleTxt.Text = "ITEM UNLOCKED - NOW AVAILABLE";

            itemShopBtn.Hide(false);
            itemStashBtn.Hide(true);

            itemGiftIcon.Hide(true);
            itemNewIcon.Hide(false);

            AnimateScale.Do(itemNewIcon.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one * 0.8f, Vector3.one * 1.3f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
        }

        // Replaces any previous icon, as the skill overload does.
        if (itemIconInstance != null)
        {
            itemIconInstance.transform.parent = null;
            itemIconInstance.Delete();
            Destroy(itemIconInstance.gameObject);
            itemIconInstance = null;
        }

        //if there are no icon in play, create it
        if (itemIconInstance == null)
        {
            //Fetch Item Button Icon
            UIButton buttonItem = itemStashPrefab.collectItemIcon(item.type);
            
            // The item icon is 60 percent of the prefab's size, smaller than the 90 percent used
            // for skills, and centred in the slot.
            GameObject g = (GameObject)Instantiate(buttonItem.gameObject);
            g.name = "_QUEPROMPT_ICON";
            itemIconInstance = g.transform.GetComponent<UIButton>();
            itemIconInstance.transform.parent = itemIconSlot.transform;
            itemIconInstance.transform.localPosition = new Vector3(0f, 0f, -1f);

            float sizeFactor = 0.6f;
            itemIconInstance.SetSize(itemIconInstance.width * sizeFactor, itemIconInstance.height * sizeFactor);

        }

        itemNameTxt.Text = "[#FFAA33]" + item.itemName.ToUpper();
        itemDescriptionTxt.Text = item.itemDescription;
        itemEffectTxt.Text = "[#511500]Effect: [#FFAA00]" + item.itemEffectDescription;


        //animate the title
        FadeText.Do(titleTxt, EZAnimation.ANIM_MODE.By, new Color(255f / 255f, 158f / 255f, 0f / 255f), Color.white, EZAnimation.sinusInOut, -0.6f, 0f, null, null);
    }

    /// <summary>
    /// Moves the panel holder left by edge over 0.2 seconds; panelOutEnd then brings in the next
    /// panel.
    /// </summary>
    void slidePanels()
    {
        EZAnimator.instance.Stop(panelHolder);
        AnimatePosition.Do(panelHolder, EZAnimation.ANIM_MODE.By, Vector3.zero, Vector3.left * edge, EZAnimation.linear, 0.2f, 0f, null, panelOutEnd);
    }

    void panelOutEnd(EZAnimation anim)
    {
        bringInNxtPanel();
    }

    void bringInFirstPanel()
    {
        if (skillDisplayIndex > -1)
        {
            showQueItem(skillUnlocksQue[skillDisplayIndex]);
        }
        else
        {
            if (giftDisplayIndex > -1)
            {
                showQueItem(itemGiftsQue[giftDisplayIndex], true);
            }
            else
            {
                if (unlockDisplayIndex > -1)
                {
                    showQueItem(itemUnlocksQue[unlockDisplayIndex], false);
                }
            }
        }

        animateInPanel();
    }


    /// <summary>
    /// The holder is reset to its start position before the content is swapped, so the new content
    /// is drawn while the panel springs in.
    /// </summary>
    void bringInNxtPanel()
    {
        animateInPanel();
        UpdateCycleItem();
    }

    void animateInPanel()
    {
        // Jumps to (edge, 0, 0) first so the 0.8 second spring animation always starts from the
        // same point.
        panelHolder.transform.localPosition = -Vector3.left * edge;
        AnimatePosition.Do(panelHolder, EZAnimation.ANIM_MODE.By, -Vector3.left * edge, Vector3.zero, EZAnimation.spring, 0.8f, 0f, null, null);
    }


    //events ....
    public void  EventCycleItem()
    {
        // Looks ahead without changing any index. Example with one skill and two gifts: after the
        // skill, activeDisplaySkill is 0 and 0 + 1 < 1 fails, but giftDisplayIndex is 0 and
        // activeDisplayGiftItem is -1, so -1 + 1 < 2 finds a gift and the panel slides. After the
        // second gift, 1 + 1 < 2 fails, unlockDisplayIndex is -1, and the cycle closes.
        bool nextFound = false;

        if (skillDisplayIndex > -1 && activeDisplaySkill + 1 < skillUnlocksQue.Count)
        {
            nextFound = true;
        }
        else if (giftDisplayIndex > -1 && activeDisplayGiftItem + 1 < itemGiftsQue.Count)
        {
            nextFound = true;
        }
        else if (unlockDisplayIndex > -1 && activeDisplayUnlockItem + 1 < itemUnlocksQue.Count)
        {
            nextFound = true;
        }

        if (nextFound)
        {
            slidePanels();
        }
        else
        {
            CloseItemCycle();
        }
    }

    /// <summary>
    /// Advances within the current category. When the index runs past the end, it sets that
    /// category to -1 and shows entry 0 of the next non-empty category, trying skills, then gifts,
    /// then unlocks; with nothing left it closes the cycle.
    /// </summary>
    public void UpdateCycleItem()
    {
        if (skillDisplayIndex > -1)
        {
            skillDisplayIndex++;

            if (skillDisplayIndex >= skillUnlocksQue.Count)
            {
                skillDisplayIndex = -1;

                // Falls through to gifts, or to unlocks when there are no gifts.
                if (itemGiftsQue.Count > 0)
                {
                    giftDisplayIndex = 0;
                    showQueItem(itemGiftsQue[giftDisplayIndex], true);
                }
                else
                {
                    if (itemUnlocksQue.Count > 0)
                    {
                        unlockDisplayIndex = 0;
                        showQueItem(itemUnlocksQue[unlockDisplayIndex], false);
                    }
                }
            }
            else
            {
                showQueItem(skillUnlocksQue[skillDisplayIndex]);
            }
        }
        else
        {
            if (giftDisplayIndex > -1)
            {
                giftDisplayIndex++;

                if (giftDisplayIndex >= itemGiftsQue.Count)
                {
                    giftDisplayIndex = -1;

                    if (itemUnlocksQue.Count > 0)
                    {
                        unlockDisplayIndex = 0;
                        showQueItem(itemUnlocksQue[unlockDisplayIndex], false);
                    }
                }
                else
                {
                    showQueItem(itemGiftsQue[giftDisplayIndex], true);
                }
            }
            else
            {
                if (unlockDisplayIndex > -1)
                {
                    unlockDisplayIndex++;

                    // The last unlock has been shown, so the whole cycle ends.
                    if (unlockDisplayIndex >= itemUnlocksQue.Count)
                    {
                        CloseItemCycle();

                    }
                    else
                    {
                        showQueItem(itemUnlocksQue[unlockDisplayIndex], false);
                    }

                }
                else
                {
                    //close this cycle
                    CloseItemCycle();
                }
            }
        }
    }

    /// <summary>
    /// Handles the stash or shop button: a gift preselects its type and opens the stash menu, while
    /// an unlocked item opens the skill menu library. It then clears the same state as
    /// CloseItemCycle, but it does not stop animations, reset the panel position or trigger the
    /// end-round display.
    /// </summary>
    public void EventShowShopStash()
    {
        if (giftDisplayIndex > -1)
        {
            //if the item gifts
            gameController.preselectedStashItem = itemGiftsQue[giftDisplayIndex].type;
            gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
        }
        else
        {
            if (unlockDisplayIndex > -1)
            {
                //the item was unlocking, take me to the shop
                gameController.instance.changeActiveMenu(gameController.menuTypes.skillMenuLibrary);
            }

        }

        itemUnlocksManager.instance.showingPromptCycle = false;
        itemUnlocksManager.instance.resetQueItems();
        unlockDisplayIndex = -1;
        giftDisplayIndex = -1;
        skillDisplayIndex = -1;
        activeDisplaySkill = -1;
        activeDisplayUnlockItem = -1;
        activeDisplayGiftItem = -1;

        resetItemQues();

        transform.parent.gameObject.SetActive(false);
    }


    /// <summary>
    /// Swaps in new empty lists with the old capacities instead of clearing the existing ones.
    /// </summary>
    public void resetItemQues()
    {
        itemGiftsQue = new List<itemStashClass.itemData>(itemGiftsQue.Capacity);
        itemUnlocksQue = new List<itemStashClass.itemData>(itemUnlocksQue.Capacity);
        skillUnlocksQue = new List<skillBaseClass>(skillUnlocksQue.Capacity);
    }

    /// <summary>
    /// Ends the cycle. In tutorial stash mode the end-round display is skipped. If the tutorial
    /// merchant is not yet completed, the stash menu opens with gear prompts; otherwise the
    /// tutorial moves to sub-stage 3.
    /// </summary>
    void CloseItemCycle()
    {
        bool checkRewards = true;

        if (tutorialModeShowStash)
        {
            checkRewards = false;

            //if we are on the merchant stage , we should stay here until its ready for us to shop
            //if not , then just take us back to our menu
            if (!gameController.instance.hasTutorialMerchantCompleted())
            {
                // Clears the tutorial flag so later prompts use the normal layout.
                tutorialModeShowStash = false;
                gameController.instance.changeActiveMenu(gameController.menuTypes.playerStashMenu);
                transform.parent.gameObject.SetActive(false);
                tutorialStageManager.instance.showGearPromptMessages();
            }
            else
            {
                //close go back to tutorial update
                tutorialStageManager.instance.setActiveSubStage(3);
            }
        }


        EZAnimator.instance.Stop(itemNewIcon.gameObject);
        EZAnimator.instance.Stop(itemGiftIcon.gameObject);
        EZAnimator.instance.Stop(titleTxt);
        EZAnimator.instance.Stop(panelHolder);
        // Returns the holder to its resting place after any slide in progress has been stopped.
        panelHolder.transform.localPosition = Vector3.zero;

        // Tells itemUnlocksManager the prompt is no longer showing and clears its queued items,
        // matching the local reset below.
        itemUnlocksManager.instance.showingPromptCycle = false;
        itemUnlocksManager.instance.resetQueItems();
        unlockDisplayIndex = -1;
        giftDisplayIndex = -1;
        skillDisplayIndex = -1;
        activeDisplaySkill = -1;
        activeDisplayUnlockItem = -1;
        activeDisplayGiftItem = -1;

        resetItemQues();
    

        transform.parent.gameObject.SetActive(false);


        // Outside tutorial mode, resumes the end-round values animation when that menu exists.
        if (checkRewards && endRoundMenuController.instance != null)
        {
            endRoundMenuController.instance.animateEndRoundValuesDisplay();
        }
    }
}
