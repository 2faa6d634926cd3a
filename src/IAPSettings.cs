/*
 * Declares the serializable per-item purchase settings, the free-item settings and the store text,
 * plus the asset that holds both arrays. InAppPurchaseSettings.Load fetches that asset from
 * Resources at a fixed path, logging a warning and returning null when it is missing or of another
 * type.
 */
using UnityEngine;
using System;

[Serializable]
public class RetrievedInfo
{
	public string title;
	public string price;
	public string description;
	public string currencyCode;
}

[Serializable]
public class IAPItemSettings
{
	public string id;
	public string testIdentifier;
	public string iOSIdentifier;
	public string androidIdentifier;
	public string amazonIdentifier;
	public RetrievedInfo defaultSettings;
	public RetrievedInfo testSettings;
	public Sprite icon;
	public int amount;
	public bool consumable;
}

[Serializable]
public class FreebieItemSettings
{
	public string id;
	public FreebieType type;
	public string title;
	public string description;
	public string buyText;
	public Sprite icon;
	public int amount;
}

public class InAppPurchaseSettings : ScriptableObject
{
	/// <summary>
	/// Resources path without a file extension.
	/// </summary>
	public const string path = "IAP/IAPSettings";
	
	public IAPItemSettings[] items;
	public FreebieItemSettings[] freebies;
	
	public static InAppPurchaseSettings Load()
	{
		InAppPurchaseSettings settings = Resources.Load(path) as InAppPurchaseSettings;
		if(settings == null)
			Debug.LogWarning("No iap settings scriptable object!");
		return settings;
	}
}
