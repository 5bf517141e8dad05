/*
 * Drives a tutorial overlay that explains gear, one step per EventCycleItem call. Start darkens
 * the background, records the panel's resting position and parks the panel off to the side. Each
 * step hides all icon groups and advances displayStage. It then either shows a page, sliding the
 * panel in with a sound and a fading tap prompt, or, once the stage reaches 1, shows the merchant
 * prompt and dismisses the parent panel. On the hats page, icons bounce in one after another
 * through BounceInGearIcons.
 */
using UnityEngine;
using System.Collections.Generic;

public class tutorialGearInfoPrompts : MonoBehaviour {

	public UIButton backgroundRef;
	public GameObject GearStashIntroIconsRef, HatIconsRef,ParchmentIconsRef,ProvisionsIconsRef;

	public SpriteText TitleTextRef;
	public SpriteText DescTextRef;
	public SpriteText DescBottomTextRef;
	//
	public SpriteText messageTapToUnPauseTxtRef;
	public UIPanel parentPanelRef;

	public AudioClip Audio_MessageBounceClip;
	public GameObject promptPanelRef;
	public EZScreenPlacement messageTapContinueHolderRef;
	private Vector3 restingPanelPos;
	private float edge = 250f; //sets the distance away to display it off screen while animating in
	/// <summary>
	/// The stage starts at -1, so the first EventCycleItem call moves to stage 0, the hats page,
	/// and the second call reaches 1 and closes the prompt.
	/// </summary>
	private int displayStage = -1;

	public List<GameObject> iconsToBounceIn = new List<GameObject> (4);



	// Use this for initialization
	void Start () {
		// Black at 60% alpha dims the scene behind the prompts.
		backgroundRef.SetColor(new Color(0f, 0f, 0f, 0.6f));
		
		//set up some initial values
		restingPanelPos = promptPanelRef.transform.localPosition;
		// Vector3.left * -250 is (250, 0, 0), so the panel starts 250 units to the right of its
		// local origin.
		promptPanelRef.transform.localPosition = Vector3.left * -(edge);
	}

	void OnEnable(){

	}

	void OnDisable(){
		// Stops the tap prompt fade and any background animation so they don't keep running while
		// the object is disabled.
		EZAnimator.instance.Stop(messageTapToUnPauseTxtRef);
		EZAnimator.instance.Stop(backgroundRef);
	}

	//wrapper button event, launched by timer
	public void startCycleItems (){
		EventCycleItem ();
	}

