/*
 * Holds a RectTransform's anchored position and size together with flags. The constructor copies
 * the flags from other settings and the values from the rect. SnapTransform reapplies only the
 * flagged values.
 */
using System;
using UnityEngine;

[Serializable]
public struct GoKitLiteRectSettings
{
	public bool setPosition;
	public Vector2 anchoredPosition;
	public bool setSize;
	public Vector2 sizeDelta;

	public GoKitLiteRectSettings(GoKitLiteRectSettings parts, RectTransform rect)
	{
		setPosition = parts.setPosition;
		anchoredPosition = rect.anchoredPosition;
		setSize = parts.setSize;
		sizeDelta = rect.sizeDelta;
	}

	public void SnapTransform(RectTransform rect)
	{
		if (setPosition)
		{
			rect.anchoredPosition = anchoredPosition;
		}
		if (setSize)
		{
			rect.sizeDelta = sizeDelta;
		}
	}
}
