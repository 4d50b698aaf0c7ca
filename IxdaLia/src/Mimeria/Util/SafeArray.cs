using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Mimeria.Util
{
	/// <summary>
	/// Allow negative index on Arrays. (Also fails silently on index out of range)
	/// </summary>
	public struct SafeArray<T> : IEnumerable<T>
	{
		private T[] array;

		private SafeArray(T[] array)
		{
			this.array = array;
		}
		
		IEnumerator IEnumerable.GetEnumerator() { return this.GetEnumerator(); }

		/// <summary>
		/// Gets a value at (+/-)index
		/// </summary>
		public T this[int index]
		{
			get
			{
				// fail without exceptions
				if (this.array == null)
					return default(T);
				
				// allow negative index (like python arrays)
				if (index < 0)
					index = this.array.Length + index;
				
				// improve chance to not crash
				if (index < 0 || index >= this.array.Length)
					return default(T);
				
				return this.array[index];
			}
			set
			{
				// fail without exceptions
				if (this.array == null)
					return;
				
				// allow negative index (like python arrays)
				if (index < 0)
					index = this.array.Length + index;
				
				// improve chance to not crash
				if (index < 0 || index >= this.array.Length)
					return;
				
				this.array[index] = value;
			}
		}

		/// <summary>
		/// Get length of the array
		/// </summary>
		public int length { get { return this.array != null ? this.array.Length : 0; } }

		public IEnumerator<T> GetEnumerator()
		{
			if (this.array != null)
				foreach (T value in this.array)
					yield return value;
		}

		public static implicit operator SafeArray<T>(T[] array)
		{
			return new SafeArray<T>(array);
		}
		
		/// <summary>
		/// Hands out the wrapped array itself, so writes to it show through this struct.
		/// </summary>
		public static implicit operator T[](SafeArray<T> safeArray)
		{
			return safeArray.array;
		}
	}
}
