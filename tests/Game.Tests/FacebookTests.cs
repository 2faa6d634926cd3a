/*
 * Tests the game's social features from start to finish. Graph writes the social graph file and
 * the DynamoDB score table into the test's data and cloud folders. Each test then drives a
 * separate game process through Play with typed commands and checks either the printed scene dumps
 * or the files the game wrote back, which Requests and Scores parse with MiniJSON. Runs within one
 * test share state only through these files, so Graph must come before the first Play, and calling
 * it again resets the whole graph, its requests included. The last test calls LevelScores directly
 * in this process instead.
 */
using System.IO;
using System.Linq;
using Facebook.MiniJSON;
using Xunit;
using Node = System.Collections.Generic.Dictionary<string, object>;
using Items = System.Collections.Generic.List<object>;

// Facebook jobs run from the start with a graph file (Ann, friends Bob, Cat, Dan; requests from them) and DynamoDB scores.
public class FacebookTests : GameTest
{
	/// <summary>
	/// Five floor drags with waits between them win level 1, and the final click closes the win
	/// screen so the run ends back on the map.
	/// </summary>
	static readonly string[] WinLevel1 = { "click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play", "wait 5", "drag 400 75 600 75", "wait 8", "drag 400 75 600 75", "wait 8", "drag 400 75 600 75", "wait 10", "drag 400 75 600 75", "wait 8", "drag 400 75 600 75", "wait 10", "click Canvas/Hud/Win/Close", "wait 2" };

	/// <summary>
	/// Rewrites both files on every call. Only the first friends entries of the friend list are
	/// written, but the four requests are always the same, so a request can come from a friend who
	/// is not in the list.
	/// </summary>
	void Graph(int friends = 3)
	{
		string[] names = { "Bob", "Cat", "Dan" };
		// Friend i gets id i + 2 and a picture of 10 * (i + 2) pixels: ids 2, 3 and 4 with 20, 30
		// and 40 pixels. The player has id 1 and 10 pixels, so each picture size on the map tells
		// whose picture it is.
		string f = string.Join(",", names.Take(friends).Select((n, i) => "{\"id\":\"" + (i + 2) + "\",\"first_name\":\"" + n + "\",\"name\":\"" + n + " X\",\"picture\":\"" + Picture(n, 10 * (i + 2)) + "\"}"));
		// The data values "0", "1" and "" mark three kinds of request. The tests show that the
		// entry with empty data is never listed and does not count towards the badge, so the badge
		// starts at 3.
		string r = "{\"id\":\"r1\",\"from\":{\"id\":\"2\",\"name\":\"Bob X\"},\"message\":\"A life for you\",\"data\":\"0\"},{\"id\":\"r2\",\"from\":{\"id\":\"3\",\"name\":\"Cat X\"},\"message\":\"Cat needs a life\",\"data\":\"1\"},{\"id\":\"r3\",\"from\":{\"id\":\"4\",\"name\":\"Dan X\"},\"message\":\"Dan sends a life\",\"data\":\"0\"},{\"id\":\"r4\",\"from\":{\"id\":\"2\",\"name\":\"Bob X\"},\"message\":\"Play with me\",\"data\":\"\"}";
		File.WriteAllText(Path.Combine(_dataDir, "facebook_graph.json"), "{\"me\":{\"id\":\"1\",\"first_name\":\"Ann\",\"name\":\"Ann Lee\",\"picture\":\"" + Picture("Ann", 10) + "\"},\"friends\":[" + f + "],\"apprequests\":[" + r + "]}");
		// Only ids 2 and 3 have score items, with level 1 scores of 0.9 and 1.5. Id 4 has none, so
		// only two friends have scores to show on the map and in a level's ranking.
		Directory.CreateDirectory(Path.Combine(_cloudDir, "dynamo"));
		// The table uses DynamoDB's typed JSON, where every value sits under its type key ("S" for
		// a string, "N" for a number written as a string, "M" for a map).
		File.WriteAllText(Path.Combine(_cloudDir, "dynamo", "SZ3PlayerScores.json"), "{\"KeySchema\":[\"id\"],\"Items\":[{\"id\":{\"S\":\"2\"},\"scores\":{\"M\":{\"1\":{\"N\":\"0.9\"},\"2\":{\"N\":\"0.8\"},\"3\":{\"N\":\"0.7\"}}}},{\"id\":{\"S\":\"3\"},\"scores\":{\"M\":{\"1\":{\"N\":\"1.5\"}}}}]}");
	}

