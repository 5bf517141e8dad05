/*
 * Posts a run's score to Facebook or Twitter through the Prime31 plugins, showing a loader prompt
 * for each stage. A post call stores the score, checks reachability, shows a "contacting" state
 * and starts a 120-second real-time timeout. It then posts straight away, or for Twitter logs in
 * first and posts when the login event arrives. Plugin events hooked in OnEnable drive the success
 * and failure states. On success the code updates the per-network high score kept in PlayerPrefs,
 * grants gold on a new high and refreshes the end-round menu's social buttons. The loaderDisplay
 * field is the state that both the prompt and the timeout read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

public class mySocialNetworkingController : MonoBehaviour 
{	
	/// <summary>
	/// Selects which title and info text, or which spinner message, showLoaderPrompt shows. none
	/// and loginSuccess have no case there, so choosing them keeps whatever text was last set.
	/// </summary>
	public enum loaderDisplayType
	{
		none,
		noInternet,
		timedouted,
		postFaceBookStart,
		postTwitterStart,
		loginFailed,
		loginSuccess,
		postFailed,
		postFaceBookSuccess,
		postTwitterSuccess
	}
	/// <summary>
	/// Gold added by givePlayerGoldReward each time a post beats the stored high score for that
	/// network.
	/// </summary>
	public static int	socialScoreGoldReward = 250;
	
	/// <summary>
	/// Set in Start, so it is unset until this component's first Start has run.
	/// </summary>
	public static mySocialNetworkingController 	instance;
	public bool 								useTweetSheet 			= false;
	public loaderDisplayType					loaderDisplay 			= loaderDisplayType.none;
	
	/// <summary>
	/// In-memory copies of the PlayerPrefs high scores. They are loaded in Start and raised only
	/// through the save methods below.
	/// </summary>
	public static float 						facebookHighScore		= 0;
	public static float 						twitterHighScore		= 0;
	
	public AudioClip	Audio_purchaseSuccessClip;
	
	public 	evdanorLoaderSprites 	loaderIndicator;
	public 	UIButton			loaderOverlay;
	public 	UIButton			loaderPanel;
	public 	UIButton			loaderCloseBtn;
	public 	SpriteText			loaderInfoTxt;
	public 	SpriteText			loaderTitleTxt;
	
	private bool userHasPublishActions 			= false;
	/// <summary>
	/// Score of the post in progress. The message builders and every success handler read it, so a
	/// later post call overwrites what a pending event will save.
	/// </summary>
	private int userScoreToPost  				= 0;
	private bool isPostingScore 				= false;
	
	/// <summary>
	/// Loads the stored high scores before the plugins start, so the first message and reward
	/// checks compare against saved values. Then it hides the prompt.
	/// </summary>
	private void Start () 
	{
		instance 			= this;
		
		
		facebookHighScore 	= getFaceBookHigheScore();
		twitterHighScore 	= getTwitterHigheScore();
	
		faceBook_init();
		twitter_init();
		
		showLoaderPrompt( true );
	}
	
	/// <summary>
	/// Subscribes to the plugins' static events on every enable. OnDisable removes the same
	/// handlers, so repeated enable and disable cycles leave one subscription each.
	/// </summary>
	private void OnEnable()
	{
		facebook_addEvents();
		twitter_addEvents();
	}
	
	private void OnDisable()
	{
		facebook_removeEvents();
		twitter_removeEvents();
	}
	
	
	/// <Sets / Gets>
	public static float getFaceBookHigheScore()
	{
		// Returns 0 when the key has never been written, which is what a first-time player gets.
		if(PlayerPrefs.HasKey("faceBookHighScore"))
		{
			return PlayerPrefs.GetFloat("faceBookHighScore");
		}
		
		return 0;
	}
	
	public static float getTwitterHigheScore()
	{
		if(PlayerPrefs.HasKey("twitterHighScore"))
		{
			return PlayerPrefs.GetFloat("twitterHighScore");
		}
		
		return 0;
	}
	
	public static void saveTwitterHighScore( float score )
	{
		// Only a strictly higher score is cached and persisted. Posting 450 with a high of 450
		// changes nothing.
		if(score > twitterHighScore)
		{
			twitterHighScore = score;
			
			PlayerPrefs.SetFloat("twitterHighScore", score );
		}
	}
	
	public static void saveFaceBookHighScore( float score )
	{
		if(score > facebookHighScore)
		{
			facebookHighScore = score;
			
			PlayerPrefs.SetFloat("faceBookHighScore", score );
		}
	}
	
	public void givePlayerGoldReward()
	{
		// Reloads gold from PlayerPrefs when the key exists, so the reward adds to the saved total
		// rather than a stale in-memory one. Stored 1000 becomes 1250, is saved back, and the
		// event gets the delta 250 and the total 1250.
		if( PlayerPrefs.HasKey("playerGold") )
		{
			runnerController.playerActiveGold = PlayerPrefs.GetInt("playerGold");
		}
		
		runnerController.playerActiveGold += socialScoreGoldReward;
		PlayerPrefs.SetInt("playerGold", runnerController.playerActiveGold );
		EventManager.instance.DispatchOnPlayerGoldChange(socialScoreGoldReward, runnerController.playerActiveGold );
		
		gameController.instance.PlayOneShotAtPoint(Audio_purchaseSuccessClip, Camera.main.transform.position, 1f);
	}
	/// <Sets / Gets>
	
	
	/// <Loader Prompt>
	private void showLoaderPrompt( bool hide )
	{
		// Every change of the prompt cancels a pending timeout. Callers that want a timeout must
		// start it after this call.
		StopCoroutine("loginTimeoutDelay");
		
		// The hide flag applies to all parts first, and the cases below then re-hide what a state
		// does not use.
		loaderOverlay.Hide( hide );
		loaderPanel.Hide( hide );
		loaderCloseBtn.Hide( hide );
		loaderInfoTxt.Hide( hide );
		loaderTitleTxt.Hide( hide );
		loaderIndicator.stopAnimation();
		
		if( !hide )
		{
			switch( loaderDisplay )
			{
				case loaderDisplayType.noInternet:
					loaderTitleTxt.Text = "NO INTERNET CONNECTION!";
					loaderInfoTxt.Text = "Unable to connect. Please ensure your internet connection is available.";
				break;	
					
				case loaderDisplayType.timedouted:
					loaderTitleTxt.Text = "CONNECTION TIMED OUT!";
					loaderInfoTxt.Text = "Unable to connect. Please ensure your internet connection is available.";
				break;	
				
				case loaderDisplayType.postFaceBookStart:
					loaderIndicator.setLoaderMsg("CONTACTING FACEBOOK");
					loaderIndicator.positionTextToCentre();
					
					loaderTitleTxt.Hide(true);
					loaderInfoTxt.Hide(true);
					loaderCloseBtn.Hide(true);
					
					// The spinner is the only visible element in the contacting states, so the
					// close button stays hidden and the user cannot dismiss it before a result or
					// timeout.
					loaderIndicator.StartANimation( loaderOverlay.width );
				break;
					
				case loaderDisplayType.postTwitterStart:
					loaderIndicator.setLoaderMsg("CONTACTING TWITTER");
					loaderIndicator.positionTextToCentre();
					
					loaderTitleTxt.Hide(true);
					loaderInfoTxt.Hide(true);
					loaderCloseBtn.Hide(true);
					
					loaderIndicator.StartANimation( loaderOverlay.width );
				break;
				   
				case loaderDisplayType.postFailed:
					loaderTitleTxt.Text = "SCORE POST FAILED!";
					loaderInfoTxt.Text = "Error posting your score, please try again later.";
				break;
				   
				case loaderDisplayType.loginFailed:
					loaderTitleTxt.Text = "LOG-IN FAILED!";
					loaderInfoTxt.Text = "Failed to log into your account.\nPlease ensure correct details where entered.";
				break;
					
				case loaderDisplayType.postFaceBookSuccess:
					loaderTitleTxt.Text = "SCORE POST SUCCESS";
					loaderInfoTxt.Text = "Successfully posted your score to Facebook.";
				break;
					
				case loaderDisplayType.postTwitterSuccess:
					loaderTitleTxt.Text = "SCORE POST SUCCESS";
					loaderInfoTxt.Text = "Successfully posted your score to Twitter.";
				break;
			}
		
			EventManager.instance.DispatchOnSocialNetworkShowPrompt();
		
		}else if( (loaderDisplay != loaderDisplayType.none) && gameController.instance.EzGUIPanelManagerRef.CurrentPanel.index == 2)
		{
			EventManager.instance.DispatchOnSocialNetworkHidePrompt();
		}
	}
	
	public void EventClosePrompt()
	{
		showLoaderPrompt( true );
	}
	/// </Loader Prompt>
	
	
	/// <FaceBook>
	public void faceBook_init()
	{
		FacebookCombo.init();
	}
	
	public void facebook_logUserIn()
	{
		FacebookAndroid.setSessionLoginBehavior( FacebookSessionLoginBehavior.ForceDialogAuth );
	}
	
	public bool facebook_isLoginValid()
	{
		bool sessonValid 	= FacebookCombo.isSessionValid();
		string accessToken 	= FacebookCombo.getAccessToken();
		
		// Login counts as valid only when the session is valid and the access token is neither
		// null nor empty.
		if(sessonValid && accessToken != null && accessToken != string.Empty )
		{
			return true;
		}
		
		return false;
	}
	
	public void facebook_processUserPost( int scoreToPost, string extrsMsg)
	{
		isPostingScore 		= true;
		userScoreToPost 	= scoreToPost;

		// With no network the post stops here: it shows the no-internet state, clears
		// isPostingScore and starts no timeout.
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			loaderDisplay = loaderDisplayType.noInternet;
			isPostingScore 		= false;
			
			showLoaderPrompt( false );
			return;
		}
		
		loaderDisplay = loaderDisplayType.postFaceBookStart;
		showLoaderPrompt( false );
		
		// The order matters: showLoaderPrompt above stops loginTimeoutDelay, so the timeout is
		// started only after the prompt is shown.
		StopCoroutine("loginTimeoutDelay");
		StartCoroutine("loginTimeoutDelay");
		
		facebook_postUserScore();
	}

	private void OnApplicationPause( bool pause )
	{
		if( pause )
		{
		}else
		{
			// On resume, any pending timeout is cancelled and the prompt hidden, whatever state it
			// was in.
			StopCoroutine("loginTimeoutDelay");
			showLoaderPrompt( true );
		}
	}
	
	private IEnumerator loginTimeoutDelay()
	{
		// Waits 120 seconds of real time by polling each frame. Time.realtimeSinceStartup ignores
		// Time.timeScale, so a paused game still times out.
		var seconds 		= 120.0f;
		float timeStarted 	= Time.realtimeSinceStartup;
		bool isDone 		= false;
		
		while(!isDone)
		{
			yield return new WaitForSeconds(0);
			
			float dt = Time.realtimeSinceStartup - timeStarted;
			if( dt >= seconds )
			{
				isDone = true;
			}
		}
		
		// A result that arrived in time has already changed loaderDisplay, so only a prompt still
		// in a contacting state becomes the timed-out message.
		if( loaderDisplay == loaderDisplayType.postFaceBookStart || loaderDisplay == loaderDisplayType.postTwitterStart )
		{
			loaderDisplay = loaderDisplayType.timedouted;
			showLoaderPrompt( false );
		}
	}
	
	
	public void facebook_postUserScore()
	{
		// Default ending, used for any hazard type the switch does not list.
		string deathBy = "before hitting a cliff head on.";
		switch( runnerController.deathByType )
		{
			case hazardController.hazardTypes.boulder:
				deathBy = "before getting flattened by a boulder.";
			break;
			
			case hazardController.hazardTypes.bull:
				deathBy = "before being trampled by an angry bull.";
			break;
				
			case hazardController.hazardTypes.cactus:
				deathBy = "before coming to a prickly end.";
			break;
			
			case hazardController.hazardTypes.coyote:
				deathBy = "before getting mauled by a wild coyote.";
			break;
			
			case hazardController.hazardTypes.poison:
				deathBy = "before succumbing to poison.";
			break;
			
		}
		string message = "Just ran "+userScoreToPost.ToString()+" yards chasing down those dastardly bandits in Mad Dash - Canyon Run, "+deathBy;
		// The integer score is compared with the float high score. For example, 450 over a high of
		// 300 gets the new-highscore wording, while 450 over 450 does not.
		if( userScoreToPost > facebookHighScore )
		{
			message = "Just got a new highscore of "+userScoreToPost.ToString()+" yards while chasing down those dastardly bandits in Mad Dash - Canyon Run, "+deathBy;
		}
		
		Dictionary<string,object> parameters = new Dictionary<string, object>
		{
			{ "contentURL",   "http://gamestudio.example/game/maddash"},
			{ "title",  "Mad Dash - Canyon Run" },
			{ "imageURL",  "http://www.gamestudio.example/game/maddash/assets/images/FB_ShareIcon.png" },
			{ "description", message }
		};
		
		// The outcome arrives later through the share-dialog events, not as a return value from
		// this call.
		FacebookCombo.showFacebookShareDialog( parameters );

		
		isPostingScore 		= false;
	}
	
	private void facebook_addEvents()
	{
		FacebookManager.sessionOpenedEvent 			+= facebookLogin;
		FacebookManager.loginFailedEvent 			+= facebookLoginFailed;
		FacebookManager.graphRequestCompletedEvent 	+= facebookGraphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent 	+= facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent 	+= facebookComposerCompletedEvent;
		FacebookManager.shareDialogFailedEvent 		+= facebookShareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent 	+= facebookShareDialogSucceededEvent;
	}
	
	private void facebook_removeEvents()
	{
		FacebookManager.sessionOpenedEvent 			-= facebookLogin;
		FacebookManager.loginFailedEvent 			-= facebookLoginFailed;
		FacebookManager.graphRequestCompletedEvent 	-= facebookGraphRequestCompletedEvent;
		FacebookManager.graphRequestFailedEvent 	-= facebookCustomRequestFailed;
		FacebookManager.facebookComposerCompletedEvent 		-= facebookComposerCompletedEvent;
		FacebookManager.shareDialogFailedEvent 			-= facebookShareDialogFailedEvent;
		FacebookManager.shareDialogSucceededEvent 	-= facebookShareDialogSucceededEvent;
	}
	
	private void facebook_postScore_completionHandler ( string error, object result )
	{
		if(error != null)
		{
			loaderDisplay = loaderDisplayType.postFailed;
			showLoaderPrompt( false );
			endRoundMenuController.instance.updateSocialButtons();
			return;
		}
		
		// The reward check must come before saveFaceBookHighScore, because saving raises the
		// cached high and the comparison would then fail.
		if( facebookHighScore < userScoreToPost )
		{
			givePlayerGoldReward();
		}
		saveFaceBookHighScore(userScoreToPost);
		endRoundMenuController.instance.submittedFacebook = true;
		endRoundMenuController.instance.updateSocialButtons();
		
		loaderDisplay = loaderDisplayType.postFaceBookSuccess;
		showLoaderPrompt( false );
	}
	
	
	private void facebookLogin()
	{
		// A session-opened event posts only while isPostingScore is set, so logins outside a post
		// attempt do nothing.
		if( isPostingScore )
		{
			StartCoroutine("postScoresDelay");
		}
	}
	
	private IEnumerator postScoresDelay()
	{
		// Posting is deferred to the end of the current frame rather than run inside the plugin's
		// event callback.
		yield return new WaitForEndOfFrame();
		
		facebook_postUserScore();
	}
	
	private void facebookLoginFailed( P31Error error )
	{
		loaderDisplay = loaderDisplayType.loginFailed;
		showLoaderPrompt( false );
	}
	
	private void facebokDialogCompleted()
	{

	}
	
	private void facebookGraphRequestCompletedEvent( object obj )
	{
		
	}
	
	private void facebookCustomRequestFailed( P31Error error )
	{
		
	}
	
	private void facebookComposerCompletedEvent( bool didSucceed )
	{

	}
	
	private void facebookShareDialogFailedEvent( P31Error error )
	{
		loaderDisplay = loaderDisplayType.postFailed;
		showLoaderPrompt( false );
	}
	
	/// <summary>
	/// On success with a high of 300 and a score of 450, the player gets gold, 450 is saved, the
	/// menu marks Facebook as submitted and the success prompt appears.
	/// </summary>
	private void facebookShareDialogSucceededEvent( string obj )
	{
		if( facebookHighScore < userScoreToPost )
		{
			givePlayerGoldReward();
		}
		saveFaceBookHighScore(userScoreToPost);
		endRoundMenuController.instance.submittedFacebook = true;
		endRoundMenuController.instance.updateSocialButtons();
		
		loaderDisplay = loaderDisplayType.postFaceBookSuccess;
		showLoaderPrompt( false );
	}

	/// <FaceBook>


	
	
	/// <Twitter>
	public void twitter_init()
	{
		TwitterCombo.init( "YOUR_TWITTER_CONSUMER_KEY", "YOUR_TWITTER_CONSUMER_SECRET" );
	}
	
	public bool twitter_isLoginValid()
	{
		bool isLoggedIn = TwitterCombo.isLoggedIn();
		if(isLoggedIn)
		{
			return true;
		}
		return false;
	}
	
	public void twitter_logUserIn()
	{
		TwitterCombo.showLoginDialog();
	}
	
	/// <summary>
	/// Unlike the Facebook path, this leaves isPostingScore unchanged. The Twitter login handler
	/// posts whenever a login succeeds.
	/// </summary>
	public void twitter_processUserPost( int scoreToPost, string extrsMsg)
	{
		userScoreToPost = scoreToPost;
		
		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			loaderDisplay = loaderDisplayType.noInternet;
			showLoaderPrompt( false );
			return;
		}
		
		loaderDisplay = loaderDisplayType.postTwitterStart;
		showLoaderPrompt( false );
		
		StopCoroutine("loginTimeoutDelay");
		StartCoroutine("loginTimeoutDelay");
		
		// Without a valid login, only the login dialog is shown here. twitterLoginSucceeded then
		// posts through postTwitterScoresDelay.
		if( !twitter_isLoginValid() )
		{
			twitter_logUserIn();
			
		}else
		{
			twitter_postUserScore();
		}
	}
	
	
	public void twitter_postUserScore()
	{
		// The standard wording is used unless the score is strictly above the cached Twitter high
		// score.
		string message = "Just ran "+userScoreToPost.ToString()+" yards chasing down those dastardly bandits in #MadDashGame. See if you can bet me! gamestudio.example/MadDash";
		if( userScoreToPost > twitterHighScore )
		{
			message = "Just got a new highscore of "+userScoreToPost.ToString()+" yards chasing down those dastardly bandits in #MadDashGame. Try beating me! gamestudio.example/MadDash";
		}
		
		TwitterCombo.postStatusUpdate( message );
	}
	
	private void twitter_addEvents()
	{
		TwitterManager.twitterInitializedEvent		+= twitterInitializedEvent;
		TwitterManager.loginSucceededEvent 			+= twitterLoginSucceeded;
		TwitterManager.loginFailedEvent 			+= twitterLoginFailed;
		TwitterManager.requestDidFinishEvent 		+= twitterRequestDidFinishEvent;
		TwitterManager.requestDidFailEvent 			+= twitterRequestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent 	+= tweetSheetCompletedEvent;
	}
	
	private void twitter_removeEvents()
	{
		TwitterManager.twitterInitializedEvent		-= twitterInitializedEvent;
		TwitterManager.loginSucceededEvent 			-= twitterLoginSucceeded;
		TwitterManager.loginFailedEvent 			-= twitterLoginFailed;
		TwitterManager.requestDidFinishEvent 		-= twitterRequestDidFinishEvent;
		TwitterManager.requestDidFailEvent 			-= twitterRequestDidFailEvent;
		TwitterManager.tweetSheetCompletedEvent 	-= tweetSheetCompletedEvent;
	}
	
	private void twitterLoginSucceeded( string username )
	{
		StartCoroutine("postTwitterScoresDelay");
	}
	
	private IEnumerator postTwitterScoresDelay()
	{
		yield return new WaitForEndOfFrame();
		
		twitter_postUserScore();
	}
	
	private void twitterLoginFailed( string error )
	{
		loaderDisplay = loaderDisplayType.loginFailed;
		showLoaderPrompt( false );
	}
	
	private void twitterPostComplete()
	{
		endRoundMenuController.instance.submittedTwitter = true;
	
		// Checked before saveTwitterHighScore for the same reason as the Facebook handlers: the
		// save raises the compared value.
		if( twitterHighScore < userScoreToPost )
		{
			givePlayerGoldReward();
		}
		saveTwitterHighScore(userScoreToPost);
		endRoundMenuController.instance.updateSocialButtons();
		
		loaderDisplay = loaderDisplayType.postTwitterSuccess;
		showLoaderPrompt( false );
	}
	
	private void twitterPostFailed()
	{
		loaderDisplay = loaderDisplayType.postFailed;
		
		endRoundMenuController.instance.updateSocialButtons();
		showLoaderPrompt( false );
	}
	

	
	
	
	
	private void twitterInitializedEvent()
	{
	}

	private void twitterRequestDidFailEvent( string error )
	{
		
		twitterPostFailed();
	}

	private void twitterRequestDidFinishEvent( object result )
	{
		// A finished request with a null result changes nothing, so the prompt stays on the
		// spinner until the timeout fires.
		if( result != null )
		{
			twitterPostComplete();
		}
	}

	private void tweetSheetCompletedEvent( bool didSucceed )
	{

	}
	/// </Twitter>
}
