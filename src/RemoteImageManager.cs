/*
 * Downloads each image URL once and shares the result. GetImage answers at once from the sprite
 * cache, joins a download already under way, or starts a coroutine. The coroutine loads the
 * texture, caches a centred sprite and calls every waiting callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class RemoteImageManager
{
	// -- Properties --
	protected Dictionary<string, Sprite> _images = new Dictionary<string, Sprite>();
	protected Dictionary<string, List<Action<Sprite>>> _waiting = new Dictionary<string, List<Action<Sprite>>>();

	// -- Interface --
	public void GetImage(string url, Action<Sprite> callback)
	{
		Sprite image;
		if (_images.TryGetValue(url, out image))
		{
			callback(image);
			return;
		}
		List<Action<Sprite>> waiting;
		if (_waiting.TryGetValue(url, out waiting))
		{
			waiting.Add(callback);
			return;
		}
		_waiting[url] = new List<Action<Sprite>> { callback };
		CoroutineHelper.ExecuteCoroutine(LoadImage(url));
	}

	// -- Helpers --
	protected IEnumerator LoadImage(string url)
	{
		WWW www = new WWW(url);
		yield return www;
		List<Action<Sprite>> waiting = _waiting[url];
		// The waiting entry is removed before the error check. After a failed download its
		// callbacks are never called, and a later GetImage starts a new download.
		_waiting.Remove(url);
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("Couldn't load image " + url + ": " + www.error);
			yield break;
		}
		Texture2D texture = www.texture;
		Sprite image = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		_images[url] = image;
		for (int i = 0; i < waiting.Count; i++)
		{
			waiting[i](image);
		}
	}
}
