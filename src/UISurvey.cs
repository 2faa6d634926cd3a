/*
 * Survey popup that enables continue only while a rating toggle is on. Hiding sends the rating and
 * comment to analytics.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISurvey : TweenVisible
{
    public ToggleGroup ratingButtons;

    public Button continueButton;

    public Toggle likeButton;
    public Toggle neutralButton;
    public Toggle dislikeButton;

    public InputField comment;

    public override void Hide(System.Action callback, float additionalDelay)
    {
        // When neither like nor neutral is on, dislike is reported.
        SZ3Analytics.SurveyEvent(likeButton.isOn ? "like" : neutralButton.isOn ? "neutral" : "dislike", comment.text);
        base.Hide(callback, additionalDelay);
    }

    void Update()
    {
        bool ratingSelected = ratingButtons.AnyTogglesOn();

        // The enabled flag is written only when it differs from the rating state.
        if (ratingSelected != continueButton.enabled)
        {
            continueButton.enabled = ratingSelected;
        }
    }
}
