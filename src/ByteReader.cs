/*
 * Reads values in sequence from a byte array. Each Read method takes the value at the current
 * position and advances the position by that value's size. Multi-byte values go through
 * BitConverter, so they use the machine's byte order. Setting bytes resets the position to 0, and
 * Seek moves it within the array.
 */
using System;
using System.IO;

public class ByteReader
{
	protected byte[] _bytes;
	protected int _position;

	public ByteReader()
	{
		_bytes = null;
		_position = 0;
	}

	public ByteReader(byte[] data)
	{
		_bytes = data;
		_position = 0;
	}

	public byte[] bytes
	{
		get
		{
			return _bytes;
		}
		set
		{
			_bytes = value;
			_position = 0;
		}
	}

	public int length
	{
		get
		{
			return _bytes.Length;
		}
	}

	public int position
	{
		get
		{
			return _position;
		}
	}

	public void Seek(int amount, SeekOrigin origin)
	{
		// An empty array ignores every seek.
		if (_bytes.Length == 0) {
			return;
		}
		var start = _position;
		if (origin == SeekOrigin.Begin) {
			start = 0;
		}
		else if (origin == SeekOrigin.End) {
			// End maps to the last byte, not one past it. With 10 bytes, Seek(0, End) lands on
			// index 9 and Seek(-1, End) on index 8.
			start = _bytes.Length - 1;
		}
		var newPosition = start + amount;
		// An out-of-range target logs a warning and leaves the position unchanged, so Seek can
		// never reach the position equal to the length.
		if (newPosition >= _bytes.Length || newPosition < 0) {
			UnityEngine.Debug.LogWarning("Seek is out of range, aborted!");
			return;
		}
		_position = newPosition;
	}

	public byte ReadByte()
	{
		// Reads do not check bounds, so reading past the end throws from the array access or from
		// BitConverter.
		byte val = _bytes[_position];
		_position += sizeof(byte);
		return val;
	}

	public sbyte ReadSByte()
	{
		// Subtracts 128 from the stored byte: 0 reads as -128, 128 as 0 and 255 as 127.
		sbyte val = (sbyte)(_bytes[_position] - 128);
		_position += sizeof(sbyte);
		return val;
	}

	public Int16 ReadInt16()
	{
		Int16 val = BitConverter.ToInt16(_bytes, _position);
		_position += sizeof(Int16);
		return val;
	}

	public Int32 ReadInt32()
	{
		Int32 val = BitConverter.ToInt32(_bytes, _position);
		_position += sizeof(Int32);
		return val;
	}

	public Int64 ReadInt64()
	{
		Int64 val = BitConverter.ToInt64(_bytes, _position);
		_position += sizeof(Int64);
		return val;
	}

	public UInt16 ReadUInt16()
	{
		UInt16 val = BitConverter.ToUInt16(_bytes, _position);
		_position += sizeof(UInt16);
		return val;
	}

	public UInt32 ReadUInt32()
	{
		UInt32 val = BitConverter.ToUInt32(_bytes, _position);
		_position += sizeof(UInt32);
		return val;
	}

	public UInt64 ReadUInt64()
	{
		UInt64 val = BitConverter.ToUInt64(_bytes, _position);
		_position += sizeof(UInt64);
		return val;
	}

	public bool ReadBool()
	{
		// ToBoolean returns true for any nonzero byte.
		bool value = BitConverter.ToBoolean(_bytes, _position);
		_position += sizeof(bool);
		return value;
	}

	public float ReadSingle()
	{
		float val = BitConverter.ToSingle(_bytes, _position);
		_position += sizeof(Single);
		return val;
	}

	public double ReadDouble()
	{
		double val = BitConverter.ToDouble(_bytes, _position);
		_position += sizeof(Double);
		return val;
	}
}
