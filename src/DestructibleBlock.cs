/*
 * Tracks one breakable grid block. A hit or an explosion swaps its mesh and material to the
 * destroyed collection and turns its collider off. StartTurn records the state so that Rewind can
 * restore it, which undoes a break made during the turn.
 */
using UnityEngine;
using System.Collections.Generic;

// A grid block that a bullet or an explosion breaks; it keeps its place and shows the destroyed tile without a collider.
public class DestructibleBlock : MonoBehaviour
{
	public bool destroyed { get; protected set; }

	protected GridSpaceOrientation _orientation;
	protected BlockCollection _collection;
	protected BlockCollection _destroyedCollection;
	protected bool _destroyedLastTurn;

	public void Initialize(GridSpaceOrientation o, BlockCollection collection, BlockCollection destroyedCollection)
	{
		_orientation = o;
		_collection = collection;
		_destroyedCollection = destroyedCollection;
		SetDestroyed(false);
	}

	public void Hit(BulletHitInfo info)
	{
		SetDestroyed(true);
	}

	public void Explode()
	{
		SetDestroyed(true);
	}

	public void StartTurn()
	{
		_destroyedLastTurn = destroyed;
	}

	public void Rewind()
	{
		SetDestroyed(_destroyedLastTurn);
	}

	protected void SetDestroyed(bool d)
	{
		destroyed = d;
		BlockCollection c = d ? _destroyedCollection : _collection;
		// Builds a one-block mesh at the local origin, so the block's own transform places it on
		// the grid.
		GetComponent<MeshFilter>().sharedMesh = c.CreateMesh(new List<Vector3> { Vector3.zero }, new List<GridSpaceOrientation> { _orientation });
		GetComponent<MeshRenderer>().sharedMaterial = c.material;
		GetComponent<Collider>().enabled = !d;
	}
}
