/// <summary>
/// A rectangle of grid cells, given as a start cell plus a width and a height.
/// </summary>
public struct GridArea
{
	public GridPoint start;
	public int width;
	public int height;

	public GridArea(GridPoint s, int w, int h)
	{
		start = s;
		width = w;
		height = h;
	}
}
