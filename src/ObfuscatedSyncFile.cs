/*
 * Implements SaveFile on top of a Cognito Sync dataset opened through GRCognito, so
 * GRCognito.Initialize has to run first. Setters store each value as text with Put, and getters
 * read it back with Get and parse it, returning the given default when the key is absent.
 * Synchronize syncs the dataset, and its success, failure and conflict events are relayed to the
 * callbacks given at construction. Resolve hands the chosen records back after a conflict.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Amazon.CognitoSync.SyncManager;

public class ObfuscatedSyncFile : SaveFile
{
  public delegate bool SyncConflictDelegate(List<SyncConflict> conflicts);

  protected Dataset _dataSet;
  
  protected Action _onSyncSuccess;

  protected Action _onSyncFailure;

  protected SyncConflictDelegate _onSyncConflict;

  public ObfuscatedSyncFile(
    string name,
    Action onSuccess, Action onFailure,
    SyncConflictDelegate onConflict)
  {
    _onSyncSuccess = onSuccess;
    _onSyncFailure = onFailure;
    _onSyncConflict = onConflict;
    
    _dataSet = GRCognito.OpenOrCreateDataset(name);

    _dataSet.OnSyncSuccess += OnSyncSuccess;
    _dataSet.OnSyncFailure += OnSyncFailure;
    // OnSyncConflict is a single delegate that returns bool, so it is assigned rather than added,
    // and this replaces any earlier handler.
    _dataSet.OnSyncConflict = OnSyncConflict;
  }

  public void Synchronize()
  {
    _dataSet.Synchronize();
  }

  public void Resolve(List<Record> records)
  {
    _dataSet.Resolve(records);
  }

  public Dictionary<string ,string> GetValues()
  {
    return _dataSet.GetAll();
  }

  /// <summary>
  /// Nothing to do here: each setter already writes into the dataset, and Synchronize is what sends
  /// it.
  /// </summary>
  public override void Save()
  {
    
  }
  
  public override string GetString(string key, string returnDefault = null)
  {
    string str = _dataSet.Get(key);

    if (str == null)
    {
      return returnDefault;
    }

    return str;
  }
  
  public override void SetString(string key, string val)
  {
    // A null value is ignored, so an existing entry keeps its old value.
    if (val == null)
    {
      return;
    }

    _dataSet.Put(key, val);
  }
  
  public override int GetInt(string key, int returnDefault = 0)
  {
    string str = _dataSet.Get(key);

    if (str == null)
    {
      return returnDefault;
    }

    // Malformed text makes Parse throw instead of falling back to returnDefault.
    return int.Parse(str);
  }
  
  public override void SetInt(string key, int val)
  {
    _dataSet.Put(key, val.ToString());
  }
  
  public override long GetLong(string key, long returnDefault = 0)
  {
    string str = _dataSet.Get(key);
    
    if (str == null)
    {
      return returnDefault;
    }
    
    return long.Parse(str);
  }
  
  public override void SetLong(string key, long val)
  {
    _dataSet.Put(key, val.ToString());
  }
  
  public override float GetFloat(string key, float returnDefault = 0)
  {
    string str = _dataSet.Get(key);
    
    if (str == null)
    {
      return returnDefault;
    }
    
    // Stored in the invariant culture, so a value saved under one locale reads the same under another.
    return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
  }
  
  public override void SetFloat(string key, float val)
  {
    _dataSet.Put(key, val.ToString(System.Globalization.CultureInfo.InvariantCulture));
  }
  
  public override uint GetUInt(string key, uint returnDefault = 0)
  {
    string str = _dataSet.Get(key);
    
    if (str == null)
    {
      return returnDefault;
    }
    
    return uint.Parse(str);
  }
  
  public override void SetUInt(string key, uint val)
  {
    _dataSet.Put(key, val.ToString());
  }
  
  public override bool GetBool(string key, bool returnDefault = false)
  {
    string str = _dataSet.Get(key);
    
    if (str == null)
    {
      return returnDefault;
    }
    
    // bool.ToString writes True or False, which bool.Parse reads back regardless of case.
    return bool.Parse(str);
  }
  
  public override void SetBool(string key, bool val)
  {
    _dataSet.Put(key, val.ToString());
  }
  
  public override DateTime GetDateTime(string key, DateTime returnDefault)
  {
    string str = _dataSet.Get(key);
    
    if (str == null)
    {
      return returnDefault;
    }
    
    // Stored as Ticks; the rebuilt DateTime has Kind Unspecified, whatever Kind it was saved with.
    return new DateTime(long.Parse(str));
  }
  
  public override void SetDateTime(string key, DateTime val)
  {
    _dataSet.Put(key, val.Ticks.ToString());
  }

  protected void OnSyncSuccess(object obj, SyncSuccessEvent result)
  {
    if (_onSyncSuccess == null)
    {
      return;
    }

    _onSyncSuccess();
  }

  protected void OnSyncFailure(object obj, SyncFailureEvent result)
  {
    Debug.Log("Failed sync: " + result.Exception.Message);
    if (_onSyncFailure == null)
    {
      return;
    }

    _onSyncFailure();
  }

  protected bool OnSyncConflict (Dataset data, List<SyncConflict> conflicts)
  {
    if (_onSyncConflict == null)
    {
      // Without a callback, it returns false to the dataset.
      return false;
    }

    return _onSyncConflict(conflicts);
  }

  protected bool OnDatasetMerged (Dataset dataset, List<string> datasetNames)
  {
    Debug.Log(dataset);

    for (int i=0; i<datasetNames.Count; i++)
    {
      Debug.Log(datasetNames[i]);
    }

    // Logs the dataset and each merged name, and always answers false.
    return false;
  }
}
