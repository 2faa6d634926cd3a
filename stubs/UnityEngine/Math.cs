// Stand-in for the Unity engine's math helpers: Mathf, Random, Color, Color32, Rect, Bounds, Plane, Ray, AnimationCurve.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Mathf
	{
		public const float PI = (float)Math.PI, Deg2Rad = PI / 180f, Rad2Deg = 180f / PI, Infinity = float.PositiveInfinity, NegativeInfinity = float.NegativeInfinity;
		public static readonly float Epsilon = float.Epsilon;
		public static float Abs(float f) => Math.Abs(f);
		public static int Abs(int f) => Math.Abs(f);
		public static bool Approximately(float a, float b) => Math.Abs(b - a) < Math.Max(1e-6f * Math.Max(Math.Abs(a), Math.Abs(b)), Epsilon * 8f);
		public static float Clamp(float v, float a, float b) => v < a ? a : v > b ? b : v;
		public static int Clamp(int v, int a, int b) => v < a ? a : v > b ? b : v;
		public static float Clamp01(float v) => Clamp(v, 0f, 1f);
		public static float Sin(float f) => (float)Math.Sin(f);
		public static float Cos(float f) => (float)Math.Cos(f);
		public static float Tan(float f) => (float)Math.Tan(f);
		public static float Asin(float f) => (float)Math.Asin(f);
		public static float Acos(float f) => (float)Math.Acos(f);
		public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
		public static float Sqrt(float f) => (float)Math.Sqrt(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Log(float f) => (float)Math.Log(f);
		public static float Log(float f, float b) => (float)Math.Log(f, b);
		public static float Floor(float f) => (float)Math.Floor(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Round(float f) => (float)Math.Round(f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Min(params float[] v) { float r = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f < r) r = f; return r; }
		public static int Min(params int[] v) { int r = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f < r) r = f; return r; }
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
		public static float Max(params float[] v) { float r = v.Length > 0 ? v[0] : 0; foreach (float f in v) if (f > r) r = f; return r; }
		public static int Max(params int[] v) { int r = v.Length > 0 ? v[0] : 0; foreach (int f in v) if (f > r) r = f; return r; }
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
		public static float LerpUnclamped(float a, float b, float t) => a + (b - a) * t;
		public static float Repeat(float t, float l) => Clamp(t - Floor(t / l) * l, 0f, l);
		public static float PingPong(float t, float l) { t = Repeat(t, l * 2f); return l - Abs(t - l); }
		public static float MoveTowards(float c, float t, float d) => Abs(t - c) <= d ? t : c + Sign(t - c) * d;
		public static float DeltaAngle(float c, float t) { float d = Repeat(t - c, 360f); return d > 180f ? d - 360f : d; }
		public static float SmoothDamp(float c, float target, ref float vel, float smoothTime) => SmoothDamp(c, target, ref vel, smoothTime, Infinity, Time.deltaTime);
		public static float SmoothDamp(float c, float target, ref float vel, float smoothTime, float maxSpeed) => SmoothDamp(c, target, ref vel, smoothTime, maxSpeed, Time.deltaTime);
		public static float SmoothDamp(float c, float target, ref float vel, float smoothTime, float maxSpeed, float dt)
		{
			smoothTime = Max(0.0001f, smoothTime);
			float o = 2f / smoothTime, x = o * dt, e = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float ch = c - target, orig = target, maxCh = maxSpeed * smoothTime;
			ch = Clamp(ch, -maxCh, maxCh);
			target = c - ch;
			float tmp = (vel + o * ch) * dt;
			vel = (vel - o * tmp) * e;
			float r = target + (ch + tmp) * e;
			if (orig - c > 0f == r > orig) { r = orig; vel = (r - orig) / dt; }
			return r;
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator takes its seed from the GAME_RANDOM_SEED environment variable when that
		/// parses as an int, and otherwise uses System.Random's default seed. Unity reads no such
		/// variable and seeds its generator itself at startup.
		/// </summary>
		static System.Random _r = int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int s) ? new System.Random(s) : new System.Random();
		public static int seed { set { _r = new System.Random(value); } }
		/// <summary>
		/// NextDouble never returns 1, so this stub yields values in [0, 1). Unity's Random.value
		/// can also return exactly 1.0, because its range includes both ends.
		/// </summary>
		public static float value => (float)_r.NextDouble();
		public static float Range(float a, float b) => a + (b - a) * (float)(_r.Next(0, 16777217) / 16777216.0);
		public static int Range(int a, int b) => b <= a ? a : _r.Next(a, b);
		public static Vector3 insideUnitSphere { get { Vector3 v; do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f); return v; } }
		public static Vector3 onUnitSphere { get { Vector3 v; do v = insideUnitSphere; while (v.sqrMagnitude < 1e-4f); return v.normalized; } }
	}

	[Serializable]
	public struct Color : IEquatable<Color>
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public float this[int i] { get => (uint)i < 4 ? Unsafe.Add(ref r, i) : throw new IndexOutOfRangeException(); set { if ((uint)i >= 4) throw new IndexOutOfRangeException(); Unsafe.Add(ref r, i) = value; } }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color black => new Color(0, 0, 0, 1);
		public static Color cyan => new Color(0, 1, 1, 1);
		public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1);
		public static Color Lerp(Color x, Color y, float t) => LerpUnclamped(x, y, Mathf.Clamp01(t));
		public static Color LerpUnclamped(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
		public static Color operator +(Color x, Color y) => new Color(x.r + y.r, x.g + y.g, x.b + y.b, x.a + y.a);
		public static Color operator -(Color x, Color y) => new Color(x.r - y.r, x.g - y.g, x.b - y.b, x.a - y.a);
		public static Color operator *(Color x, Color y) => new Color(x.r * y.r, x.g * y.g, x.b * y.b, x.a * y.a);
		public static Color operator *(Color x, float f) => new Color(x.r * f, x.g * f, x.b * f, x.a * f);
		public static Color operator *(float f, Color x) => x * f;
		public static Color operator /(Color x, float f) => new Color(x.r / f, x.g / f, x.b / f, x.a / f);
		public static bool operator ==(Color x, Color y) => (Vector4)x == (Vector4)y;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public static implicit operator Color(Vector4 v) => new Color(v.x, v.y, v.z, v.w);
		public static implicit operator Vector4(Color c) => new Vector4(c.r, c.g, c.b, c.a);
		public bool Equals(Color o) => r == o.r && g == o.g && b == o.b && a == o.a;
		public override bool Equals(object o) => o is Color c && Equals(c);
		public override int GetHashCode() => HashCode.Combine(r, g, b, a);
		public override string ToString() => string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	[Serializable]
	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		public static implicit operator Color32(Color c) => new Color32(B(c.r), B(c.g), B(c.b), B(c.a));
		static byte B(float f) => (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
	}

	[Serializable]
	public struct Rect : IEquatable<Rect>
	{
		public float x, y, width, height;
		public Rect(float x, float y, float w, float h) { this.x = x; this.y = y; width = w; height = h; }
		public static Rect MinMaxRect(float xmin, float ymin, float xmax, float ymax) => new Rect(xmin, ymin, xmax - xmin, ymax - ymin);
		public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2f, y + height / 2f); } set { x = value.x - width / 2f; y = value.y - height / 2f; } }
		public Vector2 min { get { return new Vector2(xMin, yMin); } set { xMin = value.x; yMin = value.y; } }
		public Vector2 max { get { return new Vector2(xMax, yMax); } set { xMax = value.x; yMax = value.y; } }
		/// <summary>
		/// With a negative width, xMin and xMax here give the smaller and larger edge, and the
		/// setters work from those values. Unity's Rect returns x as xMin and x + width as xMax as
		/// stored, so for a Rect(10, 0, -4, 1) this stub gives xMin 6 and xMax 10, while Unity
		/// gives 10 and 6.
		/// </summary>
		public float xMin { get { return Math.Min(x, x + width); } set { float m = xMax; x = value; width = m - x; } }
		public float yMin { get { return Math.Min(y, y + height); } set { float m = yMax; y = value; height = m - y; } }
		public float xMax { get => Math.Max(x, x + width); set => width = value - x; }
		public float yMax { get => Math.Max(y, y + height); set => height = value - y; }
		public bool Contains(Vector2 p) => p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;
		public static bool operator ==(Rect a, Rect b) => a.Equals(b);
		public static bool operator !=(Rect a, Rect b) => !a.Equals(b);
		public bool Equals(Rect o) => x == o.x && y == o.y && width == o.width && height == o.height;
		public override bool Equals(object o) => o is Rect r && Equals(r);
		public override int GetHashCode() => HashCode.Combine(x, y, width, height);
		public override string ToString() => string.Format("(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
	}

	[Serializable]
	public struct Bounds : IEquatable<Bounds>
	{
		Vector3 _center, _extents;
		public Bounds(Vector3 center, Vector3 size) { _center = center; _extents = size * 0.5f; }
		public Vector3 center { get => _center; set => _center = value; }
		public Vector3 extents { get => _extents; set => _extents = value; }
		public Vector3 size { get => _extents * 2f; set => _extents = value * 0.5f; }
		public Vector3 min { get => _center - _extents; set => SetMinMax(value, max); }
		public Vector3 max { get => _center + _extents; set => SetMinMax(min, value); }
		public void SetMinMax(Vector3 mn, Vector3 mx) { _extents = (mx - mn) * 0.5f; _center = mn + _extents; }
		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public bool Contains(Vector3 p) { Vector3 a = min, b = max; return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y && p.z >= a.z && p.z <= b.z; }
		public bool Intersects(Bounds o) { Vector3 a = min, b = max, c = o.min, d = o.max; return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z; }
		public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);
		public float SqrDistance(Vector3 p) => (ClosestPoint(p) - p).sqrMagnitude;
		public bool IntersectRay(Ray r) { float d; return IntersectRay(r, out d); }
		public bool IntersectRay(Ray r, out float distance)
		{
			Vector3 n;
			return Intersect(r.origin, r.direction, out distance, out n);
		}
		internal bool Intersect(Vector3 o, Vector3 dir, out float distance, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1; float sgn = 0;
			Vector3 mn = min, mx = max;
			distance = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(dir[i]) < 1e-12f)
				{
					if (o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float t1 = (mn[i] - o[i]) / dir[i], t2 = (mx[i] - o[i]) / dir[i];
				float s = -1f;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sgn = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			if (tmin < 0 || axis < 0) { distance = 0; normal = -dir.normalized; return true; }
			distance = tmin;
			normal[axis] = sgn;
			return true;
		}
		public static bool operator ==(Bounds a, Bounds b) => a._center == b._center && a._extents == b._extents;
		public static bool operator !=(Bounds a, Bounds b) => !(a == b);
		public bool Equals(Bounds o) => _center.Equals(o._center) && _extents.Equals(o._extents);
		public override bool Equals(object o) => o is Bounds b && Equals(b);
		public override int GetHashCode() => HashCode.Combine(_center, _extents);
		public override string ToString() => "Center: " + _center + ", Extents: " + _extents;
	}

	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; _direction = direction.normalized; }
		public Vector3 direction { get => _direction; set => _direction = value.normalized; }
		public Vector3 GetPoint(float d) => origin + _direction * d;
		public override string ToString() => "Origin: " + origin + ", Dir: " + _direction;
	}

	public struct Plane
	{
		Vector3 _normal;
		public float distance;
		public Plane(Vector3 normal, Vector3 point) { _normal = normal.normalized; distance = -Vector3.Dot(_normal, point); }
		public Plane(Vector3 a, Vector3 b, Vector3 c) { _normal = Vector3.Cross(b - a, c - a).normalized; distance = -Vector3.Dot(_normal, a); }
		public Vector3 normal { get => _normal; set => _normal = value; }
		public bool Raycast(Ray ray, out float enter)
		{
			float vd = Vector3.Dot(ray.direction, _normal), on = -Vector3.Dot(ray.origin, _normal) - distance;
			if (Math.Abs(vd) < 1e-12f) { enter = 0f; return false; }
			enter = on / vd;
			return enter > 0f;
		}
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
		public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
	}

	[Serializable]
	public class AnimationCurve
	{
		/// <summary>
		/// keys is a public field holding the very array passed to the constructor. Editing its
		/// elements or replacing the array changes the curve directly. In Unity, keys is a property
		/// whose getter returns a copy, so changes only take effect when the array is assigned
		/// back.
		/// </summary>
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) => this.keys = keys ?? new Keyframe[0];
		public AnimationCurve() : this(new Keyframe[0]) { }
		public int length => keys.Length;
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0f;
			if (t <= keys[0].time) return keys[0].value;
			Keyframe last = keys[keys.Length - 1];
			if (t >= last.time) return last.value;
			int i = 1;
			while (keys[i].time < t) i++;
			Keyframe a = keys[i - 1], b = keys[i];
			float dt = b.time - a.time;
			if (dt <= 0f) return b.value;
			float s = (t - a.time) / dt, s2 = s * s, s3 = s2 * s;
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
		}
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1)
		{
			float tg = t1 != t0 ? (v1 - v0) / (t1 - t0) : 0f;
			return new AnimationCurve(new Keyframe(t0, v0, 0, tg), new Keyframe(t1, v1, tg, 0));
		}
		public static AnimationCurve EaseInOut(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
	}
}
