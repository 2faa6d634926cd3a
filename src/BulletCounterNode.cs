/*
 * Swallows bullet activations until activateCount is reached: with 3, the first two stop here and
 * the third and every later one pass on.
 */
using UnityEngine;

public class BulletCounterNode : BulletNode 
{
  public int activateCount;

  protected int _activations;

  protected override void OnActivated (Bullet b, Vector3 force)
  {
    // Both overloads share this one counter.
    _activations++;

    if (_activations < this.activateCount)
    {
      return;
    }

    base.OnActivated (b, force);
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    _activations++;

    if (_activations < this.activateCount)
    {
      return;
    }

    base.OnActivated (b, force, h);
  }
}
