/*
 * Runs the game end to end with GameRun.Play against one cloud folder shared by several install
 * folders, then checks the printed screen output and the records in the cloud's progress.json; the
 * last test calls the progress merge directly instead. Install builds each install folder and can
 * pre-fill its local progress dataset, CloudFile and Cloud read the single cloud progress file
 * back, and After cuts the output down to what follows a given command. Tests that play the same
 * install twice reuse its folder, so whatever the first run stored carries into the second.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Amazon.CognitoSync.SyncManager;
using Xunit;
using Record = Amazon.CognitoSync.SyncManager.Record;

// Cloud save: every install logs in as the same Facebook user and shares the test's cloud folder.
public class CloudTests : GameTest
{
	// A data folder with the Facebook graph; given a level, its progress dataset already holds that level (zero-based) and gold, unsynced, as an earlier play left it.
	string Install(string name, int level = -1, int gold = 0)
	{
		// Each install is a sibling of the test's data folder, named by name, so "a" and "b" are
		// separate installs that share only _cloudDir.
		string dir = Path.Combine(_dataDir, "..", name);
		// The sync folder is always created, even when no progress is written, so the
		// progress.json write below has a directory to go into.
		Directory.CreateDirectory(Path.Combine(dir, "aws", "sync", "unknown"));
		File.WriteAllText(Path.Combine(dir, "facebook_graph.json"), "{\"me\": {\"id\": \"1\", \"first_name\": \"Ann\", \"last_name\": \"Lee\", \"name\": \"Ann Lee\"}, \"friends\": [], \"apprequests\": []}");
		if (level >= 0)
		{
			// Braces are doubled because string.Format fills this template, with {0} as the key
			// and {1} as the value; for example, level 2 yields a currentLevel record with Value
			// "2", SyncCount 0 and IsModified true.
			string record = "{{\"Key\": \"{0}\", \"Value\": \"{1}\", \"SyncCount\": 0, \"LastModifiedDate\": \"2025-01-01T00:00:00Z\", \"IsModified\": true}}";
			File.WriteAllText(Path.Combine(dir, "aws", "sync", "unknown", "progress.json"), "{\"Records\": {\"currentLevel\": " + string.Format(record, "currentLevel", level) + ", \"gold\": " + string.Format(record, "gold", gold) + "}}");
		}
		return dir;
	}

	string CloudFile()
	{
		// Single throws unless exactly one progress.json exists anywhere under the cloud's sync
		// folder, so every test expects exactly one cloud dataset.
		return Directory.GetFiles(Path.Combine(_cloudDir, "sync"), "progress.json", SearchOption.AllDirectories).Single();
	}

	string Cloud(string key)
	{
		using JsonDocument d = JsonDocument.Parse(File.ReadAllText(CloudFile()));
		// Values are read back as JSON strings, which is why the tests compare them with text such
		// as "100" and not with numbers.
		return d.RootElement.GetProperty("Records").GetProperty(key).GetProperty("Value").GetString();
	}

	static string After(string output, string command)
	{
		// Only the first occurrence of "> " plus the command is used; if the command never
		// appears, IndexOf gives -1 and Substring throws.
		return output.Substring(output.IndexOf("> " + command));
	}

	[Fact]
	public void LoginSyncsProgressToTheCloudWithTheSyncDisplayHiddenAfterAndAFailedSyncReportedTheSameWay()
	{
		string a = Install("a");
		// The cheat is clicked once before login and once after, and the cloud ends with 100 gold;
		// in the other tests a single click gives 50.
		string output = GameRun.Play(a, _cloudDir, "click Persistent/GoldCheat", "click Canvas/Connect", "click Persistent/GoldCheat", "wait 2", "show");
		// Nothing containing "Sync" may appear before the Connect click, since no sync runs until
		// login.
		Assert.DoesNotContain("Sync", output.Substring(0, output.IndexOf("> click Canvas/Connect")));
		Assert.Contains("Sync Success", After(output, "click Canvas/Connect"));
		Assert.Equal("100", Cloud(SZ3ProgressData.goldKey));
		Assert.Equal("0", Cloud(SZ3ProgressData.currentLevelKey));
		Assert.DoesNotContain("Syncing...", output);

		// Overwriting the cloud file with text that is not JSON makes the next run's sync fail,
		// while the local gold of 100 stays.
		File.WriteAllText(CloudFile(), "damaged");
		output = GameRun.Play(a, _cloudDir, "wait 1", "show");
		Assert.Contains("Failed sync: ", output);
		Assert.Contains("Sync Failure", output);
		Assert.DoesNotContain("Syncing...", output);
		Assert.Contains("text Persistent/Gold/Count \"100\"", output);
	}

	[Fact]
	public void SecondInstallReceivesLevelAndGoldByMergingAndTheMapFollows()
	{
		// Install a starts at zero-based level 2, and its single cheat click brings its gold to
		// 50; install b starts empty.
		GameRun.Play(Install("a", 2), _cloudDir, "click Canvas/Connect", "click Persistent/GoldCheat");
		string output = GameRun.Play(Install("b"), _cloudDir, "click Canvas/Connect", "wait 3", "show");
		Assert.Contains("Sync Conflict", output);
		Assert.DoesNotContain("Conflict Callback", output);
		Assert.Contains("text Persistent/Gold/Count \"50\"", output);
		// The line ends right after #3, so that button carries no "(disabled)" mark, while #4
		// does.
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#3" + Environment.NewLine, output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#4 (disabled)", output);
	}

	[Fact]
	public void SplitConflictShowsTheWindowAndTheChosenProgressIsKeptOnBothSides()
	{
		string a = Install("a", 2);
		GameRun.Play(a, _cloudDir, "click Canvas/Connect");
		// Install b clicks the cheat before login, so its local side is 50 gold at level 0, and
		// install a's remote side is level 2 with 0 gold; the window shows levels one-based,
		// giving remote "3" and local "1".
		string output = GameRun.Play(Install("b"), _cloudDir, "click Persistent/GoldCheat", "click Canvas/Connect", "show", "click Sync/Conflict/Local/Choose", "wait 2", "show");
		Assert.Contains("text Sync/Conflict/Remote/Level \"3\"", output);
		Assert.Contains("text Sync/Conflict/Remote/Gold \"0\"", output);
		Assert.Contains("text Sync/Conflict/Local/Level \"1\"", output);
		Assert.Contains("text Sync/Conflict/Local/Gold \"50\"", output);
		// Once Local is chosen, the conflict window is gone from the output that follows the wait.
		Assert.DoesNotContain("Sync/Conflict", After(output, "wait 2"));
		Assert.Equal("0", Cloud(SZ3ProgressData.currentLevelKey));
		Assert.Equal("50", Cloud(SZ3ProgressData.goldKey));

		output = GameRun.Play(a, _cloudDir, "wait 3", "show");
		Assert.Contains("text Persistent/Gold/Count \"50\"", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#2 (disabled)", output);
	}

	[Fact]
	public void LogoutClearsTheIdentityKeepsLocalProgressAndSendsNothing()
	{
		string a = Install("a", 2);
		// Only the cheat click made before logout reaches the cloud; the second click raises local
		// gold to 100 but is never sent.
		string output = GameRun.Play(a, _cloudDir, "click Canvas/Connect", "click Persistent/GoldCheat", "click Canvas/OptionsButton", "click Canvas/Options/Logout", "click Persistent/GoldCheat", "wait 2", "show");
		Assert.False(File.Exists(Path.Combine(a, "aws", "identity")));
		Assert.Equal("50", Cloud(SZ3ProgressData.goldKey));

		output = GameRun.Play(a, _cloudDir, "wait 2", "show");
		Assert.DoesNotContain("Sync", output);
		Assert.Contains("text Persistent/Gold/Count \"100\"", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#3" + Environment.NewLine, output);
		Assert.Contains("button Canvas/Connect", output);
	}

	/// <summary>
	/// Builds progress data for the merge tests. Without local, the record set has no conflicts.
	/// With local, each key becomes a conflict between a remote record (sync count 3, unmodified)
	/// and a local record (sync count 0, modified). local must therefore hold every key:
	/// currentLevel, gold and attempts.
	/// </summary>
	static SZ3ConflictProgressData Progress(int level, int gold, int attempts, Dictionary<string, string> local = null)
	{
		Dictionary<string, string> d = new Dictionary<string, string> { { "currentLevel", level.ToString() }, { "gold", gold.ToString() }, { "attempts", attempts.ToString() } };
		List<SyncConflict> conflicts = local == null ? new List<SyncConflict>() : d.Select(p => new SyncConflict(new Record(p.Key, p.Value, 3, DateTime.UtcNow, false), new Record(p.Key, local[p.Key], 0, DateTime.UtcNow, true))).ToList();
		return new SZ3ConflictProgressData(local ?? d, conflicts);
	}

	[Fact]
	public void MergeTakesTheSideAheadInLevelAndGoldAndRefusesASplit()
	{
		Dictionary<string, string> local = new Dictionary<string, string> { { "currentLevel", "1" }, { "gold", "40" }, { "attempts", "2" } };
		// The remote side is ahead in level (3 against 1) but behind in gold (10 against 40), a
		// split that Merge refuses.
		Assert.False(Progress(3, 10, 0, local).Merge(Progress(1, 40, 2)));

		// The remote side is behind in both level and gold, so the resolved values are all local,
		// including attempts "2".
		SZ3ConflictProgressData remote = Progress(0, 10, 5, local);
		Assert.True(remote.Merge(Progress(1, 40, 2)));
		Assert.Equal(new[] { "1", "40", "2" }, remote.Resolve().Select(r => r.Value));

		// The levels tie and the local side is ahead in gold, so gold 40 comes from local, but
		// attempts keeps the remote 5.
		remote = Progress(1, 10, 5, local);
		Assert.True(remote.Merge(Progress(1, 40, 2)));
		Assert.Equal(new[] { "1", "40", "5" }, remote.Resolve().Select(r => r.Value));
	}
}
