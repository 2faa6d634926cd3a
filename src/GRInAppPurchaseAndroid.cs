/*
 * Wraps the GoogleIAB plugin behind static callbacks for the rest of the game. Initialize stores
 * the item settings, subscribes six plugin events and starts the plugin with the key assembled
 * from its parts, and UnInitialize removes the same handlers. RequestProductData queries the
 * inventory by Android identifiers. The success handler turns SKU details into LoadedIAPData,
 * reports them through OnRequestProducts, then replays any owned purchases. Consumable purchases
 * are consumed first and reported only once consumption succeeds, while other purchases are
 * reported at once. Purchase and consume failures report OnPurchase with three nulls, and a query
 * failure reports a null product list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchaseAndroid
{
	// Purchasing types
	
	public const bool allowRestoreTransactions = false;

	//Android public key portions
	protected const string keyPart3 = "YOUR_GOOGLE_PLAY_KEY_PART_3";
	protected const string keyPart5 = "YOUR_GOOGLE_PLAY_KEY_PART_5";
	protected const string keyPart6 = "YOUR_GOOGLE_PLAY_KEY_PART_6";
	
	protected const string keyPart1 = "YOUR_GOOGLE_PLAY_KEY_PART_1";
	protected const string keyPart2 = "YOUR_GOOGLE_PLAY_KEY_PART_2";
	protected const string keyPart4 = "YOUR_GOOGLE_PLAY_KEY_PART_4";
	
	/// <summary>
	/// Removed from every product title in OnQueryInventorySuccessful.
	/// </summary>
	protected const string nameRemoval = "(Adventure Beaks)"; 
	
	public static Action<List<LoadedIAPData>> OnRequestProducts;
	public static Action<string, string, string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
	/// <summary>
	/// Set by Initialize and read by every lookup below, so Initialize must run before any query or
	/// purchase callback.
	/// </summary>
	protected static IAPItemSettings[] _itemSettings;
	
	//Initiation
	public static void Initialize(IAPItemSettings[] items)
	{
		_itemSettings = items;
		
		GoogleIABManager.queryInventorySucceededEvent += OnQueryInventorySuccessful;
		GoogleIABManager.queryInventoryFailedEvent += OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += OnConsumeFailed;

		// The key parts are joined in numeric order 1 to 6, not in declaration order.
		GoogleIAB.init(keyPart1 + keyPart2 + keyPart3 + keyPart4 + keyPart5 + keyPart6);
	}
	
	public static void UnInitialize()
	{
		GoogleIABManager.queryInventorySucceededEvent -= OnQueryInventorySuccessful;
		GoogleIABManager.queryInventoryFailedEvent -= OnQueryInventoryFailed;
		GoogleIABManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= OnPurchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= OnConsumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= OnConsumeFailed;
	}
	
	//Request products with options
	public static void RequestProductData()
	{
		string[] identifiers = new string[_itemSettings.Length];
		for(int i = 0; i < identifiers.Length; i++)
		{
			identifiers[i] = _itemSettings[i].androidIdentifier;
		}

		//Here is where the identifiers are requested
		GoogleIAB.queryInventory(identifiers);
	}
	
	//Purchase an item
	public static void PurchaseItem(IAPItem item)
	{
		if(string.IsNullOrEmpty(item.productIdentifier))
		{
			// Takes the same failure path as the plugin, so listeners get OnPurchase(null, null,
			// null) and the store is never called.
			OnPurchaseFailed("store item not loaded", 0);
			return;
		}
		GoogleIAB.purchaseProduct(item.productIdentifier);
	}
	
	//Restore transactions
	public static void RestoreCompletedTransactions()
	{
		// Nothing is queried here; listeners are simply told the restore succeeded.
		if(OnRestoreTransactions != null)
			OnRestoreTransactions(true);
	}
	
	//Callbacks
	protected static void OnQueryInventorySuccessful(List<GooglePurchase> purchases, List<GoogleSkuInfo> products)
	{
		List<LoadedIAPData> loadedIAPs = new List<LoadedIAPData>(products.Count);
		
		for(int i = 0; i < products.Count; i++)
		{
			GoogleSkuInfo p = products[i];
			LoadedIAPData d = new LoadedIAPData();
			d.productIdentifier = p.productId;
			d.title = p.title.Replace(nameRemoval, string.Empty);
			// Micros are divided by one million, so 1990000 becomes "1.99".
			d.price = ((float)p.priceAmountMicros / 1000000.0f).ToString();
			d.description = p.description;
			d.currencyCode = p.priceCurrencyCode;
			// buyText keeps the store's formatted price string.
			d.buyText = p.price;
			d.id = null;
			
			for(int j = 0; j < _itemSettings.Length; j++)
			{
				if(_itemSettings[j].androidIdentifier != d.productIdentifier)
					continue;
				
				d.id = _itemSettings[j].id;
				break;
			}
			// A product with no matching settings entry keeps a null id and is left out of the
			// list.
			if(!string.IsNullOrEmpty(d.id))
				loadedIAPs.Add(d);
		}
		
		if(OnRequestProducts != null)
			OnRequestProducts(loadedIAPs);
		
		// Owned purchases returned by the query are replayed after the product list is delivered,
		// so unconsumed consumables get consumed and other items are reported again.
		for(int i = 0; i < purchases.Count; i++)
		{
			OnPurchaseSucceeded(purchases[i]);
		}
	}

	protected static void OnQueryInventoryFailed(string error)
	{
		Debug.Log("Failed to retreive Android products: " + error);

		if (OnRequestProducts != null)
			OnRequestProducts(null);
	}
	
	protected static void OnPurchaseSucceeded(GooglePurchase purchase)
	{
		IAPItemSettings item = null;
		for(int i = 0; i < _itemSettings.Length; i++)
		{
			if(_itemSettings[i].androidIdentifier != purchase.productId)
				continue;
			
			item = _itemSettings[i];
			break;
		}
		
		// Purchases of products not in the settings are ignored.
		if(item == null)
			return;
		
		//Only for consumables
		if(item.consumable)
		{
			// The grant is deferred to OnConsumeSucceeded.
			GoogleIAB.consumeProduct(purchase.productId);
		}
		else
		{
			if(OnPurchase != null)
				OnPurchase(item.id, purchase.originalJson, purchase.signature);				
		}
	}
	
	protected static void OnPurchaseFailed(string error, int response)
	{
		Debug.Log("Failed to purchase Android product: " + error);

		if(OnPurchase != null)
			OnPurchase(null, null, null);
	}
	
	protected static void OnConsumeSucceeded(GooglePurchase purchase)
	{
		IAPItemSettings item = null;
		for(int i = 0; i < _itemSettings.Length; i++)
		{
			if(_itemSettings[i].androidIdentifier != purchase.productId)
				continue;
			
			item = _itemSettings[i];
			break;
		}
		
		if(OnPurchase != null)
			OnPurchase(item.id, purchase.originalJson, purchase.signature);
	}
	
	protected static void OnConsumeFailed(string error)
	{
		Debug.Log("Failed to consume Android product: " + error);

		if(OnPurchase != null)
			OnPurchase(null, null, null);
	}
}
