/// <summary>
/// Three orientation choices, DISTANCE as default 0, then X and Y.
/// </summary>
public enum PathOrientation
{
    DISTANCE, X, Y
}
