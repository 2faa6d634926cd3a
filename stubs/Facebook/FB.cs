// Stand-in for the Facebook SDK (FB, HttpMethod, OGActionType): sign-in as the "me" user of facebook_graph.json in the persistent data folder, Graph API GET/DELETE and app requests answered from and written to that file; callbacks arrive on the main loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Facebook.MiniJSON;
using Node = System.Collections.Generic.Dictionary<string, object>;

namespace Facebook
{
	public enum HttpMethod
	{
		GET,
		POST,
		DELETE
	}

	public enum OGActionType
	{
		Send,
		AskFor
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken != null; } }
		public static string UserId { get; private set; }
		public static string AccessToken { get; private set; }

		static FBRunner _runner;
		static string GraphFile { get { return Path.Combine(Application.persistentDataPath, "facebook_graph.json"); } }
		static string SessionFile { get { return Path.Combine(Application.persistentDataPath, "facebook_session.txt"); } }

		public static void Init(Action onInitComplete)
		{
			Later(delegate
			{
				IsInitialized = true;
				Node me = Me(Load());
				if (me != null && File.Exists(SessionFile) && File.ReadAllText(SessionFile) == Id(me))
				{
					SetUser(Id(me));
				}
				onInitComplete?.Invoke();
			});
		}

		public static void Login(string scope, Action<FBResult> callback)
		{
			// Sign-in happens at once as the "me" user of the graph file, with no login dialog,
			// and the scope argument is ignored; the Facebook SDK asks the user through its login
			// dialog for the permissions named in scope.
			Answer(callback, delegate
			{
				Node me = Me(Load());
				if (me == null)
				{
					throw new Exception("Login failed: facebook_graph.json has no \"me\" user");
				}
				SetUser(Id(me));
				File.WriteAllText(SessionFile, UserId);
				return Json.Serialize(new Node { { "user_id", UserId }, { "access_token", AccessToken } });
			});
		}

		public static void Logout()
		{
			SetUser(null);
			File.Delete(SessionFile);
		}

		public static void API(string query, HttpMethod method, Action<FBResult> callback)
		{
			Answer(callback, delegate
			{
				if (!IsLoggedIn)
				{
					throw new Exception("400 An active access token must be used to query the graph");
				}
				Node g = Load();
				string[] q = query.Split('?');
				string[] path = q[0].Trim('/').Split('/');
				string fields = q.Length < 2 ? null : q[1].Split('&').Where(p => p.StartsWith("fields=")).Select(p => p.Substring(7)).FirstOrDefault();
				Node node = path[0] == "me" || path[0] == UserId ? Me(g) : Items(g, "friends").Concat(Items(g, "apprequests")).Concat(Items(g, "apprequests").Select(r => r.GetValueOrDefault("from")).OfType<Node>()).FirstOrDefault(n => Id(n) == path[0]);
				if (node == null || path.Length > 2)
				{
					throw new Exception("404 (#803) Some of the aliases you requested do not exist: " + q[0]);
				}
				if (method == HttpMethod.DELETE)
				{
					if (!((List<object>)g["apprequests"]).Remove(node))
					{
						throw new Exception("400 (#100) Only requests can be deleted: " + q[0]);
					}
					Save(g);
					return "true";
				}
				// POST is refused with an error result, whereas the Graph API accepts POST to
				// publish or create objects.
				if (method != HttpMethod.GET)
				{
					throw new Exception("405 The local graph answers GET and DELETE only");
				}
				return Json.Serialize(path.Length == 1 ? Select(g, node, fields) : Field(g, node, path[1], fields, int.MaxValue));
			});
		}

		public static void AppRequest(string message, OGActionType actionType, string objectId, string[] to, string data, string title, Action<FBResult> callback)
		{
			// actionType and objectId are dropped, so no Open Graph action is attached to the
			// request as the Facebook SDK does.
			AppRequest(message, to, null, null, null, data, title, callback);
		}

		public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients, string data, string title, Action<FBResult> callback)
		{
			// Requests are written to the graph file at once with no request dialog, and filters
			// and title are ignored; the Facebook SDK shows the request dialog, where filters and
			// title shape what the user sees.
			Answer(callback, delegate
			{
				Node g = Load();
				List<Node> friends = Items(g, "friends");
				List<string> ids = (to ?? friends.Select(Id).Except(excludeIds ?? new string[0]).Take(maxRecipients ?? int.MaxValue)).ToList();
				if (!IsLoggedIn || ids.Count == 0)
				{
					throw new Exception(IsLoggedIn ? "The request has no recipients" : "400 Not logged in");
				}
				string request = Guid.NewGuid().ToString("N").Substring(0, 15);
				foreach (string id in ids)
				{
					Node friend = friends.FirstOrDefault(f => Id(f) == id);
					((List<object>)g["apprequests"]).Add(new Node
					{
						{ "id", request + "_" + id },
						{ "from", new Node { { "id", UserId }, { "name", Me(g).GetValueOrDefault("name") } } },
						{ "to", new Node { { "id", id }, { "name", friend == null ? null : friend.GetValueOrDefault("name") } } },
						{ "message", message },
						{ "data", data },
						{ "created_time", DateTime.UtcNow.ToString("s") + "+0000" }
					});
				}
				Save(g);
				return Json.Serialize(new Node { { "request", request }, { "to", ids } });
			});
		}

		public static void GetDeepLink(Action<FBResult> callback)
		{
			Answer(callback, () => Load().GetValueOrDefault("deep_link") as string ?? string.Empty);
		}

		static void SetUser(string id)
		{
			UserId = id;
			AccessToken = id == null ? null : "local-token-" + id;
		}

		static Node Load()
		{
			Node g = File.Exists(GraphFile) ? Json.Deserialize(File.ReadAllText(GraphFile)) as Node : null;
			g = g ?? new Node();
			if (!(g.GetValueOrDefault("apprequests") is List<object>))
			{
				g["apprequests"] = new List<object>();
			}
			return g;
		}

		static void Save(Node g)
		{
			File.WriteAllText(GraphFile, Json.Serialize(g));
		}

		static Node Me(Node g)
		{
			return g.GetValueOrDefault("me") as Node;
		}

		static string Id(Node n)
		{
			return n.GetValueOrDefault("id") as string;
		}

		static List<Node> Items(Node g, string key)
		{
			return ((g.GetValueOrDefault(key) as List<object>) ?? new List<object>()).OfType<Node>().ToList();
		}

		static Node Select(Node g, Node node, string fields)
		{
			Node result = new Node();
			int depth = 0;
			int start = 0;
			fields = fields ?? string.Join(",", node.Keys);
			for (int i = 0; i <= fields.Length; i++)
			{
				char c = i < fields.Length ? fields[i] : ',';
				depth += c == '(' ? 1 : c == ')' ? -1 : 0;
				if (c != ',' || depth > 0)
				{
					continue;
				}
				string[] parts = fields.Substring(start, i - start).Split(new[] { '.' }, 2);
				start = i + 1;
				string sub = null;
				int limit = int.MaxValue;
				for (string mods = parts.Length > 1 ? parts[1] : string.Empty; mods.Length > 0; )
				{
					int open = mods.IndexOf('(');
					int close = open;
					for (int d = 0; (d += mods[close] == '(' ? 1 : mods[close] == ')' ? -1 : 0) > 0; close++)
					{
					}
					string arg = mods.Substring(open + 1, close - open - 1);
					if (mods.StartsWith("limit"))
					{
						limit = int.Parse(arg);
					}
					else
					{
						sub = arg;
					}
					mods = mods.Substring(close + 1).TrimStart('.');
				}
				object value = Field(g, node, parts[0].Trim(), sub, limit);
				if (value != null)
				{
					result[parts[0].Trim()] = value;
				}
			}
			return result;
		}

		static object Field(Node g, Node node, string name, string sub, int limit)
		{
			bool me = Id(node) == UserId;
			if (me && (name == "friends" || name == "apprequests"))
			{
				IEnumerable<Node> items = Items(g, name).Where(n => !(n.GetValueOrDefault("to") is Node to) || Id(to) == UserId);
				return new Node { { "data", items.Take(limit).Select(n => (object)Select(g, n, sub)).ToList() } };
			}
			if (name == "picture")
			{
				string url = node.GetValueOrDefault("picture") as string;
				return new Node { { "data", new Node { { "url", url ?? string.Empty }, { "is_silhouette", string.IsNullOrEmpty(url) } } } };
			}
			return node.GetValueOrDefault(name);
		}

		static void Answer(Action<FBResult> callback, Func<string> answer)
		{
			Later(delegate
			{
				FBResult result;
				try
				{
					result = new FBResult(answer(), null);
				}
				catch (Exception e)
				{
					result = new FBResult(null, e.Message);
				}
				callback?.Invoke(result);
			});
		}

		static void Later(Action action)
		{
			if (_runner == null)
			{
				FBRunner.queue.Clear();
				GameObject go = new GameObject("FacebookCallbacks");
				UnityEngine.Object.DontDestroyOnLoad(go);
				_runner = go.AddComponent<FBRunner>();
			}
			FBRunner.queue.Add(action);
		}
	}

	public class FBRunner : MonoBehaviour
	{
		public static List<Action> queue = new List<Action>();

		void Update()
		{
			Action[] now = queue.ToArray();
			queue.Clear();
			foreach (Action action in now)
			{
				action();
			}
		}
	}
}
