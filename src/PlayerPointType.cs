/// <summary>
/// Five point kinds valued 0 to 4, with WALK as default and STOP last.
/// </summary>
public enum PlayerPointType
{
    WALK, CLIMB, SLIDE, FALL, STOP
}
