using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro
{
	/// <summary>
	/// Summary description for StringCompare.
	/// </summary>
	internal class StringCompare
	{
		/// <summary>
		/// Compares 2 strings that may be multiline, and does not take the \n, \r, or \r\n into account when comparing strings
		/// returns true if both strings are null or have equal values
		/// </summary>
		/// <param name="String1">String to compare</param>
		/// <param name="String2">String to compare with</param>
		/// <returns>bool true strings are equal</returns>
		public static bool ISStringsEqual(string String1, string String2)
		{
			// Two nulls are equal; a single null is never equal.
			if (String1 == null  ||  String2 == null)
			{
				// if either is null (but not both must be false
				return (String1 == String2) ? true : false;
			}
			// Only CRLF is folded to LF. "a\r\nb" equals "a\nb", but a lone CR stays distinct, so
			// "a\rb" does not.
			string strVal1 = String1.Replace("\r\n", "\n");
			string strVal2 = String2.Replace("\r\n", "\n");
			return (strVal1 == strVal2);
		}
	}
}
