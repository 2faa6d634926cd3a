/*
 * Keeps players' level scores in a DynamoDB table, with a static cache, scores, keyed by user id.
 * The static constructor hooks the Facebook refresh events. The client is built on first request.
 * A user refresh fetches the user's item, merges it into the local progress, caches it, sends it
 * back and raises onUserRefreshed. A friends refresh batch-fetches the friends' items, caches each
 * one and raises onFriendsRefreshed. All calls are asynchronous, and failures are only logged.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using Amazon.DynamoDBv2;
using Amazon.DynamoDBv2.Model;
using Amazon.Runtime;

// Level scores on the server, one item per Facebook user: "id" (S, the user id), "version" (N, the levels directory version), "scores" (M, level id -> N score).
// Starts on first use (SZ3Friends.Initialize); the user's scores are fetched when Facebook refreshes the user, the friends' when it refreshes the friends.
public class SZ3Dynamo
{
	public const string tableName = "SZ3PlayerScores";
	public const string idKey = "id";
	public const string versionKey = "version";
	public const string scoresKey = "scores";

	public static event Action onUserRefreshed;
	public static event Action onFriendsRefreshed;

	public static Dictionary<string, SZ3PlayerScores> scores { get; protected set; }

	protected static IAmazonDynamoDB _client;

	static SZ3Dynamo()
	{
		scores = new Dictionary<string, SZ3PlayerScores>();
		SZ3Facebook.onUserRefreshed += RefreshUser;
		SZ3Facebook.onFriendsRefreshed += RefreshFriends;
	}

	protected static IAmazonDynamoDB client
	{
		get
		{
			if (_client == null)
			{
				// Built on first request with the Cognito credentials, in the US East 1 region.
				_client = new AmazonDynamoDBClient(GRCognito.credentials, Amazon.RegionEndpoint.USEast1);
			}
			return _client;
		}
	}

	// Sends the local best scores of the logged-in user; nothing while logged out (the next login merges and sends them).
	public static void SubmitPlayerData()
	{
		if (!GRFacebook.loggedIn || SZ3Facebook.user.id == null)
		{
			return;
		}
		LevelScores local = _TEMP_Progress.levelsDirectory.scores;
		Dictionary<string, AttributeValue> levels = new Dictionary<string, AttributeValue>();
		foreach (KeyValuePair<int, float> pair in local.levelScores)
		{
			// DynamoDB numbers travel as strings. Invariant culture keeps a decimal point, so 12.5
			// is sent as "12.5" under any locale.
			levels[pair.Key.ToString()] = new AttributeValue { N = pair.Value.ToString(CultureInfo.InvariantCulture) };
		}
		UpdateItemRequest request = new UpdateItemRequest { TableName = tableName, Key = Key(SZ3Facebook.user.id) };
		// PUT overwrites the stored version and the whole scores map with the local ones.
		request.AttributeUpdates[versionKey] = new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { N = local.version.ToString(CultureInfo.InvariantCulture) } };
		request.AttributeUpdates[scoresKey] = new AttributeValueUpdate { Action = AttributeAction.PUT, Value = new AttributeValue { M = levels } };
		client.UpdateItemAsync(request, OnSubmitted, null);
	}

	protected static Dictionary<string, AttributeValue> Key(string id)
	{
		Dictionary<string, AttributeValue> key = new Dictionary<string, AttributeValue>();
		key[idKey] = new AttributeValue { S = id };
		return key;
	}

	protected static SZ3PlayerScores ToScores(string id, Dictionary<string, AttributeValue> item)
	{
		Dictionary<int, float> levels = new Dictionary<int, float>();
		AttributeValue v;
		if (item.TryGetValue(scoresKey, out v))
		{
			foreach (KeyValuePair<string, AttributeValue> pair in v.M)
			{
				// Map keys are level ids written as strings and are parsed back to ints; the
				// values use invariant culture to match SubmitPlayerData.
				levels[int.Parse(pair.Key)] = float.Parse(pair.Value.N, CultureInfo.InvariantCulture);
			}
		}
		// An item without a version reads as version 0.
		float version = item.TryGetValue(versionKey, out v) ? float.Parse(v.N, CultureInfo.InvariantCulture) : 0f;
		return new SZ3PlayerScores(id, version, levels);
	}

	protected static void RefreshUser()
	{
		if (!GRFacebook.loggedIn)
		{
			return;
		}
		// The user id goes along as the request state, so the reply is filed under the id that was
		// asked for.
		client.GetItemAsync(new GetItemRequest { TableName = tableName, Key = Key(SZ3Facebook.user.id) }, OnUserScores, SZ3Facebook.user.id);
	}

	protected static void RefreshFriends()
	{
		if (!GRFacebook.loggedIn || SZ3Facebook.facebookFriends.Count == 0)
		{
			return;
		}
		KeysAndAttributes keys = new KeysAndAttributes();
		for (int i = 0; i < SZ3Facebook.facebookFriends.Count; i++)
		{
			// One key per friend, all sent in a single batch request.
			keys.Keys.Add(Key(SZ3Facebook.facebookFriends[i].id));
		}
		BatchGetItemRequest request = new BatchGetItemRequest();
		request.RequestItems[tableName] = keys;
		client.BatchGetItemAsync(request, OnFriendsScores, null);
	}

	// The server's scores are merged into the local ones (best of both), and the merged scores sent back.
	protected static void OnUserScores(AmazonServiceResult result)
	{
		if (result.Exception != null)
		{
			Debug.Log("Couldn't get player scores: " + result.Exception.Message);
			return;
		}
		string id = (string)result.state;
		LevelScores local = _TEMP_Progress.levelsDirectory.scores;
		local.SetId(id);
		local.Merge(ToScores(id, ((GetItemResponse)result.Response).Item));
		// The merged local scores serve as the user's own entry in scores.
		scores[id] = local;
		// Sends the merged result back, so the server also ends up with the best of both.
		SubmitPlayerData();
		if (onUserRefreshed != null)
		{
			onUserRefreshed();
		}
	}

	protected static void OnFriendsScores(AmazonServiceResult result)
	{
		if (result.Exception != null)
		{
			Debug.Log("Couldn't get friends' scores: " + result.Exception.Message);
			return;
		}
		List<Dictionary<string, AttributeValue>> items = ((BatchGetItemResponse)result.Response).Responses[tableName];
		for (int i = 0; i < items.Count; i++)
		{
			// Each returned item replaces that friend's entry; friends with no stored item keep
			// any entry they already had.
			scores[items[i][idKey].S] = ToScores(items[i][idKey].S, items[i]);
		}
		if (onFriendsRefreshed != null)
		{
			onFriendsRefreshed();
		}
	}

	protected static void OnSubmitted(AmazonServiceResult result)
	{
		// A failed submit is only logged and not retried here.
		if (result.Exception != null)
		{
			Debug.Log("Couldn't submit player scores: " + result.Exception.Message);
		}
	}
}
