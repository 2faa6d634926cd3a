/*
 * Reads a block grid of one orientation byte per cell and builds from it strip meshes, merged box
 * colliders and a shadow mesh. Cells are stored row by row at index x + y * width. Solid treats
 * cells outside the grid as empty, which lets the builders probe neighbours past the edge. All
 * colliders share one parent object, created on first use.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// The level's block grid, one world unit per cell, centred on the origin.
public class Grid
{
	public int width { get; protected set; }
	public int height { get; protected set; }

	protected GridSpaceOrientation[] _cells;
	protected Transform _colliderParent;

	public GridSpaceOrientation this[GridPoint p]
	{
		get { return _cells[p.x + p.y * width]; }
	}

	public Grid(BinaryReader reader)
	{
		width = reader.ReadUInt16();
		height = reader.ReadUInt16();
		_cells = new GridSpaceOrientation[width * height];
		byte[] cells = reader.ReadBytes(_cells.Length);
		for (int i = 0; i < cells.Length; i++)
		{
			_cells[i] = (GridSpaceOrientation)cells[i];
		}
	}

	protected bool Solid(int x, int y)
	{
		return x >= 0 && y >= 0 && x < width && y < height && _cells[x + y * width] != GridPointValue.EMPTY;
	}

	public void CreateMeshSections(BlockCollection collection, int segmentWidth)
	{
		// Meshes are split into vertical strips segmentWidth * LevelSpawnConstants.scale cells
		// wide. For example, 20 columns with 8-column strips give columns 0–7, 8–15 and 16–19.
		int sectionWidth = segmentWidth * LevelSpawnConstants.scale;
		for (int s = 0; s * sectionWidth < width; s++)
		{
			List<Vector3> centres = new List<Vector3>(sectionWidth * height);
			List<GridSpaceOrientation> orientations = new List<GridSpaceOrientation>(centres.Capacity);
			for (int x = s * sectionWidth; x < width && x < (s + 1) * sectionWidth; x++)
			{
				for (int y = 0; y < height; y++)
				{
					if (!Solid(x, y))
					{
						continue;
					}
					centres.Add(GridUtils.PositionAtPoint(width, height, new GridPoint(x, y)));
					orientations.Add(_cells[x + y * width]);
				}
			}

			GameObject section = new GameObject("blocks_" + s);
			// Each strip gets a new GameObject with its own mesh, and all strips share the
			// collection's material.
			section.AddComponent<MeshFilter>().sharedMesh = collection.CreateMesh(centres, orientations);
			section.AddComponent<MeshRenderer>().sharedMaterial = collection.material;
		}
	}

	// Solid cells are merged into as few boxes as possible: a run along the row, grown upwards while the rows above match.
	public void GenerateColliders(int layer, bool borders)
	{
		// Marks cells already covered by a box, so each solid cell ends up in exactly one
		// collider.
		bool[] used = new bool[_cells.Length];
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				if (used[x + y * width] || !Solid(x, y))
				{
					continue;
				}

				int right = x;
				while (right + 1 < width && Solid(right + 1, y) && !used[right + 1 + y * width])
				{
					right++;
				}
				int top = y;
				// Grows upward only while the whole span from x to right in the next row is solid
				// and unused. For example, a 3x2 patch of solid cells becomes one box 3 wide and 2
				// high.
				while (RowFree(x, right, top + 1, used))
				{
					top++;
				}
				for (int j = y; j <= top; j++)
				{
					for (int i = x; i <= right; i++)
					{
						used[i + j * width] = true;
					}
				}

				BlockColliderData d = new BlockColliderData();
				// The centre is the midpoint of the two corner cells' centres. The depth of 10
				// matches GetGridBounds.
				d.position = (GridUtils.PositionAtPoint(width, height, new GridPoint(x, y)) + GridUtils.PositionAtPoint(width, height, new GridPoint(right, top))) * 0.5f;
				d.scale = new Vector3(right - x + 1, top - y + 1, 10f);
				CreateBlockCollider(d, layer);
			}
		}

		if (!borders)
		{
			return;
		}

		// Four walls one cell thick sit just outside the grid: i 0 and 1 are left and right, and i
		// 2 and 3 are bottom and top. Each wall is two cells longer than the side it lines, so the
		// corners are covered.
		for (int i = 0; i < 4; i++)
		{
			float sign = (i % 2 == 0) ? -1f : 1f;
			BlockColliderData d = new BlockColliderData();
			if (i < 2)
			{
				d.position = new Vector3(sign * (width * 0.5f + 0.5f), 0f, 0f);
				d.scale = new Vector3(1f, height + 2, 10f);
			}
			else
			{
				d.position = new Vector3(0f, sign * (height * 0.5f + 0.5f), 0f);
				d.scale = new Vector3(width + 2, 1f, 10f);
			}
			CreateBlockCollider(d, layer);
		}
	}

	protected bool RowFree(int left, int right, int y, bool[] used)
	{
		if (y >= height)
		{
			return false;
		}
		for (int x = left; x <= right; x++)
		{
			if (used[x + y * width] || !Solid(x, y))
			{
				return false;
			}
		}
		return true;
	}

	public void CreateBlockCollider(BlockColliderData data, int layer)
	{
		if (_colliderParent == null)
		{
			_colliderParent = new GameObject("gridColliders").transform;
		}

		GameObject obj = new GameObject("blockCollider");
		obj.layer = layer;
		obj.AddComponent<BoxCollider>();
		obj.transform.SetParent(_colliderParent, false);
		obj.transform.position = data.position;
		obj.transform.localScale = data.scale;
	}

	// One quad per solid cell whose neighbour away from the light is empty, stretched length units away from the light.
	public Mesh GenerateShadows(Color color, float lightingAngle, float length)
	{
		// An angle of 0 gives a dir pointing straight down, and 90 gives one pointing left. The
		// side vector is half a cell across dir and sets the width of each quad.
		Vector3 dir = -new Vector3(Mathf.Sin(lightingAngle * Mathf.Deg2Rad), Mathf.Cos(lightingAngle * Mathf.Deg2Rad), 0f);
		Vector3 side = new Vector3(dir.y, -dir.x, 0f) * 0.5f;
		// The neighbour tested is dir rounded to whole cells; for example, 45 degrees rounds to
		// (-1, -1), the diagonal cell.
		int dx = Mathf.RoundToInt(dir.x);
		int dy = Mathf.RoundToInt(dir.y);

		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		for (int y = 0; y < height; y++)
		{
			for (int x = 0; x < width; x++)
			{
				if (!Solid(x, y) || Solid(x + dx, y + dy))
				{
					continue;
				}
				Vector3 c = GridUtils.PositionAtPoint(width, height, new GridPoint(x, y));
				int v = vertices.Count;
				vertices.Add(c + side);
				vertices.Add(c - side);
				vertices.Add(c + side + dir * length);
				vertices.Add(c - side + dir * length);
				// Two triangles over the four corners: the near edge runs through the cell centre
				// and the far edge lies length units along dir.
				triangles.AddRange(new int[] { v, v + 2, v + 1, v + 1, v + 2, v + 3 });
			}
		}

		Color[] colors = new Color[vertices.Count];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = color;
		}

		Mesh mesh = new Mesh();
		mesh.vertices = vertices.ToArray();
		mesh.colors = colors;
		mesh.triangles = triangles.ToArray();
		mesh.RecalculateBounds();
		return mesh;
	}
}
