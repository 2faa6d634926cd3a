/*
 * Radio button that shows one of two icons, depending on whether its manager has it selected.
 */
using UnityEngine;

public class UIRadioButtonIcon : UIRadioButton
{
    public GameObject selectedIcon;
    public GameObject unselectedIcon;

    public override void UpdateSelected()
    {
        base.UpdateSelected();

        bool selected = manager.selectedButton == this;
        selectedIcon.SetActive(selected);
        unselectedIcon.SetActive(!selected);
    }
}
