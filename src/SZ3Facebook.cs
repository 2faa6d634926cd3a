/*
 * Keeps a cached copy of the signed-in player, their friends and their pending app requests,
 * filled from Graph API queries through GRFacebook and announced through the three refreshed
 * events. Initialize must run first: it creates the lists and image manager and hooks login and
 * logout, and each login triggers a full data refresh. One shared _refreshing flag lets only one
 * of the three refresh queries run at a time, and its response handler clears it. Life gifts and
 * requests go out as app requests tagged with a numeric type; accepting one either grants energy
 * or sends a life back before the request is removed locally.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SZ3Facebook
{
	// -- Events --
	public static event Action onUserRefreshed = null;
	public static event Action onFriendsRefreshed = null;
	public static event Action onRequestsRefreshed = null;

	// -- Properties --
	public const string lifeId = "YOUR_LIFE_OBJECT_ID";
	/// <summary>
	/// Fetches the player's own fields plus up to 100 friends and up to 100 pending app requests in
	/// one call; OnRefreshUserData splits the reply.
	/// </summary>
	public const string userDataQuery = "/me?fields=id,first_name,last_name,picture,friends.limit(100).fields(id,first_name,last_name,picture),apprequests.limit(100)";
	public const string userFriendsQuery = "/me?fields=friends.limit(100).fields(id,first_name,last_name,picture)";
	public const string userRequestsQuery = "/me?fields=apprequests.limit(100)";
	/// <summary>
	/// Appended to a user id in RefreshUser to fetch that single profile.
	/// </summary>
	public const string userFields = "?fields=id,first_name,last_name,picture";
	public static SZ3FacebookUser user = null;
	public static List<SZ3FacebookUser> facebookFriends = null;
	public static List<SZ3FacebookRequest> facebookRequests = null;
	public static RemoteImageManager imageManager = null;
	/// <summary>
	/// Shared by all three refresh queries, so a friends refresh asked for while a full refresh is
	/// pending is dropped, not queued.
	/// </summary>
	protected static bool _refreshing = false;

	// -- Interface --
	public static void Initialize()
	{
		user = new SZ3FacebookUser();
		facebookFriends = new List<SZ3FacebookUser>(10);
		facebookRequests = new List<SZ3FacebookRequest>(10);
		imageManager = new RemoteImageManager();
		GRFacebook.onInitialized += OnInitialized;
		GRFacebook.onLoggedIn += OnLoggedIn;
		GRFacebook.onLoggedOut += OnLoggedOut;
		GRFacebook.Initialize();
	}
	public static void Login()
	{
		GRFacebook.Login();
	}
	public static void Logout()
	{
		GRFacebook.Logout();
	}
	public static void RefreshUserData()
	{
		if (_refreshing)
		{
			return;
		}
		_refreshing = true;
		GRFacebook.API(userDataQuery, Facebook.HttpMethod.GET, OnRefreshUserData);
	}
	public static void RefreshUserFriends()
	{
		if (_refreshing)
		{
			return;
		}
		_refreshing = true;
		GRFacebook.API(userFriendsQuery, Facebook.HttpMethod.GET, OnRefreshUserFriends);
	}
	public static void RefreshUserRequests()
	{
		if (_refreshing)
		{
			return;
		}
		_refreshing = true;
		GRFacebook.API(userRequestsQuery, Facebook.HttpMethod.GET, OnRefreshUserRequests);
	}
	public static void InviteFriendsDialogue()
	{
		// Does nothing until user.initialized is true; the invite message starts with the player's
		// first name.
		if (!user.initialized)
		{
			return;
		}
		GRFacebook.AppRequest(user.firstName + " wants to play Stupid Zombies 3!", null, null, null, null, string.Empty, "Invite friends to play with you!", delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("Open friends failed: " + result.Error);
				return;
			}
			Debug.Log(result.Text);
		});
	}
	public static void Invite3FriendsDialogue(Action onInviteSuccess, Action onInviteFailed)
	{
		if (!user.initialized)
		{
			if (onInviteFailed != null)
			{
				onInviteFailed();
			}
			return;
		}
		GRFacebook.AppRequest(user.firstName + " wants to play Stupid Zombies 3!", null, null, null, null, string.Empty, "Invite 3 friends to play!", delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("Open friends failed: " + result.Error);
				if (onInviteFailed != null)
				{
					onInviteFailed();
				}
				return;
			}
			Dictionary<string, object> jsonData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (jsonData == null || !jsonData.ContainsKey("to"))
			{
				if (onInviteFailed != null)
				{
					onInviteFailed();
				}
				return;
			}
			List<object> toList = jsonData["to"] as List<object>;
			if (toList == null || toList.Count < 3)
			{
				if (onInviteFailed != null)
				{
					onInviteFailed();
				}
				return;
			}
			if (onInviteSuccess != null)
			{
				onInviteSuccess();
			}
		});
	}
	public static void SendLivesDialogue()
	{
		if (!user.initialized)
		{
			return;
		}
		// The request type goes out as its integer value in text form in the data field; incoming
		// requests whose type comes back as NONE are deleted in RefreshRequests.
		string data = ((int)SZ3RequestType.LIFE_GIFT).ToString();
		// With a null recipient list the player chooses recipients in the dialog, unlike SendLife,
		// which names one user.
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.OGActionType.Send, lifeId, null, data, "Choose friends to send lives to!", OnSendLives);
	}
	public static void RequestLivesDialogue()
	{
		if (!user.initialized)
		{
			return;
		}
		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.OGActionType.AskFor, lifeId, null, data, "Choose friends to get lives from!", OnRequestLives);
	}
	public static void SendLife(string userId)
	{
		if (!user.initialized)
		{
			return;
		}
		string data = ((int)SZ3RequestType.LIFE_GIFT).ToString();
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.OGActionType.Send, lifeId, new string[] {userId}, data, "Here's a life!", OnSendLives);
	}
	public static void RequestLife(string userId)
	{
		if (!user.initialized)
		{
			return;
		}
		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.OGActionType.AskFor, lifeId, new string[] {userId}, data, "I need a life!", OnRequestLives);
	}
	public static void SendLives(List<SZ3FacebookUser> users)
	{
		if (!user.initialized)
		{
			return;
		}
		string data = ((int)SZ3RequestType.LIFE_GIFT).ToString();
		// Copies each friend's id in order; an empty list yields an empty recipient array that is
		// still sent.
		string[] usersArray = new string[users.Count];
		for (int i = 0; i < usersArray.Length; i++)
		{
			usersArray[i] = users[i].id;
		}
		GRFacebook.AppRequest(user.firstName + " gave you a life!", Facebook.OGActionType.Send, lifeId, usersArray, data, "Here's a life!", OnSendLives);
	}
	public static void RequestLives(List<SZ3FacebookUser> users)
	{
		if (!user.initialized)
		{
			return;
		}
		string data = ((int)SZ3RequestType.LIFE_REQUEST).ToString();
		string[] usersArray = new string[users.Count];
		for (int i = 0; i < usersArray.Length; i++)
		{
			usersArray[i] = users[i].id;
		}
		GRFacebook.AppRequest(user.firstName + " needs a life!", Facebook.OGActionType.AskFor, lifeId, usersArray, data, "I need a life!", OnRequestLives);
	}
	public static void CheckEnterFromRequest()
	{
		if (!GRFacebook.loggedIn)
		{
			return;
		}
		// The result is only logged.
		GRFacebook.GetDeepLink(OnGetDeepLink);
	}
	public static void AcceptRequest(SZ3FacebookRequest request)
	{
		Debug.Log("Accepting request: " + request.id);
		// Accepting works by deleting the request on the server; the callback then grants or
		// returns a life.
		GRFacebook.API(request.id, Facebook.HttpMethod.DELETE, delegate(FBResult result) { OnAcceptRequest(request, result); });
	}
	public static void AcceptAllRequests()
	{
		// Starts one delete call per cached request; removal from the list happens in
		// OnDeleteRequest as each reply arrives.
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			AcceptRequest(facebookRequests[i]);
		}
	}
	public static void DeleteRequest(SZ3FacebookRequest request)
	{
		Debug.Log("Deleting request: " + request.id);
		GRFacebook.API(request.id, Facebook.HttpMethod.DELETE, delegate(FBResult result) { OnDeleteRequest(request, result); });
	}
	public static void DeleteAllRequests()
	{
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			DeleteRequest(facebookRequests[i]);
		}
	}
	public static void RefreshUser(SZ3FacebookUser refreshingUser)
	{
		// Updates the given user object in place; failures are logged or ignored and no event is
		// raised.
		GRFacebook.API(refreshingUser.id + userFields, Facebook.HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("Couldn't refresh user: " + result.Error);
				return;
			}
			Dictionary<string, object> userData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (userData == null)
			{
				return;
			}
			refreshingUser.Refresh(userData);
		});
	}
	public static SZ3FacebookUser FindUser(string id)
	{
		for (int i = 0; i < facebookFriends.Count; i++)
		{
			if (facebookFriends[i].id == id)
			{
				return facebookFriends[i];
			}
		}
		return null;
	}
	public static SZ3FacebookRequest FindRequest(string id)
	{
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			if (facebookRequests[i].id == id)
			{
				return facebookRequests[i];
			}
		}
		return null;
	}

	// -- Helpers --
	protected static void OnInitialized()
	{
	}
	/// <summary>
	/// Every login triggers a full refresh of player, friends and requests.
	/// </summary>
	protected static void OnLoggedIn()
	{
		RefreshUserData();
	}
	/// <summary>
	/// Only the lists are emptied; the user object keeps its last data. Both events fire so
	/// listeners redraw empty lists.
	/// </summary>
	protected static void OnLoggedOut()
	{
		facebookFriends.Clear();
		facebookRequests.Clear();
		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}
	protected static void OnRefreshUserData(FBResult result)
	{
		// Cleared before the error check so a failed query does not block later refreshes.
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't retrieve user data: " + result.Error);
			return;
		}
		Dictionary<string, object> userData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (userData == null)
		{
			return;
		}
		user.Refresh(userData);
		// Raised before friends and requests are merged, so listeners of onUserRefreshed may still
		// see the old lists.
		if (onUserRefreshed != null)
		{
			onUserRefreshed();
		}
		object data;
		if (userData.TryGetValue("friends", out data))
		{
			RefreshFriends(data as Dictionary<string, object>);
		}
		if (userData.TryGetValue("apprequests", out data))
		{
			RefreshRequests(data as Dictionary<string, object>);
		}
	}
	protected static void OnRefreshUserFriends(FBResult result)
	{
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't refresh user friends: " + result.Error);
			return;
		}
		Dictionary<string, object> userData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (userData == null)
		{
			return;
		}
		object data;
		if (userData.TryGetValue("friends", out data))
		{
			RefreshFriends(data as Dictionary<string, object>);
		}
	}
	protected static void OnRefreshUserRequests(FBResult result)
	{
		_refreshing = false;
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("Couldn't refresh user requests: " + result.Error);
			return;
		}
		Dictionary<string, object> userData = Facebook.MiniJSON.Json.Deserialize(result.Text) as Dictionary<string, object>;
		if (userData == null)
		{
			return;
		}
		object data;
		if (userData.TryGetValue("apprequests", out data))
		{
			RefreshRequests(data as Dictionary<string, object>);
		}
	}

	/// <summary>
	/// Merges rather than replaces: friends already cached are refreshed by id, new ones are
	/// appended, and friends missing from the reply stay in the list.
	/// </summary>
	protected static void RefreshFriends(Dictionary<string, object> friendsData)
	{
		if (friendsData == null)
		{
			return;
		}
		object dataObj;
		if (!friendsData.TryGetValue("data", out dataObj))
		{
			return;
		}
		List<object> data = dataObj as List<object>;
		// Expects "data" to be a list of objects each holding an "id"; entries without an id are
		// skipped.
		for (int i = 0; i < data.Count; i++)
		{
			Dictionary<string, object> userData = data[i] as Dictionary<string, object>;
			if (!userData.TryGetValue("id", out dataObj))
			{
				continue;
			}
			// For a reply with ids A and B where only A is cached, A is refreshed and B appended.
			SZ3FacebookUser friendUser = FindUser(dataObj as string);
			if (friendUser != null)
			{
				friendUser.Refresh(userData);
			}
			else
			{
				facebookFriends.Add(new SZ3FacebookUser(userData));
			}
		}
		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
	}
	protected static void RefreshRequests(Dictionary<string, object> requestsData)
	{
		if (requestsData == null)
		{
			return;
		}
		object dataObj;
		if (!requestsData.TryGetValue("data", out dataObj))
		{
			return;
		}
		List<object> data = dataObj as List<object>;
		for (int i = 0; i < data.Count; i++)
		{
			Dictionary<string, object> requestData = data[i] as Dictionary<string, object>;
			if (!requestData.TryGetValue("id", out dataObj))
			{
				continue;
			}
			SZ3FacebookRequest request = FindRequest(dataObj as string);
			if (request != null)
			{
				request.Refresh(requestData);
			}
			else
			{
				request = new SZ3FacebookRequest(requestData);
				// Requests whose type is NONE are deleted on the server without waiting for a
				// result and never enter the cached list.
				if (request.requestType == SZ3RequestType.NONE)
				{
					GRFacebook.API(request.id, Facebook.HttpMethod.DELETE, null);
				}
				else
				{
					facebookRequests.Add(request);
				}
			}
		}
		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}
	protected static void OnSendLives(FBResult result)
	{
		Debug.Log(result.Text);
	}
	protected static void OnRequestLives(FBResult result)
	{
		Debug.Log(result.Text);
	}
	protected static void OnGetDeepLink(FBResult result)
	{
		Debug.Log("Got Deep Link: Error: " + result.Error + "Text: " + result.Text);
	}
	protected static void OnAcceptRequest(SZ3FacebookRequest request, FBResult result)
	{
		// An error containing "403" is treated as success, so the gift is still granted and the
		// request removed locally.
		if (!string.IsNullOrEmpty(result.Error) && !result.Error.Contains("403"))
		{
			Debug.Log("Accept request failed: " + result.Error);
			return;
		}
		// A gift grants energy through _TEMP_Progress.energy.Give; any other type, such as a life
		// request, is answered by sending a life back to the sender.
		if (request.requestType == SZ3RequestType.LIFE_GIFT)
		{
			_TEMP_Progress.energy.Give();
		}
		else
		{
			SendLife(request.senderId);
		}
		// Reuses the delete handler to drop the request from the cached list and notify listeners.
		OnDeleteRequest(request, result);
	}
	protected static void OnDeleteRequest(SZ3FacebookRequest request, FBResult result)
	{
		if (!string.IsNullOrEmpty(result.Error) && !result.Error.Contains("403"))
		{
			Debug.Log("Delete request failed: " + result.Error);
			return;
		}
		// Matches by id, not by reference, so a refreshed copy with the same id is also removed;
		// an id no longer cached leaves the list untouched and raises no event.
		int requestIndex = -1;
		for (int i = 0; i < facebookRequests.Count; i++)
		{
			if (facebookRequests[i].id == request.id)
			{
				requestIndex = i;
				break;
			}
		}
		if (requestIndex == -1)
		{
			return;
		}
		facebookRequests.RemoveAt(requestIndex);
		if (onRequestsRefreshed != null)
		{
			onRequestsRefreshed();
		}
	}
}
