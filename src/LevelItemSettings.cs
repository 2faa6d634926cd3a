/*
 * Bundles default prefabs and settings assets, all reached through one resources path.
 */
using UnityEngine;

public class LevelItemSettings : ScriptableObject
{
    public const string itemSettingsPath = "LevelItemSettings/LevelItemSettings";

    public BonusBox bonusBox;

    public DestructibleBlock destructibleBlockPrefab;

    public Character defaultCharacter;

    public StarSettings defaultStarSettings;

    public ThemeSettings defaultThemeSettings;

    public BonusSettings defaultBonusSettings;

    public static LevelItemSettings settings
    {
        get
        {
            // Each read of settings calls Resources.Load again; no reference is cached here.
            return Resources.Load(itemSettingsPath) as LevelItemSettings;
        }
    }
}
