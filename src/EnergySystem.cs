/*
 * Keeps a saved energy count that regains one point for each whole recharge period that has
 * passed, up to maxEnergy. The count and the recharge start time are stored under the key and
 * under key + "Time". Purchase refills for currency and writes the save file at once. Update
 * applies the elapsed charges.
 */
using System;
using UnityEngine;

public class EnergySystem
{
	protected SaveFile _file;
	protected string _key;
	protected int _rechargeSeconds;
	protected Currency _currency;
	protected DateTime _rechargeStart;

	public string name { get; protected set; }
	public int energy { get; protected set; }
	public int maxEnergy { get; protected set; }
	public int refillCost { get; protected set; }
	public bool energyEmpty { get { return energy <= 0; } }
	public bool energyFull { get { return energy >= maxEnergy; } }
	public TimeSpan rechargeTimer { get { return TimeSpan.FromSeconds(Math.Max(0, _rechargeSeconds - (DateTime.UtcNow - _rechargeStart).TotalSeconds)); } }

	public EnergySystem(SaveFile file, string key, int max, int rechargeSeconds, Currency currency, int cost, string n)
	{
		_file = file;
		_key = key;
		maxEnergy = max;
		_rechargeSeconds = rechargeSeconds;
		_currency = currency;
		refillCost = cost;
		name = n;
		energy = _file.GetInt(_key, max);
		_rechargeStart = _file.GetDateTime(_key + "Time", DateTime.UtcNow);
		Update();
	}

	public void Update()
	{
		if (energyFull)
		{
			return;
		}
		// Only whole periods count, and the start time moves forward by exactly those periods, so
		// the remainder carries over. For example, 250 s elapsed with 100 s periods gives 2
		// charges and leaves 50 s toward the next one.
		int charges = (int)((DateTime.UtcNow - _rechargeStart).TotalSeconds / _rechargeSeconds);
		if (charges > 0)
		{
			energy = Mathf.Min(energy + charges, maxEnergy);
			_rechargeStart = _rechargeStart.AddSeconds((double)charges * _rechargeSeconds);
		}
	}

	public void Use()
	{
		if (energyEmpty)
		{
			return;
		}
		if (energyFull)
		{
			// While energy is full the start time is not advanced, so recharging is timed from the
			// first point spent.
			_rechargeStart = DateTime.UtcNow;
		}
		energy--;
	}

	public void Give()
	{
		energy = Mathf.Min(energy + 1, maxEnergy);
	}

	public void Cheat()
	{
		energy = maxEnergy;
	}

	public bool Purchase()
	{
		if (_currency == null || !_currency.Use(refillCost))
		{
			return false;
		}
		Cheat();
		Save();
		_file.Save();
		return true;
	}

	public void Save()
	{
		_file.SetInt(_key, energy);
		_file.SetDateTime(_key + "Time", _rechargeStart);
	}
}
