// Stand-in for Prime31's Google Play billing event manager: raises the billing results on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABManager : MonoBehaviour
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string> queryInventoryFailedEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string, int> purchaseFailedEvent;
	public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static event Action<string> consumePurchaseFailedEvent;

	static GoogleIABManager _instance;

	static void Later(Action a)
	{
		if (_instance == null)
		{
			GameObject g = new GameObject("GoogleIABManager");
			DontDestroyOnLoad(g);
			_instance = g.AddComponent<GoogleIABManager>();
		}
		_instance.StartCoroutine(Run(a));
	}

	static IEnumerator Run(Action a)
	{
		yield return null;
		a();
	}

	internal static void QueryInventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s)
	{
		Later(() => { if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(p, s); });
	}

	internal static void PurchaseSucceeded(GooglePurchase p)
	{
		Later(() => { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); });
	}

	internal static void PurchaseFailed(string error, int response)
	{
		Later(() => { if (purchaseFailedEvent != null) purchaseFailedEvent(error, response); });
	}

	internal static void ConsumePurchaseSucceeded(GooglePurchase p)
	{
		Later(() => { if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(p); });
	}

	internal static void ConsumePurchaseFailed(string error)
	{
		Later(() => { if (consumePurchaseFailedEvent != null) consumePurchaseFailedEvent(error); });
	}
}
