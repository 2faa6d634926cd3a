/*
 * Gives the iOS store the same static surface as the other purchase backends, but every method
 * body is empty, so none of these methods stores settings or raises a callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GRInAppPurchaseIOS
{
	// Purchasing types
	public const bool allowRestoreTransactions = true;

	public static Action<List<LoadedIAPData>> OnRequestProducts;
	public static Action<string, string, string> OnPurchase;
	public static Action<bool> OnRestoreTransactions;
	
	protected static IAPItemSettings[] _itemSettings;
	
	//Initiation
	public static void Initialize(IAPItemSettings[] items)
	{
	}
	
	public static void UnInitialize()
	{
	}
	
	//Request products with options
	public static void RequestProductData()
	{		
	}
	
	//Purchase an item
	public static void PurchaseItem(IAPItem item)
	{
	}
	
	//Restore transactions
	public static void RestoreCompletedTransactions()
	{
	}
	
}
