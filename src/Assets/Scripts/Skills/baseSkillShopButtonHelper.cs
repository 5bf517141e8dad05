/*
 * Exposes a skill press handler beside an inspector-set skillShopButton reference.
 */
using UnityEngine;

public class baseSkillShopButtonHelper : MonoBehaviour {
	
	
	public skillShopButton controller;
	
	public void EventPressSkill () {
	}
	
	
}
