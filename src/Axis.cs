/// <summary>
/// Names the three spatial axes X, Y and Z, valued 0, 1 and 2.
/// </summary>
public enum Axis
{
    X,Y,Z
}
