/*
 * Passes Flurry analytics calls to the Android plugin. Starting a session also sets the user ID to
 * the device's unique identifier, so events from one device group together. Events may be timed
 * and may carry string parameters.
 */
using UnityEngine;

using System.Collections.Generic;

public class GRFlurryAndroid : MonoBehaviour
{
	public static void OnStartSession(string apiKey)
	{
		FlurryAndroid.onStartSession(apiKey, false, false);
		FlurryAndroid.setUserID(SystemInfo.deviceUniqueIdentifier);
	}

	public static void LogEvent(string eventName, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, isTimed);
	}

	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryAndroid.logEvent(eventName, parameters, isTimed);
	}
}
