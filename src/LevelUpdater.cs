using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Per-level tuning from a downloaded file, cached on disk and merged by per-level version.
/// </summary>
public class LevelUpdater
{
	public const int fileVersion = 1;			// not per item version, per version for the entire file
	public const int cachedVersion = 1;			// not per item version, so changes to data structure or ordering just require a bump in this value
	
	public const string cachedDataPath = "level_data.txt"; // we will update this every time we get new level data
	public const string cachedDataTempPath = "level_data_temp.txt"; // temporary file
	
	protected static string _dataPath;
	protected static string _tempDataPath;

	protected static Action _onDataLoadSuccess;
	protected static Action _onDataLoadFail;
	
	protected static bool _initialized;
	
	protected static Dictionary<int, LevelUpdateData> _levelData = null;
	
	public static void Initialize()
	{
		// Only the first call loads the cache; later calls keep the data in memory.
		if(_initialized)
			return;
		
		_initialized = true;
		
		_dataPath = Application.persistentDataPath + "/" + cachedDataPath;
		_tempDataPath = Application.persistentDataPath + "/" + cachedDataTempPath;
		
		_levelData = new Dictionary<int, LevelUpdateData>(1000);
		
		FileInfo info = new FileInfo(_dataPath);
		if(!info.Exists)
			return;
		
		using(FileStream stream = new FileStream(_dataPath, FileMode.Open, FileAccess.Read))
		using(BinaryReader reader = new BinaryReader(stream))
		{
			// Layout: int version, int count, then count records of ushort id, ushort version and
			// float modifier.
			reader.ReadInt32(); // version
			int count = reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				int id = reader.ReadUInt16(); // id
				
				// create from cache
				_levelData.Add(id, new LevelUpdateData(id, reader));
			}
		}
	}
	
	public static void UpdateLevelData(Action success, Action fail)
	{
		// Only one pending request is tracked; a second call replaces the first call's callbacks.
		_onDataLoadSuccess = success;
		_onDataLoadFail = fail;
		
		LevelServerUpdate.LoadFile(OnLoadLevelData, OnLoadLevelDataFailed);
	}
	
	public static LevelUpdateData GetLevelData(int id)
	{
		if(_levelData == null || !_levelData.ContainsKey(id))
			return null;
		
		return _levelData[id];
	}
	
	protected static void OnLoadLevelData(byte[] data)
	{
		using(BinaryReader reader = new BinaryReader(new MemoryStream(data)))
		{
			int version = reader.ReadInt32();
			// A wrong file version stops before any record is read, leaving memory and the cache
			// untouched.
			if(version != fileVersion)
			{
				Debug.LogWarning("Incorrect version");
				OnLoadLevelDataFailed();
				return; // don't cache if version doesn't match
			}
			
			int count = reader.ReadInt32();
			for(int i = 0; i < count; i++)
			{
				int id = reader.ReadUInt16(); // id
				if(_levelData.ContainsKey(id))
				{
					// update
					_levelData[id].UpdateData(reader);
				}
				else
				{
					// create
					_levelData.Add(id, new LevelUpdateData(id, reader));
				}
			}
		}
		
		// Writing to a temp file first means a failed write leaves the previous cache intact.
		using(BinaryWriter writer = new BinaryWriter(new FileStream(_tempDataPath, FileMode.Create, FileAccess.Write)))
		{
			// write the temporary file
			writer.Write(cachedVersion); // version
			writer.Write(_levelData.Count);
			
			foreach(LevelUpdateData levelData in _levelData.Values)
			{
				levelData.WriteData(writer);
			}
			
			writer.Close();
		}
		
		// move the temporary file to cached data location
		FileInfo tempInfo = new FileInfo(_tempDataPath);
		if(tempInfo.Exists)
		{
			FileInfo dataInfo = new FileInfo(_dataPath);
			if(dataInfo.Exists)
				dataInfo.Delete();
			
			tempInfo.MoveTo(_dataPath);
		}
		
		// Cleared before invoking, so each callback fires at most once per request.
		Action success = _onDataLoadSuccess;
		_onDataLoadSuccess = null;
		if(success != null)
			success();
	}
	
	protected static void OnLoadLevelDataFailed()
	{
		Action fail = _onDataLoadFail;
		_onDataLoadFail = null;
		if(fail != null)
			fail();
	}
}
