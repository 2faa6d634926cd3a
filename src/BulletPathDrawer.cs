/*
 * Draws the aim line for a bullet and keeps the segments and corner points of the last Draw;
 * Bullet copies movePoints at Fire to tell when its real flight leaves this preview.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletPathDrawer : MonoBehaviour
{
	public Material material { get; protected set; }
	public List<BulletMovePoint> movePoints { get; protected set; }
	public List<Vector3> points { get; protected set; }

	protected BulletMoveSettings _settings;
	protected Bullet _bullet;
	protected UIPointManager _pointManager;
	protected LineRenderer _line;

	public void Initialize(BulletMoveSettings s, Bullet b, UIPointManager p)
	{
		_settings = s;
		_bullet = b;
		_pointManager = p;
		movePoints = new List<BulletMovePoint>(8);
		points = new List<Vector3>(8);

		_line = gameObject.AddComponent<LineRenderer>();
		// Without a configured path material the line gets a new Particles/Additive material.
		_line.material = s.pathMaterial != null ? s.pathMaterial : new Material(Shader.Find("Particles/Additive"));
		_line.SetWidth(s.pathWidth, s.pathWidth);
		material = _line.material;
	}

	// Follows the shot the bullet would take from start towards target, the same way Bullet flies,
	// up to drawReflections bounces, and lets the bullet's nodes mark what the path crosses.
	public void Draw(Vector3 start, Vector3 target)
	{
		movePoints.Clear();
		points.Clear();
		points.Add(start);

		Vector3 velocity = (target - start).normalized * _settings.speed;
		float left = _settings.drawDistance;
		float time = 0f;
		int reflections = 0;
		Collider ignore = null;
		// At most 32 segments are planned, which bounds the loop even when pass-through hits leave
		// the reflection count unchanged.
		while (movePoints.Count < 32)
		{
			BulletMovePoint m = _settings.GetMovePoint(start, velocity, time, left, ignore);
			movePoints.Add(m);
			if (m.terminate)
			{
				// A miss ends the line at whatever draw distance remains along the current
				// direction.
				points.Add(start + velocity.normalized * left);
				break;
			}

			RaycastHit h = m.hit;
			for (int i = 0; i < _bullet.hitNodes.Length; i++)
			{
				// Hit nodes see every hit, including colliders the shot would pass through.
				_bullet.hitNodes[i].PathIntersect(_pointManager, h);
			}

			left -= h.distance;
			time = m.endTime;
			start = h.point;
			ignore = h.collider;
			if (BulletBase.PassesThrough(h.collider))
			{
				// Pass-through hits add no line vertex and no reflection; the next cast starts at
				// the hit point ignoring that collider.
				continue;
			}

			points.Add(h.point);
			// With drawReflections 2, the third solid hit is the last vertex drawn.
			if (++reflections > _settings.drawReflections)
			{
				break;
			}
			start += h.normal * 0.01f;
			velocity = Vector3.Reflect(velocity, h.normal);
		}

		_line.SetVertexCount(points.Count);
		for (int i = 0; i < points.Count; i++)
		{
			_line.SetPosition(i, points[i]);
		}
	}
}
