/*
 * A pooled blood burst: LoadParticle must run first, loading the prefab and an empty pool that
 * FreeParticle releases. CreateBlood faces along direction, or uses no rotation when direction is
 * zero, and lasts one second.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodEffect : PooledEffect
{
	public const string particlePath = "Effects/Blood";
	public const float lifetime = 1f;

	protected static GameObject _prefab;
	protected static List<BloodEffect> _effects;

	public static void LoadParticle()
	{
		_prefab = Resources.Load(particlePath) as GameObject;
		_effects = new List<BloodEffect>();
	}

	public static void FreeParticle()
	{
		FreeAll(_effects);
		_prefab = null;
	}

	public static BloodEffect CreateBlood(Transform parent, Vector3 position, Vector3 direction)
	{
		return Create(_effects, _prefab, parent, position, direction == Vector3.zero ? Quaternion.identity : Quaternion.LookRotation(direction), lifetime);
	}
}
