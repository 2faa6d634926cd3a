/*
 * Each Update applies gravity, then sweeps the frame's travel with up to 8 casts, and ends the
 * fragment once its lifetime runs out or it leaves the XY bounds.
 */
using UnityEngine;

// A falling fragment: it flies under gravity, kills the zombies it touches and bounces off the rest
// until its lifetime runs out or it leaves the level.
public class BulletPhysics : BulletBase
{
	public float speed = 20f;
	public float gravity = 30f;
	public float force = 10f;
	public float bounce = 0.5f;
	public float lifetime = 2f;

	protected Vector3 _velocity;
	protected float _time;

	public void Fire(Vector3 position, Vector3 direction, Bounds bounds)
	{
		Begin(position, bounds);
		_velocity = direction.normalized * speed;
		_time = lifetime;
	}

	protected void Update()
	{
		if (!firing)
		{
			return;
		}

		float dt = Time.deltaTime;
		_time -= dt;
		_velocity += Vector3.down * gravity * dt;

		Vector3 p = transform.position;
		float distance = _velocity.magnitude * dt;
		Collider ignore = null;
		RaycastHit h;
		// Each cast ignores only the last collider hit, and the frame's distance shrinks by each
		// hit's distance.
		for (int n = 0; n < 8 && distance > 0f && Cast(p, _velocity.normalized, distance, ignore, out h); n++)
		{
			distance -= h.distance;
			p = h.point;
			ignore = h.collider;

			Zombie z = ZombieCollision.GetZombie(h.collider);
			if (z != null)
			{
				z.Kill(h.point, _velocity.normalized * force);
			}
			if (PassesThrough(h.collider))
			{
				continue;
			}

			// With bounce 0.5, 10 units/s down onto a floor becomes 5 up, and the rest of this
			// frame's distance is halved too.
			_velocity = Vector3.Reflect(_velocity, h.normal) * bounce;
			distance *= bounce;
			p += h.normal * 0.01f;
		}
		// Distance left after the casts is travelled without checking.
		p += _velocity.normalized * distance;
		transform.position = p;

		Bounds b = levelBounds;
		if (_time <= 0f || p.x < b.min.x || p.x > b.max.x || p.y < b.min.y || p.y > b.max.y)
		{
			End();
		}
	}
}
