/*
 * Base for store entries that keeps each item's purchased flag in a shared file under the key id
 * plus "_purchased". The flag is read at construction, then written and saved on completion before
 * onPurchased subscribers are told.
 */
using UnityEngine;
using System;

public class StoreItem
{
	public event Action onPurchased = null;
	public string id { get; protected set; }
	public string title { get; protected set; }
	public string description { get; protected set; }
	public int amount { get; protected set; }
	public string buyText { get; protected set; }
	public Sprite icon { get; protected set; }
	public bool purchased { get; protected set; }
	public virtual bool available { get { return true; } }
	protected ObfuscatedFile _file;

	public StoreItem(ObfuscatedFile f, string i)
	{
		id = i;
		_file = f;
		purchased = _file.GetBool(id + "_purchased", false);
	}

	public virtual void Purchase() { }
	public virtual void PurchaseComplete()
	{
		purchased = true;
		_file.SetBool(id + "_purchased", purchased);
		_file.Save();
		if (onPurchased != null)
		{
			onPurchased();
		}
	}
}
