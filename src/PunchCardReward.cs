/// <summary>
/// Pairs a currency with an amount; Give passes the amount to that currency.
/// </summary>
public class PunchCardReward
{
	public Currency currency { get; protected set; }
	public int amount { get; protected set; }

	public PunchCardReward(Currency c, int a)
	{
		currency = c;
		amount = a;
	}

	public void Give()
	{
		currency.Give(amount);
	}
}
