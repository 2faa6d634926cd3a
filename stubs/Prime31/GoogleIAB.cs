// Stand-in for Prime31's Google Play billing plugin: a store with a fixed price list that answers unpaid unless a test lets purchases succeed.
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
	public static bool testPurchasesSucceed;

	static readonly Dictionary<string, long> _prices = new Dictionary<string, long>
	{
		{ "GOLD_0", 990000 }, { "GOLD_1", 4990000 }, { "GOLD_2", 9990000 }, { "GOLD_3", 19990000 }, { "GOLD_4", 49990000 }
	};
	static readonly List<GooglePurchase> _owned = new List<GooglePurchase>();
	static int _orders;

	public static void init(string publicKey)
	{
		Debug.Log("GoogleIAB.init");
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> found = new List<GoogleSkuInfo>();
		foreach (string s in skus)
		{
			if (_prices.ContainsKey(s))
			{
				found.Add(new GoogleSkuInfo(s, _prices[s]));
			}
		}
		GoogleIABManager.QueryInventorySucceeded(new List<GooglePurchase>(_owned), found);
	}

	public static void purchaseProduct(string sku)
	{
		if (!_prices.ContainsKey(sku))
		{
			GoogleIABManager.PurchaseFailed("item unavailable", 4);
		}
		else if (!testPurchasesSucceed)
		{
			GoogleIABManager.PurchaseFailed("unpaid", 1);
		}
		else
		{
			GooglePurchase p = new GooglePurchase(sku, "GPA.test-" + ++_orders);
			_owned.Add(p);
			GoogleIABManager.PurchaseSucceeded(p);
		}
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase p = _owned.Find(o => o.productId == sku);
		if (p == null)
		{
			GoogleIABManager.ConsumePurchaseFailed("item not owned");
			return;
		}
		_owned.Remove(p);
		GoogleIABManager.ConsumePurchaseSucceeded(p);
	}
}
