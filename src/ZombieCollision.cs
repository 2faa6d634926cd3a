using UnityEngine;

// A collider of a zombie's body that shots, flames and explosions hit.
public class ZombieCollision : MonoBehaviour
{
	public Zombie zombie;

	protected void Awake()
	{
		if (zombie == null)
		{
			zombie = GetComponentInParent<Zombie>();
		}
	}

	public static Zombie GetZombie(Collider c)
	{
		ZombieCollision zc = c.GetComponent<ZombieCollision>();
		return zc != null ? zc.zombie : c.GetComponent<Zombie>();
	}

	public void Flame(Vector3 position)
	{
		zombie.Flame(position);
	}

	public void Kill(Vector3 position, Vector3 force)
	{
		zombie.Kill(position, force);
	}
}
