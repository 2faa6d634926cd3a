/*
 * Keeps the player's progress in a sync file and synchronizes it whenever credentials refresh,
 * gold changes, or a level or gate is passed. A successful sync reloads values from the file and
 * raises the success and level-changed events. On a conflict, a merged copy is built from local
 * and remote values. If Merge can reconcile them, the file is resolved automatically; otherwise
 * onSyncConflict hands the copy to the listener, who later calls ResolveSyncConflict to keep
 * either local or remote values.
 */
using Amazon.CognitoSync.SyncManager;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SZ3SavedProgressData : SZ3ProgressData
{
	public const string fileName = "progress";
	
	public event Action onSyncBegin;
	public event Action onSyncSuccess;
	public event Action onSyncFailure;
	public event Action<SZ3ConflictProgressData> onSyncConflict;
	public event Action onCurrentLevelChanged;
	
	protected ObfuscatedSyncFile _file;
	
	public bool hasBeenSynced { get; protected set; }
	
	public SZ3SavedProgressData()
	{
		_file = new ObfuscatedSyncFile(fileName, OnSyncSuccess, OnSyncFailure, OnSyncConflict);
		
		GRCognito.onRefreshCreds += Synchronize;
		
		InitializeValues(_file);
		
		// sync on gold change
		gold.onAmountChanged += Synchronize;
		
		// A fresh profile writes its defaults, so the file holds every key.
		if(currentLevel == 0)
			SaveValues(_file);
	}
	
	public void Synchronize()
	{
		// Without GRCognito availability nothing is synced and onSyncBegin is not raised.
		if(!GRCognito.available)
			return;
		
		if(onSyncBegin != null)
			onSyncBegin();
		
		_file.Synchronize();
	}
	
	public LevelEndData FinishLevel(int levelNumber, float fooCompletion)
	{
		// Replaying a level that was already passed counts nothing: no attempts and no save.
		if(levelNumber >= 0 && levelNumber < currentLevel)
			return new LevelEndData(false, 0, 0);
		
		// Example: a completion of 0.97 fails but bumps both attempts and foo95Attempts; 1.0
		// succeeds, and the counts from before the reset are returned.
		bool success = fooCompletion >= 1.0f;
		
		attempts++;
		if(fooCompletion >= 0.95f)
			foo95Attempts++;
	
		int finalAttempts = attempts;
		int final95Attempts = foo95Attempts;
		
		if(success)
		{
			if(levelNumber >= 0)
			{
				// completed a normal level
				currentLevel = levelNumber + 1;
				
				// don't register as a gate
				if(_TEMP_Progress.levelsDirectory.organizedGates.ContainsKey(currentLevel))
					levelNumber = -1;
			}
			
			Debug.Log(levelNumber);
			// A negative levelNumber, or a finished level that leads into a gate, advances the
			// gate counter; after three gates it wraps to -1.
			if(levelNumber < 0)
			{
				// completed a gate level
				currentGateLevel++;
				
				// we ran out of gate levels
				if(currentGateLevel >= 3)
					currentGateLevel = -1; 
			}
			
			attempts = 0;
			foo95Attempts = 0;
		}
		
		SaveValues(_file);
		
		if(success)
		{
			if(onCurrentLevelChanged != null)
				onCurrentLevelChanged();
			
			Synchronize();
		}
		
		return new LevelEndData(success, finalAttempts, final95Attempts);
	}
	
	public void PassCurrentGate()
	{
		if(!_TEMP_Progress.levelsDirectory.organizedGates.ContainsKey(currentLevel))
		{
			Debug.Log("no current gate");
			return;
		}
		
		currentGateLevel = -1;
		SaveValues(_file);
		
		Synchronize();
		if(onCurrentLevelChanged != null)
			onCurrentLevelChanged();
	}
	
	public void UnlockAll()
	{
		currentLevel = 1000;
	}
	
	public void UnlockToLevel(int level)
	{
		currentLevel = level;
	}
	
	public void UseRewind()
	{
		unlockedRewind = true;
		SaveValues(_file);
	}
	
	public void UseContinue()
	{
		unlockedContinue = true;
		SaveValues(_file);
	}
	
	public void UseRefill()
	{
		usedRefill = true;
		SaveValues(_file);
	}
	
	public void ResolveSyncConflict(SZ3ConflictProgressData conflict, bool keepLocal)
	{
		// Keeping local overwrites the conflict copy with this data before resolving; otherwise
		// its merged remote values win.
		if(keepLocal)
			conflict.CopyFrom(this);
		
		_file.Resolve(conflict.Resolve());
		// Reloads so this object reflects the resolved records before listeners run.
		InitializeValues(_file);
		
		if(onSyncSuccess != null)
			onSyncSuccess();
		
		Synchronize();
	}
	
	
	/********************************************************************
	 * callbacks
	 */
	protected void OnSyncSuccess()
	{
		Debug.Log("Sync Success");
		
		hasBeenSynced = true;
		
		InitializeValues(_file);
		
		if(onSyncSuccess != null)
			onSyncSuccess();
		
		if(onCurrentLevelChanged != null)
			onCurrentLevelChanged();
	}
	
	protected void OnSyncFailure()
	{
		Debug.Log("Sync Failure");
		if(onSyncFailure != null)
			onSyncFailure();
	}
	
	protected bool OnSyncConflict(List<SyncConflict> conflicts)
	{
		Debug.Log("Sync Conflict");
		SZ3ConflictProgressData progress = new SZ3ConflictProgressData(_file.GetValues(), conflicts);
		
		// merge success
		if(progress.Merge(this))
		{
			// still update conflict file with merged progress data
			_file.Resolve(progress.Resolve());
			return true;
		}
		
		// merge fail
		else
		{
			Debug.Log("Conflict Callback");
			if(onSyncConflict != null)
				onSyncConflict(progress);
			
			return false;
		}
	}
}
