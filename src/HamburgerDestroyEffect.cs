/*
 * Pooled one-shot particle effect. LoadParticle loads the prefab from Resources and creates the
 * pool, and it must run before CreateEffect. FreeParticle frees the pooled effects and drops the
 * prefab. Each effect lives for 1.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class HamburgerDestroyEffect : PooledEffect
{
	public const string particlePath = "Effects/HamburgerDestroy";
	public const float lifetime = 1.5f;

	protected static GameObject _prefab;
	protected static List<HamburgerDestroyEffect> _effects;

	public static void LoadParticle()
	{
		_prefab = Resources.Load(particlePath) as GameObject;
		_effects = new List<HamburgerDestroyEffect>();
	}

	public static void FreeParticle()
	{
		FreeAll(_effects);
		_prefab = null;
	}

	public static HamburgerDestroyEffect CreateEffect(Vector3 position)
	{
		return Create(_effects, _prefab, null, position, Quaternion.identity, lifetime);
	}
}
