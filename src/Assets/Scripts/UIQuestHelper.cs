/*
 * Fills one quest row on the character menu with its icon, goal, description, reward, progress
 * meter and skip cost. A tap on the row becomes a skip-quest purchase request for questItemIndex.
 * The owner must set questItemIndex before the row can be tapped, because the handler passes it on
 * unchanged.
 */
using UnityEngine;

public class UIQuestHelper : MonoBehaviour {
	public UIButton CategoryIconRef;
	public SpriteText goalTextRef;
	public SpriteText descTextRef;
	public SpriteText rewardTextRef;
	public UIButton meterRef;
	public GameObject SkipCostPanelRef;
	public SpriteText SkipGoldCostTxtRef;
	public int questItemIndex;

	// Use this for initialization
	void Start () {
		UIButton touchArea = transform.GetComponent<UIButton>();
		touchArea.AddInputDelegate(MyInputDel);
	}

	public void setIcon(UIButton iconToSet) {
		CategoryIconRef.Copy(iconToSet);
	}

	public void updateTextElements(string goal, string desc, string reward) {
		goalTextRef.Text = goal;
		descTextRef.Text = desc;
		rewardTextRef.Text = "&"+reward.ToUpper();
	}
	
	public void updateSkipCostElements(int cost) {
		//round
		SkipGoldCostTxtRef.Text = Mathf.Round((float)cost).ToString();
	}

	public void hideSkipCost(bool hide) {
		SkipCostPanelRef.gameObject.SetActive(!hide);
	}

	public void updateMeterElement(float val) {
		//used as a scalar to its parent, 0 is full, 1 is no meter
		val = (val < 0f)? 0f : (val > 1f)? 1f : val;
		meterRef.transform.localScale = new Vector3(val,1f,1f);
	}
	
	private void MyInputDel(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			EventSkipQuest();
		}
	}

	public void EventSkipQuest() {
		characterMenuController.instance.processBuySkipQuest(questItemIndex);
	}
}
