/*
 * Checks, against a server started fresh in this process for each test, that ShareProperties and
 * ADOHelper read the server name, version and login, and that a statement the server refuses
 * reaches the caller as a SqlException. Each using pair disposes the connection before the server
 * it points at.
 */
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class ServerIdentityTests
	{
		[Fact]
		public void SharePropertiesReadsTheServerNameAndVersionAndLeavesTheConnectionClosed()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				s.Server.ServerName = "AGENTHOST";
				ShareProperties share = new ShareProperties(con);
				Assert.Equal("AGENTHOST", share.ServerName);
				Assert.Equal("9.00.5000.00", share.ProductVersion);
				Assert.Equal(9, share.MajorVersion);
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void AdoHelperConnectsAndReadsTheLogin()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection("agent_admin"))
			{
				Assert.Equal("127.0.0.1," + s.Server.Port, ADOHelper.GetServerNameFromConnectionString(con.ConnectionString));
				ADOHelper.Connect(con);
				// A second Connect on a connection that is already open must not throw.
				ADOHelper.Connect(con);
				Assert.Equal("agent_admin", ADOHelper.GetUserName(con));
				ADOHelper.Disconnect(con);
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void AStatementTheServerRefusesArrivesAsSqlExceptionWithItsMessage()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				con.Open();
				SqlCommand cmd = new SqlCommand("SELECT name FROM sys.tables WHERE name = @n", con);
				cmd.Parameters.AddWithValue("@n", "x");
				SqlException e = Assert.Throws<SqlException>(() => cmd.ExecuteScalar());
				Assert.Contains("does not support", e.Message);
				Assert.Contains("sys.tables", e.Message);
				// A refused statement leaves the connection open, so the login query below still
				// runs on it.
				Assert.Equal(ConnectionState.Open, con.State);
				Assert.Equal("sa", ADOHelper.GetUserName(con));
			}
		}
	}
}
