/*
 * Static wrapper over the Facebook SDK's FB class that forwards calls and raises its own events.
 * Initialize must be called first. Its callback raises onInitialized, and also onLoggedIn when a
 * session is already logged in. Login raises onLoginBegin before the request. The result is judged
 * by FB.IsLoggedIn, which raises onLoggedIn or onLoggedInFailed. Logout raises onLoggedOut right
 * after FB.Logout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;

public class GRFacebook
{
	// -- Events --
	public static event Action onInitialized = null;
	public static event Action onLoginBegin = null;
	public static event Action onLoggedIn = null;
	public static event Action onLoggedInFailed = null;
	public static event Action onLoggedOut = null;

	// -- Properties --
	public const string loginScope = "public_profile,user_friends";
	public static bool initialized { get { return FB.IsInitialized; } }
	public static bool loggedIn { get { return FB.IsLoggedIn; } }
	public static string accessToken { get { return FB.AccessToken; } }

	// -- Interface --
	public static void Initialize()
	{
		FB.Init(OnInitialized);
	}
	public static void Login()
	{
		if (onLoginBegin != null)
		{
			onLoginBegin();
		}
		// OnLogin runs when the SDK finishes the login request.
		FB.Login(loginScope, OnLogin);
	}
	public static void Logout()
	{
		FB.Logout();
		if (onLoggedOut != null)
		{
			onLoggedOut();
		}
	}
	public static void API(string query, HttpMethod method, Action<FBResult> callback)
	{
		FB.API(query, method, callback);
	}
	/// <summary>
	/// Every argument goes to the SDK unchanged.
	/// </summary>
	public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback)
	{
		FB.AppRequest(message, to, filters, excludeIds, maxRecipients, data, title, callback);
	}
	public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data, string title, Action<FBResult> callback)
	{
		FB.AppRequest(message, actionType, objectId, to, data, title, callback);
	}
	public static void GetDeepLink(Action<FBResult> callback)
	{
		FB.GetDeepLink(callback);
	}

	// -- Helpers --
	protected static void OnInitialized()
	{
		if (onInitialized != null)
		{
			onInitialized();
		}
		// A session kept from an earlier run is already logged in.
		if (loggedIn && onLoggedIn != null)
		{
			onLoggedIn();
		}
	}
	protected static void OnLogin(FBResult result)
	{
		// Success is read from the SDK's login state, not from result. The error text is only
		// written to the log.
		if (!loggedIn)
		{
			Debug.Log("Facebook login failed: " + result.Error);
			if (onLoggedInFailed != null)
			{
				onLoggedInFailed();
			}
			return;
		}
		if (onLoggedIn != null)
		{
			onLoggedIn();
		}
	}
}
