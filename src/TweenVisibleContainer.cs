/*
 * Shows or hides a group of elements one after another, each stagger seconds after the last,
 * hiding in reverse order; it finishes when all of them have.
 */
using System;
using UnityEngine;

public class TweenVisibleContainer : TweenVisibleBase
{
	public TweenVisibleBase[] elements;
	public float stagger = 0.1f;

	protected int _pending;

	public override void Show(Action callback, float additionalDelay)
	{
		gameObject.SetActive(true);
		_visible = true;
		Run(callback, additionalDelay);
	}

	public override void Hide(Action callback, float additionalDelay)
	{
		_visible = false;
		Run(callback, additionalDelay);
	}

	public override void Reset()
	{
		_callback = null;
		_visible = false;
		_pending = 0;
		for (int i = 0; i < elements.Length; i++)
		{
			elements[i].Reset();
		}
		gameObject.SetActive(false);
	}

	protected void Run(Action callback, float delay)
	{
		_callback = callback;
		// The count is one more than the number of elements, and the call after the loop takes the
		// extra one. That way the finish fires even with no elements; 3 elements start at 4.
		_pending = elements.Length + 1;
		for (int i = 0; i < elements.Length; i++)
		{
			if (_visible)
			{
				elements[i].Show(OnElementFinished, delay + i * stagger);
			}
			else
			{
				elements[elements.Length - 1 - i].Hide(OnElementFinished, delay + i * stagger);
			}
		}
		OnElementFinished();
	}

	protected void OnElementFinished()
	{
		if (--_pending == 0)
		{
			OnTweenFinished();
		}
	}
}
