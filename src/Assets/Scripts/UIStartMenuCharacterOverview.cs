/*
 * Shows and pulses the perk-points badge on the start menu when the player's level is above the
 * number of perks already spent, and hides it otherwise.
 */
using UnityEngine;

public class UIStartMenuCharacterOverview : MonoBehaviour {
	public UIButton PerkPointsAvailableRef;

	// Use this for initialization
	void Start () {
	
	}

	public void performSetup() {
		//hide or show new xp spends message
		playerXPController.levelData currentLevelData = playerXPController.getPlayerCurrentLevel();
		int points = playerXPController.instance.getPlayerPerksSpent();
		int available = currentLevelData.level-points;
		// Example: level 5 with 7 perks spent gives -2, which is clamped to 0, so the badge is
		// hidden.
		available = (available < 0)? 0 : available;
		
		EZAnimator.instance.Stop(PerkPointsAvailableRef.gameObject);
		if (available > 0) {
			PerkPointsAvailableRef.gameObject.SetActive(true);
			PerkPointsAvailableRef.Hide(false);
			EZAnimation pulse = AnimateScale.Do(PerkPointsAvailableRef.gameObject, EZAnimation.ANIM_MODE.PingPong , Vector3.one*0.95f, Vector2.one*1.1f, EZAnimation.sinusInOut, -0.4f, 0f, null, null);
			// Advancing the new pulse by 0.2 seconds starts it partway through its cycle.
			pulse.Step(0.2f);
		} else {
			PerkPointsAvailableRef.Hide(true);
			PerkPointsAvailableRef.gameObject.SetActive(false);
		}
	}
		
	// Update is called once per frame
	void Update () {
	
	}
}
