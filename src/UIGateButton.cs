/*
 * A gate marker for one level. It is hidden for passed levels and visible for later ones, but it
 * can be clicked only on the current level while a gate is pending (currentGateLevel 0 or more).
 * Checkmarks show gate progress. A click opens gate info for the current level.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGateButton : MonoBehaviour
{
	public GameObject checkmark0;
	public GameObject checkmark1;
	public GameObject checkmark2;

	protected Menu _menu;
	protected int _level;

	public void Initialize(Menu m, int l)
	{
		_menu = m;
		_level = l;
		RefreshCurrentLevel();

		_TEMP_Progress.progress.onCurrentLevelChanged += RefreshCurrentLevel;
	}

	void OnDestroy()
	{
		_TEMP_Progress.progress.onCurrentLevelChanged -= RefreshCurrentLevel;
	}

	public void OnClick()
	{
		if(_level != _TEMP_Progress.progress.currentLevel 
		   || _TEMP_Progress.progress.currentGateLevel < 0)
		{
			return;
		}
		_menu.ShowGateInfo(_TEMP_Progress.levelsDirectory.organizedGates[_TEMP_Progress.progress.currentLevel], _TEMP_Progress.progress.currentGateLevel);
	}

	protected void RefreshCurrentLevel()
	{
		bool interactable = (_level == _TEMP_Progress.progress.currentLevel && _TEMP_Progress.progress.currentGateLevel >= 0);
		// Example: with current level 3, the gate for level 2 is hidden. The gate for level 5 is
		// visible but inactive, and the gate for level 3 is active only if a gate is pending.
		gameObject.SetActive(_level > _TEMP_Progress.progress.currentLevel || interactable);
		GetComponent<Button>().interactable = interactable;
		// Example: with currentGateLevel 2, the first two checkmarks show.
		checkmark0.SetActive(interactable && _TEMP_Progress.progress.currentGateLevel > 0);
		checkmark1.SetActive(interactable && _TEMP_Progress.progress.currentGateLevel > 1);
		checkmark2.SetActive(interactable && _TEMP_Progress.progress.currentGateLevel > 2);
	}
}
