/*
 * An asset of roulette prizes loaded by name from the BonusSettings resources folder; a null or
 * empty name gives null. GetData resolves every item against the level's zombie goals into new
 * copies.
 */
using UnityEngine;

public class BonusSettings : ScriptableObject
{
	public const string bonusDirectory = "BonusSettings/";

	public BonusItemData[] items;

	public static BonusSettings LoadSettings(string n)
	{
		if (string.IsNullOrEmpty(n))
		{
			return null;
		}
		return Resources.Load(bonusDirectory + n) as BonusSettings;
	}

	public BonusItemData[] GetData(LevelManager m)
	{
		BonusItemData[] data = new BonusItemData[items.Length];
		for (int i = 0; i < items.Length; i++)
		{
			data[i] = items[i].Resolve(m.zombieGoals);
		}
		return data;
	}
}
