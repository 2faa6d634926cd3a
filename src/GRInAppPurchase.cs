using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchase
{
	// -- Events --
	public static event Action<bool> OnProductsRequested = null;
	public static event Action<bool> OnTransactionsRestored = null;
	public static event Action<StoreItem, string, string> OnItemPurchased = null;

	// -- Properties --
	public const string iapFileName = "coreyFeldman";
	public static bool initialized { get; protected set; }
	public static bool itemsLoaded { get; protected set; }
	public static bool loadingItems { get; protected set; }
	public static bool purchasingItem { get; protected set; }
	public static Dictionary<string, StoreItem> items { get; protected set; }
	protected static InAppPurchaseSettings _settings = null;
	protected static ObfuscatedFile _file = null;
	public static bool allowRestoreTransactions { get { return false; } }

	// -- Interface --
	public static void Initialize()
	{
		if (initialized)
		{
			return;
		}
		initialized = true;
		_file = new ObfuscatedFile(iapFileName);
		_settings = InAppPurchaseSettings.Load();
		items = new Dictionary<string, StoreItem>(_settings.items.Length);
		for (int i = 0; i < _settings.items.Length; i++)
		{
			items.Add(_settings.items[i].id, new IAPItem(_file, _settings.items[i]));
		}
		for (int i = 0; i < _settings.freebies.Length; i++)
		{
			items.Add(_settings.freebies[i].id, new FreebieItem(_file, _settings.freebies[i]));
		}

		#if UNITY_ANDROID

		GRInAppPurchaseAndroid.OnRequestProducts = OnRequestProducts;
		GRInAppPurchaseAndroid.OnPurchase = OnPurchase;
		GRInAppPurchaseAndroid.OnRestoreTransactions = OnRestoreTransactions;
		GRInAppPurchaseAndroid.Initialize(_settings.items);

		#endif

		LoadItems();
	}
	public static void LoadItems()
	{
		if (itemsLoaded)
		{
			return;
		}
		if (loadingItems)
		{
			return;
		}
		loadingItems = true;
		GRInAppPurchaseAndroid.RequestProductData();
	}
	public static void PurchaseIAPItem(IAPItem item)
	{
		if (purchasingItem)
		{
			return;
		}
		purchasingItem = true;
		GRInAppPurchaseAndroid.PurchaseItem(item);
	}
	public static void GetFreebie(FreebieItem item)
	{
		if (purchasingItem)
		{
			return;
		}
		purchasingItem = true;
		if (item != null)
		{
			OnPurchase(item.id, null, null);
		}
		else
		{
			OnPurchase(null, null, null);
		}
	}
	public static void RestoreTransactions()
	{
		GRInAppPurchaseAndroid.RestoreCompletedTransactions();
	}

	// -- Helpers --
	protected static void OnRequestProducts(List<LoadedIAPData> data)
	{
		loadingItems = false;
		if (data != null)
		{
			itemsLoaded = true;
			for (int i = 0; i < data.Count; i++)
			{
				(items[data[i].id] as IAPItem).OnDataLoaded(data[i]);
			}
		}
		if (OnProductsRequested != null)
		{
			OnProductsRequested(itemsLoaded);
		}
	}
	protected static void OnPurchase(string id, string receipt, string signature)
	{
		bool purchaseOverride = purchasingItem;
		purchasingItem = false;
		if (string.IsNullOrEmpty(id) || !items.ContainsKey(id))
		{
			if (OnItemPurchased != null)
			{
				OnItemPurchased(null, receipt, signature);
			}
			return;
		}
		IAPItem iapItem = items[id] as IAPItem;
		if (iapItem != null && iapItem.purchased && !iapItem.consumable && !purchaseOverride)
		{
			return;
		}
		items[id].PurchaseComplete();
		if (OnItemPurchased != null)
		{
			OnItemPurchased(items[id], receipt, signature);
		}
	}
	protected static void OnRestoreTransactions(bool success)
	{
		if (OnTransactionsRestored != null)
		{
			OnTransactionsRestored(success);
		}
	}
}
