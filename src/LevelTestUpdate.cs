/*
 * Loads the level file from a Resources TextAsset and passes its bytes to success after a
 * one-second wait; the fail callback is never called.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelTestUpdate
{
	public const string testFilePath = "LevelTestUpdate/level_data";
		
	public static void LoadFile(Action<byte[]> success, Action fail)
	{
		CoroutineHelper.ExecuteCoroutine(DoLoadFile(success));
	}
	
	protected static IEnumerator DoLoadFile(Action<byte[]> callback)
	{
		TextAsset file = Resources.Load(testFilePath) as TextAsset;
		yield return new WaitForSeconds(1.0f); // just to simulate real time
		if(callback != null)
			callback(file.bytes);
	}
}
