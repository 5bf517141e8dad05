/*
 * Drives one skill tile in the skill shop. It picks the icon for skillType, then lays out the
 * name, description, lock state, any madness-stage requirement or current rank, and the selection
 * indicator. performSetup runs on the first Start, and again after two end-of-frame waits each
 * time the tile is re-enabled later. Lock state comes from gameController, keyed by the enum
 * member's name. Rank is how far the global active madness tier is above the skill's required
 * tier, capped at skillController.maxMadnessTier. Selection ties the tile to skillController's
 * selectedActiveSkillButton and its scroll list.
 */
using UnityEngine;
using System.Collections;

public class skillShopButton : MonoBehaviour
{
    /// <summary>
    /// Role of the tile. Only activeSkill tiles refresh when the active skill changes, and only
    /// they can register themselves as the selected skill.
    /// </summary>
    public enum skillEventType
    {
        none,
        activeSkill,
        upgradeSkill,
        newSkill,
        previewSkill
    }

    public skillEventType buttonEventType;
    public skillController skillCtrl;
    public skillBaseClass.skillTypes skillType;
    public skillBaseClass.skillTiers skillTier;

    public SpriteText skillNameTxt;
    public SpriteText skillInfoTxt;
    public SpriteText rankLabelTxt;
    public SpriteText rankNumberTxt;
    public SpriteText rankDetailsTxt;

    public UIButton buttonRapidUnlock;
    public UIButton buttonSkillImage;
    public UIButton padlockImage;
    public UIButton madnessStageReqIcon;

    public UIButton skillIcon_AirJump;
    public UIButton skillIcon_AirWalker;
    public UIButton skillIcon_Forcefield;
    public UIButton skillIcon_SpeedBoost;
    public UIButton skillIcon_TNT;
    public UIButton skillIcon_SlowTime;
    public UIButton skillIcon_MadnessPulse;
    public UIButton skillIcon_Alchemy;

    /// <summary>
    /// Set in Start so that OnEnable skips the first enable, which comes before Start; Start does
    /// that first setup itself.
    /// </summary>
    private bool hasStarted = false;
    /// <summary>
    /// Set by ShowCorrectSKillIcon and then shown or hidden by performSetup according to lock
    /// state, so the icon has to be chosen first.
    /// </summary>
    private UIButton activeIcon;

    /// <summary>
    /// Both arrays are read at fixed indices 0 to 3. Tier images stand for ranks 2 to 5.
    /// </summary>
    public UIButton[] selectionIndicator = new UIButton[4];
    public UIButton[] skillTierImages = new UIButton[4];

    void Start()
    {
        hasStarted = true;
        performSetup();
    }

    void OnEnable()
    {
        if (hasStarted)
        {
            StartCoroutine("setupDelay");
        }
    }

