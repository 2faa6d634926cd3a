/*
 * Moves a transform between a default local pose, captured in Awake, and a hidden pose derived
 * from it, either instantly or with a GoKitLite tween. Show and Hide set shown and a target pose.
 * Animate then takes the current pose as the start, DoAnim blends toward the target on each tween
 * step, and FinishAnim deactivates the object after a hide (unless alwaysActive) and fires the
 * stored callback once. Start puts a default-hidden object in the hidden pose and deactivates it a
 * frame later if nothing has shown it by then. SetDefaults re-captures the pose but refuses while
 * a tween is active.
 */
using UnityEngine;
using System.Collections;

public class AnimateShownHidden : MonoBehaviour
{
	public bool shown {get; protected set;}

	public float showDelay;
	public float hideDelay;

	public bool ignoreTimescale;
	public bool alwaysActive;

	public SerializedGoKitEasing showFunction;
	public SerializedGoKitEasing hideFunction;

	/// <summary>
	/// The hidden pose adds hiddenPosition and hiddenRotation to the defaults but multiplies scale
	/// per component. For example, default scale (2,2,2) with hiddenScale (0,1,1) hides at (0,2,2).
	/// </summary>
	public Vector3 hiddenPosition = Vector3.zero;
	public Vector3 hiddenRotation = Vector3.zero;
	public Vector3 hiddenScale = Vector3.one;
	public float showDuration = 0.2f;
	public float hideDuration = 0.2f;
	/// <summary>
	/// Awake only uses this to set shown; Start applies the hidden pose and the deactivation.
	/// </summary>
	public bool defaultHidden = true;

	protected Transform _transform;
	protected GoKitLite.TweenReference _tweenReference;

	protected Vector3 _defaultPosition;
	protected Vector3 _defaultRotation;
	protected Vector3 _defaultScale;

	protected Vector3 _startPosition;
	protected Vector3 _startRotation;
	protected Vector3 _startScale;

	protected Vector3 _targetPosition;
	protected Vector3 _targetRotation;
	protected Vector3 _targetScale;

	/// <summary>
	/// A later Show or Hide overwrites this before the earlier tween finishes, so only the latest
	/// callback is held.
	/// </summary>
	protected System.Action _callback;

	protected virtual void Awake()
	{
		_transform = transform;

		_defaultPosition = _transform.localPosition;
		_defaultRotation = _transform.localEulerAngles;
		_defaultScale = _transform.localScale;

		shown = !defaultHidden;
	}

	protected virtual IEnumerator Start()
	{
		OnStart();

		// An object that starts shown keeps its authored pose and is never deactivated here.
		if (shown) {
			yield break;
		}

		_transform.localPosition = _defaultPosition + hiddenPosition;
		_transform.localEulerAngles = _defaultRotation + hiddenRotation;
		_transform.localScale = Vector3.Scale(_defaultScale, hiddenScale);

		// Waiting one frame lets other scripts call Show during their own Start. The check below
		// then sees shown as true and leaves the object active.
		yield return 0;

		if (!alwaysActive && !shown) {
			gameObject.SetActive(false);
		}
	}

	protected virtual void OnStart()
	{
	}

	public virtual void Show(System.Action callback)
	{
		shown = true;
		_targetPosition = _defaultPosition;
		_targetRotation = _defaultRotation;
		_targetScale = _defaultScale;

		gameObject.SetActive(true);
		_callback = callback;
		Animate(showDuration, showDelay, showFunction.function);
	}

	public virtual void Hide(System.Action callback)
	{
		shown = false;
		_targetPosition = _defaultPosition + hiddenPosition;
		_targetRotation = _defaultRotation + hiddenRotation;
		_targetScale = Vector3.Scale(_defaultScale, hiddenScale);
		_callback = callback;

		Animate(hideDuration, hideDelay, hideFunction.function);
	}

	public virtual void SnapShow()
	{
		// Stopping the tween first keeps a running tween from overwriting the snapped pose on its
		// next step.
		_tweenReference.stop();

		shown = true;
		_transform.localPosition = _defaultPosition;
		_transform.localEulerAngles = _defaultRotation;
		_transform.localScale = _defaultScale;

		gameObject.SetActive(true);
	}

	public virtual void SnapHide()
	{
		_tweenReference.stop();
		
		shown = false;
		_transform.localPosition = _defaultPosition + hiddenPosition;
		_transform.localEulerAngles = _defaultRotation + hiddenRotation;
		_transform.localScale = Vector3.Scale(_defaultScale, hiddenScale);

		if (!alwaysActive) {
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Same as Show, but the extra delay is added to showDelay. For example, showDelay 0.1 and
	/// delay 0.5 start the tween after 0.6.
	/// </summary>
	public virtual void ShowDelayed(System.Action callback, float delay)
	{
		shown = true;
		_targetPosition = _defaultPosition;
		_targetRotation = _defaultRotation;
		_targetScale = _defaultScale;

		gameObject.SetActive(true);
		_callback = callback;
		Animate(showDuration, showDelay + delay, showFunction.function);
	}

	public virtual void HideDelayed(System.Action callback, float delay)
	{
		shown = false;
		_targetPosition = _defaultPosition + hiddenPosition;
		_targetRotation = _defaultRotation + hiddenRotation;
		_targetScale = Vector3.Scale(_defaultScale, hiddenScale);
		_callback = callback;

		Animate(hideDuration, hideDelay + delay, hideFunction.function);
	}

	public virtual void SetDefaults()
	{
		// Defaults captured mid-tween would be an in-between pose, so the call is refused while a
		// tween runs.
		if (_tweenReference.active) {
			Debug.LogWarning("Can't set anim defaults while animating");
			return;
		}
		_defaultPosition = _transform.localPosition;
		_defaultRotation = _transform.localEulerAngles;
		_defaultScale = _transform.localScale;
	}

	protected virtual void Animate(float duration, float delay, System.Func<float, float, float> easing)
	{
		// The start values come from the current transform, so an interrupted tween carries on
		// from where it stopped; only a show starts its rotation from the hidden rotation.
		_tweenReference.stop();
		_startPosition = _transform.localPosition;
		if (!shown) {
			_startRotation = _transform.localEulerAngles;
		}
		else {
			_startRotation = _defaultRotation + hiddenRotation;
		}
		_startScale = _transform.localScale;
		_tweenReference = GoKitLite.instance.customAction(_transform, duration, DoAnim, delay, easing, ignoreTimescale).setCompletionHandler(FinishAnim).getReference();
	}

	protected virtual void DoAnim(Transform tran, float t)
	{
		_transform.localPosition = VectorUtils.Lerp(_startPosition, _targetPosition, t);
		// Euler angles are blended one component at a time, so going from 350 to 10 degrees turns
		// through 340 degrees rather than 20.
		_transform.localEulerAngles = VectorUtils.Lerp(_startRotation, _targetRotation, t);
		_transform.localScale = VectorUtils.Lerp(_startScale, _targetScale, t);
	}

	protected virtual void FinishAnim(Transform t)
	{
		if (!shown && !alwaysActive) {
			gameObject.SetActive(false);
		}
		// The callback is cleared before it runs, so a callback that starts another Show or Hide
		// keeps the new callback it stores.
		var cb = _callback;
		_callback = null;
		if (cb != null) {
			cb();
		}
	}
}
