/*
 * Plays a two-word banner. Awake snaps both texts to their start layouts. LastStand shows the
 * framing and tweens both words in at the same time, waits 0.1 seconds after the second word
 * arrives, then hides the framing and tweens both words out. The caller's callback runs when the
 * second word's exit tween ends.
 */
using UnityEngine;
using System;
using System.Collections;

public class UILastStand: MonoBehaviour
{
    public RectTransform lastText;
    public RectTransform standText;

    public GoKitLiteRectSettings lastStartSettings;
    public GoKitLiteRectSettings lastEndSettings;

    public GoKitLiteRectSettings standStartSettings;
    public GoKitLiteRectSettings standEndSettings;

    public SerializedGoKitSettings lastEnterSettings;
    public SerializedGoKitSettings lastExitSettings;

    public SerializedGoKitSettings standEnterSettings;
    public SerializedGoKitSettings standExitSettings;

    public TweenVisibleBase framing;

    protected Action _callback;

    protected GoKitLiteRectSettings _defaultLastSettings;
    protected GoKitLiteRectSettings _defaultStandSettings;

    private void Awake()
    {
        // The enter tweens aim at these settings, which are built before SnapTransform moves the
        // rects to their start layouts.
        _defaultLastSettings = new GoKitLiteRectSettings(lastStartSettings, lastText);
        _defaultStandSettings = new GoKitLiteRectSettings(standStartSettings, standText);

        lastStartSettings.SnapTransform(lastText);
        standStartSettings.SnapTransform(standText);

        lastText.gameObject.SetActive(false);
        standText.gameObject.SetActive(false);
    }

    public void LastStand(Action callback)
    {
        _callback = callback;
        lastText.gameObject.SetActive(true);
        standText.gameObject.SetActive(true);

        framing.Show();
        // OnFramed is called straight away rather than after the framing tween, so the words enter
        // while the framing appears.
        OnFramed();
    }

    protected void OnFramed()
    {
        lastEnterSettings.RectTweenTo(lastText, _defaultLastSettings, null, 0.0f, true);

        OnLastShown();
    }

    protected void OnLastShown()
    {
        standEnterSettings.RectTweenTo(standText, _defaultStandSettings, OnStandShown, 0.0f, true);
    }

    protected void OnStandShown()
    {
        StartCoroutine(DelayedHide());
    }

    protected IEnumerator DelayedHide()
    {
        yield return new WaitForSeconds(0.1f);

        // Taken and cleared before the exit tweens and passed only to the second one, so it cannot
        // run twice.
        Action cb = _callback;
        _callback = null;

        framing.Hide();

        lastExitSettings.RectTweenTo(lastText, lastEndSettings, null, 0.0f, true);
        standExitSettings.RectTweenTo(standText, standEndSettings, cb, 0.0f, true);
    }
}
