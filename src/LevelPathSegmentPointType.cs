/// <summary>
/// Two point kinds on a path segment, LEVEL as default 0 or GATE.
/// </summary>
public enum LevelPathSegmentPointType
{
    LEVEL,GATE
}
