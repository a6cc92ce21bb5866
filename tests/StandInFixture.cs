using System;
using System.Data.SqlClient;
using StandIn.SqlServer;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// A fresh stand-in SQL Server in this process, on a free port.
	/// </summary>
	public class StandIn : IDisposable
	{
		public readonly Server Server = new Server();

		public StandIn()
		{
			Server.Start(0);
		}

		/// <summary>
		/// Loads the example's data file: jobs with steps, schedules and history, operators, alerts.
		/// </summary>
		public StandIn Sample()
		{
			Server.LoadData(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-data.xml"));
			return this;
		}

		public SqlConnection Connection(string login = "sa")
		{
			return new SqlConnection(Server.ConnectionString(login));
		}

		public void Dispose()
		{
			Server.Stop();
		}
	}
}
