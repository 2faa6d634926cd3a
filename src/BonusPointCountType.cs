/// <summary>
/// Two-value choice, NEEDED or AMOUNT, with NEEDED as default value 0.
/// </summary>
public enum BonusPointCountType
{
    NEEDED, AMOUNT
}
