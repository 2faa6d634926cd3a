/*
 * An asset holding a display name and a ratio, loaded from the LevelDifficultySettings resources
 * folder either one by name or all at once.
 */
using UnityEngine;

public class LevelDifficultySettings : ScriptableObject
{
    public const string difficultySettingsPath = "LevelDifficultySettings/";

    public string displayName;
    public float ratio;

    public static LevelDifficultySettings LoadSettings(string n)
    {
        // A null or empty name yields null instead of loading the folder path itself.
        if (string.IsNullOrEmpty(n))
            return null;
        return Resources.Load(difficultySettingsPath + n) as LevelDifficultySettings;
    }

    public static LevelDifficultySettings[] LoadSettingsList()
    {
        return Resources.LoadAll<LevelDifficultySettings>(difficultySettingsPath);
    }
}
