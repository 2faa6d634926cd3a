/*
 * Drives the game with scripted text commands and checks the text it prints back. Most tests first
 * seed saved state through Progress, Scores and Energy, then call Run, which hands the commands to
 * GameRun.Play with the test's data and cloud folders. Scene instead runs one named scene inside
 * this process through Program.Main, with the console swapped. The output interleaves command
 * echoes, refusals and "show" dumps, so several tests split it on "> show" and read the pieces in
 * the order the show commands were given.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Amazon.CognitoSync.SyncManager;
using UnityEngine;
using Xunit;

// The menu screens, options, rating and survey, quit, the genuine check and the debug scenes, run from the start.
public class ScreensTests : GameTest
{
	/// <summary>
	/// Level1 clicks the first level on the map. Miss holds two lines, a drag and a ten-unit wait,
	/// and Run splits it apart again; the lost-level test repeats it five times before the continue
	/// screen is declined.
	/// </summary>
	const string Level1 = "click Canvas/Map/Content/Level(Clone)#1", Miss = "drag 300 300 0 360\nwait 10";

	string Run(params string[] commands)
	{
		// Joining on newlines and then splitting again lets one argument carry several commands,
		// so each command reaches GameRun.Play as its own line.
		return GameRun.Play(_dataDir, _cloudDir, string.Join("\n", commands).Split('\n'));
	}

	// Saved progress (the Cognito dataset), level scores by level id, and energy left now.
	void Progress(params string[] kv)
	{
		// kv must hold key, value pairs; with an odd count the last kv[i + 1] throws.
		Dataset d = new Dataset(SZ3SavedProgressData.fileName, null);
		for (int i = 0; i < kv.Length; i += 2) d.Put(kv[i], kv[i + 1]);
	}

	void Scores(params float[] byId)
	{
		ObfuscatedFile f = new ObfuscatedFile(LevelsDirectory.levelScoresName);
		// Keys are scoreKey plus the 1-based level id, so Scores(1.3f, 1.2f, 1.01f) writes levels
		// 1 to 3, which the map test expects to show two, one and zero stars.
		for (int i = 0; i < byId.Length; i++) f.SetFloat(LevelScores.scoreKey + (i + 1), byId[i]);
		// Saved before any Run, so the game starts with these scores.
		f.Save();
	}

	void Energy(int left)
	{
		ObfuscatedFile f = new ObfuscatedFile(_TEMP_Progress.saveFileName);
		f.SetInt("energy", left);
		// The count is stored with the current UTC time beside it; Energy(0) makes Play on level
		// info open the energy popup showing 0/5 instead of the game.
		f.SetDateTime("energyTime", DateTime.UtcNow);
		f.Save();
	}

	static int Gold(string output)
	{
		// Takes the last match, so the count from the final show wins; output with no gold line
		// makes m[m.Count - 1] throw.
		MatchCollection m = Regex.Matches(output, "Persistent/Gold/Count \"(\\d+)\"");
		return int.Parse(m[m.Count - 1].Groups[1].Value);
	}

	// A scene of the example's own, in this process (no services start there).
	static string Scene(string name, params string[] commands)
	{
		// The console reader and writer are kept so the finally block restores them even if the
		// scene throws, and Engine.Reset runs before Main so each scene starts on a reset engine.
		TextReader input = Console.In;
		TextWriter output = Console.Out;
		StringWriter w = new StringWriter();
		Engine.Reset();
		// The commands become standard input, one per line, for the scene to read.
		Console.SetIn(new StringReader(string.Join("\n", commands)));
		Console.SetOut(w);
		try
		{
			Program.Main(new[] { "--scene", name });
		}
		finally
		{
			Console.SetIn(input);
			Console.SetOut(output);
		}
		// Carriage returns are dropped so expected strings can use \n on every platform.
		return w.ToString().Replace("\r", "");
	}

	[Fact]
	public void MapLocksLevelsPastTheCurrentOneShowsStarsAndScrollsToIt()
	{
		// Current level 3: level 4 shows its number but no stars, while the gate and level 5 stay
		// disabled, so the click on level 5 is refused.
		Progress(SZ3ProgressData.currentLevelKey, "3");
		Scores(1.3f, 1.2f, 1.01f);
		string output = Run("show", "click Canvas/Map/Content/Level(Clone)#5");
		Assert.Contains("scroll Canvas/Map 0.50", output);
		Assert.Contains("image Canvas/Map/Content/Level(Clone)#1/Star2", output);
		Assert.Contains("image Canvas/Map/Content/Level(Clone)#2/Star1", output);
		Assert.DoesNotContain("Level(Clone)#2/Star2", output);
		Assert.Contains("image Canvas/Map/Content/Level(Clone)#3/Star0", output);
		Assert.DoesNotContain("Level(Clone)#3/Star1", output);
		Assert.Contains("text Canvas/Map/Content/Level(Clone)#4/Number \"4\"", output);
		Assert.DoesNotContain("Level(Clone)#4/Star", output);
		Assert.Contains("button Canvas/Map/Content/Gate(Clone) (disabled)", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#5 (disabled)", output);
		Assert.Contains("Canvas/Map/Content/Level(Clone)#5 is not interactable", output);
	}

	[Fact]
	public void LevelInfoShowsTheLevelAndNeedsEnergyAndGateInfoShowsItsLevelsAndPlays()
	{
		// A stored score of 1.2f for level 2 is listed as 1200, and the gate level of 2 gives the
		// gate info one marker.
		Progress(SZ3ProgressData.currentLevelKey, "4", SZ3ProgressData.currentGateLevelKey, "2");
		Scores(0f, 1.2f);
		Energy(0);
		string[] s = Run("click Canvas/Map/Content/Level(Clone)#2", "show", "click Persistent/LevelInfo/Play", "show", "click Persistent/EnergyPopup/Close", "click Persistent/LevelInfo/Close", "wait 1", "show",
			"click Canvas/Map/Content/Gate(Clone)", "show", "click Persistent/GateInfo/Play", "wait 2", "show").Split("> show");
		Assert.Contains("text Persistent/LevelInfo/Title \"Day 2\"", s[1]);
		Assert.Contains("image Persistent/LevelInfo/Goal1", s[1]);
		Assert.DoesNotContain("LevelInfo/Goal2", s[1]);
		Assert.Matches("ScoreEntry\\(Clone\\)#1/Name \"1\\. Me\"\ntext \\S+ScoreEntry\\(Clone\\)#1/Score \"1200\"", s[1]);
		Assert.Contains("text Persistent/EnergyPopup/Energy/Count \"0/5\"", s[2]);
		Assert.Contains("scene menu", s[2]);
		Assert.DoesNotContain("LevelInfo", s[3]);
		Assert.Contains("image Persistent/GateInfo/Marker1", s[4]);
		Assert.DoesNotContain("Marker2", s[4]);
		Assert.Matches("GateInfo/Wait \"Play\"", s[4]);
		Assert.Contains("text Persistent/GateInfo/Skip/Cost \"9\"", s[4]);
		Assert.Contains("button Persistent/GateInfo/Invite", s[4]);
		Assert.Contains("scene game", s[5]);
	}

	[Fact]
	public void LostLevelRetriesThroughLevelInfoAndItsCloseGoesBackToTheMap()
	{
		Progress(SZ3ProgressData.unlockedContinueKey, "True");
		// unlockedContinueKey lets the continue screen appear after the five misses. After Decline
		// the top-bar menu is inactive, so Retry on the lose screen is the click that counts and
		// reopens level info inside the game scene.
		string[] s = Run(Level1, "click Persistent/LevelInfo/Play", "wait 8", Miss, Miss, Miss, Miss, Miss, "click Canvas/Hud/ContinueScreen/Decline", "wait 2",
			"click Canvas/Hud/TopBar/Menu", "click Canvas/Hud/Lose/Retry", "show", "click Persistent/LevelInfo/Close", "wait 1", "show").Split("> show");
		Assert.Contains("Canvas/Hud/TopBar/Menu is not active", s[0]);
		Assert.Contains("clicked Canvas/Hud/Lose/Retry", s[0]);
		Assert.Contains("scene game", s[1]);
		Assert.Contains("text Persistent/LevelInfo/Title \"Day 1\"", s[1]);
		Assert.Contains("scene menu", s[2]);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#1", s[2]);
		// Neither the retry nor the close passes through the loading screen.
		Assert.DoesNotContain("Persistent/Loading", s[1] + s[2]);
	}

	[Fact]
	public void SoundChoiceIsKeptAcrossRuns()
	{
		// The first Sound click is refused because options is closed; the second, after opening
		// it, turns sound off.
		string first = Run("click Canvas/Options/Sound", "click Canvas/OptionsButton", "click Canvas/Options/Sound", "show");
		Assert.Contains("Canvas/Options/Sound is not active", first);
		Assert.Contains("text Canvas/Options/Sound/Label \"Sound : Off\"", first);
		// A new run reads the saved choice: Off before the click and On after it.
		string second = Run("click Canvas/OptionsButton", "show", "click Canvas/Options/Sound", "show");
		string[] s = second.Split("> show");
		Assert.Contains("Sound : Off", s[1]);
		Assert.Contains("text Canvas/Options/Sound/Label \"Sound : On\"", s[2]);
	}

	[Fact]
	public void QuitButtonEndsTheRunAndProgressIsSaved()
	{
		// Quit is refused until options is open. The gold cheat runs before the real quit, and a
		// fresh run still showing 50 proves the quit saved it.
		string output = Run("click Canvas/Options/Quit", "click Persistent/GoldCheat", "click Canvas/OptionsButton", "click Canvas/Options/Quit", "show");
		Assert.Contains("Canvas/Options/Quit is not active", output);
		Assert.Contains("clicked Canvas/Options/Quit", output);
		Assert.DoesNotContain("scene menu", output);
		Assert.Equal(50, Gold(Run("show")));
	}

	[Fact]
	public void GenuineCheckKeepsItsInvalidMessageAndStays()
	{
		// Canvas/Invalid is plain text, so the click is refused, and after two waits the scene
		// still shows its message and never loads the menu.
		string output = Scene("_TEMP_CheckValid", "wait 2", "click Canvas/Invalid", "show");
		Assert.Contains("Canvas/Invalid is not a button or toggle", output);
		Assert.Contains("scene _TEMP_CheckValid\ntext Canvas/Invalid \"This build is not valid.\"", output);
		Assert.DoesNotContain("scene menu", output);
	}

	[Fact]
	public void DebugScenesLogTheirValuesAndTheCheatsFillEnergyAndGiveGold()
	{
		// The scene's logged values are matched as one block in this order.
		Assert.Contains("10\nAngleCalculator (UnityEngine.GameObject)\n1.5\nSystem.Action\nCallback Successful\n15\n", Scene("_TEMP_AngleCalculator"));
		string input = Scene("_TEMP_InputTest", "touch 10 10", "click Canvas/Button", "touch 640 360");
		// Output from the click onward; the part before it holds the first touch's Null and False.
		string clicked = input.Substring(input.IndexOf("clicked Canvas/Button"));
		Assert.Contains("Null\nFalse\n", input.Substring(0, input.IndexOf("clicked")));
		Assert.Contains("Button (UnityEngine.GameObject)\nFalse\n", clicked);
		// The touch at 640 360 comes after the click, so its Button and True lines are sought
		// after "touched".
		Assert.Contains("Button (UnityEngine.GameObject)\nTrue\n", clicked.Substring(clicked.IndexOf("touched")));

		// Two saved energy show as 2, then 5 after the energy cheat, and one gold cheat leaves
		// exactly 50.
		Energy(2);
		string output = Run("show", "click Persistent/EnergyCheat", "click Persistent/GoldCheat", "wait 2", "show");
		Assert.Contains("text Persistent/Energy/Count \"2\"", output);
		Assert.Contains("text Persistent/Energy/Count \"5\"", output);
		Assert.Equal(50, Gold(output));
	}
}
