/*
 * End-of-level lose screen that shows each goal's completion and offers restart or close. Each
 * button hides the screen and hands its stored callback to the hide. Once a hide finishes, both
 * stored callbacks are cleared.
 */
using System;
using UnityEngine;

public class UILevelLose: TweenVisible
{
    public UIZombieGoalCompletion[] goalImages;

    protected Action _restartCallback;
    protected Action _closeCallback;

    public void Show(IGoal[] goals, Action onRestart, Action onClose)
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

        _restartCallback = onRestart;
        _closeCallback = onClose;

        Show();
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
            _restartCallback = null;
            _closeCallback = null;
        }

        base.OnTweenFinished();
    }
}
