/*
 * On activation, sets nodeEnabled on each listed node to enabledValue, then triggers attached
 * nodes; each target's own Rewind restores its flag.
 */
using UnityEngine;

public class EnablerNode : ConstructNode 
{
  public ConstructNode[] enabledNodes;

  public bool enabledValue = true;

  protected override void OnActivated ()
  {
    for (int i=0; i<enabledNodes.Length; i++)
    {
      enabledNodes[i].nodeEnabled = enabledValue;
    }

    base.OnActivated ();
  }
}
