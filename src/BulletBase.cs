/*
 * Shared life of bullets: Initialize must create the static activeBullets list before any Begin or
 * bulletsActive; Begin stores the bounds and registers the bullet, End unregisters and destroys
 * it. The static helpers give the nearest hit skipping one collider, the pass-through test and the
 * distance to the bounds' edge.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class BulletBase : MonoBehaviour
{
	public static List<BulletBase> activeBullets { get; protected set; }
	public static bool bulletsActive { get { return activeBullets.Count > 0; } }

	public Bounds levelBounds { get; protected set; }
	public bool firing { get; protected set; }

	public static void Initialize()
	{
		activeBullets = new List<BulletBase>(10);
	}

	public static bool Cast(Vector3 origin, Vector3 direction, float distance, Collider ignore, out RaycastHit hit)
	{
		RaycastHit[] hits = Physics.RaycastAll(new Ray(origin, direction), distance);
		hit = new RaycastHit();
		bool found = false;
		for (int i = 0; i < hits.Length; i++)
		{
			// RaycastAll hits come in no set order, so every hit is scanned for the nearest one
			// not on the ignored collider.
			if (hits[i].collider == ignore || (found && hits[i].distance >= hit.distance))
			{
				continue;
			}
			hit = hits[i];
			found = true;
		}
		return found;
	}

	// Zombies, their ragdolls, goal items, the character and triggers are passed through; everything
	// else reflects.
	public static bool PassesThrough(Collider c)
	{
		return c.isTrigger || c.GetComponent<ZombieCollision>() != null || c.GetComponent<Zombie>() != null || c.GetComponent<ZombieRagdollJoint>() != null || c.GetComponent<LevelGoalItem>() != null || c.GetComponent<Character>() != null;
	}

	// Distance along dir (normalized) from p to where it leaves the bounds in the XY plane.
	public static float ExitDistance(Bounds b, Vector3 p, Vector3 dir)
	{
		// Example: bounds x -10..10, y -5..5, p at origin, dir (0.6, 0.8): x gives about 16.7, y
		// gives 6.25, so 6.25; a point already outside gives 0, a zero direction float.MaxValue.
		float t = float.MaxValue;
		if (dir.x != 0f)
		{
			t = Mathf.Min(t, ((dir.x > 0f ? b.max.x : b.min.x) - p.x) / dir.x);
		}
		if (dir.y != 0f)
		{
			t = Mathf.Min(t, ((dir.y > 0f ? b.max.y : b.min.y) - p.y) / dir.y);
		}
		return Mathf.Max(t, 0f);
	}

	protected void Begin(Vector3 position, Bounds bounds)
	{
		transform.position = position;
		levelBounds = bounds;
		firing = true;
		activeBullets.Add(this);
	}

	protected void End()
	{
		firing = false;
		activeBullets.Remove(this);
		Destroy(gameObject);
	}
}
