// Stand-in for Prime31's Play Game Services plug-in (PlayGameServices, GPGManager and its events,
// GPGScore, GPGPlayerInfo, GPGAchievementMetadata). Written for this project from how
// GameCenterController and statsMenuController call it; there is no Play Games service here.
// authenticate and attemptSilentAuthentication fail (authenticationFailedEvent), isSignedIn is
// false, and score/achievement calls while signed out do nothing. Only a test may sign in:
// PlayGameServices.testSignIn(). While signed in, every report is added to
// PlayGameServices.reported ("submitScore <id> <value>", "unlockAchievement <id>",
// "incrementAchievement <id> <steps>") and the success events are raised; achievement metadata
// is what a test puts in PlayGameServices.testAchievements.
// Answers are raised synchronously inside the call (GameCenterController subscribes before).
using System.Collections.Generic;
using UnityEngine;

public class GPGPlayerInfo
{
	public string playerId = string.Empty;
	public string name = string.Empty;

	public override string ToString()
	{
		return "GPGPlayerInfo " + playerId + " (" + name + ")";
	}
}

public class GPGScore
{
	public string leaderboardId = string.Empty;
	public string playerId = string.Empty;
	public string displayName = string.Empty;
	public long value;
	public long rank;

	public override string ToString()
	{
		return "GPGScore " + leaderboardId + " " + value;
	}
}

public class GPGAchievementMetadata
{
	public string achievementId = string.Empty;
	public string name = string.Empty;
	// 0 unlocked, 1 revealed, 2 hidden
	public int state = 1;
	// 0 standard, 1 incremental
	public int type = 1;
	public int completedSteps;
	public int numberOfSteps;

	public GPGAchievementMetadata()
	{
	}

	public GPGAchievementMetadata(string achievementId, int completedSteps, int numberOfSteps)
	{
		this.achievementId = achievementId;
		this.completedSteps = completedSteps;
		this.numberOfSteps = numberOfSteps;
	}

	public override string ToString()
	{
		return "GPGAchievementMetadata " + achievementId + " " + completedSteps + "/" + numberOfSteps;
	}
}

public static class GPGManager
{
	public static event System.Action<string> authenticationSucceededEvent;
	public static event System.Action<string> authenticationFailedEvent;
	public static event System.Action licenseCheckFailedEvent;
	public static event System.Action<string> profileImageLoadedAtPathEvent;
	public static event System.Action<string> finishedSharingEvent;
	public static event System.Action<GPGPlayerInfo, string> loadPlayerCompletedEvent;
	public static event System.Action userSignedOutEvent;

	public static event System.Action<string, string> unlockAchievementFailedEvent;
	public static event System.Action<string, bool> unlockAchievementSucceededEvent;
	public static event System.Action<string, string> incrementAchievementFailedEvent;
	public static event System.Action<string, bool> incrementAchievementSucceededEvent;

	public static event System.Action<string, string> submitScoreFailedEvent;
	public static event System.Action<string, Dictionary<string, object>> submitScoreSucceededEvent;
	public static event System.Action<string, string> loadScoresFailedEvent;
	public static event System.Action<List<GPGScore>> loadScoresSucceededEvent;
	public static event System.Action<GPGScore> loadCurrentPlayerLeaderboardScoreSucceededEvent;
	public static event System.Action<string, string> loadCurrentPlayerLeaderboardScoreFailedEvent;

	internal static void raiseAuthenticationSucceeded(string playerId)
	{
		if (authenticationSucceededEvent != null) authenticationSucceededEvent(playerId);
	}

	internal static void raiseAuthenticationFailed(string error)
	{
		if (authenticationFailedEvent != null) authenticationFailedEvent(error);
	}

	internal static void raiseUnlockAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (unlockAchievementSucceededEvent != null) unlockAchievementSucceededEvent(achievementId, newlyUnlocked);
	}

	internal static void raiseIncrementAchievementSucceeded(string achievementId, bool newlyUnlocked)
	{
		if (incrementAchievementSucceededEvent != null) incrementAchievementSucceededEvent(achievementId, newlyUnlocked);
	}

	internal static void raiseSubmitScoreSucceeded(string leaderboardId, Dictionary<string, object> scoreReport)
	{
		if (submitScoreSucceededEvent != null) submitScoreSucceededEvent(leaderboardId, scoreReport);
	}
}

