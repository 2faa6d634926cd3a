/// <summary>
/// A currency item whose price rises with use; for example, a base of 10, an increment of 5 and 2
/// uses cost 20.
/// </summary>
public class IncrementalCurrencyItem : CurrencyItem
{
	public int increment { get; protected set; }

	public IncrementalCurrencyItem(Currency currency, int baseCost, int inc, string n)
		: base(currency, baseCost, n)
	{
		increment = inc;
	}

	public int GetTotalRefillCost(int used)
	{
		return refillCost + increment * used;
	}

	public bool Purchase(int used)
	{
		return _currency.Use(GetTotalRefillCost(used));
	}
}
