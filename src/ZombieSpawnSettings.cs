/*
 * Holds the zombie spawn settings for a level, built either from base level settings or from a
 * binary stream in the order Serialize writes. BeginLoad sets the spawn budget and weights, and
 * CreateCollectionSpawner must run before SpawnSectionZombies. Each SpawnSectionZombies call picks
 * free grid cells from the current segment's selected spawns and places zombies on them. StartTurn
 * saves progress so Rewind can undo a turn, and Continue raises the budget. The estimate
 * properties and the Adjusted methods scale counts by the share of goals whose zombie belongs to
 * this collection.
 */
using System.IO;
using UnityEngine;

[System.Serializable]
public class ZombieSpawnSettings : SpawnSettings
{
	/// <summary>
	/// With 0.5, totalZombieSpawns sits halfway between the plain spawn-point count and the count
	/// with repeats.
	/// </summary>
	public const float totalZombieModifier = 0.5f;
	public ZombieCollection collection;
	public SpawnWeights weights;
	public SpawnWeights continueWeights;
	public int spawnCount;
	public int continueCount;
	public bool spawnsRepeat;

	public int totalSpawnPoints
	{
		get
		{
			return spawns.spawnCount;
		}
	}

	public int totalPossibleZombieSpawns
	{
		get
		{
			// Without repeats each spawn point is used once.
			if (!spawnsRepeat)
			{
				return spawns.spawnCount;
			}

			// With repeats each segment's points count several times. For example, with 7 segments
			// of 2 points each: seg0 2, seg1 4, seg4 8, seg5 6, seg6 4, and seg2 and seg3 6 each,
			// giving 36.
			int total = 0;
			total += spawns.SegmentSpawnCount(0);
			total += spawns.SegmentSpawnCount(1)*2;
			total += spawns.SegmentSpawnCount(spawns.segmentCount - 3)*4;
			total += spawns.SegmentSpawnCount(spawns.segmentCount - 2)*3;
			total += spawns.SegmentSpawnCount(spawns.segmentCount - 1)*2;
			for (int i = 2; i < spawns.segmentCount - 3; ++i)
			{
				total += spawns.SegmentSpawnCount(i)*3;
			}
			return total;
		}
	}

	public int totalZombieSpawns
	{
		get
		{
			// For example, 14 points and 36 possible gives Lerp 25, with any fraction truncated.
			return (int)Mathf.Lerp(totalSpawnPoints, totalPossibleZombieSpawns, totalZombieModifier);
		}
	}

	protected ZombieCollectionSpawner _collectionSpawner;
	protected int _spawnSegment;
	protected int _spawnedItems;
	protected int _currentSpawnCount;
	protected int _lastTurnSpawnSegment;
	protected int _lastTurnSpawnedItems;
	protected int _lastTurnSpawnCount;
	protected SpawnWeights _currentWeights;


	public ZombieSpawnSettings(LevelBaseSettings s) : base(s)
	{

	}

	/// <summary>
	/// The read order must match Serialize: collection name, weights name, continue-weights name,
	/// spawnCount, continueCount, spawnsRepeat.
	/// </summary>
	public ZombieSpawnSettings(BinaryReader reader) : base(reader)
	{
		collection = ZombieCollection.LoadCollection(reader.ReadString());
		weights = SpawnWeights.LoadWeights(reader.ReadString());
		continueWeights = SpawnWeights.LoadWeights(reader.ReadString());
		spawnCount = reader.ReadInt32();
		continueCount = reader.ReadInt32();
		spawnsRepeat = reader.ReadBoolean();
	}

	public void BeginLoad(SpawnMarker marker)
	{
		// A budget of -1 makes SpawnSectionZombies fill every available spawn in each segment.
		BeginLoad(-1, marker);
	}

	public void BeginLoad(int s, SpawnMarker marker)
	{
		BeginLoad();

		// Markers are only created for repeating spawns.
		if (marker && spawnsRepeat)
		{
			spawns.CreateMarkers(marker);
		}

		// The budget comes from s; any negative value means no cap.
		_currentSpawnCount = s;
		_currentWeights = weights;
	}

