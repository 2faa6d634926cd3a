/*
 * Drives the character's Animator and limb IK for aiming, running and ladder climbing, and turns
 * limb motion into body movement. Update records each hand and foot position before the animator
 * poses the limbs, so FootMove and ClimbPosition can compare against last frame. LateUpdate eases
 * the IK and look weights toward targets set by Character, and OnAnimatorIK applies them. FootMove
 * treats the foot with the higher animation curve as planted and returns how far the body should
 * travel. ClimbPosition snaps the anchoring limb to whole rung heights and places the body so that
 * limb rests on its rung.
 */
using UnityEngine;
using System;

public class CharacterAnimation : MonoBehaviour
{
    public const int firstRungHeight = 8;

    public Character character;
    public Animator animator;
    public Transform leftHand;
    public Transform rightHand;
    public Transform leftFoot;
    public Transform rightFoot;
    public CharacterWeapon weapon;
    public float runStopDistance; // how close to the end of the run until it starts to stop
    public float climbStopDistance; // how close to the end of the climb until it starts to stop
    [HideInInspector]
    public float ikWeight = 1;

    /// <summary>
    /// The target value of the IK weight, lerps to this
    /// </summary>
    [HideInInspector]
    public float targetIkValue;

    /// <summary>
    /// The point the character should look at
    /// </summary>
    [HideInInspector]
    public Vector3 targetLookPoint;

    /// <summary>
    /// The value to set the target look weight
    /// </summary>
    [HideInInspector]
    public float targetLookValue;
    
    protected int _runState;
    protected int _walkState;
    protected int _stopState;
    protected int _landState;
    protected int _startFallState;
    protected int _fallState;
    protected int _recoilState;
    protected int _climbState;
    protected int _aimState;
    protected int _idleState;
    protected int _climbFinishState;
    protected int _punchState;
    protected int _slideState;
    protected int _slideFinishState;
    protected int _moveState;
    protected int _moveSpeedId;
    protected int _waypointDistanceId;
    protected int _waypointTypeId;
    /// <summary>
    /// Limb positions stored in Update before the animation moves them, used as the previous pose.
    /// </summary>
    protected Vector3 _lastRightHandPosition;
    protected Vector3 _lastLeftHandPosition;
    protected Vector3 _lastRightFootPosition;
    protected Vector3 _lastLeftFootPosition;
    /// <summary>
    /// Rounded rung heights each limb last gripped; they only increase during a climb.
    /// </summary>
    protected int _lastRightHandHeight;
    protected int _lastLeftHandHeight;
    protected int _lastRightFootHeight;
    protected int _lastLeftFootHeight;
    protected System.Action _landCallback;
    /// <summary>
    /// Horizontal speed carried between frames so movement continues smoothly when the planted foot
    /// slips little.
    /// </summary>
    protected float _moveMomentum;
    protected bool _aiming;
    protected float _aimDirection;
    protected Transform _transform;
    protected int _rungCount;
    /// <summary>
    /// The limb currently treated as planted or gripping; a change of it marks a new step.
    /// </summary>
    protected Transform _moveTransform;

    /// <summary>
    /// The amount the character's look is weighted by
    /// </summary>
    public float lookWeight { get; protected set; }

    /// <summary>
    /// Animator state and parameter names are hashed once so later calls avoid string lookups.
    /// </summary>
    protected void Awake()
    {
        // state hashes
        _transform = transform;
        _runState = Animator.StringToHash("Run Cycle");
        _walkState = Animator.StringToHash("Walk Cycle");
        _stopState = Animator.StringToHash("Run Stop");
        _landState = Animator.StringToHash("Landing");
        _startFallState = Animator.StringToHash("Run Off Ledge");
        _fallState = Animator.StringToHash("Falling Idle");
        _recoilState = Animator.StringToHash("Shooting Recoil");
        _climbState = Animator.StringToHash("Ladder Climb");
        _aimState = Animator.StringToHash("Aim");
        _idleState = Animator.StringToHash("Idle");
        _climbFinishState = Animator.StringToHash("Ladder Climb Finish");
        _punchState = Animator.StringToHash("Punch");
        _slideState = Animator.StringToHash("Pole Grab");
        _slideFinishState = Animator.StringToHash("Pole Slide Finish");
        _moveState = Animator.StringToHash("Move");
        _moveSpeedId = Animator.StringToHash("Speed");
        _waypointDistanceId = Animator.StringToHash("Waypoint Distance");
        _waypointTypeId = Animator.StringToHash("Waypoint Type");
    }

