/*
 * Tests level 1 as a player meets it. Most tests run a game process, starting from the map through
 * Level1 and firing with the Floor drag, which scores, or the Sky drag, which misses. They then
 * split the output at each echoed "> show". SaveProgress writes saved records before a run, so
 * rewind can be unlocked. The last test instead builds the level in this process with Play and
 * fires with Shoot, to check the character's position and shot counts directly.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing level 1 (3 shots, then 2 in the final area; 5 walker points to win) from the map.
public class PlayTests : GameTest
{
	/// <summary>
	/// Word is the text the HUD shows during a rampage. The tests only check whether it appears
	/// before or after a point in the output.
	/// </summary>
	const string Floor = "drag 400 75 600 75", Sky = "drag 400 75 130 600", Word = "text Canvas/Hud/Rampage/Letters/Word \"RAMPAGE!\"";
	/// <summary>
	/// Two saved records, rewind unlocked and 20 gold, to be passed to SaveProgress.
	/// </summary>
	const string Unlocked = "\"unlockedRewind\":{\"Key\":\"unlockedRewind\",\"Value\":\"True\"},\"gold\":{\"Key\":\"gold\",\"Value\":\"20\"}";

	string Level1(params string[] commands)
	{
		return GameRun.Play(_dataDir, _cloudDir, new[] { "click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play" }.Concat(commands).ToArray());
	}

	/// <summary>
	/// Shots(Floor, 2) gives "wait 5", the drag, "wait 10", the drag, "wait 10". When after is not
	/// empty, it replaces the "wait 10" after each shot.
	/// </summary>
	static string[] Shots(string drag, int n, params string[] after)
	{
		List<string> c = new List<string> { "wait 5" };
		for (int i = 0; i < n; i++)
		{
			c.Add(drag);
			c.AddRange(after.Length > 0 ? after : new[] { "wait 10" });
		}
		return c.ToArray();
	}

	static string[] Shows(string output) => output.Split("> show");

	void SaveProgress(string records)
	{
		// The game process reads this file as its saved progress at start, so it must be written
		// before the run.
		string dir = Path.Combine(_dataDir, "aws", "sync", "unknown");
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "progress.json"), "{\"SyncCount\":0,\"Records\":{" + records + "}}");
	}

	[Fact]
	public void LoadingIntroducesTheLevelThenShowsTheHudAndTheQuitMenuLeavesIt()
	{
		string[] s = Shows(Level1("show", "click Canvas/Hud/TopBar/Menu", "wait 3", "show", "click Canvas/Hud/TopBar/Menu", "click Canvas/Hud/QuitLevel/Quit", "wait 1", "show"));
		Assert.Contains("text Canvas/Hud/GoalSummary/Player/Name \"Gunner\"", s[1]);
		Assert.Contains("text Canvas/Hud/GoalSummary/Goals/Goal0/Count \"5\"", s[1]);
		Assert.Contains("text FirePoint(Clone)#1/Shots \"3\"", s[1]);
		Assert.Contains("text FirePoint(Clone)#2/Shots \"2\"", s[1]);
		Assert.Contains("Canvas/Hud/TopBar/Menu is not active", s[1]);
		Assert.DoesNotContain("GoalSummary", s[2]);
		Assert.Contains("text Canvas/Hud/TopBar/Goals/Goal(Clone)/Body/Count \"0/5\"", s[2]);
		Assert.Contains("clicked Canvas/Hud/QuitLevel/Quit", s[2]);
		Assert.Contains("scene menu", s[3]);
	}

	[Fact]
	public void ATapDoesNotFireAndAHeldDragShootsAndCountsItsKills()
	{
		string[] s = Shows(Level1("wait 5", "touch 400 75", "show", Floor, "wait 1", "show", "wait 8", "show"));
		Assert.Contains("text FirePoint(Clone)#1/Shots \"3\"", s[1]);
		Assert.Contains("text FirePoint(Clone)#1/Shots \"2\"", s[2]);
		// Reads the number after the first "+" counter in the dump taken just after the shot, for
		// example 3 from "Counter/Count \"+3\"".
		int points = int.Parse(s[2].Split("Counter/Count \"+")[1].Split('"')[0]);
		Assert.DoesNotContain("Counter/Count", s[3]);
		// Below 5 points the goal shows its count, such as "3/5". At 5 the goal is complete and
		// its count is no longer shown.
		if (points < 5)
		{
			Assert.Contains("Goal(Clone)/Body/Count \"" + points + "/5\"", s[3]);
		}
		else
		{
			Assert.DoesNotContain("Goal(Clone)/Body/Count", s[3]);
		}
	}

	[Fact]
	public void WinningSavesTheScoreAndOpensTheNextLevel()
	{
		// shows[0] holds the output before the first show, which is where the win result is
		// printed.
		string[] s = Shows(Level1(Shots(Floor, 5).Concat(new[] { "show", "click Canvas/Hud/Win/Continue", "wait 2", "show", "click Canvas/Map/Content/Level(Clone)#1", "show" }).ToArray()));
		Assert.Contains("result, won", s[0]);
		Assert.Contains("text Canvas/Hud/Win/Title \"Level complete!\"", s[1]);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#2\n", s[2]);
		Assert.Contains("ScoreEntry(Clone)#1/Name \"1. Me\"", s[3]);
	}

	[Fact]
	public void LosingOffersAFreeContinueWithTwoShotsThenThePaidOneOrTheLoseScreen()
	{
		// All five Sky shots miss. The first continue is free and adds two shots. When those miss
		// too, the next continue costs 12, and declining it leads to the lose screen.
		string output = Level1(Shots(Sky, 5).Concat(new[] { "show", "click Canvas/Hud/ContinueScreen/Decline", "click Canvas/Hud/ContinueScreen/Continue", "wait 1", "show", "wait 1", Sky, "wait 10", Sky, "wait 10", "show",
			"click Canvas/Hud/ContinueScreen/Decline", "show", "click Canvas/Hud/Lose/Exit", "wait 1", "show" }).ToArray());
		string[] s = Shows(output);
		Assert.Contains("text Canvas/Hud/ContinueScreen/Continue/Cost \"FREE\"", s[1]);
		Assert.Contains("Canvas/Hud/ContinueScreen/Decline is not active", s[1]);
		Assert.Contains("text FirePoint(Clone)#2/Shots \"2\"", s[2]);
		Assert.Contains("button Canvas/Hud/TopBar/Menu", s[2]);
		Assert.Contains("text Canvas/Hud/ContinueScreen/Continue/Cost \"12\"", s[3]);
		Assert.Contains("result, lost", output);
		Assert.Contains("text Canvas/Hud/Lose/Title \"Level failed\"", s[4]);
		Assert.Contains("scene menu", s[5]);
	}

	[Fact]
	public void RewindUndoesTheLastShotOncePerTurnEvenAcrossAreas()
	{
		SaveProgress(Unlocked);
		string[] rewind = { "click Canvas/Hud/BottomBar/Rewind", "click Canvas/Hud/RewindScreen/Rewind", "wait 6", "show" };
		// One Floor shot is rewound, then the Rewind button is clicked again and refused. Three
		// Sky shots follow, ending in the final area, where a second rewind gives one shot back.
		string[] s = Shows(Level1(Shots(Floor, 1).Concat(rewind).Concat(new[] { "click Canvas/Hud/BottomBar/Rewind" }).Concat(Shots(Sky, 3)).Concat(new[] { "show" }).Concat(rewind).ToArray()));
		Assert.Contains("text Canvas/Hud/TopBar/Goals/Goal(Clone)/Body/Count \"0/5\"", s[1]);
		Assert.Contains("text FirePoint(Clone)#1/Shots \"3\"", s[1]);
		Assert.Contains("button Canvas/Hud/BottomBar/Rewind (disabled)", s[1]);
		Assert.Contains("Canvas/Hud/BottomBar/Rewind is not interactable", s[1]);
		Assert.Contains("text FirePoint(Clone)#1/Shots \"0\"", s[2]);
		Assert.Contains("text FirePoint(Clone)#1/Shots \"1\"", s[3]);
		Assert.Contains("text FirePoint(Clone)#2/Shots \"2\"", s[3]);
	}

	[Fact]
	public void CompletedGoalsStartARampageAndTheFinalAreaALastStand()
	{
		string output = Level1(Shots(Floor, 5, Enumerable.Repeat(new[] { "wait 1", "show" }, 12).SelectMany(x => x).ToArray()));
		Assert.Contains(Word, output);
		// Nests IndexOf to find the third echoed Floor shot. The last stand text must show only
		// after it, once the final area has been reached.
		int third = output.IndexOf("> " + Floor, output.IndexOf("> " + Floor, output.IndexOf("> " + Floor) + 1) + 1);
		Assert.DoesNotContain("Canvas/Hud/LastStand/Last", output.Substring(0, third));
		Assert.Contains("text Canvas/Hud/LastStand/Last \"LAST\"", output.Substring(third));
		Assert.Contains("Level complete!", output);
	}

	[Fact]
	public void RewindingATurnPlayedInRampageDoesNotStartTheRampageAgain()
	{
		SaveProgress(Unlocked);
		string[] poll = Enumerable.Repeat(new[] { "wait 1", "show" }, 12).SelectMany(x => x).ToArray();
		string output = Level1(Shots(Floor, 1, poll).Concat(new[] { Floor, "wait 10", "click Canvas/Hud/BottomBar/Rewind", "click Canvas/Hud/RewindScreen/Rewind", "wait 2", Sky }).Concat(poll).ToArray());
		// The rampage word must appear before the rewind and never after it, even though the turn
		// is replayed.
		int rewind = output.IndexOf("clicked Canvas/Hud/RewindScreen/Rewind");
		Assert.Contains(Word, output.Substring(0, rewind));
		Assert.DoesNotContain(Word, output.Substring(rewind));
	}

	// The level played in this process (seeded), without the menu: aimed and fired by pointer input.
	internal static LevelManager Play()
	{
		UnityEngine.Random.seed = 3;
		// Destroying LevelInit as the scene is built keeps the scene from starting the level by
		// itself. The LevelManager made below loads level 1 directly.
		Engine.RegisterScene("game", () => { GameScene.Build(); UnityEngine.Object.DestroyImmediate(UnityEngine.Object.FindObjectOfType<LevelInit>().gameObject); });
		Application.LoadLevel("game");
		LevelManager m = new GameObject("_levelManager").AddComponent<LevelManager>();
		m.hud = UnityEngine.Object.FindObjectOfType<_TEMP_Hud>();
		LevelsDirectory.LoadDirectory(false).LoadLevel(m, 1);
		Engine.Run(5f);
		return m;
	}

	internal static void Shoot(Vector3 to)
	{
		// Vector3.Lerp clamps t at 1, so after i reaches 20 the pointer stays on the target for
		// the remaining 19 frames before it is released.
		for (int i = 0; i < 40; i++)
		{
			Engine.SetPointer(Vector3.Lerp(new Vector3(400f, 75f, 0f), to, i / 20f), true);
			Engine.Step(1f / 30f);
		}
		Engine.SetPointer(to, false);
		Engine.Run(12f);
	}

	[Fact]
	public void TheCharacterStaysUntilItsPointsShotsAreSpentThenMovesToTheNextArea()
	{
		LevelManager m = Play();
		Vector3 start = m.character.transform.position;
		// The Sky shot misses, so the character stays where it was and the area's shots drop from
		// 3 to 2.
		Shoot(new Vector3(130f, 600f, 0f));
		Assert.Equal(start, m.character.transform.position);
		Assert.Equal(2, m.currentShots);
		Shoot(new Vector3(130f, 600f, 0f));
		Shoot(new Vector3(130f, 600f, 0f));
		// After the third shot the character is in area 1, which has its own 2 shots, and its x
		// matches the second path point to 3 decimal places.
		Assert.Equal(1, m.currentArea);
		Assert.Equal(2, m.currentShots);
		Assert.Equal(m.pathPoints[1].position.x, m.character.transform.position.x, 3);
	}
}
