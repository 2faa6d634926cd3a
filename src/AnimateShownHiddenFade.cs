/*
 * Tweens one float property of a renderer's material between its value at Awake and hiddenValue.
 * It uses the same Show, Hide and Snap flow as the color version. Animate reads the current float
 * as the start, DoAnim blends it on each tween step, and FinishAnim deactivates the object after a
 * hide and then fires the stored callback once. Default-hidden objects get hiddenValue in Awake
 * and are deactivated one frame after Start.
 */
using System;
using UnityEngine;
using System.Collections;

public class AnimateShownHiddenFade : MonoBehaviour
{
	public bool shown {get; protected set;}


	/// <summary>
	/// Shader property name used for every read and write of the fade value.
	/// </summary>
	public string fadeParameter = "_Fade";
	/// <summary>
	/// This field defaults to 0, so unless it is set in the inspector a hide tweens the property to
	/// 0.
	/// </summary>
	public float hiddenValue;
	public float showDelay;
	public float hideDelay;

	public bool ignoreTimescale;

	public SerializedGoKitEasing showFunction;
	public SerializedGoKitEasing hideFunction;

	public float showDuration = 0.2f;
	public float hideDuration = 0.2f;
	public bool defaultHidden = true;

	public Renderer materialRenderer;

	protected GoKitLite.TweenReference _tweenReference;

	protected Material _material;

	protected float _defaultValue;
	protected float _startingValue;
	protected float _endingValue;

	protected System.Action _callback;

	void Awake()
	{
		// Renderer.material returns this renderer's own material instance, so the shared material
		// asset is left unchanged.
		_material = materialRenderer.material;
		_defaultValue = _material.GetFloat(fadeParameter);

		shown = !defaultHidden;
		if (defaultHidden) {
			_material.SetFloat(fadeParameter, hiddenValue);
		}
	}

	IEnumerator Start()
	{
		// Deactivation here depends only on defaultHidden, not on shown.
		yield return 0;
		
		if (defaultHidden) {
			gameObject.SetActive(false);
		}
	}


	public virtual void Show(System.Action callback)
	{
		shown = true;
		_endingValue = _defaultValue;

		gameObject.SetActive(true);
		_callback = callback;
		Animate(showDuration, showDelay, showFunction.function);
	}

	public virtual void Hide(System.Action callback)
	{
		shown = false;
		_endingValue = hiddenValue;
		_callback = callback;

		Animate(hideDuration, hideDelay, hideFunction.function);
	}

	public virtual void SnapShow()
	{
		_tweenReference.stop();

		shown = true;
		gameObject.SetActive(true);
		_material.SetFloat(fadeParameter, _defaultValue);
	}

	public virtual void SnapHide()
	{
		_tweenReference.stop();
		
		shown = false;
		gameObject.SetActive(false);
		_material.SetFloat(fadeParameter, hiddenValue);
	}

	protected virtual void Animate(float duration, float delay, System.Func<float, float, float> easing)
	{
		_tweenReference.stop();
		// Starting from the current value lets a reversed fade continue from its midpoint.
		_startingValue = _material.GetFloat(fadeParameter);
		_tweenReference = GoKitLite.instance.customAction(transform, duration, DoAnim, delay, easing, ignoreTimescale).setCompletionHandler(FinishAnim).getReference();
	}

	protected virtual void DoAnim(Transform tran, float t)
	{
		// Mathf.Lerp clamps t to the range 0 to 1. For example, going from 1 toward 0 at t = 0.25
		// writes 0.75.
		_material.SetFloat(fadeParameter, Mathf.Lerp(_startingValue, _endingValue, t));
	}

	protected virtual void FinishAnim(Transform t)
	{
		if (!shown) {
			gameObject.SetActive(false);
		}
		// The callback is cleared before it runs, so a callback that starts a new Show or Hide
		// keeps the callback it stores.
		var cb = _callback;
		_callback = null;
		if (cb != null) {
			cb();
		}
	}
}
