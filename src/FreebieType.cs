/// <summary>
/// Three freebie kinds valued 0 to 2 in declaration order; the first is the default.
/// </summary>
public enum FreebieType
{
    FACEBOOK, TWITTER, VIDEO
}
