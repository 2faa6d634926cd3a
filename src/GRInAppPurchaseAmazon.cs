/*
 * Exposes the same callbacks and entry points as a store bridge, but only
 * RestoreCompletedTransactions acts: it reports success at once, while the other methods return
 * without invoking any callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchaseAmazon : MonoBehaviour
{
	public static Action<List<LoadedIAPData>> OnRequestProducts = null;
	public static Action<string, string, string> OnPurchase = null;
	public static Action<bool> OnRestoreTransactions = null;
	protected static IAPItemSettings[] _itemSettings = null;
	public const bool allowRestoreTransactions = false;
	private static bool _itemsLoaded = false;

	public static void Initialize(IAPItemSettings[] items) { }
	public static void UnInitialize() { }
	public static void RequestProductData() { }
	public static void PurchaseItem(IAPItem item) { }
	public static void RestoreCompletedTransactions()
	{
		if (OnRestoreTransactions != null)
		{
			OnRestoreTransactions(true);
		}
	}
}
