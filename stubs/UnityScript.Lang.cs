// Stand-in for UnityScript's Array (UnityScript.Lang.Array), which Unity's UnityScript runtime supplies.
// Only the members that Character_Behaviour.cs calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : List<object>
	{
		// A single Array given holds that Array's items.
		public Array(params object[] items) : base(items.Length == 1 && items[0] is Array inner ? inner : items)
		{
		}

		public int length
		{
			get { return Count; }
		}

		public void Push(object item)
		{
			Add(item);
		}

		public static explicit operator Array(string[] items)
		{
			return new Array(items);
		}

		public override string ToString()
		{
			return string.Join(",", this);
		}
	}
}
