using System;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class ConnectionPropertiesTests
	{
		[Fact]
		public void PropertiesComeFromTheConnectionTheSessionAndTheServerHost()
		{
			using (StandIn s = new StandIn())
			{
				s.Server.ServerName = "AGENTHOST";
				SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(s.Server.ConnectionString("agent_admin"));
				cs.InitialCatalog = "msdb";
				cs.ConnectTimeout = 7;
				using (SqlConnection con = new SqlConnection(cs.ConnectionString))
				{
					ConnectionPropertiesPLBase pl = new ConnectionPropertiesADOPL(con);
					pl.LoadData();
					Assert.Equal(ConnectionState.Closed, con.State);
					Assert.Equal("SQL Server Authentication", pl.AutheticationMode);
					Assert.Equal("agent_admin", pl.UserName);
					Assert.Equal("msdb", pl.Database);
					Assert.True(pl.SPID > 50);
					Assert.Equal(7, pl.ConnectionTimeout);
					Assert.Equal(30, pl.ExecutionTimeout);
					Assert.True(pl.NetworkPacketSize > 0);
					Assert.Equal("TCP", pl.NetworkProtocols);
					Assert.False(pl.Encrypt);
					Assert.Equal("AGENTHOST", pl.ServerName);
					Assert.Equal("9.00.5000.00 SP4", pl.ProductVersion);
					Assert.Equal(9, pl.MajorVersion);
					Assert.StartsWith("Microsoft SQL Server ", pl.ProductName);
					Assert.Equal("", pl.InstanceName);
					Assert.Equal("us_english", pl.Language);
					Assert.Equal("SQL_Latin1_General_CP1_CI_AS", pl.ServerCollation);
					Assert.Equal(1252, pl.ServerCodePage);
					Assert.Equal(Environment.MachineName, pl.ComputerName);
					Assert.Equal(Environment.OSVersion.VersionString, pl.OperatingSystem);
					Assert.Contains(Environment.OSVersion.Platform.ToString(), pl.Platform);
					Assert.Equal(Environment.ProcessorCount, pl.ProcessorsCount);
					Assert.True(pl.PhysicalMemoryMB > 0);
				}
			}
		}
	}
}
