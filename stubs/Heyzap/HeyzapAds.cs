// Stand-in for the Heyzap ads SDK entry point: starting is logged.
using UnityEngine;

public class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start(string publisherId, int options)
	{
		Debug.Log("HeyzapAds started");
	}
}