	public void EventCycleItem(){
		// Any slide or fade still running from the previous step is stopped before the new one
		// starts from a fixed position.
		EZAnimator.instance.Stop(promptPanelRef);
		EZAnimator.instance.Stop(messageTapToUnPauseTxtRef);

		GearStashIntroIconsRef.SetActive(false);
		HatIconsRef.SetActive(false);
		ParchmentIconsRef.SetActive(false);
		ProvisionsIconsRef.SetActive(false);
	
		displayStage++;	

		// Reaching stage 1 ends the sequence: the merchant prompt is shown and the parent panel is
		// dismissed, and no sound or slide plays.
		if(displayStage >= 1){
		//		back to store display and controls
			itemStashController.instance.showMerchantCTA(); //start the second update

			parentPanelRef.Dismiss();
		}else{
			switch(displayStage){
				case 10:	//gear stash intro
					GearStashIntroIconsRef.SetActive(true);
					TitleTextRef.Text = "evdanor's stash".ToUpper();
					string descStr10 	= "[#FFFFFF]As Evdanor explores the canyon he will find exciting gear which he stores within his stash.";
					string descBottomStr10  = "[#D8B362]Gear is available in four different types: [#980000]Hats, [#006DFF]Parchments, [#247E00]Charms [#D8B362]and [#FFFFFF]Investments. [#D8B362]Explore the multitude of combinations that will make each escapade through the canyon unique.";
					DescTextRef.Text 	 = descStr10;
					DescBottomTextRef.Text = descBottomStr10;
				break;

				// The hats page shows only icons. The three text fields are switched off, and the
				// icons animate in.
				case 0:		// hats
					HatIconsRef.SetActive(true);
					TitleTextRef.gameObject.SetActive(false);
					DescTextRef.gameObject.SetActive(false);
					DescBottomTextRef.gameObject.SetActive(false);

					BounceInGearIcons();
				break;
				case 2:		// parchs
					ParchmentIconsRef.SetActive(true);
					TitleTextRef.Text = "parchments".ToUpper();
					string descStr2 	= "[#FFFFFF]Super powerful gear that will give Evdanor awesome benefits for a single run.";
					string descBottomStr2  = "[#D8B362]Parchments will only last a single run, regardless of how long Evdanor survives on that particular dash.";
					DescTextRef.Text 	 = descStr2.ToUpper();
					DescBottomTextRef.Text= descBottomStr2.ToUpper();
				break;
				case 3:		// charms
					TitleTextRef.Text = "charms".ToUpper();
					string descStr3 	= "[#FFFFFF]Mystical items of dubious supernatural worth that have diverse effects on the run.";
					string descBottomStr3  = "[#D8B362]Each charm will add a new slant to the canyon run. Some give Evdanor the extra edge that he needs to conquer the canyon and those dastardly bandits, others doing just plain strange things.";
					DescTextRef.Text 	 = descStr3.ToUpper();
					DescBottomTextRef.Text= descBottomStr3.ToUpper();
				break;
				case 4:		//provisions
					ProvisionsIconsRef.SetActive(true);
					TitleTextRef.Text = "Investments".ToUpper();
					string descStr4 	= "[#FFFFFF]These give Evdanor the opportunity to unlock high quality specialist gear from the merchant. ";
					string descBottomStr4  = "[#D8B362]By acquiring investments, the merchant is able to stock the top level gear that will give Evdanor an added edge in his struggle against the canyon and the bandits.";
					DescTextRef.Text 	 = descStr4.ToUpper();
					DescBottomTextRef.Text= descBottomStr4.ToUpper();
				break;
			}
			
			//helper well@!
			gameController.instance.PlayOneShotAtPoint(Audio_MessageBounceClip, Camera.main.transform.position,1);
			
			//pause text icon
			FadeText.Do(messageTapToUnPauseTxtRef, EZAnimation.ANIM_MODE.FromTo, new Color(251/255f,232/255f,203/255f), new Color(171f/255f,131f/255f,70/255f), new EZAnimation.Interpolator(EZAnimation.sinusInOut), -0.6f, 0f, null, null);
			
			//show gear prompt		
			Vector3 newPos1 	= Vector3.left * -(edge);
			// The slide starts 250 units to the right at height 13 and springs to x 0 over 0.8
			// seconds. Its z comes from the resting position recorded in Start, so Start must have
			// run first.
			newPos1.y 			= 13f;
			newPos1.z 			= restingPanelPos.z;

			Vector3 fin1Pos 	= new Vector3( 0f, 13f, newPos1.z);

			promptPanelRef.transform.localPosition = newPos1;

			AnimatePosition.Do(promptPanelRef, EZAnimation.ANIM_MODE.FromTo, newPos1, fin1Pos, new EZAnimation.Interpolator(EZAnimation.spring), 0.8f, 0f, null, null);



		}
	}

	void BounceInGearIcons(){
		for (int i = 0; i < iconsToBounceIn.Count; i++) { //iterate the icons
			GameObject iconref = iconsToBounceIn[i];

			// Icon groups start 0.3 seconds apart, the first at 0.3 seconds and the fourth at 1.2
			// seconds.
			float startTime = 0.3f * (i + 1);

			//and through the child controls to create another cascading effect - starting relative to the group effect
			if(iconref.transform.childCount > 0){

				// peak counts only children that have a UIButton, so each button waits 0.1 seconds
				// longer than the one before. For example, three buttons on the second icon start
				// at 0.6, 0.7 and 0.8 seconds.
				int peak 		= 0;
				float waitTime 	= 0.1f; //wait a little bit til it does the sequential child effect

				foreach (Transform childOFIcon in iconref.transform){
					//making sure no buttons have been used already as they may interfere with the first button up
					UIButton checkChildCompatibility = childOFIcon.GetComponent<UIButton>();
					//we have a button to work with
					if(checkChildCompatibility != null){
						// Each button is scaled to zero first, so the bounce grows it from nothing
						// to full size over 0.7 seconds. Children without a UIButton keep their
						// scale and are not animated.
						childOFIcon.localScale = Vector3.one * 0; 
						
						AnimateScale.Do(childOFIcon.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one,  new EZAnimation.Interpolator( EZAnimation.bounceOut ), 0.7f, startTime + (waitTime * peak), null, null);

						peak++;
					}

				}
			}else{
				// An icon with no children bounces in as a whole at its group's start time.
				iconref.transform.localScale = Vector3.one * 0; 
				
				AnimateScale.Do(iconref.gameObject, EZAnimation.ANIM_MODE.To, Vector3.one,  new EZAnimation.Interpolator( EZAnimation.bounceOut ), 0.7f, startTime, null, null);
			}
		}


	}
}
