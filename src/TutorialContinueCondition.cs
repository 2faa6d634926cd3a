/// <summary>
/// Three conditions for continuing a tutorial: HOLD as default, RELEASE, EQUIP_POWERUP.
/// </summary>
public enum TutorialContinueCondition
{
    HOLD, RELEASE, EQUIP_POWERUP
}
