using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class mySpriteFrameAnimator : MonoBehaviour 
{
	public List<UIButton>	imageElements 	= new List<UIButton>(4);
	public UIButton imageNotPlayng;
	private float changeDelay				= 0.08f;
	private int displayIndex 				= 0;
	
	private bool hasStarted 				= false;
	public bool performAnimation 			= false;
	private void Start () 
	{
		performSetup();
		hasStarted = true;
	}
	
	/// <summary>
	/// On the first enable OnEnable runs before Start, so setup here waits for hasStarted to avoid
	/// running twice.
	/// </summary>
	private void OnEnable()
	{
		if( hasStarted )
		{
			performSetup();
		}
	}
	
	public void performSetup()
	{
		// Starts at 1 so the first frame stays visible as the resting image.
		for(int i=1; i < imageElements.Count; i++)
		{
			imageElements[i].Hide(true);
		}
		
		imageNotPlayng.Hide(true);
	}
	
	public void StartANimation()
	{
		performAnimation = true;
		
		
		// A saved music value of 0 shows the still image instead of cycling; no saved value counts
		// as 1.
		var musicSetting = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1.0f;
		if( musicSetting == 0){
			imageNotPlayng.Hide(false);
		}else{
			StartCoroutine("animateSprites");
		}
	}
	
	public void stopAnimation()
	{
		performAnimation = false;
		
		StopCoroutine("animateSprites");
		
		for(int i = 0; i < imageElements.Count; i++)
		{
			imageElements[i].Hide(true);
		}
		imageNotPlayng.Hide(true);
	}
	
	private IEnumerator animateSprites()
	{
		while(performAnimation)
		{
			yield return StartCoroutine(WaitForRTSeconds(changeDelay));
			UpdateSprites();
		}
		// Clearing performAnimation ends the loop, and then every image is hidden.
		stopAnimation();
	}
	
	/// <updates the sprite attached and then changes the sprite attached based on the frame order of the frame animation sorted on name>
	public void UpdateSprites()
	{
		if(!gameObject.activeInHierarchy)
			return;
		
		if( imageElements[displayIndex] != null)
		{
			// turn off the current gameobject.
			
			imageElements[displayIndex].Hide(true);
			
			// get the next display index
			 
			displayIndex++;
			
			// if the index is equal to the count then we start the animation loop again
			 
			if(displayIndex >= imageElements.Count)
			{
				// With 4 elements, index 3 wraps back to 0.
				displayIndex = 0;
			}
			
			// turn on the next gameobject
			 
			imageElements[displayIndex].Hide(false);
		}
	}
	
	
	/// <summary>
	/// Uses real time, so frames keep changing while Time.timeScale is 0. At 0.08 s that is about
	/// 12 frames a second.
	/// </summary>
	public IEnumerator WaitForRTSeconds(float seconds)
	{
		float timeStarted = Time.realtimeSinceStartup;
		while(true)
		{
		    yield return new WaitForSeconds(0);
		    float dt = Time.realtimeSinceStartup - timeStarted;
		    if( dt >= seconds ){
		        break;
		    }
		}
	}
}
