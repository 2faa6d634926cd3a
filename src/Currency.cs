/*
 * An amount of currency kept in the save file under the key; Give caps at maxAmount, Use refuses
 * more than is held, and each change saves and raises onAmountChanged.
 */
using System;
using UnityEngine;

public class Currency
{
	public event Action onAmountChanged;

	protected SaveFile _file;
	protected string _key;

	public string name { get; protected set; }
	public int maxAmount { get; protected set; }
	public int amount { get; protected set; }

	public Currency(SaveFile file, string key, int max, string n)
	{
		_file = file;
		_key = key;
		maxAmount = max;
		name = n;
		Reload();
	}

	public void Reload()
	{
		amount = _file.GetInt(_key, 0);
	}

	public void Save()
	{
		_file.SetInt(_key, amount);
		_file.Save();
	}

	public void CopyFrom(Currency c)
	{
		// Unlike Give and Use, this neither saves nor raises onAmountChanged.
		amount = c.amount;
	}

	public void Give(int a)
	{
		// Example: max 99, amount 95, Give(10) leaves 99.
		SetAmount(Mathf.Min(amount + a, maxAmount));
	}

	public bool Use(int a)
	{
		if (a > amount)
		{
			return false;
		}
		SetAmount(amount - a);
		return true;
	}

	protected void SetAmount(int a)
	{
		amount = a;
		Save();
		if (onAmountChanged != null)
		{
			onAmountChanged();
		}
	}
}
