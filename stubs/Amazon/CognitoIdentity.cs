// Stand-in for the AWS SDK's Cognito identity (Amazon.CognitoIdentity): an identity id kept in the persistent data folder, logins linked to identities in the remote store.
using System;
using System.Collections.Generic;
using System.IO;
using Amazon.Runtime;

namespace Amazon.CognitoIdentity
{
	public class IdentityChangedArgs : EventArgs
	{
		public string OldIdentityId { get; private set; }
		public string NewIdentityId { get; private set; }

		public IdentityChangedArgs(string oldIdentityId, string newIdentityId)
		{
			OldIdentityId = oldIdentityId;
			NewIdentityId = newIdentityId;
		}
	}

	public class CognitoAWSCredentials
	{
		string _identityId;
		RegionEndpoint _region;

		public event EventHandler<IdentityChangedArgs> IdentityChangedEvent;

		public Dictionary<string, string> Logins { get; private set; }

		/// <summary>
		/// identityPoolId is unused here; the real credentials send it to the Cognito service to
		/// get identities.
		/// </summary>
		public CognitoAWSCredentials(string identityPoolId, RegionEndpoint region)
		{
			_region = region;
			Logins = new Dictionary<string, string>();
			string path = Storage.Local("identity");
			_identityId = File.Exists(path) ? File.ReadAllText(path) : null;
		}

		public string GetCachedIdentityId()
		{
			return _identityId;
		}

		public void AddLogin(string providerName, string token)
		{
			Logins[providerName] = token;
		}

		// A login already linked to an identity gives that identity; otherwise the cached or a new one, which the logins are then linked to.
		public string GetIdentityId()
		{
			string id = null;
			if (Logins.Count > 0)
			{
				string path = Storage.Cloud("logins.json");
				Dictionary<string, string> linked = Storage.Read<Dictionary<string, string>>(path);
				foreach (KeyValuePair<string, string> login in Logins)
				{
					if (id == null)
					{
						linked.TryGetValue(login.Key + " " + login.Value, out id);
					}
				}
				id = id ?? _identityId ?? NewIdentityId();
				foreach (KeyValuePair<string, string> login in Logins)
				{
					linked[login.Key + " " + login.Value] = id;
				}
				Storage.Write(path, linked);
			}
			SetIdentityId(id ?? _identityId ?? NewIdentityId());
			return _identityId;
		}

		/// <summary>
		/// Here this only resolves the identity and gives no credentials; the real method also
		/// fetches temporary AWS credentials.
		/// </summary>
		public void GetCredentialsAsync(AmazonServiceCallback callback, object state)
		{
			MainLoop.Post(() =>
			{
				Exception error = null;
				try
				{
					GetIdentityId();
				}
				catch (Exception e)
				{
					error = e;
				}
				callback(new AmazonServiceResult(null, error, state));
			});
		}

		public void ClearCredentialsAndIdentity()
		{
			Logins.Clear();
			SetIdentityId(null);
		}

		string NewIdentityId()
		{
			return _region.SystemName + ":" + Guid.NewGuid().ToString();
		}

		void SetIdentityId(string id)
		{
			string old = _identityId;
			if (id == old)
			{
				return;
			}
			_identityId = id;
			string path = Storage.Local("identity");
			if (id == null)
			{
				if (File.Exists(path))
				{
					File.Delete(path);
				}
			}
			else
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				File.WriteAllText(path, id);
			}
			if (IdentityChangedEvent != null)
			{
				IdentityChangedEvent(this, new IdentityChangedArgs(old, id));
			}
		}
	}
}
