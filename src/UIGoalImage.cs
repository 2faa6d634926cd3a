/*
 * Displays one goal's icon and its progress text or check mark. Point displays are routed either
 * to the pending counter or, when this image is inactive in the hierarchy, to the star position,
 * where they credit the goal directly through OnCollectPoints. OnCollectPoints counts the points
 * into the goal, plays a tally or completion sound, notifies the caller and refreshes the text.
 * CollectCounter hands a callback to the counter, which hides and then pushes its accumulated
 * total back through OnCollectPoints. FadeIn and FadeOut tween the canvas group's alpha, each
 * stopping any running fade first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGoalImage: TweenVisible
{
    public Text goalText;
    public Image image;
    public Image colorBar;
    public GameObject checkMark;
    public CanvasGroup fadeGroup;

    public UIGoalImageCounter counter;

    protected IGoal _goal;
    protected Action _onCollectPoints;
    protected UIStarDisplay _stars;

    protected float _startingAlpha;
    protected GoKitLite.TweenReference _tweenReference;

    protected Action _collectCallback;

    public void Initialize(IGoal g, UIStarDisplay stars, Action collectPointsCallback)
    {
        _goal = g;
        _goal.SetDisplay(this);

        _stars = stars;

        image.sprite = g.sprite;

        // The colour bar is optional; images without one skip the tint.
        if(colorBar != null)
        {
            colorBar.color = g.color;
        }

        checkMark.SetActive(false);

        _onCollectPoints = collectPointsCallback;

        Refresh();
        // Runs after Refresh. The counter starts hidden, with its texts tinted in the goal's
        // colour.
        counter.Initialize(this, g.color);
    }

    public void ShowCounter()
    {
        counter.Show();
    }

    public void CollectCounter(Action callback)
    {
        _collectCallback = callback;

        DoCollectCounter();
    }

    public void CollectPoints(UIPointDisplay d, int points, int multiplier)
    {
        // An inactive image cannot show a counter, so points fly to the star position and are
        // credited on arrival.
        if(!gameObject.activeInHierarchy)
        {
            d.MoveToTarget(_stars.starPosition, points, multiplier, OnCollectPoints);
            return;
        }

        // Bonus displays feed the counter's separate bonus tally. Both tallies are summed when the
        // counter is collected.
        if(!d.bonus)
        {
            d.MoveToTarget(counter.transform.position, points, multiplier, counter.OnCollectPoints);
        }
        else
        {
            d.MoveToTarget(counter.transform.position, points, multiplier, counter.OnCollectBonus);
        }
    }

    /// <summary>
    /// Same routing as the overload above, but through the point display's Show with an explicit
    /// colour.
    /// </summary>
    public void CollectPoints(UIPointDisplay d, int points, int multiplier, Color c)
    {
        if(!gameObject.activeInHierarchy)
        {
            d.Show(points, multiplier, c, _stars.starPosition, OnCollectPoints);
            return;
        }

        if(!d.bonus)
        {
            d.Show(points, multiplier, c, counter.transform.position, counter.OnCollectPoints);
        }
        else
        {
            d.Show(points, multiplier, c, counter.transform.position, counter.OnCollectBonus);
        }
    }

    public void Refresh()
    {
        // Once count reaches amountNeeded, the text gives way to the check mark; 5/5 and 6/5 both
        // show the mark.
        if(_goal.count >= _goal.amountNeeded)
        {
            goalText.gameObject.SetActive(false);
            checkMark.SetActive(true);
        }
        else
        {
            goalText.text = _goal.count + "/" + _goal.amountNeeded;

            // The check mark is cleared only when the text was hidden, that is, on the step back
            // below the target.
            if(!goalText.gameObject.activeSelf)
            {
                goalText.gameObject.SetActive(true);
                checkMark.SetActive(false);
            }
        }
    }

    public void FadeIn()
    {
        // Stops any running fade so the new one starts from whatever alpha the interrupted fade
        // reached.
        _tweenReference.stop(false);
        
        _startingAlpha = fadeGroup.alpha;
        _tweenReference = GoKitLite.instance.customAction(transform, 0.2f, DoFadeIn,
                                                          0.0f, GoKitLiteEasing.Quadratic.EaseOut).getReference();
    }

    public void FadeOut()
    {
        _tweenReference.stop(false);

        _startingAlpha = fadeGroup.alpha;
        _tweenReference = GoKitLite.instance.customAction(transform, 0.2f, DoFadeOut,
                                                          0.0f, GoKitLiteEasing.Quadratic.EaseIn).getReference();
    }

    public void OnCollectPoints(int points, int rawPoints)
    {
        // Completion is sampled before counting, so the completion sound plays only on the call
        // that crosses the target.
        bool complete = _goal.complete;

        _goal.CountPoints(points, rawPoints);

        if(!complete && _goal.complete)
        {
            SFXManager.PlaySound("point_complete");
        }
        else
        {
            SFXManager.PlaySound("point_tally");
        }

        if(_onCollectPoints != null)
        {
            _onCollectPoints();
        }

        Refresh();
    }

    protected void DoFadeIn(Transform trans, float t)
    {
        fadeGroup.alpha = Mathf.Lerp(_startingAlpha, 1.0f, t);
    }

    protected void DoFadeOut(Transform trans, float t)
    {
        // Fading out dims the image to 0.25 alpha instead of hiding it fully.
        fadeGroup.alpha = Mathf.Lerp(_startingAlpha, 0.25f, t);
    }

    protected void DoCollectCounter()
    {
        Action callback = _collectCallback;
        _collectCallback = null;

        counter.Collect(callback);
    }
}
