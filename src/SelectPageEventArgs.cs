/*
 * Event data asking for a page by number or by caption; each constructor sets only one of them.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public class SelectPageEventArgs : EventArgs
	{
		private string				m_capt=string.Empty;
		/// <summary>
		/// int.MinValue stays here when the caption constructor is used, marking that no page
		/// number was given.
		/// </summary>
		private int					m_num = int.MinValue;

		public SelectPageEventArgs(int PageNumber)
		{
			m_num = PageNumber;
		}

		public SelectPageEventArgs(string PageCaption)
		{
			m_capt = PageCaption;
		}

		public string PageCaption
		{
			get {return m_capt;}
			set {m_capt = value;}
		}

		public int PageNumber
		{
			get {return m_num;}
			set {m_num = value;}
		}
	}

	
}
