/*
 * Turns the player's level in each perk into a gameplay value through fixed six-entry tables, with
 * one static getter per perk. Each getter reads the level from
 * playerXPController.playerPerksArray, or uses level 0 during the tutorial, and returns that
 * entry. A level outside 0 to 5 throws IndexOutOfRangeException.
 */
using UnityEngine;

public class perkController : MonoBehaviour {

	public perkController() {
	
	}


	public static float getPerkCoinSpacing() {

		float[] levelSpacings = {
			10f,
			8.8f,
			7.6f,
			6.4f,
			5.2f,
			4f
		};

		int cLevel = 	roundController.isTutorial ? 0 : playerXPController.playerPerksArray[playerXPController.playerPerkTypes.coinSpacing];
		
		// Each level takes 1.2 off the spacing, so level 3 gives 6.4.
		return levelSpacings[cLevel];
	}

	public static float getPerkMadnessRate() {

		float[] levelMadnessRates = {
			0.1f,
			0.088f,
			0.076f,
			0.064f,
			0.052f,
			0.04f
		};

		int cLevel = 	roundController.isTutorial ? 0 : playerXPController.playerPerksArray[playerXPController.playerPerkTypes.madness];

		// Falls by 0.012 per level, so level 4 gives 0.052.
		return levelMadnessRates[cLevel];
	}

	public static float getPerkHatStrength() {

		float[] levelHatStrengths = {
			0.5f,
			0.45f,
			0.4f,
			0.35f,
			0.3f,
			0.25f
		};

		int cLevel =  roundController.isTutorial ? 0 : playerXPController.playerPerksArray[playerXPController.playerPerkTypes.hatStrength];
		
		return levelHatStrengths[cLevel];
	}

	public static float getPerkJumpDuration() {

		float[] levelJumpDurations = {
			0.3f,
			0.35f,
			0.4f,
			0.45f,
			0.5f,
			0.55f
		};

		int cLevel =  roundController.isTutorial ? 0 : playerXPController.playerPerksArray[playerXPController.playerPerkTypes.jump];

		// Unlike the other tables, this one rises by 0.05 per level, from 0.3 to 0.55.
		return levelJumpDurations[cLevel];
	}

	public static float getPerkMerchantDiscountRate() {

		float[] levelDiscountRates = {
			1f,
			0.95f,
			0.9f,
			0.85f,
			0.8f,
			0.75f
		};

		int cLevel =  roundController.isTutorial ? 0 : playerXPController.playerPerksArray[playerXPController.playerPerkTypes.merchant];
		
		// Level 0 gives 1, and each level lowers the value by 0.05, so level 2 returns 0.9.
		return levelDiscountRates[cLevel];
	}


} //Class
