using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
	/// <summary>
	/// Searches the server's error messages (sys.messages) and adds, changes and drops user messages.
	/// </summary>
	public class ErrorMessageSearchPL
	{
		private const string SearchText =
			"SELECT m.message_id, m.severity, l.name, m.is_event_logged, m.text " +
			"FROM sys.messages AS m JOIN sys.syslanguages AS l ON l.lcid = m.language_id " +
			"WHERE (@number IS NULL OR m.message_id = @number) " +
			"AND (@severities IS NULL OR POWER(2, m.severity) & @severities <> 0) " +
			"AND (@text = N'' OR CHARINDEX(@text, m.text) > 0) " +
			"AND (@logged = 0 OR m.is_event_logged = 1 OR m.severity > 18) " +
			"AND (@user = 0 OR m.message_id > 50000) " +
			"ORDER BY m.message_id, l.name";

		private SqlConnection m_con;

		public ErrorMessageSearchPL(SqlConnection connection)
		{
			m_con = connection;
		}

		/// <summary>
		/// The messages that contain the text (empty: any), have the number (-1: any) and one of the
		/// severities (none given: any), optionally only the logged ones (stored flag or severity
		/// above 18) and only user messages (above 50000). Each call returns a new table whose rows
		/// are new, so that deleting one removes it from the table.
		/// </summary>
		public DataTable SearchMessages(string containsText, int errorNumber, int[] severities, bool onlyLogged, bool onlyUserDefined)
		{
			int mask = 0;
			foreach (int s in severities)
			{
				mask |= 1 << s;
			}
			DataTable table = new DataTable("messages");
			table.Columns.Add("error", typeof(int));
			table.Columns.Add("severity", typeof(int));
			table.Columns.Add("message_language_name", typeof(string));
			table.Columns.Add("logged", typeof(bool));
			table.Columns.Add("usermessage", typeof(bool));
			table.Columns.Add("description", typeof(string));
			table.Columns.Add("loggedFlag", typeof(bool));
			SqlCommand cmd = new SqlCommand(SearchText, m_con);
			cmd.Parameters.AddWithValue("@number", errorNumber == -1 ? (object)DBNull.Value : errorNumber);
			cmd.Parameters.AddWithValue("@severities", mask == 0 ? (object)DBNull.Value : mask);
			cmd.Parameters.AddWithValue("@text", containsText ?? "");
			cmd.Parameters.AddWithValue("@logged", onlyLogged);
			cmd.Parameters.AddWithValue("@user", onlyUserDefined);
			bool opened = ADOHelper.Open(m_con);
			try
			{
				using (SqlDataReader r = cmd.ExecuteReader())
				{
					while (r.Read())
					{
						int error = r.GetInt32(0), severity = Convert.ToInt32(r[1]);
						bool flag = Convert.ToBoolean(r[3]);
						table.Rows.Add(error, severity, r.GetString(2), flag || severity > 18, error > 50000, r.GetString(4), flag);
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
			foreach (DataColumn col in table.Columns)
			{
				col.ReadOnly = true;
			}
			return table;
		}

		/// <summary>
		/// Drops one language version of a user message. The server refuses the us_english one while
		/// other versions exist.
		/// </summary>
		public void DeleteMessage(int errorNumber, string languageName)
		{
			new ProcedureCall("master.dbo.sp_dropmessage").Add("@msgnum", errorNumber).Add("@lang", languageName).Run(m_con);
		}

		/// <summary>
		/// The names of the server's languages, for a message's language.
		/// </summary>
		public string[] GetLanguages()
		{
			ArrayList names = new ArrayList();
			bool opened = ADOHelper.Open(m_con);
			try
			{
				using (SqlDataReader r = new SqlCommand("SELECT name FROM sys.syslanguages ORDER BY langid", m_con).ExecuteReader())
				{
					while (r.Read())
					{
						names.Add(r.GetString(0));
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
			return (string[])names.ToArray(typeof(string));
		}

		/// <summary>
		/// Adds a new user message (above 50000) in a language; the us_english version must come first.
		/// </summary>
		public void AddMessage(int errorNumber, int severity, string text, string languageName, bool logged)
		{
			Message(errorNumber, severity, text, languageName).Add("@with_log", logged ? "true" : "false").Run(m_con);
		}

		/// <summary>
		/// Replaces the text and severity of a language version of a user message.
		/// </summary>
		public void ReplaceMessage(int errorNumber, int severity, string text, string languageName)
		{
			Message(errorNumber, severity, text, languageName).Add("@replace", "replace").Run(m_con);
		}

		/// <summary>
		/// Sets whether the message (all its language versions) is always written to the log.
		/// </summary>
		public void SetMessageLogged(int errorNumber, bool logged)
		{
			new ProcedureCall("master.dbo.sp_altermessage").Add("@message_id", errorNumber)
				.Add("@parameter", "WITH_LOG").Add("@parameter_value", logged ? "true" : "false").Run(m_con);
		}

		private static ProcedureCall Message(int errorNumber, int severity, string text, string languageName)
		{
			return new ProcedureCall("master.dbo.sp_addmessage").Add("@msgnum", errorNumber).Add("@severity", severity)
				.Add("@msgtext", text).Add("@lang", languageName);
		}
	}
}
