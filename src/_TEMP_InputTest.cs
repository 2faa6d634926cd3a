/*
 * Each frame, logs the EventSystem's selected object and whether the mouse pointer is over a UI
 * object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class _TEMP_InputTest : MonoBehaviour
{
	private void Update()
	{
		EventSystem eventSystem = EventSystem.current;
		Debug.Log(eventSystem.currentSelectedGameObject);
		Debug.Log(eventSystem.IsPointerOverGameObject(-1));
	}
}
