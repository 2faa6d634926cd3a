/*
 * Drives the in-level HUD. It shows, hides and fades the top and bottom bars, and opens the
 * rewind, win, lose, quit and continue popups over a dimmed background. Initialize must run before
 * the first Update, because Update reads the level manager's rewind availability every frame.
 * Popup buttons route to OnRewind, OnExit, ReplayLevel and OnPopupClosed. Scene changes go through
 * the persistent elements' BeginLoadScene, with DoLoadMenu or DoLoadGame as the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class _TEMP_Hud : MonoBehaviour
{
	public UIShotCounter shotCounter;
	public UIGoalDisplay goals;
	public UIPointManager points;
	public UIGoalSummary goalSummary;
	public UILevelWin levelWin;
	public UILevelLose levelLose;
	public UIQuitLevel quitLevel;
	public UISurvey survey;
	public UIContinueScreen continueScreen;
	public UIRewind rewindScreen;
	public TweenVisible topBar;
	public TweenVisible bottomBar;
	public UITutorialText tutorialText;
	public UIBonusRoulette bonusRoulette;
	public UIStarDisplay stars;
	public TweenVisible backgroundDim;
	public UILastStand lastStand;
	public UIRampage rampage;

	public Button rewindButton;
	public Button menuButton;

	public CanvasGroup topBarGroup;
	public CanvasGroup bottomBarGroup;

	protected IGoal[] _goals;

	protected bool _wonLevel;
	protected bool _firstWin;

	protected LevelManager _manager;

	protected bool _rewindTutorial;

	protected float _fadeStartValue;
	protected GoKitLite.TweenReference _fadeTween;

	void Awake()
	{
		GoKitLite.init();
	}

	void Start()
	{
		// Without the persistent UI object, the scene is left as it is.
		if (!UIPersistentElements.instance) {
			return;
		}

		UIPersistentElements.instance.Reset();
		UIPersistentElements.instance.SetTopBarVisible(false);
		UIPersistentElements.instance.FinishLoadScene(null);
	}

	void Update()
	{
		var hasRewind = true;
		// Before progress has loaded, the rewind button stays shown. Afterwards it shows only once
		// rewind is unlocked or while the rewind tutorial is running.
		if (_TEMP_Progress.initialized) {
			hasRewind = _TEMP_Progress.progress.unlockedRewind || _rewindTutorial;
		}
		if (rewindButton.gameObject.activeSelf != hasRewind) {
			rewindButton.gameObject.SetActive(hasRewind);
		}

		rewindButton.interactable = _manager.rewindAvailable;
	}

	public void ShowHUD()
	{
		topBar.Show();
		bottomBar.Show();
	}

	public void HideHUD()
	{
		topBar.Hide();
		bottomBar.Hide();
	}

	public void ShowButtons()
	{
		goals.FadeGoalsIn();

		_fadeTween.stop();
		// The fade starts from the top bar's current alpha, so a reversed fade continues from
		// where the last one stopped. Both bar groups always receive the same alpha.
		_fadeStartValue = topBarGroup.alpha;
		_fadeTween = GoKitLite.instance.customAction(this.transform, 0.2f, DoFadeBarsIn, 0, GoKitLiteEasing.Quadratic.EaseOut).getReference();

		menuButton.interactable = true;
	}

	public void HideButtons()
	{
		goals.FadeGoalsOut();

		_fadeTween.stop();
		_fadeStartValue = topBarGroup.alpha;
		_fadeTween = GoKitLite.instance.customAction(this.transform, 0.2f, DoFadeBarsOut, 0, GoKitLiteEasing.Quadratic.EaseIn).getReference();

		menuButton.interactable = false;
	}

	public void ShowCounters()
	{
		bottomBar.Hide();
		goals.ShowCounters();
	}

	public void CollectCounters(System.Action callback)
	{
		bottomBar.Show();
		goals.CollectCounters(callback);
	}

	public void RewindTutorial()
	{
		_rewindTutorial = true;
		topBar.Hide();
		backgroundDim.Show();

		shotCounter.gameObject.SetActive(false);
		tutorialText.Show("Press the rewind button to try that shot again!");
	}

	public void Rewind()
	{
		// If the tutorial text is up, it is hidden first and Rewind runs again from the hide
		// callback, so the rewind screen opens only after the text is gone.
		if (tutorialText.visible) {
			tutorialText.Hide(Rewind);
			return;
		}

		HideHUD();
		backgroundDim.Show();
		rewindScreen.Show(_TEMP_Progress.levelRewind, OnRewind, OnPopupClosed);
	}

	public void Initialize(LevelManager m, IGoal[] goals, int shots)
	{
		_manager = m;
		_goals = goals;
		shotCounter.Initialize(shots);
	}

	public void UseBullet()
	{
		shotCounter.UseShot();
	}

	public void FinishGame(bool won)
	{
		HideHUD();
		_wonLevel = won;
		_firstWin = false;
		backgroundDim.Show();

		// A negative index marks the current entry as something other than a normal level. It is
		// passed to the win screen and, in OnRestart, decides between the level and gate info
		// popups.
		var curLevel = _TEMP_Progress.levelsDirectory.organizedLevels[LevelConfig.levelId];

		if (won) {
			levelWin.Show(_goals, Continue, Restart, Exit, curLevel.index < 0);
			SFXManager.PlaySound("level_win");
		}
		else {
			levelLose.Show(_goals, Restart, Exit);
			SFXManager.PlaySound("level_lose");
		}
	}

	public void ShowMenu()
	{
		HideHUD();
		backgroundDim.Show();
		quitLevel.Prompt(OnExit, OnPopupClosed);
	}

	public void Continue()
	{
		OnContinue();
	}

	public void Restart()
	{
		OnRestart();
	}

	public void Exit()
	{
		OnExit();
	}

	public void ReplayLevel()
	{
		// The persistent elements start the scene transition and receive DoLoadGame as the
		// callback that loads the game scene.
		UIPersistentElements.instance.BeginLoadScene(DoLoadGame);
	}

	public void ContinuePrompt(IGoal[] goals, int usedContinues, System.Action accept, System.Action decline)
	{
		HideHUD();
		continueScreen.Show(goals, _TEMP_Progress.levelContinue, usedContinues, accept, decline);
	}

	public void Rampage(System.Action callback)
	{
		HideHUD();
		// The bars are shown again before the caller's callback runs.
		rampage.Rampage(() => {
			ShowHUD();
			if (callback != null) {
				callback();
			}
		});
	}

	// With every goal complete the goal row is hidden; its hidden images send points straight to
	// the star display. RevertGoals brings the row back when a rewind undoes the completion.
	public void CompleteGoals()
	{
		goals.Hide();
	}

	public void RevertGoals()
	{
		goals.Show();
		goals.Refresh();
	}

	protected void OnRewind()
	{
		OnPopupClosed();
		// Leaving the tutorial restores the shot counter that RewindTutorial hid.
		if (_rewindTutorial) {
			shotCounter.gameObject.SetActive(true);
		}
		
		_rewindTutorial = false;
		_manager.Rewind();
	}

	protected void OnContinue()
	{
		// Continue loads the menu exactly as Exit does.
		OnExit();
	}

	protected void OnRestart()
	{
		var curLevel = _TEMP_Progress.levelsDirectory.organizedLevels[LevelConfig.levelId];
		// Normal levels reopen the level info popup. Otherwise the gate info for the current
		// progress level is shown, with OnExit passed for both of its last two actions.
		if (curLevel.index >= 0) {
			UIPersistentElements.instance.levelInfo.Show(curLevel, _goals, ReplayLevel, OnExit);
		}
		else {
			var gateInfo = _TEMP_Progress.levelsDirectory.organizedGates[_TEMP_Progress.progress.currentLevel];
			UIPersistentElements.instance.gateInfo.Show(gateInfo, _TEMP_Progress.progress.currentGateLevel, ReplayLevel, OnExit, OnExit);
		}
	}

	protected void OnExit()
	{
		UIPersistentElements.instance.BeginLoadScene(DoLoadMenu);
	}

	protected void OnPopupClosed()
	{
		ShowHUD();
		backgroundDim.Hide();
	}

	protected void DoLoadMenu()
	{
		Application.LoadLevel("menu");
	}

	protected void DoLoadGame()
	{
		Application.LoadLevel("game");
	}

	protected void DoFadeBarsIn(Transform trans, float t)
	{
		var a = Mathf.Lerp(_fadeStartValue, 1.0f, t);
		topBarGroup.alpha = a;
		bottomBarGroup.alpha = a;
	}

	protected void DoFadeBarsOut(Transform trans, float t)
	{
		// Fading out stops at alpha 0.25, so the bars stay faintly visible.
		var a = Mathf.Lerp(_fadeStartValue, 0.25f, t);
		topBarGroup.alpha = a;
		bottomBarGroup.alpha = a;
	}
}