public static class PlayGameServices
{
	// What was reported while signed in, in order (for tests to check).
	public static List<string> reported = new List<string>();

	// Achievement metadata known while signed in; empty unless a test fills it.
	public static List<GPGAchievementMetadata> testAchievements = new List<GPGAchievementMetadata>();

	private static bool signedIn = false;
	private static string signedInPlayerId = string.Empty;

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void authenticate()
	{
		if (signedIn)
		{
			GPGManager.raiseAuthenticationSucceeded(signedInPlayerId);
			return;
		}
		Debug.Log("PlayGameServices stand-in: sign-in failed (no Play Games service here)");
		GPGManager.raiseAuthenticationFailed("no Play Games service here");
	}

	public static void attemptSilentAuthentication()
	{
		if (signedIn)
		{
			GPGManager.raiseAuthenticationSucceeded(signedInPlayerId);
			return;
		}
		GPGManager.raiseAuthenticationFailed("no Play Games service here (silent sign-in)");
	}

	// Test-only: sign in (raises authenticationSucceededEvent). Nothing in the game or host calls it.
	public static void testSignIn()
	{
		testSignIn("test-player");
	}

	public static void testSignIn(string playerId)
	{
		signedIn = true;
		signedInPlayerId = playerId ?? string.Empty;
		GPGManager.raiseAuthenticationSucceeded(signedInPlayerId);
	}

	// Test-only: signed out, nothing reported, no achievements known.
	public static void testReset()
	{
		signedIn = false;
		signedInPlayerId = string.Empty;
		reported.Clear();
		testAchievements.Clear();
	}

	public static List<GPGAchievementMetadata> getAllAchievementMetadata()
	{
		List<GPGAchievementMetadata> list = new List<GPGAchievementMetadata>();
		if (signedIn) list.AddRange(testAchievements);
		return list;
	}

	public static void showAchievements()
	{
		if (!signedIn) return;
		reported.Add("showAchievements");
	}

	public static void showLeaderboards()
	{
		if (!signedIn) return;
		reported.Add("showLeaderboards");
	}

	public static void reloadAchievementAndLeaderboardData()
	{
	}

	public static void submitScore(string leaderboardId, long score)
	{
		if (!signedIn) return;
		reported.Add("submitScore " + leaderboardId + " " + score);
		Dictionary<string, object> report = new Dictionary<string, object>();
		report.Add("leaderboardId", leaderboardId);
		report.Add("score", score);
		GPGManager.raiseSubmitScoreSucceeded(leaderboardId, report);
	}

	public static void unlockAchievement(string achievementId, bool showsCompletionNotification)
	{
		if (!signedIn) return;
		reported.Add("unlockAchievement " + achievementId);
		bool newlyUnlocked = true;
		GPGAchievementMetadata meta = findAchievement(achievementId);
		if (meta != null)
		{
			newlyUnlocked = meta.state != 0;
			meta.state = 0;
			if (meta.numberOfSteps > 0) meta.completedSteps = meta.numberOfSteps;
		}
		GPGManager.raiseUnlockAchievementSucceeded(achievementId, newlyUnlocked);
	}

	public static void incrementAchievement(string achievementId, int numSteps)
	{
		if (!signedIn) return;
		reported.Add("incrementAchievement " + achievementId + " " + numSteps);
		bool newlyUnlocked = false;
		GPGAchievementMetadata meta = findAchievement(achievementId);
		if (meta != null)
		{
			meta.completedSteps += numSteps;
			if (meta.numberOfSteps > 0 && meta.completedSteps >= meta.numberOfSteps)
			{
				meta.completedSteps = meta.numberOfSteps;
				newlyUnlocked = meta.state != 0;
				meta.state = 0;
			}
		}
		GPGManager.raiseIncrementAchievementSucceeded(achievementId, newlyUnlocked);
	}

	private static GPGAchievementMetadata findAchievement(string achievementId)
	{
		for (int i = 0; i < testAchievements.Count; i++)
		{
			if (testAchievements[i] != null && testAchievements[i].achievementId == achievementId) return testAchievements[i];
		}
		return null;
	}
}
