/*
 * Converts between cell indices, cell points and world positions, with an optional scale in world
 * units per cell.
 */
using UnityEngine;

// Grids are centred on the origin; cell (0, 0) is bottom left and index = x + y * width.
public static class GridUtils
{
	public static GridPoint IndexToPoint(int width, int height, int index)
	{
		return new GridPoint(index % width, index / width);
	}

	public static Vector3 PositionAtPoint(int width, int height, GridPoint p, float scale = 1f)
	{
		// Returns the cell's centre; for example, on a 4x2 grid, cell (0, 0) sits at (-1.5, -0.5).
		return new Vector3((p.x + 0.5f - width * 0.5f) * scale, (p.y + 0.5f - height * 0.5f) * scale, 0f);
	}

	public static Vector3 PositionAtIndex(int width, int height, int index, float scale = 1f)
	{
		return PositionAtPoint(width, height, IndexToPoint(width, height, index), scale);
	}

	public static GridPoint PointAtPosition(int width, int height, Vector3 position, bool clamp = false, float scale = 1f)
	{
		// Flooring gives each cell the span from its corner up to, but not including, the next
		// corner. Without clamp, positions outside the grid give out-of-range points.
		GridPoint p = new GridPoint(Mathf.FloorToInt(position.x / scale + width * 0.5f), Mathf.FloorToInt(position.y / scale + height * 0.5f));
		if (clamp)
		{
			p.x = Mathf.Clamp(p.x, 0, width - 1);
			p.y = Mathf.Clamp(p.y, 0, height - 1);
		}
		return p;
	}

	public static Bounds GetGridBounds(int width, int height, float scale = 1f)
	{
		return new Bounds(Vector3.zero, new Vector3(width * scale, height * scale, 10f));
	}
}
