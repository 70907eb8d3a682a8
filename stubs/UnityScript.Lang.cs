// Stand-in for UnityScript's Array (UnityScript.Lang.Array), which Unity's UnityScript runtime supplies.
// Only the members that Character_Behaviour.cs calls.
using System.Collections.Generic;

namespace UnityScript.Lang
{
	public class Array : List<object>
	{
		public Array(params object[] items) : base(items)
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
