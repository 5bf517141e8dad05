/*
 * Waits for the end of the current frame, then loads startMenuScene by name.
 */
using UnityEngine;
using System.Collections;

public class initAppController : MonoBehaviour {


	// Use this for initialization
	void Start () {
		StartCoroutine("loadMainScene");
	}
	
	IEnumerator loadMainScene(){
		yield return new WaitForEndOfFrame();
		Application.LoadLevel("startMenuScene");
	}
}
