// Stand-in for the GoKitLite tween library: a singleton that advances transform and custom tweens each frame with easing, delay, loops and a completion handler.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoKitLite : MonoBehaviour
{
	public enum LoopType { loop }

	public class Tween
	{
		internal Transform _transform;
		internal float _duration, _delay, _elapsed;
		internal bool _unscaled, _running = true;
		internal int _loops;
		internal Func<float, float, float> _easing;
		internal Action<Transform, float> _action;
		internal Action<Transform> _onComplete;

		public Tween setCompletionHandler(Action<Transform> handler) { _onComplete = handler; return this; }
		public Tween setCompletionHandler(Action handler) { _onComplete = t => { if (handler != null) handler(); }; return this; }
		public Tween setLoopType(LoopType type, int loops) { _loops = loops; return this; }
		public TweenReference getReference() { return new TweenReference(this); }

		internal void Tick(float dt)
		{
			if (!_transform) { _running = false; return; }
			if (_delay > 0f)
			{
				_delay -= dt;
				if (_delay > 0f) return;
				dt = -_delay;
			}
			_elapsed += dt;
			while (_elapsed >= _duration && _loops != 0 && _duration > 0f)
			{
				_elapsed -= _duration;
				if (_loops > 0) _loops--;
			}
			if (_elapsed < _duration) _action(_transform, _easing(_elapsed, _duration));
			else Stop(true);
		}

		internal void Stop(bool complete)
		{
			_running = false;
			if (!complete) return;
			_action(_transform, _duration > 0f ? _easing(_duration, _duration) : 1f);
			if (_onComplete != null) _onComplete(_transform);
		}
	}

	public struct TweenReference
	{
		Tween _tween;

		public TweenReference(Tween tween) { _tween = tween; }
		public bool active { get { return _tween != null && _tween._running; } }
		public void stop(bool complete = false) { if (active) _tween.Stop(complete); }
	}

	static GoKitLite _instance;
	List<Tween> _tweens = new List<Tween>();

	public static GoKitLite instance { get { return _instance ? _instance : init(); } }

	public static GoKitLite init()
	{
		if (!_instance)
		{
			GameObject go = new GameObject("GoKitLite");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<GoKitLite>();
		}
		return _instance;
	}

	void Update()
	{
		for (int i = 0, n = _tweens.Count; i < n; i++)
			if (_tweens[i]._running) _tweens[i].Tick(_tweens[i]._unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
		_tweens.RemoveAll(t => !t._running);
	}

	public Tween customAction(Transform trans, float duration, Action<Transform, float> action, float delay = 0f, Func<float, float, float> easing = null, bool ignoreTimescale = false)
	{
		Tween t = new Tween { _transform = trans, _duration = duration, _delay = delay, _action = action, _easing = easing ?? GoKitLiteEasing.Linear.EaseNone, _unscaled = ignoreTimescale };
		_tweens.Add(t);
		return t;
	}

	Tween To(Transform trans, float duration, Vector3 target, float delay, Func<float, float, float> easing, bool isRelative, bool ignoreTimescale, Func<Transform, Vector3> get, Action<Transform, Vector3> set, bool angles = false)
	{
		bool started = false;
		Vector3 a = Vector3.zero, b = target;
		return customAction(trans, duration, (t, v) =>
		{
			if (!started)
			{
				started = true;
				a = get(t);
				b = isRelative ? a + target : angles ? a + new Vector3(Mathf.DeltaAngle(a.x, target.x), Mathf.DeltaAngle(a.y, target.y), Mathf.DeltaAngle(a.z, target.z)) : target;
			}
			set(t, a + (b - a) * v);
		}, delay, easing, ignoreTimescale);
	}

	public Tween positionTo(Transform trans, float duration, Vector3 target, float delay = 0f, Func<float, float, float> easing = null, bool isRelative = false, bool ignoreTimescale = false)
	{
		return To(trans, duration, target, delay, easing, isRelative, ignoreTimescale, t => t.position, (t, v) => t.position = v);
	}

	public Tween localPositionTo(Transform trans, float duration, Vector3 target, float delay = 0f, Func<float, float, float> easing = null, bool isRelative = false, bool ignoreTimescale = false)
	{
		return To(trans, duration, target, delay, easing, isRelative, ignoreTimescale, t => t.localPosition, (t, v) => t.localPosition = v);
	}

	public Tween scaleTo(Transform trans, float duration, Vector3 target, float delay = 0f, Func<float, float, float> easing = null, bool isRelative = false, bool ignoreTimescale = false)
	{
		return To(trans, duration, target, delay, easing, isRelative, ignoreTimescale, t => t.localScale, (t, v) => t.localScale = v);
	}

	public Tween rotationTo(Transform trans, float duration, Vector3 target, float delay = 0f, Func<float, float, float> easing = null, bool isRelative = false, bool ignoreTimescale = false)
	{
		return To(trans, duration, target, delay, easing, isRelative, ignoreTimescale, t => t.eulerAngles, (t, v) => t.eulerAngles = v, true);
	}

	public Tween localRotationTo(Transform trans, float duration, Vector3 target, float delay = 0f, Func<float, float, float> easing = null, bool isRelative = false, bool ignoreTimescale = false)
	{
		return To(trans, duration, target, delay, easing, isRelative, ignoreTimescale, t => t.localEulerAngles, (t, v) => t.localEulerAngles = v, true);
	}
}
