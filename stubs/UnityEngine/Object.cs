// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		static int _nextId;
		internal bool _destroyed;
		int _id = ++_nextId;
		string _name = "";

		public virtual string name { get => _name; set => _name = value; }
		public override int GetHashCode() => _id;
		public override bool Equals(object o) => o == null ? _destroyed : ReferenceEquals(this, o);
		public override string ToString() => name + " (" + GetType().FullName + ")";
		static bool Dead(Object o) => ReferenceEquals(o, null) || o._destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static Object Instantiate(Object original, Transform parent = null, bool worldStays = false) => Engine.Clone(original, parent, worldStays, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent = null) => Engine.Clone(original, parent, false, position, rotation);
		public static T Instantiate<T>(T original, Transform parent = null, bool worldStays = false) where T : Object => (T)Engine.Clone(original, parent, worldStays, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent = null) where T : Object => (T)Engine.Clone(original, parent, false, position, rotation);

		public static void Destroy(Object obj, float t = 0f) { if (obj) Engine.ScheduleDestroy(obj, t); }
		/// <summary>
		/// allowAssets is ignored and asset objects are destroyed like any other. Unity refuses to
		/// destroy an asset unless allowAssets is true and logs an error instead.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowAssets = false) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// The flag goes on the root of the hierarchy that contains obj, so passing a child
			// keeps its whole tree. Unity only accepts root GameObjects or their components here
			// and warns about anything else without keeping it.
			if (g) g.transform.root.gameObject._persistent = true;
		}
		public static Object[] FindObjectsOfType(Type t) => Engine.Find(t, false).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }
		public static Object FindObjectOfType(Type t) { List<Object> l = Engine.Find(t, true); return l.Count > 0 ? l[0] : null; }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> _components = new List<Component>();
		internal bool _active = true, _asset, _persistent;
		internal Transform _transform;
		string _tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_asset = Engine._assetMode > 0;
			Type tt = Array.Find(components, c => typeof(Transform).IsAssignableFrom(c)) ?? typeof(Transform);
			_transform = (Transform)Engine.NewComponent(this, tt);
			if (!_asset) Engine._objects.Add(this);
			foreach (Type c in components) if (c != tt) AddComponent(c);
		}

		public Transform transform => _transform;
		/// <summary>
		/// Any string is accepted as a tag and compared verbatim. Unity throws when a tag that is
		/// not defined in the project is assigned, and CompareTag logs an error for one.
		/// </summary>
		public string tag { get => _tag; set => _tag = value; }
		public bool CompareTag(string t) => _tag == t;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && !_asset && !_destroyed && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			Engine.RefreshTree(this);
		}

		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t)) return Engine.ReplaceTransform(this, t);
			foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type q in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (q != null && GetComponent(q) == null) AddComponent(q);
			Component c = Engine.NewComponent(this, t);
			Engine.Refresh(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type t) { foreach (Component c in _components) if (t.IsInstanceOfType(c) && !c._destroyed) return c; return null; }
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(string type) { foreach (Component c in _components) if (c.GetType().Name == type && !c._destroyed) return c; return null; }
		public Component[] GetComponents(Type t) => Collect(t, false, false).ToArray();
		public T[] GetComponents<T>() => Collect(typeof(T), false, false).ConvertAll(c => (T)(object)c).ToArray();
		public Component GetComponentInChildren(Type t, bool includeInactive = false) { List<Component> l = Collect(t, true, includeInactive, true); return l.Count > 0 ? l[0] : null; }
		public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => Collect(t, true, includeInactive).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect(typeof(T), true, includeInactive).ConvertAll(c => (T)(object)c).ToArray();
		public Component GetComponentInParent(Type t)
		{
			for (Transform p = transform; p != null; p = p._parent)
				if (p.gameObject.activeInHierarchy || _asset) { Component c = p.gameObject.GetComponent(t); if (c != null) return c; }
			return null;
		}
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		public Component[] GetComponentsInParent(Type t, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			for (Transform p = transform; p != null; p = p._parent)
				if (includeInactive || _asset || p.gameObject.activeInHierarchy) l.AddRange(p.gameObject.GetComponents(t));
			return l.ToArray();
		}
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => Array.ConvertAll(GetComponentsInParent(typeof(T), includeInactive), c => (T)(object)c);

		internal List<Component> Collect(Type t, bool children, bool includeInactive, bool first = false)
		{
			List<Component> l = new List<Component>();
			CollectInto(l, t, children, includeInactive, first);
			return l;
		}
		void CollectInto(List<Component> l, Type t, bool children, bool inactive, bool first)
		{
			if (children && !inactive && !activeInHierarchy && !_asset) return;
			foreach (Component c in _components) if (t.IsInstanceOfType(c) && !c._destroyed) { l.Add(c); if (first) return; }
			if (children) foreach (Transform ch in _transform._children) { ch.gameObject.CollectInto(l, t, true, inactive, first); if (first && l.Count > 0) return; }
		}

		public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			if (activeInHierarchy) foreach (Component c in _components.ToArray()) got |= Engine.Message(c, method, value, true);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}
		public void BroadcastMessage(string method, SendMessageOptions options) => BroadcastMessage(method, null, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			foreach (Component c in Collect(typeof(Component), true, false)) got |= Engine.Message(c, method, value, true);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.roots)
			{
				if (!g.activeInHierarchy) continue;
				if (name.StartsWith("/") || name.Contains("/"))
				{
					string n = name.TrimStart('/');
					int i = n.IndexOf('/');
					if ((i < 0 ? n : n.Substring(0, i)) != g.name) continue;
					if (i < 0) return g;
					Transform t = g.transform.Find(n.Substring(i + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					continue;
				}
				foreach (Transform t in g.GetComponentsInChildren<Transform>()) if (t.name == name) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject _gameObject;
		internal bool _awake, _live, _started;
		public GameObject gameObject => _gameObject;
		public Transform transform => _gameObject?._transform;
		public override string name { get { return _gameObject != null ? _gameObject.name : base.name; } set { if (_gameObject != null) _gameObject.name = value; else base.name = value; } }
		public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
		internal virtual bool _on => true;
		public bool CompareTag(string t) => _gameObject.CompareTag(t);
		public Component GetComponent(Type t) => _gameObject.GetComponent(t);
		public T GetComponent<T>() => _gameObject.GetComponent<T>();
		public Component GetComponent(string t) => _gameObject.GetComponent(t);
		public Component[] GetComponents(Type t) => _gameObject.GetComponents(t);
		public T[] GetComponents<T>() => _gameObject.GetComponents<T>();
		public Component GetComponentInChildren(Type t, bool includeInactive = false) => _gameObject.GetComponentInChildren(t, includeInactive);
		public T GetComponentInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type t, bool includeInactive = false) => _gameObject.GetComponentsInChildren(t, includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component GetComponentInParent(Type t) => _gameObject.GetComponentInParent(t);
		public T GetComponentInParent<T>() => _gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive = false) => _gameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string method, SendMessageOptions options) => _gameObject.SendMessage(method, options);
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _gameObject.SendMessage(method, value, options);
		public void BroadcastMessage(string method, SendMessageOptions options) => _gameObject.BroadcastMessage(method, options);
		public void BroadcastMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => _gameObject.BroadcastMessage(method, value, options);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { if (_enabled == value) return; _enabled = value; Engine.Refresh(this); } }
		internal override bool _on => _enabled;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string method) => StartCoroutine(method, null);
		public Coroutine StartCoroutine(string method, object value)
		{
			object r = Engine.Call(this, method, value, true, out bool found);
			if (!found) Debug.LogError("Coroutine '" + method + "' couldn't be started!");
			return r is IEnumerator e ? Engine.StartCoroutine(this, e, method) : null;
		}
		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c._root == routine);
		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);
		public void StopCoroutine(string method) => Engine.StopCoroutines(this, c => c._method == method);
		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
		public void Invoke(string method, float time) => Engine.AddInvoke(this, method, time, -1f);
		public void CancelInvoke() => Engine._invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string method) => Engine._invokes.RemoveAll(i => i.owner == this && i.method == method);
		public bool IsInvoking() => Engine._invokes.Exists(i => i.owner == this);
		public bool IsInvoking(string method) => Engine._invokes.Exists(i => i.owner == this && i.method == method);
	}

	public class ScriptableObject : Object
	{
		public static ScriptableObject CreateInstance(Type t)
		{
			ScriptableObject s = (ScriptableObject)Activator.CreateInstance(t, true);
			s.name = "";
			Engine.Message(s, "Awake", null, false);
			Engine.Message(s, "OnEnable", null, false);
			return s;
		}
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type a) => m_Type0 = a;
		public RequireComponent(Type a, Type b) { m_Type0 = a; m_Type1 = b; }
		public RequireComponent(Type a, Type b, Type c) { m_Type0 = a; m_Type1 = b; m_Type2 = c; }
	}
	public sealed class ExecuteInEditMode : Attribute { }
}
