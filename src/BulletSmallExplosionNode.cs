/*
 * Spawns the small explosion effect at this node's position on each bullet activation, passing no
 * radius or force, then forwards the activation.
 */
using UnityEngine;

public class BulletSmallExplosionNode : BulletNode 
{
  protected override void OnActivated (Bullet b, Vector3 f)
  {
    Explosion.CreateExplosionEffectSmall(transform.position);
    base.OnActivated (b, f);
  }

  protected override void OnActivated (Bullet b, Vector3 f, RaycastHit h)
  {
    Explosion.CreateExplosionEffectSmall(transform.position);
    base.OnActivated (b, f, h);
  }
}
