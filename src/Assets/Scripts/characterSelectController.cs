/*
 * Shows three character models one at a time as a carousel driven by pointer input on the launch
 * button. Awake builds animators in step with characters and chestBones, so one index selects the
 * model, its animation hashes, its texts and its badge anchor. A horizontal swipe changes the
 * index with wrap-around and swaps the visible model and texts. A tap on index 0 opens the
 * character menu; the other entries play a tap animation and bounce the coming-soon badge, which
 * Update keeps pinned over the chest bone.
 */
using UnityEngine;
using System.Collections.Generic;

public class characterSelectController : MonoBehaviour
{
	
	public static characterSelectController instance;
	
	public UIButton ButtonLaunchCharacterScreenRef;
	public UIButton ComingSoonBadge;
	/// <summary>
	/// Set when a coming-soon character is selected and left as is on switching away; Update checks
	/// comingSoon before using it.
	/// </summary>
	private GameObject activeChestBone;
	
	public SpriteText characterTipTxt;
	public SpriteText characterNameTxt;
	public SpriteText characterFlavourTxt;
	public GameObject characterInfoHolder;
	private EZScreenPlacement characterInfoPlacer;
	
	public UIButton perksAvailableBUttonRef;
	private EZScreenPlacement comingSoonPlacer;
 
	public AudioClip Audio_Swipe;
	public AudioClip Audio_TapCritter;
	public AudioClip Audio_TapBandit;
	public AudioClip Audio_LaunchCharacterMenu;
	
	/// <summary>
	/// characters, animators and chestBones are parallel by index. Awake reads indices 0 to 2, so
	/// at least three characters are required.
	/// </summary>
	public List<GameObject> characters = new List<GameObject>(3);
	private List<animatorObject> animators = new List<animatorObject>(3);
	public List<GameObject> chestBones = new List<GameObject>(3);
	
	private int currentDisplayIndex = 0;
	
	/// <summary>
	/// wasSwipe is set during a drag and consumed on the next release or tap.
	/// </summary>
	private bool wasSwipe;
	private float swipeDelta;
	
	/// <summary>
	/// The hashes are of full state paths, so identical paths such as the three intros give
	/// identical values.
	/// </summary>
	int EvdanorIntro = Animator.StringToHash("Base Layer.Intro");
	int EvdanorIdle = Animator.StringToHash("Base Layer.IdleA");
	
	int BanditIntro = Animator.StringToHash("Base Layer.Intro");
	int BanditIdle = Animator.StringToHash("Base Layer.Idle");
	int BanditTap = Animator.StringToHash("Base Layer.Tap");
	
	int CritterIntro = Animator.StringToHash("Base Layer.Intro");
	int CritterIdle = Animator.StringToHash("Base Layer.Idle");
	int CritterTap = Animator.StringToHash("Base Layer.Tap");
	

	
	void Awake() {
		instance = this;
		
		animators = new List<animatorObject>(characters.Count);
		//display index 0 - always evdanor
		{
			Animator anim = characters[0].transform.GetComponent<Animator>();
			// Tap hash 0 and comingSoon false, since index 0 opens the menu instead of playing a
			// tap animation.
			animators.Add(new animatorObject(anim, EvdanorIntro, EvdanorIdle, 0, "Señor Evdanor", "the Not-so-Notorious Bandit", false));
		} 
		
		{
			Animator anim = characters[1].transform.GetComponent<Animator>();
			animators.Add(new animatorObject(anim, BanditIntro, BanditIdle, BanditTap, "Coming Soon", "the Double-Crossed Gunslinger", true));
		}
		{
			Animator anim = characters[2].transform.GetComponent<Animator>();
			animators.Add(new animatorObject(anim, CritterIntro, CritterIdle, CritterTap, "Coming Soon", "the Fiendish Escapee Number 90120", true ));
		}
	
		characterInfoPlacer = characterInfoHolder.transform.GetComponent<EZScreenPlacement>();
		
		Camera ezguicam = GameObject.FindWithTag("EzGUICamera").camera;
		characterInfoPlacer.SetCamera( ezguicam );
		
		comingSoonPlacer = ComingSoonBadge.transform.GetComponent<EZScreenPlacement>();
		comingSoonPlacer.SetCamera(ezguicam);
	}
	
	void Start () 
	{
		// Anchors the name panel 0.3 units below the first character's screen position.
		Vector3 screenpos = Camera.main.WorldToScreenPoint(characters[0].transform.position + (Vector3.up * -0.3f));
		characterInfoPlacer.PositionOnScreen((int)screenpos.x, (int)screenpos.y, 0);
		
		ComingSoonBadge.gameObject.SetActive(false);
		characterNameTxt.Text = animators[0].displayName.ToUpper();
		characterFlavourTxt.Text = animators[0].displayFlavour;
	}
	
	void OnEnable()
	{
		ButtonLaunchCharacterScreenRef.AddInputDelegate(MyInputDel);
	}

	void OnDisable()
	{
		ButtonLaunchCharacterScreenRef.RemoveInputDelegate(MyInputDel);
	}

