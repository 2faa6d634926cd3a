// Stand-in for Unity's Material, Shader, Mesh and Gizmos: no drawing; material properties are kept, mesh data and its bounds are real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		public static int globalMaximumLOD = int.MaxValue;

		/// <summary>
		/// Any name yields a shader here, made and cached on first request, unlike Unity, which
		/// returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name)
		{
			Shader s;
			if (!_shaders.TryGetValue(name, out s) || s == null) _shaders[name] = s = new Shader { name = name };
			return s;
		}

		internal static void ResetStatics()
		{
			globalMaximumLOD = int.MaxValue;
		}

		public static void WarmupAllShaders()
		{
		}

		/// <summary>
		/// Nothing is stored here, so no global shader value is set, unlike Unity.
		/// </summary>
		public static void SetGlobalVector(string name, Vector4 v) { }
	}

	public class Material : Object
	{
		public Shader shader;
		[NonSerialized]
		internal Renderer _owner;
		protected Dictionary<string, object> _properties = new Dictionary<string, object>();

		protected Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name;
			CopyPropertiesFromMaterial(source);
		}

		internal static T Read<T>(Dictionary<string, object> d, string name, T def)
		{
			object o;
			return d.TryGetValue(name, out o) && o is T ? (T)o : def;
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public void SetColor(string name, Color value) { _properties[name] = (Vector4)value; }
		public Color GetColor(string name) { return Read(_properties, name, (Vector4)Color.white); }
		public void SetFloat(string name, float value) { _properties[name] = value; }
		public float GetFloat(string name) { return Read(_properties, name, 0f); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetTexture(string name, Texture value) { _properties[name] = value; }
		public Texture GetTexture(string name) { return Read<Texture>(_properties, name, null); }

		public void CopyPropertiesFromMaterial(Material m)
		{
			shader = m.shader;
			_properties = new Dictionary<string, object>(m._properties);
		}
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector2[] _uv = new Vector2[0];
		Color[] _colors = new Color[0];
		int[] _triangles = new int[0];
		[NonSerialized]
		internal MeshFilter _owner;

		public Bounds bounds { get; set; }

		static T[] Copy<T>(T[] a)
		{
			return a == null ? new T[0] : (T[])a.Clone();
		}

		public Vector3[] vertices { get { return Copy(_vertices); } set { _vertices = Copy(value); } }
		public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
		public Color[] colors { get { return Copy(_colors); } set { _colors = Copy(value); } }

		public int[] triangles
		{
			get { return Copy(_triangles); }
			set
			{
				_triangles = Copy(value);
				RecalculateBounds();
			}
		}

		internal Mesh Copy()
		{
			return new Mesh { name = name + " Instance", _vertices = _vertices, _uv = _uv, _colors = _colors, _triangles = _triangles, bounds = bounds };
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_uv = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
			bounds = new Bounds();
		}

		public void RecalculateBounds()
		{
			Bounds b = new Bounds(_vertices.Length > 0 ? _vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in _vertices) b.Encapsulate(v);
			bounds = b;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
