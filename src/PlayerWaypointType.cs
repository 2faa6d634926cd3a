/// <summary>
/// NONE is set to -1 explicitly, so WALK is 0, the default, through ZOMBIE at 4.
/// </summary>
public enum PlayerWaypointType
{
    NONE = -1, WALK, LADDER, CHUTE, FALL, ZOMBIE
}
