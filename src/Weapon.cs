/*
 * Tracks one weapon's shots and turn cooldown from a WeaponSettings asset. Fire hands out the
 * bullet prefab when the weapon is available and starts the cooldown, and PassTurn counts it down.
 */
using UnityEngine;

public class Weapon
{
	// Fields ////////////////////////////////////////////////////////////
	protected WeaponSettings _settings;
	protected int _shotsRemaining;
	protected int _turnCooldown;

	// Constructors //////////////////////////////////////////////////////
	public Weapon(WeaponSettings s)
	{
		_settings = s;
		_turnCooldown = 0;
		_shotsRemaining = _settings.shots;
	}

	// Properties ////////////////////////////////////////////////////////
	public int shotsRemaining {get {return _shotsRemaining;}}
	public int turnCooldown {get {return _turnCooldown;}}
	public string weaponName {get {return _settings.weaponName;}}
	public Bullet bulletPrefab {get {return _settings.bulletPrefab;}}
	/// <summary>
	/// A shots setting below zero never reaches zero when decremented, so such a weapon never runs
	/// out.
	/// </summary>
	public bool available {get {return _turnCooldown <= 0 && _shotsRemaining != 0;}}

	// Methods (Public) //////////////////////////////////////////////////
	public Bullet Fire()
	{
		if (!available) return null;
		// With cooldown 1, Fire sets 2, so the weapon is available again only after two PassTurn
		// calls.
		_turnCooldown = _settings.cooldown + 1;
		_shotsRemaining--;
		return _settings.bulletPrefab;
	}

	public void PassTurn()
	{
		_turnCooldown--;
	}
}

public class WeaponSettings : ScriptableObject
{
	// Serialized Data ///////////////////////////////////////////////////
	public string weaponName;
	public Bullet bulletPrefab;
	public int cooldown;
	public int shots;
}
