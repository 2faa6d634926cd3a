using UnityEngine;

// Scenery a theme adds around the level's blocks once the level is built.
public abstract class Decoration : ScriptableObject
{
	public float createChance = 1f;

	public bool shouldCreate { get { return Random.Range(0f, 1f) < createChance; } }

	public abstract void CreateData(LevelManager manager);

	public abstract void Clear();
}
