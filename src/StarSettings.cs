/*
 * An asset holding the ratios that turn a level's point total into two-star and three-star
 * thresholds, loaded by name from the SpawnSettings resources folder.
 */
using System;
using UnityEngine;

public class StarSettings : ScriptableObject
{
	// Constants /////////////////////////////////////////////////////////////
	public const string starsDirectory = "SpawnSettings/";

	// Public Data ///////////////////////////////////////////////////////////
	public float twoStarRatio;
	public float threeStarRatio;
	public string displayName;
	public Color drawColor;

	// Methods (public) //////////////////////////////////////////////////////
	public static StarSettings LoadSettings(string n)
	{
		if (String.IsNullOrEmpty(n)) return null;
		return Resources.Load(starsDirectory + n) as StarSettings;
	}

	public static StarSettings[] LoadSettingsList()
	{
		// Slot 0 is always null, followed by the loaded assets in order, so three assets give an
		// array of length four.
		StarSettings[] result, loaded = Resources.LoadAll<StarSettings>(starsDirectory);
		result = new StarSettings[loaded.Length + 1];
		result[0] = null;
		for (int i=1; i<result.Length; i++)
		{
			result[i] = loaded[i-1];
		}
		return result;
	}

	public int TwoStarPoints(int points)
	{
		// For 1000 points and a ratio of 0.75 this gives 750; Mathf.RoundToInt sends an exact .5
		// to the even integer, so 2.5 becomes 2.
		return Mathf.RoundToInt(points * twoStarRatio);
	}

	public int ThreeStarPoints(int points)
	{
		return Mathf.RoundToInt(points * threeStarRatio);
	}
}
