// Stand-in for UnityScript.Lang.Array, the growable array of Unity's UnityScript runtime, which no
// package serves: a settable length and an object indexer.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array
	{
		readonly List<object> items = new List<object>();

		public int length
		{
			get => items.Count;
			set
			{
				while (items.Count < value)
					items.Add(null);
				items.RemoveRange(value, items.Count - value);
			}
		}

		public object this[int index]
		{
			get => items[index];
			set
			{
				if (index >= length)
					length = index + 1;
				items[index] = value;
			}
		}
	}
}
