// Stand-in for Boo's RuntimeServices (Boo.Lang.Runtime), which Unity's UnityScript runtime supplies.
// Only the members that Character_Behaviour.cs calls.
using System;
using System.Collections;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		public static int UnboxInt32(object value)
		{
			return Convert.ToInt32(value);
		}

		public static float UnboxSingle(object value)
		{
			return Convert.ToSingle(value);
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			return Equals(lhs, rhs);
		}

		public static bool op_Member(object item, object collection)
		{
			foreach(object each in (IEnumerable)collection)
			{
				if(EqualityOperator(each, item))
				{
					return true;
				}
			}
			return false;
		}
	}
}
