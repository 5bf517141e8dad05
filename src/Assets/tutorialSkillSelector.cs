/*
 * Drives the tutorial's skill-selection panel. On start it fills the skill name label with the
 * first name from the TNT skill details and shows the prompt. showPrompt hides or shows every
 * listed button and label together, and while shown it runs a pulsing scale animation on the
 * confirm button. EventSelectSKill activates the TNT skill, moves the tutorial stage manager to
 * sub-step 3, then hides and dismisses the panel.
 */
using UnityEngine;

public class tutorialSkillSelector : MonoBehaviour
{

	public UIPanel parentPanelRef;
	public UIButton background;
	public UIButton skillSelectorScreenShot;
	public UIButton panel;
	public UIButton icon;
	public UIButton confirmBtn;
	public SpriteText titleSubLabel;
	public SpriteText SKillNameLabel;
	public SpriteText titlePanelTxt;
	public SpriteText titleTxt;
	public bool showingPrompt;


	// Use this for initialization
	void Start()
	{
		skillBaseClass.Skilldata TNT_data = skillController.instance.collectSkillDetails(skillBaseClass.skillTypes.tnt);
		SKillNameLabel.Text = TNT_data.skillName[0];
		titleSubLabel.Text = "As you progress more skills will become available,\nSkills will also upgrade after each madness stage.";
		showPrompt(true);
	}

	public void showPrompt(bool show)
	{
		// Returns early when already in the requested state, so repeated calls do not restart the
		// confirm-button animation.
		if (showingPrompt != show)
		{
			showingPrompt = show;
			background.Hide(!show);
			skillSelectorScreenShot.Hide(!show);
			panel.Hide(!show);
			icon.Hide(!show);
			confirmBtn.Hide(!show);
			titleSubLabel.Hide(!show);
			SKillNameLabel.Hide(!show);
			titlePanelTxt.Hide(!show);
			titleTxt.Hide(!show);
			EZAnimator.instance.Stop(confirmBtn.gameObject);
			if (show)
			{
				AnimateScale.Do(confirmBtn.gameObject, EZAnimation.ANIM_MODE.FromTo, Vector3.one * 0.99f, Vector3.one * 1.15f, EZAnimation.sinusInOut, -0.5f, 0f, null, null);
			}
		}
	}

	public bool isPromptHidden()
	{
		// Visibility is read from the background button alone; this relies on showPrompt keeping
		// every element in step.
		return background.IsHidden();
	}

	public void EventSelectSKill()
	{
		skillController.instance.activateSpecificSkill(skillBaseClass.skillTypes.tnt);
		// Sub-step 3 is where the manager's skill stage shows its use-the-skill message and hit
		// area.
		tutorialStageManager.instance.setActiveSubStage(3);
		showPrompt(false);
		parentPanelRef.Dismiss();
	}

}
