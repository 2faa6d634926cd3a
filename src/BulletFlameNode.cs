/*
 * On bullet activation, creates a capsule flame on this node's transform with no offset and zero
 * height, then passes the activation on.
 */
using UnityEngine;

public class BulletFlameNode : BulletNode 
{
  public float radius = 1;
  public float duration = -1;

  protected override void OnActivated (Bullet b, Vector3 force)
  {
    Flame.CreateCapsuleFlame(transform, Vector3.zero, radius, 0, duration, false);
    base.OnActivated (b, force);
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    Flame.CreateCapsuleFlame(transform, Vector3.zero, radius, 0, duration, false);
    base.OnActivated (b, force, h);
  }
}
