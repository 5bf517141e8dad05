/*
 * Exposes a button press handler beside an inspector-set skillShopButton reference.
 */
using UnityEngine;

public class shopSkillButtonHelper : MonoBehaviour {
	
	
	public skillShopButton controller;
	
		
	public void EventPressButton () {
	}
	
	
}
