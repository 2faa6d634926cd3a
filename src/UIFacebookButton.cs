/*
 * A login button that is visible only when Facebook is initialized, the user is not logged in, and
 * the button is not disabled. Each login event re-checks this. A click hides it at once, and a
 * failed login brings it back.
 */
using UnityEngine;

public class UIFacebookButton : MonoBehaviour
{
	public bool disable;

	void Awake()
	{
		Refresh();
		GRFacebook.onInitialized += Refresh;
		GRFacebook.onLoggedIn += Refresh;
		GRFacebook.onLoggedInFailed += Refresh;
		GRFacebook.onLoggedOut += Refresh;
	}

	void OnDestroy()
	{
		GRFacebook.onInitialized -= Refresh;
		GRFacebook.onLoggedIn -= Refresh;
		GRFacebook.onLoggedInFailed -= Refresh;
		GRFacebook.onLoggedOut -= Refresh;
	}

	public void OnClick()
	{
		gameObject.SetActive(false);
		GRFacebook.Login();
	}

	protected void Refresh()
	{
		gameObject.SetActive(GRFacebook.initialized && !GRFacebook.loggedIn && !disable);
	}
}
