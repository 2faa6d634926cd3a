// Stand-in for Heyzap's incentivized video ads: a fetched ad is available, and showing it reports the reward as earned (as not earned when a test sets testVideoSkipped: the viewer closed it early).
using System;
using System.Collections.Generic;

public class HZIncentivizedAd
{
	public static bool testVideoSkipped;
	static readonly HashSet<string> _fetched = new HashSet<string>();
	static Action<string, string> _listener;

	public static void setDisplayListener(Action<string, string> listener)
	{
		_listener = listener;
	}

	public static void fetch(string tag)
	{
		_fetched.Add(tag);
	}

	public static bool isAvailable(string tag)
	{
		return _fetched.Contains(tag);
	}

	public static void show(string tag)
	{
		if (!_fetched.Remove(tag) || _listener == null)
		{
			return;
		}
		_listener("show", tag);
		_listener(testVideoSkipped ? "incentivized_result_incomplete" : "incentivized_result_complete", tag);
		_listener("hide", tag);
	}
}
