/*
 * Keeps a static list of players for friend displays and raises events when the list or its scores
 * change. Initialize must run after _TEMP_Progress is set up, since it reads levelsDirectory and
 * progress. It fills the list with the local user and the default friends, then subscribes to
 * Facebook, score, sync and logout events. The local user is always first in the list; while
 * logged in, Facebook friends take the place of the defaults.
 */
using System;
using System.Collections.Generic;

public class SZ3Friends
{
	//Events ////////////////////////////////////////////////////////////
	public static event Action onFriendsRefreshed;
	public static event Action onFriendsListRefreshed;
	public static event Action onFriendsScoresRefreshed;

	//Properties ////////////////////////////////////////////////////////
	public static SZ3LocalUserInfo user {get; protected set;}
	public static List<SZ3UserInfo> friends {get; protected set;}

	//Methods (Public) //////////////////////////////////////////////////
	public static void Initialize()
	{
		user = new SZ3LocalUserInfo();
		friends = new List<SZ3UserInfo>(10);
		AddDefaultFriends();
		SZ3Facebook.onFriendsRefreshed += OnFriendsRefreshed;
		SZ3Dynamo.onFriendsRefreshed += OnScoresRefreshed;
		_TEMP_Progress.progress.onSyncSuccess += OnUserRefreshed;
		// Each call to Initialize adds these handlers again and replaces the list.
		GRFacebook.onLoggedOut += OnLoggedOut;
	}

	//Methods (Protected) ///////////////////////////////////////////////
	protected static void OnFriendsRefreshed()
	{
		if (!GRFacebook.loggedIn) return;
		// The list is rebuilt from scratch: earlier friend entries are dropped rather than
		// updated.
		friends.Clear();
		friends.Add(user);
		user.UpdateUser(SZ3Facebook.user);
		for (int i=0; i<SZ3Facebook.facebookFriends.Count; i++)
		{
			friends.Add(new SZ3FacebookUserInfo(SZ3Facebook.facebookFriends[i]));
		}
		// The specific event fires before the general onFriendsRefreshed, here and in the other
		// handlers.
		if (onFriendsListRefreshed != null) onFriendsListRefreshed();
		if (onFriendsRefreshed != null) onFriendsRefreshed();
	}

	protected static void OnScoresRefreshed()
	{
		if (!GRFacebook.loggedIn) return;
		for (int i=0; i<friends.Count; i++)
		{
			friends[i].RefreshScores();
		}
		if (onFriendsScoresRefreshed != null) onFriendsScoresRefreshed();
		if (onFriendsRefreshed != null) onFriendsRefreshed();
	}

	protected static void OnUserRefreshed()
	{
		if (!GRFacebook.loggedIn) return;
		if (onFriendsRefreshed != null) onFriendsRefreshed();
	}

	protected static void OnLoggedOut()
	{
		// Logging out drops the Facebook friends, unlinks the local user, and restores the default
		// list, which raises all three events.
		friends.Clear();
		user.Logout();
		AddDefaultFriends();
	}

	protected static void AddDefaultFriends()
	{
		friends.Add(user);
		DefaultFriend[] defaultFriends = _TEMP_Progress.levelsDirectory.defaultFriends;
		for (int i=0; i<defaultFriends.Length; i++)
		{
			friends.Add(new SZ3DefaultUserInfo(defaultFriends[i]));
		}
		if (onFriendsListRefreshed != null) onFriendsListRefreshed();
		if (onFriendsScoresRefreshed != null) onFriendsScoresRefreshed();
		if (onFriendsRefreshed != null) onFriendsRefreshed();
	}
}
