/*
 * A capsule flame along the transform's up axis: a point is inside when it lies within radius of
 * its nearest point on the axis segment, which is clamped to half the height.
 */
using UnityEngine;

public class FlameCapsule : Flame
{
	public float radius { get; set; }
	public float height { get; set; }

	protected override float reach { get { return radius + height * 0.5f; } }

	protected override bool Contains(Vector3 p)
	{
		Vector3 axis = transform.up;
		Vector3 center = transform.position;
		float along = Mathf.Clamp(Vector3.Dot(p - center, axis), -height * 0.5f, height * 0.5f);
		return (p - (center + axis * along)).sqrMagnitude <= radius * radius;
	}
}
