/*
 * A construct node that bullet hits trigger: Hit applies the same enabled and use-limit gates as
 * Activate, activates the node, can finish the bullet, and plays a sound.
 */
using UnityEngine;
using System.Collections;

public class BulletActivationNode : ConstructNode
{
  public bool destroyBullet;

  public string sound;

  public void Hit(BulletHitInfo info)
  {
    if (!this.nodeEnabled)
      return;
    
    if (useCount > 0 && _uses >= useCount)
      return;
    
    _uses++;

    // The delayed path runs the parameterless coroutine, which calls OnActivated() once
    // activateDelay has passed.
    if (this.activateDelay > 0)
      StartCoroutine(DelayedActivate());
    else
      OnActivated(info.point, info.force);

    if (destroyBullet)
      info.bullet.Finish();

    SFXManager.PlaySound(sound);
  }

  protected virtual IEnumerator DelayedActivate(Vector3 position, Vector3 force)
  {
    yield return new WaitForSeconds(this.activateDelay);

    this.OnActivated(position, force);
  }
  
  public void OnActivated(Vector3 position, Vector3 force)
  {
    this.OnActivated();
  }
}
