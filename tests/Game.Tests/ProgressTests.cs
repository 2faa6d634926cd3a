using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Amazon.CognitoSync.SyncManager;
using Xunit;

// The progress and gold jobs run from the start; saved state is written first through the game's own save APIs.
public class ProgressTests : GameTest
{
	const string Level1 = "click Canvas/Map/Content/Level(Clone)#1", Play = "click Persistent/LevelInfo/Play", Miss = "drag 300 300 0 360", Cheat = "click Persistent/GoldCheat";
	const string Quit = "click Canvas/Hud/TopBar/Menu\nclick Canvas/Hud/QuitLevel/Quit\nwait 2", Continue = "click Canvas/Hud/ContinueScreen/Continue";

	/// <summary>
	/// Multi-line constants such as Quit are joined and split again, so each of their lines becomes
	/// its own command.
	/// </summary>
	string Run(params string[] commands)
	{
		return GameRun.Play(_dataDir, _cloudDir, string.Join("\n", commands).Split('\n'));
	}

	/// <summary>
	/// Each miss is followed by a 10-second wait. For n = 2 this gives four commands.
	/// </summary>
	static string Misses(int n)
	{
		string[] s = new string[n];
		Array.Fill(s, Miss + "\nwait 10");
		return string.Join("\n", s);
	}

