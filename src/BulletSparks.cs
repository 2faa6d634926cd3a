/*
 * Pooled bullet sparks: LoadParticle must run first, loading the prefab and an empty pool that
 * FreeParticle releases. CreateSparks places a half-second burst at the scene root facing along
 * the surface normal.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletSparks : PooledEffect
{
	public const string particlePath = "Effects/BulletSparks";
	public const float lifetime = 0.5f;

	protected static GameObject _prefab;
	protected static List<BulletSparks> _effects;

	public static void LoadParticle()
	{
		_prefab = Resources.Load(particlePath) as GameObject;
		_effects = new List<BulletSparks>();
	}

	public static void FreeParticle()
	{
		FreeAll(_effects);
		_prefab = null;
	}

	public static BulletSparks CreateSparks(Vector3 point, Vector3 normal)
	{
		return Create(_effects, _prefab, null, point, Quaternion.LookRotation(normal), lifetime);
	}
}
