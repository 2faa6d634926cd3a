/*
 * Describes one goal type: its item prefab and its display assets. CheckItem matches collected
 * items by name. SpawnItems does nothing here and is overridden by goal types that place items.
 */
using UnityEngine;

public class LevelGoalSettings : ScriptableObject
{
    public const string goalsDirectory = "Goals/";

    public LevelGoalItem item;
    public string displayName;

    public Material image;

    public Sprite sprite;
    public Sprite largeSprite;

    public Color color;

    public static LevelGoalSettings LoadSettings(string n)
    {
        return Resources.Load(goalsDirectory + n) as LevelGoalSettings;
    }

    public virtual bool CheckItem(LevelGoalItem l)
    {
        // Compares names only, so instances must keep the prefab's name.
        return item.name == l.name;
    }

    public virtual void SpawnItems(LevelManager m, LevelGoal g)
    {
    }
}
