/*
 * Connects the game to Google Play Games Services through Prime31's PlayGameServices calls and
 * GPGManager events, as one object that persists across scenes. On Start it subscribes its
 * handlers, then begins sign-in if the player is not signed in and the network is reachable; on
 * each resume it may try a silent sign-in, gated by two static flags. The static report methods
 * read progress counters from PlayerPrefs and from other controllers' static fields, then submit
 * leaderboard scores, unlock achievements, or add incremental achievement steps. Incremental
 * achievements send only the gap between the local counter and the completedSteps found in the
 * service's achievement metadata, so calling a report again does not count the same progress
 * twice.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class GameCenterController : MonoBehaviour
{
	/// <summary>
	/// Keeps a single live controller: the first Awake claims the static instance and survives
	/// scene loads, and any later copy destroys its whole GameObject.
	/// </summary>
	void Awake()
	{
		// Uses Unity's object-to-bool conversion, which is false both for null and for a destroyed
		// object, so a destroyed former instance lets a new one take over.
		if( instance )
			Destroy( this.gameObject );
		else
		{
			instance = this;
			DontDestroyOnLoad( this.gameObject );
		}
	}

	// Use this for initialization
	void Start()
	{
		#region setup game center
		// Handlers are attached before authenticate is called, so the success or failure event of
		// this first sign-in reaches playerAuthenticated or playerFailedToAuthenticate.
		this.SetupGameCenterEvents();
		
		if( !isGCPlayerAuthenticated())
		{
			// With no network, no sign-in starts here; OnApplicationPause gives another chance to
			// sign in silently when the app resumes.
			if( Application.internetReachability != NetworkReachability.NotReachable )
				PlayGameServices.authenticate();
		}
		#endregion
	}



	/// <summary>
	/// Set by the first Awake and never reassigned while that object lives.
	/// </summary>
	public static GameCenterController instance = null;

	#region game center api

	/// <summary>
	/// One-shot switch: when true, the next resume skips silent sign-in, and that same resume sets
	/// it back to false.
	/// </summary>
	public static bool stopAppPausedReAuthentication = false;
	/// <summary>
	/// Set by playerFailedToAuthenticate. Nothing in this class clears it, and it is not saved to
	/// PlayerPrefs, so once set it blocks resume-time silent sign-in for the rest of the process.
	/// </summary>
	public static bool playerCancelledAuthentication = false;

	public static bool isGCPlayerAuthenticated()
	{
		// The result of PlayGameServices.isSignedIn() is what ReportScores, ReportShopAchievements
		// and ReportAchievements check before they send anything.
		if( PlayGameServices.isSignedIn() )
			return true;
		return false;
	}

	/// <summary>
	/// Unity calls this with pause true when the app goes to the background and false when it
	/// returns; only the return is handled.
	/// </summary>
	void OnApplicationPause( bool pause )
	{
		if( !pause )
		{
			// All four conditions must hold. For example, if the player cancelled an earlier
			// sign-in, no silent attempt is made even with the network up.
			if( !stopAppPausedReAuthentication && !playerCancelledAuthentication && !isGCPlayerAuthenticated() &&
				Application.internetReachability != NetworkReachability.NotReachable )
				PlayGameServices.attemptSilentAuthentication();

			// Cleared whether or not an attempt was made, so a single suppression never carries
			// over to a second resume.
			stopAppPausedReAuthentication = false;
		}
	}

	/// <summary>
	/// Binds GPGManager's static events to this object's handlers. Only playerAuthenticated and
	/// playerFailedToAuthenticate have bodies; the other subscribed handlers are empty.
	/// </summary>
	void SetupGameCenterEvents()
	{
		GPGManager.authenticationSucceededEvent += playerAuthenticated;
		GPGManager.authenticationFailedEvent += playerFailedToAuthenticate;
		GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
		GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
		GPGManager.finishedSharingEvent += finishedSharingEvent;
		GPGManager.loadPlayerCompletedEvent += loadPlayerCompletedEvent;
		GPGManager.userSignedOutEvent += playerLoggedOut;

		// achievements
		GPGManager.unlockAchievementFailedEvent += unlockAchievementFailedEvent;
		GPGManager.unlockAchievementSucceededEvent += unlockAchievementSucceededEvent;
		GPGManager.incrementAchievementFailedEvent += incrementAchievementFailedEvent;
		GPGManager.incrementAchievementSucceededEvent += incrementAchievementSucceededEvent;

		// leaderboard/scores
		GPGManager.submitScoreFailedEvent += submitScoreFailedEvent;
		GPGManager.submitScoreSucceededEvent += submitScoreSucceededEvent;
		GPGManager.loadScoresFailedEvent += loadScoresFailedEvent;
		GPGManager.loadScoresSucceededEvent += loadScoresSucceededEvent;
		GPGManager.loadCurrentPlayerLeaderboardScoreSucceededEvent += loadCurrentPlayerLeaderboardScoreSucceededEvent;
		GPGManager.loadCurrentPlayerLeaderboardScoreFailedEvent += loadCurrentPlayerLeaderboardScoreFailedEvent;
	}

	/// <summary>
	/// Returns true unconditionally; it does not query the service.
	/// </summary>
	public bool CheckGameCenterAvailable()
	{
		return true;
	}

	public void SyncGameCenterWithLocalData()
	{

	}

	public void LaunchGameCenter()
	{

	}

	/// <summary>
	/// Linear search of the full metadata list for a matching achievementId. It returns null when
	/// nothing matches, and each caller then skips its increment.
	/// </summary>
	public static GPGAchievementMetadata GetAcheivementMetaDataByID( string id )
	{
		List<GPGAchievementMetadata> metaDatas = ( PlayGameServices.getAllAchievementMetadata() );
		for( int i = 0; i < metaDatas.Count; i++ )
		{
			if( metaDatas[i].achievementId == id )
				return metaDatas[i];
		}
		return null;
	}
	
	public static void LaunchAchievements()
	{
		PlayGameServices.showAchievements();
	}
	
	public static void LaunchLeaderboardsAllTime()
	{
		PlayGameServices.showLeaderboards();
	}

	/// <summary>
	/// Submits two leaderboards: the current run's distance from roundController and the best
	/// distance saved in PlayerPrefs. Both are float distances converted with Convert.ToInt64,
	/// which rounds to the nearest whole number with halves going to even (1234.5 becomes 1234).
	/// Values of zero or less are not submitted.
	/// </summary>
	public static void ReportScores()
	{ // leaderboards
		if( GameCenterController.isGCPlayerAuthenticated() )
		{
			// submit ongoingRunDistance (CgkIzujy-KQBEAIQAg)
			if( roundController.ongoingRunDistance > 0 )
				PlayGameServices.submitScore( "CgkIzujy-KQBEAIQAg", System.Convert.ToInt64(roundController.ongoingRunDistance) );
			
			// A missing PlayerPrefs key leaves the value at 0, and the positive-value check then
			// skips the submission.
			float playerBestDistToSubmit = 0.0f;
			if( PlayerPrefs.HasKey( "score_bestRunDistance" ))
				playerBestDistToSubmit = PlayerPrefs.GetFloat( "score_bestRunDistance" );
			if( playerBestDistToSubmit > 0 )
				PlayGameServices.submitScore( "CgkIzujy-KQBEAIQAw", System.Convert.ToInt64(playerBestDistToSubmit) ); // submit bestrundistance
		}
	}
	
	/// <summary>
	/// Unlocks two achievements whenever the matching roundController flag is above zero. This
	/// method does not check sign-in itself.
	/// </summary>
	public static void ReportSkillsAchievements()
	{
		if( roundController.playerHasEquippedMaxTierSkill > 0 ) // Fully Equipped (CgkIzujy-KQBEAIQFg)
			PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQFg", true );
		if( roundController.playerHasAdvancedMadnessTier > 0 ) // Master Equipper (CgkIzujy-KQBEAIQFA)
			PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQFA", true );
	}
	
	public static void ReportShopAchievements()
	{
		if( isGCPlayerAuthenticated() )
		{
			// The gold figure is the larger of the saved PlayerPrefs value and
			// runnerController.playerActiveGoldSpent; for example, saved 800 and current 1200 give
			// 1200. The result is not written back here.
			int playerBestGoldSpent = 0;
			if( PlayerPrefs.HasKey( "playerActiveGoldSpent" ) )
				playerBestGoldSpent = PlayerPrefs.GetInt( "playerActiveGoldSpent" );
			playerBestGoldSpent = playerBestGoldSpent < runnerController.playerActiveGoldSpent ? runnerController.playerActiveGoldSpent : playerBestGoldSpent;
			
			// Uses one less than the count that gameController returns. A return of 11 gives 10,
			// which meets the ten-item unlock but not the thirty-item one.
			int totalItemCount = ( gameController.retreievePurchasedItemCount() - 1 );
			if( totalItemCount > 0 ||
				playerBestGoldSpent > 0 ) // GoldenBrigadeGrad! (CgkIzujy-KQBEAIQCA)
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQCA", true );
			
			if( totalItemCount > 0 ) // Parchment up
			{
				#region completion percent
				float percentComplete = ( ((float)(totalItemCount)/10.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				if( totalItemCount >= 10 ) // ParchmentUp! (CgkIzujy-KQBEAIQCQ)
					PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQCQ", true ); // NOTE: This is unlock
				#endregion
			}
			if( totalItemCount > 0 ) // Hooray Mounts
			{
				#region completion percent
				float percentComplete = ( ((float)(totalItemCount)/30.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				if( totalItemCount >= 30 ) // HoorayMounts! (CgkIzujy-KQBEAIQCg)
					PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQCg", true ); // NOTE: This is unlock
				#endregion
			}
			// CgkIzujy-KQBEAIQEg Gold mountain tier 1
			{
				#region completion percent
				float percentComplete = ( ((float)(playerBestGoldSpent)/1000.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementTier1 = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQEg" );
				if( achievementTier1 != null )
				{
					// Sends only the progress the service does not have yet. If best gold is 1500
					// and completedSteps is 1000, it adds 500; a gap of zero or less sends
					// nothing. Tier 2 below follows the same rule with the same gold total.
					int totalDifference = playerBestGoldSpent - achievementTier1.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQEg", totalDifference ); // NewBit Collector ( CgkIzujy-KQBEAIQEg )
					// Writes the fetched metadata object to the log through Prime31's helper.
					Prime31.Utils.logObject( achievementTier1 );
				}
				#endregion
			}
			// CgkIzujy-KQBEAIQEw Gold mountain tier 2
			{
				#region completion percent
				float percentComplete = ( ((float)(playerBestGoldSpent)/10000.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementTier2 = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQEw" );
				if( achievementTier2 != null )
				{
					int totalDifference = playerBestGoldSpent - achievementTier2.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQEw", totalDifference ); // NewBit Accumulator ( CgkIzujy-KQBEAIQEw )
					Prime31.Utils.logObject( achievementTier2 );
				}
				#endregion
			}
			// Repeats the two checks from ReportSkillsAchievements, but here they run only while
			// the player is signed in.
			if( roundController.playerHasEquippedMaxTierSkill > 0 ) // Fully Equipped (CgkIzujy-KQBEAIQFg)
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQFg", true );
			if( roundController.playerHasAdvancedMadnessTier > 0 ) // Master Equipper (CgkIzujy-KQBEAIQFA)
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQFA", true );
		}
	}

	/// <summary>
	/// Reads each lifetime counter from PlayerPrefs (treating a missing key as 0), adds incremental
	/// steps using the same gap-against-completedSteps rule, unlocks best-distance and skill
	/// achievements, and finally asks the service to reload its data.
	/// </summary>
	public static void ReportAchievements()
	{
		if( isGCPlayerAuthenticated() )
		{
			int ongoingBanditsCaught = 0;
			if( PlayerPrefs.HasKey("ongoingBanditsCaught"))
				ongoingBanditsCaught = PlayerPrefs.GetInt( "ongoingBanditsCaught" );
			
			
			// One counter drives two achievements: an unlock on the first catch and an incremental
			// one that receives the full count.
			if( ongoingBanditsCaught > 0 ) // ArrestFree (CgkIzujy-KQBEAIQCw)
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQCw", true );
			
			if( ongoingBanditsCaught > 0 ) // BanditsGone (CgkIzujy-KQBEAIQDg)
			{
				#region completion percent
				float percentComplete = ( ((float)(ongoingBanditsCaught)/20.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementBandits1 = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQDg" );
				if( achievementBandits1 != null )
				{
					int totalDifference = ongoingBanditsCaught - achievementBandits1.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQDg", totalDifference ); // BanditsGone ( CgkIzujy-KQBEAIQDg )
				}
				#endregion
			}
			int ongoingCactusDestroyed = 0;
			if( PlayerPrefs.HasKey( "ongoingCactusDestroyed" ) )
				ongoingCactusDestroyed = PlayerPrefs.GetInt( "ongoingCactusDestroyed" );
			// 500 cactus destroyed  (CgkIzujy-KQBEAIQBg)
			{
				#region completion percent
				float percentComplete = ( ((float)(ongoingCactusDestroyed)/500.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementCactusDestroyed = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQBg" );
				if( achievementCactusDestroyed != null )
				{
					int totalDifference = ongoingCactusDestroyed - achievementCactusDestroyed.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQBg", totalDifference ); // Cactus Destruction ( CgkIzujy-KQBEAIQBg )
				}
				#endregion
			}
			int ongoingCactusDeaths = 0;
			if( PlayerPrefs.HasKey( "ongoingCactusDeaths" ) )
				ongoingCactusDeaths = PlayerPrefs.GetInt( "ongoingCactusDeaths" );
			// 50 cayctus va evdanor  (CgkIzujy-KQBEAIQBw)
			{
				#region completion percent
				float percentComplete = ( ((float)(ongoingCactusDeaths)/50.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementCactusDeaths = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQBw" );
				if( achievementCactusDeaths != null )
				{
					int totalDifference = ongoingCactusDeaths - achievementCactusDeaths.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQBw", totalDifference ); // Brushed Back ( CgkIzujy-KQBEAIQBw )
				}
				#endregion
			}
			int ongoingCliffDeaths = 0;
			if( PlayerPrefs.HasKey( "ongoingCliffDeaths" ) )
				ongoingCliffDeaths = PlayerPrefs.GetInt( "ongoingCliffDeaths" );
			// Fall Dailies (CgkIzujy-KQBEAIQDw)
			{
				#region completion percent
				float percentComplete = ( ((float)(ongoingCliffDeaths)/50.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementCliffDeaths = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQDw" );
				if( achievementCliffDeaths != null )
				{
					int totalDifference = ongoingCliffDeaths - achievementCliffDeaths.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQDw", totalDifference ); // Fall Dailies ( CgkIzujy-KQBEAIQDw )
				}
				#endregion
			}
			float ongoingRunDistance = 0.0f;
			if( PlayerPrefs.HasKey( "ongoingRunDistance" ) )
				ongoingRunDistance = PlayerPrefs.GetFloat( "ongoingRunDistance" );
			// 5k Run  (CgkIzujy-KQBEAIQEA)
			{
				#region completion percent
				float percentComplete = ( (ongoingRunDistance/5000.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementDistRun1 = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQEA" );
				if( achievementDistRun1 != null )
				{
					// The run distance is rounded with Convert.ToInt32 before subtracting; for
					// example, 5230.6 becomes 5231. The 10k achievement below is given the same
					// total, not a separate count.
					int totalDifference = System.Convert.ToInt32(ongoingRunDistance) - achievementDistRun1.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQEA", totalDifference ); // Start: 5K Dailies ( CgkIzujy-KQBEAIQEA )
				}
				#endregion
			}
			// 10k Run  (CgkIzujy-KQBEAIQEQ)
			{
				#region completion percent
				float percentComplete = ( (ongoingRunDistance/10000.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievementDistRun2 = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQEQ" );
				if( achievementDistRun2 != null )
				{
					int totalDifference = System.Convert.ToInt32(ongoingRunDistance) - achievementDistRun2.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQEQ", totalDifference ); // 10K Dailies ( CgkIzujy-KQBEAIQEQ )
				}
				#endregion
			}
			
			float playerBestDistRun = 0.0f;
			if( PlayerPrefs.HasKey( "score_bestRunDistance" ))
				playerBestDistRun = PlayerPrefs.GetFloat( "score_bestRunDistance" );
			
			// The thresholds include their limit. A best distance of 1500 unlocks the 500 and 1k
			// achievements but not the 2k one.
			if( playerBestDistRun >= 500.0f ) // 500 ( CgkIzujy-KQBEAIQAQ )
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQAQ", true );
			
			if( playerBestDistRun >= 1000.0f ) // 1k ( CgkIzujy-KQBEAIQBA )
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQBA", true );
			
			if( playerBestDistRun >= 2000.0f ) // 2k ( CgkIzujy-KQBEAIQBQ )
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQBQ", true );
			
			// The unlock needs the used-skill count returned by gameController to reach seven.
			int totalSkills = 7;
			int totalSkillsUsed = gameController.getCheckAllSKillsBeenUsedCount();
			
			float percentCompleteSkills = ((float)totalSkillsUsed/(float)totalSkills) * 100.0f;
			percentCompleteSkills = percentCompleteSkills > 100.0f ? 100.0f : percentCompleteSkills;
			
			if( totalSkillsUsed >= totalSkills )
				PlayGameServices.unlockAchievement( "CgkIzujy-KQBEAIQFQ", true ); // Works in layers ( CgkIzujy-KQBEAIQFQ )
			
			//  ( CgkIzujy-KQBEAIQFw )
			int ongoingBullDeaths = 0;
			int ongoingCoyoteDeaths = 0;
			if( PlayerPrefs.HasKey( "ongoingBullDeaths" ) )
				ongoingBullDeaths = PlayerPrefs.GetInt( "ongoingBullDeaths" );
			if( PlayerPrefs.HasKey( "ongoingCoyoteDeaths" ) )
				ongoingCoyoteDeaths = PlayerPrefs.GetInt( "ongoingCoyoteDeaths" );
			// Bull and coyote deaths are added into one count (for example, 12 + 9 = 21), which is
			// then sent against a single achievement.
			int totalDeaths = (ongoingBullDeaths + ongoingCoyoteDeaths);
			{
				float percentComplete = ( ((float)(totalDeaths)/30.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievement = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQFw" );
				if( achievement != null )
				{
					int totalDifference = totalDeaths - achievement.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQFw", totalDifference ); // NewBit 30 kill
				}
			}
				
			//  ( CgkIzujy-KQBEAIQGA )
			int ongoingCoyoteDestroyed = 0;
			int ongoingVulturesDestroyed = 0;
			int ongoingBullsDestroyed = 0;
			if( PlayerPrefs.HasKey( "ongoingBullsDestroyed" ) )
				ongoingBullsDestroyed = PlayerPrefs.GetInt( "ongoingBullsDestroyed" );
			if( PlayerPrefs.HasKey( "ongoingVulturesDestroyed" ) )
				ongoingVulturesDestroyed = PlayerPrefs.GetInt( "ongoingVulturesDestroyed" );
			if( PlayerPrefs.HasKey( "ongoingCoyoteDestroyed" ) )
				ongoingCoyoteDestroyed = PlayerPrefs.GetInt( "ongoingCoyoteDestroyed" );
			// Coyote, vulture and bull kills are added together, and their sum feeds one
			// incremental achievement.
			int totalKills = (ongoingCoyoteDestroyed + ongoingVulturesDestroyed + ongoingBullsDestroyed);
			{
				float percentComplete = ( ((float)(totalKills)/250.0f) * 100.0f );
				percentComplete = percentComplete > 100.0f ? 100.0f : percentComplete;
				
				GPGAchievementMetadata achievement = GameCenterController.GetAcheivementMetaDataByID( "CgkIzujy-KQBEAIQGA" );
				if( achievement != null )
				{
					int totalDifference = totalKills - achievement.completedSteps;
					if( totalDifference > 0 )
						PlayGameServices.incrementAchievement( "CgkIzujy-KQBEAIQGA", totalDifference ); // NewBit 250 kills
				}
			}
			// Runs only inside the signed-in branch, after every unlock and increment request
			// above has been issued.
			PlayGameServices.reloadAchievementAndLeaderboardData();
		}
	}

	void OnDisable()
	{

	}

	void licenseCheckFailedEvent()
	{
		
	}
	void profileImageLoadedAtPathEvent( string path )
	{
		
	}

	void finishedSharingEvent( string errorOrNull )
	{
		
	}

	void loadPlayerCompletedEvent( GPGPlayerInfo playerInfo, string error )
	{
	}

	/// <summary>
	/// After a successful sign-in, asks the service to reload achievement and leaderboard data, the
	/// same data that the metadata lookups read.
	/// </summary>
	void playerAuthenticated( string param )
	{
		PlayGameServices.reloadAchievementAndLeaderboardData();
	}
	
	void playerFailedToAuthenticate( string error )
	{
		// Every failure sets this flag, including a sign-in the player cancelled. After that,
		// OnApplicationPause stops trying silent sign-in.
		playerCancelledAuthentication = true;
	}
	
	void playerAuthenticationRequiredEvent()
	{
	}
	
	void playerLoggedOut()
	{
	}

	void loadPlayerDataFailed( string error )
	{
		
	}

	void submitScoreFailedEvent( string leaderboardId, string error )
	{
	}
	
	void submitScoreSucceededEvent( string leaderboardId, Dictionary<string,object> scoreReport )
	{
	}
	
	void loadScoresFailedEvent( string leaderboardId, string error )
	{
	}
	
	void loadScoresSucceededEvent( List<GPGScore> scores )
	{
	}
	
	void loadCurrentPlayerLeaderboardScoreSucceededEvent( GPGScore score )
	{
	}
	
	void loadCurrentPlayerLeaderboardScoreFailedEvent( string leaderboardId, string error )
	{
	}

	void loadCategoryTitlesFailed( string error )
	{
		
	}
	
	void retrieveScoresFailed( string error )
	{
	}
	
	void retrieveScoresForPlayerIdFailed( string error )
	{
		
	}
	
	void reportScoreFinished( string category )
	{

	}
	
	void reportScoreFailed( string error )
	{
		
	}

	void unlockAchievementFailedEvent( string achievementId, string error )
	{
	}
	
	void unlockAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
	}
	
	void incrementAchievementFailedEvent( string achievementId, string error )
	{
	}
	
	void incrementAchievementSucceededEvent( string achievementId, bool newlyUnlocked )
	{
	}

	void resetAchievementsFinished()
	{
		
	}
	
	void resetAchievementsFailed( string error )
	{
		
	}
	
	void loadAchievementsFailed( string error )
	{
		
	}

	void reportAchievementFinished( string identifier )
	{
		
	}
	
	void reportAchievementFailed( string error )
	{
		
	}
	#endregion
}
