/*
 * Placement-keyed interstitial and reward hooks with static events and state. sdkLoaded is never
 * set here, so it keeps its default of false. AdLoaded returns false for every placement, and the
 * other methods do nothing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRNativeX
{
	public static bool sdkLoaded { get; protected set; }

	public static Action<int> onReceiveReward;
	public static Action<string> onDismissedAd;
	public static Action onSDKLoaded;

	protected static Dictionary<string, DateTime> _loadedAds;
	protected static Dictionary<string, DateTime> _activeAds;
	protected static float _cachedVolume;
	

	public static void Initialize()
	{
	}

	public static void RequestInterstitialAd(string placement)
	{
	}

	public static void ShowInterstitialAd(string placement)
	{
	}

	/// <summary>
	/// Callers that check this before showing an ad will never show one.
	/// </summary>
	public static bool AdLoaded(string placement)
	{
        return false;
	}

	public static void UnloadInterstitialAd(string placement)
	{
	}
}
