/*
 * Keeps string pairs in memory and stores them in one binary file under Unity's persistent data
 * folder. The name constructor loads that file if it exists, setters change only memory, and Save
 * writes everything back. Typed accessors store each value as text and parse it when read, so
 * reading a key as another type than it was written with can throw. Encode and Decode let
 * subclasses transform the whole file's bytes; here both return them unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SaveFile
{
	protected Dictionary<string, string> _values = new Dictionary<string, string>();
	/// <summary>
	/// Null with the parameterless constructor, and then Save does nothing.
	/// </summary>
	protected string _path;

	public SaveFile()
	{
	}

	public SaveFile(string name)
	{
		_path = Path.Combine(Application.persistentDataPath, name);
		if (!File.Exists(_path))
		{
			return;
		}
		// The format is the one Save writes: an Int32 count, then each key and value as
		// length-prefixed strings; a repeated key keeps its last value.
		using (BinaryReader r = new BinaryReader(new MemoryStream(Decode(File.ReadAllBytes(_path)))))
		{
			for (int n = r.ReadInt32(); n > 0; n--)
			{
				_values[r.ReadString()] = r.ReadString();
			}
		}
	}

	protected virtual byte[] Encode(byte[] data)
	{
		return data;
	}

	protected virtual byte[] Decode(byte[] data)
	{
		return data;
	}

	public virtual void Save()
	{
		if (_path == null)
		{
			return;
		}
		MemoryStream m = new MemoryStream();
		using (BinaryWriter w = new BinaryWriter(m))
		{
			w.Write(_values.Count);
			foreach (KeyValuePair<string, string> kv in _values)
			{
				w.Write(kv.Key);
				w.Write(kv.Value);
			}
		}
		Directory.CreateDirectory(Path.GetDirectoryName(_path));
		File.WriteAllBytes(_path, Encode(m.ToArray()));
	}

	public virtual string GetString(string key, string returnDefault = null)
	{
		string str;
		return _values.TryGetValue(key, out str) ? str : returnDefault;
	}

	public virtual void SetString(string key, string val)
	{
		// A null value is ignored, and the key keeps any old value.
		if (val != null)
		{
			_values[key] = val;
		}
	}

	public virtual int GetInt(string key, int returnDefault = 0)
	{
		string str = GetString(key);
		return str == null ? returnDefault : int.Parse(str);
	}

	public virtual void SetInt(string key, int val)
	{
		SetString(key, val.ToString());
	}

	public virtual long GetLong(string key, long returnDefault = 0)
	{
		string str = GetString(key);
		return str == null ? returnDefault : long.Parse(str);
	}

	public virtual void SetLong(string key, long val)
	{
		SetString(key, val.ToString());
	}

	public virtual float GetFloat(string key, float returnDefault = 0)
	{
		string str = GetString(key);
		return str == null ? returnDefault : float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
	}

	public virtual void SetFloat(string key, float val)
	{
		// Invariant culture is used for both writing and reading, so 1.5 is stored as "1.5"
		// whatever the device's locale.
		SetString(key, val.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	public virtual uint GetUInt(string key, uint returnDefault = 0)
	{
		string str = GetString(key);
		return str == null ? returnDefault : uint.Parse(str);
	}

	public virtual void SetUInt(string key, uint val)
	{
		SetString(key, val.ToString());
	}

	public virtual bool GetBool(string key, bool returnDefault = false)
	{
		string str = GetString(key);
		return str == null ? returnDefault : bool.Parse(str);
	}

	public virtual void SetBool(string key, bool val)
	{
		SetString(key, val.ToString());
	}

	public virtual DateTime GetDateTime(string key, DateTime returnDefault)
	{
		string str = GetString(key);
		// Read back from the tick count that SetDateTime stores; the Kind is not kept and comes
		// back as Unspecified.
		return str == null ? returnDefault : new DateTime(long.Parse(str));
	}

	public virtual void SetDateTime(string key, DateTime val)
	{
		SetString(key, val.Ticks.ToString());
	}
}
