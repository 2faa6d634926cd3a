/*
 * When buttonEnabled is set, stores the value and then shows either the enabled icon or the
 * disabled icon.
 */
using UnityEngine;

public class UIButtonIcon : UIMessageButton
{
	public GameObject enabledIcon;
	public GameObject disabledIcon;

	public override bool buttonEnabled
	{
		set
		{
			base.buttonEnabled = value;
			enabledIcon.SetActive(_buttonEnabled);
			disabledIcon.SetActive(!_buttonEnabled);
		}
	}
}
