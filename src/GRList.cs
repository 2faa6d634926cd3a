/*
 * A growable list over an array. Add raises the capacity to twice the count plus one when full (0,
 * 1, 3, 7), and RemoveAt shifts later items down and clears the freed slot.
 */
using System;

public class GRList<T>
{
	protected T[] _items;

	public int Count { get; protected set; }

	public T this[int index]
	{
		get { return _items[index]; }
		set { _items[index] = value; }
	}

	public GRList(int capacity)
	{
		_items = new T[capacity];
	}

	public void Add(T item)
	{
		if (Count == _items.Length)
		{
			Array.Resize(ref _items, Count * 2 + 1);
		}
		_items[Count++] = item;
	}

	public void RemoveAt(int index)
	{
		Count--;
		Array.Copy(_items, index + 1, _items, index, Count - index);
		_items[Count] = default(T);
	}

	public void Clear()
	{
		Array.Clear(_items, 0, Count);
		Count = 0;
	}
}
