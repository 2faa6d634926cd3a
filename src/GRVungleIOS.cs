/*
 * Video-ad hooks where videoAvailable is always false and every method does nothing.
 */
using System;
using UnityEngine;

public class GRVungleIOS
{
	public static Action<bool> onVideoPlayed;

	public static bool videoAvailable
	{
		get
		{
			return false;
		}
	}

	public static void Initialize()
	{
	}

	public static void ShowVideoAd()
	{
	}
}
