/*
 * When clicked while enabled, sends the configured message name to a target; a target with no
 * matching method is ignored.
 */
using UnityEngine;
using UnityEngine.UI;

	public class UIMessageButton : UIButton
	{
		public GameObject target;
		public string message;

		protected override void OnClick()
		{
			base.OnClick ();

			if (!_buttonEnabled) {
				return;
			}

			if (target == null) {
				return;
			}

			target.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		}
	}
