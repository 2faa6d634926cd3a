/*
 * While shown, accumulates regular and bonus points for one goal image; while hidden, passes
 * points straight to the image. Show zeroes both tallies. Collect hides the counter, and once it
 * is hidden the combined total goes to the image, the tallies reset and the collect callback runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIGoalImageCounter: TweenVisible
{
    public Text count;
    public Text bonus;

    protected UIGoalImage _image;
    protected int _count;
    protected int _rawCount;

    protected int _bonus;
    protected int _rawBonus;

    protected Action _hiddenCallback;

    public override void Show(Action callback, float additionalDelay)
    {
        _count = 0;
        _rawCount = 0;

        _bonus = 0;
        _rawBonus = 0;

        count.text = "+0";
        bonus.text = "Smash Kill +0";

        count.gameObject.SetActive(false);
        bonus.gameObject.SetActive(false);

        base.Show(callback, additionalDelay);
    }

    public void Initialize(UIGoalImage i, Color c)
    {
        _image = i;

        count.color = c;
        bonus.color = c;

        // Starts hidden, so points that arrive before the first Show are credited to the image
        // directly.
        visible = false;
    }

    public void OnCollectPoints(int points, int rawPoints)
    {
        if(!visible)
        {
            _image.OnCollectPoints(points, rawPoints);

            return;
        }

        // The count text is revealed by the first arrival while the tally is still zero.
        if(_count == 0)
        {
            count.gameObject.SetActive(true);
        }

        _count += points;
        _rawCount += rawPoints;

        count.text = "+" + _count;
    }

    public void OnCollectBonus(int points, int rawPoints)
    {
        if(!visible)
        {
            _image.OnCollectPoints(points, rawPoints);

            return;
        }

        if(_bonus == 0)
        {
            bonus.gameObject.SetActive(true);
        }

        _bonus += points;
        _rawBonus += rawPoints;

        bonus.text = "Smash Kill +" + _bonus;
    }

    public void Collect(Action callback)
    {
        _hiddenCallback = callback;

        Hide(OnHidden);
    }

    protected void OnHidden()
    {
        // Regular and bonus tallies are merged into one credit: +12 plus a bonus of +5 credits 17
        // points.
        _image.OnCollectPoints(_count + _bonus, _rawCount + _rawBonus);

        _count = 0;
        _rawCount = 0;

        _bonus = 0;
        _rawBonus = 0;

        count.text = "+0";
        bonus.text = "Smash Kill +0";

        Action callback = _hiddenCallback;
        _hiddenCallback = null;

        if(callback != null)
        {
            callback();
        }
    }
}
