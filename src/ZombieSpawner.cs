/*
 * A fixed spawn spot on the grid. Initialize stores the cell half a unit above it and shares the
 * zombie grid. CheckSpawn closes the spot once maxSpawns is reached or a collider overlaps a 0.45
 * sphere above it. SpawnZombie places a new zombie there and counts it.
 */
using UnityEngine;

public class ZombieSpawner : MonoBehaviour
{
	public Zombie zombiePrefab;
	public GridPoint point { get; protected set; }
	public Zombie[,] zombies { get; protected set; }
	public bool spawnOpen { get; protected set; }
	public int moveDirection;
	public int maxSpawns = -1;

	protected int _spawnCount;

	public void Initialize(Grid g, Zombie[,] z)
	{
		point = GridUtils.PointAtPosition(g.width, g.height, transform.position + new Vector3(0.0f, 0.5f, 0.0f), false);
		zombies = z;
	}
		
	public Zombie SpawnZombie(System.Action<Zombie, int> killCallback)
	{
		Zombie z = Instantiate(zombiePrefab);
		z.transform.position = transform.position;
		z.Spawn(point);
		_spawnCount++;
		return z;
	}

	public void OnZombieKilled()
	{
	}

	public bool CheckSpawn()
	{
		// A maxSpawns of 0 or less never limits spawning.
		if (maxSpawns > 0 && _spawnCount >= maxSpawns)
		{
			spawnOpen = false;
			return false;
		}
		spawnOpen = !Physics.CheckSphere(transform.position + new Vector3(0, 0.5f, 0), 0.45f);
		return spawnOpen;
	}
}
