// Stand-in for the AWS SDK's Cognito Sync (Amazon.CognitoSync, .SyncManager) and its server: datasets in local files, synchronized by sync count with a remote store folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using Amazon.CognitoIdentity;
using Amazon.Runtime;

namespace Amazon.CognitoSync
{
	public class AmazonCognitoSyncConfig
	{
		public RegionEndpoint RegionEndpoint { get; set; }
	}
}

namespace Amazon.CognitoSync.SyncManager
{
	public class AmazonCognitoResult
	{
	}

	public class SyncSuccessEvent : EventArgs
	{
	}

	public class SyncFailureEvent : EventArgs
	{
		public Exception Exception { get; private set; }

		public SyncFailureEvent(Exception exception)
		{
			Exception = exception;
		}
	}

	// A record's SyncCount is the remote sync count of the version it holds or was changed from.
	public class Record
	{
		public string Key { get; private set; }
		public string Value { get; private set; }
		public long SyncCount { get; private set; }
		public DateTime LastModifiedDate { get; private set; }
		public bool IsModified { get; private set; }
		[JsonIgnore]
		public bool IsDeleted { get { return Value == null; } }

		[JsonConstructor]
		public Record(string key, string value, long syncCount, DateTime lastModifiedDate, bool isModified)
		{
			Key = key;
			Value = value;
			SyncCount = syncCount;
			LastModifiedDate = lastModifiedDate;
			IsModified = isModified;
		}
	}

	public class SyncConflict
	{
		public string Key { get { return RemoteRecord.Key; } }
		public Record LocalRecord { get; private set; }
		public Record RemoteRecord { get; private set; }

		public SyncConflict(Record remoteRecord, Record localRecord)
		{
			RemoteRecord = remoteRecord;
			LocalRecord = localRecord;
		}

		public Record ResolveWithValue(string value)
		{
			return new Record(Key, value, RemoteRecord.SyncCount, DateTime.UtcNow, true);
		}
	}

	public class Dataset
	{
		public delegate bool SyncConflictDelegate(Dataset dataset, List<SyncConflict> conflicts);

		// The records and, as SyncCount, the remote sync count last synchronized with; Identity is the identity those counts belong to.
		class Store
		{
			public string Identity { get; set; }
			public long SyncCount { get; set; }
			public Dictionary<string, Record> Records { get; set; } = new Dictionary<string, Record>();
		}

		public event EventHandler<SyncSuccessEvent> OnSyncSuccess;
		public event EventHandler<SyncFailureEvent> OnSyncFailure;
		public SyncConflictDelegate OnSyncConflict;

		string _name;
		string _identityId;
		Store _local;

		public Dataset(string name, string identityId)
		{
			_name = name;
			_identityId = identityId;
			// Records are kept as JSON files through Storage, not in the SDK's local database.
			_local = Storage.Read<Store>(LocalPath());
		}

		string LocalPath()
		{
			return Storage.Local("sync", Storage.FileName(_identityId), _name + ".json");
		}

		void SaveLocal()
		{
			Storage.Write(LocalPath(), _local);
		}

		// The records move to the new identity's file; under another identity than they were synced with, they all become unsynced changes.
		internal void ChangeIdentity(string identityId)
		{
			if (File.Exists(LocalPath()))
			{
				File.Delete(LocalPath());
			}
			_identityId = identityId;
			if (identityId != null && _local.Identity != identityId)
			{
				if (_local.Identity != null)
				{
					foreach (Record r in new List<Record>(_local.Records.Values))
					{
						_local.Records[r.Key] = new Record(r.Key, r.Value, 0, r.LastModifiedDate, true);
					}
					_local.SyncCount = 0;
				}
				_local.Identity = identityId;
			}
			SaveLocal();
		}

		public string Get(string key)
		{
			Record r;
			return _local.Records.TryGetValue(key, out r) ? r.Value : null;
		}

		public Dictionary<string, string> GetAll()
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			foreach (Record r in _local.Records.Values)
			{
				if (!r.IsDeleted)
				{
					values[r.Key] = r.Value;
				}
			}
			return values;
		}

