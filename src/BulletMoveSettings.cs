/*
 * Tuning shared by the flying Bullet and its aim preview; GetMovePoint plans one straight segment
 * by raycast, and GetPathDrawer makes a child line drawer.
 */
using System;
using UnityEngine;

[Serializable]
public class BulletMoveSettings
{
	public float speed = 40f;
	public float force = 20f;
	public int reflections = 3;
	public int drawReflections = 2;
	public float drawDistance = 60f;
	public float pathWidth = 0.2f;
	public Material pathMaterial;

	public BulletMovePoint GetMovePoint(Vector3 start, Vector3 velocity, float startTime, float maxDistance, Collider ignore)
	{
		BulletMovePoint p = new BulletMovePoint();
		p.start = start;
		p.end = start;
		p.velocity = velocity;
		p.startTime = startTime;

		RaycastHit h;
		float distance = maxDistance;
		if (BulletBase.Cast(start, velocity.normalized, maxDistance, ignore, out h))
		{
			p.end = h.point;
			p.hit = h;
			distance = h.distance;
		}
		else
		{
			// On a miss the segment is terminal and end stays at start.
			p.terminate = true;
		}

		// Example: speed 40 and a hit 10 units away give endTime 0.25 s after startTime; a miss
		// runs to maxDistance.
		p.endTime = startTime + distance / velocity.magnitude;
		return p;
	}

	public BulletPathDrawer GetPathDrawer(Transform parent, Bullet bullet, UIPointManager points)
	{
		GameObject obj = new GameObject("bulletPath");
		obj.transform.SetParent(parent, false);
		BulletPathDrawer drawer = obj.AddComponent<BulletPathDrawer>();
		drawer.Initialize(this, bullet, points);
		return drawer;
	}
}
