/*
 * Fades one color property of a renderer's material between its value at Awake and hiddenValue. It
 * follows the same Show, Hide and Snap flow as the transform version. Animate starts from the
 * material's current color, DoAnim blends toward the ending color on each tween step, and
 * FinishAnim deactivates the object after a hide and then fires the stored callback once. Awake
 * applies hiddenValue immediately to default-hidden objects, and Start deactivates them one frame
 * later.
 */
using System;
using UnityEngine;
using System.Collections;

public class AnimateShownHiddenColor : MonoBehaviour
{
	public bool shown {get; protected set;}


	/// <summary>
	/// Shader property name used for every read and write of the color.
	/// </summary>
	public string colorParameter = "_Color";
	public float showDelay;
	public float hideDelay;

	public bool ignoreTimescale;

	public SerializedGoKitEasing showFunction;
	public SerializedGoKitEasing hideFunction;

	public Color hiddenValue = Color.black;
	public float showDuration = 0.2f;
	public float hideDuration = 0.2f;
	public bool defaultHidden = true;

	public Renderer materialRenderer;

	protected GoKitLite.TweenReference _tweenReference;

	protected Material _material;

	protected Color _defaultValue;
	protected Color _startingValue;
	protected Color _endingValue;

	protected System.Action _callback;

	void Awake()
	{
		// Renderer.material gives this renderer its own material instance, so these color changes
		// do not touch the shared material asset.
		_material = materialRenderer.material;
		_defaultValue = _material.GetColor(colorParameter);

		shown = !defaultHidden;
		if (defaultHidden) {
			_material.SetColor(colorParameter, hiddenValue);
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
		_material.SetColor(colorParameter, _defaultValue);
	}

	public virtual void SnapHide()
	{
		_tweenReference.stop();
		
		shown = false;
		// There is no alwaysActive option in this class, so every hide ends with the object
		// deactivated.
		gameObject.SetActive(false);
		_material.SetColor(colorParameter, hiddenValue);
	}

	protected virtual void Animate(float duration, float delay, System.Func<float, float, float> easing)
	{
		_tweenReference.stop();
		// Starting from the current color lets a fade that reverses midway continue from where it
		// stopped.
		_startingValue = _material.GetColor(colorParameter);
		_tweenReference = GoKitLite.instance.customAction(transform, duration, DoAnim, delay, easing, ignoreTimescale).setCompletionHandler(FinishAnim).getReference();
	}

	protected virtual void DoAnim(Transform tran, float t)
	{
		_material.SetColor(colorParameter, Color.Lerp(_startingValue, _endingValue, t));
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
