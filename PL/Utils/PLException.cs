using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// An error of the business layer to be shown to the user. A critical one is shown with its
	/// details.
	/// </summary>
	public class PLException : Exception
	{
		private bool m_critical;
		private bool m_aborted;

		public PLException(string message, bool critical) : base(message)
		{
			m_critical = critical;
		}

		public PLException(string message, bool critical, bool aborted) : this(message, critical)
		{
			m_aborted = aborted;
		}

		public bool CriticalException
		{
			get { return m_critical; }
		}

		/// <summary>
		/// The operation was stopped by a thread abort.
		/// </summary>
		public bool Aborted
		{
			get { return m_aborted; }
		}
	}
}
