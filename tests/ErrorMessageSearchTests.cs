using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class ErrorMessageSearchTests
	{
		private static int[] Errors(DataTable t)
		{
			return t.Rows.Cast<DataRow>().Select(r => (int)r["error"]).ToArray();
		}

		private static SqlException Refused(Action a, int number)
		{
			SqlException e = Assert.Throws<SqlException>(a);
			Assert.Equal(number, e.Number);
			return e;
		}

		private static DataRow[] Stored(StandIn s, int number)
		{
			return s.Server.Catalog.Tables["sysmessages"].Select("message_id = " + number, "language_id");
		}

		[Fact]
		public void SearchFiltersByTextNumberSeverityLoggedAndUserDefined()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				DataTable m = s.Server.Catalog.Tables["sysmessages"];
				m.Rows.Add(50001, 1033, 10, 0, "Disk quota reached on %s");
				m.Rows.Add(50002, 1033, 20, 0, "Quota exceeded");
				m.Rows.Add(50003, 1033, 16, 1, "Backup failed");
				ErrorMessageSearchPL pl = new ErrorMessageSearchPL(con);
				int[] none = new int[0];

				DataTable all = pl.SearchMessages("", -1, none, false, false);
				Assert.Equal(m.Rows.Count, all.Rows.Count);
				Assert.Equal(Errors(all).OrderBy(e => e), Errors(all));
				Assert.Equal(new[] { 50001, 50002 }, Errors(pl.SearchMessages("QUOTA", -1, none, false, false)));
				DataTable byNumber = pl.SearchMessages("", 8134, none, false, false);
				Assert.Equal(new[] { "Deutsch", "Français", "us_english" }, byNumber.Rows.Cast<DataRow>().Select(r => (string)r["message_language_name"]));
				DataTable bySeverity = pl.SearchMessages("", -1, new[] { 16, 20 }, false, false);
				Assert.All(bySeverity.Rows.Cast<DataRow>(), r => Assert.Contains((int)r["severity"], new[] { 16, 20 }));
				Assert.Contains(50002, Errors(bySeverity));
				Assert.DoesNotContain(50001, Errors(bySeverity));

				// Logged means the stored flag or a severity above 18.
				DataTable logged = pl.SearchMessages("", -1, none, true, false);
				Assert.Equal(new[] { 823, 1105, 9002, 18456, 50002, 50003 }, Errors(logged));
				DataRow forced = logged.Rows.Cast<DataRow>().Single(r => (int)r["error"] == 50002);
				Assert.True((bool)forced["logged"]);
				Assert.False((bool)forced["loggedFlag"]);

				Assert.Equal(new[] { 50001, 50002, 50003 }, Errors(pl.SearchMessages("", -1, none, false, true)));
				Assert.Equal(new[] { 50001 }, Errors(pl.SearchMessages("quota", -1, new[] { 10 }, false, true)));
				Assert.Empty(pl.SearchMessages("quota", 50003, none, false, false).Rows);
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void ResultHasTheColumnsTheDialogCastsAndADeletedRowLeavesTheTable()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				DataTable t = new ErrorMessageSearchPL(con).SearchMessages("", 8134, new int[0], false, false);
				DataRow row = t.Rows[2];
				Assert.Equal(8134, (int)row["error"]);
				Assert.Equal(16, (int)row["severity"]);
				Assert.Equal("us_english", (string)row["message_language_name"]);
				Assert.False((bool)row["logged"] || (bool)row["loggedFlag"] || (bool)row["usermessage"]);
				Assert.Equal("Divide by zero error encountered.", (string)row["description"]);
				row.Delete();
				Assert.Equal(2, t.Rows.Count);
			}
		}

		[Fact]
		public void AUserMessageIsAddedInLanguagesChangedLoggedAndDroppedEnglishLast()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				ErrorMessageSearchPL pl = new ErrorMessageSearchPL(con);
				Assert.Contains("Français", pl.GetLanguages());
				pl.AddMessage(60000, 16, "The item named %s already exists.", "us_english", false);
				pl.AddMessage(60000, 16, "L'élément nommé %1! existe déjà.", "French", true);
				Assert.Equal(new[] { 1, 1 }, Stored(s, 60000).Select(r => (int)r["is_event_logged"]));

				pl.ReplaceMessage(60000, 12, "Item %s exists.", "us_english");
				pl.SetMessageLogged(60000, false);
				DataRow[] rows = Stored(s, 60000);
				Assert.Equal(new[] { 12, 12 }, rows.Select(r => (int)r["severity"]));
				Assert.Equal(new[] { 0, 0 }, rows.Select(r => (int)r["is_event_logged"]));
				Assert.Equal(new[] { "Item %s exists.", "L'élément nommé %1! existe déjà." }, rows.Select(r => (string)r["text"]));

				Refused(() => pl.DeleteMessage(60000, "us_english"), 15280);
				Assert.Equal(2, Stored(s, 60000).Length);
				pl.DeleteMessage(60000, "Français");
				pl.DeleteMessage(60000, "us_english");
				Assert.Empty(Stored(s, 60000));
				Refused(() => pl.DeleteMessage(60000, "us_english"), 15179);
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void SystemMessagesAndMessagesOutOfSqlServerRulesAreRefused()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				ErrorMessageSearchPL pl = new ErrorMessageSearchPL(con);
				int before = s.Server.Catalog.Tables["sysmessages"].Rows.Count;
				Refused(() => pl.AddMessage(50000, 16, "x", "us_english", false), 15040);
				Refused(() => pl.ReplaceMessage(8134, 16, "x", "us_english"), 15040);
				Refused(() => pl.DeleteMessage(8134, "us_english"), 15178);
				Refused(() => pl.AddMessage(60001, 26, "x", "us_english", false), 15041);
				Refused(() => pl.AddMessage(60001, 16, "x", "Deutsch", false), 15279);
				Refused(() => pl.AddMessage(60001, 16, "x", "Klingon", false), 15033);
				pl.AddMessage(60001, 16, "x", "us_english", false);
				Refused(() => pl.AddMessage(60001, 16, "y", "us_english", false), 15043);
				Refused(() => pl.AddMessage(60001, 10, "y", "Deutsch", false), 15304);
				Refused(() => pl.SetMessageLogged(60002, true), 15179);
				Assert.Equal(before + 1, s.Server.Catalog.Tables["sysmessages"].Rows.Count);
				Assert.Equal("Divide by zero error encountered.", Stored(s, 8134)[1]["text"]);
			}
		}
	}
}
