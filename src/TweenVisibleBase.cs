/*
 * The short overloads pass no callback and no extra delay. OnTweenFinished deactivates an object
 * that ended hidden, then runs the stored callback once.
 */
using System;
using UnityEngine;

public abstract class TweenVisibleBase : MonoBehaviour
{
	protected bool _visible;
	protected Action _callback;

	public bool visible { get { return _visible; } protected set { _visible = value; } }

	public virtual void Show()
	{
		Show(null, 0f);
	}

	public virtual void Show(Action callback)
	{
		Show(callback, 0f);
	}

	public abstract void Show(Action callback, float additionalDelay);

	public virtual void Hide()
	{
		Hide(null, 0f);
	}

	public virtual void Hide(Action callback)
	{
		Hide(callback, 0f);
	}

	public abstract void Hide(Action callback, float additionalDelay);

	public abstract void Reset();

	protected virtual void OnTweenFinished()
	{
		if (!_visible)
		{
			gameObject.SetActive(false);
		}
		// The callback is cleared before it runs, so a Show or Hide started from inside it can
		// store its own.
		Action cb = _callback;
		_callback = null;
		if (cb != null)
		{
			cb();
		}
	}
}
