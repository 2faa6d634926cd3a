using UnityEngine;
using System;
using System.Collections.Generic;
using Amazon.CognitoSync.SyncManager;

/// <summary>
/// Progress built from local values, with the remote values of conflicting keys laid over them. It
/// saves only to its own UnsavedFile.
/// </summary>
public class SZ3ConflictProgressData : SZ3ProgressData
{
	protected UnsavedFile _file;
	
	protected List<SyncConflict> _conflicts;
	
	public SZ3ConflictProgressData(Dictionary<string, string> localValues, List<SyncConflict> conflicts)
	{
		_conflicts = conflicts;
		
		Dictionary<string, string> mergedValues = new Dictionary<string, string>(localValues);
		for(int i = 0; i < _conflicts.Count; i++)
		{
			// Remote wins for every conflicting key; keys without a conflict keep the local value.
			mergedValues[_conflicts[i].Key] = _conflicts[i].RemoteRecord.Value;
		}
		
		_file = new UnsavedFile(mergedValues);
		InitializeValues(_file);
	}
	
	public override void CopyFrom(SZ3ProgressData data)
	{
		base.CopyFrom(data);
		SaveValues(_file);
	}
	
	//Returns if two conflicting save files can be merged
	public bool Merge(SZ3ProgressData data)
	{		
		bool dataAhead = false; //data has more progress, so its values are taken
		bool thisAhead = false; //this one has more progress
		
		// Only currentLevel and gold decide which side is ahead, and equal values set neither
		// flag. Example: level 5 against 4 with gold 10 against 20 sets both flags, so the merge
		// fails.
		dataAhead |= (data.currentLevel > currentLevel);		
		thisAhead |= (data.currentLevel < currentLevel);		
			
		dataAhead |= (data.gold.amount > gold.amount);		
		thisAhead |= (data.gold.amount < gold.amount);		
		
		Debug.Log(data.currentLevel);
		Debug.Log(currentLevel);
		
		Debug.Log(dataAhead);
		Debug.Log(thisAhead);
		
		//if there is a split we can't merge them
		if(dataAhead && thisAhead)
			return false;
		
		//attempts are only synced if the currentLevel is the same
		if(data.currentLevel > currentLevel)
		{
			// Attempts from a lower level are dropped. At the same level, the higher count of each
			// is kept.
			attempts = data.attempts;
			foo95Attempts = data.foo95Attempts;
		}
		else if(data.currentLevel == currentLevel)
		{
			attempts = Mathf.Max(data.attempts, attempts);
			foo95Attempts = Mathf.Max(data.foo95Attempts, foo95Attempts);
		}
		
		// When neither side is ahead, this side's level and gold stay.
		if(dataAhead)
		{
			currentLevel = data.currentLevel;
			gold.CopyFrom(data.gold);
		}
		
		SaveValues(_file);
		
		return true;
	}

	public List<Record> Resolve()
	{
		List<Record> records = new List<Record>(_conflicts.Count);
		
		for(int i = 0; i < _conflicts.Count; i++)
		{
			// Each conflict resolves to the merged value; a key absent from the file resolves to
			// null.
			records.Add(_conflicts[i].ResolveWithValue(_file.GetString(_conflicts[i].Key, null)));
		}
		
		return records;
	}
}
