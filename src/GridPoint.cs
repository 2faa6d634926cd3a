/// <summary>
/// An integer cell coordinate, serializable so that Unity can store it.
/// </summary>
[System.Serializable]
public struct GridPoint
{
	public int x;
	public int y;

	public GridPoint(int px, int py)
	{
		x = px;
		y = py;
	}
}
