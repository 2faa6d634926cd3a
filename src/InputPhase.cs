/// <summary>
/// Four input phases, NONE as default 0, then BEGAN, HELD and ENDED.
/// </summary>
public enum InputPhase
{
    NONE, BEGAN, HELD, ENDED
}
