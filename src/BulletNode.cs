/*
 * Base for chainable bullet behaviours: Activate checks nodeEnabled and useCount and counts the
 * use. It then runs OnActivated at once or after activateDelay, and OnActivated passes the same
 * bullet and force to every attached node. Each entry point has two overloads, with and without
 * the collision's RaycastHit, and each one chains only to the matching overload downstream.
 * Subclasses add their effects by overriding OnActivated and calling base to keep the chain going.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class BulletNode : MonoBehaviour 
{
  public BulletNode[] attachedNodes;

  public float activateDelay;
  
  /// <summary>
  /// Only a positive value limits uses; the default -1 and 0 both mean unlimited. With 2, the third
  /// Activate returns early.
  /// </summary>
  public int useCount = -1;

  public bool defaultEnabled = true;

  [HideInInspector]
  public bool nodeEnabled;

  protected int _uses;
  
  protected virtual void Awake()
  {
    this.nodeEnabled = defaultEnabled;
  }

  public virtual void Activate(Bullet b, Vector3 force)
  {
    if (!this.nodeEnabled)
    {
      return;
    }

    if (useCount > 0 && _uses >= useCount)
    {
      return;
    }

    // The use is counted before any delay, so a delayed activation that has not run yet already
    // uses up its slot.
    _uses++;

    if (this.activateDelay > 0)
    {
      StartCoroutine(DelayedActivate(b, force));
    }
    else
    {
      OnActivated(b, force);
    }
  }

  public virtual void Activate(Bullet b, Vector3 force, RaycastHit h)
  {
    if (!this.nodeEnabled)
    {
      return;
    }

    if (useCount > 0 && _uses >= useCount)
    {
      return;
    }
    
    _uses++;

    if (this.activateDelay > 0)
    {
      StartCoroutine(DelayedActivate(b, force, h));
    }
    else
    {
      OnActivated(b, force, h);
    }
  }

  public virtual void PathIntersect(UIPointManager manager, RaycastHit h)
  {

  }

  protected virtual void OnActivated(Bullet b, Vector3 force)
  {
    ActivateAttachedNodes(b, force);
  }

  protected virtual void OnActivated(Bullet b, Vector3 force, RaycastHit h)
  {
    ActivateAttachedNodes(b, force, h);
  }

  protected virtual IEnumerator DelayedActivate(Bullet b, Vector3 force)
  {
    yield return new WaitForSeconds(this.activateDelay);
    OnActivated(b, force);
  }

  protected virtual IEnumerator DelayedActivate(Bullet b, Vector3 force, RaycastHit h)
  {
    yield return new WaitForSeconds(this.activateDelay);
    OnActivated(b, force, h);
  }

  protected virtual void ActivateAttachedNodes(Bullet b, Vector3 force)
  {
    for (int i=0; i<this.attachedNodes.Length; i++)
    {
      attachedNodes[i].Activate(b, force);
    }
  }

  protected virtual void ActivateAttachedNodes(Bullet b, Vector3 force, RaycastHit h)
  {
    for (int i=0; i<this.attachedNodes.Length; i++)
    {
      attachedNodes[i].Activate(b, force, h);
    }
  }
}
