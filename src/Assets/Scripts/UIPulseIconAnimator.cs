/*
 * Keeps an icon pulsing between 0.8 and 1.3 times its scene scale whenever it is enabled, and
 * stops the pulse when it is disabled. Each icon's displayIndex sets a phase offset, so icons side
 * by side do not pulse in step.
 */
using UnityEngine;

public class UIPulseIconAnimator : MonoBehaviour {
	public int displayIndex;
	private float timeOffset;

	private bool hasStarted;
	private Vector3 itemScale = Vector3.one;
	private float pulseRate = 0.4f;
	private float pulseMin = 0.8f;
	private float pulseMax = 1.3f;

	// Use this for initialization
	void Start () {
		hasStarted = true;
		itemScale = gameObject.transform.localScale;
		PulseButton();
	}

	void OnEnable() {
		if (hasStarted)
			PulseButton();
	}

	private void setQuasiRandomOffset(int index) {
		float timeOffset2 = index*1.764632f;
		// Keeps only the fractional part. Index 1 gives 0.764632, and index 2 gives 0.529264 from
		// 3.529264.
		timeOffset = timeOffset2 - Mathf.Floor(timeOffset2);
	}

	//individual Pulsation start method
	private void PulseButton(){
		EZAnimator.instance.Stop(gameObject);

		setQuasiRandomOffset(displayIndex+1);
		
		EZAnimation pulse = AnimateScale.Do(gameObject, 
		                                    EZAnimation.ANIM_MODE.PingPong, 
		                                    itemScale*pulseMin,
		                                    itemScale*pulseMax, 
		                                    EZAnimation.sinusInOut, 
		                                    -pulseRate, 0f, null, null);
		
		pulse.Step(pulseRate*timeOffset);
	}

	void OnDisable() {
		EZAnimator.instance.Stop(gameObject);
	}
}
