/// <summary>
/// Names the orientation value that Grid treats as an empty cell.
/// </summary>
public static class GridPointValue
{
	public const GridSpaceOrientation EMPTY = GridSpaceOrientation.None;
}
