using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Channels of an alert notification, as msdb's notification_method bits.
	/// </summary>
	[Flags]
	public enum OperatorNotifyType : byte
	{
		Dont = 0,
		Email = 1,
		Pager = 2,
		NetSend = 4
	}

	/// <summary>
	/// One alert-operator pair of notifications: the channels now and as loaded.
	/// </summary>
	public class SendAlertTo
	{
		private string m_name;
		private bool m_email, m_netAddress, m_pager;
		private bool m_initialEmail, m_initialNet, m_initialPager;

		public SendAlertTo(string name)
		{
			m_name = name;
		}

		/// <summary>
		/// The alert's name in an operator's list, the operator's name in an alert's list.
		/// </summary>
		public string Name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public bool Email
		{
			get { return m_email; }
			set { m_email = value; }
		}

		public bool NetAddress
		{
			get { return m_netAddress; }
			set { m_netAddress = value; }
		}

		public bool Pager
		{
			get { return m_pager; }
			set { m_pager = value; }
		}

		public bool InitialEmail
		{
			get { return m_initialEmail; }
			set { m_initialEmail = value; }
		}

		public bool InitialNet
		{
			get { return m_initialNet; }
			set { m_initialNet = value; }
		}

		public bool InitialPager
		{
			get { return m_initialPager; }
			set { m_initialPager = value; }
		}

		public bool IsSmthExist()
		{
			return m_email || m_netAddress || m_pager;
		}
	}
}
