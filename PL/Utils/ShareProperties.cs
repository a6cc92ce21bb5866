using System;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// The identity of the server a connection points at.
	/// </summary>
	public class ShareProperties
	{
		private string m_serverName;
		private string m_productVersion;

		public ShareProperties(SqlConnection con)
		{
			bool opened = ADOHelper.Open(con);
			try
			{
				SqlCommand cmd = new SqlCommand("SELECT @@SERVERNAME, CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion'))", con);
				using (SqlDataReader r = cmd.ExecuteReader())
				{
					r.Read();
					m_serverName = r.GetString(0);
					m_productVersion = r.GetString(1);
				}
			}
			finally
			{
				if (opened)
				{
					con.Close();
				}
			}
		}

		public string ServerName
		{
			get { return m_serverName; }
		}

		public string ProductVersion
		{
			get { return m_productVersion; }
		}

		/// <summary>
		/// The first part of the product version: 8 for SQL Server 2000, 9 for 2005.
		/// </summary>
		public int MajorVersion
		{
			get { return int.Parse(m_productVersion.Split('.')[0]); }
		}
	}
}
