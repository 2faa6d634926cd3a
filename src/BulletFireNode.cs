/*
 * On a bullet hit, reports a flame collision at the bullet's position against the collider that
 * was hit.
 */
using UnityEngine;

public class BulletFireNode : BulletNode 
{

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    Flame.OnFlameCollision(b.transform.position, h.collider);
    base.OnActivated (b, force, h);
  }
}
