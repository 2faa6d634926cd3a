/*
 * Counts a shown number from its start to a new target over duration seconds after a delay, in
 * unscaled time; setting count jumps there, while a new target restarts from the current value.
 */
using UnityEngine;

public class Counter
{
	protected float _delay;
	protected float _duration;
	protected float _start;
	protected float _count;
	protected float _target;
	protected float _time;

	public float count { get { return _count; } set { _count = _start = value; } }
	public float target
	{
		get { return _target; }
		set
		{
			if (value != _target)
			{
				_target = value;
				_start = _count;
				_time = 0f;
			}
		}
	}

	public Counter(float delay, float duration)
	{
		_delay = delay;
		_duration = duration;
	}

	public bool Update()
	{
		_time += Time.unscaledDeltaTime;
		// Example: delay 0.5, duration 1, 0 to 10: still 0 at 0.5 s, 5 at 1 s, 10 from 1.5 s;
		// Update returns false when nothing changed.
		float c = Mathf.Lerp(_start, _target, (_time - _delay) / _duration);
		if (c == _count)
		{
			return false;
		}
		_count = c;
		return true;
	}
}
