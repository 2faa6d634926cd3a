/// <summary>
/// Two direction choices, SURFACE_NORMAL as default 0 or REFLECT as 1.
/// </summary>
public enum BulletSpawnDirectionSetting
{
    SURFACE_NORMAL,REFLECT
}
