/*
 * Pools explosion effects. LoadParticle loads both prefabs from Resources and creates empty pools,
 * and it must run before any Create call. FreeParticle frees both pools and drops the prefabs.
 * CreateExplosion shows the large effect and applies the blast. CreateExplosionEffectSmall only
 * shows the small effect, for half the lifetime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Explosion : PooledEffect
{
	public const string particlePath = "Effects/Explosion";
	public const string smallParticlePath = "Effects/ExplosionSmall";
	public const float lifetime = 2f;

	/// <summary>
	/// Static listeners, called with the blast centre after each CreateExplosion, once every
	/// collider has been handled.
	/// </summary>
	public static Action<Vector3> onExplosion;

	protected static GameObject _prefab;
	protected static GameObject _smallPrefab;
	protected static List<Explosion> _explosions;
	protected static List<Explosion> _smallExplosions;

	public static void LoadParticle()
	{
		_prefab = Resources.Load(particlePath) as GameObject;
		_smallPrefab = Resources.Load(smallParticlePath) as GameObject;
		_explosions = new List<Explosion>();
		_smallExplosions = new List<Explosion>();
	}

	public static void FreeParticle()
	{
		FreeAll(_explosions);
		FreeAll(_smallExplosions);
		_prefab = null;
		_smallPrefab = null;
	}

	// Everything within radius is blown apart: zombies become exploding ragdolls and other objects
	// (goal items, destructible blocks) are sent Explode. onHit is told of each collider reached,
	// then onExplosion of the blast.
	public static Explosion CreateExplosion(Vector3 position, float radius, float force, Collider ignore, Action<Collider> onHit)
	{
		Explosion effect = Create(_explosions, _prefab, null, position, Quaternion.identity, lifetime);

		Collider[] colliders = Physics.OverlapSphere(position, radius);
		for (int i = 0; i < colliders.Length; i++)
		{
			Collider c = colliders[i];
			if (c == ignore)
			{
				continue;
			}

			Zombie z = ZombieCollision.GetZombie(c);
			if (z != null)
			{
				z.Explode(position, radius, force);
			}
			else if (c.gameObject.activeInHierarchy)
			{
				// Inactive objects are skipped. A receiver without an Explode method is ignored
				// instead of raising an error.
				c.gameObject.SendMessage("Explode", SendMessageOptions.DontRequireReceiver);
			}

			if (onHit != null)
			{
				onHit(c);
			}
		}

		if (onExplosion != null)
		{
			onExplosion(position);
		}
		return effect;
	}

	public static Explosion CreateExplosionEffectSmall(Vector3 position)
	{
		return Create(_smallExplosions, _smallPrefab, null, position, Quaternion.identity, lifetime * 0.5f);
	}
}
