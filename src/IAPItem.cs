/// <summary>
/// Paid store product that starts from bundled default text and price, then overlays each non-empty
/// field the store returns in OnDataLoaded; a null or empty field keeps its default. It is offered
/// only after that load, and a non-consumable one is hidden once owned. buyText starts as currency
/// code followed by price, so "USD" and "0.99" give "USD0.99", until the store sends its own.
/// Purchase hands off to GRInAppPurchase.
/// </summary>
public class IAPItem : StoreItem
{
	public string productIdentifier { get; protected set; }
	public string price { get; protected set; }
	public string currencyCode { get; protected set; }
	public bool consumable { get; protected set; }
	protected bool _loaded = false;
	public override bool available { get { return _loaded && (consumable || !purchased); } }

	public IAPItem(ObfuscatedFile f, IAPItemSettings settings)
		: base(f, settings.id)
	{
		title = settings.defaultSettings.title;
		price = settings.defaultSettings.price;
		description = settings.defaultSettings.description;
		currencyCode = settings.defaultSettings.currencyCode;
		amount = settings.amount;
		icon = settings.icon;
		consumable = settings.consumable;
		buyText = currencyCode + price;
		_loaded = false;
	}

	public void OnDataLoaded(LoadedIAPData data)
	{
		if (!string.IsNullOrEmpty(data.productIdentifier))
		{
			productIdentifier = data.productIdentifier;
		}
		if (!string.IsNullOrEmpty(data.title))
		{
			title = data.title;
		}
		if (!string.IsNullOrEmpty(data.price))
		{
			price = data.price;
		}
		if (!string.IsNullOrEmpty(data.description))
		{
			description = data.description;
		}
		if (!string.IsNullOrEmpty(data.currencyCode))
		{
			currencyCode = data.currencyCode;
		}
		if (!string.IsNullOrEmpty(data.buyText))
		{
			buyText = data.buyText;
		}
		_loaded = true;
	}
	
	public override void Purchase()
	{
		GRInAppPurchase.PurchaseIAPItem(this);
	}
}
