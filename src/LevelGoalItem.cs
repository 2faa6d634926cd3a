/*
 * Base for goal items; Spawn stores the manager and activates the object.
 */
using UnityEngine;

public class LevelGoalItem : MonoBehaviour
{
	protected LevelManager _manager;

	public virtual void Spawn(LevelManager m)
	{
		_manager = m;
		gameObject.SetActive(true);
	}
}
