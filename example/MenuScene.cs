/*
 * Builds the menu scene from three Canvases: Persistent, Sync and the map Canvas with the map and
 * its options, rating and survey controls. Persistent makes the top-bar displays and the popups
 * they open. It hands most popups one shared Dim and binds each display's click to its popup's
 * Show once every popup exists. Map builds a horizontal scroll view whose content carries a
 * UILevelLayout with one path segment and with level and gate button templates. Build then creates
 * the Menu controller and links it both ways with that layout.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

// The "menu" scene: camera, EventSystem, the persistent UI (its own root Canvas, kept across scenes), the sync overlay,
// the map Canvas with its popups, and the Menu controller.
public static class MenuScene
{
	public static void Build()
	{
		MainCamera(new Vector3(0f, 0f, -10f));
		Events();
		new GameObject("UnityAnalytics", typeof(UnityAnalyticsIntegration));
		Persistent();
		Sync();
		Transform canvas = Canvas("Canvas", 0);
		UIMap map = Map(canvas);
		FacebookLogin(canvas, "Connect");
		Options(canvas);
		Rating(canvas);
		Survey(canvas);
		// Last, so the popups' own Starts (hiding them, filling their items) come before Menu.Start resets them.
		Menu menu = new GameObject("Menu", typeof(Menu)).GetComponent<Menu>();
		// Menu and the level layout reference each other: menu.map leads to the layout, and
		// layout.manager leads back to menu.
		menu.map = map;
		map.levelLayout.manager = menu;
	}

	// Persistent: top bar, cheats, and the popups the menu and the game open through UIPersistentElements.instance.
	static void Persistent()
	{
		Transform root = Canvas("Persistent", 10);
		// UIPersistentElements sits on the Persistent Canvas root, and its fields collect the
		// pieces built below.
		UIPersistentElements p = root.gameObject.AddComponent<UIPersistentElements>();
		// These templates serve as the prefabs for score, request and friend entries.
		Transform tpl = Templates(root);

		// The top row at y 320 holds energy at -500, gold at -250, the punch card at 250 and
		// messages at 500.
		p.energy = At(Energy(root, "Energy", false), -500f, 320f, 200f, 60f);
		p.currency = At(Add<UICurrencyDisplay>(root, "Gold"), -250f, 320f, 200f, 60f);
		p.currency.currencyCount = Label(p.currency.transform, "Count", "");
		p.punchCardButton = At(Add<UIPunchCardButton>(root, "PunchCardButton"), 250f, 320f, 150f, 60f);
		p.punchCardButton.refreshTime = Timer(p.punchCardButton.transform, "Timer", UIDateTimePrecision.MINUTES);
		UIMessagesButton mb = At(Add<UIMessagesButton>(root, "Messages"), 500f, 320f, 100f, 60f);
		// Only the GameObject is stored. The local mb is kept for the badge and for binding its
		// click to the messages popup later.
		p.messagesButton = mb.gameObject;
		mb.badge = Picture(mb.transform, "Badge").gameObject;
		mb.count = Label(mb.badge.transform, "Count", "");
		// Both cheat buttons sit in the bottom-right corner at y -320.
		At(Btn(root, "EnergyCheat", p.EnergyCheat), 560f, -320f, 60f, 60f);
		At(Btn(root, "GoldCheat", p.CurrencyCheat), 620f, -320f, 60f, 60f);

		// This one Dim is passed to the persistent popups below as their backgroundDim; the
		// purchase screen and request-lives popup do not get it.
		TweenVisible dim = Dim(root);
		p.backgroundDim = dim;

		// A popup holding a list gets its component after the list's, so the list's Start (which fills it) comes before the popup hides itself.
		Transform node = Node("LevelInfo", root, typeof(CanvasGroup)).transform;
		UIScoreList scores = Scroll(node, "Scores", true, typeof(UIScoreList)).GetComponent<UIScoreList>();
		scores.elementPrefab = ScoreEntry(tpl);
		// UILevelInfo goes on the same node as the CanvasGroup, after the Scores list.
		UILevelInfo li = p.levelInfo = node.gameObject.AddComponent<UILevelInfo>();
		li.scoreList = scores;
		li.backgroundDim = dim;
		li.levelNameDisplay = Label(li.transform, "Title", "");
		li.goalImages = new Image[3];
		// The goal images sit at x -150, 0 and 150 on y 100; the powerup buttons use the same x
		// values on y -100.
		for (int i = 0; i < 3; i++) li.goalImages[i] = At(Picture(li.transform, "Goal" + i), -150f + 150f * i, 100f);
		Btn(li.transform, "Play", li.Play);
		Btn(li.transform, "Close", li.Close);
		li.inviteButton = Btn(li.transform, "Invite", li.InviteFriends).gameObject;
		li.loginButton = FacebookLogin(li.transform, "Login");
		li.powerupButtons = new UIPowerupMenuButton[3];
		// The assignment inside the call stores each powerup button, which carries an Image, and
		// then gives it a Count label.
		for (int i = 0; i < 3; i++) Label((li.powerupButtons[i] = At(Add<UIPowerupMenuButton>(li.transform, "Powerup" + i, typeof(Image)), -150f + 150f * i, -100f)).transform, "Count", "");

		UIPurchaseScreen ps = Popup<UIPurchaseScreen>(root, "PurchaseScreen");
		ps.label = Label(ps.transform, "Name", "");
		ps.count = Label(ps.transform, "Count", "");
		ps.description = Label(ps.transform, "Description", "");
		ps.powerupButton = Btn(ps.transform, "Buy", ps.Purchase);
		ps.cost = Label(ps.powerupButton.transform, "Cost", "");
		Btn(ps.transform, "Close", ps.Hide);
		// The purchase screen is reached only through li.purchaseScreen, not through p.
		li.purchaseScreen = ps;

		UIGateInfo gi = p.gateInfo = Popup<UIGateInfo>(root, "GateInfo");
		gi.backgroundDim = dim;
		gi.level0Marker = At(Picture(gi.transform, "Marker0"), -200f, 0f).gameObject;
		gi.level1Marker = At(Picture(gi.transform, "Marker1"), 0f, 0f).gameObject;
		gi.level2Marker = At(Picture(gi.transform, "Marker2"), 200f, 0f).gameObject;
		// The gate wait uses HOURS precision, while the other timers use MINUTES.
		gi.waitTime = Timer(gi.transform, "Wait", UIDateTimePrecision.HOURS);
		gi.playButton = Btn(gi.transform, "Play", gi.Play).gameObject;
		// Only the Skip button's Cost label is kept; the button itself is not stored.
		gi.cost = Label(Btn(gi.transform, "Skip", gi.Purchase).transform, "Cost", "");
		Btn(gi.transform, "Invite", gi.Invite);
		Btn(gi.transform, "Close", gi.Close);

		UIPunchCard pc = p.punchCard = Popup<UIPunchCard>(root, "PunchCard");
		pc.backgroundDim = dim;
		pc.rewards = new UIPunchCardReward[5];
		for (int i = 0; i < 5; i++)
		{
			// The five rewards sit at x -400 + 200*i, from -400 to 400. The label is "+1" for i 0
			// to 3 and "+3" for the last one.
			UIPunchCardReward r = pc.rewards[i] = At(Add<UIPunchCardReward>(pc.transform, "Reward" + i), -400f + 200f * i, 0f);
			r.outline = Picture(r.transform, "Outline");
			r.stamp = Picture(r.transform, "Stamp");
			r.label = Label(r.transform, "Label", "+" + (i < 4 ? 1 : 3));
		}
		// The timer and the claim button share one Time node, so the whole group can be reached
		// through timeParent.
		pc.timeParent = Node("Time", pc.transform).transform;
		pc.refreshTime = Timer(pc.timeParent, "Timer", UIDateTimePrecision.MINUTES);
		pc.claimButton = Btn(pc.timeParent, "Claim", pc.CollectReward).gameObject;
		Btn(pc.transform, "Close", pc.Hide);

		node = Node("MessagesPopup", root, typeof(CanvasGroup)).transform;
		UIRequestList requests = Scroll(node, "Requests", true, typeof(UIRequestList)).GetComponent<UIRequestList>();
		requests.elementPrefab = RequestEntry(tpl);
		UIMessagesPopup mp = node.gameObject.AddComponent<UIMessagesPopup>();
		mp.backgroundDim = dim;
		// AcceptAll calls the request list's method, not the popup's.
		mp.acceptAllButton = Btn(mp.transform, "AcceptAll", requests.AcceptAll).gameObject;
		mp.noMessagesMessage = Label(mp.transform, "NoMessages", "No messages").gameObject;
		mp.loginMessage = Label(mp.transform, "LoginMessage", "Log in with Facebook to get messages from friends").gameObject;
		mp.loginButton = FacebookLogin(mp.transform, "Login");
		Btn(mp.transform, "Close", mp.Hide);

		UIEnergyPopup ep = p.energyPopup = Popup<UIEnergyPopup>(root, "EnergyPopup");
		ep.backgroundDim = dim;
		// The popup's energy display shows the maximum; the top-bar display (showMax false) does
		// not.
		ep.energyDisplay = Energy(ep.transform, "Energy", true);
		ep.purchaseButton = Btn(ep.transform, "Refill", ep.Purchase).gameObject;
		ep.cost = Label(ep.purchaseButton.transform, "Cost", "");
		ep.image = Picture(ep.purchaseButton.transform, "GoldIcon").gameObject;
		ep.requestButton = Btn(ep.transform, "Request", ep.RequestLives).gameObject;
		Btn(ep.transform, "Close", ep.Hide);
		// The level info popup reaches the energy popup through this field.
		li.energyPopup = ep;

		node = Node("RequestLives", root, typeof(CanvasGroup)).transform;
		UIFriendSelectorList friends = Scroll(node, "Friends", true, typeof(UIFriendSelectorList)).GetComponent<UIFriendSelectorList>();
		friends.elementPrefab = FriendEntry(tpl);
		// The request-lives popup follows the same list-first order and is reached only through
		// ep.requestLives.
		UIRequestLives rl = ep.requestLives = node.gameObject.AddComponent<UIRequestLives>();
		rl.friendsList = friends;
		rl.selectAll = Tgl(rl.transform, "SelectAll", true, friends.SelectAllUsers);
		rl.sendButton = Btn(rl.transform, "Send", rl.RequestLives);
		Btn(rl.transform, "Close", rl.Hide);

		UIIAPMenu iap = p.iapMenu = Popup<UIIAPMenu>(root, "Store");
		iap.backgroundDim = dim;
		// There are SZ3IAP.goldCount gold items and then three freebies. If goldCount were 5,
		// items 0 to 4 would be Gold0 to Gold4 and items 5 to 7 would be Freebie0 to Freebie2.
		iap.items = new UIIAPItem[SZ3IAP.goldCount + 3];
		for (int i = 0; i < iap.items.Length; i++)
		{
			UIIAPItem it = iap.items[i] = Add<UIIAPItem>(iap.transform, i < SZ3IAP.goldCount ? "Gold" + i : "Freebie" + (i - SZ3IAP.goldCount));
			Clickable(it, it.Purchase);
			it.amount = Label(it.transform, "Amount", "");
			it.price = Label(it.transform, "Price", "");
			it.icon = Picture(it.transform, "Icon");
		}
		iap.loadingIndicator = Label(iap.transform, "Loading", "Loading store").gameObject;
		iap.storeAvailableIndicator = Label(iap.transform, "Unavailable", "Store not available").gameObject;
		iap.missingAmount = Label(iap.transform, "Missing", "");
		// iap.dim is the store's own Busy overlay, separate from the shared Dim.
		iap.dim = Popup<TweenVisible>(iap.transform, "Busy");
		Btn(iap.transform, "Close", iap.Close);

		// These bindings come after every popup exists, because making a delegate from a method on
		// a null instance throws in C#.
		Clickable(p.energy, ep.Show);
		Clickable(p.currency, iap.Show);
		Clickable(p.punchCardButton, pc.Show);
		Clickable(mb, mp.Show);

		// This is a full-screen loading overlay with an Image and a "Loading..." label.
		p.loadingScreen = Fill(Popup<TweenVisible>(root, "Loading", true));
		p.loadingScreen.gameObject.AddComponent<Image>();
		Label(p.loadingScreen.transform, "Text", "Loading...");
	}

	// Sync: login, sync and conflict overlays (UISyncDisplay keeps its own root across scenes).
	static void Sync()
	{
		Transform root = Canvas("Sync", 20);
		UISyncDisplay s = root.gameObject.AddComponent<UISyncDisplay>();
		// The conflict window reuses the Sync root's own Dim, not the persistent one.
		s.backgroundDim = Dim(root);
		s.loginDisplay = Popup<TweenVisible>(root, "LoggingIn");
		Label(s.loginDisplay.transform, "Text", "Logging in...");
		s.syncDisplay = Popup<TweenVisible>(root, "Syncing");
		Label(s.syncDisplay.transform, "Text", "Syncing...");
		UIConflictWindow c = s.conflictWindow = Popup<UIConflictWindow>(root, "Conflict");
		c.backgroundDim = s.backgroundDim;
		// Both sides get the conflict window so that their Choose buttons can report to it.
		c.remoteData = ProgressData(c, "Remote");
		c.localData = ProgressData(c, "Local");
	}

	// Map: a horizontal ScrollRect whose content holds the level layout; one segment with levels 0-3, the gate, levels 4-5.
	static UIMap Map(Transform canvas)
	{
		// The friend, level and gate templates live under the map Canvas.
		Transform tpl = Templates(canvas);
		ScrollRect s = Scroll(canvas, "Map", false, typeof(UIMap), typeof(Image));
		Fill(s);
		UIMap map = s.GetComponent<UIMap>();
		map.scroll = s;
		RectTransform content = map.scrollParent = s.content;
		// With left-middle anchors and pivot and a position of zero, the 2800-wide content starts
		// with its left edge at the anchor, which puts the map at its left end.
		content.anchorMin = content.anchorMax = content.pivot = new Vector2(0f, 0.5f);
		content.sizeDelta = new Vector2(2800f, 720f);
		content.anchoredPosition = Vector2.zero;
		map.offset = new Vector2(0f, 70f);
		map.friendPrefab = Add<UIMapFriend>(tpl, "Friend", typeof(Image));
		map.friendPrefab.userImage = map.friendPrefab.GetComponent<Image>();

		UILevelLayout layout = map.levelLayout = content.gameObject.AddComponent<UILevelLayout>();
		layout.startLevel = 0;
		layout.endLevel = 6;
		LevelPathSegmentPoint[] points = new LevelPathSegmentPoint[7];
		for (int i = 0; i < points.Length; i++)
			points[i] = new LevelPathSegmentPoint(new Vector2(200f + 400f * i, i % 2 == 0 ? -80f : 80f), i == 4 ? LevelPathSegmentPointType.GATE : LevelPathSegmentPointType.LEVEL);
		layout.segments = new[] { new LevelPathSegment { points = points } };

		TEMP_Level_Button lb = layout.levelButton = Add<TEMP_Level_Button>(tpl, "Level");
		// The level button template gets a null click handler here, unlike the gate button.
		Clickable(lb, null);
		lb.text = Label(lb.transform, "Number", "");
		lb.star0 = Picture(lb.transform, "Star0").gameObject;
		lb.star1 = Picture(lb.transform, "Star1").gameObject;
		lb.star2 = Picture(lb.transform, "Star2").gameObject;
		UIGateButton gb = layout.gateButton = Add<UIGateButton>(tpl, "Gate");
		Clickable(gb, gb.OnClick);
		gb.checkmark0 = Picture(gb.transform, "Check0").gameObject;
		gb.checkmark1 = Picture(gb.transform, "Check1").gameObject;
		gb.checkmark2 = Picture(gb.transform, "Check2").gameObject;
		return map;
	}

	// Options popup (sound, Facebook logout, quit) with the map's button that opens it.
	static void Options(Transform canvas)
	{
		Button open = At(Btn(canvas, "OptionsButton", null), -580f, -300f);
		TweenVisible dim = Dim(canvas);
		UIOptionsPopup o = Popup<UIOptionsPopup>(canvas, "Options");
		o.backgroundDim = dim;
		// The Options button is created with no handler, and o.Show is added once the popup
		// exists.
		open.onClick.AddListener(o.Show);
		UISoundButton sound = Add<UISoundButton>(o.transform, "Sound");
		Clickable(sound, sound.Click);
		sound.buttonText = Label(sound.transform, "Label", "");
		Button logout = Btn(o.transform, "Logout", null);
		// The logout component goes on the button's own object, and its OnClick becomes the
		// listener.
		logout.onClick.AddListener(logout.gameObject.AddComponent<UIFacebookLogoutButton>().OnClick);
		UIAndroidQuitButton quit = Add<UIAndroidQuitButton>(o.transform, "Quit");
		Clickable(quit, quit.OnClick);
		Btn(o.transform, "Close", o.Hide);
	}

	// Rating popup: its three follow-up prompts; the map's Rate button opens the bribe prompt, whose Review gives the review reward.
	static void Rating(Transform canvas)
	{
		UIRatingPopup r = Add<UIRatingPopup>(canvas, "Rating");
		r.bribePrompt = Prompt(r.transform, "Bribe");
		r.emailPrompt = Prompt(r.transform, "Email");
		r.reviewPrompt = Prompt(r.transform, "Review");
		At(Btn(canvas, "RateButton", r.bribePrompt.Show), -460f, -300f);
		// Hide is added as another listener, so one click both calls ReviewBribe and closes the
		// bribe prompt.
		Btn(r.bribePrompt.transform, "Review", r.ReviewBribe).onClick.AddListener(r.bribePrompt.Hide);
	}

	// The map's Survey button opens the survey popup.
	static void Survey(Transform canvas)
	{
		// The SceneKit. prefix is needed here, because an unqualified Survey(canvas) would resolve
		// to this method and call itself.
		UISurvey s = SceneKit.Survey(canvas);
		At(Btn(canvas, "SurveyButton", s.Show), -340f, -300f);
	}

	/// <summary>
	/// Each prompt is a popup with its own Close button bound to its Hide.
	/// </summary>
	static TweenVisible Prompt(Transform parent, string name)
	{
		TweenVisible p = Popup<TweenVisible>(parent, name);
		Btn(p.transform, "Close", p.Hide);
		return p;
	}

	static TweenVisible Dim(Transform parent)
	{
		TweenVisible d = Fill(Popup<TweenVisible>(parent, "Dim"));
		d.gameObject.AddComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);
		return d;
	}

	/// <summary>
	/// The Text sits on the same object as the UIDateTime.
	/// </summary>
	static UIDateTime Timer(Transform parent, string name, UIDateTimePrecision precision)
	{
		UIDateTime d = Add<UIDateTime>(parent, name, typeof(Text));
		d.time = d.GetComponent<Text>();
		d.precision = precision;
		return d;
	}

	static UIEnergyDisplay Energy(Transform parent, string name, bool showMax)
	{
		UIEnergyDisplay e = Add<UIEnergyDisplay>(parent, name);
		e.energyDisplay = Label(e.transform, "Count", "");
		e.rechargeTime = Timer(e.transform, "Timer", UIDateTimePrecision.MINUTES);
		e.showMaxEnergy = showMax;
		return e;
	}

	/// <summary>
	/// The same login button builder serves the map's Connect, the level info Login and the
	/// messages Login.
	/// </summary>
	static GameObject FacebookLogin(Transform parent, string name)
	{
		Button b = Btn(parent, name, null);
		b.onClick.AddListener(b.gameObject.AddComponent<UIFacebookButton>().OnClick);
		return b.gameObject;
	}

	static UIFacebookUser User(Transform parent)
	{
		UIFacebookUser u = Add<UIFacebookUser>(parent, "User");
		u.userImage = Picture(u.transform, "Picture");
		u.userName = Label(u.transform, "Name", "");
		return u;
	}

	static UISZ3ProgressData ProgressData(UIConflictWindow window, string name)
	{
		UISZ3ProgressData d = Add<UISZ3ProgressData>(window.transform, name);
		d.conflictWindow = window;
		d.levelIndex = Label(d.transform, "Level", "");
		d.gold = Label(d.transform, "Gold", "");
		Btn(d.transform, "Choose", d.Choose);
		return d;
	}

	static GameObject FriendEntry(Transform templates)
	{
		UIFriendSelectorListElement e = Add<UIFriendSelectorListElement>(templates, "FriendEntry");
		// Friend and score entries use 400x60 bounds, and request entries use 600x80.
		e.contentBounds = new Bounds(Vector3.zero, new Vector3(400f, 60f, 0f));
		e.user = User(e.transform);
		e.selectedToggle = Tgl(e.transform, "Selected", true, e.OnToggle);
		e.toggleImage = e.selectedToggle.GetComponent<Image>();
		return e.gameObject;
	}

	static GameObject ScoreEntry(Transform templates)
	{
		UIScoreListElement e = Add<UIScoreListElement>(templates, "ScoreEntry");
		e.contentBounds = new Bounds(Vector3.zero, new Vector3(400f, 60f, 0f));
		e.userImage = Picture(e.transform, "Picture");
		e.userName = Label(e.transform, "Name", "");
		e.score = Label(e.transform, "Score", "");
		return e.gameObject;
	}

	static GameObject RequestEntry(Transform templates)
	{
		UIRequestListElement e = Add<UIRequestListElement>(templates, "RequestEntry");
		e.contentBounds = new Bounds(Vector3.zero, new Vector3(600f, 80f, 0f));
		e.sender = User(e.transform);
		e.message = Label(e.transform, "Message", "");
		Btn(e.transform, "Accept", e.Accept);
		Btn(e.transform, "Delete", e.Delete);
		return e.gameObject;
	}
}
