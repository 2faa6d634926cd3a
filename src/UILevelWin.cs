/*
 * Win screen that shows each goal's completion and offers continue, restart or close. Each button
 * hides the screen and hands its own stored callback to the hide, and a finished hide clears all
 * three.
 */
using System;
using UnityEngine;

public class UILevelWin: TweenVisible
{
    public UIZombieGoalCompletion[] goalImages;
    public GameObject restartButton;

    protected Action _continueCallback;
    protected Action _restartCallback;
    protected Action _closeCallback;

    public void Show(IGoal[] goals, Action onContinue, Action onRestart, Action onClose, bool hideRestart = false)
    {
        for(int i = 0; i < goalImages.Length; i++)
        {
            if(i >= goals.Length)
            {
                goalImages[i].gameObject.SetActive(false);

                continue;
            }

            goalImages[i].gameObject.SetActive(true);
            goalImages[i].SetGoal(goals[i], true);
        }

        _continueCallback = onContinue;
        _restartCallback = onRestart;
        _closeCallback = onClose;

        // Setting hideRestart hides only the button; the restart callback is still stored.
        restartButton.SetActive(!hideRestart);

        Show();
    }

    public void Continue()
    {
        Hide(_continueCallback);
    }

    public void Restart()
    {
        Hide(_restartCallback);
    }

    public void Close()
    {
        Hide(_closeCallback);
    }

    protected override void OnTweenFinished()
    {
        // Only a finished hide clears the callbacks; a finished show keeps them for the buttons.
        if(!_visible)
        {
            _continueCallback = null;
            _restartCallback = null;
            _closeCallback = null;
        }

        base.OnTweenFinished();
    }
}
