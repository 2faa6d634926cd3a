/// <summary>
/// Six swipe states: NONE as default 0, four directions, then SWIPEHELD at 5.
/// </summary>
public enum SwipePhase
{
    NONE, SWIPELEFT, SWIPERIGHT, SWIPEUP, SWIPEDOWN, SWIPEHELD
}
