/*
 * Runs the menu camera and music. Start tilts the camera 10 degrees about a fixed pivot, applies
 * the stored audio preferences and starts a 50-frame accelerometer calibration. Update then tilts
 * the camera by device pitch measured against that baseline, slowing as it nears a limited range.
 */
using UnityEngine;
using System.Collections;


public class menuCameraController : MonoBehaviour
{
	private float initialXAcceleration;
	
	private float heightOffset = 0.0f;
	private float heightOffsetLimit = 10.0f;
	
	//The music must be lower than the sound effects for balance
	//Hence the multiplier is used
	private float musicVolumnStrength = 0.1f;
	
	
	private void Start () {
		
	
		initialXAcceleration = Input.acceleration.x;
		
		transform.RotateAround(new Vector3(0.0f, 0.75f, -1.0f), Vector3.right, -10.0f);
		UpdateMenuMusic();
		
		if(PlayerPrefs.HasKey("sound"))
		{
			float soundVal = PlayerPrefs.GetFloat("sound");
			// A stored sound value below 1 mutes everything and a missing key forces full volume;
			// a stored value of 1 or more keeps what UpdateMenuMusic set.
			if(soundVal<1)
				AudioListener.volume = 0;
		}
		else
			AudioListener.volume = 1;
		
		StartCoroutine(CalibrateDeviceAcceleration());
	}
	
	
	public virtual void SetAudioVolume(float soundVal)
	{
		// Any positive value becomes 1; other values pass through unchanged.
		soundVal = soundVal > 0 ? 1 : soundVal;
		AudioListener.volume = soundVal;
			
	}
	
	
	public virtual void UpdateMenuMusic()
	{
			audio.loop = true;
			audio.Stop();
			
			// Missing preferences count as 1, so music plays when nothing is stored.
			float playerSoundPref = PlayerPrefs.HasKey("music") ? PlayerPrefs.GetFloat("music") : 1.0f;
			float playerMasterSoundPref = PlayerPrefs.HasKey("sound") ? PlayerPrefs.GetFloat("sound") : 1.0f;
			
			
			if(playerSoundPref > 0.0f && playerMasterSoundPref > 0.0f)
			{
				AudioListener.volume = 1.0f;
				audio.volume = musicVolumnStrength;
				audio.Play();
			}
			else
			{
				audio.Stop();
				
				if(playerMasterSoundPref < 1)
					AudioListener.volume = 0.0f;
				else
					AudioListener.volume = 1.0f;
			}
	}
	
	private IEnumerator CalibrateDeviceAcceleration(){
		int count = 0;
		// Samples the y axis each frame for 50 frames; the reading after the loop becomes the
		// baseline that Update subtracts.
		while(count < 50){
			initialXAcceleration = Input.acceleration.y;
			yield return new WaitForEndOfFrame();
			count++;
		}
		initialXAcceleration = Input.acceleration.y;
	}
	
	private void Update () {
		float gyroX = Input.acceleration.y - initialXAcceleration;
		
		if(gyroX > 0 && heightOffset < heightOffsetLimit){
			// The tilt slows as the offset nears the limit. At offset 0, a delta of 0.2 gives
			// factor 1 and a 1 degree step; at offset 5, the factor is 0.5 and the step is 0.5
			// degrees. The limit is checked only before a step, so one step can pass 10.
			float heightFactor = heightOffset*-0.1f+1.0f;
			heightFactor = heightFactor<0?0:heightFactor>1?1:heightFactor;
			gyroX *= (heightFactor*5);
			heightOffset+= (gyroX);
			
			transform.RotateAround(new Vector3(0.0f, 0.75f, -1.0f), Vector3.right, -gyroX);
		}
		else if(gyroX < 0 && heightOffset > -heightOffsetLimit){
			// Mirrors the upward case: at offset -5 the factor is 0.5.
			float heightFactor = heightOffset*0.1f+1.0f;
			heightFactor = heightFactor<0?0:heightFactor>1?1:heightFactor;
			gyroX *= (heightFactor*5);
			
			
			heightOffset+= (gyroX);
			transform.RotateAround(new Vector3(0.0f, 0.75f, -1.0f), Vector3.right, -gyroX);
		}
	}
}
