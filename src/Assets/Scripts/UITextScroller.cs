using UnityEngine;

/// <summary>
/// Scrolls a SpriteText that overflows its maxWidth, using ellipses and a blank gap between cycles.
/// </summary>
public class UITextScroller : MonoBehaviour {
	private SpriteText textSubject;
	private string totalString = string.Empty;
	private string currentTextDisplay;
	private int indexOffset;
	private float maxWidth;

	//time handing
	private float charactersPerSecond = 5f;
	private float startDelay;
	private float startDelayDefault = 1.2f;
	private int spacesBetweenCycles = 5;
	private int leadingEllipseLength;
	private float timeLastLetter;

	//control bool
	private bool scrollingEnable = true;

	//tweaked error width required
	private float widthTweak = 5f;

	private string prevTextDisplay = string.Empty;

	// Use this for initialization
	void Start () {
		textSubject = transform.GetComponent<SpriteText>();

		//only create scroller if there is a subject string to work with
		if (textSubject != null) {
			sourceTextFromSubject();
			maxWidth = textSubject.maxWidth;
			// A zero maxWidth disables the scroller; every later call returns early.
			if (maxWidth == 0) {
				textSubject = null;
			}
		}
		reStartCycle();
	}

	private void sourceTextFromSubject() {
		totalString = textSubject.Text;
	}
	
	// Update is called once per frame
	void Update () {
		if (textSubject == null) return;
		if (textSubject.IsHidden())return;
		// Any Text change not made by this script restarts the cycle with the new text as the
		// source.
		if (textSubject.Text != prevTextDisplay) {
			sourceTextFromSubject();
			reStartCycle();
			return;
		}
		if (!scrollingEnable) return;
		float dt = Time.realtimeSinceStartup - timeLastLetter;
		if (startDelay > 0f) {
			startDelay -= dt;
			timeLastLetter = Time.realtimeSinceStartup;
			return;
		}
		// Advances at most one character per frame once dt*5 exceeds 1.
		if (dt*charactersPerSecond > 1f) {
			indexOffset += 1;
			timeLastLetter = Time.realtimeSinceStartup - (dt*charactersPerSecond % 1f);
		}
		
		//calculate index for display string
		int leadingIndex = indexOffset%(totalString.Length+spacesBetweenCycles);
		currentTextDisplay = string.Empty;
		if (indexOffset > 0) {
			if (leadingIndex >= totalString.Length) {
				//empty loop, remove dots
				if (leadingEllipseLength > 0){
					leadingEllipseLength--;
					for (int i=0; i<leadingEllipseLength; i++) {
						currentTextDisplay += ".";
					}
				}
			} else {
				if (leadingEllipseLength < 3) {
					leadingEllipseLength = 0;
					//add dots
					//allocate a portion of string to the start to push the entry in
					while (textSubject.GetWidth(totalString.Substring(0,leadingIndex)) > textSubject.GetWidth(currentTextDisplay)) {
						leadingEllipseLength++;
						currentTextDisplay += ".";
					}
				} else {
					currentTextDisplay += "...";
				}
			}
		}
		
		//construct string
		int i2 = 0;
		bool spaceJustAdded = false;
		// Adds characters until appending "..." would reach maxWidth less the 5-unit margin.
		while (textSubject.GetWidth(currentTextDisplay+"...") < (maxWidth-widthTweak)) {
			string nextChar = string.Empty;
			int totalIndex = (i2+indexOffset)%(totalString.Length+spacesBetweenCycles);
			
			if (totalIndex >= totalString.Length) {
				nextChar = " ";
				spaceJustAdded = true;
			} else {
				nextChar = totalString.Substring(totalIndex,1);
				spaceJustAdded = false;
			}
			
			currentTextDisplay += nextChar;
			i2++;
		}
		
		// The trailing "..." is omitted when the last slot is a gap space.
		if (!spaceJustAdded) {
			currentTextDisplay += "...";
		}
		
		if (i2+indexOffset > totalString.Length) {
			textSubject.Text = currentTextDisplay;
			// Records this script's own write so that Update does not treat it as an outside
			// change.
			prevTextDisplay = textSubject.Text;
		} else {
			textSubject.Text = currentTextDisplay;
			prevTextDisplay = textSubject.Text;
		}
	}

	//remove inline color tags from our text to maget proper display string length

	private string stripColorTags() {
		string strippedString = totalString;
		// Removes every 9-character run starting at "[#", including repeats, so that width is
		// measured on visible text.
		int colorIndex = totalString.IndexOf("[#");
		while (colorIndex > -1) {
			string colorString = strippedString.Substring(colorIndex,9);
			strippedString = strippedString.Replace(colorString,string.Empty);
			colorIndex = strippedString.IndexOf("[#");
		}
		return strippedString;
	}

	//reset scroller
	private void reStartCycle() {
		if (textSubject == null) return;
		timeLastLetter = Time.realtimeSinceStartup;
		indexOffset = 0;
		leadingEllipseLength = 0;
		// Scrolling waits 1.2 s after each restart.
		startDelay = startDelayDefault;
		textSubject.Text = totalString;
		prevTextDisplay = textSubject.Text;
		//Don't start scrolling until text is overflowing
		string temp = stripColorTags();
		// Scrolls only if the text, less its last two characters plus "...", is wider than the
		// limit. Max keeps Substring from getting a negative length for texts shorter than 2.
		scrollingEnable = textSubject.GetWidth(temp.Substring(0, Mathf.Max(0, temp.Length-2))+"...") > maxWidth-widthTweak;
	}
}
