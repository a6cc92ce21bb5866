using System.Data;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// Helpers for the connection the UI hands to the business layer.
	/// </summary>
	public class ADOHelper
	{
		public static string GetServerNameFromConnectionString(string connectionString)
		{
			return new SqlConnectionStringBuilder(connectionString).DataSource;
		}

		/// <summary>
		/// Opens the connection when it is not open.
		/// </summary>
		public static void Connect(SqlConnection con)
		{
			if (con.State != ConnectionState.Open)
			{
				con.Open();
			}
		}

		public static void Disconnect(SqlConnection con)
		{
			con.Close();
		}

		/// <summary>
		/// The login of the connection.
		/// </summary>
		public static string GetUserName(SqlConnection con)
		{
			SqlCommand cmd = new SqlCommand("SELECT SUSER_SNAME()", con);
			return (string)cmd.ExecuteScalar();
		}

		/// <summary>
		/// Opens the connection when it is closed and returns whether it did, so that the caller
		/// can leave the connection as it found it.
		/// </summary>
		internal static bool Open(SqlConnection con)
		{
			if (con.State == ConnectionState.Open)
			{
				return false;
			}
			con.Open();
			return true;
		}
	}
}
