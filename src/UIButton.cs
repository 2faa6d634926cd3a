/*
 * Scales the button up while pressed and back down on release or click, using a 0.05-second
 * quadratic tween. Input is ignored while the button is disabled.
 */
using UnityEngine;
using static GoKitLite;
using GoKitLiteEasing;

public class UIButton : MonoBehaviour
{
	public float pressScale = 1.25f;
	public bool ignoreTimescale;

	protected bool _buttonEnabled;
	protected TweenReference _tweenReference;

	protected Vector3 _defaultScale;

	public virtual bool buttonEnabled 
	{
		get
		{
			return _buttonEnabled;
		}
		set
		{
			_buttonEnabled = value;
		}
	}

	protected virtual void Awake()
	{
		_defaultScale = transform.localScale;
		buttonEnabled = true;
	}

	protected virtual void OnPress(PressInfo p)
	{
		if(!_buttonEnabled) return;

		PressScale(p.pressed);
	}

	protected virtual void OnClick()
	{
		if(!_buttonEnabled) return;
		PressScale(false);
	}

	protected virtual void PressScale(bool pressed)
	{
		// Stops the running tween first, so a new press doesn't fight an unfinished one.
		_tweenReference.stop();
		// Example: a default scale of 1 with a pressScale of 1.25 grows the button to 1.25 while
		// pressed.
		Vector3 targetScale = (pressed ? _defaultScale * pressScale : _defaultScale);
		_tweenReference = GoKitLite.instance.scaleTo(transform, 0.05f, targetScale, 0f, Quadratic.EaseOut, false, ignoreTimescale).getReference();
	}
}