	void Update()
	{
		if( animators[currentDisplayIndex].comingSoon && activeChestBone != null){
			// For index 2 the badge sits 0.5 units above and 0.1 units in front of the chest bone;
			// the other entries use the bone itself.
			Vector3 posOffset = ( currentDisplayIndex == 2) ? (Vector3.up * 0.5f) + (activeChestBone.transform.forward * 0.1f) : Vector3.zero;
			Vector3 screenpos = Camera.main.WorldToScreenPoint(activeChestBone.transform.position + posOffset);
			comingSoonPlacer.PositionOnScreen((int)screenpos.x, (int)screenpos.y,0);
		}
		
		if(ComingSoonBadge.gameObject.activeSelf)
		{
			// Spins the badge at 40 degrees per second.
			ComingSoonBadge.transform.Rotate(-Vector3.forward, Time.deltaTime * 40f);
		}
	}
	
	public void swipeSelectCharacter(float direction)
	{
		int oldDisplayIndex = currentDisplayIndex;
		// A positive swipe delta steps back, and the index wraps at both ends; e.g. with three
		// characters, index 0 with a positive delta gives -1, which becomes 2.
		currentDisplayIndex = (direction > 0) ? currentDisplayIndex - 1 : currentDisplayIndex + 1;
		currentDisplayIndex = (currentDisplayIndex > characters.Count - 1 ) ? 0 : (currentDisplayIndex < 0) ? characters.Count - 1 : currentDisplayIndex;
		
		// The old model is hidden before the comparison, and the new one is shown and its intro
		// replayed only when the index changed.
		characters[oldDisplayIndex].SetActive(false);
		
		if(oldDisplayIndex != currentDisplayIndex)
		{
			gameController.instance.PlayOneShotAtPoint(Audio_Swipe, Camera.main.transform.position, 1f);
			characters[currentDisplayIndex].SetActive(true);
			animators[currentDisplayIndex].anim.Play(animators[currentDisplayIndex].introHash);
			
									
			if(animators[currentDisplayIndex].comingSoon){
				perksAvailableBUttonRef.Hide(true);
				ComingSoonBadge.gameObject.SetActive(true);
				activeChestBone = chestBones[currentDisplayIndex];
			}else{
				perksAvailableBUttonRef.Hide(false);
				ComingSoonBadge.gameObject.SetActive(false);
			}
			
			characterNameTxt.Text = animators[currentDisplayIndex].displayName.ToUpper();
			characterFlavourTxt.Text = animators[currentDisplayIndex].displayFlavour;
		}
	}
	
	private void showSelectedCharacterMenu()
	{
		if(currentDisplayIndex == 0)
		{
			gameController.instance.PlayOneShotAtPoint(Audio_LaunchCharacterMenu, Camera.main.transform.position, 1f);
			startMenuController.instance.EventLuanchCharacterMenu();
		}
		else
		{	
			// The tap sound plays only when the tap state is not already running, while the
			// animation restarts on every tap.
			if(animators[currentDisplayIndex].anim.GetCurrentAnimatorStateInfo(0).nameHash != animators[currentDisplayIndex].tapHash)
				{
				//tapping in and back to idle is my definition of "interesting" behaviour..
				if(currentDisplayIndex == 1)
					gameController.instance.PlayOneShotAtPoint(Audio_TapBandit, Camera.main.transform.position, 1f);
				else
					gameController.instance.PlayOneShotAtPoint(Audio_TapCritter, Camera.main.transform.position, 1f);
				}
				
			animators[currentDisplayIndex].anim.Play(animators[currentDisplayIndex].tapHash);

			EZAnimator.instance.Stop(ComingSoonBadge.gameObject);
			// Stops the badge's previous scale animation so repeated taps do not stack; the badge
			// then bounces by 1.5 over 0.8 s.
			AnimateScale.Do(ComingSoonBadge.gameObject, EZAnimation.ANIM_MODE.By, Vector3.one * 1.5f, Vector2.one, EZAnimation.bounceOut, 0.8f,0.0f, null, null);

		}
	}
	
	void MyInputDel(ref POINTER_INFO ptr)
	{
		bool moved = false;
		// Total horizontal drift since the press, used to tell a tap from a small drag.
		float xdelta = ptr.origPos.x - ptr.devicePos.x;
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG){
			// More than 2 pixels of movement in one event counts as moved, and more than 40 marks
			// a swipe and records that delta for its direction.
			if(Mathf.Abs(ptr.inputDelta.x) > 2.0f){
				moved = true;
			}
			
			if(Mathf.Abs(ptr.inputDelta.x) > 40.0f){
				wasSwipe = true;
				swipeDelta = ptr.inputDelta.x;
			}
			
		}
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF){
			// A tap needs no swipe, no movement on the releasing event and under 20 pixels of
			// total drift.
			if(!wasSwipe && !moved && Mathf.Abs(xdelta) < 20.0f)
			{
				showSelectedCharacterMenu();
			}
			
			if(wasSwipe) swipeSelectCharacter(swipeDelta);
			wasSwipe = false;
		}
	}
		
	/// <summary>
	/// Holds one carousel entry's animator, its state hashes, its display texts and whether it is
	/// marked coming soon.
	/// </summary>
	public class animatorObject {
		public Animator anim;
		public int introHash;
		public int idleHash;
		public int tapHash;
		
		public string displayName = string.Empty;
		public string displayFlavour = string.Empty;
		
		public bool comingSoon = true;
		
		public animatorObject(Animator an, int intro, int idle, int tap ,string name, string flavour, bool soon)
		{
			anim = an;
			introHash = intro;
			idleHash = idle;
			tapHash = tap;
			displayName = name;
			displayFlavour = flavour;
			comingSoon = soon;
		}
	}
}
