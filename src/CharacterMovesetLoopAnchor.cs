/// <summary>
/// Two anchors with END declared first as default 0, then START as 1.
/// </summary>
public enum CharacterMovesetLoopAnchor
{
    END, START
}
