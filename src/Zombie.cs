/*
 * Takes one zombie through spawning, turns, death and revival. Spawn disables its colliders until
 * FinalizeSpawn, and StartTurn records whether it is active so Rewind can restore that. Any kill,
 * by shot, explosion or smash, creates a ragdoll copy, deactivates the zombie and reports to
 * onKilled. Revive has the ragdoll reassemble onto the joints and reactivates the zombie when that
 * is done, while ReleaseRagdoll destroys it. Every kill path checks dead first, so a zombie dies
 * only once.
 */
using System.Collections.Generic;
using UnityEngine;

public class Zombie : MonoBehaviour
{
	public Animator animator;
	public SkinnedMeshRenderer skinnedRenderer;
	public Material highlightMaterial;
	// Copied and thrown when the zombie dies; the copy is reassembled by Revive or released.
	public ZombieRagdoll ragdollPrefab;
	// Root of the bones the ragdoll copies its pose from, matched by name.
	public Transform skeleton;
	public Vector3 pointsOffset = new Vector3(0f, 3f, 0f);
	public int multiplier = 1;
	public int smashBonus = 1;
	public float reactionDistance = 8f;
	public float lookDistance = 6f;

	public System.Action<Zombie, int, Vector3> onKilled;

	public GridPoint point { get; protected set; }
	public ZombieRagdoll ragdoll { get; protected set; }
	public bool targeted { get; set; }
	public UIPointDisplay pointDisplay { get; set; }
	public bool dead { get; protected set; }
	public bool burning { get; protected set; }
	public float lookWeight { get; protected set; }

	/// <summary>
	/// Keyed by bone name; a later bone with the same name replaces an earlier one.
	/// </summary>
	protected Dictionary<string, ZombieJoint> _joints;
	protected Collider[] _colliders;
	protected Material _defaultMaterial;
	protected bool _highlighted;
	protected bool _activeLastTurn = true;
	protected Vector3 _lookTarget;

	protected void Awake()
	{
		// Goals and point pop-ups find zombies by their prefab's name.
		name = name.Replace("(Clone)", string.Empty);

		_joints = new Dictionary<string, ZombieJoint>();
		// Uses the zombie's own transform when no skeleton is set, and includes inactive bones.
		Transform[] bones = (skeleton != null ? skeleton : transform).GetComponentsInChildren<Transform>(true);
		for (int i = 0; i < bones.Length; i++)
		{
			_joints[bones[i].name] = new ZombieJoint(bones[i]);
		}

		_colliders = GetComponentsInChildren<Collider>();
		_defaultMaterial = skinnedRenderer.sharedMaterial;
	}

	public void Spawn(GridPoint p)
	{
		point = p;
		dead = false;
		burning = false;
		_activeLastTurn = true;
		SetColliders(false);
	}

	// Spawned zombies can only be hit once their spawn is confirmed for the coming turn.
	public void FinalizeSpawn()
	{
		SetColliders(true);
	}

	public void PlayIdle()
	{
		animator.Play("Idle");
	}

	public void PlayReverseSpawn()
	{
		SetColliders(false);
		animator.Play("Spawn Reverse");
	}

	public void StartTurn()
	{
		// Death only deactivates the zombie, so this lets Rewind bring back one killed during the
		// turn.
		_activeLastTurn = gameObject.activeSelf;
	}

	public void Rewind()
	{
		gameObject.SetActive(_activeLastTurn);
		HighlightMaterial(false);
		if (_activeLastTurn)
		{
			PlayIdle();
		}
	}

	public void Revive()
	{
		dead = false;
		burning = false;
		ragdoll.Reassemble(_joints, OnReassembled);
	}

	public void ReleaseRagdoll()
	{
		ragdoll.Release();
		ragdoll = null;
		Destroy(gameObject);
	}

	public void Recycle()
	{
		if (pointDisplay != null)
		{
			pointDisplay.Hide(null);
			pointDisplay = null;
		}
		Destroy(gameObject);
	}

	public void Flame(Vector3 position)
	{
		// Only a living zombie catches fire; when a burning zombie dies, all its ragdoll sections
		// are set fully burnt.
		if (!dead)
		{
			burning = true;
		}
	}

