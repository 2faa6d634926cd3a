/*
 * Rating radio button that carries its rating string.
 */
using UnityEngine;

public class UIRatingButton : UIRadioButtonIcon
{
    public string rating;
}
