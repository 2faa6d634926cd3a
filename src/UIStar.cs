/*
 * Star with separate active and inactive images. The setter swaps them only when the value
 * changes.
 */
using UnityEngine;

public class UIStar : MonoBehaviour
{
    public GameObject inactiveIcon;
    public GameObject activeIcon;

    protected bool _activated;

    public bool activated
    {
        get
        {
            return _activated;
        }

        set
        {
            if (_activated == value)
            {
                return;
            }

            _activated = value;

            inactiveIcon.SetActive(!_activated);
            activeIcon.SetActive(_activated);
        }
    }

    void Awake()
    {
        // Awake shows the inactive image without touching _activated, which starts false. That
        // matches the setter's first real change.
        inactiveIcon.SetActive(true);
        activeIcon.SetActive(false);
    }
}
