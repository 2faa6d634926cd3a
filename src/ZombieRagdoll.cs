/*
 * Drives a zombie's ragdoll, which is built from sections. Each activation path first rebuilds the
 * joint-name map with Initialize, shows the object and unparents it, then gives the live zombie's
 * joints to every section. Reassemble tweens all sections back and destroys the ragdoll once each
 * has reported. Release destroys it at once, or waits until no section renderer is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieRagdoll : MonoBehaviour
{
	public ZombieRagdollSection[] sections;
	public Material burnMaterial;
	public Dictionary<string, ZombieRagdollJoint> joints { get; protected set; }

	public float recycleTime = 5;

	protected System.Action _reassembleCallback;
	protected int _reassembleCounter;

	public void Initialize()
	{
		// A new map is needed on each call: sections add joints by name, and reusing the old map
		// would throw on duplicate keys at the second activation.
		joints = new Dictionary<string, ZombieRagdollJoint>();
		for (int i = 0; i < sections.Length; ++i)
		{
			sections[i].Initialize(joints, burnMaterial);
		}
	}

	public void Activate(Dictionary<string, ZombieJoint> joints, Vector3 point, Vector3 force)
	{
		Initialize();

		gameObject.SetActive(true);
		transform.parent = null;

		// Each section returns the squared distance from the point to its nearest collider, and
		// only the closest section gets Hit. A section with no colliders returns infinity, which
		// never beats MaxValue, so the index stays 0.
		float closestSectionDistance = float.MaxValue;
		int closestSectionIndex = 0;

		for (int i = 0; i < sections.Length; ++i)
		{
			float distance = sections[i].Activate(joints, point, force);
			if (distance < closestSectionDistance)
			{
				closestSectionDistance = distance;
				closestSectionIndex = i;
			}
		}

		sections[closestSectionIndex].Hit(force);
	}

	public void Activate(Dictionary<string, ZombieJoint> joints)
	{
		Initialize();

		gameObject.SetActive(true);
		transform.parent = null;

		for (int i = 0; i < sections.Length; ++i)
		{
			sections[i].Activate(joints);
		}
	}

	public void Explode(Dictionary<string, ZombieJoint> joints, Vector3 point, float radius, float force)
	{
		Initialize();

		gameObject.SetActive(true);
		transform.parent = null;

		for (int i = 0; i < sections.Length; ++i)
		{
			sections[i].Explode(joints, point, radius, force);
		}
	}

	public void Reassemble(Dictionary<string, ZombieJoint> joints, System.Action callback)
	{
		gameObject.SetActive(true);

		_reassembleCallback = callback;
		// Resetting the count means only this round's section reports are counted.
		_reassembleCounter = 0;

		for (int i = 0; i < sections.Length; ++i)
		{
			sections[i].Reassemble(joints, OnSectionReassembled);
		}
	}

	public void Release()
	{
		// An inactive ragdoll is destroyed now; an active one stays until Recycle finds no section
		// on screen.
		if (!gameObject.activeSelf)
		{
			Destroy(gameObject);
		}
		else
		{
			StartCoroutine(Recycle());
		}
	}

	protected void OnSectionReassembled()
	{
		++_reassembleCounter;
		// The callback runs only after every section has reported; until then each report returns
		// early.
		if (_reassembleCounter < sections.Length)
		{
			return;
		}

		// The callback is cleared before it is invoked, so it runs at most once per Reassemble.
		var callback = _reassembleCallback;
		_reassembleCallback = null;
		if (callback != null)
		{
			callback();
		}

		Destroy(gameObject);
	}

	protected IEnumerator Recycle()
	{
		// Checks every half second, and also stops waiting if the object is deactivated.
		while (gameObject.activeSelf)
		{
			bool anySectionVisible = false;
			for (int i = 0; i < sections.Length; i++)
			{
				if (sections[i].skinnedRenderer.isVisible)
				{
					anySectionVisible = true;
					break;
				}
			}

			if (!anySectionVisible)
			{
				break;
			}

			yield return new WaitForSeconds(0.5f);
		}

		Destroy(gameObject);
	}
}
