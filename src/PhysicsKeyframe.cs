/// <summary>
/// Records integer grid coordinates, long local coordinates and a long tick count.
/// </summary>
public struct PhysicsKeyframe
{
    public int gridX;
    public int gridY;
    public long localX;
    public long localY;
    public long ticks;
}
