// Stand-in for Prime31's Flurry Android plugin: sessions and events are logged.
using System.Collections.Generic;
using UnityEngine;

public class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool initializeInAppPurchaseTracking, bool enableTestAds)
	{
		Debug.Log("Flurry session started");
	}

	public static void setUserID(string userId)
	{
		Debug.Log("Flurry user: " + userId);
	}

	public static void logEvent(string eventName, bool isTimed)
	{
		Debug.Log("Flurry event: " + eventName);
	}

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Flurry event: " + eventName + " " + string.Join(", ", parameters));
	}
}
