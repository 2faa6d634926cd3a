/*
 * A plain pair of a position and a scale, with no behaviour.
 */
using UnityEngine;

public struct BlockColliderData
{
	public Vector3 position;
	public Vector3 scale;
}
