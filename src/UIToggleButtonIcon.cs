/*
 * Toggle button that shows the selected or unselected icon whenever selected is set, including the
 * initial value set in Awake.
 */
using UnityEngine;

public class UIToggleButtonIcon : UIToggleButton
{
    public GameObject selectedIcon;
    public GameObject unselectedIcon;

    public override bool selected
    {
        set
        {
            base.selected = value;

            selectedIcon.SetActive(_selected);
            unselectedIcon.SetActive(!_selected);
        }
    }
}
