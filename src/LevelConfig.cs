/// <summary>
/// Holds a level id in a static field for the whole run.
/// </summary>
public static class LevelConfig
{
	public static int levelId;
}
