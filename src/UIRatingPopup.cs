/*
 * Holds the three rating prompts. ReviewBribe passes the call on to _TEMP_Progress.ReviewBribe.
 */
using UnityEngine;

public class UIRatingPopup : MonoBehaviour
{
    public TweenVisibleBase bribePrompt;
    public TweenVisibleBase emailPrompt;
    public TweenVisibleBase reviewPrompt;

    public void ReviewBribe()
    {
        _TEMP_Progress.ReviewBribe();
    }
}
