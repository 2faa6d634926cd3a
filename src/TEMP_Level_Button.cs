/*
 * A level-select button that shows its level number and up to three stars. Initialize stores the
 * menu and the zero-based level index, wires the click, and subscribes to progress and
 * user-refresh events; OnDestroy unsubscribes from both. A level can be entered when it is below
 * the current level, or equal to it with no gate pending. Stars show only for finished levels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TEMP_Level_Button : MonoBehaviour
{
	public Text text;
	public GameObject star0;
	public GameObject star1;
	public GameObject star2;

	protected Menu _manager;
	protected int _level;

	public void Initialize(Menu m, int l)
	{
		_manager = m;
		_level = l;
		// The label is one-based, so level index 0 shows "1".
		text.text = (_level + 1).ToString();

		GetComponent<Button>().onClick.AddListener(OnClick);
		RefreshCurrentLevel();

		_TEMP_Progress.progress.onCurrentLevelChanged += RefreshCurrentLevel;
		SZ3Dynamo.onUserRefreshed += RefreshStars;
	}

	protected void OnDestroy()
	{
		_TEMP_Progress.progress.onCurrentLevelChanged -= RefreshCurrentLevel;
		SZ3Dynamo.onUserRefreshed -= RefreshStars;
	}

	public void OnClick()
	{
		try
		{
			if(_level > _TEMP_Progress.progress.currentLevel)
			{
				return;
			}

			if(_manager == null)
			{
				return;
			}

			_manager.ShowLevelInfo(_TEMP_Progress.levelsDirectory.levels[_level]);
		}
		catch(Exception e)
		{
			Debug.LogError(string.Format("OnPressed exception: {0}", e));
		}
	}

	protected void RefreshCurrentLevel()
	{
		bool interactable = _level < _TEMP_Progress.progress.currentLevel;
		// Example: with current level 4 and currentGateLevel -1, the buttons for levels 0 to 4 are
		// interactable. If a gate is pending (0 or more), only levels 0 to 3 are.
		interactable |= (_level == _TEMP_Progress.progress.currentLevel && _TEMP_Progress.progress.currentGateLevel < 0);
		GetComponent<Button>().interactable = interactable;
		text.gameObject.SetActive(interactable);

		RefreshStars();
	}

	protected void RefreshStars()
	{
		bool finished = _level < _TEMP_Progress.progress.currentLevel;
		// The star count is read even for unfinished levels, but it only takes effect when
		// finished is true.
		int stars = _TEMP_Progress.levelsDirectory.levels[_level].stars;
		if(finished)
		{
			star0.SetActive(stars >= 1);
			star1.SetActive(stars >= 2);
			star2.SetActive(stars >= 3);
		}
		else
		{
			star0.SetActive(false);
			star1.SetActive(false);
			star2.SetActive(false);
		}
	}
}
