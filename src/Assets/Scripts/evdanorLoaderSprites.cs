/*
 * Animates a loading indicator by showing one UI button at a time in a loop and adding one dot per
 * step to a message text. It runs in one of two ways: while a scene named in the static
 * sceneToLoad loads asynchronously (started from performSetup), or on demand between
 * StartANimation and stopAnimation. Both loops step through the buttons with a real-time wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class evdanorLoaderSprites : MonoBehaviour {

public static evdanorLoaderSprites instance;

public List<UIButton> imageElements = new List<UIButton>(4);
public float changeDelay = 0.1f;
public static string sceneToLoad = string.Empty;

private int displayIndex = 0;
private bool hasStarted = false;
private bool showLoader = false;
public bool useAsStoreKitLoader = false;

public SpriteText LoaderTxt;
private string loaderMsg = "LOADING";

void Awake() {
    instance = this;
}

void Start () {
	performSetup ();
	hasStarted = true;
}

/// <summary>
/// Start has already run setup once, so this repeats it only when the object is enabled again
/// later.
/// </summary>
void OnEnable () {
	if (hasStarted) performSetup();
}

void OnDisable () {
}

public void performSetup () {

		// Starts at 1, so element 0 keeps its current state and serves as the first frame.
		for (int i = 1; i < imageElements.Count; i ++) {
			imageElements[i].Hide(true);
		}
		
		if (!useAsStoreKitLoader) {

			if (Camera.main != null) {
				Camera.main.audio.volume = 0;
			}

			if (sceneToLoad != string.Empty) {

				StartCoroutine("lvlLoadingAsync");
	
			}
			

		}


}




public void setLoaderMsg(string msg) {
	loaderMsg = msg;
}

public void StartANimation (float bgWidth) {
	showLoader = true;
	LoaderTxt.Hide(false);
	LoaderTxt.Text = loaderMsg;
	StartCoroutine("animateLoader");
}

public void positionTextToCentre() {
	float middle = -(LoaderTxt.GetWidth(loaderMsg + "...") / 2);
	LoaderTxt.transform.localPosition = new Vector3(middle, LoaderTxt.transform.localPosition.y, LoaderTxt.transform.localPosition.z);
}

public void stopAnimation () {
	showLoader = false;
	LoaderTxt.Hide(true);
	StopCoroutine("animateLoader");
	for (int i = 0; i < imageElements.Count; i ++) {
		imageElements[i].Hide(true);
	}
}

IEnumerator animateLoader() {
	while (showLoader) {
		yield return StartCoroutine(WaitForRTSeconds(changeDelay));
		UpdateSprites();

	}
	stopAnimation();
}


IEnumerator lvlLoadingAsync() {
	
	AsyncOperation async = Application.LoadLevelAsync(sceneToLoad);
	// Cleared at once so that a later re-enable does not start the same load again.
	sceneToLoad = string.Empty;
	while (!async.isDone) {

		yield return StartCoroutine(WaitForRTSeconds(changeDelay));
		UpdateSprites();

	}
}

public void UpdateSprites() {
	
	if (gameObject.activeInHierarchy == false)  return;
		
	if (imageElements[displayIndex] != null) {
		imageElements[displayIndex].Hide(true);
		displayIndex++;
		// With four elements, index 3 wraps to 0. The text then gets as many dots as the new
		// index, so index 2 shows LOADING followed by two dots.
		if(displayIndex >= imageElements.Count) {
			displayIndex = 0;
		}
		imageElements[displayIndex].Hide(false);


		string appTxt = string.Empty;
		for (int i = 0; i < displayIndex; i ++) {
			appTxt += ".";
		}

		LoaderTxt.Text = loaderMsg + appTxt;


	}
	
}

	public IEnumerator WaitForRTSeconds(float seconds) {
	    // Measures real time since startup, so the delay does not depend on the game's time scale.
	    float timeStarted = Time.realtimeSinceStartup;
	    while(true) {
	        yield return new WaitForSeconds(0.0f);
	        float dt = Time.realtimeSinceStartup - timeStarted;
	        if(dt >= seconds) break;
	    }
	}
		
		


} //Class