    protected void OnAnimatorIK(int layer)
    {
        weapon.UpdateIK();
        animator.SetLookAtPosition(targetLookPoint);
        animator.SetLookAtWeight(lookWeight);
    }

    protected void Update()
    {
        _lastRightHandPosition = rightHand.position;
        _lastLeftHandPosition = leftHand.position;
        _lastRightFootPosition = rightFoot.position;
        _lastLeftFootPosition = leftFoot.position;
    }

    protected void LateUpdate()
    {
        float dir;

        // Weights move toward their targets at 5 per second and are clamped to 0..1, so a full
        // change from 0 to 1 takes 0.2 s.
        if (targetIkValue > ikWeight)
        {
            dir = 1;
        }
        else if (targetIkValue < ikWeight)
        {
            dir = -1;
        }
        else
        {
            dir = 0;
        }

        ikWeight += 5f * Time.deltaTime * dir;
        ikWeight = Mathf.Clamp(ikWeight, 0, 1);
        weapon.ikWeight = ikWeight;

        if (targetLookValue > lookWeight)
        {
            dir = 1;
        }
        else if (targetLookValue < lookWeight)
        {
            dir = -1;
        }
        else
        {
            dir = 0;
        }

        lookWeight += 5f * Time.deltaTime * dir;
        lookWeight = Mathf.Clamp(lookWeight, 0, 1);

        // With the animator disabled during movement, OnAnimatorIK does not run, so weapon IK is
        // updated here instead.
        if(!animator.enabled)
        {
            weapon.UpdateIK();
        }
    }
    
    /// <summary>
    /// Makes the character lay in position for aiming
    /// </summary>
    public void Aim(float direction)
    {
        // The aim clip is scrubbed, not played: an angle of 90 freezes it halfway through.
        animator.Play(_aimState, 0, direction / 180f);
        _aiming = true;
        _aimDirection = direction;
    }

    public void Idle()
    {
        animator.Play(_idleState);
    }

    public void SetMoveSpeed(float speed)
    {
        animator.SetFloat(_moveSpeedId, speed);
    }

    public void SetWaypointDistance(float distance)
    {
        animator.SetFloat(_waypointDistanceId, distance);
    }

    public void SetNextWaypointType(PlayerWaypointType type)
    {
        animator.SetInteger(_waypointTypeId, (int)type);
    }

    public void Shoot()
    {
        animator.Play(_recoilState);
    }

    public void Land()
    {
        _moveMomentum = 0f;
        animator.Play(_landState);
        character.playerSounds.PlaySound("player_land");
    }

    public void Run()
    {
        // Clearing the planted limb makes the next step count as a change and play its sound.
        _moveTransform = null;
    }

    /// <summary>
    /// Resets the rung counter and sets every limb's rung to the starting height.
    /// </summary>
    public void Climb(int height)
    {
        _moveTransform = null;
        _rungCount = 0;
        _lastRightHandHeight = height;
        _lastLeftHandHeight = height;
        _lastRightFootHeight = height;
        _lastLeftFootHeight = height;
    }

    /// <summary>
    /// Causes the character to punch
    /// </summary>
    public void Punch()
    {
        animator.Play(_punchState, 1);
    }

    /// <summary>
    /// Gets the movement of the character due to foot movement
    /// </summary>
    public float FootMove()
    {
        // Animation curves for each foot act as planting weights; the heavier foot is taken as
        // planted.
        float rf = animator.GetFloat("Right Foot");
        float lf = animator.GetFloat("Left Foot");

        Transform plantedFoot = _moveTransform;

        float result;
        float weight;

        if (rf > lf)
        {
            // The body advances by the distance the planted foot slid back since last frame,
            // scaled by its weight.
            result = (_lastRightFootPosition.x - rightFoot.position.x) * rf;
            weight = rf;
            plantedFoot = rightFoot;
        }
        else
        {
            result = (_lastLeftFootPosition.x - leftFoot.position.x) * lf;
            weight = lf;
            plantedFoot = leftFoot;
        }

        // A new planted foot plays that side's footstep sound.
        if(plantedFoot != _moveTransform)
        {
            if(plantedFoot == leftFoot)
            {
                character.playerSounds.PlaySound("player_footstep_left");
            }
            if (plantedFoot == rightFoot)
            {
                character.playerSounds.PlaySound("player_footstep_right");
            }
        }

        _moveTransform = plantedFoot;
        // Momentum decays faster the more firmly a foot is planted; e.g. momentum 10, weight 1, dt
        // 0.02 removes 4.
        _moveMomentum -= _moveMomentum * weight * Time.deltaTime * 20;

        // Continuing that example, momentum 6 gives 0.12, which wins over a foot slide of 0.05;
        // momentum is then stored back as 6 per second.
        result = Mathf.Max(_moveMomentum * Time.deltaTime, result);

        _moveMomentum = result / Time.deltaTime;

        return result;
    }

