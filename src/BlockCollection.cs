/*
 * Packs many unit squares into one mesh, one per centre, each showing the atlas tile its
 * orientation picks; the two lists are read in step, so orientations needs at least as many
 * entries as centres.
 */
using UnityEngine;
using System.Collections.Generic;

// A block material whose texture is an atlas of square tiles, one per GridSpaceOrientation, row by row from the top left.
public class BlockCollection : ScriptableObject
{
	public Material material;
	public int columns = 8;

	public Mesh CreateMesh(List<Vector3> centres, List<GridSpaceOrientation> orientations)
	{
		Vector3[] vertices = new Vector3[centres.Count * 4];
		Vector2[] uvs = new Vector2[vertices.Length];
		int[] triangles = new int[centres.Count * 6];
		float tile = 1f / columns;
		for (int i = 0; i < centres.Count; i++)
		{
			int o = (int)orientations[i];
			// The uv is the tile's bottom-left corner: with 8 columns a tile is 0.125 wide, and
			// orientation 10 sits in column 2 of row 1, giving (0.25, 0.75).
			Vector2 uv = new Vector2((o % columns) * tile, 1f - (o / columns + 1) * tile);
			for (int j = 0; j < 4; j++)
			{
				// Corner j takes x from j % 2 and y from j / 2, giving bottom-left, bottom-right,
				// top-left, top-right to match the uv corners.
				vertices[i * 4 + j] = centres[i] + new Vector3(j % 2 - 0.5f, j / 2 - 0.5f, 0f);
				uvs[i * 4 + j] = uv + new Vector2(j % 2, j / 2) * tile;
			}
			int t = i * 6;
			int v = i * 4;
			triangles[t] = v;
			triangles[t + 1] = v + 2;
			triangles[t + 2] = v + 3;
			triangles[t + 3] = v;
			triangles[t + 4] = v + 3;
			triangles[t + 5] = v + 1;
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.RecalculateBounds();
		return mesh;
	}
}
