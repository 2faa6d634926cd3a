using UnityEngine;

/// <summary>
/// Menu scene controller. The first menu of a run starts the game's services, Cognito before the
/// progress that opens its dataset, and progress before everything that reads it.
/// </summary>
public class Menu : MonoBehaviour
{
	public UIMap map;

	protected static bool _started;

	void Awake()
	{
		if (_started) return;
		_started = true;
		GRCognito.Initialize();
		_TEMP_Progress.Initialize();
		LevelUpdater.Initialize();
		SZ3Facebook.Initialize();
		SZ3Friends.Initialize();
		SZ3IAP.Initialize();
		GRAds.Initialize();
		LevelUpdater.UpdateLevelData(OnLevelDataUpdated, OnLevelDataFailed);
	}

	void Start()
	{
		UIPersistentElements.instance.Reset();
		UIPersistentElements.instance.SetTopBarVisible(true);
		UIPersistentElements.instance.FinishLoadScene(null);
		map.ScrollTo(_TEMP_Progress.progress.currentLevel);
	}

	public void ShowLevelInfo(LevelInfo level)
	{
		UIPersistentElements.instance.levelInfo.Show(level, level.goals, LoadGame, null, true);
	}

	public void ShowGateInfo(GateInfo gate, int gateLevel)
	{
		UIPersistentElements.instance.gateInfo.Show(gate, gateLevel, LoadGame, null, null, true);
	}

	protected void LoadGame()
	{
		UIPersistentElements.instance.BeginLoadScene(DoLoadGame);
	}

	protected void DoLoadGame()
	{
		Application.LoadLevel("game");
	}

	protected void OnLevelDataUpdated()
	{
		Debug.Log("Level data updated");
	}

	protected void OnLevelDataFailed()
	{
		Debug.LogWarning("Level data update failed");
	}
}
