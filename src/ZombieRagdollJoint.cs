/*
 * One rigid piece of the ragdoll, matched by jointName to a joint of the animated zombie. Activate
 * snaps the piece to that joint's world pose and records its local pose, which Reassemble later
 * tweens back to.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieRagdollJoint : MonoBehaviour
{
	public string jointName;
	[HideInInspector]
	public ZombieRagdollSection section;

	protected Vector3 _defaultPosition;
	protected Vector3 _defaultRotation;

	public void Activate(Dictionary<string, ZombieJoint> joints)
	{
		// A missing name is logged and skipped, so the piece keeps its last recorded default pose.
		if (!joints.ContainsKey(jointName))
		{
			Debug.Log(jointName);
			return;
		}

		Transform jt = joints[jointName].transform;
		Transform ot = transform;
		ot.position = jt.position;
		ot.rotation = jt.rotation;
		_defaultPosition = ot.localPosition;
		_defaultRotation = ot.localEulerAngles;
	}

	public void Reassemble(Dictionary<string, ZombieJoint> joints, System.Action callback)
	{
		Transform ot = transform;
		Rigidbody rb = GetComponent<Rigidbody>();
		Collider c = GetComponent<Collider>();

		// Physics and collisions are switched off so the tween moves the piece without the
		// simulation pushing back.
		if (rb)
		{
			rb.isKinematic = true;
		}
		if (c)
		{
			c.enabled = false;
		}

		GoKitLite.instance.localPositionTo(ot, 1.5f, _defaultPosition, 0, GoKitLiteEasing.Quadratic.EaseIn);
		// Both tweens last 1.5 s, so the completion handler on the rotation alone marks the end of
		// the whole move.
		GoKitLite.instance.localRotationTo(ot, 1.5f, _defaultRotation, 0, GoKitLiteEasing.Quadratic.EaseIn).setCompletionHandler(callback);
	}
}
