/*
 * Holds the game's saved progress and economy as static state behind a single host object.
 * Initialize creates that host, kept across scene loads, then loads the levels directory and save
 * file and builds the energy systems, currency items, powerups and punch card on them. The host
 * ticks both energy systems every frame and saves on pause and on quit. Finishing a level, buying
 * a gate unlock and ReviewBribe each change state and save at once; LevelEndData carries
 * progress.FinishLevel's result back to the caller.
 */
using UnityEngine;

public struct LevelEndData
{
	public bool firstCompletion;
	public int attempts;
	public int foo95Attempts;

	public LevelEndData(bool firstCompletion, int attempts, int foo95Attempts)
	{
		this.firstCompletion = firstCompletion;
		this.attempts = attempts;
		this.foo95Attempts = foo95Attempts;
	}
}

public class _TEMP_Progress : MonoBehaviour
{
	//Keys //////////////////////////////////////////////////////////////
	public const string saveFileName = "VersaillesQueen";
	public const string maxLevelKey = "maxLevelv1";
	public const string levelCompleteKey = "levelComplete_";
	public const string levelAttemptsKey = "levelAttempts_";
	public const string levelFoo90Key = "levelFoo90_";
	public const string levelFoo95Key = "levelFoo95_";
	public const string applicationVersionKey = "applicationVersion";
	public const string reviewBribeUsedKey = "reviewBribeUsed";

	//Static variables //////////////////////////////////////////////////
	public static EnergySystem energy {get; protected set;}
	public static EnergySystem gateEnergy {get; protected set;}
	public static PunchCard punchCard {get; protected set;}
	public static IncrementalCurrencyItem levelContinue {get; protected set;}
	public static CurrencyItem levelRewind {get; protected set;}
	public static CurrencyItem gateSkip {get; protected set;}
	public static CollectablePowerup[] powerups {get; protected set;}
	public static SZ3SavedProgressData progress {get; protected set;}
	public static LevelsDirectory levelsDirectory {get; protected set;}
	public static bool reviewBribeUsed {get; protected set;}
	protected static ObfuscatedFile _saveFile;
	protected static _TEMP_Progress _instance;
	/// <summary>
	/// True once Initialize has created the host object.
	/// </summary>
	public static bool initialized {get {return _instance != null;}}

	//Methods ///////////////////////////////////////////////////////////
	private void Update()
	{
		energy.Update();
		gateEnergy.Update();
	}

	private void OnApplicationPause(bool paused)
	{
		// Saving only when pausing, not when resuming, keeps state written before the app may be
		// suspended.
		if (paused) Save();
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	public static void Initialize()
	{
		// Repeated calls return here, so the first set of systems and the first save file stay in
		// use.
		if (_instance != null) return;
		GameObject g = new GameObject("_TEMP_Progress");
		_instance = g.AddComponent<_TEMP_Progress>();
		// Keeping the host across scene loads keeps its per-frame energy updates and its pause and
		// quit saves running.
		DontDestroyOnLoad(g);
		progress = new SZ3SavedProgressData();
		levelsDirectory = LevelsDirectory.LoadDirectory(false);
		// The save file is created before everything built on it, and the gold from progress is
		// shared as the currency for each item.
		_saveFile = new ObfuscatedFile(saveFileName);
		energy = new EnergySystem(_saveFile, "energy", 5, 1800, progress.gold, 9, "Energy");
		gateEnergy = new EnergySystem(_saveFile, "gateEnergy", 1, 3600 * 24, null, 0, "Time until next test level");
		levelContinue = new IncrementalCurrencyItem(progress.gold, 9, 3, "Continue");
		levelRewind = new CurrencyItem(progress.gold, 6, "Rewind");
		gateSkip = new CurrencyItem(progress.gold, 9, "Gate Skip");
		powerups = new CollectablePowerup[] { new CollectablePowerup(_saveFile, SZ3ProgressData.extraMovesPowerupKey, progress.gold, 9, 3, "Extra Moves", "More shots for a level"), new CollectablePowerup(_saveFile, SZ3ProgressData.nukePowerupKey, progress.gold, 12, 3, "Nuke", "A blast for a level"), new CollectablePowerup(_saveFile, SZ3ProgressData.doublePowerupKey, progress.gold, 6, 3, "Double", "Double shots for a level") };
		punchCard = new PunchCard(new PunchCardReward[] { new PunchCardReward(progress.gold, 1), new PunchCardReward(progress.gold, 1), new PunchCardReward(progress.gold, 1), new PunchCardReward(progress.gold, 1), new PunchCardReward(progress.gold, 3) }, 3600, _saveFile, "punchCard");
		reviewBribeUsed = _saveFile.GetBool(reviewBribeUsedKey, false);
		// A missing stored value reads as 0, so a first run or any change of the directory's
		// version value runs OnNewAppVersionInstalled.
		if (levelsDirectory.version != _saveFile.GetFloat(applicationVersionKey, 0f)) OnNewAppVersionInstalled();
	}

	public static void StartLevel(int level)
	{
		if (_instance == null) return;
		energy.Use();
	}

	public static bool GetLevelPassed(int level)
	{
		// With currentLevel 5, level 4 counts as passed and played, and level 5 as played but not
		// passed.
		return progress.currentLevel > level;
	}

	public static bool GetLevelPlayed(int level)
	{
		return progress.currentLevel >= level;
	}

	public static LevelEndData FinishLevel(int level, float fooCompletion, float score)
	{
		// progress.FinishLevel always runs, but scores, gate energy and energy refunds only apply
		// when fooCompletion reaches 1.
		LevelEndData result = progress.FinishLevel(level, fooCompletion);
		if (fooCompletion >= 1f)
		{
			if (level >= 0)
			{
				float currentScore = levelsDirectory.levels[level].score;
				// The new score is stored first and then compared, and SZ3Dynamo.SubmitPlayerData
				// is called only when it rose above the previous score.
				levelsDirectory.levels[level].score = score;
				if (levelsDirectory.levels[level].score > currentScore)
				{
					SZ3Dynamo.SubmitPlayerData();
				}
			}
			else if (progress.currentGateLevel > 0)
			{
				gateEnergy.Use();
			}
			energy.Give();
		}
		Save();
		return result;
	}

	public static void PurchaseGateUnlock()
	{
		// Nothing is spent or passed when the gate skip cannot be bought; otherwise the purchase,
		// the gate pass and the save happen in that order.
		if (!gateSkip.canPurchase) return;
		gateSkip.Purchase();
		progress.PassCurrentGate();
		Save();
	}

	public static void Save()
	{
		// The flag is written into the save file before _saveFile.Save() so it is part of that
		// write; energy and gateEnergy were built on the same file and save before it.
		_saveFile.SetBool(reviewBribeUsedKey, reviewBribeUsed);
		energy.Save();
		gateEnergy.Save();
		_saveFile.Save();
		levelsDirectory.Save();
	}

	public static void ReviewBribe()
	{
		// Gives 3 gold once; only OnNewAppVersionInstalled clears the flag again.
		if (reviewBribeUsed) return;
		progress.gold.Give(3);
		reviewBribeUsed = true;
		Save();
	}

	protected static void OnNewAppVersionInstalled()
	{
		// The new value is only persisted by the next Save call.
		_saveFile.SetFloat(applicationVersionKey, levelsDirectory.version);
		reviewBribeUsed = false;
	}
}
