/*
 * An asset describing a zombie goal's target prefab and display art, loaded by name from the Goals
 * resources folder.
 */
using UnityEngine;

public class ZombieGoalSettings : ScriptableObject
{
	//Serialized Data ///////////////////////////////////////////////////
	public Zombie zombie;
	public string displayName;
	public Material image;
	public Sprite sprite;
	public Sprite largeSprite;
	public Color color;

	//Constants /////////////////////////////////////////////////////////
	public const string goalsDirectory = "Goals/";

	//Methods (Static) //////////////////////////////////////////////////
	public static ZombieGoalSettings LoadSettings(string n)
	{
		return Resources.Load(goalsDirectory + n) as ZombieGoalSettings;
	}

	//Methods (Public) //////////////////////////////////////////////////
	public bool CheckZombie(Zombie z)
	{
		// Matching is by name alone, so two different prefabs with the same name count as the same
		// zombie.
		return zombie.name == z.name;
	}
}
