/*
 * Keeps reusable effect objects in a list owned by the caller. Create reuses an inactive entry or
 * instantiates a new one, then Begin places and activates it. Update keeps an attached effect on
 * its parent and counts down its time. Free deactivates the effect so a later Create can hand it
 * out again.
 */
using System.Collections.Generic;
using UnityEngine;

// A pooled effect object: it follows an optional parent and frees itself when its time runs out or
// the parent goes away. A negative time lasts until freed.
public class PooledEffect : MonoBehaviour
{
	public float time { get; protected set; }
	public Transform parent { get; protected set; }

	protected Vector3 _localPosition;
	protected bool _attached;

	public static T Create<T>(List<T> pool, GameObject prefab, Transform parent, Vector3 position, Quaternion rotation, float time) where T : PooledEffect
	{
		T effect = null;
		// Walks backwards so RemoveAt doesn't shift unvisited entries. Destroyed entries are
		// dropped, and the last inactive one found, the lowest index, is reused.
		for (int i = pool.Count - 1; i >= 0; i--)
		{
			if (pool[i] == null)
			{
				pool.RemoveAt(i);
			}
			else if (!pool[i].gameObject.activeSelf)
			{
				effect = pool[i];
			}
		}

		if (effect == null)
		{
			// Without a prefab, a bare object named after T is created, and T is added to it
			// below.
			GameObject obj = prefab != null ? Instantiate(prefab) : new GameObject(typeof(T).Name);
			effect = obj.GetComponent<T>();
			if (effect == null)
			{
				effect = obj.AddComponent<T>();
			}
			pool.Add(effect);
		}

		effect.Begin(parent, position, rotation, time);
		return effect;
	}

	public static void FreeAll<T>(List<T> pool) where T : PooledEffect
	{
		for (int i = 0; i < pool.Count; i++)
		{
			if (pool[i] != null)
			{
				Destroy(pool[i].gameObject);
			}
		}
		pool.Clear();
	}

	public virtual void Free()
	{
		parent = null;
		_attached = false;
		gameObject.SetActive(false);
	}

	protected void Begin(Transform p, Vector3 position, Quaternion rotation, float t)
	{
		parent = p;
		_attached = p != null;
		// When attached, the position is kept as an offset local to the parent, so Update can
		// follow the parent as it moves.
		_localPosition = position;
		time = t;
		transform.position = _attached ? p.TransformPoint(position) : position;
		transform.rotation = rotation;
		gameObject.SetActive(true);
	}

	protected virtual void Update()
	{
		if (_attached)
		{
			if (parent == null || !parent.gameObject.activeInHierarchy)
			{
				Free();
				return;
			}
			transform.position = parent.TransformPoint(_localPosition);
		}

		if (time < 0f)
		{
			return;
		}
		time -= Time.deltaTime;
		if (time <= 0f)
		{
			Free();
		}
	}
}
