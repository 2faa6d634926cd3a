/// <summary>
/// Three request kinds; NONE is last at 2, so the default value is LIFE_GIFT.
/// </summary>
public enum SZ3RequestType
{
    LIFE_GIFT,
    LIFE_REQUEST,
    NONE
}
