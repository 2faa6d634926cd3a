// Stand-in for Prime31's Etcetera Android plugin: native alerts are logged.
using UnityEngine;

public class EtceteraAndroid
{
	public static void showAlert(string title, string message, string positiveButton)
	{
		Debug.Log("Alert: " + title + ": " + message + " [" + positiveButton + "]");
	}
}
