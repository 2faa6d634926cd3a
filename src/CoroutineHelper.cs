/*
 * Runs coroutines for code without a MonoBehaviour on an object made on first use and kept across
 * scene loads; if it gets destroyed, the next call makes another.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHelper : MonoBehaviour
{
	protected static CoroutineHelper _instance;

	public static Coroutine ExecuteCoroutine(IEnumerator routine)
	{
		if (!_instance)
		{
			GameObject go = new GameObject("CoroutineHelper");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<CoroutineHelper>();
		}
		return _instance.StartCoroutine(routine);
	}
}
