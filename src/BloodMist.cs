/*
 * A pooled blood mist: LoadParticle must run first, loading the prefab and an empty pool that
 * FreeParticle releases. CreateBlood places it unrotated for two seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodMist : PooledEffect
{
	public const string particlePath = "Effects/BloodMist";
	public const float lifetime = 2f;

	protected static GameObject _prefab;
	protected static List<BloodMist> _effects;

	public static void LoadParticle()
	{
		_prefab = Resources.Load(particlePath) as GameObject;
		_effects = new List<BloodMist>();
	}

	public static void FreeParticle()
	{
		FreeAll(_effects);
		_prefab = null;
	}

	public static BloodMist CreateBlood(Transform parent, Vector3 position)
	{
		return Create(_effects, _prefab, parent, position, Quaternion.identity, lifetime);
	}
}
