// Replaces NGUI's BetterList: a growable array whose filled part is buffer[0..size).
using System;

public class BetterList<T>
{
	T[] buffer;
	public int size = 0;

	public void Add (T item)
	{
		if (buffer == null || size == buffer.Length)
		{
			Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		}
		buffer[size++] = item;
	}

	/// <summary>
	/// Keeps the buffer for reuse; only the count goes back to zero.
	/// </summary>
	public void Clear () { size = 0; }

	/// <summary>
	/// A new array of exactly size items.
	/// </summary>
	public T[] ToArray ()
	{
		T[] copy = new T[size];
		if (size > 0) Array.Copy(buffer, copy, size);
		return copy;
	}
}
