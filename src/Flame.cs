/*
 * Pools box and capsule flames made from one shared prefab. LoadAssets must run before any Create
 * call, and FreeAssets frees both pools. Each frame, every active flame finds the colliders within
 * its reach sphere and burns those whose closest bounds point lies inside its shape. Burn kills
 * zombies and sets active puppy items alight.
 */
using System.Collections.Generic;
using UnityEngine;

// A fire area that follows its parent and burns what it touches. A negative duration burns until
// freed or until its parent is gone; only timed flames hold up the end of a turn.
public abstract class Flame : PooledEffect
{
	public const string assetPath = "Effects/Flame";
	public const float collisionFlameRadius = 1f;
	public const float collisionFlameDuration = 2f;

	protected static GameObject _prefab;
	protected static List<FlameBox> _boxes;
	protected static List<FlameCapsule> _capsules;

	public static int activeFlames { get { return CountActive(_boxes) + CountActive(_capsules); } }

	/// <summary>
	/// Radius of a sphere around the shape, used as the coarse query before Contains tests the
	/// exact shape.
	/// </summary>
	protected abstract float reach { get; }

	public static void LoadAssets()
	{
		_prefab = Resources.Load(assetPath) as GameObject;
		_boxes = new List<FlameBox>();
		_capsules = new List<FlameCapsule>();
	}

	public static void FreeAssets()
	{
		FreeAll(_boxes);
		FreeAll(_capsules);
		_prefab = null;
	}

	public static FlameBox CreateBoxFlame(Transform parent, Vector3 position, Vector3 size, float duration, bool alignToParent)
	{
		FlameBox flame = Create(_boxes, _prefab, parent, position, alignToParent ? parent.rotation : Quaternion.identity, duration);
		flame.size = size;
		return flame;
	}

	public static FlameCapsule CreateCapsuleFlame(Transform parent, Vector3 position, float radius, float height, float duration, bool alignToParent)
	{
		FlameCapsule flame = Create(_capsules, _prefab, parent, position, alignToParent ? parent.rotation : Quaternion.identity, duration);
		flame.radius = radius;
		flame.height = height;
		return flame;
	}

	// Sets the collider's owner alight; a surface that cannot burn gets a short flame where it was hit.
	public static void OnFlameCollision(Vector3 position, Collider c)
	{
		if (!Burn(position, c))
		{
			// The flame is parented to the collider and placed in its local space, so it moves
			// with what was hit. A height of 0 makes it a sphere.
			CreateCapsuleFlame(c.transform, c.transform.InverseTransformPoint(position), collisionFlameRadius, 0f, collisionFlameDuration, false);
		}
	}

	protected static bool Burn(Vector3 position, Collider c)
	{
		Zombie z = ZombieCollision.GetZombie(c);
		if (z != null)
		{
			z.Flame(position);
			z.Kill(position, Vector3.up);
			return true;
		}

		LevelGoalItemPuppy item = c.GetComponent<LevelGoalItemPuppy>();
		if (item != null)
		{
			// An inactive puppy still returns true, so no fallback flame is made for it.
			if (item.gameObject.activeSelf)
			{
				item.Flame();
			}
			return true;
		}
		return false;
	}

	protected static int CountActive<T>(List<T> flames) where T : Flame
	{
		int count = 0;
		for (int i = 0; i < flames.Count; i++)
		{
			// Null entries and flames whose time is negative are not counted.
			if (flames[i] != null && flames[i].gameObject.activeSelf && flames[i].time >= 0f)
			{
				count++;
			}
		}
		return count;
	}

	protected abstract bool Contains(Vector3 p);

	protected override void Update()
	{
		base.Update();
		// A flame that is inactive after base.Update burns nothing this frame.
		if (!gameObject.activeSelf)
		{
			return;
		}

		Vector3 center = transform.position;
		Collider[] colliders = Physics.OverlapSphere(center, reach);
		for (int i = 0; i < colliders.Length; i++)
		{
			if (Contains(colliders[i].ClosestPointOnBounds(center)))
			{
				Burn(center, colliders[i]);
			}
		}
	}
}
