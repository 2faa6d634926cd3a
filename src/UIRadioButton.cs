/*
 * Button in a group run by UIRadioButtonManager. The selected button ignores presses and clicks.
 * Clicking another button selects it before the base click runs.
 */
using UnityEngine;

public class UIRadioButton : UIButton
{
    [HideInInspector]
    public UIRadioButtonManager manager;

    /// <summary>
    /// Hook for subclasses to redraw selection state. The manager calls it.
    /// </summary>
    public virtual void UpdateSelected()
    { }

    protected override void OnPress(PressInfo p)
    {
        if (manager.selectedButton == this)
        {
            return;
        }

        base.OnPress(p);
    }

    protected override void OnClick()
    {
        if (manager.selectedButton == this)
        {
            return;
        }

        manager.SelectButton(this);

        base.OnClick();
    }
}
