/// <summary>
/// Four tutorial actions valued 0 to 3, with DISABLE_FIRING as the default.
/// </summary>
public enum TutorialAction
{
    DISABLE_FIRING, DISABLE_AIMING, DISABLE_HUD, GIVE_POWERUP
}
