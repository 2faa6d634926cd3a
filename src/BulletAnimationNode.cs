/*
 * Plays a named animator clip whenever a bullet activates this node, with or without a hit.
 */
using UnityEngine;

public class BulletAnimationNode : BulletNode 
{
  public Animator animator;

  public string clip;

  #region Protected Methods
  protected override void OnActivated (Bullet b, Vector3 force)
  {
    // Attached nodes are triggered before the clip starts.
    base.OnActivated (b, force);

    this.animator.Play(this.clip);
  }

  protected override void OnActivated (Bullet b, Vector3 force, RaycastHit h)
  {
    base.OnActivated (b, force, h);

    this.animator.Play(this.clip);
  }
  #endregion
}
