using System;
using System.Collections;
using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
	/// <summary>
	/// Provides specific comparisons for individual ListView
	/// items.
	/// </summary>
	internal class ListViewItemComparer : IComparer
	{
		/// <summary>
		/// Zero-based subitem index; an out-of-range index throws inside Compare.
		/// </summary>
		protected readonly int m_iCol;

		public ListViewItemComparer( int iColumn )
		{
			m_iCol = iColumn;
		}
	
		/// <summary>
		/// Compares two items in a ListView.
		/// </summary>
		/// <returns>
		/// The return value has these meanings: Value Meaning Less than zero x is
		/// less than y. Zero x equals y. Greater than zero x is greater than y.
		/// </returns>
		public int Compare( Object x, Object y )
		{
			// Compares case-insensitively using the current culture; numbers and dates are
			// compared as text, e.g. "10" sorts before "9".
			return String.Compare( ((ListViewItem)x).SubItems[m_iCol].Text,
				((ListViewItem)y).SubItems[m_iCol].Text, true );
		}

	}

	/// <summary>
	/// Introduccame a class to set the descending order column of listview
	/// </summary>
	internal class ListViewItemComparerDer : ListViewItemComparer, IComparer
	{
		protected readonly bool m_IsAscending;

		public ListViewItemComparerDer(int iColumn, bool IsAscending)
			: base( iColumn )
		{
			m_IsAscending = IsAscending;
		}

		/// <summary>
		/// Explicit interface implementation, so it is used only when the comparer is called
		/// through IComparer, as ListView sorting does. Descending order negates the base result.
		/// </summary>
		int IComparer.Compare(Object x, Object y)
		{
			if (m_IsAscending)
				return Compare(x, y);
			else
				return Compare(x, y)*-1;

		}
	}

}
