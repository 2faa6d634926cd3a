/*
 * Moves the object's local X and Y each frame along two eased triangle waves that share one cycle
 * of cycleDuration seconds. Both offsets are scaled by the static multiplier, which every instance
 * shares.
 */
using UnityEngine;

public class CameraBreathe : MonoBehaviour
{
	public float breatheDistance = 3f;
	public float swayDistance = 5f;
	public float cycleDuration = 3f;

	protected Transform _transform;

	protected float _cycleTime;

	public static float multiplier = 1f;

	void Awake()
	{
		_transform = transform;
	}

	void Update()
	{
		_cycleTime += Time.deltaTime;
		// Wraps elapsed time into the range 0 to cycleDuration. For example, a duration of 3 and a
		// time of 7.5 leave 1.5.
		_cycleTime -= Mathf.Floor(_cycleTime / cycleDuration) * cycleDuration;
		var cyclePercent = _cycleTime / cycleDuration;

		// Folds the cycle so Y rises and falls twice per period. For example, cyclePercent 0.25
		// becomes 0.5, which the next line maps to 1, the peak.
		var breathePercent = cyclePercent < .5f ? cyclePercent / .5f : (cyclePercent - .5f) / .5f;
		breathePercent = breathePercent < .5f ? breathePercent / .5f : 1f - (breathePercent - .5f) / .5f;

		// Sway runs once per period, shifted by 0.125, so it peaks at cyclePercent 0.625.
		var swayPercent = cyclePercent - .125f;
		if (swayPercent < 0f) {
			swayPercent += 1f;
		}
		swayPercent = swayPercent < .5f ? swayPercent / .5f : 1f - (swayPercent - .5f) / .5f;
		swayPercent = EaseInOut(swayPercent);
		breathePercent = EaseInOut(breathePercent);

		var pos = _transform.localPosition;
		pos.x = Mathf.Lerp(-swayDistance, swayDistance, swayPercent) * multiplier;
		pos.y = Mathf.Lerp(-breatheDistance, breatheDistance, breathePercent) * multiplier;
		// X and Y are replaced outright; the local Z stays.
		_transform.localPosition = pos;
	}

	protected float EaseInOut(float t)
	{
		if (t < 0.5f) {
			t *= 2f;
			t = t * t * 0.5f;
			return t;
		}
		else {
			t = (1.0f - t) * 2f;
			t = 1.0f - t * t * 0.5f;
			return t;
		}
	}

	protected float EaseIn(float t)
	{
		return t * t;
	}

	protected float EaseOut(float t)
	{
		t = 1.0f - t;
		return 1.0f - t * t;
	}
}
