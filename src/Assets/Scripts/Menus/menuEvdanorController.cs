/*
 * Plays the "Take 001" clip on loop from a random start time, so copies move out of step.
 */
using UnityEngine;

public class menuEvdanorController : MonoBehaviour {
	
	void Awake () {
        animation["Take 001"].wrapMode = WrapMode.Loop;
        animation["Take 001"].time = Random.Range(0f, animation["Take 001"].length);
        animation.Play();

	}
	

}
