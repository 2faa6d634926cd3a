// Stand-in for the Unity engine's platform services: Application, Screen, SystemInfo, Debug, PlayerPrefs, Input, WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public static class Application
	{
		public static string persistentDataPath
		{
			get
			{
				string d = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				// The path comes from GAME_DATA_DIR or a data folder under the working directory
				// and is created on each read, unlike Unity's per-platform path.
				d = Path.GetFullPath(string.IsNullOrEmpty(d) ? Path.Combine(Directory.GetCurrentDirectory(), "data") : d);
				Directory.CreateDirectory(d);
				return d;
			}
		}
		/// <summary>
		/// genuine is fixed at false, where Unity reports true for an unaltered build.
		/// </summary>
		public static bool genuine => false;
		public static bool isPlaying => true;
		public static string version => "1.0";
		public static int loadedLevel => Engine._level;
		public static string loadedLevelName => Engine._levelName;
		public static void LoadLevel(string name) => Engine.LoadLevel(name);
		public static void LoadLevel(int index) => Engine.LoadLevel(index);
		/// <summary>
		/// This only logs the URL, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
		public static void Quit()
		{
			Engine.quit = true;
			foreach (Component c in Engine._components.ToArray()) if (c._live) Engine.Message(c, "OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}
	}

	public static class Screen
	{
		public static int width => 1280;
		public static int height => 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}


	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get
			{
				string f = Path.Combine(Application.persistentDataPath, "device_id");
				// This is a random id kept in a file under persistentDataPath, not derived from
				// the hardware as in Unity.
				if (!File.Exists(f)) File.WriteAllText(f, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(f).Trim();
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message, Object context = null) => Engine.Log(message == null ? "Null" : message.ToString());
		public static void LogWarning(object message, Object context = null) => Engine.Log("[warning] " + message);
		public static void LogError(object message, Object context = null) => Engine.Log("[error] " + message);
		public static void LogException(Exception e, Object context = null) => Engine.Log("[error] " + e);
		public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed" + (message != null ? ": " + message : "")); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values;
		static string _dir;

		static Dictionary<string, object> values
		{
			get
			{
				string dir = Application.persistentDataPath;
				if (_values != null && dir == _dir) return _values;
				_dir = dir;
				_values = new Dictionary<string, object>();
				string f = Path.Combine(dir, "playerprefs.txt");
				if (File.Exists(f))
					foreach (string line in File.ReadAllLines(f))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string k = Uri.UnescapeDataString(p[0]), v = Uri.UnescapeDataString(p[2]);
						_values[k] = p[1] == "i" ? int.Parse(v) : p[1] == "f" ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
					}
				return _values;
			}
		}
		internal static void Reload() => _values = null;
		/// <summary>
		/// Every set rewrites the whole file, where Unity writes only on Save or quit.
		/// </summary>
		static void Set(string key, object v) { values[key] = v; Save(); }
		static T Get<T>(string key, T def) => values.TryGetValue(key, out object v) && v is T t ? t : def;
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key) => Get(key, 0);
		public static int GetInt(string key, int def) => Get(key, def);
		public static float GetFloat(string key) => Get(key, 0f);
		public static float GetFloat(string key, float def) => Get(key, def);
		public static string GetString(string key) => Get(key, "");
		public static string GetString(string key, string def) => Get(key, def);
		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (var kv in values)
			{
				string t = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string v = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				b.Append(Uri.EscapeDataString(kv.Key)).Append('\t').Append(t).Append('\t').Append(Uri.EscapeDataString(v)).Append('\n');
			}
			File.WriteAllText(Path.Combine(_dir, "playerprefs.txt"), b.ToString());
		}
	}

	public struct Touch
	{
		public int fingerId, tapCount;
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Vector3 _pos, _prevPos, _pendingPos;
		static bool _down, _pendingDown, _downEvt, _upEvt, _downFrame, _upFrame;
		public static Vector3 mousePosition => _pos;

		internal static void SetPointer(Vector3 p, bool down)
		{
			_pendingPos = p;
			if (down != _pendingDown) { if (down) _downEvt = true; else _upEvt = true; }
			_pendingDown = down;
		}
		internal static void BeginFrame()
		{
			_prevPos = _pos; _pos = _pendingPos;
			_downFrame = _downEvt; _upFrame = _upEvt; _downEvt = _upEvt = false;
			if (_downFrame) _prevPos = _pos;
			_down = _pendingDown;
		}
		internal static void Reset()
		{
			_pos = _prevPos = _pendingPos = Vector3.zero;
			_down = _pendingDown = _downEvt = _upEvt = _downFrame = _upFrame = false;
		}
		public static bool GetMouseButton(int b) => b == 0 && (_down || _downFrame);
		public static bool GetMouseButtonDown(int b) => b == 0 && _downFrame;
		public static bool GetMouseButtonUp(int b) => b == 0 && _upFrame;
		/// <summary>
		/// Only button 0 exists, and the pointer also shows up as one touch, unlike Unity, where
		/// mouse input makes no touches.
		/// </summary>
		public static int touchCount => _down || _downFrame || _upFrame ? 1 : 0;
		public static Touch GetTouch(int i)
		{
			if (i != 0 || touchCount == 0) throw new ArgumentException("Index out of bounds.");
			TouchPhase ph = _downFrame ? TouchPhase.Began : !_down ? TouchPhase.Ended : _pos != _prevPos ? TouchPhase.Moved : TouchPhase.Stationary;
			return new Touch { fingerId = 0, tapCount = 1, position = _pos, deltaPosition = _pos - _prevPos, deltaTime = Time.unscaledDeltaTime, phase = ph };
		}
		public static Touch[] touches => touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) };
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient _http = new HttpClient();
		readonly Task _task;
		byte[] _bytes;
		string _error;
		volatile bool _done;
		public string url { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			_task = Task.Run(() => Fetch(url));
		}

		async Task Fetch(string address)
		{
			try
			{
				Uri u = new Uri(address);
				if (u.IsFile) { _bytes = File.ReadAllBytes(u.LocalPath); return; }
				string map = Environment.GetEnvironmentVariable("GAME_HOST_MAP");
				if (!string.IsNullOrEmpty(map))
					foreach (string e in map.Split(','))
					{
						string[] kv = e.Split('=');
						// A host named in GAME_HOST_MAP as host=target is fetched over plain http
						// from the target, keeping path and query.
						if (kv.Length == 2 && kv[0].Trim().Equals(u.Host, StringComparison.OrdinalIgnoreCase)) { u = new Uri("http://" + kv[1].Trim() + u.PathAndQuery); break; }
					}
				using (HttpResponseMessage r = await _http.GetAsync(u))
				{
					_bytes = await r.Content.ReadAsByteArrayAsync();
					if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
				}
			}
			catch (Exception e) { _error = e.InnerException?.Message ?? e.Message; _bytes = null; }
			finally { _done = true; }
		}

		// Frames take no real time here, so a coroutine waiting on a request holds its frame until the request ends.
		internal bool Finish() { _task.Wait(); return _done; }
		/// <summary>
		/// Progress jumps from 0 to 1 with no steps between.
		/// </summary>
		public float progress => _done ? 1f : 0f;
		public string error => _done ? _error : null;
		public byte[] bytes => _done && _bytes != null ? _bytes : new byte[0];
		public string text => Encoding.UTF8.GetString(bytes);
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
		/// <summary>
		/// Dispose does nothing, while Unity's aborts a request still running.
		/// </summary>
		public void Dispose() { }
	}
}
