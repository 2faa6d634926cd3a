/*
 * indices and weights are parallel arrays with one entry per spawn, and the binary constructor and
 * Serialize read and write them together. Markers exist only after CreateMarkers; before that,
 * GetMarker gives null.
 */
using UnityEngine;
using System.IO;

// Spawn cells of the level's spawn grid (LevelBaseSettings width x height at its scale), each with a difficulty weight 0..1.
[System.Serializable]
public class SpawnPoints
{
	public LevelBaseSettings settings;
	public int[] indices;
	public float[] weights;

	protected SpawnMarker[] _markers;

	public int width { get { return settings.width; } }
	public int height { get { return settings.height; } }
	public int scale { get { return settings.scale; } }
	public int segmentCount { get { return settings.segments; } }
	public int spawnCount { get { return indices.Length; } }

	public SpawnPoints(LevelBaseSettings s)
	{
		settings = s;
		indices = new int[0];
		weights = new float[0];
	}

	public SpawnPoints(BinaryReader reader)
	{
		// The layout is the settings name, a UInt16 count, then for each spawn a UInt16 cell index
		// and a Single weight, in the same order Serialize writes.
		settings = LevelBaseSettings.LoadSettings(reader.ReadString());
		indices = new int[reader.ReadUInt16()];
		weights = new float[indices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			indices[i] = reader.ReadUInt16();
			weights[i] = reader.ReadSingle();
		}
	}

	public void Serialize(BinaryWriter writer)
	{
		writer.Write(settings.name);
		// The count and the indices are cast to UInt16, so they must stay below 65536 to read back
		// unchanged.
		writer.Write((ushort)indices.Length);
		for (int i = 0; i < indices.Length; i++)
		{
			writer.Write((ushort)indices[i]);
			writer.Write(weights[i]);
		}
	}

	public int Segment(int i)
	{
		// The cell's x is divided by the segment width: x 13 with segments 5 wide is segment 2.
		return GridUtils.IndexToPoint(width, height, indices[i]).x / settings.segmentWidth;
	}

	public int SegmentSpawnCount(int segment)
	{
		int count = 0;
		for (int i = 0; i < indices.Length; i++)
		{
			if (Segment(i) == segment)
			{
				count++;
			}
		}
		return count;
	}

	public SpawnMarker GetMarker(int i)
	{
		return (_markers != null) ? _markers[i] : null;
	}

	public void CreateMarkers(SpawnMarker prefab)
	{
		_markers = new SpawnMarker[indices.Length];
		for (int i = 0; i < indices.Length; i++)
		{
			// Each marker is placed one unit below its cell's position.
			_markers[i] = Object.Instantiate(prefab, GridUtils.PositionAtIndex(width, height, indices[i], scale) - Vector3.up, Quaternion.identity);
		}
	}
}
