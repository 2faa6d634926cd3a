/*
 * A limb or body region of the ragdoll. It owns the ragdoll joints under it, a skinned renderer
 * whose material changes as it burns, and an optional CharacterJoint that can be broken off. Awake
 * re-parents attachedTransform under the section and keeps its old parent for detachment.
 * Initialize must run before any Activate, Explode or Hit. Activate records the hit point and body
 * that Hit later pushes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ZombieRagdollSection : MonoBehaviour
{
	/// <summary>
	/// Hit breaks the attached joint with a chance of 1 in detachOdds; for example, 4 gives
	/// Random.Range(0,4)==0, which is 25%. A value of 0 or less never detaches.
	/// </summary>
	public int detachOdds;
	public CharacterJoint attachedJoint;
	public SkinnedMeshRenderer skinnedRenderer;
	public ZombieRagdollJoint[] ragdollJoints;

	public Transform attachedTransform;
	protected Transform _attachedTransformParent;

	public float burnValue
	{
		get
		{
			return _burnValue;
		}
		set
		{
			// If we previously weren't transitioning, set the new transition material.
			if (_burnValue <= 0 || _burnValue >= 1)
			{
				skinnedRenderer.sharedMaterial = _transitionMaterial;
			}
			// Values outside 0..1 land on the end materials; for example, setting 1.3 stores 1 and
			// swaps in the burn material. From 0, setting 0.5 assigns the transition material and
			// feeds 0.5 to the shader.
			_burnValue = Mathf.Clamp(value, 0, 1);
			// The transition shader blends its two textures by this value.
			_transitionMaterial.SetFloat("_TransitionValue", _burnValue);

			// If we're completed, switch to the burn material.
			if (_burnValue >= 1)
			{
				skinnedRenderer.sharedMaterial = _burnMaterial;
			}
			// If we're reassembled, switch back to the default material.
			if (_burnValue <= 0)
			{
				skinnedRenderer.sharedMaterial = _defaultMaterial;
			}
		}
	}
	protected float _burnValue;

	protected Transform _transform;

	protected Vector3 _hitPoint;
	protected Rigidbody _hitRigidbody;

	protected Material _defaultMaterial;
	protected Material _burnMaterial;
	protected Material _transitionMaterial;

	private void Awake()
	{
		_transform = transform;

		if (attachedTransform)
		{
			_attachedTransformParent = attachedTransform.parent;
			attachedTransform.parent = _transform;
		}
	}

	public void Initialize(Dictionary<string, ZombieRagdollJoint> joints, Material burnMaterial)
	{
		_defaultMaterial = skinnedRenderer.sharedMaterial;
		_burnMaterial = burnMaterial;
		// The transition material is made once for each section and kept across activations.
		if (_transitionMaterial == null)
		{
			_transitionMaterial = new Material(Shader.Find("Hidden/Burn_Transition"));
			_transitionMaterial.SetTexture("_MainTex", skinnedRenderer.material.mainTexture);
			_transitionMaterial.SetTexture("_SecondTex", _burnMaterial.mainTexture);
			_transitionMaterial.SetColor("_Color", skinnedRenderer.material.color);
		}


		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			// Add throws on a repeated key, so every jointName must be unique across all sections
			// of one ragdoll.
			joints.Add(ragdollJoints[i].jointName, ragdollJoints[i]);
			ragdollJoints[i].section = this;
		}
	}

	public float Activate(Dictionary<string, ZombieJoint> joints, Vector3 point, Vector3 force)
	{
		// Stays infinite if no joint has both a rigidbody and a collider; the ragdoll then never
		// picks this section as closest.
		float closestJointDistance = float.PositiveInfinity;

		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			ragdollJoints[i].Activate(joints);

			Rigidbody rb = ragdollJoints[i].GetComponent<Rigidbody>();
			if (!rb)
			{
				continue;
			}
			Collider c = rb.GetComponent<Collider>();
			if (!c)
			{
				continue;
			}

			// The point is measured against the collider's bounding box, so a point inside the box
			// counts as distance 0. Squared distances keep the comparison cheap.
			Vector3 closestJointPoint = c.ClosestPointOnBounds(point);
			float jointDistance = Vector3.SqrMagnitude(point - closestJointPoint);
			if (jointDistance < closestJointDistance)
			{
				_hitPoint = closestJointPoint;
				_hitRigidbody = rb;
				closestJointDistance = jointDistance;
			}

			// Each body gets a tenth of the force as a velocity change; for example, force
			// (0,0,20) adds 2 m/s along z. Hit later applies the full force at the hit point.
			rb.isKinematic = false;
			rb.detectCollisions = true;
			rb.WakeUp();
			rb.AddForce(force*0.1f, ForceMode.VelocityChange);
		}

		return closestJointDistance;
	}

	/// <summary>
	/// Used without a hit: the joints take the zombie's pose and simply go limp.
	/// </summary>
	public void Activate(Dictionary<string, ZombieJoint> joints)
	{
		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			ragdollJoints[i].Activate(joints);

			Rigidbody rb = ragdollJoints[i].GetComponent<Rigidbody>();
			if (!rb)
			{
				continue;
			}

			rb.isKinematic = false;
			rb.detectCollisions = true;
			rb.WakeUp();
		}
	}

	public void Explode(Dictionary<string, ZombieJoint> joints, Vector3 point, float radius, float force)
	{
		// Only the first joint within half the radius breaks the attachment; for example, radius 4
		// means within 2 units. True distance is used here because it is compared with the radius.
		bool attachedDetached = false;
		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			ragdollJoints[i].Activate(joints);

			Rigidbody rb = ragdollJoints[i].GetComponent<Rigidbody>();
			Collider c = null;
			if (rb)
			{
				c = rb.GetComponent<Collider>();
			}

			if (!c)
			{
				continue;
			}

			Vector3 closestJointPoint = c.ClosestPointOnBounds(point);
			float jointDistance = Vector3.Distance(point, closestJointPoint);
			if (!attachedDetached)
			{
				if (attachedJoint != null && jointDistance < radius*0.5f)
				{
					attachedDetached = true;
					// Destroy takes effect at the end of the frame, so attachedJoint.transform can
					// still be read just below.
					Destroy(attachedJoint);

					if (attachedTransform)
					{
						BloodMist.CreateBlood(attachedJoint.transform, attachedJoint.transform.InverseTransformPoint(attachedTransform.position));
						BloodMist.CreateBlood(attachedTransform, Vector3.zero);
						attachedTransform.parent = _attachedTransformParent;
					}
				}
			}
		}

		// A second pass runs after every joint is posed. It pushes each body away from the blast
		// at the force speed plus 2 upward; for example, a body at (3,0,0) with point at the
		// origin and force 10 gets (10,2,0).
		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			Rigidbody rb = ragdollJoints[i].GetComponent<Rigidbody>();
			if (!rb)
			{
				continue;
			}

			rb.isKinematic = false;
			rb.detectCollisions = true;
			rb.WakeUp();
			rb.AddForce((rb.position - point).normalized*force + new Vector3(0, 2, 0), ForceMode.VelocityChange);
		}
	}

	public void Hit(Vector3 force)
	{
		if (attachedJoint && detachOdds > 0 && Random.Range(0, detachOdds) == 0)
		{
			// The connected body is pushed at the hit point before the joint goes, so the severed
			// part flies off.
			attachedJoint.connectedBody.AddForceAtPosition(force, _hitPoint, ForceMode.VelocityChange);
			Destroy(attachedJoint);

			if (attachedTransform)
			{
				BloodMist.CreateBlood(attachedJoint.transform, attachedJoint.transform.InverseTransformPoint(attachedTransform.position));
				BloodMist.CreateBlood(attachedTransform, Vector3.zero);
				attachedTransform.parent = _attachedTransformParent;
			}
		}

		// The full force hits the body that Activate found closest. The blood effect is placed in
		// that body's local space so it moves with the body.
		_hitRigidbody.AddForceAtPosition(force, _hitPoint, ForceMode.VelocityChange);

		Transform hitTransform = _hitRigidbody.transform;
		BloodEffect.CreateBlood(hitTransform, hitTransform.InverseTransformPoint(_hitPoint), force.normalized);
	}

	public void Reassemble(Dictionary<string, ZombieJoint> joints, System.Action callback)
	{
		// Uses the same counting scheme as the ragdoll: one report per joint.
		_reassembleCallback = callback;
		_reassembleCounter = 0;

		for (int i = 0; i < ragdollJoints.Length; ++i)
		{
			ragdollJoints[i].Reassemble(joints, OnPieceReassembled);
		}
	}

	protected void OnPieceReassembled()
	{
		++_reassembleCounter;
		// Reports to the ragdoll once, after every joint's rotation tween has completed.
		if (_reassembleCounter < ragdollJoints.Length)
		{
			return;
		}

		var callback = _reassembleCallback;
		_reassembleCallback = null;
		if (callback != null)
		{
			callback();
		}
	}

	protected System.Action _reassembleCallback;
	protected int _reassembleCounter;
}
