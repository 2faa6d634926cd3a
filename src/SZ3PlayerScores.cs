/*
 * Holds one player's score for each level id, along with an id and a version; the indexer gives 0
 * when there is no dictionary or no entry for the level.
 */
using System.Collections.Generic;

[System.Serializable]
public class SZ3PlayerScores
{
	public string id { get; protected set; }
	public float version { get; protected set; }
	public Dictionary<int, float> levelScores { get; protected set; }

	public SZ3PlayerScores()
	{
	}

	public SZ3PlayerScores(string i, float v, Dictionary<int, float> scores)
	{
		id = i;
		version = v;
		levelScores = scores;
	}

	public float this[LevelInfo l]
	{
		get
		{
			float s;
			return levelScores != null && levelScores.TryGetValue(l.levelId, out s) ? s : 0f;
		}
	}
}
