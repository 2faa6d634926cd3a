/*
 * Tutorial panel that sets its instruction text and then shows itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITutorialText : TweenVisibleContainer
{
    public Text instructionsText;

    public void Show(string instructions)
    {
        instructionsText.text = instructions;

        Show();
    }
}
