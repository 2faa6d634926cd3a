/*
 * Delay, duration and easing set in the inspector, used to tween a RectTransform's anchored
 * position and size toward a target.
 */
using System;
using UnityEngine;

[Serializable]
public struct SerializedGoKitSettings
{
	public float delay;
	public float duration;
	public SerializedGoKitEasing easing;

	public GoKitLite.TweenReference RectTweenTo(RectTransform rect, GoKitLiteRectSettings target, Action callback, float additionalDelay, bool ignoreTimescale = false)
	{
		bool started = false;
		GoKitLiteRectSettings start = target;
		return GoKitLite.instance.customAction(rect, duration, (t, v) =>
		{
			// The start is captured on the first update, not at the call, so after a delay the
			// tween begins from whatever state the rect is in by then.
			if (!started)
			{
				started = true;
				start = new GoKitLiteRectSettings(target, rect);
			}
			if (target.setPosition)
			{
				rect.anchoredPosition = start.anchoredPosition + (target.anchoredPosition - start.anchoredPosition) * v;
			}
			if (target.setSize)
			{
				rect.sizeDelta = start.sizeDelta + (target.sizeDelta - start.sizeDelta) * v;
			}
		}, delay + additionalDelay, easing.function, ignoreTimescale).setCompletionHandler(callback).getReference();
	}
}
