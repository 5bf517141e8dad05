// Stand-in for Prime31's Facebook and Twitter plug-ins (FacebookCombo, FacebookAndroid,
// FacebookManager, FacebookSessionLoginBehavior, TwitterCombo, TwitterManager) and P31Error.
// Written for this project from how mySocialNetworkingController calls them; there is no
// Facebook or Twitter service here. Login and posting fail with the managers' failure events
// (the game never asks Facebook to log in: it only opens the share dialog, which fails).
// Only a test may make them succeed: FacebookCombo.testSucceeds = true / TwitterCombo.testSucceeds = true.
// Answers are raised synchronously inside the call (the game subscribes in OnEnable, before).
using System.Collections.Generic;
using UnityEngine;

public class P31Error
{
	public string message = string.Empty;
	public string domain = string.Empty;
	public int code;
	public Dictionary<string, object> userInfo = new Dictionary<string, object>();

	public P31Error()
	{
	}

	public P31Error(string message, string domain, int code)
	{
		this.message = message ?? string.Empty;
		this.domain = domain ?? string.Empty;
		this.code = code;
	}

	public override string ToString()
	{
		return "P31Error " + domain + " " + code + ": " + message;
	}
}

public enum FacebookSessionLoginBehavior
{
	SSOWithFallback,
	SSOOnly,
	SuppressSSO,
	ForceDialogAuth
}

public static class FacebookManager
{
	public static event System.Action sessionOpenedEvent;
	public static event System.Action<P31Error> loginFailedEvent;
	public static event System.Action<object> graphRequestCompletedEvent;
	public static event System.Action<P31Error> graphRequestFailedEvent;
	public static event System.Action<bool> facebookComposerCompletedEvent;
	public static event System.Action<P31Error> shareDialogFailedEvent;
	public static event System.Action<string> shareDialogSucceededEvent;

	internal static void raiseShareDialogFailed(P31Error error)
	{
		if (shareDialogFailedEvent != null) shareDialogFailedEvent(error);
	}

	internal static void raiseShareDialogSucceeded(string postId)
	{
		if (shareDialogSucceededEvent != null) shareDialogSucceededEvent(postId);
	}
}

public static class FacebookAndroid
{
	// kept so a test can see what the game asked for
	public static FacebookSessionLoginBehavior testLastLoginBehavior = FacebookSessionLoginBehavior.SSOWithFallback;

	public static void setSessionLoginBehavior(FacebookSessionLoginBehavior behavior)
	{
		testLastLoginBehavior = behavior;
	}
}

public static class FacebookCombo
{
	// Test-only switch: when true, the session is valid and sharing succeeds. Nothing in the game or host sets it.
	public static bool testSucceeds = false;

	// What was shared successfully (for tests to check).
	public static List<Dictionary<string, object>> shared = new List<Dictionary<string, object>>();

	private static int postCounter = 0;

	public static void init()
	{
	}

	public static bool isSessionValid()
	{
		return testSucceeds;
	}

	public static string getAccessToken()
	{
		return testSucceeds ? "test-access-token" : string.Empty;
	}

	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		if (!testSucceeds)
		{
			Debug.Log("Facebook stand-in: share failed (no Facebook service here)");
			FacebookManager.raiseShareDialogFailed(new P31Error("no Facebook service here: share failed", "standin.facebook", 2));
			return;
		}
		postCounter++;
		shared.Add(parameters != null ? new Dictionary<string, object>(parameters) : new Dictionary<string, object>());
		FacebookManager.raiseShareDialogSucceeded("test-post-" + postCounter);
	}

	// Test-only: back to failing, nothing shared.
	public static void testReset()
	{
		testSucceeds = false;
		shared.Clear();
	}
}

public static class TwitterManager
{
	public static event System.Action twitterInitializedEvent;
	public static event System.Action<string> loginSucceededEvent;
	public static event System.Action<string> loginFailedEvent;
	public static event System.Action<object> requestDidFinishEvent;
	public static event System.Action<string> requestDidFailEvent;
	public static event System.Action<bool> tweetSheetCompletedEvent;

	internal static void raiseTwitterInitialized()
	{
		if (twitterInitializedEvent != null) twitterInitializedEvent();
	}

	internal static void raiseLoginSucceeded(string username)
	{
		if (loginSucceededEvent != null) loginSucceededEvent(username);
	}

	internal static void raiseLoginFailed(string error)
	{
		if (loginFailedEvent != null) loginFailedEvent(error);
	}

	internal static void raiseRequestDidFinish(object result)
	{
		if (requestDidFinishEvent != null) requestDidFinishEvent(result);
	}

	internal static void raiseRequestDidFail(string error)
	{
		if (requestDidFailEvent != null) requestDidFailEvent(error);
	}
}

public static class TwitterCombo
{
	// Test-only switch: when true, login and posting succeed. Nothing in the game or host sets it.
	public static bool testSucceeds = false;

	// Statuses posted successfully (for tests to check).
	public static List<string> posted = new List<string>();

	private static bool loggedIn = false;

	public static void init(string consumerKey, string consumerSecret)
	{
		TwitterManager.raiseTwitterInitialized();
	}

	public static bool isLoggedIn()
	{
		return loggedIn && testSucceeds;
	}

	public static void showLoginDialog()
	{
		if (!testSucceeds)
		{
			Debug.Log("Twitter stand-in: login failed (no Twitter service here)");
			TwitterManager.raiseLoginFailed("no Twitter service here: login failed");
			return;
		}
		loggedIn = true;
		TwitterManager.raiseLoginSucceeded("test_user");
	}

	public static void postStatusUpdate(string status)
	{
		if (!isLoggedIn())
		{
			Debug.Log("Twitter stand-in: post failed (no Twitter service here)");
			TwitterManager.raiseRequestDidFail("no Twitter service here: post failed");
			return;
		}
		posted.Add(status);
		Dictionary<string, object> result = new Dictionary<string, object>();
		result.Add("id_str", posted.Count.ToString());
		result.Add("text", status);
		TwitterManager.raiseRequestDidFinish(result);
	}

	// Test-only: back to failing, logged out, nothing posted.
	public static void testReset()
	{
		testSucceeds = false;
		loggedIn = false;
		posted.Clear();
	}
}
