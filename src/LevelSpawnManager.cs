/*
 * Reads a level's zombie goals and spawn settings from the level file and drives spawning after
 * each turn. StartTurn records the area, the continue flag and every spawn's own state. Rewind
 * restores all of them, so an undone turn also undoes an area entered during it.
 */
using UnityEngine;
using System.IO;

// Zombie goals and spawns of a level. Spawns that do not repeat fill one new segment per area entered (and after a
// continue); repeating spawns refill the three segments on screen after every shot.
public class LevelSpawnManager
{
	public LevelBaseSettings settings;
	public LevelDifficultySettings difficultySettings;
	public float difficultyModifier;
	public ZombieGoal[] zombieGoals;
	public ZombieSpawnSettings[] zombieSpawns;

	/// <summary>
	/// Starts at -1, so the first call with moved set makes it area 0.
	/// </summary>
	protected int _area = -1;
	protected bool _continued;
	protected int _lastTurnArea;
	protected bool _lastTurnContinued;

	public LevelSpawnManager(BinaryReader reader)
	{
		settings = LevelBaseSettings.LoadSettings(reader.ReadString());
		difficultySettings = LevelDifficultySettings.LoadSettings(reader.ReadString());
		difficultyModifier = reader.ReadSingle();
		zombieGoals = new ZombieGoal[reader.ReadByte()];
		for (int i = 0; i < zombieGoals.Length; i++)
		{
			zombieGoals[i] = new ZombieGoal();
			zombieGoals[i].settings = ZombieGoalSettings.LoadSettings(reader.ReadString());
			zombieGoals[i].needed = reader.ReadUInt16();
		}
		zombieSpawns = new ZombieSpawnSettings[reader.ReadByte()];
		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			zombieSpawns[i] = new ZombieSpawnSettings(reader);
		}
	}

	// A negative spawn count fills every selected spawn; otherwise the count is scaled by the difficulty modifier.
	public void LoadWeights(string levelName, SpawnMarker marker)
	{
		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			ZombieSpawnSettings s = zombieSpawns[i];
			if (s.spawnCount < 0)
			{
				s.BeginLoad(marker);
			}
			else
			{
				// For example, a spawnCount of 10 with a modifier of 1.25 rounds 12.5 to 12,
				// because Mathf.RoundToInt rounds halves to even.
				s.BeginLoad(Mathf.RoundToInt(s.spawnCount * difficultyModifier), marker);
			}
		}
	}

	public void SpawnSectionZombies(int count, bool moved, int reclaimed, int shotsLeft, float goals, int currentFiringIndex, int nextFiringIndex, int followingFiringIndex, GRList<Zombie> spawnedZombies, Zombie[,] zombies)
	{
		if (moved)
		{
			_area++;
		}

		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			ZombieSpawnSettings s = zombieSpawns[i];
			if (s.spawnsRepeat)
			{
				// A repeating spawn is given the current area and spawns once per call, whatever
				// count, moved or the continue flag are.
				s.SetSegment(_area);
				s.SpawnSectionZombies(reclaimed, shotsLeft, goals, currentFiringIndex, nextFiringIndex, followingFiringIndex, spawnedZombies, zombies);
				continue;
			}

			// A non-repeating spawn fires only when an area was entered or after Continue, and
			// then count times.
			if (!moved && !_continued)
			{
				continue;
			}

			for (int j = 0; j < count; j++)
			{
				s.SpawnSectionZombies(reclaimed, shotsLeft, goals, currentFiringIndex, nextFiringIndex, followingFiringIndex, spawnedZombies, zombies);
			}
		}
	}

	public void StartTurn()
	{
		_lastTurnArea = _area;
		_lastTurnContinued = _continued;
		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			zombieSpawns[i].StartTurn();
		}
	}

	public void Rewind()
	{
		_area = _lastTurnArea;
		_continued = _lastTurnContinued;
		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			zombieSpawns[i].Rewind();
		}
	}

	public void Continue()
	{
		// Once set, the flag stays true unless Rewind restores an earlier value, so non-repeating
		// spawns fire on every later SpawnSectionZombies call.
		_continued = true;
		for (int i = 0; i < zombieSpawns.Length; i++)
		{
			zombieSpawns[i].Continue();
		}
	}
}
