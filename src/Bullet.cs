/*
 * A shot that flies in straight segments planned by raycast. Each Update moves it along the
 * current segment and, once that segment's end time has passed, finishes it or runs the hit and
 * plans the next segment. A hit runs the hit nodes and a Hit message, then passes through or
 * reflects until the reflection limit. Segments are matched against the drawn aim path to set
 * offPath.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bullet : BulletBase
{
	public BulletMoveSettings bulletMoveSettings;
	// Activated with the hit on every collision, then on finishing without one.
	public BulletNode[] hitNodes;
	public BulletNode[] finishNodes;

	public bool offPath { get; protected set; }

	protected BulletMovePoint _move;
	protected List<BulletMovePoint> _path;
	protected int _segment;
	protected int _reflections;
	protected float _time;

	protected Vector3 force { get { return _move.velocity.normalized * bulletMoveSettings.force; } }

	public void Fire(Vector3 position, Vector3 direction, Bounds bounds, BulletPathDrawer drawer)
	{
		Begin(position, bounds);
		// The drawn path is kept so the flight can tell when it leaves what the player was shown.
		_path = drawer != null ? new List<BulletMovePoint>(drawer.movePoints) : null;
		// With no drawn path the flight starts off-path.
		offPath = _path == null || _path.Count == 0;
		_segment = 0;
		_reflections = 0;
		_time = 0f;
		Plan(position, direction.normalized * bulletMoveSettings.speed, 0f, null);
	}

	public void Finish()
	{
		if (!firing)
		{
			return;
		}
		firing = false;

		for (int i = 0; i < finishNodes.Length; i++)
		{
			finishNodes[i].Activate(this, force);
		}

		End();
	}

	protected void Plan(Vector3 start, Vector3 velocity, float startTime, Collider ignore)
	{
		_move = bulletMoveSettings.GetMovePoint(start, velocity, startTime, ExitDistance(levelBounds, start, velocity.normalized), ignore);
	}

	protected void Update()
	{
		if (!firing)
		{
			return;
		}

		_time += Time.deltaTime;
		// At most 16 segment ends are handled per frame, so a long frame catches up over several
		// bounces but cannot loop without end.
		for (int n = 0; n < 16 && firing && _time >= _move.endTime; n++)
		{
			transform.position = _move.start + _move.velocity * (_move.endTime - _move.startTime);
			CheckPath();
			if (_move.terminate)
			{
				Finish();
			}
			else
			{
				Hit();
			}
		}

		if (!firing)
		{
			return;
		}

		transform.position = _move.start + _move.velocity * (_time - _move.startTime);
		// A missing or empty path already set offPath, so the last entry exists here.
		if (!offPath && _time > _path[_path.Count - 1].endTime)
		{
			offPath = true;
		}
	}

	protected void CheckPath()
	{
		if (offPath)
		{
			return;
		}

		BulletMovePoint p = _path[_segment++];
		// Drawn segments are matched in order; the flight goes off-path once they run out, the
		// terminal flag differs, or the ends are more than 0.1 units apart.
		offPath = _segment >= _path.Count || p.terminate != _move.terminate || (p.end - _move.end).sqrMagnitude > 0.01f;
	}

	protected void Hit()
	{
		RaycastHit h = _move.hit;
		Vector3 f = force;

		for (int i = 0; i < hitNodes.Length; i++)
		{
			hitNodes[i].Activate(this, f, h);
		}
		h.collider.gameObject.SendMessage("Hit", new BulletHitInfo(this, h.point, f), SendMessageOptions.DontRequireReceiver);

		// A hit node or the Hit receiver may have finished the bullet.
		if (!firing)
		{
			return;
		}

		if (PassesThrough(h.collider))
		{
			// Passing through keeps velocity and time and ignores that collider on the next cast.
			Plan(h.point, _move.velocity, _move.endTime, h.collider);
			return;
		}

		BulletSparks.CreateSparks(h.point, h.normal);
		// With reflections 3 the first three solid hits bounce and the fourth finishes; each
		// bounce starts 0.01 off the surface.
		if (++_reflections > bulletMoveSettings.reflections)
		{
			Finish();
			return;
		}
		Plan(h.point + h.normal * 0.01f, Vector3.Reflect(_move.velocity, h.normal), _move.endTime, h.collider);
	}
}
