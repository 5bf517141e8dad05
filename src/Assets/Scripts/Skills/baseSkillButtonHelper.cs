/*
 * Relays UI button events to the linked skill's activate and extra-control calls.
 */
using UnityEngine;

public class baseSkillButtonHelper : MonoBehaviour {
	
	
	public skillBaseClass controller;
	
	public void EventPressSkill () {
		controller.activateSkill();
	}
	
	public void EventAdditionalControl () {
		controller.activateExtraControl();
	}
	
	
}
