/*
 * Holds the player's level progress, unlocks, attempt counters and gold, and maps them to named
 * keys in a SaveFile. Subclasses call InitializeValues to read the file, with defaults for missing
 * keys, and SaveValues to write it back; CopyFrom copies every field from another instance, gold
 * included, without saving.
 */
using UnityEngine;

public abstract class SZ3ProgressData
{
	public const string currentLevelKey = "currentLevel";
	public const string currentGateLevelKey = "currentGateLevel";
	public const string unlockedRewindKey = "unlockedRewind";
	public const string unlockedContinueKey = "unlockedContinue";
	public const string usedRefillKey = "usedRefill";
	public const string goldKey = "gold";
	
	public const string extraMovesPowerupKey = "extraMovesPowerup";
	public const string nukePowerupKey = "nukePowerup";
	public const string doublePowerupKey = "doublePowerup";
	
	public const string explosionHelperKey = "explosionHelper";
	public const string replaceHelperKey = "replaceHelper";
	public const string doubleHelperKey = "doubleHelper";
	
	public const string attemptsKey = "attempts";
	public const string foo95AttemptsKey = "foo95Attempts";
	
	public int currentLevel { get; protected set; }
	
	public int currentGateLevel { get; protected set; }
	
	public bool unlockedRewind { get; protected set; }
	
	public bool unlockedContinue { get; protected set; }
	
	public bool usedRefill { get; protected set; }
	
	public int attempts { get; protected set; }
	
	public int foo95Attempts { get; protected set; }
	
	public Currency gold { get; protected set; }
	
	/// <summary>
	/// Gold is copied into the existing Currency, so the same instance stays in place.
	/// </summary>
	public virtual void CopyFrom(SZ3ProgressData data)
	{
		currentLevel = data.currentLevel;
		currentGateLevel = data.currentGateLevel;
		unlockedRewind = data.unlockedRewind;
		unlockedContinue = data.unlockedContinue;
		usedRefill = data.usedRefill;
		attempts = data.attempts;
		foo95Attempts = data.foo95Attempts;
		
		gold.CopyFrom(data.gold);
	}
	
	protected void InitializeValues(SaveFile file)
	{
		currentLevel = file.GetInt(currentLevelKey, 0);
		// A missing gate level defaults to -1, the same value FinishLevel sets once three gates
		// are done.
		currentGateLevel = file.GetInt(currentGateLevelKey, -1);
		unlockedRewind = file.GetBool(unlockedRewindKey, false);
		unlockedContinue = file.GetBool(unlockedContinueKey, false);
		usedRefill = file.GetBool(usedRefillKey, false);
		
		// Gold is created on the first call only; later calls reload the existing Currency, so
		// handlers attached to onAmountChanged survive.
		if(gold == null)
			gold = new Currency(file, goldKey, 88888888, "Gold Bars");
		else
			gold.Reload();
		
		attempts = file.GetInt(attemptsKey, 0);
		foo95Attempts = file.GetInt(foo95AttemptsKey, 0);
	}
	
	protected void SaveValues(SaveFile file)
	{
		file.SetInt(currentLevelKey, currentLevel);
		file.SetInt(currentGateLevelKey, currentGateLevel);
		file.SetBool(unlockedRewindKey, unlockedRewind);
		file.SetBool(unlockedContinueKey, unlockedContinue);
		file.SetBool(usedRefillKey, usedRefill);
		file.SetInt(attemptsKey, attempts);
		file.SetInt(foo95AttemptsKey, foo95Attempts);
	
		// Gold is saved through its Currency rather than by key here.
		gold.Save();
	}
}
