/*
 * Wraps one bone transform of a zombie's skeleton.
 */
using UnityEngine;

public class ZombieJoint
{
	public Transform transform { get; protected set; }

	public ZombieJoint(Transform t)
	{
		transform = t;
	}
}