	/// <summary>
	/// Only the last printed gold count is used. It throws if the output printed none.
	/// </summary>
	static int Gold(string output)
	{
		MatchCollection m = Regex.Matches(output, "Persistent/Gold/Count \"(\\d+)\"");
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	// Saved progress is a Cognito dataset; energy, gate and card times are in the obfuscated save file.
	void Progress(params string[] kv)
	{
		Dataset d = new Dataset(SZ3SavedProgressData.fileName, null);
		for (int i = 0; i < kv.Length; i += 2) d.Put(kv[i], kv[i + 1]);
	}

	/// <summary>
	/// The timestamp goes under the key plus "Time" and is set secondsAgo in the past, in UTC.
	/// </summary>
	void Saved(string key, int value, double secondsAgo)
	{
		ObfuscatedFile f = new ObfuscatedFile(_TEMP_Progress.saveFileName);
		f.SetInt(key, value);
		f.SetDateTime(key + "Time", DateTime.UtcNow.AddSeconds(-secondsAgo));
		f.Save();
	}

	[Fact]
	public void ProgressGoldAndScoresComeBackOnTheNextRun()
	{
		Progress(SZ3ProgressData.attemptsKey, "2");
		List<string> win = new List<string> { Cheat, Cheat, Cheat, Level1, Play, "wait 8" };
		// Fifteen shots cycle through five heights, and each one clicks Continue in case the shot
		// ran out.
		for (int i = 0; i < 15; i++) win.Add("drag 300 300 1200 " + (new[] { 300, 350, 250, 400, 200 })[i % 5] + "\nwait 10\n" + Continue);
		win.Add("click Canvas/Hud/Win/Continue\nwait 3\nshow");
		string first = Run(win.ToArray());
		// The seeded 2 attempts are reported as 3, so the count is read from saved progress and
		// then incremented.
		Assert.Matches("won_level \\[level_index, 1\\].*\\[attempts, 3\\]", first);

		string next = Run("show", Level1, "show");
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#2\n", next);
		// The gold left after the win must still be there when the game next starts.
		Assert.Equal(Gold(first), Gold(next));
		Assert.Matches("ScoreEntry\\(Clone\\)#\\d/Name \"\\d\\. Me\"", next);
		Assert.Contains("text Persistent/Energy/Count \"5\"", next);
	}

	[Fact]
	public void EnergyComesBackFromSavedTimeAndARefillNeedsGold()
	{
		// 1810 seconds at zero energy is expected to show 1 energy and a timer of 29:4x–29:5x,
		// which is 30:00 minus the 10 seconds past the first point.
		Saved("energy", 0, 1810);
		Progress(SZ3ProgressData.usedRefillKey, "True");
		string output = Run("show", Level1, Play, "wait 5", Quit, Level1, Play, "show", "click Persistent/EnergyPopup/Refill", "show", "click Persistent/Store/Close", Cheat, "click Persistent/EnergyPopup/Refill", "show");
		Assert.Matches("Energy/Count \"1\"\ntext Persistent/Energy/Timer \"29:[45]\\d\"", output);
		Assert.Contains("clicked Canvas/Hud/QuitLevel/Quit", output);
		Assert.Contains("text Persistent/EnergyPopup/Refill/Cost \"9\"", output);
		// Index 3 is the screen after the third show, which is the refill refused at 0 gold.
		string refused = output.Split("> show")[3];
		Assert.Contains("You need 9 more gold", refused);
		Assert.Contains("text Persistent/EnergyPopup/Energy/Count \"0/5\"", refused);
		Assert.Contains("text Persistent/EnergyPopup/Energy/Count \"5/5\"", output);
	}

	[Fact]
	public void GateLevelsWaitTheGateTimerAndSkippingCostsGold()
	{
		const string Gate = "click Canvas/Map/Content/Gate(Clone)";
		Progress(SZ3ProgressData.currentLevelKey, "4", SZ3ProgressData.currentGateLevelKey, "2");
		// 86401 seconds is just over a day, so the gate timer has run out and the gate level can
		// be played.
		Saved("gateEnergy", 0, 86401);
		string third = Run(Gate, "show", "click Persistent/GateInfo/Play", "wait 8", "show");
		Assert.Contains("image Persistent/GateInfo/Marker1", third);
		Assert.Contains("Goal(Clone)#2/Body/Count \"0/3\"", third);

		// 3600 seconds ago leaves 86400 − 3600 = 82800 seconds, shown as 22:59:xx by the time it
		// is printed.
		Saved("gateEnergy", 0, 3600);
		string output = Run(Gate, "show", "click Persistent/GateInfo/Play", "click Persistent/GateInfo/Skip", "show", "click Persistent/Store/Close", Cheat, "click Persistent/GateInfo/Skip", "wait 2", "show");
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#5 (disabled)", output);
		Assert.DoesNotContain("GateInfo/Marker2", output);
		Assert.Matches("GateInfo/Wait \"Next\\\\nLevel:\\\\n22:59:[45]\\d\"", output);
		Assert.Contains("Persistent/GateInfo/Play is not active", output);
		Assert.Contains("You need 9 more gold", output);
		// Everything after the last menu load comes after the skip was paid: 50 − 9 = 41.
		string after = output.Substring(output.LastIndexOf("scene menu"));
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#5\n", after);
		Assert.DoesNotContain("Gate(Clone)", after);
		Assert.Equal(41, Gold(after));
	}

	[Fact]
	public void PunchCardGivesItsLastRewardAndWaitsAnHour()
	{
		// 3601 seconds is past the hour, so the claim is open.
		Saved("punchCard", 4, 3601);
		string output = Run("click Persistent/PunchCardButton", "show", "click Persistent/PunchCard/Time/Claim", "wait 2", "show", "click Persistent/PunchCard/Time/Claim");
		Assert.Contains("image Persistent/PunchCard/Reward3/Stamp", output);
		Assert.DoesNotContain("Reward4/Stamp", output);
		string after = output.Substring(output.LastIndexOf("scene menu"));
		Assert.Equal(3, Gold(after));
		Assert.DoesNotContain("Stamp", after);
		Assert.Matches("PunchCardButton/Timer \"59:5\\d\"", after);
		Assert.Contains("Persistent/PunchCard/Time/Claim is not active", after);
	}

	[Fact]
	public void ContinueIsFreeUntilUsedThenCostsMoreEachTimeInALevel()
	{
		// Within one level the continues go free, 12 (refused at 0 gold), then 15 after the cheat;
		// 50 − 12 = 38.
		string first = Run(Level1, Play, "wait 8", Misses(5), "show", Continue, Misses(2), "show", Continue, "show", "click Persistent/Store/Close", Cheat, Continue, Misses(2), "show", "click Canvas/Hud/ContinueScreen/Decline", "wait 2", "click Canvas/Hud/Lose/Exit", "wait 3", "show");
		string[] screens = first.Split("> show");
		Assert.Contains("Continue/Cost \"FREE\"", screens[1]);
		Assert.DoesNotContain("ContinueScreen/Decline", screens[1]);
		Assert.Contains("Continue/Cost \"12\"", screens[2]);
		Assert.Contains("button Canvas/Hud/ContinueScreen/Decline", screens[2]);
		Assert.Contains("You need 12 more gold", screens[3]);
		Assert.Contains("Continue/Cost \"15\"", screens[4]);
		Assert.Equal(38, Gold(screens[5]));

		string next = Run(Level1, Play, "wait 8", Misses(5), "show");
		// In a new level, with the free continue already used, the cost starts at 9.
		Assert.Contains("Continue/Cost \"9\"", next);
	}

	[Fact]
	public void RewindCostsGoldOnceUnlocked()
	{
		Progress(SZ3ProgressData.unlockedRewindKey, "True");
		string output = Run(Level1, Play, "wait 8", Miss, "wait 10", "click Canvas/Hud/BottomBar/Rewind", "show", "click Canvas/Hud/RewindScreen/Rewind", "show", "click Persistent/Store/Close", Cheat, "click Canvas/Hud/RewindScreen/Rewind", "wait 3", Quit, "wait 2", "show");
		Assert.Contains("text Canvas/Hud/RewindScreen/Rewind/Cost \"6\"", output);
		Assert.Contains("You need 6 more gold", output);
		// The refused rewind must send no event; only the paid one counts. 50 − 6 = 44.
		Assert.Single(Regex.Matches(output, "Flurry event: use_rewind"));
		Assert.Equal(44, Gold(output));
	}

	[Fact]
	public void ReviewRewardIsGivenOncePerInstalledVersion()
	{
		string[] review = { "click Canvas/RateButton", "click Canvas/Rating/Bribe/Review", "wait 2", "show" };
		// Clicking the review twice in one run pays only once.
		Assert.Equal(3, Gold(Run(review[0], review[1], review[0], review[1], "wait 2", "show")));
		Assert.Equal(3, Gold(Run(review)));
		ObfuscatedFile f = new ObfuscatedFile(_TEMP_Progress.saveFileName);
		// A saved version that differs from the running one makes the reward available again: 3 +
		// 3 = 6.
		f.SetFloat(_TEMP_Progress.applicationVersionKey, 0.5f);
		f.Save();
		Assert.Equal(6, Gold(Run(review)));
	}

	[Fact]
	public void CurrencyDisplayCountsToTheNewAmount()
	{
		// After a level the menu runs paused (time scale 0), as the level leaves it.
		Saved("energy", 1, 0);
		Progress(SZ3ProgressData.usedRefillKey, "True");
		string output = Run(Level1, Play, "wait 5", Quit, Cheat, "show", "wait 1", "show", "click Persistent/Energy", "click Persistent/EnergyPopup/Refill", "show", "wait 1", "show");
		string[] shows = output.Split("> show");
		// The display counts up, so just after the cheat it shows something between 1 and 49 and
		// reaches 50 a second later.
		Assert.InRange(Gold(shows[1]), 1, 49);
		Assert.Equal(50, Gold(shows[2]));
		// The refill counts down from 50 toward 41.
		Assert.InRange(Gold(shows[3]), 42, 49);
		Assert.Equal(41, Gold(shows[4]));
	}
}
