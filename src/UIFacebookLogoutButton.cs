/*
 * A logout button that is visible only when Facebook is initialized, the user is logged in, and
 * the button is not disabled. It re-checks this on init, login and logout.
 */
using UnityEngine;

public class UIFacebookLogoutButton : MonoBehaviour
{
	public bool disable;

	void Awake()
	{
		Refresh();
		GRFacebook.onInitialized += Refresh;
		GRFacebook.onLoggedIn += Refresh;
		GRFacebook.onLoggedOut += Refresh;
	}

	void OnDestroy()
	{
		GRFacebook.onInitialized -= Refresh;
		GRFacebook.onLoggedIn -= Refresh;
		GRFacebook.onLoggedOut -= Refresh;
	}

	public void OnClick()
	{
		gameObject.SetActive(false);
		GRFacebook.Logout();
	}

	protected void Refresh()
	{
		gameObject.SetActive(GRFacebook.initialized && GRFacebook.loggedIn && !disable);
	}
}
