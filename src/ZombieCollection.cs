/*
 * An asset listing zombie prefabs to spawn, loaded by name from the SpawnSettings resources
 * folder; GetSpawner builds a ZombieCollectionSpawner over this collection and the given goals.
 */
using UnityEngine;

public class ZombieCollection : ScriptableObject
{
	//Serialized Data ///////////////////////////////////////////////////
	public Zombie[] zombies;
	public Color displayColor;

	//Constants /////////////////////////////////////////////////////////
	public const string collectionsDirectory = "SpawnSettings/";

	//Methods (Static) //////////////////////////////////////////////////
	public static ZombieCollection LoadCollection(string n)
	{
		return Resources.Load(collectionsDirectory + n) as ZombieCollection;
	}

	//Methods (Public) //////////////////////////////////////////////////
	public ZombieCollectionSpawner GetSpawner(ZombieGoal[] g)
	{
		return new ZombieCollectionSpawner(this, g);
	}
}
