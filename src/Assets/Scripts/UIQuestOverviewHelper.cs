using UnityEngine;

/// <summary>
/// Quest summary row on the overview. A tap opens the character menu focused on this quest.
/// </summary>
public class UIQuestOverviewHelper : MonoBehaviour {
	public UIButton CategoryIconRef;
	public SpriteText goalTextRef;
	public UIButton meterRef;
	public int questItemIndex;

	// Use this for initialization
	void Start () {
		UIButton touchArea = transform.GetComponent<UIButton>();
		touchArea.AddInputDelegate(MyInputDel);
	}
	
	private void MyInputDel(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
				// Set before the launch so the character menu can read which quest to focus.
				characterMenuController.launchCharacterWithQuestFocusIndex = questItemIndex;
				//launch character menu
				endRoundMenuController.instance.EventLuanchCharacterMenu();
		}
	}

	public void updateTextElements(string goal) {
		goalTextRef.Text = goal;
	}
	
	public void setIcon(UIButton iconToSet) {
		CategoryIconRef.Copy(iconToSet);
	}

	public void updateMeterElement(float val) {
		//used as a scalar to its parent, 0 is full, 1 is no meter
		val = (val < 0f)? 0f : (val > 1f)? 1f : val;
		meterRef.transform.localScale = new Vector3(val,1f,1f);
	}
}