    public Vector3 ClimbPosition(Transform parent, float depth)
    {
        float lh = animator.GetFloat("Left Hand");
        float rh = animator.GetFloat("Right Hand");
        float lf = animator.GetFloat("Left Foot");
        float rf = animator.GetFloat("Right Foot");

        // The heavier hand is compared with the heavier foot, and the stronger of the two becomes
        // the anchoring limb.
        bool leftHandHeavier = lh > rh;
        bool leftFootHeavier = lf > rf;

        float handWeight = leftHandHeavier ? lh : rh;
        float footWeight = leftFootHeavier ? lf : rf;

        Transform bottomTransform = _moveTransform;
        int previousBottom;
        int newBottom;

        if (handWeight > footWeight)
        {
            if(leftHandHeavier)
            {
                previousBottom = _lastLeftHandHeight;

                if(bottomTransform != leftHand)
                {
                    // When a hand newly becomes the anchor, its height is rounded to a rung but
                    // never lowered below its last rung.
                    _lastLeftHandHeight = Mathf.Max(Mathf.RoundToInt(leftHand.position.y), _lastLeftHandHeight);
                }

                bottomTransform = leftHand;
                newBottom = _lastLeftHandHeight;
            }
            else
            {
                previousBottom = _lastRightHandHeight;

                if (bottomTransform != rightHand)
                {
                    _lastRightHandHeight = Mathf.Max(Mathf.RoundToInt(rightHand.position.y), _lastRightHandHeight);
                }

                bottomTransform = rightHand;
                newBottom = _lastRightHandHeight;
            }
        }
        else
        {
            if (leftFootHeavier)
            {
                previousBottom = _lastLeftFootHeight;

                if (bottomTransform != leftFoot)
                {
                    // Feet are lowered by 0.25 before rounding, so a foot at y 3.7 gives 3.45 and
                    // grips rung 3.
                    _lastLeftFootHeight = Mathf.Max(Mathf.RoundToInt(leftFoot.position.y - 0.25f), _lastLeftFootHeight);
                }

                bottomTransform = leftFoot;
                newBottom = _lastLeftFootHeight;
            }
            else
            {
                previousBottom = _lastRightFootHeight;

                if (bottomTransform != rightFoot)
                {
                    _lastRightFootHeight = Mathf.Max(Mathf.RoundToInt(rightFoot.position.y - 0.25f), _lastRightFootHeight);
                }

                bottomTransform = rightFoot;
                newBottom = _lastRightFootHeight;
            }
        }

        // A rise in the anchoring limb's rung counts as one rung climbed: sides alternate and a
        // sound argument starts at 0.5 and grows by 0.01 per rung.
        if(previousBottom != newBottom)
        {
            string soundName = null;

            if (_rungCount % 2 == 0)
            {
                soundName = "player_ladder_left";
            }
            else
            {
                soundName = "player_ladder_right";
            }

            character.playerSounds.PlaySound(soundName, false, 0f, 0.5f + (_rungCount * 0.01f), 0f, true, 1f);

            _rungCount++;
        }

        _moveTransform = bottomTransform;

        Vector3 inversePosition = parent.InverseTransformPoint(bottomTransform.position);
        Vector3 parentPosition = parent.position;

        // The body keeps the parent's x, is placed so the anchor's local offset sits on its rung
        // height but never below the parent's y, and takes the given depth; e.g. rung 5 and local
        // y 1.2 give 3.8.
        return new Vector3(parentPosition.x, Mathf.Max(parentPosition.y, (newBottom) - inversePosition.y), depth);
    }

    protected void OnLanded()
    {
    }

    
}
