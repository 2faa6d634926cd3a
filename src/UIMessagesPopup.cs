/*
 * Popup for pending requests that fades a background dim in and out with it. Its buttons are
 * refreshed when it is shown and on login, logout and request refresh events. Those subscriptions
 * last from Awake until destruction, so the buttons follow the state even while the popup is
 * hidden.
 */
using UnityEngine;
using System;

	public class UIMessagesPopup : TweenVisible
	{
		public TweenVisible backgroundDim;

        public GameObject acceptAllButton;

		public GameObject loginButton;
		public GameObject loginMessage;

		public GameObject noMessagesMessage;

        protected override void Awake()
        {
            base.Awake();

            GRFacebook.onLoggedIn += RefreshButtons;
            GRFacebook.onLoggedOut += RefreshButtons;
            SZ3Facebook.onRequestsRefreshed += RefreshButtons;
        }

        void OnDestroy()
        {
            GRFacebook.onLoggedIn -= RefreshButtons;
            GRFacebook.onLoggedOut -= RefreshButtons;
            SZ3Facebook.onRequestsRefreshed -= RefreshButtons;
        }

        public override void Show(Action callback, float additionalDelay)
		{
			base.Show (callback, additionalDelay);
			RefreshButtons ();
			backgroundDim.Show ();
		}

		public override void Hide(Action callback, float additionalDelay)
		{
			base.Hide (callback, additionalDelay);
			backgroundDim.Hide ();
		}

		protected void RefreshButtons()
		{
			bool loggedIn = GRFacebook.loggedIn;
            // Logged in with requests shows Accept All, logged in with none shows the empty
            // message, and logged out shows only the login button and message.
            acceptAllButton.SetActive(loggedIn && SZ3Facebook.facebookRequests.Count > 0);
            noMessagesMessage.SetActive(loggedIn && SZ3Facebook.facebookRequests.Count == 0);
            loginButton.SetActive (!loggedIn);
			loginMessage.SetActive (!loggedIn);
		}
	}
