using UnityEngine;

/// <summary>
/// This is a value type, so copies are independent. By default terminate is false and both times
/// are zero.
/// </summary>
public struct BulletMovePoint
{
    public Vector3 start;
    public Vector3 end;//end == start if !hit
    public Vector3 velocity;
    public float startTime;
    public float endTime;
    public RaycastHit hit;//hit == default(RaycastHit) if !hit
    public bool terminate;//terminate == true = this is the final BulletMovePoint, nothing should happen after this one
}
