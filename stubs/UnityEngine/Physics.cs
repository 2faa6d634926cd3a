// Stand-in for the Unity engine's physics: colliders, queries against their world bounds, Rigidbody (no simulation), LayerMask, Collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collider : Component
	{
		bool _enabled = true;
		public bool enabled { get => _enabled; set => _enabled = value; }
		public bool isTrigger;
		internal override bool _on => _enabled;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		protected virtual Bounds Local() => new Bounds(Vector3.zero, Vector3.zero);
		public Bounds bounds
		{
			get
			{
				Bounds l = Local();
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 c = l.center, e = l.extents;
				Bounds b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
				for (int i = 0; i < 8; i++) b.Encapsulate(m.MultiplyPoint3x4(c + Vector3.Scale(e, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		public Vector3 ClosestPointOnBounds(Vector3 p) => bounds.ClosestPoint(p);
		internal virtual bool Hit(Vector3 origin, Vector3 dir, out float dist, out Vector3 normal)
		{
			Bounds b = bounds;
			if (b.Contains(origin)) { dist = 0; normal = Vector3.zero; return false; }
			return b.Intersect(origin, dir, out dist, out normal);
		}
		internal virtual float SqrDistance(Vector3 p) => bounds.SqrDistance(p);
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			if (!Hit(ray.origin, ray.direction, out float d, out Vector3 n) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		protected override Bounds Local() => new Bounds(center, size);
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		protected override Bounds Local() => new Bounds(center, Vector3.one * radius * 2f);
		Vector3 worldCenter => transform.TransformPoint(center);
		float worldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)); } }
		internal override bool Hit(Vector3 origin, Vector3 dir, out float dist, out Vector3 normal)
		{
			Vector3 c = worldCenter, o = origin - c;
			float r = worldRadius, b = Vector3.Dot(o, dir), q = o.sqrMagnitude - r * r, disc = b * b - q;
			dist = 0; normal = Vector3.zero;
			if (q <= 0f || disc < 0f || b > 0f) return false;
			dist = -b - Mathf.Sqrt(disc);
			normal = (origin + dir * dist - c).normalized;
			return true;
		}
		internal override float SqrDistance(Vector3 p) { float d = Mathf.Max(0f, Vector3.Distance(p, worldCenter) - worldRadius); return d * d; }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;
		public int direction = 1;
		protected override Bounds Local()
		{
			// Raycasts and overlap tests use this box, so a capsule is hit as its bounding box,
			// unlike Unity, which tests the rounded shape.
			Vector3 s = Vector3.one * radius * 2f;
			s[direction] = Mathf.Max(height, radius * 2f);
			return new Bounds(center, s);
		}
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform => collider != null ? collider.transform : null;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
	}

	public struct LayerMask
	{
		int _mask;
		public int value { get => _mask; set => _mask = value; }
		public static implicit operator int(LayerMask m) => m._mask;
		public static implicit operator LayerMask(int i) => new LayerMask { _mask = i };
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4, AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders(int mask)
		{
			foreach (Component c in Engine._components)
				if (c is Collider k && !k._destroyed && k.enabled && k.gameObject.activeInHierarchy && (mask & (1 << k.gameObject.layer)) != 0) yield return k;
		}
		static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
		// Sends OnTriggerEnter to both objects when a collider's bounds start to overlap a trigger's (once per pair).
		internal static void SendTriggers()
		{
			List<Collider> all = new List<Collider>(Colliders(AllLayers));
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = 0; j < all.Count; j++)
				{
					Collider t = all[i], o = all[j];
					// A pair fires whether or not either side has a Rigidbody, unlike Unity, which
					// needs one for trigger events. Once the overlap ends, the pair is only
					// dropped from the set, and no OnTriggerExit or OnTriggerStay is ever sent.
					if (!t.isTrigger || (o.isTrigger && j < i) || o.gameObject == t.gameObject || !t.bounds.Intersects(o.bounds)) continue;
					now.Add((t, o));
					if (_touching.Contains((t, o))) continue;
					t.gameObject.SendMessage("OnTriggerEnter", o, SendMessageOptions.DontRequireReceiver);
					o.gameObject.SendMessage("OnTriggerEnter", t, SendMessageOptions.DontRequireReceiver);
				}
			_touching = now;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			List<RaycastHit> l = new List<RaycastHit>();
			Ray r = new Ray(origin, direction);
			foreach (Collider c in Colliders(layerMask))
				if (c.Raycast(r, out RaycastHit h, maxDistance)) l.Add(h);
			l.Sort((a, b) => a.distance.CompareTo(b.distance));
			return l.ToArray();
		}
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] a = RaycastAll(origin, direction, maxDistance, layerMask);
			hit = a.Length > 0 ? a[0] : new RaycastHit();
			return a.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(origin, direction, out RaycastHit h, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out RaycastHit h, maxDistance, layerMask);
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> l = new List<Collider>();
			// Boxes and capsules are measured by their distance to their world bounds, so a
			// rotated box counts as its axis-aligned box, unlike Unity, which uses the collider's
			// true shape.
			foreach (Collider c in Colliders(layerMask)) if (c.SqrDistance(position) <= radius * radius) l.Add(c);
			return l.ToArray();
		}
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) => OverlapSphere(position, radius, layerMask).Length > 0;
	}

	/// <summary>
	/// Nothing here applies gravity or drag or moves the transform by velocity, unlike Unity's
	/// Rigidbody.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity, centerOfMass;
		public bool isKinematic, detectCollisions = true;
		public float mass = 1f, drag;
		public Vector3 position { get => transform.position; set => transform.position = value; }
		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
		public Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);
		static Vector3 Delta(Vector3 f, ForceMode m, float mass)
		{
			switch (m)
			{
				case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}
		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode) { if (!isKinematic) velocity += Delta(f, mode, mass); }
		public void AddTorque(Vector3 t) => AddTorque(t, ForceMode.Force);
		/// <summary>
		/// Torque is divided by mass, where Unity uses the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode) { if (!isKinematic) angularVelocity += Delta(t, mode, mass); }
		public void AddForceAtPosition(Vector3 f, Vector3 p) => AddForceAtPosition(f, p, ForceMode.Force);
		public void AddForceAtPosition(Vector3 f, Vector3 p, ForceMode mode)
		{
			AddForce(f, mode);
			AddTorque(Vector3.Cross(p - worldCenterOfMass, f), mode);
		}
		public void WakeUp() { }
	}

	public class Collision
	{
		public Collider collider;
		public Rigidbody rigidbody => collider != null ? collider.attachedRigidbody : null;
		public GameObject gameObject => collider != null ? collider.gameObject : null;
		public Transform transform => collider != null ? collider.transform : null;
	}
}
