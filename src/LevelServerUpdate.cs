/*
 * Downloads the level file with WWW in a coroutine and hands its bytes to success, or logs and
 * calls fail when the request reports an error; either callback may be null.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelServerUpdate
{
	public const string serverURL = "https://s3.amazonaws.com/levels.example/level_data.bytes";
	
	public static void LoadFile(Action<byte[]> success, Action fail)
	{
		CoroutineHelper.ExecuteCoroutine(DoLoadFile(success, fail));
	}
	
	protected static IEnumerator DoLoadFile(Action<byte[]> success, Action fail)
	{
		WWW download = new WWW(serverURL);
		yield return download;
		
		if(!String.IsNullOrEmpty(download.error))
		{
			Debug.LogWarning("Failed to download level file: " + download.error);
			
			if(fail != null)
				fail();
			
			yield break;
		}
		
		if(success != null)
			success(download.bytes);
	}
}
