/*
 * Holds the UI that lives across scene loads. The first instance becomes the static instance and
 * is kept by DontDestroyOnLoad, and any later copy destroys itself in Awake. Start binds the
 * displays to the _TEMP_Progress data, and Reset returns the popups to their resting state.
 * BeginLoadScene and FinishLoadScene show and hide the loading screen around a scene load.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

	public class UIPersistentElements : MonoBehaviour
	{
		public UIEnergyDisplay energy;
		public UICurrencyDisplay currency;
		public UILevelInfo levelInfo;
		public UIEnergyPopup energyPopup;
		public UIIAPMenu iapMenu;
		public UIPunchCard punchCard;
		public UIGateInfo gateInfo;
		public TweenVisibleBase loadingScreen;
		public TweenVisibleBase backgroundDim;

		public UIPunchCardButton punchCardButton;

        public GameObject messagesButton;

		public static UIPersistentElements instance { get; protected set; }

        void Awake()
		{
			if(instance != null)
			{
				Destroy (gameObject);
			}
			else
			{
				instance = this;
				DontDestroyOnLoad (gameObject);
			}
		}

		void Start()
		{
			energy.Initialize (_TEMP_Progress.energy);
			currency.Initialize (_TEMP_Progress.progress.gold);
			punchCard.Initialize (_TEMP_Progress.punchCard);
			punchCardButton.Initialize (_TEMP_Progress.punchCard);
			gateInfo.Initialize (_TEMP_Progress.gateEnergy, _TEMP_Progress.gateSkip);
		}

		public void Reset()
		{
			levelInfo.Reset ();
			energyPopup.Reset ();
			backgroundDim.Reset ();
			iapMenu.Reset ();
			gateInfo.Reset ();
		}

		/// <summary>
		/// Only the top bar items are toggled; popups and the loading screen are left alone.
		/// </summary>
		public void SetTopBarVisible(bool visible)
		{
			energy.gameObject.SetActive (visible);
			currency.gameObject.SetActive (visible);
			punchCardButton.gameObject.SetActive (visible);
            messagesButton.SetActive(visible);
        }

		public void EnergyCheat()
		{
			_TEMP_Progress.energy.Cheat ();
		}

		public void CurrencyCheat()
		{
			_TEMP_Progress.progress.gold.Give (50);
		}

		public void BeginLoadScene(Action callback)
		{
			loadingScreen.Show (callback);
		}

		public void FinishLoadScene(Action callback)
		{
			StartCoroutine (DoFinishLoadScene (callback));
		}

		protected IEnumerator DoFinishLoadScene(Action callback)
		{
			// Yielding a plain number makes Unity resume the coroutine on the next frame, so
			// hiding starts one frame after FinishLoadScene.
			yield return 5;
			loadingScreen.Hide (callback);
		}
	}
