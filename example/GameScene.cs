/*
 * Builds the game scene in one pass: an orthographic camera at z -15, a Canvas, a templates node,
 * and a _TEMP_Hud that receives every HUD piece as it is made. Each section creates a component
 * with SceneKit helpers, stores it in the matching _TEMP_Hud field, and then fills in that
 * component's own references to child texts, images, buttons and tween settings. The private
 * helpers wrap Label and Picture so that decoration never catches clicks, and they build repeated
 * pieces such as goal slots and stars. The finished _TEMP_Hud goes to a LevelInit object created
 * last.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The "game" scene: the orthographic main camera, the HUD Canvas (_TEMP_Hud with its bars, goal and point displays,
// popups and overlays) and LevelInit, which makes the LevelManager and loads the chosen level on its first frame.
public static class GameScene
{
	public static void Build()
	{
		Camera cam = MainCamera(new Vector3(0f, 0f, -15f));
		cam.orthographic = true;
		Transform canvas = Canvas("Canvas", 0);
		// Objects made under tpl become the prefab references below (pointDisplay, bonusDisplay,
		// goalPrefab, bulletPrefab, itemPrefab), not visible HUD elements.
		Transform tpl = Templates(canvas);
		_TEMP_Hud h = Fill(Add<_TEMP_Hud>(canvas, "Hud"));
		Transform hud = h.transform;

		// The chained assignment stores the component in the hud's field and keeps a local handle
		// for setup; every later section follows this pattern.
		UIPointManager pm = h.points = Fill(Add<UIPointManager>(hud, "Points"));
		pm.pointDisplay = PointDisplay(tpl, "Point", false);
		pm.bonusDisplay = PointDisplay(tpl, "BonusPoint", true);
		pm.pointSounds = Resources.Load<SoundCollection>("Sounds/Game");

		TweenVisible top = h.topBar = At(Popup<TweenVisible>(hud, "TopBar"), 0f, 300f, 1280f, 120f);
		// hiddenOffset points up for the top bar, which sits at y 300, and down for the bottom
		// bar, which sits at y -310. Each points away from the screen centre.
		top.hiddenOffset = new Vector3(0f, 150f, 0f);
		// This reads back a CanvasGroup from the object Popup made, so it relies on Popup
		// attaching one; the bottom bar does the same.
		h.topBarGroup = top.GetComponent<CanvasGroup>();
		h.menuButton = At(Btn(top.transform, "Menu", h.ShowMenu, "Menu"), -570f, 0f);
		UIGoalDisplay goals = h.goals = Popup<UIGoalDisplay>(top.transform, "Goals", true);
		goals.spacing = 160f;
		goals.goalPrefab = GoalImage(tpl);
		UIStarDisplay stars = h.stars = At(Popup<UIStarDisplay>(top.transform, "Stars", true), 420f, 0f, 300f, 60f);
		stars.imageBar = (RectTransform)At(Pic(stars.transform, "Bar"), -150f, 0f, 300f, 20f).transform;
		// A pivot of (0, 0.5) makes the bar's anchored point its left end, so any change to its
		// width grows it rightward from x -150.
		stars.imageBar.pivot = new Vector2(0f, 0.5f);
		// The three stars are spaced 100 apart, at x -50, 50 and 150.
		stars.star_0 = Star(stars.transform, "Star0", -50f);
		stars.star_1 = Star(stars.transform, "Star1", 50f);
		stars.star_2 = Star(stars.transform, "Star2", 150f);

		TweenVisible bottom = h.bottomBar = At(Popup<TweenVisible>(hud, "BottomBar"), 0f, -310f, 1280f, 100f);
		bottom.hiddenOffset = new Vector3(0f, -150f, 0f);
		h.bottomBarGroup = bottom.GetComponent<CanvasGroup>();
		UIShotCounter shots = h.shotCounter = At(Add<UIShotCounter>(bottom.transform, "Shots"), -580f, 0f, 40f, 40f);
		shots.spacing = 40f;
		// The bullet template's size matches the 40 spacing and the 40x40 Shots rect.
		shots.bulletPrefab = Pic(tpl, "Bullet").transform;
		h.rewindButton = At(Btn(bottom.transform, "Rewind", h.Rewind, "Rewind"), 570f, 0f);
		UIPowerupInGameManager pw = At(Add<UIPowerupInGameManager>(bottom.transform, "Powerups"), 420f, 0f);
		pw.explosionPowerup = Resources.Load<SelectablePowerup>("Powerups/Explosion");
		pw.explosionButton = Add<UIPowerupInGameButton>(pw.transform, "Explosion", typeof(Image));
		pw.explosionButton.targetGraphic = pw.explosionButton.GetComponent<Image>();
		// A disabled Selectable takes no clicks, so the explosion button stays inert until
		// something enables it.
		pw.explosionButton.enabled = false;
		// It is parented to the hud rather than the bottom bar, and sits at y -220, above the bar
		// at -310.
		pw.instructions = At(Txt(hud, "PowerupInstructions", ""), 0f, -220f, 800f, 60f);

		UITutorialText tut = h.tutorialText = Add<UITutorialText>(hud, "Tutorial");
		TweenVisible panel = At(Popup<TweenVisible>(tut.transform, "Panel"), 0f, 150f, 800f, 120f);
		tut.instructionsText = Txt(panel.transform, "Text", "");
		// The panel is the only tweened element the tutorial controls.
		tut.elements = new TweenVisibleBase[] { panel };

		UIGoalSummary sum = h.goalSummary = Add<UIGoalSummary>(hud, "GoalSummary");
		sum.sounds = Resources.Load<SoundCollection>("Sounds/Intro");
		TweenVisible player = At(Popup<TweenVisible>(sum.transform, "Player"), 0f, 120f, 400f, 200f);
		sum.playerImage = Pic(player.transform, "Picture");
		sum.playerName = At(Txt(player.transform, "Name", ""), 0f, -80f, 400f, 40f);
		TweenVisible sg = At(Popup<TweenVisible>(sum.transform, "Goals"), 0f, -80f, 600f, 160f);
		sum.goalImages = new UIZombieGoal[3];
		// Goal<T> spaces the three slots at x -200, 0 and 200.
		for (int i = 0; i < 3; i++) sum.goalImages[i] = Goal<UIZombieGoal>(sg.transform, i);
		sum.elements = new TweenVisibleBase[] { player, sg };

		UILastStand ls = h.lastStand = Fill(Add<UILastStand>(hud, "LastStand"));
		ls.framing = Fill(Popup<TweenVisible>(ls.transform, "Frame"));
		// With raycastTarget off, the full-screen frame does not block clicks on anything beneath
		// it.
		ls.framing.gameObject.AddComponent<Image>().raycastTarget = false;
		ls.lastText = (RectTransform)At(Txt(ls.transform, "Last", "LAST"), 0f, 60f, 400f, 100f).transform;
		ls.standText = (RectTransform)At(Txt(ls.transform, "Stand", "STAND"), 0f, -60f, 400f, 100f).transform;
		// LAST's start and end positions are x -1000 and +1000 at its own y 60. STAND's are the
		// mirror image at y -60, so the two words move in opposite directions.
		ls.lastStartSettings = Slide(-1000f, 60f);
		ls.lastEndSettings = Slide(1000f, 60f);
		ls.standStartSettings = Slide(1000f, -60f);
		ls.standEndSettings = Slide(-1000f, -60f);
		// Both words share the easing choice: BackOut for entering, BackIn for exiting, each
		// lasting 0.3 s through Tween.
		ls.lastEnterSettings = ls.standEnterSettings = Tween(SerializedGoKitEasing.EaseType.BackOut);
		ls.lastExitSettings = ls.standExitSettings = Tween(SerializedGoKitEasing.EaseType.BackIn);

		UIRampage rp = h.rampage = Fill(Add<UIRampage>(hud, "Rampage"));
		rp.duration = 2f;
		rp.animatorParent = Fill(Add<Animator>(rp.transform, "Letters")).gameObject;
		// It reads back the Animator that Add just put on Letters.
		rp.rampageAnimator = rp.animatorParent.GetComponent<Animator>();
		Txt(rp.animatorParent.transform, "Word", "RAMPAGE!");
		string word = "RAMPAGE";
		for (int i = 0; i < word.Length; i++)
		{
			// Letter x is -300 + 100*i. For the 7 letters of RAMPAGE that runs from -300 to 300,
			// so i=3 ('P') lands at 0.
			UIRampageLetter l = At(Add<UIRampageLetter>(rp.animatorParent.transform, "Letter" + i, typeof(Text)), -300f + 100f * i, 0f);
			Text t = l.GetComponent<Text>();
			t.text = word.Substring(i, 1);
			t.raycastTarget = false;
			// Each letter's start and end share its x and differ only in y (600 and -600), so it
			// moves vertically.
			l.startSettings = Slide(-300f + 100f * i, 600f);
			l.endSettings = Slide(-300f + 100f * i, -600f);
			l.enterSettings = Tween(SerializedGoKitEasing.EaseType.BackOut);
			l.exitSettings = Tween(SerializedGoKitEasing.EaseType.BackIn);
			l.delayRange = 0.1f;
			l.shakeRange = new Vector2(5f, 5f);
			l.shakeRotationRange = 5f;
			l.shakeDuration = 0.3f;
			l.cameraShakeRange = new Vector2(0.2f, 0.2f);
			l.cameraShakeDuration = 0.3f;
		}

		UIBonusRoulette br = h.bonusRoulette = Add<UIBonusRoulette>(hud, "BonusRoulette");
		br.itemParent = At(Node("Items", br.transform).transform, 0f, 0f, 800f, 120f);
		br.marker = Pic(br.transform, "Marker").transform;
		UIBonusItem bi = br.itemPrefab = Add<UIBonusItem>(tpl, "BonusItem", typeof(Image));
		bi.GetComponent<Image>().raycastTarget = false;
		bi.text = Txt(bi.transform, "Name", "");
		bi.count = At(Txt(bi.transform, "Count", ""), 0f, -40f);
		bi.markerPosition = new Vector3(0f, 70f, 0f);
		// The roulette is built fully and then deactivated, so it stays hidden until something
		// activates it.
		br.gameObject.SetActive(false);

		TweenVisible dim = h.backgroundDim = Fill(Popup<TweenVisible>(hud, "Dim"));
		// A black overlay at 60% alpha, filled to the hud's size.
		dim.gameObject.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);

		UILevelWin win = h.levelWin = Popup<UILevelWin>(hud, "Win");
		Txt(win.transform, "Title", "Level complete!");
		win.goalImages = Completions(win.transform);
		At(Btn(win.transform, "Continue", win.Continue, "Continue"), 200f, -200f);
		// Only Replay is kept as a reference, as a GameObject that can be shown or hidden;
		// Continue and Close are not stored.
		win.restartButton = At(Btn(win.transform, "Restart", win.Restart, "Replay"), 0f, -200f).gameObject;
		At(Btn(win.transform, "Close", win.Close, "Close"), -200f, -200f);

		UILevelLose lose = h.levelLose = Popup<UILevelLose>(hud, "Lose");
		Txt(lose.transform, "Title", "Level failed");
		lose.goalImages = Completions(lose.transform);
		At(Btn(lose.transform, "Retry", lose.Restart, "Retry"), 100f, -200f);
		At(Btn(lose.transform, "Exit", lose.Close, "Exit"), -100f, -200f);

		UIContinueScreen cs = h.continueScreen = Popup<UIContinueScreen>(hud, "ContinueScreen");
		Txt(cs.transform, "Title", "Out of shots! Continue with 2 more?");
		cs.goalImages = Completions(cs.transform);
		Button buy = At(Btn(cs.transform, "Continue", cs.Purchase, "Continue"), 100f, -200f);
		// Cost and the gold icon are children of the buy button and sit 40 below its centre; the
		// rewind screen repeats this layout.
		cs.cost = At(Txt(buy.transform, "Cost", ""), 0f, -40f);
		cs.icon = At(Pic(buy.transform, "GoldIcon"), 40f, -40f, 30f, 30f).gameObject;
		cs.closeButton = At(Btn(cs.transform, "Decline", cs.Close, "No thanks"), -100f, -200f);

		UIRewind rw = h.rewindScreen = Popup<UIRewind>(hud, "RewindScreen");
		Txt(rw.transform, "Title", "Rewind the last shot?");
		Button rb = At(Btn(rw.transform, "Rewind", rw.Purchase, "Rewind"), 100f, -100f);
		rw.cost = At(Txt(rb.transform, "Cost", ""), 0f, -40f);
		rw.icon = At(Pic(rb.transform, "GoldIcon"), 40f, -40f, 30f, 30f).gameObject;
		rw.closeButton = At(Btn(rw.transform, "Close", rw.Close, "Close"), -100f, -100f);

		UIQuitLevel q = h.quitLevel = Popup<UIQuitLevel>(hud, "QuitLevel");
		Txt(q.transform, "Title", "Quit this level?");
		At(Btn(q.transform, "Quit", q.Accept, "Quit"), -100f, -100f);
		At(Btn(q.transform, "Resume", q.Cancel, "Resume"), 100f, -100f);

		h.survey = Survey(hud);

		// LevelInit gets its hud reference here, after every field above has been filled.
		new GameObject("LevelInit", typeof(LevelInit)).GetComponent<LevelInit>().hud = h;
	}

	/// <summary>
	/// Same as Label, but with raycastTarget off so the text never takes a click meant for a
	/// button.
	/// </summary>
	static Text Txt(Transform parent, string name, string text)
	{
		Text t = Label(parent, name, text);
		t.raycastTarget = false;
		return t;
	}

	/// <summary>
	/// Same as Picture, but with raycastTarget off so the image never takes a click.
	/// </summary>
	static Image Pic(Transform parent, string name)
	{
		Image i = Picture(parent, name);
		i.raycastTarget = false;
		return i;
	}

	/// <summary>
	/// It builds a template holding Text and Outline on the same object; the point and bonus
	/// templates differ only in the bonus flag.
	/// </summary>
	static UIPointDisplay PointDisplay(Transform templates, string name, bool bonus)
	{
		UIPointDisplay d = Add<UIPointDisplay>(templates, name, typeof(Text), typeof(Outline));
		d.bonus = bonus;
		d.textMesh = d.GetComponent<Text>();
		d.textMesh.raycastTarget = false;
		d.outline = d.GetComponent<Outline>();
		return d;
	}

	/// <summary>
	/// Image, colour bar, count and check sit under Body, which holds the fadeGroup CanvasGroup.
	/// Counter is Body's sibling, so the group's alpha does not reach it.
	/// </summary>
	static UIGoalImage GoalImage(Transform templates)
	{
		UIGoalImage g = Add<UIGoalImage>(templates, "Goal");
		g.defaultHidden = false;
		g.fadeGroup = Add<CanvasGroup>(g.transform, "Body");
		Transform body = g.fadeGroup.transform;
		g.image = Pic(body, "Image");
		g.colorBar = At(Pic(body, "ColorBar"), 0f, -45f, 100f, 10f);
		g.goalText = At(Txt(body, "Count", ""), 60f, 0f);
		g.checkMark = At(Pic(body, "Check"), 60f, 0f, 40f, 40f).gameObject;
		UIGoalImageCounter c = g.counter = At(Popup<UIGoalImageCounter>(g.transform, "Counter"), 0f, -90f);
		c.count = Txt(c.transform, "Count", "");
		c.bonus = At(Txt(c.transform, "Bonus", ""), 0f, -30f, 200f, 30f);
		return g;
	}

	/// <summary>
	/// The method is generic so that UIZombieGoal and UIZombieGoalCompletion share one layout. Slot
	/// i sits at x -200 + 200*i, with its count 60 below.
	/// </summary>
	static T Goal<T>(Transform parent, int i) where T : UIZombieGoal
	{
		T g = At(Add<T>(parent, "Goal" + i), -200f + 200f * i, 0f);
		g.image = Pic(g.transform, "Image");
		g.goalText = At(Txt(g.transform, "Count", ""), 0f, -60f);
		return g;
	}

	/// <summary>
	/// There are always three slots. Each slot's Complete icon is at y -60, the same spot as its
	/// Count text.
	/// </summary>
	static UIZombieGoalCompletion[] Completions(Transform parent)
	{
		UIZombieGoalCompletion[] a = new UIZombieGoalCompletion[3];
		for (int i = 0; i < 3; i++)
		{
			a[i] = Goal<UIZombieGoalCompletion>(parent, i);
			a[i].completeIcon = At(Pic(a[i].transform, "Complete"), 0f, -60f, 40f, 40f).gameObject;
		}
		return a;
	}

	static UIStar Star(Transform parent, string name, float x)
	{
		// The Off and On icons are created at the same spot, and both start active.
		UIStar s = At(Add<UIStar>(parent, name), x, 0f, 50f, 50f);
		s.inactiveIcon = Pic(s.transform, "Off").gameObject;
		s.activeIcon = Pic(s.transform, "On").gameObject;
		return s;
	}

	/// <summary>
	/// For example, Slide(-1000, 60) gives LAST's starting position.
	/// </summary>
	static GoKitLiteRectSettings Slide(float x, float y) => new GoKitLiteRectSettings { setPosition = true, anchoredPosition = new Vector2(x, y) };

	/// <summary>
	/// Every tween in this scene lasts 0.3 s; only the easing varies.
	/// </summary>
	static SerializedGoKitSettings Tween(SerializedGoKitEasing.EaseType ease) => new SerializedGoKitSettings { duration = 0.3f, easing = new SerializedGoKitEasing { type = ease } };
}
