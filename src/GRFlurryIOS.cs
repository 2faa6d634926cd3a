/*
 * Offers the same static calls as the Android analytics wrapper, but every body is empty, so these
 * calls have no effect here.
 */
using UnityEngine;

using System.Collections.Generic;

public class GRFlurryIOS : MonoBehaviour
{
	public static void OnStartSession(string apiKey)
	{
	}

	public static void LogEvent(string eventName, bool isTimed)
	{

	}

	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{

	}
}
