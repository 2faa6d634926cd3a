/*
 * Kills zombies that a bullet strikes, calling Flame first when lightZombieOnFire is set. During
 * path preview it tells the UI point manager to target any zombie the path crosses.
 */
using UnityEngine;

public class BulletZombieKillNode : BulletNode 
{
  public bool lightZombieOnFire;

  public override void PathIntersect (UIPointManager manager, RaycastHit h)
  {
    base.PathIntersect (manager, h);

    ZombieCollision zc = h.collider.GetComponent<ZombieCollision>();

    if (!zc)
    {
      return;
    }

    manager.TargetZombie(zc.zombie);
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    // Colliders without a ZombieCollision still pass the activation on.
    ZombieCollision zc = h.collider.GetComponent<ZombieCollision>();

    if (zc)
    {
      if (lightZombieOnFire)
      {
        zc.Flame(b.transform.position);
      }

      zc.Kill(b.transform.position, force);
    }

    base.OnActivated(b, force, h);
  }
}
