/// <summary>
/// Two weight sources, GOALS as default 0 or PROGRESS as 1.
/// </summary>
public enum WeightType
{
    GOALS, PROGRESS
}
