using UnityEngine;

// Items to collect; settings spawns spawnCount of them along the path.
[System.Serializable]
public class LevelGoal : Goal
{
	public LevelGoalSettings settings;
	public int spawnCount;

	public override Color color { get { return settings.color; } }
	public override Sprite sprite { get { return settings.sprite; } }
	public override Sprite largeSprite { get { return settings.largeSprite; } }
}
