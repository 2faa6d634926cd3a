/// <summary>
/// A stock of items bought with a currency, stored in the save file under the key and read at
/// construction; Purchase adds purchaseAmount only when the base purchase succeeds, Use takes one
/// while any remain, and every change saves at once.
/// </summary>
public class CollectableCurrencyItem : CurrencyItem
{
	protected SaveFile _file;
	protected string _key;

	public int amount { get; protected set; }
	public int purchaseAmount { get; protected set; }

	public CollectableCurrencyItem(SaveFile file, string key, Currency currency, int cost, int purchaseAmt, string n)
		: base(currency, cost, n)
	{
		_file = file;
		_key = key;
		purchaseAmount = purchaseAmt;
		amount = _file.GetInt(_key, 0);
	}

	public override bool Purchase()
	{
		if (!base.Purchase())
		{
			return false;
		}
		SetAmount(amount + purchaseAmount);
		return true;
	}

	public bool Use()
	{
		if (amount <= 0)
		{
			return false;
		}
		SetAmount(amount - 1);
		return true;
	}

	protected void SetAmount(int a)
	{
		amount = a;
		_file.SetInt(_key, amount);
		_file.Save();
	}
}
