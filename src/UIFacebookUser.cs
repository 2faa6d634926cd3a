/*
 * Shows a Facebook user's picture and first name. Setting user moves the onRefresh subscription to
 * the new user; null clears the picture and name.
 */
using UnityEngine;
using UnityEngine.UI;
using Facebook;

public class UIFacebookUser : MonoBehaviour
{
	public Image userImage;
	public Text userName;

	protected SZ3FacebookUser _user;

	public SZ3FacebookUser user
	{
		get
		{
			return _user;
		}
		set
		{
			// Assigning the same user again does nothing, which avoids a second subscription.
			if(_user == value)
			{
				return;
			}

			if(_user != null)
			{
				_user.onRefresh -= Refresh;
			}
			_user = value;
			if(_user != null)
			{
				_user.onRefresh += Refresh;
			}
			Refresh();
		}
	}

	// A destroyed view stops listening, so later refreshes of its user never reach it.
	protected void OnDestroy()
	{
		if(_user != null)
		{
			_user.onRefresh -= Refresh;
		}
	}

	protected void Refresh()
	{
		if(_user == null)
		{
			userImage.sprite = null;
			userName.text = string.Empty;
			return;
		}

		userImage.sprite = _user.image;
		userName.text = _user.firstName;
	}
}
