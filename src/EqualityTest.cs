/*
 * A value-type bundle of an int, a GameObject, a float and a callback that can print each field,
 * run the callback, and increase the int.
 */
using System;
using UnityEngine;

public struct EqualityTest
{
	private int _integer;
	private GameObject _gameobject;
	private float _floatingPoint;
	private Action _callback;

	public EqualityTest(int i, GameObject g, float f, Action cb)
	{
		_integer = i;
		_gameobject = g;
		_floatingPoint = f;
		_callback = cb;
	}

	public void Log()
	{
		Debug.Log(_integer);
		Debug.Log(_gameobject);
		Debug.Log(_floatingPoint);
		Debug.Log(_callback);
		// The callback is optional, so Log only invokes it when one was supplied.
		if (_callback != null) _callback();
	}

	public void Increment()
	{
		_integer++;
	}
}
