// Stand-in for the Unity engine's player loop: the Engine host hook, Time, coroutines, Invoke, scenes, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> _objects = new List<GameObject>();
		internal static List<Component> _components = new List<Component>();
		internal static List<Coroutine> _coroutines = new List<Coroutine>();
		internal static List<Invocation> _invokes = new List<Invocation>();
		static List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
		static List<KeyValuePair<string, Action>> _scenes = new List<KeyValuePair<string, Action>>();
		static List<Component> _deferred = new List<Component>();
		static Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<(Type, Type), FieldInfo[]> _fields = new Dictionary<(Type, Type), FieldInfo[]>();
		internal static int _assetMode, _defer, _level = -1;
		internal static string _levelName = "", _pendingLoad;
		static bool _inFrame, _loading;

		public static bool quit;
		public static event Action<string> logged;
		public static List<GameObject> roots => _objects.FindAll(g => !g._destroyed && g.transform._parent == null);

		public static void RegisterScene(string name, Action build)
		{
			int i = _scenes.FindIndex(s => s.Key == name);
			if (i >= 0) _scenes[i] = new KeyValuePair<string, Action>(name, build); else _scenes.Add(new KeyValuePair<string, Action>(name, build));
		}
		public static void SetPointer(Vector3 screenPos, bool down) => Input.SetPointer(screenPos, down);
		public static void Pause(bool paused) { foreach (Component c in _components.ToArray()) if (c._live) Message(c, "OnApplicationPause", paused, true); }
		public static void Run(float seconds) { for (float t = 0; t < seconds - 1e-4f; t += 1f / 30f) Step(1f / 30f); }

		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			_inFrame = true;
			foreach (Component c in _components.ToArray()) if (c._live && !c._started && !c._destroyed) { c._started = true; Message(c, "Start", null, false); }
			// FixedUpdate runs exactly once per Step, whatever dt and fixedDeltaTime are, and
			// Time.deltaTime still reads the frame's dt inside it. Unity instead runs FixedUpdate
			// zero or more times per frame to keep pace with fixedDeltaTime, and reports
			// fixedDeltaTime as deltaTime during those calls.
			Phase("FixedUpdate");
			Physics.SendTriggers();
			RunCoroutines(2);
			Phase("Update");
			RunCoroutines(0);
			foreach (Invocation i in _invokes.ToArray())
			{
				if (!_invokes.Contains(i) || Time.time < i.time) continue;
				if (!i.owner) { _invokes.Remove(i); continue; }
				if (i.rate < 0) _invokes.Remove(i); else i.time += Math.Max(i.rate, 1e-5f);
				Message(i.owner, i.method, null, false);
			}
			Phase("LateUpdate");
			RunCoroutines(1);
			_inFrame = false;
			FlushDestroys(false);
			if (_pendingLoad != null) { string n = _pendingLoad; _pendingLoad = null; LoadScene(n); }
		}

		static void Phase(string name)
		{
			foreach (Component c in _components.ToArray()) if (c._live && c._started && !c._destroyed) Message(c, name, null, false);
		}

		public static void Reset()
		{
			foreach (GameObject g in roots) { try { DestroyNow(g); } catch (Exception e) { Debug.LogException(e); } }
			_objects.Clear(); _components.Clear(); _coroutines.Clear(); _invokes.Clear(); _destroys.Clear(); _scenes.Clear(); _deferred.Clear();
			_pendingLoad = null; _level = -1; _levelName = ""; _defer = 0; _inFrame = _loading = false; quit = false;
			Time.Reset();
			Input.Reset();
			Resources.ClearCache();
			PlayerPrefs.Reload();
			AudioListener.ResetStatics();
			Shader.ResetStatics();
		}

		internal static void Log(string line) { Console.Out.WriteLine(line); logged?.Invoke(line); }

		internal static void LoadLevel(string name)
		{
			if (!_scenes.Exists(s => s.Key == name)) { Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings."); return; }
			if (_inFrame || _loading) _pendingLoad = name; else LoadScene(name);
		}
		internal static void LoadLevel(int index)
		{
			if (index < 0 || index >= _scenes.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
			LoadLevel(_scenes[index].Key);
		}
		static void LoadScene(string name)
		{
			foreach (GameObject g in roots) if (!g._persistent) DestroyNow(g);
			FlushDestroys(true);
			_level = _scenes.FindIndex(s => s.Key == name);
			_levelName = name;
			_defer++;
			_loading = true;
			try
			{
				_scenes[_level].Value();
				_defer--;
				List<Component> d = new List<Component>(_deferred);
				_deferred.Clear();
				foreach (Component c in d) Refresh(c);
				foreach (Component c in _components.ToArray()) if (c._live) Message(c, "OnLevelWasLoaded", _level, true);
				FlushDestroys(false);
			}
			finally { _defer = 0; _deferred.Clear(); _loading = false; }
			if (!_inFrame && _pendingLoad != null) { string n = _pendingLoad; _pendingLoad = null; LoadScene(n); }
		}

		internal static Component NewComponent(GameObject g, Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c._gameObject = g;
			g._components.Add(c);
			if (!g._asset) _components.Add(c);
			return c;
		}

		internal static Transform ReplaceTransform(GameObject g, Type t)
		{
			Transform o = g._transform;
			if (o.GetType() == t) return o;
			Transform n = (Transform)Activator.CreateInstance(t, true);
			n._gameObject = g;
			n._localPosition = o._localPosition; n._localRotation = o._localRotation; n._localScale = o._localScale;
			n._parent = o._parent;
			if (o._parent != null) o._parent._children[o._parent._children.IndexOf(o)] = n;
			n._children = o._children;
			foreach (Transform c in n._children) c._parent = n;
			g._components[g._components.IndexOf(o)] = n;
			g._transform = n;
			o._destroyed = true;
			if (!g._asset) { _components.Remove(o); _components.Add(n); }
			return n;
		}

		internal static void Refresh(Component c)
		{
			if (c._destroyed || c._gameObject._asset) return;
			if (_defer > 0) { _deferred.Add(c); return; }
			GameObject g = c._gameObject;
			bool act = g.activeInHierarchy;
			if (act && !c._awake)
			{
				c._awake = true;
				Message(c, "Awake", null, false);
				if (c._destroyed) return;
				act = g.activeInHierarchy;
			}
			bool want = act && c._on;
			if (want && !c._live) { c._live = true; Message(c, "OnEnable", null, false); }
			else if (!want && c._live) { c._live = false; Message(c, "OnDisable", null, false); }
			if (!act) StopCoroutines(c, x => true);
		}

		internal static void RefreshTree(GameObject g)
		{
			List<Component> l = g.Collect(typeof(Component), true, true);
			foreach (Component c in l) Refresh(c);
		}

		static MethodInfo Method(Type t, string name)
		{
			if (_methods.TryGetValue((t, name), out MethodInfo m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(Object); b = b.BaseType)
				foreach (MethodInfo x in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) { if (m == null || x.GetParameters().Length == 0) m = x; }
			return _methods[(t, name)] = m;
		}

		internal static object Call(Object o, string name, object value, bool withValue, out bool found)
		{
			MethodInfo m = Method(o.GetType(), name);
			found = m != null;
			if (m == null) return null;
			ParameterInfo[] p = m.GetParameters();
			object arg = null;
			if (p.Length == 1)
			{
				Type pt = p[0].ParameterType;
				if (!withValue || (value == null && pt.IsValueType)) { if (withValue) { found = false; return null; } arg = pt.IsValueType ? Activator.CreateInstance(pt) : null; }
				else if (value != null && !pt.IsInstanceOfType(value)) { try { arg = Convert.ChangeType(value, pt); } catch { Debug.LogError("Failed to call function " + name + " of class " + o.GetType().Name + ": wrong parameter type"); return null; } }
				else arg = value;
			}
			try { return m.Invoke(o, p.Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		internal static bool Message(Object o, string name, object value, bool withValue)
		{
			object r = Call(o, name, value, withValue, out bool found);
			if (r is IEnumerator e && o is MonoBehaviour mb) StartCoroutine(mb, e, null);
			return found;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e, string method)
		{
			if (e == null) return null;
			if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { _owner = owner, _root = e, _method = method };
			_coroutines.Add(c);
			Advance(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			bool more;
			try { more = c._root.MoveNext(); }
			catch (Exception x) { Debug.LogException(x); more = false; }
			if (c._done) return;
			if (!more)
			{
				c._done = true;
				_coroutines.Remove(c);
				foreach (Coroutine p in _coroutines.ToArray()) if (p._wait == c && !p._done) Advance(p);
				return;
			}
			object w = c._root.Current;
			c._frame = Time.frameCount;
			if (w is WaitForSeconds s) c._until = Time.time + s.m_Seconds;
			else if (w is IEnumerator n) w = StartCoroutine(c._owner, n, null);
			c._wait = w;
		}

		static void RunCoroutines(int phase)
		{
			foreach (Coroutine c in _coroutines.ToArray())
			{
				if (c._done) continue;
				object w = c._wait;
				bool next = Time.frameCount > c._frame, ready;
				if (w is WaitForEndOfFrame) ready = phase == 1;
				else if (w is WaitForFixedUpdate) ready = phase == 2 && next;
				else if (phase != 0) ready = false;
				else if (w is WaitForSeconds) ready = next && Time.time >= c._until;
				else if (w is Coroutine sub) ready = sub._done;
				else if (w is WWW www) ready = www.Finish();
				else ready = next;
				if (ready) Advance(c);
			}
		}

		internal static void StopCoroutines(Component owner, Predicate<Coroutine> match)
		{
			if (!(owner is MonoBehaviour)) return;
			foreach (Coroutine c in _coroutines.ToArray()) if (c._owner == (object)owner && match(c)) { c._done = true; _coroutines.Remove(c); }
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) { _invokes.Add(new Invocation { owner = owner, method = method, time = Time.time + time, rate = rate }); }

		internal static void ScheduleDestroy(Object o, float t) => _destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));

		static void FlushDestroys(bool all)
		{
			foreach (var d in _destroys.ToArray())
				if (all ? d.Key._destroyed : Time.time >= d.Value) { _destroys.Remove(d); if (!d.Key._destroyed) DestroyNow(d.Key); }
			_objects.RemoveAll(g => g._destroyed);
			_components.RemoveAll(c => c._destroyed);
		}

		internal static void DestroyNow(Object o)
		{
			List<Component> l;
			GameObject g = o as GameObject;
			if (g != null) l = g.Collect(typeof(Component), true, true);
			else if (o is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			else if (o is Component) l = new List<Component> { (Component)o };
			else { Message(o, "OnDisable", null, false); Message(o, "OnDestroy", null, false); o._destroyed = true; return; }
			foreach (Component c in l) if (c._live) { c._live = false; Message(c, "OnDisable", null, false); }
			foreach (Component c in l) if (c._awake && !c._destroyed) Message(c, "OnDestroy", null, false);
			foreach (Component c in l)
			{
				c._destroyed = true;
				c._gameObject._components.Remove(c);
				StopCoroutines(c, x => true);
				_invokes.RemoveAll(i => i.owner == (object)c);
			}
			if (g != null)
			{
				Transform p = g.transform._parent;
				if (p != null) p._children.Remove(g.transform);
				g.transform._parent = null;
				foreach (Component c in l) c._gameObject._destroyed = true;
			}
		}

		internal static List<Object> Find(Type t, bool first)
		{
			List<Object> r = new List<Object>();
			if (t == typeof(GameObject)) { foreach (GameObject g in _objects) if (g.activeInHierarchy) r.Add(g); return r; }
			foreach (Component c in _components)
				if (!c._destroyed && t.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) { r.Add(c); if (first) break; }
			return r;
		}

		internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object n = (Object)Activator.CreateInstance(original.GetType(), true);
				map[original] = n;
				CopyFields(original, n, typeof(Object), map);
				n.name = original.name + "(Clone)";
				Message(n, "Awake", null, false);
				Message(n, "OnEnable", null, false);
				return n;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = CopyTree(src, null, map, pairs);
			foreach (var p in pairs)
			{
				if (p.Key is Transform a)
				{
					Transform b = (Transform)p.Value;
					b._localPosition = a._localPosition; b._localRotation = a._localRotation; b._localScale = a._localScale;
					CopyFields(a, b, typeof(Transform), map);
				}
				else CopyFields(p.Key, p.Value, typeof(Component), map);
			}
			copy.name = src.name + "(Clone)";
			Transform t = copy.transform;
			if (parent != null) t.SetParent(parent, worldStays);
			if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
			else if (parent == null && src.transform._parent != null) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
			RefreshTree(copy);
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			int am = _assetMode;
			_assetMode = 0;
			GameObject d = new GameObject(src.name, src.transform.GetType());
			_assetMode = am;
			d._active = src._active; d.tag = src.tag; d.layer = src.layer;
			map[src] = d;
			foreach (Component c in src._components)
			{
				if (c._destroyed) continue;
				Component n = c is Transform ? d.transform : NewComponent(d, c.GetType());
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			if (parent != null) { d.transform._parent = parent; parent._children.Add(d.transform); }
			foreach (Transform ch in src.transform._children) CopyTree(ch.gameObject, d.transform, map, pairs);
			return d;
		}

		internal static FieldInfo[] Fields(Type t, Type stop)
		{
			if (_fields.TryGetValue((t, stop), out FieldInfo[] f)) return f;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != null && b != stop && b != typeof(object); b = b.BaseType)
				l.AddRange(b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return _fields[(t, stop)] = l.ToArray();
		}

		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(src.GetType(), stop))
			{
				object v = f.GetValue(src), fresh = f.GetValue(dst);
				if (fresh != null && v != null && !f.FieldType.IsValueType && Plain(v.GetType())) continue;
				f.SetValue(dst, CopyValue(v, map));
			}
		}

		static bool Plain(Type t) => !(t.IsArray || typeof(Object).IsAssignableFrom(t) || t == typeof(string) || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || t.IsDefined(typeof(SerializableAttribute), false));

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
			Type t = v.GetType();
			if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(t, target, d.Method) : v;
			if (t.IsPrimitive || t.IsEnum || v is string || t.Namespace == "UnityEngine" && t.IsValueType) return v;
			if (!t.IsValueType && map.TryGetValue(v, out object seen)) return seen;
			if (t.IsArray && t.GetArrayRank() == 1)
			{
				Array a = (Array)v, n = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = n;
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = RuntimeHelpers.GetUninitializedObject(t);
				if (!t.IsValueType) map[v] = n;
				foreach (FieldInfo f in Fields(t, null)) f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			return v;
		}
	}

	internal class Invocation
	{
		public MonoBehaviour owner;
		public string method;
		public float time, rate;
	}

	public static class Time
	{
		static double _time, _unscaled;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time => (float)_time;
		/// <summary>
		/// This is the sum of the stepped dt values, so it stands still between Steps. Unity's
		/// realtimeSinceStartup follows the wall clock instead.
		/// </summary>
		public static float realtimeSinceStartup => (float)_unscaled;
		public static int frameCount { get; private set; }
		public static float timeScale = 1f, fixedDeltaTime = 0.02f;
		internal static void Advance(float dt)
		{
			frameCount++;
			unscaledDeltaTime = dt;
			// deltaTime here is dt scaled with no upper bound. Unity caps it at
			// Time.maximumDeltaTime.
			deltaTime = dt * timeScale;
			_time += (double)dt * timeScale;
			_unscaled += dt;
		}
		internal static void Reset() { deltaTime = unscaledDeltaTime = 0; _time = _unscaled = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _root;
		internal string _method;
		internal object _wait;
		internal int _frame;
		internal float _until;
		internal bool _done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
