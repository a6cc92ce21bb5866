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

		/// <summary>The handler the server runs for a procedure, to wrap or put back after a test replaced it.</summary>
		public Handler Registered(string procedure)
		{
			return Ui.Get<System.Collections.Generic.Dictionary<string, Handler>>(Server, "procedures")[procedure];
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
