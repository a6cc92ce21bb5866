/*
 * Event data for a page change that holds the current page by caption or number, the wanted page,
 * and a Cancel flag. Ordering and equality use only PageNumber and WantedPageNumber. Cancel and
 * the captions never take part, so two instances with different captions still compare equal.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public class PageChangesEventArgs : EventArgs, ICloneable, IComparable
	{
		private bool		m_cancel;

		private string		m_pageCaption;
		private int			m_pageNumber;

		private string		m_wantedPageCaption;
		private int			m_wantedPageNumber;
		
		/// <summary>
		/// Only the caption is set here, so PageNumber stays 0; the other constructor leaves
		/// PageCaption null.
		/// </summary>
		public PageChangesEventArgs(bool Cancel, string PageCaption)
		{
			m_cancel = Cancel;
			m_pageCaption = PageCaption;
		}

		public PageChangesEventArgs(bool Cancel, int PageNumber)
		{
			m_cancel = Cancel;
			m_pageNumber = PageNumber;
		}

	

		public bool Cancel
		{
			get {return m_cancel;}
			set {m_cancel = value;}
		}

		public string PageCaption
		{
			get {return m_pageCaption;}
			set {m_pageCaption = value;}
		}

		public int PageNumber
		{
			get {return m_pageNumber;}
			set {m_pageNumber = value;}
		}

		public string WantedPageCaption
		{
			get {return m_wantedPageCaption;}
			set {m_wantedPageCaption = value;}
		}

		public int WantedPageNumber
		{
			get {return m_wantedPageNumber;}
			set {m_wantedPageNumber = value;}
		}

		#region IClonable Members

		/// <summary>
		/// Starts from the number constructor and then copies the remaining fields, so the clone
		/// matches on every property.
		/// </summary>
		public object Clone()
		{
			PageChangesEventArgs ret = new PageChangesEventArgs(this.Cancel, this.PageNumber);
			ret.PageCaption = this.PageCaption;
			ret.WantedPageNumber = this.WantedPageNumber;
			ret.WantedPageCaption = this.WantedPageCaption;
			return ret;
		}

		#endregion

		#region IComparable Members

		/// <summary>
		/// Compares PageNumber and then WantedPageNumber, as the other's value minus this one's;
		/// with this page 2 and the other page 5 the result is 3.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj == null) return 1;

			int ret=0;

			PageChangesEventArgs p = obj as PageChangesEventArgs;
			if ( (ret=p.PageNumber-this.PageNumber) == 0 ) 
			{
				ret = p.WantedPageNumber - this.WantedPageNumber;
			}
			return ret;
		}
		#endregion
	
		#region == Overloads
		public static bool operator ==(System.Object obj1,  PageChangesEventArgs obj2)
		{     
			// test all the cases including where both are null.
			if (obj1 == null)
			{
				// The cast to object makes this a reference test; without it, comparing obj2 with
				// null would pick this same operator again.
				return ( (object)obj2 == null ) ? true : false;  
			}

			IComparable i1 = obj1 as IComparable;
			return ( i1.CompareTo(obj2) == 0 ) ? true : false; 

		}

		public static bool operator !=(System.Object obj1, PageChangesEventArgs obj2)
		{  
			return !(obj1 == obj2);  
		}

		public override bool Equals(System.Object obj) 
		{      
			// When obj is not a PageChangesEventArgs, the cast yields null, CompareTo returns 1,
			// and the result is false.
			return (this == (obj as PageChangesEventArgs)); 
		}

		public override int GetHashCode() 
		{
			// Equal instances share both numbers, so this sum gives them equal hash codes.
			return m_pageNumber + m_wantedPageNumber ;
		}
		#endregion
	
	}
}
