using System.IO;

// Level file (Resources/LevelData/NAME.bytes), little endian, strings as BinaryWriter writes them (7-bit length, UTF-8):
//   string character, string theme, string bonusSettings ("" = the LevelItemSettings default), float threeStarPercent,
//   bool disableExplosionPowerup, bool tutorialExplosionPowerup, bool freeContinues
//   Grid: ushort width, ushort height, width*height bytes GridSpaceOrientation (index x + y*width, y 0 at the bottom)
//   DestructibleGrid: ushort n, n x (ushort grid index, byte GridSpaceOrientation)
//   LevelSpawnManager: string baseSettings, string difficulty, float difficultyModifier,
//     byte n, n x (string ZombieGoalSettings, ushort needed), byte n, n x ZombieSpawnSettings: string baseSettings,
//     ushort n, n x (ushort spawn-grid index, float weight), string collection, string weights, string continueWeights,
//     int spawnCount, int continueCount, bool spawnsRepeat
//   PlayerPath: byte areas, each: byte options, each: byte parent option, ushort spawn-grid index, byte shots,
//     string tutorial, byte n, n x (byte LevelPath.MovePointType, float x, float y) = route from the parent, start to end
//   LevelGoals: byte n, n x (string LevelGoalSettings, ushort needed, byte spawnCount)
// LevelInfo.Load reads on: byte n, n x string construct prefab, ushort n, n x (byte prefab, byte size, size bytes).
// The spawn grid is LevelBaseSettings width x height at its scale; the block grid is its physical size at scale 1.
public class LevelData
{
	public Character character;
	public ThemeSettings themeSettings;
	public BonusSettings bonusSettings;
	public float threeStarPercent;
	public bool disableExplosionPowerup;
	public bool tutorialExplosionPowerup;
	public bool freeContinues;
	public Grid grid;
	public DestructibleGrid destructibleGrid;
	public LevelSpawnManager spawnManager;
	public PlayerPath path;
	public LevelGoal[] levelGoals;

	public LevelData(BinaryReader reader)
	{
		character = Character.LoadCharacter(reader.ReadString());
		themeSettings = ThemeSettings.LoadSettings(reader.ReadString());
		bonusSettings = BonusSettings.LoadSettings(reader.ReadString());
		threeStarPercent = reader.ReadSingle();
		disableExplosionPowerup = reader.ReadBoolean();
		tutorialExplosionPowerup = reader.ReadBoolean();
		freeContinues = reader.ReadBoolean();
		grid = new Grid(reader);
		destructibleGrid = new DestructibleGrid(reader, grid);
		spawnManager = new LevelSpawnManager(reader);
		path = new PlayerPath(reader, spawnManager.settings);
		levelGoals = new LevelGoal[reader.ReadByte()];
		for (int i = 0; i < levelGoals.Length; i++)
		{
			levelGoals[i] = new LevelGoal();
			levelGoals[i].settings = LevelGoalSettings.LoadSettings(reader.ReadString());
			levelGoals[i].needed = reader.ReadUInt16();
			levelGoals[i].spawnCount = reader.ReadByte();
		}
	}
}
