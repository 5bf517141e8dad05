/*
 * Switches one perk slot between three looks: empty, owned (active icon shown) and purchasable
 * (pulsing spend button). Each state method sets both icons' hidden and active flags together. The
 * purchasable state attaches the tap handler, and the empty and owned states remove it. A tap on
 * the visible spend button asks the character menu to spend a point on this slot's perkType.
 */
using UnityEngine;

public class UIPerkSlotHelper : MonoBehaviour {
	public UIButton SlotIconActiveRef;
	public UIButton SlotIconSpendButtonRef;
	public playerXPController.playerPerkTypes perkType;

	void Start () {
	
	}

	public void setEmpty() {
		EZAnimator.instance.Stop(SlotIconSpendButtonRef.gameObject);

		//hide icons
		SlotIconActiveRef.Hide(true);
		SlotIconSpendButtonRef.Hide(true);

		SlotIconActiveRef.gameObject.SetActive(false);
		SlotIconSpendButtonRef.gameObject.SetActive(false);

		//clear btn delegate
		SlotIconSpendButtonRef.RemoveInputDelegate(MyInputDel);
	}

	public void setActive() {
		EZAnimator.instance.Stop(SlotIconSpendButtonRef.gameObject);

		//reset active icon visibility
		SlotIconActiveRef.Hide(false);
		SlotIconSpendButtonRef.Hide(true);

		SlotIconActiveRef.gameObject.SetActive(true);
		SlotIconSpendButtonRef.gameObject.SetActive(false);

		//clear btn delegate
		SlotIconSpendButtonRef.RemoveInputDelegate(MyInputDel);
	}

	public void setAsPurchaseButton() {
		//change icons
		SlotIconActiveRef.Hide(true);
		SlotIconSpendButtonRef.Hide(false);
			
		SlotIconActiveRef.gameObject.SetActive(false);
		SlotIconSpendButtonRef.gameObject.SetActive(true);
		
		//set btn delegate
		SlotIconSpendButtonRef.AddInputDelegate(MyInputDel);

		float textDuration = 0.4f;
		float minPct = 0.8f;
		float maxPct = 1.25f;
		EZAnimator.instance.Stop(SlotIconSpendButtonRef.gameObject);
		// Pulses the spend button between 0.8 and 1.25 times its scale. The Stop just before keeps
		// a repeat call from starting a second pulse on top of the first.
		AnimateScale.Do(SlotIconSpendButtonRef.gameObject, EZAnimation.ANIM_MODE.PingPong , Vector3.one*minPct, Vector3.one*maxPct, EZAnimation.sinusInOut, -textDuration, 0f, null, null);
	}

	//corrects the state of the icon at the slot depending on what skills the player holds
	public void setSlotIcon(UIButton iconToSet) {
		SlotIconActiveRef.Copy(iconToSet);
	}

	private void MyInputDel(ref POINTER_INFO ptr) {
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			if (SlotIconSpendButtonRef.gameObject.activeSelf) {
				//send spend message
				characterMenuController.instance.processSpendPoint(perkType);
			}
		}
	}
}
