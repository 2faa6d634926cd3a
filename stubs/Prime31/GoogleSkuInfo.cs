// Stand-in for Prime31's GoogleSkuInfo: a product listing of the billing stand-in.
public class GoogleSkuInfo
{
	public string productId { get; private set; }
	public string title { get; private set; }
	public string description { get; private set; }
	public string price { get; private set; }
	public long priceAmountMicros { get; private set; }
	public string priceCurrencyCode { get; private set; }

	public GoogleSkuInfo(string sku, long micros)
	{
		productId = sku;
		title = "Gold Bars";
		description = "Gold Bars to spend in the game";
		priceAmountMicros = micros;
		priceCurrencyCode = "USD";
		price = "$" + (micros / 1000000m).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
	}
}
