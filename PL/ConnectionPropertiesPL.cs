/*
 * Gathers the properties of a connection and its server in one pass. Client-side settings come
 * from the connection string and the SqlConnection itself; the rest come from one SELECT and from
 * xp_msver. The base class holds the values behind protected setters, so only a derived LoadData
 * fills them; before that, strings are null and numbers are zero. LoadData closes the connection
 * afterwards only when ADOHelper.Open returned true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
	/// <summary>
	/// The properties of a connection and of its server, read once by LoadData. The property sheet
	/// binds its rows to these properties by name.
	/// </summary>
	public abstract class ConnectionPropertiesPLBase
	{
		public abstract void LoadData();

		/// <summary>The first part of the product version: 8 for SQL Server 2000, 9 for 2005.</summary>
		public int MajorVersion
		{
			// After LoadData the version also carries the product level, e.g. "9.00.1399.06 RTM",
			// whose first dot-separated part is "9"; a null version yields 0.
			get { return ProductVersion == null ? 0 : int.Parse(ProductVersion.Split('.')[0]); }
		}

		public string AutheticationMode { get; protected set; }
		public string UserName { get; protected set; }
		public string Database { get; protected set; }
		public int SPID { get; protected set; }
		public string NetworkProtocols { get; protected set; }
		public int NetworkPacketSize { get; protected set; }
		public int ConnectionTimeout { get; protected set; }
		public int ExecutionTimeout { get; protected set; }
		public bool Encrypt { get; protected set; }
		public string ProductName { get; protected set; }
		public string ProductVersion { get; protected set; }
		public string ServerName { get; protected set; }
		public string InstanceName { get; protected set; }
		public string Language { get; protected set; }
		public string ServerCollation { get; protected set; }
		public int ServerCodePage { get; protected set; }
		public string ComputerName { get; protected set; }
		public string OperatingSystem { get; protected set; }
		public string Platform { get; protected set; }
		public int PhysicalMemoryMB { get; protected set; }
		public int ProcessorsCount { get; protected set; }
	}

	/// <summary>
	/// The properties of a SqlClient connection: the client's settings from the connection, the rest
	/// from the server.
	/// </summary>
	public class ConnectionPropertiesADOPL : ConnectionPropertiesPLBase
	{
		/// <summary>
		/// LoadData reads these columns by position, 0 to 12, so adding or reordering one means
		/// changing the indexes there.
		/// </summary>
		private const string PropertiesText =
			"SELECT SUSER_SNAME(), DB_NAME(), @@SPID, @@SERVERNAME, @@LANGUAGE, " +
			"CONVERT(nvarchar(128), SERVERPROPERTY('ProductVersion')), CONVERT(nvarchar(128), SERVERPROPERTY('ProductLevel')), " +
			"CONVERT(nvarchar(128), SERVERPROPERTY('Edition')), CONVERT(nvarchar(128), SERVERPROPERTY('InstanceName')), " +
			"CONVERT(nvarchar(128), SERVERPROPERTY('Collation')), " +
			"CONVERT(int, COLLATIONPROPERTY(CONVERT(nvarchar(128), SERVERPROPERTY('Collation')), 'CodePage')), " +
			"CONVERT(nvarchar(128), SERVERPROPERTY('MachineName')), " +
			"(SELECT net_transport FROM sys.dm_exec_connections WHERE session_id = @@SPID)";

		private SqlConnection m_con;

		public ConnectionPropertiesADOPL(SqlConnection con)
		{
			m_con = con;
		}

		public override void LoadData()
		{
			// These are read from the connection string, so they need no open connection.
			SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(m_con.ConnectionString);
			AutheticationMode = cs.IntegratedSecurity ? "Windows Authentication" : "SQL Server Authentication";
			Encrypt = cs.Encrypt;
			ConnectionTimeout = m_con.ConnectionTimeout;
			bool opened = ADOHelper.Open(m_con);
			try
			{
				NetworkPacketSize = m_con.PacketSize;
				SqlCommand cmd = new SqlCommand(PropertiesText, m_con);
				// This is the new command's default timeout, which is 30 seconds unless it is
				// changed.
				ExecutionTimeout = cmd.CommandTimeout;
				using (SqlDataReader r = cmd.ExecuteReader())
				{
					// The outer SELECT has no FROM clause, so it returns exactly one row and the
					// result of Read can be ignored.
					r.Read();
					UserName = Text(r[0]);
					Database = Text(r[1]);
					SPID = Convert.ToInt32(r[2]);
					ServerName = Text(r[3]);
					Language = Text(r[4]);
					ProductVersion = Text(r[5]);
					// The edition follows the fixed prefix, and Trim drops the trailing space when
					// the edition is empty.
					ProductName = ("Microsoft SQL Server " + Text(r[7])).Trim();
					InstanceName = Text(r[8]);
					ServerCollation = Text(r[9]);
					ServerCodePage = r.IsDBNull(10) ? 0 : r.GetInt32(10);
					ComputerName = Text(r[11]);
					NetworkProtocols = Text(r[12]);
					// The product level is appended only after column 5 has set the version, e.g.
					// "9.00.1399.06" plus " RTM".
					if (!r.IsDBNull(6))
					{
						ProductVersion += " " + r.GetString(6);
					}
				}
				cmd = new SqlCommand("master.dbo.xp_msver", m_con);
				cmd.CommandType = CommandType.StoredProcedure;
				using (SqlDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						// Each xp_msver row passes its name in column 1, its numeric value in
						// column 2 (0 for DBNull) and its text in column 3.
						MsVer(r.GetString(1), r.IsDBNull(2) ? 0 : Convert.ToInt32(r[2]), Text(r[3]));
					}
				}
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
		}

		/// <summary>
		/// Names not listed here are ignored. The counts and the memory take the numeric value,
		/// while the platform and the OS take the text.
		/// </summary>
		private void MsVer(string name, int value, string text)
		{
			switch (name)
			{
				case "Platform":
					Platform = text;
					break;
				case "WindowsVersion":
					OperatingSystem = text;
					break;
				case "ProcessorCount":
					ProcessorsCount = value;
					break;
				case "PhysicalMemory":
					PhysicalMemoryMB = value;
					break;
			}
		}

		private static string Text(object value)
		{
			// Because DBNull maps to an empty string, the text properties that LoadData sets are
			// never null.
			return value is DBNull ? "" : (string)value;
		}
	}
}
