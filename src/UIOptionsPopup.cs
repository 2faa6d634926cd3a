/*
 * Options popup that starts its background dim's show or hide before running its own tween.
 */
using UnityEngine;
using System;

	public class UIOptionsPopup : TweenVisible
	{
		public TweenVisible backgroundDim;

		public override void Show(Action callback, float additionalDelay)
		{
			backgroundDim.Show ();
			base.Show (callback, additionalDelay);
		}

		public override void Hide(Action callback, float additionalDelay)
		{
			backgroundDim.Hide ();
			base.Hide (callback, additionalDelay);
		}
	}
