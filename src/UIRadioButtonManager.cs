/*
 * Links each button to this manager in Awake and keeps the single selected button. Every button
 * redraws as it is linked, and on each selection both the old and the new button redraw.
 */
using UnityEngine;

public class UIRadioButtonManager : MonoBehaviour
{
    public UIRadioButton[] buttons;
    /// <summary>
    /// An index outside the array, such as -1, starts with no button selected.
    /// </summary>
    public int defaultSelectedIndex = -1;

    public UIRadioButton selectedButton { get; protected set; }

    void Awake()
    {
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].manager = this;

            if (i == defaultSelectedIndex)
            {
                selectedButton = buttons[i];
            }

            buttons[i].UpdateSelected();
        }
    }

    public void SelectButton(UIRadioButton button)
    {
        UIRadioButton previousButton = selectedButton;

        selectedButton = button;

        // Either button may be null. Passing null clears the selection.
        if (previousButton != null)
        {
            previousButton.UpdateSelected();
        }

        if (button != null)
        {
            button.UpdateSelected();
        }
    }
}
