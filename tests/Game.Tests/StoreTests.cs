/*
 * Tests the store, freebies, powerups, survey and analytics in two ways: scripted runs through
 * GameRun.Play that check printed output, and in-process tests that call Services to start the
 * services directly and collect Engine log lines into _log. Static switches such as
 * GoogleIAB.testPurchasesSucceed and HZIncentivizedAd.testVideoSkipped are set only inside try
 * blocks and cleared in finally so later tests see them off. Dispose unhooks the log handler
 * before the base cleanup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest, IDisposable
{
	/// <summary>
	/// Opens the in-game menu; the next command clicks its QuitLevel/Quit, after Play has already
	/// spent energy.
	/// </summary>
	const string Quit = "click Canvas/Hud/TopBar/Menu";
	/// <summary>
	/// xUnit builds a new instance for each test, so this list starts empty every time.
	/// </summary>
	readonly List<string> _log = new List<string>();

	[Fact]
	public void StoreShowsThePacksRefusesUnpaidPurchasesAndShowsTheGoldMissing()
	{
		// Both gold packs fail as unpaid. The level is quit twice to spend energy, so the second
		// refill with 0 gold shows 9 more gold needed.
		string output = GameRun.Play(_dataDir, _cloudDir, "click Persistent/Gold", "click Persistent/Store/Gold0", "click Persistent/Store/Gold4", "wait 1", "show", "click Persistent/Store/Close",
			"click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play", "wait 2", Quit, "click Canvas/Hud/QuitLevel/Quit", "click Persistent/Energy", "click Persistent/EnergyPopup/Refill", "click Persistent/EnergyPopup/Close",
			"click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Play", "wait 2", Quit, "click Canvas/Hud/QuitLevel/Quit", "click Persistent/Energy", "click Persistent/EnergyPopup/Refill", "show");
		Assert.Contains("text Persistent/Store/Gold0/Price \"$0.99\"", output);
		Assert.Contains("text Persistent/Store/Gold4/Amount \"7000\"", output);
		Assert.Contains("text Persistent/Store/Gold4/Price \"$49.99\"", output);
		// Splitting on the message and subtracting one counts its occurrences: exactly the two
		// pack clicks fail, and none completes.
		Assert.Equal(2, output.Split("Failed to purchase Android product: unpaid").Length - 1);
		Assert.DoesNotContain("Purchase Complete", output);
		Assert.DoesNotContain("UnityAnalytics.Transaction", output);
		Assert.Contains("text Persistent/Store/Missing \"You need 9 more gold\"", output);
		Assert.Contains("text Persistent/Gold/Count \"0\"", output);
	}

	[Fact]
	public void FacebookAndTwitterFreebiesPayOnceAndVideosPayEachTime()
	{
		// Freebie0's second click is refused because the button is gone, while Freebie2, the
		// video, is clicked twice and pays both times; with the punch-card claim gold reaches 61
		// and the timer shows under an hour.
		string output = GameRun.Play(_dataDir, _cloudDir, "click Persistent/Gold", "click Persistent/Store/Freebie0", "click Persistent/Store/Freebie0", "click Persistent/Store/Freebie1",
			"click Persistent/Store/Freebie2", "click Persistent/Store/Freebie2", "click Persistent/Store/Close", "click Persistent/PunchCardButton", "click Persistent/PunchCard/Time/Claim", "wait 2", "show");
		Assert.Contains("OpenURL: " + FreebieItem.facebookURL, output);
		Assert.Contains("OpenURL: " + FreebieItem.twitterURL, output);
		Assert.Contains("Persistent/Store/Freebie0 is not active", output);
		Assert.Contains("text Persistent/Gold/Count \"61\"", output);
		Assert.Contains("text Persistent/PunchCard/Time/Timer \"Claim In\\n59:", output);

		// A new run keeps 61 gold, hides Freebie0 and refuses Freebie1, so both one-time rewards
		// were saved, while the video still offers Watch.
		output = GameRun.Play(_dataDir, _cloudDir, "click Persistent/Gold", "show", "click Persistent/Store/Freebie1");
		Assert.Contains("text Persistent/Gold/Count \"61\"", output);
		Assert.DoesNotContain("button Persistent/Store/Freebie0", output);
		Assert.Contains("Persistent/Store/Freebie1 is not active", output);
		Assert.Contains("text Persistent/Store/Freebie2/Price \"Watch\"", output);
	}

	[Fact]
	public void PowerupsAreBoughtWithGoldAndRefusedWhenGoldIsShort()
	{
		// With no gold, Buy for Powerup1 is disabled; after the 50-gold cheat, buying leaves 38, a
		// cost of 12, sets the count to 3 and turns the toggle on.
		string output = GameRun.Play(_dataDir, _cloudDir, "click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Powerup1", "show", "click Persistent/PurchaseScreen/Buy", "click Persistent/PurchaseScreen/Close",
			"click Persistent/GoldCheat", "click Persistent/LevelInfo/Powerup1", "click Persistent/PurchaseScreen/Buy", "wait 2", "show");
		Assert.Contains("text Persistent/PurchaseScreen/Name \"Nuke\"", output);
		Assert.Contains("button Persistent/PurchaseScreen/Buy (disabled)", output);
		Assert.Contains("Persistent/PurchaseScreen/Buy is not interactable", output);
		Assert.Contains("text Persistent/Gold/Count \"38\"", output);
		Assert.Contains("toggle Persistent/LevelInfo/Powerup1 on", output);
		Assert.Contains("text Persistent/LevelInfo/Powerup1/Count \"3\"", output);
		Assert.Contains("text Persistent/LevelInfo/Powerup0/Count \"0\"", output);

		// A second run finds the three saved, so clicking Powerup1 toggles it instead of opening
		// the purchase screen.
		output = GameRun.Play(_dataDir, _cloudDir, "click Canvas/Map/Content/Level(Clone)#1", "click Persistent/LevelInfo/Powerup1", "show");
		Assert.Contains("text Persistent/LevelInfo/Powerup1/Count \"3\"", output);
		Assert.DoesNotContain("PurchaseScreen/Name", output);
	}

	[Fact]
	public void SurveySendsItsRatingOnceOneIsChosen()
	{
		// Continue is refused until a rating is chosen; both events carry an empty comment, and
		// only the UnityAnalytics one adds version=1.
		string output = GameRun.Play(_dataDir, _cloudDir, "click Canvas/SurveyButton", "click Canvas/Survey/Continue", "click Canvas/Survey/Ratings/Dislike", "click Canvas/Survey/Continue");
		Assert.Contains("Canvas/Survey/Continue is not interactable", output);
		Assert.Contains("Flurry event: survey [rating, dislike], [comment, ]", output);
		Assert.Contains("UnityAnalytics.CustomEvent survey {rating=dislike, comment=, version=1}", output);
	}

	// In-process: the billing stand-in pays only when this test says so.
	[Fact]
	public void PaidPackGivesGoldSendsAlertAndPurchaseEventAndUpdatesTheDisplay()
	{
		Services();
		int gold = _TEMP_Progress.progress.gold.amount;
		// The Text is assigned to currencyCount before Initialize so the display has a label to
		// write into.
		UICurrencyDisplay display = new GameObject("Gold", typeof(UICurrencyDisplay), typeof(Text)).GetComponent<UICurrencyDisplay>();
		display.currencyCount = display.GetComponent<Text>();
		display.Initialize(_TEMP_Progress.progress.gold);
		int refreshes = 0;
		Action refreshed = () => refreshes++;
		// Removed in finally, as onRefresh is static and would otherwise keep counting for later
		// tests.
		SZ3IAP.onRefresh += refreshed;
		// Purchases succeed only while this flag is set; clearing it in finally keeps other tests'
		// purchases unpaid.
		GoogleIAB.testPurchasesSucceed = true;
		try
		{
			SZ3IAP.gold[1].Purchase();
			// Advancing the engine two seconds lets the purchase result arrive before the asserts.
			Engine.Run(2f);
		}
		finally
		{
			GoogleIAB.testPurchasesSucceed = false;
			SZ3IAP.onRefresh -= refreshed;
		}
		// Pack 1 is GOLD_1 at 4.99 USD and adds 550 gold, which the display shows too.
		Assert.Equal(gold + 550, _TEMP_Progress.progress.gold.amount);
		Assert.Equal((gold + 550).ToString(), display.currencyCount.text);
		Assert.Equal(1, refreshes);
		Assert.Contains("Alert: Purchase Complete: 550 gold has been added! [Continue]", _log);
		Assert.Contains(_log, l => l.StartsWith("UnityAnalytics.Transaction GOLD_1 4.99 USD receipt={\"orderId\":"));
		// The pack stays available, so it can be bought again.
		Assert.True(SZ3IAP.gold[1].available);
	}

	[Fact]
	public void SkippedVideoGivesNoFreebieAndReportsNoReward()
	{
		Services();
		int gold = _TEMP_Progress.progress.gold.amount;
		// Nullable so that a callback that never runs leaves null, which Assert.False also
		// rejects.
		bool? watched = null;
		// While set, both the FREE_VIDEO purchase and a direct ShowVideoAd give no reward.
		HZIncentivizedAd.testVideoSkipped = true;
		try
		{
			GRInAppPurchase.items["FREE_VIDEO"].Purchase();
			GRAds.ShowVideoAd(ok => watched = ok);
		}
		finally
		{
			HZIncentivizedAd.testVideoSkipped = false;
		}
		Assert.Equal(gold, _TEMP_Progress.progress.gold.amount);
		Assert.False(watched);

		// With the switch cleared the same item pays 10 gold.
		GRInAppPurchase.items["FREE_VIDEO"].Purchase();
		Assert.Equal(gold + 10, _TEMP_Progress.progress.gold.amount);
	}

	[Fact]
	public void LevelEventsSendRoundedPercentsAndTheirResultWithTheVersionOnlyToUnityAnalytics()
	{
		Services();
		// Percents are rounded: 0.876 is sent as completion 88 and 0.5 as 50, AddWinEvent's 1.3
		// becomes 130, and ContinueEvent's 0.254 becomes 25.
		SZ3Analytics.FinishLevelEvent(3, true, 0.876f, 0.96f, 0.5f, 1, 2, 30f, 1201);
		SZ3Analytics.FinishLevelEvent(3, false, 1f, 1f, 1f, 0, 0, 5f, 0);
		SZ3Analytics.AddWinEvent(3, 2, 7, 1.3f, 1, 0, 2, 12);
		SZ3Analytics.ContinueEvent(4, 0.254f, true, 10);
		// Playing, shooting once and rewinding makes the level send use_rewind itself, checked in
		// its UnityAnalytics form.
		LevelManager level = PlayTests.Play();
		PlayTests.Shoot(new Vector3(130f, 600f, 0f));
		level.Rewind();
		Assert.Contains("Flurry event: played_level [level_index, 3], [foo_95, true], [completion, 88], [unbiased_completion, 50], [result, lost], [continues, 1], [rewinds, 2], [time, 30], [path, 1201]", _log);
		Assert.Contains(_log, l => l.StartsWith("UnityAnalytics.CustomEvent played_level {level_index=3,") && l.EndsWith("result=quit, continues=0, rewinds=0, time=5, path=0, version=1}"));
		Assert.Contains("Flurry event: won_level [level_index, 3], [foo_95Factor, 3.5], [attempts, 7], [completion, 130], [continues, 1], [rewinds, 0], [stars, 2], [path, 12]", _log);
		Assert.Contains("Flurry event: use_continue [level_index, 4], [completion, 25], [tutorial, true], [path, 10]", _log);
		Assert.Contains("UnityAnalytics.CustomEvent use_rewind {level_index=1, shot=0, pathPoint=0, completion=0, tutorial=true, version=1}", _log);
	}

	// The services the menu starts, without the menu (whose level updater would keep this test's folder).
	void Services()
	{
		// Unhooked in Dispose.
		Engine.logged += _log.Add;
		// Credentials are static, so once set they are kept and Initialize is skipped in later
		// tests.
		if (GRCognito.credentials == null) GRCognito.Initialize();
		_TEMP_Progress.Initialize();
		SZ3IAP.Initialize();
		GRAds.Initialize();
		// One engine second lets the services finish starting before the test uses them.
		Engine.Run(1f);
	}

	void IDisposable.Dispose()
	{
		// Unhooked first, then GameTest's own Dispose runs.
		Engine.logged -= _log.Add;
		Dispose();
	}
}
