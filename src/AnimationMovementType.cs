/// <summary>
/// Enumerates three movement kinds, WALK, CLIMB and FALL, valued 0 to 2.
/// </summary>
public enum AnimationMovementType
{
    WALK, CLIMB, FALL
}