	// A PNG file of size x size pixels (only its header is read); its file URL.
	string Picture(string name, int size)
	{
		string path = Path.Combine(_dataDir, name + ".png");
		// The size goes into the last byte of each of the two final four-byte groups. The (byte)
		// cast keeps only the low eight bits, so only sizes up to 255 come out as given.
		byte[] png = new byte[24] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, (byte)size, 0, 0, 0, (byte)size };
		File.WriteAllBytes(path, png);
		return "file://" + path;
	}

	/// <summary>
	/// Every call starts a new game process, which reads the data and cloud folders as the previous
	/// process left them.
	/// </summary>
	string Play(params string[] commands) => GameRun.Play(_dataDir, _cloudDir, commands);

	/// <summary>
	/// Reads the file again on each call, so the result shows requests the game has added or
	/// removed since Graph wrote it.
	/// </summary>
	Items Requests() => (Items)((Node)Json.Deserialize(File.ReadAllText(Path.Combine(_dataDir, "facebook_graph.json"))))["apprequests"];

	// The player's level scores in the DynamoDB table (level id -> {"N": score}), null without an item.
	Node Scores(string id)
	{
		Node table = (Node)Json.Deserialize(File.ReadAllText(Path.Combine(_cloudDir, "dynamo", "SZ3PlayerScores.json")));
		// Matches the item whose "id" string attribute equals id. FirstOrDefault yields null when
		// no item matches, and the next line passes that null on.
		Node item = ((Items)table["Items"]).Cast<Node>().FirstOrDefault(i => (string)((Node)i["id"])["S"] == id);
		return item == null ? null : (Node)((Node)item["scores"])["M"];
	}

	/// <summary>
	/// Turns a sent request to id 3 with data "0" into "3:0". A request without a "to" entry makes
	/// the lookup throw, so only requests the game sent can be passed here.
	/// </summary>
	static string Sent(object request) => ((Node)((Node)request)["to"])["id"] + ":" + ((Node)request)["data"];

	[Fact]
	public void LoginAndLogoutButtonsFollowTheSessionAndLogoutBringsBackTheDefaultFriends()
	{
		Graph();
		// Splitting on the echoed "> show" puts everything before the first show in shows[0] and
		// the output of the n-th show, up to the next one, in shows[n]. The first Logout click
		// happens before any login, and the game reports it as not active.
		string[] shows = Play("click Canvas/OptionsButton", "click Canvas/Options/Logout", "click Canvas/Options/Close", "show", "click Canvas/Connect", "click Canvas/OptionsButton", "show",
			"click Canvas/Options/Logout", "click Canvas/Options/Close", "click Canvas/Map/Content/Level(Clone)#1", "show").Split("> show");
		Assert.Contains("Canvas/Options/Logout is not active", shows[0]);
		Assert.Contains("button Canvas/Connect", shows[1]);
		Assert.DoesNotContain("Badge", shows[1]);
		Assert.DoesNotContain("button Canvas/Connect", shows[2]);
		Assert.Contains("button Canvas/Options/Logout", shows[2]);
		// Three requests show on the badge after login, because the fourth, which has empty data,
		// is not listed.
		Assert.Contains("text Persistent/Messages/Badge/Count \"3\"", shows[2]);
		Assert.Contains("button Canvas/Connect", shows[3]);
		Assert.DoesNotContain("Badge", shows[3]);
		// After logout the level's ranking shows the default friends again instead of the graph's
		// friends.
		Assert.Contains("ScoreEntry(Clone)#1/Name \"1. Robin\"", shows[3]);
		Assert.Contains("ScoreEntry(Clone)#3/Name \"3. Sam\"", shows[3]);
	}

	[Fact]
	public void FriendsWithScoresStandOnTheMapWithTheirPictures()
	{
		Graph();
		string[] shows = Play("show", "click Canvas/Connect", "show").Split("> show");
		Assert.Contains("image Canvas/Map/Content/Friend(Clone)\n", shows[1]);
		Assert.Contains("image Canvas/Map/Content/Friend(Clone)#1 10x10", shows[2]);
		Assert.Contains("image Canvas/Map/Content/Friend(Clone)#2 20x20", shows[2]);
		Assert.Contains("image Canvas/Map/Content/Friend(Clone)#3 30x30", shows[2]);
		Assert.DoesNotContain("40x40", shows[2]);
	}

	[Fact]
	public void AcceptingAGiftGivesALifeAcceptingAnAskSendsOneAndDeletingRemovesTheRequest()
	{
		Graph();
		// This run starts level 1 and ends, so the next run begins with energy below full. That is
		// why accepting the gift later can raise it, from 4 to 5.
		Play("click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play");
		string entry = "Persistent/MessagesPopup/Requests/Content/RequestEntry(Clone)#";
		// Entry 3 is deleted first and entry 2 is accepted next, leaving only entry 1. A lone
		// entry is printed without a "#" suffix, as the later "RequestEntry(Clone)/Message" check
		// expects.
		string[] shows = Play("click Persistent/Messages", "show", "click Persistent/MessagesPopup/Login", "show", "click " + entry + "3/Delete", "click " + entry + "2/Accept", "show", "click " + entry + "1/Accept", "show").Split("> show");
		Assert.Contains("LoginMessage", shows[1]);
		Assert.DoesNotContain("AcceptAll", shows[1]);
		Assert.DoesNotContain("button Canvas/Connect", shows[2]);
		Assert.Contains("RequestEntry(Clone)#2/User/Name \"Cat\"", shows[2]);
		Assert.Contains("RequestEntry(Clone)#3/Message \"Dan sends a life\"", shows[2]);
		Assert.DoesNotContain("Play with me", shows[2]);
		Assert.Contains("text Persistent/Messages/Badge/Count \"1\"", shows[3]);
		Assert.Contains("RequestEntry(Clone)/Message \"A life for you\"", shows[3]);
		Assert.Contains("text Persistent/Energy/Count \"4\"", shows[3]);
		Assert.Contains("text Persistent/Energy/Count \"5\"", shows[4]);
		Assert.Contains("NoMessages", shows[4]);
		// Accepting the ask (data "1") from id 3 sends id 3 a request with data "0". Deleted and
		// accepted requests no longer appear in the file, so only that one is left.
		Assert.Equal(new[] { "3:0" }, Requests().Select(Sent));
	}

	[Fact]
	public void AskingChosenFriendsForLivesSendsEachARequest()
	{
		Graph();
		Play("click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play");
		// After SelectAll the first Send is refused as not interactable. Selecting entries 1 and 3
		// then sends asks, with data "1", to ids 2 and 4 only.
		string output = Play("click Persistent/Energy", "click Persistent/EnergyPopup/Request", "click Persistent/EnergyPopup/Request", "click Persistent/RequestLives/SelectAll", "click Persistent/RequestLives/Send",
			"click Persistent/RequestLives/Friends/Content/FriendEntry(Clone)#1/Selected", "click Persistent/RequestLives/Friends/Content/FriendEntry(Clone)#3/Selected", "click Persistent/RequestLives/Send");
		Assert.Contains("Persistent/RequestLives/Send is not interactable", output);
		Assert.Equal(new[] { "2:1", "4:1" }, Requests().Skip(3).Select(Sent));
	}

	[Fact]
	public void InvitingFromTheLevelInfoAsksEveryFriend()
	{
		Graph();
		// The first Invite click comes before login and is reported as not active. Only the click
		// after Login sends requests, with empty data, to all three friends.
		string output = Play("click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Invite", "click Persistent/LevelInfo/Login", "click Persistent/LevelInfo/Invite");
		Assert.Contains("Persistent/LevelInfo/Invite is not active", output);
		Assert.Equal(new[] { "2:", "3:", "4:" }, Requests().Skip(3).Select(Sent));
	}

	[Fact]
	public void InvitingThreeFriendsPassesTheGateAndTwoDoNot()
	{
		Graph(2);
		// Writes the saved progress in this process before the game runs, so the map opens with
		// level 4 as the current level and gate 0 still closed in front of level 5.
		Amazon.CognitoSync.SyncManager.Dataset progress = new Amazon.CognitoSync.SyncManager.Dataset(SZ3SavedProgressData.fileName, null);
		progress.Put(SZ3ProgressData.currentLevelKey, "4");
		progress.Put(SZ3ProgressData.currentGateLevelKey, "0");
		// With only two friends in the graph, two Invite clicks send two requests. The gate stays
		// shut: its Close button is still there and level 5 is still disabled.
		string output = Play("click Canvas/Map/Content/Gate(Clone)", "click Persistent/GateInfo/Invite", "click Persistent/GateInfo/Invite", "show");
		Assert.Contains("button Persistent/GateInfo/Close", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#5 (disabled)", output);
		Assert.Equal(new[] { "2:", "3:" }, Requests().Skip(3).Select(Sent));
		// Rewrites the graph with three friends and a fresh request list, so a single invite now
		// reaches three friends and opens the gate.
		Graph(3);
		output = Play("click Canvas/Map/Content/Gate(Clone)", "click Persistent/GateInfo/Invite", "show");
		Assert.DoesNotContain("GateInfo/Close", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#5\n", output);
	}

	[Fact]
	public void ABetterScoreGoesToDynamoAndRanksThePlayerWithFriends()
	{
		Graph();
		Play(WinLevel1);
		// Winning while logged out writes no score item for the player. The score is uploaded only
		// after Connect.
		Assert.Null(Scores("1"));
		string output = Play("click Canvas/Connect", "click Canvas/Map/Content/Level(Clone)#1", "show");
		// The player, with a score above 1.5, ranks ahead of id 3 (1.5) and id 2 (0.9). Id 4 has
		// no score and is not ranked.
		Assert.Contains("ScoreEntry(Clone)#1/Name \"1. Me\"", output);
		Assert.Contains("ScoreEntry(Clone)#2/Name \"2. Cat\"", output);
		Assert.Contains("ScoreEntry(Clone)#3/Name \"3. Bob\"", output);
		Assert.Contains("image Canvas/Map/Content/Level(Clone)#1/Star0", output);
		// DynamoDB numbers are stored as strings, so the value is parsed with the invariant
		// culture to read "1.6" the same way whatever the machine's culture is.
		Assert.True(float.Parse((string)((Node)Scores("1")["1"])["N"], System.Globalization.CultureInfo.InvariantCulture) > 1.5f);
	}

	[Fact]
	public void LevelScoresKeepTheBestOfPlayedAndServerScoresAndSaveThem()
	{
		// Saved on a device set to German and read after it is set to English.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// German culture writes decimals with a comma, so saving here and reading back under en-US
		// fails unless the stored scores do not depend on the current culture.
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		LevelInfo[] levels = { new LevelInfo("A", 1, 1, 1.25f, null, null, null, null, null), new LevelInfo("B", 2, 1, 1.25f, null, null, null, null, null) };
		LevelScores scores = new LevelScores("scoresTest", 1f, levels);
		levels[0].OnDirectoryLoaded(0, scores);
		levels[1].OnDirectoryLoaded(1, scores);
		levels[0].score = 1.2f;
		// A lower score set later does not replace the best one: level A keeps 1.2, and the star
		// count is checked against that.
		levels[0].score = 1.1f;
		Assert.Equal(2, levels[0].stars);
		// The server scores are merged against the local ones. For level 1 the local 1.2 beats the
		// server's 1, and for level 2 the server's 1.3 is kept because there was no local score.
		scores.Merge(new SZ3PlayerScores("1", 1f, new System.Collections.Generic.Dictionary<int, float> { { 1, 1f }, { 2, 1.3f } }));
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
		// A new LevelScores with the same name reads back what the first one saved.
		LevelScores saved = new LevelScores("scoresTest", 1f, levels);
		// The culture is restored before the asserts, so a failing assert cannot leave it changed
		// for the tests that run after this one.
		System.Globalization.CultureInfo.CurrentCulture = culture;
		Assert.Equal(1.2f, saved[levels[0]]);
		Assert.Equal(1.3f, saved[levels[1]]);
	}
}