		public void Put(string key, string value)
		{
			Record r;
			bool found = _local.Records.TryGetValue(key, out r);
			if (found && r.Value == value)
			{
				return;
			}
			_local.Records[key] = new Record(key, value, found ? r.SyncCount : 0, DateTime.UtcNow, true);
			SaveLocal();
		}

		public void Resolve(List<Record> remoteRecords)
		{
			foreach (Record r in remoteRecords)
			{
				_local.Records[r.Key] = new Record(r.Key, r.Value, r.SyncCount, r.LastModifiedDate, true);
			}
			SaveLocal();
		}

		public void Synchronize()
		{
			// Here synchronizing reads and writes a Storage.Cloud file on the main loop instead of
			// calling the Cognito Sync service.
			MainLoop.Post(DoSynchronize);
		}

		void DoSynchronize()
		{
			try
			{
				if (_identityId == null)
				{
					throw new InvalidOperationException("No identity id: get the credentials before synchronizing " + _name);
				}
				string path = Storage.Cloud("sync", Storage.FileName(_identityId), _name + ".json");
				Store remote = Storage.Read<Store>(path);
				List<SyncConflict> conflicts = new List<SyncConflict>();
				foreach (Record r in remote.Records.Values)
				{
					Record l;
					if (r.SyncCount <= _local.SyncCount || (_local.Records.TryGetValue(r.Key, out l) && l.IsModified && l.SyncCount >= r.SyncCount))
					{
						continue;
					}
					if (l != null && l.IsModified && l.Value != r.Value)
					{
						conflicts.Add(new SyncConflict(r, l));
					}
					else
					{
						_local.Records[r.Key] = r;
					}
				}
				if (conflicts.Count > 0 && (OnSyncConflict == null || !OnSyncConflict(this, conflicts)))
				{
					throw new InvalidOperationException(conflicts.Count + " sync conflicts in " + _name + " were not resolved");
				}
				_local.SyncCount = remote.SyncCount;
				List<Record> pushed = new List<Record>();
				foreach (Record r in _local.Records.Values)
				{
					if (r.IsModified)
					{
						pushed.Add(new Record(r.Key, r.Value, remote.SyncCount + 1, r.LastModifiedDate, false));
					}
				}
				if (pushed.Count > 0)
				{
					remote.SyncCount++;
					foreach (Record r in pushed)
					{
						remote.Records[r.Key] = r;
					}
					Storage.Write(path, remote);
					foreach (Record r in pushed)
					{
						_local.Records[r.Key] = r;
					}
					_local.SyncCount = remote.SyncCount;
				}
				_local.Identity = _identityId;
				SaveLocal();
			}
			catch (Exception e)
			{
				if (OnSyncFailure != null)
				{
					OnSyncFailure(this, new SyncFailureEvent(e));
				}
				return;
			}
			if (OnSyncSuccess != null)
			{
				OnSyncSuccess(this, new SyncSuccessEvent());
			}
		}
	}

	public abstract class CognitoSyncManager
	{
		protected CognitoAWSCredentials _credentials;
		protected Dictionary<string, Dataset> _datasets = new Dictionary<string, Dataset>();

		protected CognitoSyncManager(CognitoAWSCredentials credentials)
		{
			_credentials = credentials;
			credentials.IdentityChangedEvent += (sender, e) =>
			{
				foreach (Dataset d in _datasets.Values)
				{
					d.ChangeIdentity(e.NewIdentityId);
				}
			};
		}

		public Dataset OpenOrCreateDataset(string name)
		{
			Dataset d;
			if (!_datasets.TryGetValue(name, out d))
			{
				_datasets[name] = d = new Dataset(name, _credentials.GetCachedIdentityId());
			}
			return d;
		}
	}

	public class DefaultCognitoSyncManager : CognitoSyncManager
	{
		/// <summary>
		/// config is ignored here; the real manager uses its region to reach the service.
		/// </summary>
		public DefaultCognitoSyncManager(CognitoAWSCredentials credentials, AmazonCognitoSyncConfig config) : base(credentials)
		{
		}
	}
}
