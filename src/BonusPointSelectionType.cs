/// <summary>
/// Four selection modes, most needed, least needed, all or random, valued 0 to 3.
/// </summary>
public enum BonusPointSelectionType
{
    MOSTNEEDED, LEASTNEEDED, ALL, RANDOM
}
