/*
 * Pools instances of a prefab. CreateRecycler on the prefab builds a Recycler of inactive copies,
 * and GetNext on the prefab takes one, places it and activates it. Free on an instance hands it
 * back to that same Recycler through its recycler reference. The Recycler keeps a free list and an
 * active list, and moves each object between them.
 */
using System.Collections.Generic;
using UnityEngine;

public class RecycleableObject : MonoBehaviour
{
	public class Recycler
	{
		protected RecycleableObject _prefab;
		protected bool _expandable;
		protected List<RecycleableObject> _free = new List<RecycleableObject>();
		protected List<RecycleableObject> _active = new List<RecycleableObject>();

		public int activeObjectCount { get { return _active.Count; } }

		public Recycler(RecycleableObject prefab, int count, bool expandable)
		{
			_prefab = prefab;
			_expandable = expandable;
			for (int i = 0; i < count; i++)
			{
				_free.Add(Create());
			}
		}

		protected RecycleableObject Create()
		{
			RecycleableObject o = Object.Instantiate(_prefab);
			// Each copy records its recycler so that its own Free can return it.
			o.recycler = this;
			o.gameObject.SetActive(false);
			return o;
		}

		public RecycleableObject Take()
		{
			if (_free.Count == 0)
			{
				// When a fixed-size pool runs out, the oldest taken object (the front of the
				// active list) is freed and reused. A pool with nothing active still grows by one,
				// so Take always has an object to hand out.
				if (_expandable || _active.Count == 0)
				{
					_free.Add(Create());
				}
				else
				{
					_active[0].Free();
				}
			}
			RecycleableObject o = _free[_free.Count - 1];
			_free.RemoveAt(_free.Count - 1);
			_active.Add(o);
			return o;
		}

		public void Return(RecycleableObject o)
		{
			// Returning an object that isn't in the active list, such as one already returned,
			// does nothing.
			if (_active.Remove(o))
			{
				_free.Add(o);
				o.gameObject.SetActive(false);
			}
		}

		public void Destroy()
		{
			_free.AddRange(_active);
			_active.Clear();
			for (int i = 0; i < _free.Count; i++)
			{
				// Skips copies that Unity has already destroyed elsewhere.
				if (_free[i] != null)
				{
					Object.Destroy(_free[i].gameObject);
				}
			}
			_free.Clear();
		}
	}

	public Recycler recycler { get; protected set; }

	protected Transform _transform;

	protected virtual void Awake()
	{
		_transform = transform;
	}

	public void CreateRecycler(int count, bool expandable = false)
	{
		recycler = new Recycler(this, count, expandable);
	}

	public void CreateRecycler(bool expandable)
	{
		CreateRecycler(0, expandable);
	}

	public void DestroyRecycler()
	{
		recycler.Destroy();
		recycler = null;
	}

	public RecycleableObject GetNext(Vector3 position, Quaternion rotation)
	{
		RecycleableObject o = recycler.Take();
		o.transform.position = position;
		o.transform.rotation = rotation;
		o.gameObject.SetActive(true);
		return o;
	}

	public RecycleableObject GetNext(Transform parent, Vector3 localPosition, Quaternion localRotation)
	{
		RecycleableObject o = recycler.Take();
		Transform t = o.transform;
		// With worldPositionStays false, the local position and rotation set below are relative to
		// the new parent.
		t.SetParent(parent, false);
		t.localPosition = localPosition;
		t.localRotation = localRotation;
		o.gameObject.SetActive(true);
		return o;
	}

	public virtual void Free()
	{
		recycler.Return(this);
	}
}
