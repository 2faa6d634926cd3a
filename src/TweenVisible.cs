/*
 * Shows and hides an object by tweening a value from 0 (hidden) to 1 (shown) and applying it to
 * scale, local position and, when there is a CanvasGroup, alpha. The scale and position recorded
 * in Awake are the shown state, and the hidden scale and offset are taken relative to them. Each
 * Show or Hide stops the running tween and starts from the current value, so reversing midway does
 * not jump.
 */
using System;
using UnityEngine;

public class TweenVisible : TweenVisibleBase
{
	public bool defaultHidden = true;
	public bool ignoreTimescale = true;
	public float showDuration = 0.25f;
	public float hideDuration = 0.2f;
	public float showDelay;
	public float hideDelay;
	public Vector3 hiddenScale = Vector3.one;
	public Vector3 hiddenOffset;
	public SerializedGoKitEasing showEasing;
	public SerializedGoKitEasing hideEasing;

	protected Transform _transform;
	protected CanvasGroup _group;
	protected Vector3 _defaultScale;
	protected Vector3 _defaultPosition;
	protected float _value;
	protected float _startValue;
	protected float _endValue;
	protected GoKitLite.TweenReference _tween;

	protected virtual void Awake()
	{
		_transform = transform;
		_group = GetComponent<CanvasGroup>();
		_defaultScale = _transform.localScale;
		_defaultPosition = _transform.localPosition;
		_visible = !defaultHidden;
		_value = _visible ? 1f : 0f;
	}

	protected virtual void Start()
	{
		if (!_visible)
		{
			gameObject.SetActive(false);
		}
	}

	public override void Show(Action callback, float additionalDelay)
	{
		gameObject.SetActive(true);
		_visible = true;
		// The object may just have been activated, so it is put in its current pose at once
		// instead of waiting for the delay to end.
		Apply(_value);
		Animate(1f, showDuration, showDelay + additionalDelay, showEasing.function, callback);
	}

	public override void Hide(Action callback, float additionalDelay)
	{
		_visible = false;
		Animate(0f, hideDuration, hideDelay + additionalDelay, hideEasing.function, callback);
	}

	public override void Reset()
	{
		_tween.stop();
		_callback = null;
		_visible = false;
		_value = 0f;
		gameObject.SetActive(false);
	}

	protected void Animate(float target, float duration, float delay, Func<float, float, float> easing, Action callback)
	{
		_tween.stop();
		_callback = callback;
		_startValue = _value;
		_endValue = target;
		_tween = GoKitLite.instance.customAction(transform, duration, DoTween, delay, easing, ignoreTimescale).setCompletionHandler(OnTweenFinished).getReference();
	}

	protected void DoTween(Transform t, float v)
	{
		_value = _startValue + (_endValue - _startValue) * v;
		Apply(_value);
	}

	protected void Apply(float v)
	{
		if (_transform == null)
		{
			return;
		}
		Vector3 hidden = Vector3.Scale(_defaultScale, hiddenScale);
		_transform.localScale = hidden + (_defaultScale - hidden) * v;
		// With v = 0.5 and hiddenOffset (0, -2, 0), the object sits 1 unit below its default
		// position, halfway between its hidden and default scale.
		_transform.localPosition = _defaultPosition + hiddenOffset * (1f - v);
		if (_group != null)
		{
			_group.alpha = Mathf.Clamp01(v);
		}
	}
}
