/*
 * Kills any zombie that hits the trap, throwing it upward from the trap's position.
 */
using UnityEngine;

public class ZombieTrap : MonoBehaviour
{
	private void OnCollisionEnter(Collision c)
	{
		Zombie zombie = c.collider.GetComponent<Zombie>();
		if (!zombie)
		{
			return;
		}

		zombie.Kill(transform.position, Vector3.up * 5);
	}
}