    /// <summary>
    /// Started by its string name in OnEnable, so renaming this method stops the re-enable refresh.
    /// </summary>
    IEnumerator setupDelay()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        performSetup();
    }

    public void performSetup()
    {
        // Falls back to the singleton when no controller was assigned.
        if (skillCtrl == null)
        {
            skillCtrl = skillController.instance;
        }

        // Runs first so that activeIcon is set before the lock-state branches below use it.
        ShowCorrectSKillIcon();
        // The tier is always reset to one here; nothing in this method raises it.
        skillTier = skillBaseClass.skillTiers.one;
        // Every optional element is reset to hidden here, and the branches below reveal only what
        // applies. A re-run after a state change therefore leaves nothing from the earlier layout.
        buttonSkillImage.Hide(false); buttonSkillImage.controlIsEnabled = true;
        skillBaseClass.Skilldata obj = skillCtrl.collectSkillDetails(skillType);
        skillTierImages[0].Hide(true); skillTierImages[1].Hide(true);
        skillTierImages[2].Hide(true); skillTierImages[3].Hide(true);
        buttonRapidUnlock.Hide(true);
        padlockImage.Hide(true);
        rankLabelTxt.Hide(true);
        rankDetailsTxt.Hide(true);
        rankNumberTxt.Hide(true);
        madnessStageReqIcon.Hide(true);

        // Enum.GetName gives the member name, for example skillTypes.airJump gives "airJump". That
        // name is the key for the unlock lookup.
        string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillType);

        if (gameController.retreiveSkillIsUnlocked(skillName))
        {
            activeIcon.Hide(false);
            skillNameTxt.Text = obj.skillName[0];

            // The skill is unlocked, but the global madness tier is still below the skill's
            // required tier. The requirement is shown in place of a rank.
            if (skillController.activeMadnessTier < obj.requiredMadnessTier)
            {
                skillInfoTxt.transform.localPosition = new Vector3(skillInfoTxt.transform.localPosition.x, 11.2f, skillInfoTxt.transform.localPosition.z);

                skillInfoTxt.Text = "[#f5a0ff]" + obj.description[0] + "\n[#FF0000]Requires Madness\nstage " + obj.requiredMadnessTier.ToString();
                madnessStageReqIcon.Hide(false);

                // For example, required tier 4 with active tier 2 gives a difference of 2 and the
                // "after 2 more" text. Differences other than 1 to 3 match no case and leave the
                // text as it was.
                int requiredMadnessDiff = obj.requiredMadnessTier - skillController.activeMadnessTier;
                
                rankDetailsTxt.Hide(false);

                switch(requiredMadnessDiff)
                {
                    case 1:
                        rankDetailsTxt.Text = "Skill Available\nafter next\nMadness stage";
                        break;
                    case 2:
                        rankDetailsTxt.Text = "Skill Available\nafter 2 more\nMadness stage";
                        break;
                    case 3:
                        rankDetailsTxt.Text = "Skill Available\nafter 3 more\nMadness stage";
                        break;
                }

                rankDetailsTxt.SetColor(new Color(245f / 255f, 160f / 255f, 255f / 255f));
            }
            else
            {
                rankDetailsTxt.SetColor(Color.white);

                buttonSkillImage.controlIsEnabled = true;
                skillInfoTxt.transform.localPosition = new Vector3(skillInfoTxt.transform.localPosition.x, 11.2f, skillInfoTxt.transform.localPosition.z);

                rankDetailsTxt.Hide(false);
                rankLabelTxt.Hide(false);
                rankNumberTxt.Hide(false);

                int currentMadnessTier = skillController.activeMadnessTier;
                // Rank counts madness stages since the required tier, starting at 1. For example,
                // required tier 2 with active tier 4 gives (4 - 2) + 1 = 3, which is then capped
                // at maxMadnessTier.
                int skillMadnessRankForThisCategory = (currentMadnessTier - obj.requiredMadnessTier) + 1;

                skillMadnessRankForThisCategory = (skillMadnessRankForThisCategory > skillController.maxMadnessTier) ? skillController.maxMadnessTier : skillMadnessRankForThisCategory;

                string rankIndicatorString = skillMadnessRankForThisCategory.ToString();

                rankLabelTxt.Text = "[#330047]RANK: ";
                rankNumberTxt.Text = "[#f5a0ff]" + rankIndicatorString;

                string rankDetailsString = skillCtrl.getSkillCustomDetailsString(skillType);

                skillInfoTxt.Text = "[#f5a0ff]" + obj.description[0];
                rankDetailsTxt.Text = rankDetailsString;

                // Ranks 2 to 5 each show one tier badge, at index rank minus 2. Rank 1 shows none.
                if (skillMadnessRankForThisCategory == 2)
                {
                    skillTierImages[0].Hide(false);
                }
                if (skillMadnessRankForThisCategory == 3)
                {
                    skillTierImages[1].Hide(false);
                }
                if (skillMadnessRankForThisCategory == 4)
                {
                    skillTierImages[2].Hide(false);
                }
                if (skillMadnessRankForThisCategory == 5)
                {
                    skillTierImages[3].Hide(false);
                }
            }
        }
        else
        {
            // Locked skill: shows the padlock and the rapid-unlock button, hides the skill icon
            // and moves the unlock-condition text to y 22 instead of 11.2.
            buttonSkillImage.controlIsEnabled = true;
            buttonRapidUnlock.Hide(false);
            padlockImage.Hide(false);
            activeIcon.Hide(true);
            skillNameTxt.Text = obj.skillName[0];
            string detailsString = skillCtrl.getSkillUnlockDescription(skillType);
            skillInfoTxt.Text = detailsString;
            skillInfoTxt.transform.localPosition = new Vector3(skillInfoTxt.transform.localPosition.x, 22f, skillInfoTxt.transform.localPosition.z);
        }

        // Selection indicator and padlock are refreshed last, after the text layout.
        updateElements();

        // Removing before adding keeps exactly one subscription however many times performSetup
        // runs.
        EventManager.OnChangeActiveSkill -= HandleEventManagerOnChangeActiveSkill;
        EventManager.OnChangeActiveSkill += HandleEventManagerOnChangeActiveSkill;
    }

    /// <summary>
    /// Unsubscribing keeps the static event from calling back into a destroyed tile.
    /// </summary>
    void OnDestroy()
    {
        buttonEventType = skillEventType.none;
        EventManager.OnChangeActiveSkill -= HandleEventManagerOnChangeActiveSkill;
    }

    void HandleEventManagerOnChangeActiveSkill (skillBaseClass.skillTypes type)
    {
        if (buttonEventType == skillEventType.activeSkill)
        {
            updateElements();
        }
    }

    /// <summary>
    /// Hides all icons and then shows only the one for skillType. TNT, SlowTime, MadnessPulse,
    /// AirWalker and Alchemy are null-checked as optional when hiding. AirJump, Forcefield and
    /// SpeedBoost are hidden without a check.
    /// </summary>
    public void ShowCorrectSKillIcon()
    {
        skillIcon_AirJump.Hide(true);
        skillIcon_Forcefield.Hide(true);
        skillIcon_SpeedBoost.Hide(true);

        if (skillIcon_TNT != null)
        {
            skillIcon_TNT.Hide(true);
        }

        if (skillIcon_SlowTime != null)
        {
            skillIcon_SlowTime.Hide(true);
        }

        if (skillIcon_MadnessPulse != null)
        {
            skillIcon_MadnessPulse.Hide(true);
        }

        if (skillIcon_AirWalker != null)
        {
            skillIcon_AirWalker.Hide(true);
        }

        if (skillIcon_Alchemy != null)
        {
            skillIcon_Alchemy.Hide(true);
        }

        // This is the fallback when skillType matches no case, and it also covers airJump, whose
        // case does not assign activeIcon.
        activeIcon = skillIcon_AirJump;

        switch(skillType)
        {
            case skillBaseClass.skillTypes.airJump:
                skillIcon_AirJump.Hide(false);
                break;

            case skillBaseClass.skillTypes.forcefield:
                skillIcon_Forcefield.Hide(false);
                activeIcon = skillIcon_Forcefield;
                break;

            case skillBaseClass.skillTypes.airWalker:
                skillIcon_AirWalker.Hide(false);
                activeIcon = skillIcon_AirWalker;
                break;

            case skillBaseClass.skillTypes.speedBoost:
                skillIcon_SpeedBoost.Hide(false);
                activeIcon = skillIcon_SpeedBoost;
                break;

            case skillBaseClass.skillTypes.tnt:
                skillIcon_TNT.Hide(false);
                activeIcon = skillIcon_TNT;
                break;

            case skillBaseClass.skillTypes.slowTime:
                skillIcon_SlowTime.Hide(false);
                activeIcon = skillIcon_SlowTime;
                break;

            case skillBaseClass.skillTypes.madnessPulse:
                skillIcon_MadnessPulse.Hide(false);
                activeIcon = skillIcon_MadnessPulse;
                break;

            case skillBaseClass.skillTypes.alchemy:
                skillIcon_Alchemy.Hide(false);
                activeIcon = skillIcon_Alchemy;
                break;
        }

        if (activeIcon != null)
        {
            if (buttonEventType == skillShopButton.skillEventType.previewSkill)
            {
                activeIcon.SetColor(new Color(1f, 1f, 1f, 1f));
            }
            else
            {
                activeIcon.SetColor(new Color(1f, 1f, 1f, 1f));
            }
        }
    }

    /// <summary>
    /// Hides the padlock, tier badges, selection indicators and skill image, and turns off input on
    /// the image.
    /// </summary>
    private void hideButton()
    {
        padlockImage.Hide(true);
        skillTierImages[0].Hide(true); skillTierImages[1].Hide(true);
        skillTierImages[2].Hide(true); skillTierImages[3].Hide(true);

        hideSkillIndicator(true);

        buttonSkillImage.Hide(true); buttonSkillImage.controlIsEnabled = false;
    }

    /// <summary>
    /// True hides every selection indicator and false shows them.
    /// </summary>
    private void hideSkillIndicator(bool hide)
    {
        for (int num = 0; num < selectionIndicator.Length; num++)
        {
            selectionIndicator[num].Hide(hide);
        }
    }

    private void collectSkillDetails()
    {
    }

    /// <summary>
    /// Uses the same enum-name lookup as performSetup.
    /// </summary>
    private bool checkIsUnlocked()
    {
        string skillName = System.Enum.GetName(typeof(skillBaseClass.skillTypes), skillType);

        if (gameController.retreiveSkillIsUnlocked(skillName))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The argument is passed straight through as the hide flag, so true hides the indicators.
    /// </summary>
    public void dontShowSelectionIndicator(bool show)
    {
        hideSkillIndicator(show);
    }

    /// <summary>
    /// Two passes decide the selection indicator. First, an activeSkill tile for the current active
    /// skill registers itself with the controller and shows its indicator, and every other tile
    /// hides it. Second, the controller's selected button can override that result. The padlock is
    /// then matched to lock state.
    /// </summary>
    public void updateElements()
    {
        if (skillType == skillController.currentActiveSkill && buttonEventType == skillEventType.activeSkill)
        {
            if (skillCtrl != null)
            {
                skillCtrl.SetIsSelectedSkill(this);
            }
            
            dontShowSelectionIndicator(false);
        }
        else
        {
            dontShowSelectionIndicator(true);
        }

        // Uses skillCtrl without a check and relies on performSetup having set it.
        if (skillCtrl.selectedActiveSkillButton == null)
        {
            hideSkillIndicator(true);
        }
        else if (skillType == skillCtrl.selectedActiveSkillButton.skillType)
        {
            // The selected button has this tile's type. The scroller's selection moves to that
            // button's list item and this tile shows its indicator. If the selected button has a
            // different type, the first pass's result stands.
            UIListItem uiListControl = skillCtrl.selectedActiveSkillButton.transform.GetComponent<UIListItem>();
            skillCtrl.skillItemsScroller.SelectedItem = uiListControl;

            hideSkillIndicator(false);
        }

        if (checkIsUnlocked() == true)
        {
            padlockImage.Hide(true);
        }
        else
        {
            padlockImage.Hide(false);
        }
    }
}
