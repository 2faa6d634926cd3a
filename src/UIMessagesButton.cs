/*
 * Shows a badge and a count for pending SZ3Facebook requests. They are refreshed at Start and on
 * every onRequestsRefreshed event until the object is destroyed. While the request list is null,
 * the badge and text keep their last state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

	public class UIMessagesButton : MonoBehaviour
	{
		public GameObject badge;
		public Text count;

        void Start()
        {
            RefreshCount();
            SZ3Facebook.onRequestsRefreshed += RefreshCount;
        }

        void OnDestroy()
        {
            SZ3Facebook.onRequestsRefreshed -= RefreshCount;
        }

        protected void RefreshCount()
        {
			if (SZ3Facebook.facebookRequests == null) 
			{
				return;
			}

			badge.SetActive (SZ3Facebook.facebookRequests.Count > 0);
            count.text = (SZ3Facebook.facebookRequests.Count).ToString();
        }
	}
