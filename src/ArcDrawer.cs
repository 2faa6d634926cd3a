/*
 * Builds a ribbon mesh on a new child GameObject named arc and lets callers place it one
 * cross-section at a time. The constructor allocates two vertices per segment and a fixed strip of
 * triangles. SetSegment writes one vertex pair around a world position and advances U by the given
 * distance. ApplySegmentChanges collapses the unused tail pairs and uploads the arrays to the
 * mesh. Segments should be set in ascending index order, since each U value builds on the previous
 * pair.
 */
using UnityEngine;

public class ArcDrawer
{
	protected int _segments;
	protected float _width;

	protected Mesh _mesh;

	protected Vector3[] _vertices;
	protected Vector2[] _uvs;

	protected Transform _transform;

	public ArcDrawer(Transform parent, int segments, float width, Material pathMaterial)
	{
		_segments = segments;
		_width = width;

		_mesh = new Mesh();

		_vertices = new Vector3[segments * 2];
		_uvs = new Vector2[_vertices.Length];

		_mesh.vertices = _vertices;
		_mesh.uv = _uvs;

		// Each pair after the first adds two triangles. For example, 5 segments give 10 vertices,
		// 8 triangles and 24 indices.
		var triangles = new int[(_vertices.Length - 2) * 3];
		for (int i = 0; i < segments - 1; ++i) {
			var offset = i * 6;
			var v = i * 2;
			triangles[offset] = v;
			triangles[offset + 1] = v + 2;
			triangles[offset + 2] = v + 1;
			triangles[offset + 3] = v + 1;
			triangles[offset + 4] = v + 2;
			triangles[offset + 5] = v + 3;
		}
		_mesh.triangles = triangles;

		var obj = new GameObject("arc");
		obj.AddComponent<MeshFilter>().sharedMesh = _mesh;
		obj.AddComponent<MeshRenderer>().sharedMaterial = pathMaterial;

		_transform = obj.transform;
		_transform.parent = parent;
		_transform.localPosition = Vector3.zero;
	}

	public void SetSegment(int ind, Vector3 position, Vector3 dir, float distance)
	{
		// Rotates the direction 90 degrees in the XY plane to get the ribbon's sideways axis. It
		// is not normalised, so its length also scales the half-width.
		dir = new Vector3(-dir.y, dir.x, 0f);
		var offset = ind * 2;
		var localPosition = _transform.InverseTransformPoint(position);
		_vertices[offset] = localPosition + dir * _width;
		_vertices[offset + 1] = localPosition + dir * -_width;

		if (ind == 0) {
			_uvs[offset] = new Vector2(0f, 1f);
			_uvs[offset + 1] = new Vector2(0f, 0f);
		}
		else {
			// U advances by distance divided by the full width, so the texture tiles square. For
			// example, width 0.5 and distance 2 add 2 to U.
			var offsetX = distance / (_width * 2f);
			_uvs[offset] = new Vector2(_uvs[offset - 2].x + offsetX, 1f);
			_uvs[offset + 1] = new Vector2(_uvs[offset - 1].x + offsetX, 0f);
		}
	}

	/// <summary>
	/// Segments from finalIndex onward collapse onto the last set pair, so the rest of the ribbon
	/// has zero area and is not drawn. With no pair set yet (finalIndex 0) nothing collapses.
	/// </summary>
	public void ApplySegmentChanges(int finalIndex)
	{
		int offset = finalIndex * 2;
		if (offset >= _vertices.Length || offset < 2) {
			Debug.Log(offset);
		}
		else {
			Vector3 pos1 = _vertices[offset - 2];
			Vector3 pos2 = _vertices[offset - 1];
			for (int i = finalIndex; i < _segments; ++i) {
				int o = i * 2;
				_vertices[o] = pos1;
				_vertices[o + 1] = pos2;
			}
		}
		_mesh.vertices = _vertices;
		_mesh.uv = _uvs;
	}
}
