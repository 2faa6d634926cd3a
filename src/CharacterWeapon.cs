/*
 * Drives both hands towards the weapon's grip targets with animator IK at one shared weight; Unity
 * applies these settings only when UpdateIK runs inside OnAnimatorIK.
 */
using UnityEngine;

public class CharacterWeapon : MonoBehaviour
{
	public Animator animator;
	public Transform rightHandTarget;
	public Transform leftHandTarget;
	public float muzzleOffset;
	[HideInInspector]
	public float ikWeight;

	public void UpdateIK()
	{
		SetHand(AvatarIKGoal.RightHand, rightHandTarget);
		SetHand(AvatarIKGoal.LeftHand, leftHandTarget);
	}

	protected void SetHand(AvatarIKGoal goal, Transform target)
	{
		animator.SetIKPositionWeight(goal, ikWeight);
		animator.SetIKRotationWeight(goal, ikWeight);
		animator.SetIKPosition(goal, target.position);
		animator.SetIKRotation(goal, target.rotation);
	}
}
