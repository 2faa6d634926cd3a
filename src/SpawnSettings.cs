/*
 * Chooses which spawn cells a turn may use: those in a range of segments that are not next to the
 * current, next or following firing point, sorted by weight. BeginLoad must run before any
 * selection, since it creates the list that Select clears and refills. A firing index of
 * int.MaxValue stands for no point and excludes nothing.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

[System.Serializable]
public class SpawnSettings
{
	// Spawns this close (in spawn cells) to a firing point are never selected, so nothing appears on the player.
	public const int firingPointClearance = 1;

	public SpawnPoints spawns;

	protected GRList<SelectedSpawn> _selectedSpawns;

	public SpawnSettings(LevelBaseSettings s)
	{
		spawns = new SpawnPoints(s);
	}

	public SpawnSettings(BinaryReader reader)
	{
		spawns = new SpawnPoints(reader);
	}

	public virtual void Serialize(BinaryWriter writer)
	{
		spawns.Serialize(writer);
	}

	public void BeginLoad()
	{
		_selectedSpawns = new GRList<SelectedSpawn>(spawns.spawnCount);
	}

	protected void SelectSpawns(int segment, int currentFiringIndex, int nextFiringIndex, int followingFiringIndex)
	{
		Select(segment, segment, currentFiringIndex, nextFiringIndex, followingFiringIndex);
	}

	protected void SelectAllSpawns(int segment, int currentFiringIndex, int nextFiringIndex, int followingFiringIndex)
	{
		// Covers the whole screen that starts at segment: if segmentsPerScreen is 3, segment 2
		// selects segments 2 to 4.
		Select(segment, segment + LevelSpawnConstants.segmentsPerScreen - 1, currentFiringIndex, nextFiringIndex, followingFiringIndex);
	}

	// The selection is ordered from the easiest spawn to the hardest, so a difficulty bias can pick by position.
	protected void Select(int first, int last, int currentFiringIndex, int nextFiringIndex, int followingFiringIndex)
	{
		List<SelectedSpawn> selected = new List<SelectedSpawn>(spawns.spawnCount);
		for (int i = 0; i < spawns.spawnCount; i++)
		{
			int segment = spawns.Segment(i);
			if (segment < first || segment > last || NearFiringPoint(i, currentFiringIndex) || NearFiringPoint(i, nextFiringIndex) || NearFiringPoint(i, followingFiringIndex))
			{
				continue;
			}
			selected.Add(new SelectedSpawn(spawns.indices[i], spawns.weights[i], spawns.GetMarker(i)));
		}
		selected.Sort((a, b) => a.weight.CompareTo(b.weight));

		_selectedSpawns.Clear();
		for (int i = 0; i < selected.Count; i++)
		{
			_selectedSpawns.Add(selected[i]);
		}
	}

	protected bool NearFiringPoint(int spawn, int firingIndex)
	{
		if (firingIndex == int.MaxValue)
		{
			return false;
		}
		GridPoint s = GridUtils.IndexToPoint(spawns.width, spawns.height, spawns.indices[spawn]);
		GridPoint f = GridUtils.IndexToPoint(spawns.width, spawns.height, firingIndex);
		// The spawn counts as near when both x and y differ by at most the clearance. With a
		// clearance of 1, the firing cell and its eight neighbours are excluded.
		return Mathf.Abs(s.x - f.x) <= firingPointClearance && Mathf.Abs(s.y - f.y) <= firingPointClearance;
	}
}
