/*
 * Ends the bullet on activation, after triggering attached nodes, so the ones that run at once
 * still receive it unfinished.
 */
using UnityEngine;

public class BulletFinishNode : BulletNode 
{
  protected override void OnActivated (Bullet b, Vector3 force)
  {
    base.OnActivated (b, force);
    b.Finish();
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    base.OnActivated (b, force, h);
    b.Finish();
  }
}
