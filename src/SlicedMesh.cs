/*
 * Builds a nine-slice mesh around the given bounds, enlarged by padding: the corners are border
 * units wide and use a borderUV margin of the texture, while the edges and centre stretch.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
public class SlicedMesh : MonoBehaviour
{
	public float border = 0.1f;
	public float borderUV = 0.25f;
	public Vector2 padding;

	protected Mesh _mesh;

	public void FitToBounds(Bounds bounds, bool worldSpace)
	{
		Vector3 min = bounds.min;
		Vector3 max = bounds.max;
		if (worldSpace)
		{
			min = transform.InverseTransformPoint(min);
			max = transform.InverseTransformPoint(max);
		}
		float[] xs = { min.x - padding.x, min.x - padding.x + border, max.x + padding.x - border, max.x + padding.x };
		float[] ys = { min.y - padding.y, min.y - padding.y + border, max.y + padding.y - border, max.y + padding.y };
		float[] uvs = { 0f, borderUV, 1f - borderUV, 1f };
		Vector3[] vertices = new Vector3[16];
		Vector2[] uv = new Vector2[16];
		int[] triangles = new int[54];
		// The 16 vertices form a 4 by 4 grid, row by row from the bottom. Each of the 9 cells
		// whose lower-left vertex is not in the last row or column adds two triangles, which makes
		// 54 indices.
		for (int i = 0, n = 0; i < 16; i++)
		{
			vertices[i] = new Vector3(xs[i % 4], ys[i / 4], 0f);
			uv[i] = new Vector2(uvs[i % 4], uvs[i / 4]);
			if (i % 4 < 3 && i < 12)
			{
				triangles[n++] = i;
				triangles[n++] = i + 4;
				triangles[n++] = i + 1;
				triangles[n++] = i + 1;
				triangles[n++] = i + 4;
				triangles[n++] = i + 5;
			}
		}
		if (_mesh == null)
		{
			_mesh = new Mesh();
			GetComponent<MeshFilter>().sharedMesh = _mesh;
		}
		_mesh.vertices = vertices;
		_mesh.uv = uv;
		_mesh.triangles = triangles;
		_mesh.RecalculateBounds();
	}
}
