/*
 * Connects the generic purchase layer to the game's gold. Initialize runs once: it subscribes to
 * product and purchase events, initializes GRInAppPurchase and caches the five gold items keyed
 * GOLD_0 to GOLD_4. A completed purchase adds the item's amount to the player's gold; for real
 * store items it also logs an analytics event and shows an alert. Every product or purchase event
 * then raises onRefresh.
 */
using UnityEngine;
using System;

public class SZ3IAP
{
	public const string goldIdBase = "GOLD_";
	public const int goldCount = 5;
	
	public static StoreItem[] gold { get; protected set; }
	
	public static bool initialized { get; protected set; }
	
	public static event Action onRefresh;
	
	public static void Initialize()
	{
		if(initialized)
			return;
		
		initialized = true;
		
		GRInAppPurchase.OnProductsRequested += OnProductsRequested;
		GRInAppPurchase.OnItemPurchased += OnItemPurchased;
		GRInAppPurchase.Initialize();
		
		gold = new StoreItem[goldCount];
		for(int i = 0; i < gold.Length; i++)
			gold[i] = GRInAppPurchase.items[goldIdBase + i];
	}
	
	protected static void OnProductsRequested(bool success)
	{
		if(onRefresh != null)
			onRefresh();
	}
	
	protected static void OnItemPurchased(StoreItem item, string receipt, string signature)
	{
		if(item != null)
		{
			_TEMP_Progress.progress.gold.Give(item.amount);
			
			IAPItem iap = item as IAPItem;
			if(iap != null)
			{
				SZ3Analytics.PurchaseEvent(iap.productIdentifier, Decimal.Parse(iap.price), iap.currencyCode, receipt, signature);
				
				EtceteraAndroid.showAlert("Purchase Complete", item.amount + " gold has been added!", "Continue");
			}
		}
			
		if(onRefresh != null)
			onRefresh();
	}
}
