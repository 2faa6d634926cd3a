// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer) and MeshFilter: nothing is drawn, values are kept.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField]
		protected bool _enabled = true;
		[SerializeField]
		protected Material[] _materials = new Material[0];
		public int sortingOrder;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		/// <summary>
		/// Here visibility is only enabled and active in hierarchy, unlike Unity, where isVisible
		/// is true only while some camera renders the object.
		/// </summary>
		public bool isVisible
		{
			get { return _enabled && gameObject.activeInHierarchy; }
		}

		public Material sharedMaterial
		{
			get { return _materials.Length > 0 ? _materials[0] : null; }
			set
			{
				Material[] m = _materials.Length > 0 ? (Material[])_materials.Clone() : new Material[1];
				m[0] = value;
				_materials = m;
			}
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])_materials.Clone(); }
			set { _materials = value == null ? new Material[0] : (Material[])value.Clone(); }
		}

		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m == null || m._owner != this) sharedMaterial = m = Own(m);
				return m;
			}
			set { sharedMaterial = value; }
		}

		public Material[] materials
		{
			get
			{
				Material[] m = sharedMaterials;
				for (int i = 0; i < m.Length; i++)
				{
					if (m[i] == null || m[i]._owner != this) m[i] = Own(m[i]);
				}
				_materials = m;
				return (Material[])m.Clone();
			}
			set { sharedMaterials = value; }
		}

		protected Material Own(Material m)
		{
			Material c = m != null ? new Material(m) : new Material((Shader)null);
			c.name = (m != null ? m.name : "Default-Material") + " (Instance)";
			c._owner = this;
			return c;
		}

		protected virtual Mesh boundsMesh
		{
			get { return null; }
		}

		public Bounds bounds
		{
			get
			{
				Transform t = transform;
				Mesh mesh = boundsMesh;
				if (mesh == null)
				{
					Vector3 s = t.lossyScale;
					return new Bounds(t.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
				}
				Bounds mb = mesh.bounds;
				Bounds b = new Bounds(t.TransformPoint(mb.min), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 corner = mb.center + Vector3.Scale(mb.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					b.Encapsulate(t.TransformPoint(corner));
				}
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		protected override Mesh boundsMesh
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				return f != null ? f.sharedMesh : null;
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		public Transform[] bones = new Transform[0];

		protected override Mesh boundsMesh
		{
			get { return sharedMesh; }
		}
	}

	/// <summary>
	/// Bounds come from the base fallback box at the transform's position sized by its lossy scale,
	/// unlike Unity, whose line bounds enclose the line's points.
	/// </summary>
	public class LineRenderer : Renderer
	{
		public bool loop;
		public Color startColor = Color.white;
		public Color endColor = Color.white;
		public float startWidth = 1f;
		public float endWidth = 1f;
		[SerializeField]
		protected Vector3[] _positions = new Vector3[] { Vector3.zero, Vector3.forward };

		public int positionCount
		{
			get { return _positions.Length; }
			set
			{
				Vector3[] p = new Vector3[Math.Max(0, value)];
				Array.Copy(_positions, p, Math.Min(p.Length, _positions.Length));
				_positions = p;
			}
		}

		public void SetVertexCount(int count)
		{
			positionCount = count;
		}

		public void SetColors(Color start, Color end)
		{
			startColor = start;
			endColor = end;
		}

		public void SetWidth(float start, float end)
		{
			startWidth = start;
			endWidth = end;
		}

		public void SetPosition(int index, Vector3 position)
		{
			_positions[index] = position;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh._owner != this)
				{
					Mesh m = sharedMesh != null ? sharedMesh.Copy() : new Mesh();
					m._owner = this;
					sharedMesh = m;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}
	}
}
