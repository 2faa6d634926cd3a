/*
 * Holds one Facebook user's id, names and picture, filled from dictionaries that may carry only
 * some fields. Refresh merges new values over the old ones, and starts a picture download through
 * SZ3Facebook.imageManager when the URL changes. It then raises onRefresh. The image arrives later
 * and raises onRefresh again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SZ3FacebookUser
{
	// -- Events --
	public event Action onRefresh = null;

	// -- Properties --
	public string id { get; protected set; }
	public string firstName { get; protected set; }
	public string lastName { get; protected set; }
	public string fullName { get; protected set; }
	public Sprite image { get; protected set; }
	public bool initialized { get; protected set; }
	protected string _pictureUrl = null;

	// -- Constructors --
	public SZ3FacebookUser()
	{
	}
	public SZ3FacebookUser(Dictionary<string, object> data)
	{
		Refresh(data);
	}

	// -- Interface --
	public void Refresh(Dictionary<string, object> data)
	{
		// Fields missing from the data keep their values, so partial user data can be applied.
		string first = Read(data, "first_name");
		string name = Read(data, "name");
		id = Read(data, "id") ?? id;
		lastName = Read(data, "last_name") ?? lastName;
		// Order: the given first name, then the one already held, then the first word of the full
		// name, so a name "X Y" alone gives "X".
		firstName = first ?? firstName ?? (name == null ? null : name.Split(' ')[0]);
		// A given full name wins. Otherwise a new first name rebuilds it with the current last
		// name, trimmed so that a null last name leaves just the first name.
		fullName = name ?? (first == null ? fullName : (first + " " + lastName).Trim());
		// Counts as initialized once any id is known.
		initialized = id != null;
		object picture;
		if (data.TryGetValue("picture", out picture) && picture is Dictionary<string, object>)
		{
			// The URL sits under picture.data.url; Read returns null when data is absent or isn't
			// a dictionary.
			string url = Read(((Dictionary<string, object>)picture)["data"] as Dictionary<string, object>, "url");
			// Only a new, non-empty URL starts a download.
			if (!string.IsNullOrEmpty(url) && url != _pictureUrl)
			{
				_pictureUrl = url;
				SZ3Facebook.imageManager.GetImage(url, OnImageLoaded);
			}
		}
		if (onRefresh != null)
		{
			onRefresh();
		}
	}

	// -- Helpers --
	protected static string Read(Dictionary<string, object> data, string key)
	{
		object value;
		return data != null && data.TryGetValue(key, out value) ? value as string : null;
	}
	protected void OnImageLoaded(Sprite loadedImage)
	{
		image = loadedImage;
		if (onRefresh != null)
		{
			onRefresh();
		}
	}
}
