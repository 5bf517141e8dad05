/*
 * Shows a floating number, with an optional label, over a 3D point, then makes it rise and fade
 * before handing itself back to the recycler. Awake ties the screen placer and number text to the
 * camera tagged EzGUICamera and subscribes to the end-of-round event. Setup stores the target
 * point, message and format and then starts the animation, so Awake must already have run. The
 * object returns itself through objectRecycleManager.FreeUpNumberTxt when the number's fade ends,
 * or earlier if a round ends while it is active.
 */
using UnityEngine;

public class numberFloaterController : MonoBehaviour {
	
	public ObjectRecycler recylerControl;
	/// <summary>
	/// The format picks the label text and the colours in beginANimation; neutral only whitens the
	/// number and sets no label text.
	/// </summary>
	public enum TextFormats {neutral, negative, positive, positiveGold};
	
	public SpriteText numberTxt;
	public SpriteText labelTxt;
	
	//Screen Position Manage
	private EZScreenPlacement screenPlacer;
	
	//Target 3D position
	private Vector3 targetPos;
	
	//text message
	private string textMsg;
	
	//format color for type of message
	private TextFormats textFormat;
	
	
	void Awake(){
		screenPlacer = transform.GetComponent<EZScreenPlacement>();
		
		// find the ez gui camera
		Camera ezCam = GameObject.FindWithTag("EzGUICamera").camera;
		screenPlacer.SetCamera(ezCam);
		numberTxt.renderCamera = ezCam;
		
		EventManager.OnEndRound += OnEndRoundNumber;
	}
	
	// Use this for initialization
	void Start () {
				
	}
	
	
	
	public void	Setup(Vector3 pos, string msg, TextFormats format){
		targetPos = pos;
		textMsg = msg;
		textFormat = format;
		transform.localScale = Vector3.one;
		
		beginANimation();
		
	}
	
	
	
	
	private void beginANimation(){

		numberTxt.Text = textMsg;
		
		switch(textFormat){
			case TextFormats.negative:
				labelTxt.Text = "MADNESS";
				numberTxt.SetColor(new Color(0.501960814f, 0f, 0));
				labelTxt.SetColor(new Color(0.196078435f, 0, 0f));
			break;
			
			case TextFormats.neutral:
				numberTxt.SetColor(new Color(1f,1f,1f));
			break;
			
			case TextFormats.positive:
				labelTxt.Text = "MADNESS";
				numberTxt.SetColor(new Color(0.8078431f, 0.31764707f, 1f));
				labelTxt.SetColor(new Color(0.20784314f, 0f, 0.2901961f));
			break;
			
			case  TextFormats.positiveGold:
				labelTxt.Text = "GOLD";
				numberTxt.SetColor(new Color(1f, 0.7176471f, 0.16078432f));
				labelTxt.SetColor(new Color(1f, 0.7176471f, 0.16078432f));
			break;
			
			
		}
		
		// The object is placed on screen first, so the rise below starts from the projected target
		// point.
		UpdatePosition();
		
		// The object rises 30 units over 1 s after a 0.25 s delay. The number fades over 1 s after
		// 0.5 s and frees the object when done; the label fades over 0.9 s, so it is gone before
		// the number.
		AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.To, 
									transform.position + Vector3.up * 30,
									EZAnimation.linear, 1.0f, 0.25f);
		
		FadeTextAlpha.Do(numberTxt, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0), 
							EZAnimation.linear, 1.0f, 0.5f, null, textFadeComplete);
		
		FadeTextAlpha.Do(labelTxt, EZAnimation.ANIM_MODE.To, new Color(1,1,1,0), 
							EZAnimation.linear, 0.9f, 0.5f);
		
		
	}
	
	
	private void textFadeComplete(EZAnimation anim){
        // Nothing is freed while the object is inactive in the hierarchy.
        if(gameObject.activeInHierarchy) objectRecycleManager.FreeUpNumberTxt(this);
	}
	
	
	private void UpdatePosition(){
		// Projects targetPos through the main camera to pixels, truncated to int, and places the
		// object there at depth 35.
		Vector3 onscr = Camera.main.WorldToScreenPoint(targetPos);
		screenPlacer.PositionOnScreen((int)onscr.x,(int)onscr.y, 35f);
			
	}
	
	void FixedUpdate(){
	}
	
	
	public void resetObject(){
	}
	
	
	/// <summary>
	/// When a round ends, a floater still active is freed before its fade completes.
	/// </summary>
	private void OnEndRoundNumber(){
        if(gameObject.activeInHierarchy) objectRecycleManager.FreeUpNumberTxt(this);
	}
	
	
	
}
