// Stand-in for Unity's Material, Shader, Mesh and Gizmos: no drawing; material and global shader properties are kept, mesh data and its bounds/normals are real.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();
		static List<string> _propertyNames = new List<string>();
		static Dictionary<string, object> _globals = new Dictionary<string, object>();

		public static int globalMaximumLOD = int.MaxValue;
		public int maximumLOD = int.MaxValue;

		public bool isSupported
		{
			get { return true; }
		}

		public static Shader Find(string name)
		{
			Shader s;
			if (!_shaders.TryGetValue(name, out s) || s == null) _shaders[name] = s = new Shader { name = name };
			return s;
		}

		public static int PropertyToID(string name)
		{
			int i = _propertyNames.IndexOf(name);
			if (i < 0)
			{
				i = _propertyNames.Count;
				_propertyNames.Add(name);
			}
			return i;
		}

		internal static string PropertyName(int id)
		{
			return _propertyNames[id];
		}

		internal static void ResetStatics()
		{
			_globals.Clear();
			globalMaximumLOD = int.MaxValue;
		}

		public static void WarmupAllShaders()
		{
		}

		public static void SetGlobalVector(string name, Vector4 v) { _globals[name] = v; }
		public static void SetGlobalColor(string name, Color c) { _globals[name] = (Vector4)c; }
		public static void SetGlobalFloat(string name, float f) { _globals[name] = f; }
		public static void SetGlobalTexture(string name, Texture t) { _globals[name] = t; }
		public static Vector4 GetGlobalVector(string name) { return Material.Read(_globals, name, Vector4.zero); }
		public static Color GetGlobalColor(string name) { return Material.Read(_globals, name, Vector4.zero); }
		public static float GetGlobalFloat(string name) { return Material.Read(_globals, name, 0f); }
		public static Texture GetGlobalTexture(string name) { return Material.Read<Texture>(_globals, name, null); }
	}

	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		public string[] shaderKeywords = new string[0];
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

		public Vector2 mainTextureScale
		{
			get { Vector4 st = GetST(); return new Vector2(st.x, st.y); }
			set { Vector4 st = GetST(); SetVector("_MainTex_ST", new Vector4(value.x, value.y, st.z, st.w)); }
		}

		public Vector2 mainTextureOffset
		{
			get { Vector4 st = GetST(); return new Vector2(st.z, st.w); }
			set { Vector4 st = GetST(); SetVector("_MainTex_ST", new Vector4(st.x, st.y, value.x, value.y)); }
		}

		Vector4 GetST()
		{
			return Read(_properties, "_MainTex_ST", new Vector4(1f, 1f, 0f, 0f));
		}

		public bool HasProperty(string name) { return _properties.ContainsKey(name); }
		public void SetColor(string name, Color value) { _properties[name] = (Vector4)value; }
		public Color GetColor(string name) { return Read(_properties, name, (Vector4)Color.white); }
		public void SetVector(string name, Vector4 value) { _properties[name] = value; }
		public Vector4 GetVector(string name) { return Read(_properties, name, Vector4.zero); }
		public void SetFloat(string name, float value) { _properties[name] = value; }
		public float GetFloat(string name) { return Read(_properties, name, 0f); }
		public void SetInt(string name, int value) { SetFloat(name, value); }
		public int GetInt(string name) { return (int)GetFloat(name); }
		public void SetTexture(string name, Texture value) { _properties[name] = value; }
		public Texture GetTexture(string name) { return Read<Texture>(_properties, name, null); }
		public bool HasProperty(int id) { return HasProperty(Shader.PropertyName(id)); }
		public void SetColor(int id, Color value) { SetColor(Shader.PropertyName(id), value); }
		public Color GetColor(int id) { return GetColor(Shader.PropertyName(id)); }
		public void SetVector(int id, Vector4 value) { SetVector(Shader.PropertyName(id), value); }
		public Vector4 GetVector(int id) { return GetVector(Shader.PropertyName(id)); }
		public void SetFloat(int id, float value) { SetFloat(Shader.PropertyName(id), value); }
		public float GetFloat(int id) { return GetFloat(Shader.PropertyName(id)); }
		public void SetTexture(int id, Texture value) { SetTexture(Shader.PropertyName(id), value); }
		public Texture GetTexture(int id) { return GetTexture(Shader.PropertyName(id)); }

		public void CopyPropertiesFromMaterial(Material m)
		{
			shader = m.shader;
			renderQueue = m.renderQueue;
			shaderKeywords = (string[])m.shaderKeywords.Clone();
			_properties = new Dictionary<string, object>(m._properties);
		}

		public void EnableKeyword(string keyword)
		{
			if (!IsKeywordEnabled(keyword)) shaderKeywords = new List<string>(shaderKeywords) { keyword }.ToArray();
		}

		public void DisableKeyword(string keyword)
		{
			shaderKeywords = Array.FindAll(shaderKeywords, k => k != keyword);
		}

		public bool IsKeywordEnabled(string keyword)
		{
			return Array.IndexOf(shaderKeywords, keyword) >= 0;
		}
	}

	public class Mesh : Object
	{
		Vector3[] _vertices = new Vector3[0];
		Vector3[] _normals = new Vector3[0];
		Vector4[] _tangents = new Vector4[0];
		Vector2[] _uv = new Vector2[0];
		Vector2[] _uv2 = new Vector2[0];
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
		public Vector3[] normals { get { return Copy(_normals); } set { _normals = Copy(value); } }
		public Vector4[] tangents { get { return Copy(_tangents); } set { _tangents = Copy(value); } }
		public Vector2[] uv { get { return Copy(_uv); } set { _uv = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(_uv2); } set { _uv2 = Copy(value); } }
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

		public int vertexCount
		{
			get { return _vertices.Length; }
		}

		public int[] GetTriangles(int submesh)
		{
			return triangles;
		}

		public void SetTriangles(int[] triangles, int submesh)
		{
			this.triangles = triangles;
		}

		internal Mesh Copy()
		{
			return new Mesh { name = name + " Instance", _vertices = _vertices, _normals = _normals, _tangents = _tangents, _uv = _uv, _uv2 = _uv2, _colors = _colors, _triangles = _triangles, bounds = bounds };
		}

		public void Clear()
		{
			_vertices = new Vector3[0];
			_normals = new Vector3[0];
			_tangents = new Vector4[0];
			_uv = _uv2 = new Vector2[0];
			_colors = new Color[0];
			_triangles = new int[0];
			bounds = new Bounds();
		}

		public void Clear(bool keepVertexLayout)
		{
			Clear();
		}

		public void RecalculateBounds()
		{
			Bounds b = new Bounds(_vertices.Length > 0 ? _vertices[0] : Vector3.zero, Vector3.zero);
			foreach (Vector3 v in _vertices) b.Encapsulate(v);
			bounds = b;
		}

		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[_vertices.Length];
			for (int i = 0; i + 2 < _triangles.Length; i += 3)
			{
				int a = _triangles[i], b = _triangles[i + 1], c = _triangles[i + 2];
				Vector3 f = Vector3.Cross(_vertices[b] - _vertices[a], _vertices[c] - _vertices[a]);
				n[a] += f;
				n[b] += f;
				n[c] += f;
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			_normals = n;
		}
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawRay(Vector3 from, Vector3 direction) { }
	}
}
