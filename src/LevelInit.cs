/*
 * At start, creates a level manager, gives it the HUD, then loads the configured level into it.
 */
using UnityEngine;

public class LevelInit : MonoBehaviour
{
	public _TEMP_Hud		hud;
	
	void Start()
	{
		GameObject levelManagerObj = new GameObject( "_levelManager" );
		LevelManager levelManager = levelManagerObj.AddComponent<LevelManager>();
		
		levelManager.hud = hud;
		
		_TEMP_Progress.levelsDirectory.LoadLevel( levelManager, LevelConfig.levelId );
	}
}
