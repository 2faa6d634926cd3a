/*
 * Shakes the last Awake instance's object in X and Y for a while, using scaled or unscaled time as
 * each Shake asks.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
	protected static CameraShake _instance;

	protected Transform _transform;
	protected Vector2 _range;
	protected float _duration;
	protected float _remaining;
	protected bool _ignoreTimescale;
	protected Vector3 _offset;

	void Awake()
	{
		_instance = this;
		_transform = transform;
	}

	public static void Shake(Vector2 range, float duration, bool ignoreTimescale)
	{
		if (_instance)
		{
			_instance._range = range;
			_instance._duration = duration;
			_instance._remaining = duration;
			_instance._ignoreTimescale = ignoreTimescale;
		}
	}

	void LateUpdate()
	{
		_remaining -= _ignoreTimescale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 offset = Vector3.zero;
		if (_remaining > 0f)
		{
			// The shake fades linearly: halfway through, a range of (0.5, 0.2) gives offsets up to
			// ±0.25 and ±0.1.
			float k = _remaining / _duration;
			offset = new Vector3(Random.Range(-_range.x, _range.x) * k, Random.Range(-_range.y, _range.y) * k, 0f);
		}
		// Taking back last frame's offset before adding the new one keeps shakes from adding up
		// and leaves other changes to localPosition in place.
		_transform.localPosition += offset - _offset;
		_offset = offset;
	}
}