	public void Kill(Vector3 position, Vector3 force)
	{
		Kill(position, force, 0);
	}

	public void Explode(Vector3 position, float radius, float force)
	{
		if (dead)
		{
			return;
		}
		CreateRagdoll().Explode(_joints, position, radius, force);
		// Explosion kills give no bonus.
		Die(0, GetPointsPosition());
	}

	public void ExplosionReaction(Vector3 position)
	{
		if (!dead && (transform.position - position).sqrMagnitude < reactionDistance * reactionDistance)
		{
			animator.Play("Explosion Reaction");
		}
	}

	public Vector3 GetPointsPosition()
	{
		return transform.position + pointsOffset;
	}

	public void HighlightMaterial(bool highlighted)
	{
		_highlighted = highlighted;
		// Being targeted keeps the highlight on even when highlighted is false.
		skinnedRenderer.sharedMaterial = (_highlighted || targeted) ? highlightMaterial : _defaultMaterial;
	}

	// Shows targeting and drops the point pop-up of a zombie that is no longer targeted.
	public void UpdateHighlighted()
	{
		HighlightMaterial(_highlighted);
		if (!targeted && pointDisplay != null)
		{
			pointDisplay.Hide(null);
			pointDisplay = null;
		}
	}

	// The zombie looks at the nearest bullet in flight.
	public void LookAtNearestBullet(List<BulletBase> bullets)
	{
		Vector3 head = GetPointsPosition();
		// Starts at the look range squared, so only bullets closer than lookDistance count.
		float best = lookDistance * lookDistance;
		bool found = false;
		for (int i = 0; i < bullets.Count; i++)
		{
			Vector3 p = bullets[i].transform.position;
			float d = (p - head).sqrMagnitude;
			if (d < best)
			{
				best = d;
				_lookTarget = p;
				found = true;
			}
		}
		// The weight moves by 5 per second, so a full turn toward or away takes 0.2 seconds. With
		// no bullet in range, the last target is kept while the weight falls.
		lookWeight = Mathf.Clamp01(lookWeight + (found ? 5f : -5f) * Time.deltaTime);
	}

	protected void OnAnimatorIK(int layer)
	{
		animator.SetLookAtPosition(_lookTarget);
		animator.SetLookAtWeight(lookWeight);
	}

	// Struck by a moving level object: a smash kill, worth the bonus.
	protected void OnCollisionEnter(Collision c)
	{
		LevelPhysicsObject p = c.collider.GetComponent<LevelPhysicsObject>();
		// Only an object that reports itself moving kills; the push is 10 units along the line
		// from the object to the zombie.
		if (p != null && p.moving)
		{
			Vector3 from = c.collider.transform.position;
			Kill(from, (transform.position - from).normalized * 10f, smashBonus);
		}
	}

	protected void Kill(Vector3 position, Vector3 force, int bonus)
	{
		if (dead)
		{
			return;
		}
		CreateRagdoll().Activate(_joints, position, force);
		Die(bonus, GetPointsPosition());
	}

	protected ZombieRagdoll CreateRagdoll()
	{
		dead = true;
		ragdoll = Instantiate(ragdollPrefab, transform.position, transform.rotation);
		return ragdoll;
	}

	protected void Die(int bonus, Vector3 bonusPosition)
	{
		if (burning)
		{
			// Die relies on CreateRagdoll having run first, so ragdoll is set.
			for (int i = 0; i < ragdoll.sections.Length; i++)
			{
				ragdoll.sections[i].burnValue = 1f;
			}
		}

		HighlightMaterial(false);
		gameObject.SetActive(false);
		if (onKilled != null)
		{
			onKilled(this, bonus, bonusPosition);
		}
		// Cleared after the callback, so onKilled can still use the zombie's point display.
		pointDisplay = null;
	}

	protected void OnReassembled()
	{
		// Dropping the reference lets a later kill create a fresh ragdoll.
		ragdoll = null;
		gameObject.SetActive(true);
		PlayIdle();
	}

	protected void SetColliders(bool enabled)
	{
		for (int i = 0; i < _colliders.Length; i++)
		{
			_colliders[i].enabled = enabled;
		}
	}
}
