// Stand-in for the Unity engine's Transform and RectTransform: a real hierarchy with position, rotation and scale composition.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> _children = new List<Transform>();
		internal Vector3 _localPosition, _localScale = Vector3.one;
		internal Quaternion _localRotation = Quaternion.identity;

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = Quaternion.Normalize(value); }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }
		public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => _localRotation = Quaternion.Euler(value); }
		public Vector3 position
		{
			get { return _parent == null ? _localPosition : _parent.localToWorldMatrix.MultiplyPoint3x4(_localPosition); }
			set { _localPosition = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
			set { _localRotation = Quaternion.Normalize(_parent == null ? value : Quaternion.Inverse(_parent.rotation) * value); }
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Matrix4x4 localToWorldMatrix
		{
			get { Matrix4x4 m = Matrix4x4.TRS(_localPosition, _localRotation, _localScale); return _parent == null ? m : _parent.localToWorldMatrix * m; }
		}
		public Matrix4x4 worldToLocalMatrix => localToWorldMatrix.inverse;

		public Vector3 TransformPoint(Vector3 p) => localToWorldMatrix.MultiplyPoint3x4(p);
		public Vector3 InverseTransformPoint(Vector3 p) => worldToLocalMatrix.MultiplyPoint3x4(p);
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.World ? v : TransformDirection(v);
		public void Translate(float x, float y, float z, Space space = Space.Self) => Translate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 euler, Space space = Space.Self)
		{
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = _localRotation * q; else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z, Space space = Space.Self) => Rotate(new Vector3(x, y, z), space);
		public void Rotate(Vector3 axis, float angle, Space space = Space.Self) => rotation = space == Space.Self ? rotation * Quaternion.AngleAxis(angle, axis) : Quaternion.AngleAxis(angle, axis) * rotation;
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
		public void LookAt(Vector3 p) => LookAt(p, Vector3.up);
		public void LookAt(Vector3 p, Vector3 worldUp) { Vector3 d = p - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d, worldUp); }

		public Transform parent { get => _parent; set => SetParent(value, true); }
		/// <summary>
		/// Nothing stops a descendant from becoming the parent here; Unity does not allow that
		/// cycle.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (p == _parent) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool was = gameObject.activeInHierarchy;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays)
			{
				position = wp;
				rotation = wr;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				_localScale = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
			}
			if (was != gameObject.activeInHierarchy) Engine.RefreshTree(gameObject);
		}
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount => _children.Count;
		public Transform GetChild(int i) => _children[i];
		public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
		public int GetSiblingIndex() => _parent == null ? Engine._objects.FindAll(g => g.transform._parent == null).IndexOf(gameObject) : _parent._children.IndexOf(this);
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string n in path.Split('/'))
			{
				if (n.Length == 0) continue;
				Transform f = null;
				foreach (Transform c in t._children) if (c.name == n) { f = c; break; }
				if (f == null) return null;
				t = f;
			}
			return t;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f), sizeDelta = new Vector2(100f, 100f);

		Rect parentRect { get { RectTransform p = _parent as RectTransform; return p != null ? p.rect : new Rect(0, 0, 0, 0); } }
		Vector2 anchorRef { get { Rect r = parentRect; return new Vector2(r.x + r.width * Mathf.Lerp(anchorMin.x, anchorMax.x, pivot.x), r.y + r.height * Mathf.Lerp(anchorMin.y, anchorMax.y, pivot.y)); } }
		public Vector2 anchoredPosition
		{
			get { return (Vector2)localPosition - anchorRef; }
			set { Vector2 p = value + anchorRef; localPosition = new Vector3(p.x, p.y, localPosition.z); }
		}
		public Rect rect
		{
			get
			{
				Rect r = parentRect;
				Vector2 s = sizeDelta + Vector2.Scale(anchorMax - anchorMin, r.size);
				return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y);
			}
		}
		public Vector2 offsetMin
		{
			get { return anchoredPosition - Vector2.Scale(sizeDelta, pivot); }
			set { Vector2 d = value - offsetMin; sizeDelta -= d; anchoredPosition += Vector2.Scale(d, Vector2.one - pivot); }
		}
		public Vector2 offsetMax
		{
			get { return anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot); }
			set { Vector2 d = value - offsetMax; sizeDelta += d; anchoredPosition += Vector2.Scale(d, pivot); }
		}
	}
}
