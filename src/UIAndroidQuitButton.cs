/*
 * Quits the application when OnClick is called.
 */
using UnityEngine;

public class UIAndroidQuitButton : MonoBehaviour
{
	void Awake ()
	{
	}
	
	public void OnClick()
	{
		Application.Quit();
	}
}
