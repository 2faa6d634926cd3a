/*
 * A box-shaped flame: a point is inside when, in the flame's local space, every axis lies within
 * half the size.
 */
using UnityEngine;

public class FlameBox : Flame
{
	public Vector3 size { get; set; }

	protected override float reach { get { return size.magnitude * 0.5f; } }

	protected override bool Contains(Vector3 p)
	{
		Vector3 local = transform.InverseTransformPoint(p);
		return Mathf.Abs(local.x) <= size.x * 0.5f && Mathf.Abs(local.y) <= size.y * 0.5f && Mathf.Abs(local.z) <= size.z * 0.5f;
	}
}
