/*
 * Holds the player's XP and perk points as static state, loads them from PlayerPrefs on Awake and
 * writes them back when a round ends or restarts outside the tutorial. Levels are never stored:
 * getPlayerLevelFromXP derives them by subtracting successive thresholds from playerXPTargets.
 * playerPreviousXP is snapped to the current total when a round intro completes, so
 * checkPerformLevelUpdateEvent reports how many levels were gained since then. Exiting madness
 * mode is the XP source handled here, and modifyPlayerXP broadcasts each change.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class playerXPController : MonoBehaviour {

	public  static playerXPController instance;

    public static float playerCurrentXP = 0;
    public static float playerPreviousXP = 0;

    /// <summary>
    /// Each entry is the XP needed to go from level i to i+1, so level 1 takes 4 XP and level 2
    /// takes 9 in total; past the 26th entry every further level costs the last value, 382.
    /// </summary>
    public static List<float> playerXPTargets = new List<float>(25) { 4, 5, 6, 7, 8, 10, 12, 14,
																		17, 21, 25, 30, 36, 
																		43, 51, 62, 74, 89, 
																		106, 128, 153, 184, 221, 265, 318, 382};

    public  enum playerPerkTypes {
        coinSpacing,
        hatStrength,
        jump,
        madness,
        merchant
    }

	/// <summary>
	/// Spent points per perk, stored in PlayerPrefs under the enum member's name.
	/// </summary>
	public static Dictionary<playerPerkTypes,int> playerPerksArray = new Dictionary<playerPerkTypes, int>(5) {
			{playerPerkTypes.coinSpacing, 0},
			{playerPerkTypes.hatStrength, 0},
			{playerPerkTypes.jump, 0},
			{playerPerkTypes.madness, 0},
			{playerPerkTypes.merchant, 0},
		};

	private float xpPerMadnessMode = 1;
    public struct levelData
    {
        public int level;
        public float xpRemaining;

        public levelData(int lvl, float remainder)
        {
            level = lvl;
            xpRemaining = remainder;
        }

    };

	/// <summary>
	/// Set while a tutorial round is running; it blocks saving and madness XP, and is cleared on
	/// tutorial end, restart or quitting to the start menu.
	/// </summary>
	private	bool roundStartedInTutorial =	false;

    void Awake() {
        instance = this;
		performSetup();
    }

	void performSetup () {
		loadPlayerCharacterData();
	}

	void OnEnable () {
		EventManager.OnExitMadnessMode +=					HandleOnExitMadnessMode;
		EventManager.OnEndRound +=							HandleOnEndRound;
		EventManager.OnRestartRound +=						HandleOnRestartRound;
		EventManager.OnStartTutorialModeMode +=				HandleOnStartTutorialModeMode;
		EventManager.OnEndTutorialModeMode +=				HandleOnEndTutorialModeMode;
		EventManager.OnRoundIntroComplete +=				HandleOnRoundIntroComplete;
		EventManager.OnPlayerDie +=							HandleOnPlayerDie;
		EventManager.OnQuitToStartMenu +=					HandleOnQuitToStartMenu;
		
	}

	void OnDisable () {
		EventManager.OnExitMadnessMode -=					HandleOnExitMadnessMode;
		EventManager.OnEndRound -=							HandleOnEndRound;
		EventManager.OnRestartRound -=						HandleOnRestartRound;
		EventManager.OnStartTutorialModeMode -=				HandleOnStartTutorialModeMode;
		EventManager.OnEndTutorialModeMode -=				HandleOnEndTutorialModeMode;
		EventManager.OnRoundIntroComplete -=				HandleOnRoundIntroComplete;
		EventManager.OnPlayerDie -=							HandleOnPlayerDie;
		EventManager.OnQuitToStartMenu -=					HandleOnQuitToStartMenu;
	}

	void HandleOnQuitToStartMenu () {
		roundStartedInTutorial = false;
	}

	void HandleOnPlayerDie () {
	}

	/// <summary>
	/// Snapshotting here makes the previous level the one held at the start of this round.
	/// </summary>
	void HandleOnRoundIntroComplete () {
		setPrevXpToCurrent ();
	}

	/// <summary>
	/// Saves before clearing the flag so a restarted tutorial round is not persisted.
	/// </summary>
	void HandleOnRestartRound () {
		if (!roundStartedInTutorial) {
			savePlayerCharacterData();
		}
		roundStartedInTutorial = false;
	}

	void HandleOnStartTutorialModeMode () {
		roundStartedInTutorial = true;
	}

	void HandleOnEndTutorialModeMode () {
		roundStartedInTutorial = false;
	}

	/// <summary>
	/// A tutorial round leaves the flag set here; it is cleared later by the tutorial-end, restart
	/// or quit handlers.
	/// </summary>
	void HandleOnEndRound () {
		
		if (!roundStartedInTutorial) {
			savePlayerCharacterData();
			roundStartedInTutorial = false;
		}
	}

	/// <summary>
	/// The round tally gains the base amount while the player's XP gains it multiplied by
	/// roundController.madnessSurvivedXPMult.
	/// </summary>
	void HandleOnExitMadnessMode () {
		if (!roundStartedInTutorial) {
			roundController.roundXPCollected += xpPerMadnessMode;
			modifyPlayerXP(xpPerMadnessMode * roundController.madnessSurvivedXPMult);
		}
	}


	/// <summary>
	/// Missing keys leave the static defaults in place, and previous XP is set equal to current so
	/// no level-up is pending straight after loading.
	/// </summary>
	public void loadPlayerCharacterData () {
		
		if (PlayerPrefs.HasKey("playerCurrentXP")) {
			playerCurrentXP = PlayerPrefs.GetFloat("playerCurrentXP");
		}

		playerPreviousXP = playerCurrentXP;

		
		// PLAYER PERKS
		foreach (playerPerkTypes playerPerkType in Enum.GetValues(typeof(playerPerkTypes))) {

			string perkString = Enum.GetName(typeof(playerPerkTypes), playerPerkType);

			if (PlayerPrefs.HasKey(perkString)) {
				playerPerksArray[playerPerkType] = PlayerPrefs.GetInt(perkString);		
			} 
		}
	}

	public void savePlayerCharacterData () {
		PlayerPrefs.SetFloat("playerCurrentXP", playerCurrentXP);
		
		//PLAYER PERKS
		foreach (playerPerkTypes playerPerkType in Enum.GetValues(typeof(playerPerkTypes))) {
			int val = playerPerksArray[playerPerkType];
			string perkString = Enum.GetName(typeof(playerPerkTypes), playerPerkType);
			PlayerPrefs.SetInt(perkString, val);		
		}
	}

	public int calculateResetPerksCost () {
		return 1000;
	}

	/// <summary>
	/// Zeroes every perk and writes the zeros at once, without waiting for the next round-end save.
	/// </summary>
	public void resetallPlayerPerkPoints() {
		foreach (playerPerkTypes playerPerkType in Enum.GetValues(typeof(playerPerkTypes))) {
			
			string perkString = Enum.GetName(typeof(playerPerkTypes), playerPerkType);
			
			playerPerksArray[playerPerkType] = 0;
			PlayerPrefs.SetInt(perkString, playerPerksArray[playerPerkType]);
		}
	}

	public int getPlayerPerksSpent () {
		int spentCount = 0;

		foreach (playerPerkTypes playerPerkType in Enum.GetValues(typeof(playerPerkTypes))) {
			spentCount += playerPerksArray[playerPerkType];
		}
		return spentCount;
	}

    public static levelData getPlayerPreviousLevel()
    {
        return getPlayerLevelFromXP(playerPreviousXP);

    }

    public static levelData getPlayerCurrentLevel()
    {
		return getPlayerLevelFromXP(playerCurrentXP);
    }

    /// <summary>
    /// Level starts at 0 and rises for each threshold the XP covers; with 20 XP it subtracts 4, 5
    /// and 6, stops at 7, and returns level 3 with 5 XP remaining. Negative XP returns level 0 with
    /// the negative value as remainder.
    /// </summary>
    public static levelData getPlayerLevelFromXP(float xp) {
        float tempXp = xp;
        int i = 0;
        float iTarget = playerXPTargets[i];
        while (tempXp >= iTarget)
        {
            tempXp -= iTarget;
            i++;
            if (i < playerXPTargets.Count)
            {
                iTarget = playerXPTargets[i];
            }
            else
            {
                iTarget = playerXPTargets[playerXPTargets.Count - 1];
            }
        }

        int lvl = i;
        lvl = (lvl < 0 ? 0 : lvl);

        float remainder = tempXp;

        return new levelData(lvl, remainder);
    }

    /// <summary>
    /// Returns the threshold for leaving level lvl, using the last entry for levels beyond the
    /// list; level 3 needs 7.
    /// </summary>
    public float getXpRequiredForNextLevel(int lvl)
    {
        float xp = 0;
        if (lvl < playerXPTargets.Count)
        {
            xp = playerXPTargets[lvl];
        }
        else
        {
            xp = playerXPTargets[playerXPTargets.Count - 1];
        }

        return xp;
    }


    /// <summary>
    /// Passes both the new total and the change to listeners.
    /// </summary>
    public void modifyPlayerXP(float val)
    {
        playerCurrentXP += val;

        EventManager.instance.DispatchOnPlayerXPChange(playerCurrentXP, val);
    }

    public void modifyPlayerSpentPerks(playerPerkTypes perkToSpend, int point)
    {
        playerPerksArray[perkToSpend] += point;
    }

    public void setPrevXpToCurrent()
    {
        playerPreviousXP = playerCurrentXP;
    }

    /// <summary>
    /// Returns the number of levels gained since the last snapshot, or 0 when the level is
    /// unchanged or lower.
    /// </summary>
    public int checkPerformLevelUpdateEvent() {
        levelData currentLevel = getPlayerCurrentLevel() ;
        levelData prevLevel = getPlayerPreviousLevel();

        if (currentLevel.level > prevLevel.level) {
            return currentLevel.level - prevLevel.level;
        }

        return 0;

    }


    /// <summary>
    /// Level 0 displays as "ZERO"; every other level as its digits.
    /// </summary>
    public static string getLevelToStringDisplay (int lvl) {
        string lvlToString = lvl.ToString();
        lvlToString = (lvl == 0 ? "ZERO" : lvlToString);
        return lvlToString;
    }
}
