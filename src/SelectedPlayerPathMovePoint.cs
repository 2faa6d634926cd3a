/*
 * One step of a path move: its position and the kind of point it is.
 */
using UnityEngine;

public struct SelectedPlayerPathMovePoint
{
	public Vector3 position;
	public LevelPath.MovePointType type;
}