	public void CreateCollectionSpawner(ZombieGoal[] g)
	{
		_collectionSpawner = collection.GetSpawner(g);
	}

	public void SpawnSectionZombies(int reclaimed, int shotsLeft, float goals, int currentFiringIndex, int nextFiringIndex, int followingFiringIndex, GRList<Zombie> spawnedZombies, Zombie[,] zombies)
	{
		_collectionSpawner.PrepareSpawns();

		int totalSegments;
		int segmentsLeft;
		int availableSpawns;
		int numSpawns;
		if (!spawnsRepeat)
		{
			// Without repeats, the remaining budget is spread evenly over the segments left. For
			// example, a budget of 20 plus 4 reclaimed at weight 0.5 gives 22; with 10 already
			// spawned and 4 segments left, round(12/4) gives 3.
			SelectSpawns(_spawnSegment, currentFiringIndex, nextFiringIndex, followingFiringIndex);
			totalSegments = spawns.segmentCount;
			segmentsLeft = totalSegments - _spawnSegment;

			availableSpawns = _selectedSpawns.Count;
			if (_currentSpawnCount < 0)
			{
				numSpawns = availableSpawns;
			}
			else
			{
				int totalSpawns = _currentSpawnCount + Mathf.RoundToInt(reclaimed*_currentWeights.reclaimed);
				numSpawns = Mathf.RoundToInt(((float)totalSpawns-_spawnedItems)/segmentsLeft);
			}
		}
		else
		{
			SelectAllSpawns(_spawnSegment, currentFiringIndex, nextFiringIndex, followingFiringIndex);
			// With repeats, shots left stand in for segments left, and only selected spawns whose
			// grid cell is empty count.
			totalSegments = spawns.segmentCount - 2;
			segmentsLeft = shotsLeft;
			availableSpawns = 0;
			for (int s = 0; s < _selectedSpawns.Count; ++s)
			{
				GridPoint p = GridUtils.IndexToPoint(spawns.width, spawns.height, _selectedSpawns[s].index);
				if (zombies[p.x, p.y] == null)
				{
					availableSpawns++;
				}
			}
			numSpawns = availableSpawns;
		}

		// segmentsLeft was taken before this step, so progress below uses it. For example, 5
		// segments with 2 left gives 1-1/4 = 0.75. The segment index never passes totalSegments-1.
		_spawnSegment = Mathf.Min(_spawnSegment+1, totalSegments-1);

		// Progress through the segments: 0 at the first, 1 at the last.
		float progress = 1.0f-((float)(segmentsLeft-1)/(spawns.segmentCount-1));

		// Get the current goals weight.
		float difficultyWeight = _currentWeights.difficultyWeight.GetWeight(goals, progress);
		float difficultyBias = _currentWeights.difficultyBias.GetWeight(goals, progress);

		for (int i = 0; i < numSpawns; ++i)
		{
			int randomSpawn;

			// With chance difficultyWeight, the pick is fixed by the bias instead of being random.
			// For example, bias 0.5 with 10 free spawns gives floor(4.9) = 4. The 0.01 keeps bias
			// 1 at 9 rather than past the last.
			if(UnityEngine.Random.Range(0, 1.0f) < difficultyWeight)
			{
				randomSpawn = Mathf.FloorToInt((difficultyBias-0.01f)*availableSpawns);
			}
			else
			{
				randomSpawn = UnityEngine.Random.Range(0, availableSpawns);
			}

			int spawnIndex = -1;
			float spawnWeight = 0;
			SpawnMarker spawnMarker = null;
			// Counts down randomSpawn over spawns that are neither used nor occupied, so it picks
			// the n-th free one. That spawn is marked used so later picks skip it.
			for (int s = 0; s < _selectedSpawns.Count; ++s)
			{
				if (_selectedSpawns[s].used)
				{
					continue;
				}
				GridPoint p = GridUtils.IndexToPoint(spawns.width, spawns.height, _selectedSpawns[s].index);
				if (zombies[p.x, p.y] != null)
				{
					continue;
				}

				if (randomSpawn > 0)
				{
					randomSpawn--;
				}
				else
				{
					SelectedSpawn selected = _selectedSpawns[s];
					selected.used = true;
					_selectedSpawns[s] = selected;
					spawnIndex = selected.index;
					spawnWeight = selected.weight;
					spawnMarker = selected.marker;
					break;
				}
			}

			// When no free spawn is left, the loop stops early and fewer than numSpawns are
			// placed.
			if (spawnIndex < 0)
			{
				break;
			}

			GridPoint point = GridUtils.IndexToPoint(spawns.width, spawns.height, spawnIndex);
			Vector3 position = GridUtils.PositionAtPoint(spawns.width, spawns.height, point, spawns.scale)-Vector3.up;
			// Moves from 1 toward 1-spawnWeight by the needed bias. For example, spawnWeight 0.3
			// and bias 0.5 give 0.85.
			float zombieDifficultyWeight = Mathf.Lerp(1, 1-spawnWeight, _currentWeights.difficultyNeededBias.GetWeight(goals, progress));
			Zombie z = _collectionSpawner.SpawnZombie(_currentWeights, zombieDifficultyWeight, goals, progress);
			z.transform.position = position;
			z.Spawn(point);

			// A marker plays the zombie's entrance; without one the zombie just idles.
			if (spawnMarker)
			{
				spawnMarker.SpawnZombie(z);
			}
			else
			{
				z.PlayIdle();
			}

			zombies[point.x, point.y] = z;
			spawnedZombies.Add(z);

			// Reducing the count keeps later biased picks within the spawns still free.
			availableSpawns--;

			_spawnedItems++;
		}
	}

