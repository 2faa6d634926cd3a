// Stand-in for Prime31's GooglePurchase: a purchase record of the billing stand-in.
public class GooglePurchase
{
	public string productId { get; private set; }
	public string orderId { get; private set; }
	public string purchaseToken { get; private set; }
	public string originalJson { get; private set; }
	public string signature { get; private set; }

	public GooglePurchase(string sku, string order)
	{
		productId = sku;
		orderId = order;
		purchaseToken = "token-" + order;
		originalJson = "{\"orderId\":\"" + order + "\",\"productId\":\"" + sku + "\",\"purchaseState\":0,\"purchaseToken\":\"" + purchaseToken + "\"}";
		signature = "";
	}
}
