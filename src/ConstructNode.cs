/*
 * Base for chained level pieces: Activate checks nodeEnabled and useCount, counts the use, then
 * runs OnActivated at once or after activateDelay. OnActivated activates every attached node.
 * StartTurn snapshots the use count and the enabled flag, and Rewind restores them.
 */
using System.Collections;
using UnityEngine;

public abstract class ConstructNode : MonoBehaviour 
{
  public ConstructNode[] attachedNodes;

  public float activateDelay;
 
  public int useCount = -1;

  public bool defaultEnabled = true;

  [HideInInspector]
  public bool nodeEnabled;

  protected int _uses;

  protected int _usesLastTurn;

  protected bool _nodeEnabledLastTurn;

  protected virtual void Awake()
  {
    this.nodeEnabled = defaultEnabled;
  }

  public virtual void Activate()
  {
    if (!this.nodeEnabled)
    {
      return;
    }

    // A useCount of 0, or the default -1, means unlimited uses.
    if (useCount > 0 && _uses >= useCount)
    {
      return;
    }

    // The use is charged before the delay, so a delayed activation counts as soon as it is
    // requested.
    _uses++;

    if (this.activateDelay > 0)
    {
      StartCoroutine(DelayedActivate());
    }
    else
    {
      OnActivated();
    }
  }

  public virtual void StartTurn()
  {
    _usesLastTurn = _uses;
    _nodeEnabledLastTurn = nodeEnabled;
  }

  public virtual void Rewind()
  {
    _uses = _usesLastTurn;
    nodeEnabled = _nodeEnabledLastTurn;
  }

  protected virtual void OnActivated()
  {
    ActivateAttachedNodes();
  }

  protected virtual void ActivateAttachedNodes()
  {
    for (int i=0; i<this.attachedNodes.Length; i++)
    {
      attachedNodes[i].Activate();
    }
  }

  protected virtual IEnumerator DelayedActivate()
  {
    yield return new WaitForSeconds(this.activateDelay);
    OnActivated();
  }
}
