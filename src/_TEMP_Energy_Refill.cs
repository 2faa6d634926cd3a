/*
 * A button whose click runs the energy cheat, though Awake destroys its object as soon as it
 * wakes.
 */
using UnityEngine;

public class _TEMP_Energy_Refill : UIButton
{
	protected override void Awake()
	{
		base.Awake();
		Destroy(this.gameObject);
	}

	protected override void OnClick()
	{
		base.OnClick();
		_TEMP_Progress.energy.Cheat();
	}
}
