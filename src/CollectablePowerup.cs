/// <summary>
/// A collectable item with a display name and description; the display name also becomes the base
/// name.
/// </summary>
public class CollectablePowerup : CollectableCurrencyItem
{
	public string displayName { get; protected set; }
	public string description { get; protected set; }

	public CollectablePowerup(SaveFile file, string key, Currency currency, int cost, int purchaseAmt, string dName, string desc)
		: base(file, key, currency, cost, purchaseAmt, dName)
	{
		displayName = dName;
		description = desc;
	}
}
