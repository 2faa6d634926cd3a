/*
 * Hides its GameObject on activation and shows it again on Rewind if it was active when the turn
 * started.
 */
using UnityEngine;

public class DestroyNode : ConstructNode 
{
  protected bool _activeLastTurn;

  public override void StartTurn ()
  {
    base.StartTurn ();

    _activeLastTurn = gameObject.activeSelf;
  }

  public override void Rewind ()
  {
    base.Rewind ();

    if (_activeLastTurn == gameObject.activeSelf)
    {
      return;
    }

    gameObject.SetActive(_activeLastTurn);
  }

  protected override void OnActivated ()
  {
    // Base is not called, so attached nodes are not triggered.
    gameObject.SetActive(false);
  }
}
