// Stand-in for the AWS SDK's runtime (Amazon, Amazon.Runtime): region, service results, and the main-loop dispatch and file storage the local services use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace Amazon
{
	public class RegionEndpoint
	{
		/// <summary>
		/// This stub defines only USEast1, while the AWS SDK defines an endpoint for each region
		/// and offers lookup by system name.
		/// </summary>
		public static readonly RegionEndpoint USEast1 = new RegionEndpoint("us-east-1");

		public string SystemName { get; private set; }

		RegionEndpoint(string systemName)
		{
			SystemName = systemName;
		}
	}
}

namespace Amazon.Runtime
{
	public delegate void AmazonServiceCallback(AmazonServiceResult result);

	public abstract class AmazonWebServiceResponse
	{
	}

	public class AmazonServiceResult
	{
		public AmazonWebServiceResponse Response { get; private set; }
		public Exception Exception { get; private set; }
		public object state { get; private set; }

		public AmazonServiceResult(AmazonWebServiceResponse response, Exception exception, object state)
		{
			Response = response;
			Exception = exception;
			this.state = state;
		}
	}

	// Runs queued service callbacks from a hidden object's Update, so they arrive on the main loop.
	internal class MainLoop : MonoBehaviour
	{
		static MainLoop _instance;
		static readonly Queue<Action> _queue = new Queue<Action>();

		public static void Post(Action action)
		{
			if (_instance == null)
			{
				GameObject g = new GameObject("AWS MainLoop");
				DontDestroyOnLoad(g);
				_instance = g.AddComponent<MainLoop>();
			}
			_queue.Enqueue(action);
		}

		void Update()
		{
			for (int n = _queue.Count; n > 0; n--)
			{
				_queue.Dequeue()();
			}
		}

		void OnDestroy()
		{
			_queue.Clear();
		}
	}

	// Local files under Application.persistentDataPath/aws; the remote store under GAME_CLOUD_DIR (default: "cloud" beside the persistent data folder).
	internal static class Storage
	{
		static readonly JsonSerializerOptions _options = new JsonSerializerOptions { WriteIndented = true, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

		public static string Local(params string[] parts)
		{
			return Path.Combine(Application.persistentDataPath, "aws", Path.Combine(parts));
		}

		public static string Cloud(params string[] parts)
		{
			string root = Environment.GetEnvironmentVariable("GAME_CLOUD_DIR");
			if (string.IsNullOrEmpty(root))
			{
				root = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Application.persistentDataPath).TrimEnd('/', '\\')), "cloud");
			}
			return Path.Combine(root, Path.Combine(parts));
		}

		public static string FileName(string id)
		{
			return id == null ? "unknown" : id.Replace(':', '_');
		}

		public static T Read<T>(string path) where T : new()
		{
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), _options) : new T();
		}

		public static void Write(string path, object value)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonSerializer.Serialize(value, _options));
		}
	}
}
