/*
 * Checks a first launch: level 2 is locked, level 1 opens and plays with a goal count of 5, and a
 * second run over the same folders shows energy down from 5 to 4.
 */
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void MenuOpensTheFirstLevelAndPlayStartsItsIntroWithOneEnergySpent()
	{
		string output = GameRun.Play(_dataDir, _cloudDir, "show", "click Canvas/Map/Content/Level(Clone)#2", "click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play", "wait 1", "show");
		Assert.Contains("text Persistent/Energy/Count \"5\"", output);
		Assert.Contains("button Canvas/Map/Content/Level(Clone)#2 (disabled)", output);
		Assert.Contains("Canvas/Map/Content/Level(Clone)#2 is not interactable", output);
		Assert.Contains("clicked Persistent/LevelInfo/Play", output);
		Assert.Contains("scene game", output);
		Assert.Contains("text Canvas/Hud/GoalSummary/Goals/Goal0/Count \"5\"", output);

		// Same folders as the first run, so the energy spent by Play is read back.
		string second = GameRun.Play(_dataDir, _cloudDir, "show");
		Assert.Contains("text Persistent/Energy/Count \"4\"", second);
	}
}
