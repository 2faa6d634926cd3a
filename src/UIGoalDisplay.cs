/*
 * Lays out one goal image per goal in a row centred on this transform, and forwards refresh, fade
 * and counter calls to every image. CollectCounters starts all collections at once.
 * OnCollectCounter counts the replies and invokes the caller's callback once the last image has
 * reported back.
 */
using System;
using UnityEngine;

public class UIGoalDisplay: TweenVisible
{
    public UIGoalImage goalPrefab;

    public float spacing;

    protected UIGoalImage[] _goals;
    protected int _collectionCount;

    protected Action _collectionCallback;

    public void Initialize(IGoal[] goals, UIStarDisplay stars, Action collectPointsCallback)
    {
        _goals = new UIGoalImage[goals.Length];

        Transform parent = this.transform;

        // Offset of the first image, chosen so the row is centred. Three goals at spacing 100 give
        // left = -100 and positions -100, 0 and 100.
        float left = (_goals.Length - 1) * spacing * -0.5f;

        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i] = Instantiate(goalPrefab);
            _goals[i].Initialize(goals[i], stars, collectPointsCallback);

            Transform goalTrans = _goals[i].transform;
            goalTrans.SetParent(parent, false);
            goalTrans.localPosition = new Vector3(left + i * spacing, 0.0f, 0.0f);
            goalTrans.localScale = Vector3.one;
        }
    }

    public void Refresh()
    {
        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i].Refresh();
        }
    }

    public void FadeGoalsIn()
    {
        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i].FadeIn();
        }
    }

    public void FadeGoalsOut()
    {
        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i].FadeOut();
        }
    }

    public void ShowCounters()
    {
        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i].ShowCounter();
        }
    }

    public void CollectCounters(Action callback)
    {
        // Resetting the count here lets CollectCounters be reused for later rounds.
        _collectionCount = 0;
        _collectionCallback = callback;

        for(int i = 0; i < _goals.Length; i++)
        {
            _goals[i].CollectCounter(OnCollectCounter);
        }
    }

    protected void OnCollectCounter()
    {
        ++_collectionCount;

        // With zero goals no image ever reports back, so the callback never runs.
        if(_collectionCount < _goals.Length)
        {
            return;
        }

        // Cleared before invoking, so an extra report cannot fire the callback a second time.
        Action callback = _collectionCallback;
        _collectionCallback = null;

        if(callback != null)
        {
            callback();
        }
    }
}
