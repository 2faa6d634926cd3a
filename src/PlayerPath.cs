/*
 * Reads a level's branching firing route from binary data, then picks one branch through it for
 * each play. The constructor fills three parallel jagged arrays indexed by area, then by option:
 * the option point, the index of its parent option in the previous area, and the move route into
 * it. GeneratePath walks the areas in order and spawns a firing point at each pick.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

// Each area offers firing point options; an option is reached from one option (its parent) of the area before, by its route.
public class PlayerPath
{
	protected SelectedPlayerPathPoint[][] _options;
	protected int[][] _parents;
	protected SelectedPlayerPathMovePoint[][][] _routes;
	protected float _floorOffset;

	public PlayerPath(BinaryReader reader, LevelBaseSettings s)
	{
		// Half a cell: firing points and blockades are placed this far below the cell position.
		_floorOffset = s.scale * 0.5f;
		int areas = reader.ReadByte();
		_options = new SelectedPlayerPathPoint[areas][];
		_parents = new int[areas][];
		_routes = new SelectedPlayerPathMovePoint[areas][][];
		for (int a = 0; a < areas; a++)
		{
			int count = reader.ReadByte();
			_options[a] = new SelectedPlayerPathPoint[count];
			_parents[a] = new int[count];
			_routes[a] = new SelectedPlayerPathMovePoint[count][];
			for (int o = 0; o < count; o++)
			{
				SelectedPlayerPathPoint p = new SelectedPlayerPathPoint();
				// The data format fixes the read order for each option: parent byte, grid index,
				// shots, tutorial string, then route.
				_parents[a][o] = reader.ReadByte();
				p.pointIndex = o;
				p.gridIndex = reader.ReadUInt16();
				p.position = GridUtils.PositionAtIndex(s.width, s.height, p.gridIndex, s.scale);
				p.shots = reader.ReadByte();
				p.tutorial = TutorialQueue.Load(reader.ReadString());
				_routes[a][o] = LevelPath.ReadRoute(reader);
				_options[a][o] = p;
			}
		}
	}

	// Picks one option per area among the first n reachable from the previous pick; reachable options not taken get a blockade.
	public SelectedPlayerPathPoint[] GeneratePath(FirePoint firePoint, Transform blockade, int n)
	{
		SelectedPlayerPathPoint[] path = new SelectedPlayerPathPoint[_options.Length];
		Vector3 floor = new Vector3(0f, _floorOffset, 0f);
		int previous = 0;
		for (int a = 0; a < path.Length; a++)
		{
			List<int> reachable = new List<int>(_options[a].Length);
			for (int o = 0; o < _options[a].Length; o++)
			{
				// Area 0 has no previous pick, so every option in it is reachable.
				if (a == 0 || _parents[a][o] == previous)
				{
					reachable.Add(o);
				}
			}

			// Random.Range on ints excludes its upper bound, so with n = 2 and three reachable
			// options only the first two can be chosen; reachable needs at least one entry.
			int chosen = reachable[Random.Range(0, Mathf.Min(n, reachable.Count))];
			for (int i = 0; i < reachable.Count; i++)
			{
				if (reachable[i] != chosen)
				{
					Object.Instantiate(blockade, _options[a][reachable[i]].position - floor, Quaternion.identity);
				}
			}

			SelectedPlayerPathPoint p = _options[a][chosen];
			p.firingPoint = Object.Instantiate(firePoint, p.position - floor, Quaternion.identity);
			p.firingPoint.SetShots(p.shots);
			if (a > 0)
			{
				// An area's route is the move from the previous pick to this one, so it is stored
				// on the previous area's point.
				path[a - 1].movePoints = _routes[a][chosen];
			}
			path[a] = p;
			previous = chosen;
		}
		return path;
	}
}
