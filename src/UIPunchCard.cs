/*
 * Punch card popup that dims the background with it. Initialize binds a PunchCard and must run
 * before the first Update. Update then polls the card every frame: it shows a countdown until a
 * reward is available, and shows the claim button only while both a reward and a video ad are
 * available. Claiming plays a video ad and, on success, claims the reward and refreshes the card.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

	public class UIPunchCard : TweenVisible
	{
		public UIPunchCardReward[] rewards;
		public Transform timeParent;
		public UIDateTime refreshTime;
        public GameObject claimButton;

		public TweenVisible backgroundDim;

		protected PunchCard _card;

        protected bool _rewardAvailable;

		void Update()
		{
            // Catches changes in availability, such as the cooldown ending while the popup is
            // open.
            if(_rewardAvailable != _card.rewardAvailable)
            {
                RefreshRewardAvailable();
            }

			if(!_rewardAvailable)
			{
				refreshTime.UpdateTime (_card.cooldownTimer);
			}

            bool available = _rewardAvailable && GRAds.videoAvailable;

            if(available != claimButton.activeSelf)
            {
                claimButton.SetActive(available);
            }
		}

        public override void Show(Action callback, float additionalDelay)
        {
            base.Show(callback, additionalDelay);
            backgroundDim.Show();
        }

        public override void Hide(Action callback, float additionalDelay)
        {
            base.Hide(callback, additionalDelay);
            backgroundDim.Hide();
        }

        public void Initialize(PunchCard c)
		{
            refreshTime.SetPrefix("Claim In" + Environment.NewLine);

			_card = c;
			Refresh ();
            RefreshRewardAvailable();
		}

		public void CollectReward()
		{
            GRAds.ShowVideoAd (OnCollectReward);
		}

		public void Refresh()
		{
			for(int i = 0; i < rewards.Length; i++)
			{
				rewards [i].SetStatus (i, _card.progress);
			}

			// Moves the timer to the reward at the current progress, so progress must be a valid
			// index into rewards.
			timeParent.position = rewards [_card.progress].transform.position;
        }

        public void RefreshRewardAvailable()
        {
            _rewardAvailable = _card.rewardAvailable;

            if(_rewardAvailable)
            {
                refreshTime.SetText("Claim");
            }
            else
            {
                refreshTime.UpdateTime(_card.cooldownTimer);
            }

            claimButton.SetActive(_rewardAvailable && GRAds.videoAvailable);
        }

		protected void OnCollectReward(bool success)
		{
            // An unsuccessful ad claims nothing.
            if(!success)
            {
                return;
            }

            _card.ClaimCurrentReward();
			Refresh ();
            RefreshRewardAvailable();
        }
	}
