using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UIGoalSummary: TweenVisibleContainer
{
    public UIZombieGoal[] goalImages;

    public Image playerImage;
    public Text playerName;

    public SoundCollection sounds;

    public float showDuration = 2.0f;

    protected Action _onFinish;

    // Fills the goal images and the player's portrait and name, then shows the summary; onFinish
    // runs once the timed auto-hide has finished.
    public void IntroduceLevel(IGoal[] goals, Character character, int levelIndex, Action onFinish)
    {
        for(int i = 0; i < goalImages.Length; i++)
        {
            goalImages[i].gameObject.SetActive(i < goals.Length);

            if(i < goals.Length)
            {
                goalImages[i].SetGoal(goals[i], true);
            }
        }

        playerImage.sprite = character.sprite;
        playerName.text = character.displayName;

        _onFinish = onFinish;

        Show();
    }

    public override void Show(Action callback, float additionalDelay)
    {
        sounds.PlaySound("intro_begin");

        base.Show(callback, additionalDelay);
    }

    /// <summary>
    /// A finished show tween starts the timed auto-hide; a finished hide deactivates the object.
    /// </summary>
    protected override void OnTweenFinished()
    {
        base.OnTweenFinished();

        if(_visible)
        {
            StartCoroutine(DelayedHide());
        }
        else
        {
            _onFinish = null;

            gameObject.SetActive(false);
        }
    }

    protected IEnumerator DelayedHide()
    {
        // The callback given to IntroduceLevel runs once the summary has hidden.
        yield return new WaitForSeconds(showDuration);

        Hide(_onFinish);
    }
}
