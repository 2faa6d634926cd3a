/*
 * Creates an explosion at the node's position with the set radius and force on each bullet
 * activation, then passes the activation on.
 */
using UnityEngine;

public class BulletExplosionNode : BulletNode 
{
  public float radius = 6;

  public float force = 100;

  /// <summary>
  /// The parameter is named f so that force still refers to the field.
  /// </summary>
  protected override void OnActivated (Bullet b, Vector3 f)
  {
    Explosion.CreateExplosion(transform.position, radius, force, null, null);
    base.OnActivated (b, f);
  }

  protected override void OnActivated (Bullet b, Vector3 f, RaycastHit h)
  {
    Explosion.CreateExplosion(transform.position, radius, force, null, null);
    base.OnActivated (b, f, h);
  }
}
