/*
 * Tests what playing a level adds beyond shooting. Some tests drive a game process through GameRun
 * and split its printed scene dumps. Others load a level in this process with Load, then step the
 * engine frame by frame with Run, Drag and Engine.SetPointer and look at the objects directly. Won
 * writes wins to the saved progress first, so that the process started afterwards can open levels
 * that are otherwise locked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The extras of playing a level: the bonus box and its roulette, the in-game powerup, tutorials, and what the
// level objects do when hit.
public class PlayExtrasTests : GameTest
{
	const string Play = "click Persistent/LevelInfo/Play";

	/// <summary>
	/// Map buttons are numbered from 1, so Level(2) opens the second level.
	/// </summary>
	static string Level(int n) => "click Canvas/Map/Content/Level(Clone)#" + n;

	// Saves levels 1..n as won, the way the game's progress records a win.
	void Won(int n)
	{
		GRCognito.Initialize();
		_TEMP_Progress.Initialize();
		// Level indexes here start at 0, so Won(1) records a win for the first level only. The
		// wins must reach the saved files, because the test then plays in a separate process.
		// Engine.Reset then clears the scene this process built.
		for (int i = 0; i < n; i++) _TEMP_Progress.progress.FinishLevel(i, 1f);
		Engine.Reset();
	}

	// Opens a level in this process, past its intro.
	LevelManager Load(int id)
	{
		GRCognito.Initialize();
		_TEMP_Progress.Initialize();
		Engine.RegisterScene("game", GameScene.Build);
		LevelConfig.levelId = id;
		Application.LoadLevel("game");
		// Five seconds of frames take the level past its intro, so the test can aim at once.
		Run(5f);
		return Object.FindObjectOfType<LevelManager>();
	}

	static void Run(float seconds)
	{
		// Steps whole frames of 1/30 s until at least the given time has passed: Run(1f) steps 30
		// frames.
		for (float t = 0f; t < seconds; t += 1f / 30f) Engine.Step(1f / 30f);
	}

	// Presses at a, moves to b, holds a second and lets go, as the example's drag does.
	static void Drag(Vector3 a, Vector3 b)
	{
		// 25 frames with i from 0 to 24, so the last pressed frame is exactly at b. The one-second
		// hold comes before the release, and one more second follows so the shot can start.
		for (int i = 0; i <= 24; i++) { Engine.SetPointer(Vector3.Lerp(a, b, i / 24f), true); Engine.Step(1f / 30f); }
		Run(1f);
		Engine.SetPointer(b, false);
		Run(1f);
	}

	[Fact]
	public void ShootingTheBonusBoxOpensTheRouletteAndOneTouchRollsItForBonusPoints()
	{
		string output = GameRun.Play(_dataDir, _cloudDir, Level(1), Play, "wait 5", "drag 300 200 532 540", "show", "touch 640 360", "touch 640 360", "wait 5", "show", "wait 1", "show", "wait 1", "show");
		// Each show dump starts with the scene name, so shows[1] is the first dump inside the
		// level and shows[0] is everything printed before it.
		string[] shows = output.Split("scene game");
		Assert.Contains("text Canvas/Hud/BonusRoulette/Items/BonusItem(Clone)#1/Name \"Fill\"", shows[1]);
		Assert.Contains("text Canvas/Hud/BonusRoulette/Items/BonusItem(Clone)#1/Count \"x5\"", shows[1]);
		Assert.Contains("text Canvas/Hud/BonusRoulette/Items/BonusItem(Clone)#2/Name \"Three\"", shows[1]);
		Assert.DoesNotContain("Counter/Count", shows[1]);
		Assert.DoesNotContain("BonusRoulette", shows[2]);
		// The second touch is ignored: one prize only, 3 or 5 points, is the first count the goal gets.
		Match first = Regex.Match(string.Join("", shows, 2, shows.Length - 2), "Goal\\(Clone\\)/Counter/Count \"\\+(\\d+)\"");
		Assert.Contains(first.Groups[1].Value, new[] { "3", "5" });
	}

	[Fact]
	public void TheExplosionPowerupIsChosenAimedAndUsedWhereTheLevelAllowsIt()
	{
		string output = GameRun.Play(_dataDir, _cloudDir, Level(1), Play, "wait 5", "click Canvas/Hud/BottomBar/Powerups/Explosion");
		// Level 1 does not allow the powerup, so its button is not interactable there. Level 2,
		// opened after Won(1), allows it.
		Assert.Contains("Canvas/Hud/BottomBar/Powerups/Explosion is not interactable", output);

		Won(1);
		// The touch at 388 40 places the explosion. The drag that follows it is then a normal
		// shot.
		output = GameRun.Play(_dataDir, _cloudDir, Level(2), Play, "wait 5", "click Canvas/Hud/BottomBar/Powerups/Explosion", "show", "touch 388 40", "show", "drag 300 200 1036 121", "show");
		string[] shows = output.Split("scene game");
		Assert.Contains("toggled Canvas/Hud/BottomBar/Powerups/Explosion on", output);
		Assert.Contains("text Canvas/Hud/PowerupInstructions \"Touch where the explosion should go\"", shows[1]);
		Assert.Contains("toggle Canvas/Hud/BottomBar/Powerups/Explosion off", shows[2]);
		Assert.DoesNotContain("PowerupInstructions", shows[2]);
		// Using the powerup does not spend a shot, so bullet #6 is still shown.
		Assert.Contains("image Canvas/Hud/BottomBar/Shots/Bullet(Clone)#6", shows[2]);
		// Used up, the powerup no longer takes the touches: the next drag shoots.
		Assert.DoesNotContain("image Canvas/Hud/BottomBar/Shots/Bullet(Clone)#6", shows[3]);
	}

	[Fact]
	public void TheAimTutorialWaitsForAHoldThenARelease()
	{
		// A short touch leaves the tutorial and all five shots in place. Only a held drag and its
		// release close the tutorial and spend a bullet.
		string output = GameRun.Play(_dataDir, _cloudDir, Level(1), Play, "wait 5", "show", "touch 600 75", "show", "drag 400 75 600 75", "show");
		string[] shows = output.Split("scene game");
		Assert.Contains("text Canvas/Hud/Tutorial/Panel/Text \"Touch and hold to aim\"", shows[1]);
		Assert.Contains("text Canvas/Hud/Tutorial/Panel/Text \"Touch and hold to aim\"", shows[2]);
		Assert.Contains("image Canvas/Hud/BottomBar/Shots/Bullet(Clone)#5", shows[2]);
		Assert.DoesNotContain("Tutorial/Panel", shows[3]);
		Assert.DoesNotContain("image Canvas/Hud/BottomBar/Shots/Bullet(Clone)#5", shows[3]);
	}

	[Fact]
	public void ThePuppyIsCountedWhenTheCharacterWalksIntoIt()
	{
		Won(3);
		string shot = "drag 300 200 1036 121";
		// Level 4 opens only after Won(3). The waits after each shot give the character time to
		// walk, and the goal #2 counter shows "+1" once the puppy is reached.
		string output = GameRun.Play(_dataDir, _cloudDir, Level(4), Play, "wait 5", "show", shot, "wait 6", shot, "wait 6", shot, "wait 3", "show", "wait 1", "show", "wait 1", "show");
		Assert.Contains("text Canvas/Hud/TopBar/Goals/Goal(Clone)#2/Body/Count \"0/1\"", output);
		Assert.Contains("text Canvas/Hud/TopBar/Goals/Goal(Clone)#2/Counter/Count \"+1\"", output);
	}

	[Fact]
	public void AShotBarrelIsDestroyedAndBurnsAZombieBesideItUntilTheShotIsRewound()
	{
		LevelManager m = Load(3);
		// Takes the barrel with the smallest x, which is the one the drag below aims at. Its
		// parent is the body that is hidden when it is destroyed.
		BulletActivationNode barrel = Object.FindObjectsOfType<BulletActivationNode>().OrderBy(n => n.transform.position.x).First();
		GameObject body = barrel.transform.parent.gameObject;
		Zombie z = Object.FindObjectsOfType<Zombie>()[0];
		// Places a zombie 3 units to the right of the barrel so that the barrel's fire reaches it.
		z.transform.position = body.transform.position + new Vector3(3f, 0f, 0f);

		Drag(new Vector3(300f, 200f, 0f), new Vector3(343f, 621f, 0f));
		Run(8f);
		Assert.False(body.activeSelf);
		Assert.False(z.gameObject.activeSelf);
		// The burned zombie is counted on the first zombie goal. The rewind below must take that
		// count back to 0.
		Assert.True(m.zombieGoals[0].count >= 1);

		m.Rewind();
		Run(3f);
		Assert.True(body.activeSelf);
		Assert.True(z.gameObject.activeSelf);
		Assert.Equal(0, m.zombieGoals[0].count);
	}

	[Fact]
	public void TheExplosionPowerupBreaksTheDestructibleBlocksItReaches()
	{
		Load(5);
		UIPowerupInGameButton button = Object.FindObjectOfType<UIPowerupInGameButton>();
		// A click turns the powerup on, so the next press places the explosion instead of aiming a
		// shot.
		button.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
		DestructibleBlock[] blocks = Object.FindObjectsOfType<DestructibleBlock>();
		Assert.DoesNotContain(blocks, b => b.destroyed);

		// Pressing and releasing within one frame acts as a touch, not a drag.
		Engine.SetPointer(new Vector3(1270f, 36f, 0f), true);
		Engine.Step(1f / 30f);
		Engine.SetPointer(new Vector3(1270f, 36f, 0f), false);
		Run(1f);
		// At least one block is broken with its collider off, and at least one is left standing.
		// This shows the blast has a limited reach rather than breaking every block.
		Assert.Contains(blocks, b => b.destroyed && !b.GetComponent<Collider>().enabled);
		Assert.Contains(blocks, b => !b.destroyed);
		Assert.False(button.isOn);
	}

	// Level 6's fence (at -24, -18) is aimed at along the floor from the first firing point.
	static Vector3 Fence => Camera.main.WorldToScreenPoint(new Vector3(-24f, -15f, 0f));

	[Fact]
	public void AShotFenceBurnsLightsAFlameBesideItAndLetsShotsThroughUntilRewound()
	{
		LevelManager m = Load(6);
		// The fence is found by its BurnEffectNode. Its renderers and layer are what a burn
		// changes and a rewind restores.
		BurnEffectNode frame = Object.FindObjectOfType<BurnEffectNode>();
		Drag(new Vector3(300f, 200f, 0f), Fence);
		// The flame is lit about 2 units from the point the fence is aimed at, which is the flame
		// "beside it".
		Assert.Contains(Object.FindObjectsOfType<FlameBox>(), f => f.time > 0f && Vector3.Distance(f.transform.position, new Vector3(-22f, -16f, 0f)) < 0.1f);
		Assert.True(frame.woodRenderer.gameObject.activeSelf);
		Run(8f);
		// After burning, the fence is on layer 2 and its frame has a burn material, which lets
		// shots through. Rewind puts it back to layer 0 with no material and hides the wood again.
		Assert.Equal(2, frame.gameObject.layer);
		Assert.NotNull(frame.frameRenderer.sharedMaterial);

		m.Rewind();
		Assert.Equal(0, frame.gameObject.layer);
		Assert.Null(frame.frameRenderer.sharedMaterial);
		Assert.False(frame.woodRenderer.gameObject.activeSelf);
	}

	[Fact]
	public void TheTripwireLightsItsTorchAtTheStartAndItsDisabledBlastOnceTheCharacterWalksIn()
	{
		LevelManager m = Load(6);
		// A flame time below 0 marks the torch that burns from the start of the level. It is
		// matched by its exact position.
		Assert.Contains(Object.FindObjectsOfType<FlameBox>(), f => f.time < 0f && f.transform.position == new Vector3(-48f, -12f, 0f));
		CapsuleFireNode blast = Object.FindObjectOfType<CapsuleFireNode>();
		// Activating the blast before it is enabled must not spawn a capsule.
		blast.Activate();
		Assert.Empty(Object.FindObjectsOfType<FlameCapsule>());

		Drag(new Vector3(300f, 200f, 0f), Fence);
		Run(8f);
		Drag(new Vector3(300f, 200f, 0f), Fence);
		// Steps up to 360 frames, 12 seconds, and stops as soon as the blast is enabled, so a
		// failure to enable shows up in the asserts below instead of a hang.
		for (int i = 0; i < 360 && !blast.nodeEnabled; i++) Engine.Step(1f / 30f);
		Assert.True(m.character.transform.position.x > -49f);
		Assert.Contains(Object.FindObjectsOfType<FlameCapsule>(), f => f.transform.position == new Vector3(-38f, -17f, 0f));
		Run(8f);
		// Once the blast has fired and the area is cleared, the character has moved on to area 1.
		Assert.Equal(1, m.currentArea);
	}

	// A flame without end, like the tripwire's torch, lit in a turn goes out when that turn is rewound, each time it is replayed.
	[Fact]
	public void AFlameWithoutEndLitInATurnGoesOutAtEveryRewindOfIt()
	{
		Load(6);
		// The fire node is made alone, with no attached nodes. A duration of -1 is the flame
		// without end described above.
		BoxFireNode fire = new GameObject("Torch").AddComponent<BoxFireNode>();
		fire.attachedNodes = new ConstructNode[0];
		fire.duration = -1f;
		// Two turns check that rewinding works again when the same turn is replayed, not just the
		// first time.
		for (int turn = 0; turn < 2; turn++)
		{
			fire.StartTurn();
			fire.Activate();
			Assert.Contains(Object.FindObjectsOfType<FlameBox>(), f => f.parent == fire.transform);
			fire.Rewind();
			Assert.DoesNotContain(Object.FindObjectsOfType<FlameBox>(), f => f.parent == fire.transform);
		}
	}

	[Fact]
	public void AGrenadeBouncesSplitsOnceFromItsSecondHitAndBreaksIntoShardsWhenItEnds()
	{
		Load(6);
		Vector3 a = new Vector3(300f, 200f, 0f), b = Fence;
		// The same press, move and hold as Drag, but only one frame is stepped after the release.
		// This catches the grenade just after it is fired, before Run would step further.
		for (int i = 0; i <= 24; i++) { Engine.SetPointer(Vector3.Lerp(a, b, i / 24f), true); Engine.Step(1f / 30f); }
		Run(1f);
		Engine.SetPointer(b, false);
		Engine.Step(1f / 30f);
		Bullet grenade = Object.FindObjectOfType<Bullet>();
		Animator animator = grenade.GetComponent<Animator>();
		float split = 0f;
		int bullets = 0, shards = 0;
		bool bounced = false;
		// 90 frames are three seconds of flight. The counts keep the most bullets and shards seen
		// in any one frame.
		for (int i = 0; i < 90; i++)
		{
			Engine.Step(1f / 30f);
			// Only the spawned bullets are counted, with the grenade left out. The split's x is
			// taken from the first frame that has any.
			BulletBase[] spawned = BulletBase.activeBullets.Where(s => s != grenade).ToArray();
			if (split == 0f && spawned.Length > 0) split = spawned[0].transform.position.x;
			bullets = System.Math.Max(bullets, spawned.Count(s => s is Bullet));
			shards = System.Math.Max(shards, spawned.Count(s => s is BulletPhysics));
			// The grenade != null check stops the animator from being read once the grenade is
			// gone.
			bounced |= grenade != null && animator.GetCurrentAnimatorStateInfo(0).IsName("Bounce");
		}
		// The first zombie in line (x -44) and its ragdoll give the hits: the split comes from there, once.
		Assert.InRange(split, -46f, -43f);
		Assert.Equal(2, bullets);
		Assert.Equal(3, shards);
		Assert.True(bounced);
	}

	[Fact]
	public void BonusPrizesGoToTheGoalTheirSelectionPicks()
	{
		// Goal "done" needs 1 and has it, while a and b still have points to go. This lets each
		// selection type pick a different goal.
		ZombieGoal a = new ZombieGoal { needed = 5 }, b = new ZombieGoal { needed = 3 }, done = new ZombieGoal { needed = 1 };
		a.CountPoints(1, 1);
		done.CountPoints(1, 1);
		ZombieGoal[] goals = { done, a, b };
		// MOSTNEEDED resolves to 4 and LEASTNEEDED to 3, so neither picks the finished goal. ALL
		// with an amount of 2 over the three goals gives 6, two for each goal.
		Assert.Equal(4, new BonusItemData { selection = BonusPointSelectionType.MOSTNEEDED }.Resolve(goals).count);
		Assert.Equal(3, new BonusItemData { selection = BonusPointSelectionType.LEASTNEEDED }.Resolve(goals).count);
		Assert.Equal(6, new BonusItemData { selection = BonusPointSelectionType.ALL, countType = BonusPointCountType.AMOUNT, amount = 2 }.Resolve(goals).count);
	}
}
