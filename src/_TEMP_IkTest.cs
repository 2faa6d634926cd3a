/*
 * Drives both hands of an Animator toward target transforms, with adjustable position and rotation
 * weights.
 */
using UnityEngine;

public class _TEMP_IkTest : MonoBehaviour
{
	public Transform rightArmTarget;
	public Transform leftArmTarget;
	public float rightHandPositionWeight = 1f;
	public float rightHandRotationWeight = 1f;
	public float leftHandPositionWeight = 1f;
	public float leftHandRotationWeight = 1f;
	protected Animator _animator;

	private void Start()
	{
		_animator = GetComponent<Animator>();
	}

	/// <summary>
	/// Unity calls this during the IK pass of each layer that has IK Pass enabled; the Animator is
	/// fetched in Start, so it must be on this object.
	/// </summary>
	private void OnAnimatorIK(int layer)
	{
		_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, rightHandPositionWeight);
		_animator.SetIKRotationWeight(AvatarIKGoal.RightHand, rightHandRotationWeight);
		_animator.SetIKPosition(AvatarIKGoal.RightHand, rightArmTarget.position);
		_animator.SetIKRotation(AvatarIKGoal.RightHand, rightArmTarget.rotation);
		_animator.SetIKPositionWeight(AvatarIKGoal.LeftHand, leftHandPositionWeight);
		_animator.SetIKRotationWeight(AvatarIKGoal.LeftHand, leftHandRotationWeight);
		_animator.SetIKPosition(AvatarIKGoal.LeftHand, leftArmTarget.position);
		_animator.SetIKRotation(AvatarIKGoal.LeftHand, leftArmTarget.rotation);
	}
}
