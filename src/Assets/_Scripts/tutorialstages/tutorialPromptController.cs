/*
 * Runs the tutorial's on-screen prompts: a message with one matching image from imageList,
 * bounce-in and fade animations, pause and tap-to-continue handling, and the intro and
 * end-of-tutorial sequences. showMessage picks the image and stores it in activeImage and
 * activeImagePulse, and the bounce, fade, rotation and reset methods then act on those fields.
 * Animation callbacks chain the steps: a bounce start plays a sound, and a bounce end either
 * starts a pulse or pauses the round through EventManager and shows the tap-to-continue prompt. A
 * later touch handler unpauses the round. resetPrompt restores text, touch areas, scale and color
 * and hides everything; it runs at the start of each new prompt and when a fade completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class tutorialPromptController : MonoBehaviour
{
    /// <summary>
    /// Pairs an image type with the icon shown for it and an optional object that pulses after a
    /// non-pausing bounce ends; showMessage uses the first entry whose type matches and whose icon
    /// is set.
    /// </summary>
    [System.Serializable]
    public class PrefabTurtorialImage
    {
        public tutorialStageManager.tutorialImageList imageType;
        public GameObject imageIcon;
		public GameObject imagePulseIcon;
    }
    /// <summary>
    /// Order matters: Start and the skill methods read entries by fixed index (1, 5 and 7), so the
    /// list needs at least eight entries or those calls throw; the 10 is only the initial capacity.
    /// </summary>
    public List<PrefabTurtorialImage> imageList = new List<PrefabTurtorialImage>(10);

    public AudioClip Audio_MessageIntroBounceClip;
    public AudioClip Audio_MessageBounceClip;
    public AudioClip Audio_TutorialEndClip;

    public SpriteText messageTxtRef;
    public SpriteText titleTxtRef;
    public SpriteText guideTipsTxtRef;
    /// <summary>
    /// The text of this field also acts as state: BounceEndPauseDelegate enables the pause-clear
    /// area only while it reads "TAP TO CONTINUE", showSkillActivateHitArea changes it, and
    /// resetPrompt restores it.
    /// </summary>
    public SpriteText messageTapToUnPauseTxtRef;
    public SpriteText messageTapToUnPauseDROPTxtRef;
    public EZScreenPlacement messageTapContinueHolderRef;

    public UIButton	IntroImage;
    public UIButton	IntroImageTxtA;
    public UIButton	IntroImageTxtB;

    public UIButton	endItemsImage;
    public UIButton	endItemsTxt;
    public UIButton	endCardsImage;
    public UIButton	endCardsTxt;
    public UIButton	endCompleteTxt;

    /// <summary>
    /// Three separate input areas: touchArea dismisses the end screen, touchAreaPauseClear resumes
    /// an ordinary pause, and touchAreaSkillActivate resumes a pause by firing the skill; each is
    /// disabled, deactivated and hidden together when not wanted.
    /// </summary>
    public UIButton touchArea;
    public UIButton touchAreaPauseClear;
    public UIButton touchAreaSkillActivate;

    /// <summary>
    /// Set only by showMessage and not cleared by hideMessage or resetPrompt, so later bounce, fade
    /// and rotation calls act on the last matched image until another match replaces it.
    /// </summary>
    private GameObject activeImage;
	private GameObject	activeImagePulse;
	
	/// <summary>
	/// Captured at the end of Start; each pause moves both tap texts back to this position plus
	/// tapContMsgOffset on x, e.g. start x 10 with offset 25 gives x 35.
	/// </summary>
	private Vector3 tapContMsgStartPos = new Vector3();
	private float tapContMsgOffset = 0.0f;

    public UIButton			ThumbTapHintRef;
    public SpriteText		ThumbTapHintTextARef;
    public SpriteText		ThumbTapHintTextBRef;

    public GameObject AlternativeSkillPrompts;
	
	
    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Hides the hint and every touch area first, so nothing is tappable or visible until a
        // prompt asks for it.
        hideThumbHint();
        
        AlternativeSkillPrompts.SetActive(false);

        touchArea.controlIsEnabled = false;
        touchArea.gameObject.SetActive(false);
        touchArea.Hide(true);

        // Hit spots for pause skill...
        touchAreaPauseClear.controlIsEnabled = false;
        touchAreaPauseClear.gameObject.SetActive(false);
        touchAreaPauseClear.Hide(true);

        touchAreaSkillActivate.controlIsEnabled = false;
        touchAreaSkillActivate.gameObject.SetActive(false);
        touchAreaSkillActivate.Hide(true);
		
		//move skill icon to screen position left, bottom
		Transform skillPlaceholder = 
			imageList[5].imageIcon.transform.Find("F_imagePlacer");
		// Each placement is given the camera tagged EzGUICamera, updated, then positioned on
		// screen; the same three calls are repeated for every placed object below.
		EZScreenPlacement skillPlEZ = skillPlaceholder.GetComponent<EZScreenPlacement>();
		Camera cam = GameObject.FindWithTag("EzGUICamera").GetComponent<Camera>();
		skillPlEZ.SetCamera(cam);
		skillPlEZ.UpdateCamera();
		skillPlEZ.PositionOnScreen();

		//Move the tilt icon outside of the tutorial game view...right, bottom
		EZScreenPlacement tlEZ = 
			imageList[7].imageIcon.transform.parent.GetComponent<EZScreenPlacement>();
		tlEZ.SetCamera(cam);
		tlEZ.UpdateCamera();
		tlEZ.PositionOnScreen();

		EZScreenPlacement swEZ = 
			imageList[1].imageIcon.transform.parent.GetComponent<EZScreenPlacement>();
		swEZ.SetCamera(cam);
		swEZ.UpdateCamera();
		swEZ.PositionOnScreen();


		//hint for tutorial
		EZScreenPlacement thtEZ = 
			ThumbTapHintRef.transform.parent.GetComponent<EZScreenPlacement>();
		thtEZ.SetCamera(cam);
		thtEZ.UpdateCamera();
		thtEZ.PositionOnScreen();
		
		//place holder in roundGame
		messageTapContinueHolderRef.SetCamera(cam);
		messageTapContinueHolderRef.UpdateCamera();
		messageTapContinueHolderRef.PositionOnScreen();
		// Read after all placements above have run; it is the base position that
		// BounceEndPauseDelegate restores.
		tapContMsgStartPos = messageTapToUnPauseTxtRef.transform.localPosition;
    }
	
	/// <summary>
	/// Stops any animation already on the hint before starting the alpha loop from 0.2 to 0.6,
	/// which runs with a negative duration, so repeated calls restart one fade rather than stacking
	/// several; the two texts get fixed alphas of 0.8 and 0.5.
	/// </summary>
	public void showThumbHint(bool intro)
	{
		ThumbTapHintRef.gameObject.SetActive(true);
		ThumbTapHintRef.Hide(false);
		
		ThumbTapHintTextARef.gameObject.SetActive(true);
		ThumbTapHintTextARef.Hide(false);
		
		ThumbTapHintTextBRef.gameObject.SetActive(true);
		ThumbTapHintTextBRef.Hide(false);
		
		EZAnimator.instance.Stop(ThumbTapHintRef);
		
    	FadeSpriteAlpha.Do(  
						ThumbTapHintRef,
                        EZAnimation.ANIM_MODE.FromTo,
						new Color(1.00f, 1.00f, 1.00f, 0.2f),
						new Color(1.00f, 1.00f, 1.00f, 0.6f),
						EZAnimation.sinusInOut,
                        -1.6f,
                        0f,
                        null,
                        null);

		ThumbTapHintTextARef.SetColor(new Color(1.00f, 1.00f, 1.00f, 0.8f));
		ThumbTapHintTextBRef.SetColor(new Color(1.00f, 1.00f, 1.00f, 0.5f));
	}
	
	/// <summary>
	/// Stops the fade that showThumbHint started, then hides and deactivates the hint and both
	/// texts.
	/// </summary>
	public void hideThumbHint()
	{
		EZAnimator.instance.Stop(ThumbTapHintRef);
		ThumbTapHintRef.Hide(true);
		ThumbTapHintRef.gameObject.SetActive(false);
		
		ThumbTapHintTextARef.gameObject.SetActive(false);
		ThumbTapHintTextARef.Hide(true);
		
		ThumbTapHintTextBRef.gameObject.SetActive(false);
		ThumbTapHintTextBRef.Hide(true);
	}
	
	/// <summary>
	/// Takes effect only at the next BounceEndPauseDelegate, which is where the offset is applied.
	/// </summary>
	public void setTapContinueOffset ( float offset )
	{
		tapContMsgOffset = offset;
	}
	
	/// <summary>
	/// Hides each image icon and, recursively, every UIButton beneath it, then all five text
	/// fields; it stops no animations and leaves activeImage set, since resetPrompt does the
	/// stopping.
	/// </summary>
	public void hideMessage()
	{
		//hideImages
		for (int i = 0; i < imageList.Count; i++)
		{
			if (imageList[i] != null)
				if (imageList[i].imageIcon != null)
				{
					UIButton iconBtn = imageList[i].imageIcon.GetComponent<UIButton>();
					if ( iconBtn != null)
						iconBtn.Hide(true);
					
					if ( imageList[i].imageIcon.transform.childCount > 0)
					{
						hideChildren(true, imageList[i].imageIcon);
					}
				}
		}

		messageTxtRef.Hide(true);
		titleTxtRef.Hide(true);
		guideTipsTxtRef.Hide(true);
		messageTapToUnPauseTxtRef.Hide(true);
		messageTapToUnPauseDROPTxtRef.Hide(true);
	}
	
	/// <summary>
	/// Depth-first walk: a child without a UIButton is skipped itself but its own children are
	/// still visited.
	/// </summary>
	private void hideChildren ( bool hide, GameObject parent )
	{
		foreach (Transform childItem in parent.transform)
		{
			UIButton iconBtn = childItem.GetComponent<UIButton>();
			if ( iconBtn != null)
				iconBtn.Hide(hide);
			
			if (childItem.childCount > 0)
				hideChildren ( hide , childItem.gameObject );
		}
	}

	/// <summary>
	/// An empty msg leaves the title as it was, hidden or not; a null msg is not equal to
	/// string.Empty and so passes the check.
	/// </summary>
	public void showTitleMessage ( string msg )
	{
        if (msg != string.Empty)
        {
			titleTxtRef.Hide(false);
			titleTxtRef.SetColor(Color.white);
			titleTxtRef.Text = msg;
		}
	}
	
    /// <summary>
    /// resetPrompt runs first and hides every image, so only the matched image is shown afterwards.
    /// The search stops at the first entry with a matching type and a non-null icon. With none, or
    /// when nothing matches, activeImage keeps its previous value. An empty msg shows no message
    /// text.
    /// </summary>
    public void showMessage ( string msg, tutorialStageManager.tutorialImageList image ) 
    {
        resetPrompt();

		if (image != tutorialStageManager.tutorialImageList.none)
		{
			for (int i = 0; i < imageList.Count; i++)
			{
				if (imageList[i] != null)
					if (imageList[i].imageType == image)
						if (imageList[i].imageIcon != null)
						{
							UIButton iconBtn = imageList[i].imageIcon.GetComponent<UIButton>();
							if ( iconBtn != null)
								iconBtn.Hide(false);
							if ( imageList[i].imageIcon.transform.childCount > 0)
							{
								hideChildren(false, imageList[i].imageIcon);
							}
							
							activeImage = imageList[i].imageIcon;
							if (imageList[i].imagePulseIcon != null)
								activeImagePulse = imageList[i].imagePulseIcon;
							break;
						}
			}
		}
			
        if (msg != string.Empty)
        {
            messageTxtRef.Hide(false);
            messageTxtRef.SetColor(Color.white);
            messageTxtRef.Text = msg;
		}
    }

    /// <summary>
    /// Fades the title's alpha to zero; when it finishes, completeFade calls resetPrompt, so fading
    /// the title also clears the whole prompt.
    /// </summary>
    public void setTitleFadeOut(float delay, float duration)
    {
    	FadeText.Do(titleTxtRef,
                        EZAnimation.ANIM_MODE.To, 
                        new Color(1.00f, 1.00f,1.00f,0f),
                        EZAnimation.linear,
                        duration,
                        delay,
                        null, completeFade );
    }
    /// <summary>
    /// The image fade starts 0.01 s before the text fade. For example, delay 1 and duration 0.5
    /// fade the image over 1.0–1.5 s and the text over 1.01–1.51 s, then reset the prompt. Only a
    /// childless image is faded; an image with parts is simply hidden by the reset.
    /// </summary>
    public void setFadeOut(float delay, float duration)
    {
    	FadeText.Do(messageTxtRef,
                        EZAnimation.ANIM_MODE.To, 
                        new Color(1.00f, 1.00f,1.00f,0f),
                        EZAnimation.linear,
                        duration,
                        delay + 0.01f,
                        null, completeFade );

        if (activeImage != null)
        if (activeImage.transform.childCount < 1)
        	FadeSprite.Do(activeImage.GetComponent<UIButton>(), EZAnimation.ANIM_MODE.To, 
                        new Color(1.00f, 1.0f, 1.00f, 0f),
						EZAnimation.linear,
                        duration,
                        delay,
                        null, null );
    }

    /// <summary>
    /// Convenience overloads: the defaults are no pause and animating children separately (1); any
    /// other int value animates the image as a single object.
    /// </summary>
    public void setBounceInScale()
    {
		setBounceInScale(false, 1);
    }
	
	public void setBounceInScale(int animateChildrenSeperate)
	{
		setBounceInScale(false, animateChildrenSeperate);
	}
	
    public void setBounceInScale(bool addPuaseGameDelegate)
    {
		setBounceInScale(addPuaseGameDelegate, 1);
    }
	
	/// <summary>
	/// Each child with a UIButton shrinks to 0.4 and bounces back to 1 over 0.7 s, staggered by 0.3
	/// s. Three button children get delays of 0, 0.3 and 0.6. The first child plays the bounce
	/// sound. i counts only button children but is compared with the total child count, so the
	/// pause callback goes on the last child only when every child has a UIButton. The first-child
	/// branch takes priority over the last-child branch.
	/// </summary>
	public void setBounceInScale(bool addPuaseGameDelegate, int animateChildrenSeperate)
	{
        if (activeImage != null)
        {
			if (animateChildrenSeperate == 1)
			{
				if (activeImage.transform.childCount > 0)
				{
					int i = 0;
					float childDelay = 0.3f;
					foreach (Transform childItem in activeImage.transform)
					{
						UIButton iconBtn = childItem.GetComponent<UIButton>();
						if ( iconBtn != null)
						{
							childItem.localScale = Vector3.one * 0.40f;
							if (i == 0) //bounce sound
							{
								AnimateScale.Do(childItem.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, 
								EZAnimation.bounceOut,
								0.7f, childDelay * i, BounceStartDelegate, null);
							}
							else if (i == (activeImage.transform.childCount -1) && addPuaseGameDelegate)
							{
        						AnimateScale.Do(childItem.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one,
        						EZAnimation.bounceOut,
        						0.7f, childDelay * i, null, BounceEndPauseDelegate);
							}
							else
							{
        						AnimateScale.Do(childItem.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one,
        						EZAnimation.bounceOut,
        						0.7f, childDelay * i, null, null);
							}
							i++;
						}
					}
				}
				else
				{
					// A childless image bounces from 0.4 to 1; its end callback either pauses the
					// round or starts the pulse.
					activeImage.transform.localScale = Vector3.one * 0.40f;
					
					if (addPuaseGameDelegate)
					{
        				AnimateScale.Do(activeImage.gameObject, EZAnimation.ANIM_MODE.To, 
								Vector3.one, 
								EZAnimation.bounceOut,
								0.7f, 0f, BounceStartDelegate, BounceEndPauseDelegate);
					}
					else
					{
        				AnimateScale.Do(activeImage.gameObject, EZAnimation.ANIM_MODE.To, 
								Vector3.one, 
								EZAnimation.bounceOut,
								0.7f, 0f, BounceStartDelegate, BounceEndDelegate);
					}			
				}
			}
			else
			{
				// Any value other than 1 scales the whole image as one object, even when it has
				// children.
				activeImage.transform.localScale = Vector3.one * 0.40f;
				if (addPuaseGameDelegate)
				{
        			AnimateScale.Do(activeImage.gameObject, EZAnimation.ANIM_MODE.To, 
							Vector3.one, 
							EZAnimation.bounceOut,
							0.7f, 0f, BounceStartDelegate, BounceEndPauseDelegate);
				}
				else
				{
        			AnimateScale.Do(activeImage.gameObject, EZAnimation.ANIM_MODE.To, 
							Vector3.one, 
							EZAnimation.bounceOut,
							0.7f, 0f, BounceStartDelegate, BounceEndDelegate);
				}			
			}
		}
	}
	
	//Intro sounds
	void BounceIntroStartDelegate(EZAnimation anim)
	{
    	// The string must match the coroutine's method name exactly.
    	StartCoroutine ("IntroBounceSoundDelay");
	}
	
    /// <summary>
    /// Plays the intro sound 2.2 s after the intro image's animation reports its start.
    /// </summary>
    private IEnumerator IntroBounceSoundDelay ()
    {
        yield return new WaitForSeconds(2.2f);
		gameController.instance.PlayOneShotAtPoint(Audio_MessageIntroBounceClip,
    	    						Camera.main.transform.position , 1.0f);
    }

	/// <summary>
	/// Shared start callback for the bounce-ins and the end-screen slides; it plays at the main
	/// camera's position.
	/// </summary>
	void BounceStartDelegate(EZAnimation anim)
	{
		gameController.instance.PlayOneShotAtPoint(Audio_MessageBounceClip,
        							Camera.main.transform.position , 1.0f);
	}
    /// <summary>
    /// Non-pausing bounces end by starting the pulse on activeImagePulse.
    /// </summary>
    void BounceEndDelegate(EZAnimation anim)
    {
        pulseImageIcon();
    }
    
    /// <summary>
    /// Pauses the round, then enables the pause-clear area only for the plain tap prompt; once
    /// showSkillActivateHitArea has changed the text, the skill area takes input instead.
    /// </summary>
    void BounceEndPauseDelegate(EZAnimation anim)
    {
        cameraController.forceMusicPlayOnPause = true;
        EventManager.instance.DispatchOnPauseRound();
        
		if (messageTapToUnPauseTxtRef.Text == "TAP TO CONTINUE")
		{
			touchAreaPauseClear.controlIsEnabled = true;
	        touchAreaPauseClear.gameObject.SetActive(true);
	        touchAreaPauseClear.Hide(false);	
		}
	        
	    messageTapToUnPauseTxtRef.Hide(false);
	    messageTapToUnPauseDROPTxtRef.Hide(true); 

		//Reset text to origganl position after pause.
		//as it could have been altered with skill activation
		
		Vector3 tmp = tapContMsgStartPos;
		// Both tap texts return to the captured start plus offset, because skill activation may
		// have moved them.
		messageTapToUnPauseTxtRef.transform.localPosition = 
				new Vector3 ( tmp.x + tapContMsgOffset, tmp.y, tmp.z);
		messageTapToUnPauseDROPTxtRef.transform.localPosition = 
				new Vector3 ( tmp.x + tapContMsgOffset, tmp.y, tmp.z);
		
		// Running animations are ended and scale is forced to one before a new color loop starts,
		// so loops from earlier pauses don't pile up.
		EZAnimator.instance.End(messageTapToUnPauseTxtRef.gameObject);
		messageTapToUnPauseTxtRef.gameObject.transform.localScale = Vector3.one;
		EZAnimator.instance.End(messageTapToUnPauseDROPTxtRef.gameObject);
		messageTapToUnPauseDROPTxtRef.gameObject.transform.localScale = Vector3.one;
		
		aniamteTapToContinueText();

        pulseImageIcon();
    }
	
	private void aniamteTapToContinueText()
	{
    // Loops the text color between two tones with a negative duration; callers end the previous
    // animation before calling this.
    FadeText.Do(  messageTapToUnPauseTxtRef,
                        EZAnimation.ANIM_MODE.FromTo, 
						new Color(0.9843137f, 0.9098039f, 0.79607844f),	//"FBE8CB"
						new Color(0.67058825f, 0.5137255f, 0.27450982f),	//"AB834E"
						EZAnimation.sinusInOut,
                        -0.6f,
                        0f,
                        null,
                        null);
	}
	
    private void pulseImageIcon()
    {
    	// Does nothing when no matched entry has supplied a pulse object; otherwise the scale
    	// loops between 1 and 1.1.
    	if (activeImagePulse != null)
    		AnimateScale.Do(  
                        activeImagePulse.gameObject,
                        EZAnimation.ANIM_MODE.FromTo,
                        Vector3.one,
                        Vector3.one * 1.1f,
                        EZAnimation.sinusInOut,
                        -0.4f,
                        0f,
                        null,
                        null);
    }
    
    /// <summary>
    /// Needs activeImage to contain F_imagePlacer/F_MadnessImage, F_MadnessImageTxt and
    /// F_MadnessImageHead; Find returns null when one is missing, and the next use then throws.
    /// </summary>
    public void setBounceInMadnessMessageScale()
    {
		setBounceInMadnessMessageScale(false);
    }
    
    public void setBounceInMadnessMessageScale(bool addPuaseGameDelegate)
    {
        if (activeImage != null)
        {
	        Transform MadnessIcon = activeImage.transform.Find("F_imagePlacer").Find("F_MadnessImage");
	        Transform MadnessIconTxt = activeImage.transform.Find("F_MadnessImageTxt");

	        // The icon is held at zero scale until its 1 s delay ends, then jumps to 0.4 and
	        // bounces to 1. Its end pauses the round. The text bounces from 0.8 at once, and both
	        // start callbacks play the bounce sound.
	        MadnessIcon.localScale = Vector3.one * 0.0f;

			MadnessIconTxt.localScale = Vector3.one * 0.80f;

        	AnimateScale.Do(MadnessIcon.gameObject, EZAnimation.ANIM_MODE.FromTo, 
							Vector3.one * 0.40f,
							Vector3.one, 
							EZAnimation.bounceOut, 0.7f, 1.0f, BounceStartDelegate, BounceEndPauseDelegate);

        	AnimateScale.Do(MadnessIconTxt.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, 
							EZAnimation.bounceOut, 0.7f, 0f, BounceStartDelegate, null);

	        // The head loops its scale between 0.9 and 1 and is shaken about the z axis alongside.
	        Transform MadnessIconHead = activeImage.transform.Find("F_MadnessImageHead");
	        MadnessIconHead.localScale = Vector3.one * 0.80f;
        	AnimateScale.Do(MadnessIconHead.gameObject, EZAnimation.ANIM_MODE.FromTo, 
							Vector3.one * 0.90f, 
							Vector3.one, 
							EZAnimation.linear, 
							-0.5f, 0, null, null);
        	
        	
        	ShakeRotation.Do(MadnessIconHead.gameObject, 
						new Vector3( 0, 0, 7f), 5.2f, -1f, 0f, null, null);
		}
    }
	
	public void setRotation ( float angle )
	{
		// An angle of zero is ignored, and only a childless image is rotated; resetPrompt restores
		// scale and color but not rotation.
		if ( activeImage != null && angle != 0f)
		{
			if ( activeImage.transform.childCount < 1)
				activeImage.transform.localRotation = Quaternion.AngleAxis ( angle, Vector3.forward);
		}
	}
	
	public void showSkillActivateHitArea ()
	{
		// Moves input from the pause-clear area to the skill area, and changes the prompt text.
		// Because BounceEndPauseDelegate checks that text, calling this before a pausing bounce
		// ends keeps the pause-clear area off.
		touchAreaSkillActivate.controlIsEnabled = true;
		touchAreaSkillActivate.gameObject.SetActive(true);
		touchAreaSkillActivate.Hide(false);
		
		touchAreaPauseClear.controlIsEnabled = false;
		touchAreaPauseClear.gameObject.SetActive(false);
		touchAreaPauseClear.Hide(true);	

		messageTapToUnPauseTxtRef.Text = "TAP SKILL BUTTON\nTO CONTINUE";

		//move skill btn hit area left bottom
		EZScreenPlacement skillHitPlEZ = touchAreaSkillActivate.GetComponent<EZScreenPlacement>();
		Camera cam = GameObject.FindWithTag("EzGUICamera").GetComponent<Camera>();
		skillHitPlEZ.SetCamera(cam);
		skillHitPlEZ.UpdateCamera();
		skillHitPlEZ.PositionOnScreen();	
	}
	
	/// <summary>
	/// Toggles the entry at index 7 opposite to show.
	/// </summary>
	public void showSKillAltMessge ( bool show )
	{
		//hide left bottom empty btn
		imageList[7].imageIcon.SetActive(!show);

		//show alt message to tap anywhere
		if ( show == true && AlternativeSkillPrompts.activeSelf == false )
		{
			AlternativeSkillPrompts.SetActive(show);
			
			EZAnimator.instance.Stop(AlternativeSkillPrompts.gameObject);
		
        	AnimateScale.Do(  
                        AlternativeSkillPrompts.gameObject,
                        EZAnimation.ANIM_MODE.FromTo,
                        Vector3.one,
                        Vector3.one * 1.1f,
                        EZAnimation.sinusInOut,
                        -0.4f,
                        0f,
                        null,
                        null);		
		}
		else
		{
			AlternativeSkillPrompts.SetActive(show);			
		}
	}
	
	/// <summary>
	/// Sets white with the given alpha, calling SetColor only when the current alpha differs. The
	/// second block runs only while the alternative prompts are active.
	/// </summary>
	public void setSKillStageAlpha( float alph )
	{
        {
        	UIButton img = imageList[7].imageIcon.GetComponent<UIButton>();
        	if ( img != null)
            {
				if (img.color.a != alph)
				img.SetColor(new Color(1f, 1f, 1f, alph));
				
				if (img.transform.childCount > 0)
    			foreach (Transform childItem in activeImage.transform)
    			{
					UIButton iconBtn = childItem.GetComponent<UIButton>();
					if (iconBtn.color.a != alph)
						iconBtn.SetColor(new Color(1f, 1f, 1f, alph));
				}
			}
		}


        if (AlternativeSkillPrompts.activeSelf)
        {
        	UIButton img = AlternativeSkillPrompts.GetComponent<UIButton>();
        	if ( img != null)
            {
				if (img.color.a != alph)
				img.SetColor(new Color(1f, 1f, 1f, alph));
				
				if (img.transform.childCount > 0)
    			foreach (Transform childItem in AlternativeSkillPrompts.transform)
    			{
					UIButton iconBtn = childItem.GetComponent<UIButton>();
					if (iconBtn.color.a != alph)
						iconBtn.SetColor(new Color(1f, 1f, 1f, alph));
				}
			}
		}
	}
	
    /// <summary>
    /// Completion callback for both text fades, so any finished fade resets the whole prompt.
    /// </summary>
    private void completeFade(EZAnimation anim)
    {
        resetPrompt();
    }

    /// <summary>
    /// Scales are zeroed first so each part stays invisible during its delay. The image jumps to
    /// 0.7 at 0.9 s and grows to 1 by 1.3 s. Text A bounces from 0.7 starting at 0.7 s. Text B
    /// bounces in from zero at 3.5 s.
    /// </summary>
    public void animateIntroStagePrompts()
    {
        resetPrompt();
        
        IntroImage.Hide(false);
        IntroImageTxtA.Hide(false);
        IntroImageTxtB.Hide(false);

        IntroImage.transform.localScale = Vector3.one * 0f;
        
    	AnimateScale.Do(IntroImage.gameObject, EZAnimation.ANIM_MODE.FromTo, 
    					Vector3.one * 0.7f,
						Vector3.one, 
						EZAnimation.linear, 
						0.4f, 0.9f, BounceIntroStartDelegate, null);


        IntroImageTxtA.transform.localScale = Vector3.one * 0.0f;
    	AnimateScale.Do(IntroImageTxtA.gameObject, EZAnimation.ANIM_MODE.FromTo, 
    					Vector3.one * 0.7f,
						Vector3.one,
						EZAnimation.bounceOut, 
						0.7f, 0.7f, null, null);

        IntroImageTxtB.transform.localScale = Vector3.one * 0.0f;
        AnimateScale.Do(IntroImageTxtB.gameObject, EZAnimation.ANIM_MODE.To, 
						Vector3.one, 
						EZAnimation.bounceOut, 
						0.7f, 3.5f, null, null);
    }
    

    /// <summary>
    /// Pauses the round and plays the end clip. touchArea is shown but stays disabled until
    /// TapContinueDelegate runs after the title animation, which ends at 1.8 + 0.5 = 2.3 s, so the
    /// screen can't be dismissed early.
    /// </summary>
    public void animateEndStagePrompts()
    {
        resetPrompt();


        cameraController.forceMusicPlayOnPause = true;
        EventManager.instance.DispatchOnPauseRound();
		gameController.instance.PlayOneShotAtPoint(Audio_TutorialEndClip,
        							Camera.main.transform.position , 1.0f);
        
        touchArea.controlIsEnabled = false;
        touchArea.gameObject.SetActive(true);
        touchArea.Hide(false);

        endItemsImage.Hide(false);
        endItemsTxt.Hide(false);
        endCardsImage.Hide(false);
        endCardsTxt.Hide(false);
        endCompleteTxt.Hide(false);
        

        // Items start 280 units left of their layout position and cards 280 units right, then
        // spring back over 0.8 s with delays of 0, 0.1, 1.1 and 1.5 s. An org x of 0 starts at
        // -280 or 280.
        float w = 280;
        float spd = 0.8f;
        
        Vector3 org = endItemsImage.transform.localPosition;
        Vector3 skewed = org + Vector3.left * w;
        endItemsImage.transform.localPosition = skewed;
        AnimatePosition.Do(endItemsImage.gameObject,
                    EZAnimation.ANIM_MODE.FromTo,
                    skewed,
                    org,
                    EZAnimation.spring,
                    spd,0f, BounceStartDelegate, null);

		org = endItemsTxt.transform.localPosition;
        skewed = org + Vector3.left * w;
        endItemsTxt.transform.localPosition = skewed;
        AnimatePosition.Do(endItemsTxt.gameObject,
                    EZAnimation.ANIM_MODE.FromTo,
                    skewed,
                    org,
                    EZAnimation.spring,
                    spd,0.1f, null, null);

		
		org = endCardsTxt.transform.localPosition;
        skewed = org + Vector3.right * w;
        endCardsTxt.transform.localPosition = skewed;
        AnimatePosition.Do(endCardsTxt.gameObject,
                    EZAnimation.ANIM_MODE.FromTo,
                    skewed,
                    org,
                    EZAnimation.spring,
                    spd,1.1f, null, null);

        
		org = endCardsImage.transform.localPosition;
        skewed = org + Vector3.right * w;
        endCardsImage.transform.localPosition = skewed;
        AnimatePosition.Do(endCardsImage.gameObject,
                    EZAnimation.ANIM_MODE.FromTo,
                    skewed,
                    org,
                    EZAnimation.spring,
                    spd,1.5f, BounceStartDelegate, null);
        
        // The completion text grows from zero to 1.35 over 2.3–2.5 s; the guide tips grow to 1
        // over 2.0–2.5 s.
        endCompleteTxt.transform.localScale = Vector3.zero;
    	AnimateScale.Do(endCompleteTxt.gameObject,
                    EZAnimation.ANIM_MODE.To, 
                    Vector3.one * 1.35f, 
					EZAnimation.linear, 
					0.2f, 2.3f, null, null);
        
        titleTxtRef.Text = "Now begin your Mad Dash!";
        messageTxtRef.Hide(true);
        titleTxtRef.Hide(false);
        titleTxtRef.SetColor(Color.white);
        titleTxtRef.transform.localScale = Vector3.zero;
    	AnimateScale.Do(titleTxtRef.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, 
						EZAnimation.spring, 
						0.5f, 1.8f, null, TapContinueDelegate);


        //guide tips
        guideTipsTxtRef.Hide(false);
        guideTipsTxtRef.transform.localScale = Vector3.zero;
    	AnimateScale.Do(guideTipsTxtRef.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one, 
						EZAnimation.spring, 
						0.5f, 2f, null, null);
    }


    /// <summary>
    /// Ends any animation on the tap text, sets its z to -8 and starts the color loop. Only now is
    /// touchArea enabled.
    /// </summary>
    void TapContinueDelegate(EZAnimation anim)
    { 	
        EZAnimator.instance.End(messageTapToUnPauseTxtRef.gameObject);
        messageTapToUnPauseTxtRef.Hide(false);
        Vector3 tmp = messageTapToUnPauseTxtRef.transform.localPosition;
        tmp.z = -8f;
        messageTapToUnPauseTxtRef.transform.localPosition = tmp;
		
		aniamteTapToContinueText();

        touchArea.controlIsEnabled = true;
    }

    /// <summary>
    /// Handler for the end-screen touch: clears the prompt, ends tutorial mode, then starts the
    /// resume text sequence.
    /// </summary>
    public void EventTouchHit()
    {

        resetPrompt();
        tutorialStageManager.instance.endTutorialMode();
        roundController.instance.ShowResumeTxtSequence ("GET READY", "GO!");
    }
    
    
    /// <summary>
    /// Counterpart of the pause in BounceEndPauseDelegate: stops the tap-text loops, disables both
    /// resume areas, hides the texts, then unpauses the round.
    /// </summary>
    public void EventTouchHitResume()
    {
		EZAnimator.instance.End(messageTapToUnPauseTxtRef.gameObject);
		EZAnimator.instance.End(messageTapToUnPauseDROPTxtRef.gameObject);
        
        touchAreaPauseClear.controlIsEnabled = false;
        touchAreaPauseClear.gameObject.SetActive(false);
        touchAreaPauseClear.Hide(true);
        
        
        messageTxtRef.Hide(true);
		messageTapToUnPauseTxtRef.Hide(true);
		messageTapToUnPauseDROPTxtRef.Hide(true);
		
		touchAreaSkillActivate.controlIsEnabled = false;
		touchAreaSkillActivate.gameObject.SetActive(false);
		touchAreaSkillActivate.Hide(true);
	
	    EventManager.instance.DispatchOnUnPauseRound();

    }
    
    /// <summary>
    /// Unpauses first, then fires the skill; tutorialStageManager.instance.activeTNTSKillInst must
    /// be set or the call throws.
    /// </summary>
    public void EventTouchHitSkill()
    {
    	EventTouchHitResume();
        
        touchAreaSkillActivate.controlIsEnabled = false;
        touchAreaSkillActivate.gameObject.SetActive(false);
        touchAreaSkillActivate.Hide(true);

        //cheap..as its just tut
        tutorialStageManager.instance.activeTNTSKillInst.activateSkill();
    }

    public void resetPrompt()
    {
    	    // The default text is restored first, so the next BounceEndPauseDelegate sees the
    	    // plain prompt again.
    	    messageTapToUnPauseTxtRef.Text = "TAP TO CONTINUE";
    
		    showSKillAltMessge( false );

            touchArea.controlIsEnabled = false;
            touchArea.Hide(true);
            touchArea.gameObject.SetActive(false);

			touchAreaPauseClear.controlIsEnabled = false;
			touchAreaPauseClear.gameObject.SetActive(false);
			touchAreaPauseClear.Hide(true);
			
			messageTapToUnPauseTxtRef.Hide(true);
			messageTapToUnPauseDROPTxtRef.Hide(true);
			
    	if (messageTxtRef != null)
    	{
            messageTxtRef.SetColor(Color.white);		//Needs to be here if need to cancel animation.
    		EZAnimator.instance.Stop(messageTxtRef);
    	}

		if (titleTxtRef != null)
    	{
	        titleTxtRef.SetColor(Color.white);		//Needs to be here if need to cancel animation.
    		EZAnimator.instance.Stop(titleTxtRef);
    	}

        if (activeImage != null)
        {
		    // A childless image gets its scale, animation and color reset. For an image with
		    // parts, only each button child's scale and animation are reset.
		    if ( activeImage.transform.childCount < 1)
		    {
		        activeImage.transform.localScale = Vector3.one;
				EZAnimator.instance.Stop(activeImage);
		        activeImage.GetComponent<UIButton>().SetColor(Color.white);
			}
			else
			{
				foreach (Transform childItem in activeImage.transform)
				{
					UIButton iconBtn = childItem.GetComponent<UIButton>();
					if ( iconBtn != null)
					{
						childItem.localScale = Vector3.one;
						EZAnimator.instance.Stop(childItem.gameObject);
					}
				}
			}
		}
        // Hiding comes last, after scales and colors are restored, so the next showMessage reveals
        // images at full size.
        hideMessage();
    }
	
}
