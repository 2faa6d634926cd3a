/*
 * A bullet hit as given to Hit receivers: the bullet, the world hit point and the push force.
 */
using UnityEngine;

public class BulletHitInfo
{
	public Bullet bullet { get; protected set; }
	public Vector3 point { get; protected set; }
	public Vector3 force { get; protected set; }

	public BulletHitInfo(Bullet b, Vector3 p, Vector3 f)
	{
		bullet = b;
		point = p;
		force = f;
	}
}
