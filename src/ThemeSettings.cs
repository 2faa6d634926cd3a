/*
 * An asset that bundles a level theme's blocks, wall, background, lighting, parallax, markers,
 * decorations and ambient sound, loaded by name from the Themes resources folder.
 */
using UnityEngine;

public class ThemeSettings : ScriptableObject
{
	// Constants /////////////////////////////////////////////////////////////
	public const string themesDirectory = "Themes/";

	// Public Data ///////////////////////////////////////////////////////////
	public BlockCollection collection;
	public BlockCollection destructibleCollection;
	public BlockCollection destructibleCollectionDestroyed;
	public Wall wallPrefab;
	public Material backgroundMaterial;
	public float lightingAngle;
	public ParallaxSettings foregroundParallax;
	public ParallaxSettings backgroundParallax;
	public FirePoint firePoint;
	public Transform blockade;
	public SpawnMarker spawnMarker;
	public Decoration[] decorations;
	public AudioClip ambientLoop;
	public float ambientLoopVolume = 0.25f;
	public string displayName;
	public Color drawColor;

	// Methods (public) //////////////////////////////////////////////////////
	public static ThemeSettings LoadSettings(string n)
	{
		// The name is appended to the folder path; a missing asset, or one that is not a
		// ThemeSettings, gives null through the as cast.
		return Resources.Load(themesDirectory + n) as ThemeSettings;
	}

	public static ThemeSettings[] LoadSettingsList()
	{
		ThemeSettings[] result, loaded = Resources.LoadAll<ThemeSettings>(themesDirectory);
		// As with the star list, index 0 is null and the loaded themes follow, each shifted up by
		// one.
		result = new ThemeSettings[loaded.Length + 1];
		result[0] = null;
		for (int i=1; i<result.Length; i++)
		{
			result[i] = loaded[i-1];
		}
		return result;
	}
}
