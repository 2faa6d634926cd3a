// Stand-in for Unity's animation and particles (Animation, AnimationClip, WrapMode, AnimationState, Animator, AnimatorStateInfo, AvatarIKGoal, ParticleSystem): nothing moves, played states and parameters are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public enum AvatarIKGoal
	{
		LeftFoot,
		RightFoot,
		LeftHand,
		RightHand
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float weight;
		public float time;
		public float speed = 1f;
		public int layer;
		public WrapMode wrapMode;

		public float length
		{
			get { return clip != null ? clip.length : 0f; }
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public WrapMode wrapMode;
		protected StateTable _states = new StateTable();

		protected class StateTable : Dictionary<string, AnimationState>
		{
		}

		protected Dictionary<string, AnimationState> states
		{
			get
			{
				if (clip != null && !_states.ContainsKey(clip.name)) AddClip(clip, clip.name);
				return _states;
			}
		}

		public AnimationState this[string name]
		{
			get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; }
		}

		public bool isPlaying
		{
			get { return states.Values.Any(s => s.enabled); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip, wrapMode = clip != null ? clip.wrapMode : wrapMode };
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			// Any name plays and returns true, adding a state with no clip if needed, unlike
			// Unity, which returns false when no such animation exists.
			if (this[animation] == null) AddClip(null, animation);
			foreach (AnimationState s in states.Values)
			{
				s.enabled = s.name == animation;
				s.weight = s.enabled ? 1f : 0f;
				s.time = 0f;
			}
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		/// <summary>
		/// The fade length is ignored, and the switch happens at once.
		/// </summary>
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState s in states.Values) s.enabled = false;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null) s.enabled = false;
		}

		public IEnumerator GetEnumerator()
		{
			return states.Values.ToList().GetEnumerator();
		}
	}

	public struct AnimatorStateInfo
	{
		internal int _hash;
		internal float _normalizedTime;

		public float normalizedTime { get { return _normalizedTime; } }

		public bool IsName(string name)
		{
			return Animator.StringToHash(name) == _hash;
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		protected Table<object> _parameters = new Table<object>();
		protected Table<AnimatorStateInfo> _layerStates = new Table<AnimatorStateInfo>();
		protected Vector3 _lookAtPosition;
		protected float _lookAtWeight;

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
			{
				h = (h ^ c) * 16777619;
			}
			return (int)h;
		}

		protected class Table<T> : Dictionary<int, T>
		{
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(StringToHash(stateName), layer, normalizedTime);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			_layerStates[Math.Max(layer, 0)] = new AnimatorStateInfo { _hash = stateNameHash, _normalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime };
		}

		/// <summary>
		/// transitionDuration is ignored, and the state switches at once.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo s;
			_layerStates.TryGetValue(layerIndex, out s);
			return s;
		}

		T Get<T>(int id)
		{
			object o;
			return _parameters.TryGetValue(id, out o) && o is T ? (T)o : default(T);
		}

		public void SetFloat(string name, float value) { _parameters[StringToHash(name)] = value; }
		public void SetFloat(int id, float value) { _parameters[id] = value; }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { _parameters[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { _parameters[id] = value; }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		public void SetBool(string name, bool value) { _parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { _parameters[id] = value; }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		/// <summary>
		/// A trigger is a bool that stays set until ResetTrigger, unlike Unity, which clears it
		/// when a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { SetBool(name, true); }
		public void SetTrigger(int id) { SetBool(id, true); }
		public void ResetTrigger(string name) { SetBool(name, false); }
		public void ResetTrigger(int id) { SetBool(id, false); }

		/// <summary>
		/// The IK setters have empty bodies.
		/// </summary>
		public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) { }
		public void SetIKPositionWeight(AvatarIKGoal goal, float value) { }
		public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) { }
		public void SetIKRotationWeight(AvatarIKGoal goal, float value) { }
		public void SetLookAtPosition(Vector3 lookAtPosition) { _lookAtPosition = lookAtPosition; }
		public void SetLookAtWeight(float weight) { _lookAtWeight = weight; }
		public void SetLookAtWeight(float weight, float bodyWeight, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { _lookAtWeight = weight; }
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool loop = true;
		public float duration = 5f;
		public Color startColor = Color.white;
		public float time;

		/// <summary>
		/// Play, Stop and Pause only set these flags and the time field, and no particles are made.
		/// </summary>
		public bool isPlaying { get; protected set; }
		public bool isPaused { get; protected set; }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.isPlaying = true;
				p.isPaused = false;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.isPlaying = p.isPaused = false;
				p.time = 0f;
			}
		}

		public void Pause(bool withChildren = true)
		{
			foreach (ParticleSystem p in Systems(withChildren))
			{
				p.isPaused = p.isPlaying || p.isPaused;
				p.isPlaying = false;
			}
		}
	}
}
