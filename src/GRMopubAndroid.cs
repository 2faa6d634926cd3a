/*
 * Static interstitial event hooks that callers may assign. Every method body is empty, so no event
 * is raised from this code.
 */
using System;
using UnityEngine;

public class GRMopubAndroid
{
	protected static bool _initialized;

	public static Action onInterstitialLoaded;
	public static Action onInterstitialLoadedFailed;
	public static Action onInterstitialExpired;
	public static Action onInterstitialDismissed;

	public static void Initialize()
	{
	}

	public static void EnableLocationSupport(bool enable)
	{
	}

	public static void RequestInterstitialAd()
	{
	}

	public static void ShowInterstitialAd()
	{
	}
}