	public void SetSegment(int segment)
	{
		_spawnSegment = segment;
	}

	public void StartTurn()
	{
		// Saves the state that Rewind restores, so a turn can be replayed with the same spawn
		// progress.
		_lastTurnSpawnSegment = _spawnSegment;
		_lastTurnSpawnedItems = _spawnedItems;
		_lastTurnSpawnCount = _currentSpawnCount;
	}

	public void Rewind()
	{
		_spawnSegment = _lastTurnSpawnSegment;
		_spawnedItems = _lastTurnSpawnedItems;
		_currentSpawnCount = _lastTurnSpawnCount;
	}

	public void Continue()
	{
		// Weights switch only when continue weights are set; otherwise the current weights stay.
		_currentSpawnCount += continueCount;
		if (continueWeights != null)
		{
			_currentWeights = continueWeights;
		}
	}

	public float ZombieRatios(ZombieGoal[] goals)
	{
		if (collection == null)
		{
			// With no collection the ratio is 0, so every Adjusted count is 0.
			return 0;
		}

		int numZombieGoals = 0;
		for (int i = 0; i < goals.Length; ++i)
		{
			if (goals[i].settings == null)
			{
				continue;
			}
			if (System.Array.IndexOf(collection.zombies, goals[i].settings.zombie) >= 0)
			{
				numZombieGoals++;
			}
		}

		// Goals without settings still count in the denominator. For example, 3 matching goals out
		// of 4 gives 0.75.
		return (float)numZombieGoals / goals.Length;
	}

	public int GetAdjustedTotalSpawns(ZombieGoal[] goals)
	{
		// Truncates; for example, 0.75 × 14 = 10.5 gives 10.
		return (int)(ZombieRatios(goals) * totalSpawnPoints);
	}

	public int GetAdjustedTotalPossibleSpawns(ZombieGoal[] goals)
	{
		return (int)(ZombieRatios(goals) * totalPossibleZombieSpawns);
	}

	public int GetAdjustedZombieSpawnCount(ZombieGoal[] goals)
	{
		return (int)(ZombieRatios(goals) * totalZombieSpawns);
	}

	public override void Serialize(BinaryWriter writer)
	{
		base.Serialize(writer);
		writer.Write(collection.name);
		writer.Write(weights.name);
		if (continueWeights != null)
		{
			writer.Write(continueWeights.name);
		}
		else
		{
			// An empty string keeps the stream aligned, so the reader always finds three strings
			// before the integers.
			writer.Write(string.Empty);
		}
		writer.Write(spawnCount);
		writer.Write(continueCount);
		writer.Write(spawnsRepeat);
	}
}
