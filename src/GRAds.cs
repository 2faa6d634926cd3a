/*
 * Wraps Heyzap's incentivized video ad under the "default" tag. Initialize starts the SDK,
 * registers OnAdShown as the display listener and prefetches an ad. ShowVideoAd keeps one pending
 * callback and shows the ad. OnAdShown reports the result, fetches the next ad and mutes game
 * audio while the ad plays.
 */
using UnityEngine;

public class GRAds
{
	public static bool videoAvailable
	{
		get
		{
			return HZIncentivizedAd.isAvailable("default");
		}
	}

	public static void Initialize()
	{
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
		HZIncentivizedAd.setDisplayListener(OnAdShown);

		// Begin fetching the default ad as soon as the game starts.
		HZIncentivizedAd.fetch("default");
	}

	public static void ShowVideoAd(System.Action<bool> callback)
	{
		// With no ad ready the callback is dropped and never called, so callers receive neither
		// true nor false.
		if (!HZIncentivizedAd.isAvailable("default"))
		{
			return;
		}

		// Only one callback is held; a second show before the first result replaces it.
		_adShownCallback = callback;
		HZIncentivizedAd.show("default");
	}

	protected static void OnAdShown(string adState, string adTag)
	{
		if (adState == "incentivized_result_complete" && _adShownCallback != null)
		{
			// Fetching again after either result readies the next ad for the following call.
			HZIncentivizedAd.fetch("default");
			// The field is cleared before the call, so a callback that shows another ad keeps its
			// new callback.
			var cb = _adShownCallback;
			_adShownCallback = null;
			cb(true);
		}
		else if (adState == "incentivized_result_incomplete" && _adShownCallback != null)
		{
			HZIncentivizedAd.fetch("default");
			var cb = _adShownCallback;
			_adShownCallback = null;
			cb(false);
		}
		else if (adState == "audio_starting")
		{
			// Saving the volume first lets audio_finished restore the player's own level.
			_previousVolume = AudioListener.volume;
			AudioListener.volume = 0;
		}
		else if (adState == "audio_finished")
		{
			AudioListener.volume = _previousVolume;
		}
	}

	protected static System.Action<bool> _adShownCallback;
	protected static float _previousVolume;
}
