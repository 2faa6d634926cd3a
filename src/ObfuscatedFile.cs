/*
 * Saves file bytes XORed with a position-dependent byte and stored as Base64 ASCII text. Decode
 * undoes both steps, because XOR undoes itself. Scramble changes the passed array in place.
 */
using System;

public class ObfuscatedFile : SaveFile
{
	public ObfuscatedFile(string name)
		: base(name)
	{
	}

	protected override byte[] Encode(byte[] data)
	{
		return System.Text.Encoding.ASCII.GetBytes(Convert.ToBase64String(Scramble(data)));
	}

	protected override byte[] Decode(byte[] data)
	{
		return Scramble(Convert.FromBase64String(System.Text.Encoding.ASCII.GetString(data)));
	}

	protected static byte[] Scramble(byte[] data)
	{
		for (int i = 0; i < data.Length; i++)
		{
			data[i] ^= (byte)(0xA5 + i * 29);
		}
		return data;
	}
}
