/*
 * Shows, hides or resets an object by playing the named Animator states, and stores callbacks that
 * run when OnShown or OnHidden is called. Every Show overload replaces both callbacks. Hide with
 * an argument replaces only the hide callback. Plain Hide keeps whatever hide callback Show
 * stored.
 */
using System;
using UnityEngine;

public class UIAnimateVisible : MonoBehaviour
{
	public const string defaultAnim = "Default";
	public const string showAnim = "Shown";
	public const string hideAnim = "Hidden";

	protected Animator _animator;
	protected Action _onShown;
	protected Action _onHidden;

	protected virtual void Awake()
	{
		_animator = GetComponent<Animator>();
	}

	public virtual void Show()
	{
		_onShown = null;
		_onHidden = null;
		DoShow();
	}

	public virtual void Show(Action showCallback)
	{
		_onShown = showCallback;
		_onHidden = null;
		DoShow();
	}

	public virtual void Show(Action showCallback, Action hideCallback)
	{
		_onShown = showCallback;
		_onHidden = hideCallback;
		DoShow();
	}

	public virtual void Hide()
	{
		DoHide();
	}

	public virtual void Hide(Action hideCallback)
	{
		_onHidden = hideCallback;
		DoHide();
	}

	public virtual void Reset()
	{
		_animator.Play(defaultAnim);
	}

	protected virtual void DoShow()
	{
		_animator.Play(showAnim);
	}

	protected virtual void DoHide()
	{
		_animator.Play(hideAnim);
	}

	protected virtual void OnShown()
	{
		// The field is cleared before the call, so the callback runs at most once. A callback that
		// calls Show again can also store a new one without having it wiped.
		var onShown = _onShown;
		_onShown = null;
		if(onShown != null)
		{
			onShown();
		}
	}

	protected virtual void OnHidden()
	{
		var onHidden = _onHidden;
		_onHidden = null;
		if(onHidden != null)
		{
			onHidden();
		}
	}
}
