/// <summary>
/// A refill bought with a Currency: canPurchase compares the balance with the cost, and Purchase
/// spends the cost through Currency.Use and returns its result.
/// </summary>
public class CurrencyItem
{
	protected Currency _currency;

	public string name { get; protected set; }
	public int refillCost { get; protected set; }
	public bool canPurchase { get { return _currency.amount >= refillCost; } }

	public CurrencyItem(Currency currency, int cost, string n)
	{
		_currency = currency;
		refillCost = cost;
		name = n;
	}

	public virtual bool Purchase()
	{
		return _currency.Use(refillCost);
	}
}
