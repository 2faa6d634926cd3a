using UnityEngine;

// Kills of one zombie type. Within a turn each kill is worth one point more than the last; highlighted (aimed at)
// zombies preview the points they would bring after the kills already made.
[System.Serializable]
public class ZombieGoal : Goal
{
	public ZombieGoalSettings settings;

	public int points { get; protected set; }
	public int highlightedPoints { get; protected set; }

	public override Color color { get { return settings.color; } }
	public override Sprite sprite { get { return settings.sprite; } }
	public override Sprite largeSprite { get { return settings.largeSprite; } }

	public void KillZombie()
	{
		points++;
	}

	public void HighlightZombie()
	{
		highlightedPoints++;
	}

	public void ResetHighlightedZombies()
	{
		highlightedPoints = 0;
	}

	public void ResetTurn()
	{
		points = 0;
	}
}
