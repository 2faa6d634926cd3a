/*
 * Maps a 0–1 point into a rect; for example, (0.5, 0.5) gives the rect's centre.
 */
using UnityEngine;

public static class GRUtils
{
	public static Vector2 TransformNormalizedRectCoordinates(Vector2 normalized, Rect rect)
	{
		return new Vector2(rect.x + normalized.x * rect.width, rect.y + normalized.y * rect.height);
	}
}
