using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// One pending call of a system procedure with its parameters. The same object is run by an
	/// apply and rendered as T-SQL by a script, so that the two never differ.
	/// </summary>
	internal class ProcedureCall
	{
		private string m_name;
		private ArrayList m_params = new ArrayList();

		/// <param name="name">Procedure name as it is scripted, e.g. "msdb.dbo.sp_update_job".</param>
		public ProcedureCall(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
		}

		/// <summary>
		/// Adds an input parameter; null is sent as NULL.
		/// </summary>
		public ProcedureCall Add(string name, object value)
		{
			m_params.Add(new SqlParameter(name, value ?? DBNull.Value));
			return this;
		}

		/// <summary>
		/// Adds an OUTPUT parameter, read after Execute with Output(name).
		/// </summary>
		public ProcedureCall AddOutput(string name, SqlDbType type)
		{
			SqlParameter p = new SqlParameter(name, type);
			p.Direction = ParameterDirection.Output;
			m_params.Add(p);
			return this;
		}

		public object Output(string name)
		{
			foreach (SqlParameter p in m_params)
			{
				if (p.ParameterName == name)
				{
					return p.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs the procedure on an open connection and returns its return status.
		/// </summary>
		public int Execute(SqlConnection con)
		{
			SqlCommand cmd = new SqlCommand(m_name, con);
			cmd.CommandType = CommandType.StoredProcedure;
			foreach (SqlParameter p in m_params)
			{
				cmd.Parameters.Add(p);
			}
			SqlParameter ret = cmd.Parameters.Add("@RETURN_VALUE", SqlDbType.Int);
			ret.Direction = ParameterDirection.ReturnValue;
			try
			{
				cmd.ExecuteNonQuery();
			}
			finally
			{
				cmd.Parameters.Clear();
			}
			return ret.Value is int ? (int)ret.Value : 0;
		}

		/// <summary>
		/// Runs the procedure, opening the connection for it when it is closed and closing it again.
		/// </summary>
		public void Run(SqlConnection con)
		{
			bool opened = ADOHelper.Open(con);
			try
			{
				Execute(con);
			}
			finally
			{
				if (opened)
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// The call as T-SQL: EXEC name @a = N'x', @b = 1
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder("EXEC " + m_name);
			string sep = " ";
			foreach (SqlParameter p in m_params)
			{
				sb.Append(sep).Append(p.ParameterName).Append(" = ");
				sb.Append(p.Direction == ParameterDirection.Output ? p.ParameterName + " OUTPUT" : Literal(p.Value));
				sep = ", ";
			}
			return sb.ToString();
		}

		/// <summary>
		/// The calls as one script, each followed by GO.
		/// </summary>
		public static string Script(IEnumerable calls)
		{
			StringBuilder sb = new StringBuilder();
			foreach (ProcedureCall c in calls)
			{
				sb.Append(c.ToString()).Append("\r\nGO\r\n");
			}
			return sb.ToString();
		}

		public static string Literal(object value)
		{
			if (value == null || value is DBNull)
			{
				return "NULL";
			}
			if (value is bool)
			{
				return (bool)value ? "1" : "0";
			}
			if (value is DateTime)
			{
				return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
			}
			if (value is string || value is Guid)
			{
				return "N'" + value.ToString().Replace("'", "''") + "'";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
