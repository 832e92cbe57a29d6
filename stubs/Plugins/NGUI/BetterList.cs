// NGUI stand-in: BetterList<T>, a growable list with a public buffer and size.
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			T[] grown = new T[buffer == null ? 32 : buffer.Length * 2];
			if (buffer != null) System.Array.Copy(buffer, grown, size);
			buffer = grown;
		}
		buffer[size++] = item;
	}

	public bool Contains(T item)
	{
		return buffer != null && System.Array.IndexOf(buffer, item, 0, size) >= 0;
	}

	public bool Remove(T item)
	{
		int i = buffer == null ? -1 : System.Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size) return;
		--size;
		System.Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	/// <summary>Empties the list, keeping the buffer.</summary>
	public void Clear()
	{
		// This stub also resets the used slots to default, so cleared items are no longer
		// referenced; NGUI's Clear only sets size to zero.
		if (buffer != null) System.Array.Clear(buffer, 0, size);
		size = 0;
	}

	public T[] ToArray()
	{
		T[] arr = new T[size];
		if (size > 0) System.Array.Copy(buffer, arr, size);
		return arr;
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; i++) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}
