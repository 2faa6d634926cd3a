/*
 * Star progress bar for a level. It sums the goals' counts as points, maps them onto a bar split
 * into three bands by the star thresholds, and lights each star once the bar's fill passes it.
 * Initialize sets the thresholds and UpdatePoints sets the score. LateUpdate does the mapping and
 * updates the stars every frame.
 */
using UnityEngine;

public class UIStarDisplay : TweenVisible
{
    public RectTransform imageBar;

    public UIStar star_0;
    public UIStar star_1;
    public UIStar star_2;

    protected UIProgressBar _progressBar;

    protected int _starPoints_0;
    protected int _starPoints_1;
    protected int _starPoints_2;

    protected int _points;

    /// <summary>
    /// Position of the next star to earn, or of the last star once the second one is lit.
    /// </summary>
    public Vector3 starPosition
    {
        get
        {
            if (star_2.activated || star_1.activated)
            {
                return star_2.transform.position;
            }
            else if (star_0.activated)
            {
                return star_1.transform.position;
            }
            else
            {
                return star_0.transform.position;
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();

        _progressBar = new UIProgressBar(imageBar, new Vector2(1, 0), 0.25f);
    }

    void LateUpdate()
    {
        // Each band maps linearly. With thresholds 100/200/400 and 300 points, the value is 0.66 +
        // 100/200 * 0.34 = 0.83.
        if (_points < _starPoints_0)
        {
            _progressBar.currentValue = (float)_points / (float)_starPoints_0 * 0.33f;
        }
        else if (_points < _starPoints_1)
        {
            _progressBar.currentValue = 0.33f + (float)(_points - _starPoints_0) / (float)(_starPoints_1 - _starPoints_0) * 0.33f;
        }
        else
        {
            // Thresholds must strictly increase, or a band divides by zero. Points above the third
            // threshold push the value past 1.
            _progressBar.currentValue = 0.66f + (float)(_points - _starPoints_1) / (float)(_starPoints_2 - _starPoints_1) * 0.34f;
        }

        _progressBar.Update();

        // Stars follow fillValue, the animated fill, so they light as the bar catches up. Nothing
        // here turns them off again.
        if (_progressBar.fillValue >= 0.33f && !star_0.activated)
        {
            star_0.activated = true;
        }

        if (_progressBar.fillValue >= 0.66f && !star_1.activated)
        {
            star_1.activated = true;
        }

        if (_progressBar.full && !star_2.activated)
        {
            star_2.activated = true;
        }
    }

    public void Initialize(int starPoints0, int starPoints1, int starPoints2)
    {
        _starPoints_0 = starPoints0;
        _starPoints_1 = starPoints1;
        _starPoints_2 = starPoints2;
    }

    public void UpdatePoints(IGoal[] goals)
    {
        // The total is rebuilt from scratch on each call, so repeated calls do not accumulate.
        _points = 0;

        for (int i = 0; i < goals.Length; ++i)
        {
            _points += goals[i].count;
        }
    }
}
