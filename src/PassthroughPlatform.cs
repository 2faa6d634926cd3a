using System.IO;
using UnityEngine;

// A one-cell-high platform of width cells centred on its position; its data adds width (byte). An end that meets a
// solid block or another platform drops its grass cap so the top runs on smoothly.
public class PassthroughPlatform : SaveableObject
{
	public Transform body;
	public GameObject leftCap;
	public GameObject rightCap;

	public int width { get; protected set; }

	protected override void Deserialize(BinaryReader reader)
	{
		base.Deserialize(reader);
		width = reader.ReadByte();
		body.localScale = new Vector3(width, 1f, 1f);
		leftCap.transform.localPosition = new Vector3(width * -0.5f, 0f, 0f);
		rightCap.transform.localPosition = new Vector3(width * 0.5f, 0f, 0f);
	}

	public void Smooth(Grid grid)
	{
		GridPoint left = GridUtils.PointAtPosition(grid.width, grid.height, transform.position - new Vector3(width * 0.5f - 0.5f, 0f, 0f));
		if (Solid(grid, left.x - 1, left.y))
		{
			leftCap.SetActive(false);
		}
		if (Solid(grid, left.x + width, left.y))
		{
			rightCap.SetActive(false);
		}
	}

	protected bool Solid(Grid grid, int x, int y)
	{
		return x >= 0 && y >= 0 && x < grid.width && y < grid.height && grid[new GridPoint(x, y)] != GridPointValue.EMPTY;
	}

	public override void OnDeserialized(SaveableObject[] objects)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			PassthroughPlatform p = objects[i] as PassthroughPlatform;
			if (p == null || p == this || !Mathf.Approximately(p.transform.position.y, transform.position.y))
			{
				continue;
			}
			float gap = p.transform.position.x - transform.position.x;
			if (Mathf.Approximately(gap, -(p.width + width) * 0.5f))
			{
				leftCap.SetActive(false);
			}
			else if (Mathf.Approximately(gap, (p.width + width) * 0.5f))
			{
				rightCap.SetActive(false);
			}
		}
	}
}
