/*
 * Spawns a box-shaped flame at an offset from this node when it is activated. Only a negative
 * duration turns on turn tracking, and then Rewind removes a flame that was created during the
 * turn.
 */
using UnityEngine;

public class BoxFireNode : ConstructNode 
{
  public Vector3 firePosition;
  
  public Vector3 size;
  
  public float duration = 2;

  protected FlameBox _flame;

  protected FlameBox _flameLastTurn;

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

    // Frees the flame only when none existed at StartTurn and one exists now.
    if(_flameLastTurn != null || _flame == null)
    {
      return;
    }

    _flame.Free();
    _flame = null;
  }

  protected override void OnActivated ()
  {
    _flame = Flame.CreateBoxFlame(transform, firePosition, size, duration, true);
    base.OnActivated ();
  }
}
