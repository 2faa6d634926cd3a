/*
 * A selectable list of Facebook friends. It fills from the friend list in Start and refreshes when
 * friends are refreshed. The selection queries cast each element to the row type and pair element
 * i with item i.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Facebook;
using System.Collections.Generic;

public class UIFriendSelectorList : UIList<SZ3FacebookUser>
{
	void Start()
	{
		Initialize(SZ3Facebook.facebookFriends);
		SZ3Facebook.onFriendsRefreshed += Refresh;
	}

	void OnDestroy()
	{
		SZ3Facebook.onFriendsRefreshed -= Refresh;
	}

	public void Reset()
	{
		// Sets every row's toggle back on.
		for(int i = 0; i < _listElements.Count; i++)
		{
			(_listElements[i] as UIFriendSelectorListElement).Reset();
		}
	}

	public List<SZ3FacebookUser> GetSelectedUsers()
	{
		// The capacity is set for the case where every row is selected.
		var users = new List<SZ3FacebookUser>(_listElements.Count);
		for(int i = 0; i < _listElements.Count; i++)
		{
			var e = _listElements[i] as UIFriendSelectorListElement;
			if(!e.selected)
			{
				continue;
			}

			users.Add(_items[i]);
		}
		return users;
	}

	public void SelectAllUsers(bool selected)
	{
		for(int i = 0; i < _listElements.Count; i++)
		{
			var e = _listElements[i] as UIFriendSelectorListElement;
			e.selected = selected;
		}
	}

	public int GetSelectedFriendCount()
	{
		int c = 0;
		for(int i = 0; i < _listElements.Count; i++)
		{
			var e = _listElements[i] as UIFriendSelectorListElement;
			if(!e.selected)
			{
				continue;
			}
			++c;
		}
		return c;
	}
}
