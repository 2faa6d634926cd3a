/*
 * Creates a capsule flame at firePosition on activation. Only a negative duration turns on turn
 * tracking, and then Rewind frees a flame that was absent at StartTurn but exists now.
 */
using UnityEngine;

public class CapsuleFireNode : ConstructNode 
{
  public Vector3 firePosition;

  public float radius = 6;

  public float height;

  public float duration = 2;

  protected FlameCapsule _flame;

  protected FlameCapsule _flameLastTurn;

  #region Protected Methods
  public override void StartTurn ()
  {
    base.StartTurn ();

    if (duration >= 0)
    {
      return;
    }

    _flameLastTurn = _flame;
  }

  public override void Rewind ()
  {
    base.Rewind ();

    if (duration >= 0)
    {
      return;
    }

    if(_flameLastTurn != null || _flame == null)
    {
      return;
    }

    _flame.Free();
  }

  protected override void OnActivated ()
  {
    _flame = Flame.CreateCapsuleFlame(transform, firePosition, radius, height, duration, false);
    base.OnActivated ();
  }
  #endregion
}
