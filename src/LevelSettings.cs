/*
 * A ScriptableObject asset that holds a list of weapon settings.
 */
using UnityEngine;

public class LevelSettings : ScriptableObject
{
	public WeaponSettings[] weapons;
}
