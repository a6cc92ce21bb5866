using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class AlertTests
	{
		/// <summary>
		/// Runs the apply on a worker thread as the dialog does; null on success, else the error.
		/// </summary>
		static string Apply(AlertProperties a)
		{
			ApplyResult done = null, error = null;
			ApplyHandler onDone = r => done = r, onError = r => error = r;
			a.OnApplySuccessful += onDone;
			a.OnApplyError += onError;
			Thread t = new Thread(a.ApplyingChanges);
			t.Start();
			t.Join();
			a.OnApplySuccessful -= onDone;
			a.OnApplyError -= onError;
			Assert.True((done == null) != (error == null));
			Assert.Equal(CurrentThreadOperation.Updating, (done ?? error).Operation);
			return error == null ? null : error.Message;
		}

		static DataRow Alert(StandIn s, string name)
		{
			return s.Server.Catalog.Tables["sysalerts"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == name);
		}

		static void Message(StandIn s, int id, bool logged)
		{
			s.Server.Catalog.Tables["sysmessages"].Rows.Add(id, 1033, 16, logged ? 1 : 0, "Message " + id);
		}

		static void Operators(StandIn s, params string[] names)
		{
			DataTable t = s.Server.Catalog.Tables["sysoperators"];
			foreach (string name in names)
			{
				DataRow r = t.NewRow();
				r["id"] = t.Rows.Count + 1;
				r["name"] = name;
				r["enabled"] = 1;
				r["email_address"] = name + "@example.com";
				t.Rows.Add(r);
			}
		}

		static Guid AddJob(SqlConnection con, string name)
		{
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_add_job", con);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@job_name", name);
			SqlParameter id = cmd.Parameters.Add("@job_id", SqlDbType.UniqueIdentifier);
			id.Direction = ParameterDirection.Output;
			con.Open();
			cmd.ExecuteNonQuery();
			con.Close();
			return (Guid)id.Value;
		}

		/// <summary>
		/// The operator's (email, pager, net send) methods for an alert in sysnotifications, 0 for none.
		/// </summary>
		static int Notified(StandIn s, string alert, string op)
		{
			DataRow o = s.Server.Catalog.Tables["sysoperators"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == op);
			DataRow n = s.Server.Catalog.Tables["sysnotifications"].Rows.Cast<DataRow>()
				.SingleOrDefault(r => r["alert_id"].Equals(Alert(s, alert)["id"]) && r["operator_id"].Equals(o["id"]));
			return n == null ? 0 : (int)n["notification_method"];
		}

		static SendAlertTo Notify(AlertProperties a, string op)
		{
			return a.OperatorNotify.Cast<SendAlertTo>().Single(n => n.Name == op);
		}

		[Fact]
		public void ANewAlertOnAMessageNumberLoadsTheListsIsCreatedAndGetsItsId()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Message(s, 50001, false);
				Message(s, 50002, true);
				Operators(s, "Ann");
				AddJob(con, "Nightly");
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				Assert.Equal(new[] { "master", "model", "msdb", "tempdb" }, a.DatabaseNames.Cast<string>());
				Assert.Equal(new[] { "Nightly" }, a.JobList.Cast<string>());
				Assert.False(Notify(a, "Ann").IsSmthExist());
				Assert.True(a.Enabled);
				Assert.Equal(0, a.ID);
				Assert.False(a.IsSelectedMessageLogged(50001));
				Assert.True(a.IsSelectedMessageLogged(50002));
				Assert.Throws<PLException>(() => a.IsSelectedMessageLogged(50999));

				a.Name = "Order failed";
				a.MessageID = 50001;
				Assert.True(a.IsChangesWereMade());
				Assert.Null(Apply(a));
				DataRow r = Alert(s, "Order failed");
				Assert.Equal(a.ID, (int)r["id"]);
				Assert.Equal(new object[] { 50001, 0, 1, 0, Guid.Empty, DBNull.Value },
					new[] { r["message_id"], r["severity"], r["enabled"], r["delay_between_responses"], r["job_id"], r["database_name"] });
				Assert.False(a.IsChangesWereMade());
				Assert.Null(a.GenerateScript());
				Assert.Equal(ConnectionState.Closed, con.State);

				AlertProperties byId = new AlertProperties(con, a.ID, false);
				Assert.Equal("Order failed", byId.Name);
				Assert.Equal(50001, byId.MessageID);

				// A second alert on the same condition is refused, and the error reaches the dialog.
				AlertProperties twin = new AlertProperties(con, string.Empty, false);
				twin.Name = "Twin";
				twin.MessageID = 50001;
				Assert.Contains("already been defined on this condition", Apply(twin));
				Assert.Equal(0, twin.ID);
				Assert.True(twin.IsChangesWereMade());
			}
		}

		[Fact]
		public void ASeverityAlertKeepsItsDatabaseKeywordAndOptionsAndClearsThem()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				a.Name = "Severe in msdb";
				a.Severity = 17;
				a.DatabaseName = "msdb";
				a.EventDescriptionKeyword = "deadlock";
				a.DelayBetweenResponses = new DateTime(2001, 2, 3, 1, 2, 30);
				a.IncludeEventDescription = OperatorNotifyType.Pager;
				a.NotificationMessage = "Call the DBA";
				a.Enabled = false;
				Assert.Null(Apply(a));
				Assert.Equal(3750, (int)Alert(s, "Severe in msdb")["delay_between_responses"]);

				AlertProperties b = new AlertProperties(con, "Severe in msdb", false);
				Assert.Equal(0, b.MessageID);
				Assert.Equal(17, b.Severity);
				Assert.Equal("msdb", b.DatabaseName);
				Assert.Equal("deadlock", b.EventDescriptionKeyword);
				Assert.Equal(new TimeSpan(1, 2, 30), b.DelayBetweenResponses.TimeOfDay);
				Assert.Equal(OperatorNotifyType.Pager, b.IncludeEventDescription);
				Assert.Equal("Call the DBA", b.NotificationMessage);
				Assert.False(b.Enabled);
				Assert.Null(b.PerformanceCondition);
				Assert.Null(b.JobName);
				Assert.True(b.LastOccurrenceDate < new DateTime(1900, 1, 1));

				b.DatabaseName = null;
				b.EventDescriptionKeyword = null;
				b.NotificationMessage = null;
				Assert.Null(Apply(b));
				DataRow r = Alert(s, "Severe in msdb");
				Assert.Equal(new[] { DBNull.Value, DBNull.Value, DBNull.Value },
					new[] { r["database_name"], r["event_description_keyword"], r["notification_message"] });
				Assert.Equal(17, (int)r["severity"]);

				// A database the server does not have is refused.
				b.DatabaseName = "nowhere";
				Assert.Contains("nowhere", Apply(b));
			}
		}

		[Fact]
		public void APerformanceAlertIsStoredAsItsConditionAndTurnsBackIntoAnEventAlert()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				string[] objects = a.PerformanceNames.Rows.Cast<DataRow>().Select(p => (string)p["object_name"]).ToArray();
				Assert.Equal(objects.OrderBy(o => o, StringComparer.OrdinalIgnoreCase), objects);
				Assert.Single(a.PerformanceNames.Select("object_name = 'SQLServer:Databases' AND counter_name = 'Percent Log Used' AND instance_name = 'msdb'"));
				Assert.Single(a.PerformanceNames.Select("counter_name = 'User Connections' AND instance_name = ''"));

				a.Name = "Log filling";
				a.PerformanceCondition = "SQLServer:Databases|Percent Log Used|msdb|>|90";
				Assert.Null(Apply(a));
				DataRow r = Alert(s, "Log filling");
				Assert.Equal("SQLServer:Databases|Percent Log Used|msdb|>|90", r["performance_condition"]);
				Assert.Equal(0, (int)r["message_id"] + (int)r["severity"]);

				AlertProperties b = new AlertProperties(con, "Log filling", false);
				Assert.Equal("SQLServer:Databases|Percent Log Used|msdb|>|90", b.PerformanceCondition);
				b.PerformanceCondition = "SQLServer:Databases|No such counter|msdb|>|90";
				Assert.Contains("performance_condition", Apply(b));

				b.PerformanceCondition = null;
				b.Severity = 20;
				Assert.Null(Apply(b));
				Assert.Equal(DBNull.Value, r["performance_condition"]);
				Assert.Equal(20, (int)r["severity"]);
			}
		}

		[Fact]
		public void NotificationsAreAddedChangedAndRemovedPerOperator()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Operators(s, "Cid", "Ann", "Bob");
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				Assert.Equal(new[] { "Ann", "Bob", "Cid" }, a.OperatorNotify.Cast<SendAlertTo>().Select(n => n.Name));
				a.Name = "Fatal";
				a.Severity = 20;
				Notify(a, "Ann").Email = true;
				Notify(a, "Bob").Pager = true;
				Assert.Null(Apply(a));
				Assert.Equal(new[] { 1, 2, 0 }, new[] { "Ann", "Bob", "Cid" }.Select(o => Notified(s, "Fatal", o)));

				AlertProperties b = new AlertProperties(con, "Fatal", false);
				SendAlertTo ann = Notify(b, "Ann"), bob = Notify(b, "Bob"), cid = Notify(b, "Cid");
				Assert.True(ann.Email && ann.InitialEmail && !ann.Pager && !ann.NetAddress);
				Assert.True(bob.Pager && bob.InitialPager && !bob.Email);
				Assert.False(cid.IsSmthExist());
				Assert.False(b.IsChangesWereMade());

				ann.NetAddress = true;
				bob.Pager = false;
				cid.Pager = true;
				Assert.Null(Apply(b));
				Assert.Equal(new[] { 5, 0, 2 }, new[] { "Ann", "Bob", "Cid" }.Select(o => Notified(s, "Fatal", o)));
				Assert.Equal(2, (int)Alert(s, "Fatal")["has_notification"]);
				Assert.False(b.IsChangesWereMade());
			}
		}

		[Fact]
		public void TheHistoryLoadsAndResetCounterZeroesItAtTheNextApply()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				a.Name = "Busy";
				a.Severity = 19;
				// A new alert has no counter to reset.
				a.ResetCounter = true;
				Assert.DoesNotContain("occurrence_count", a.GenerateScript());
				Assert.Null(Apply(a));
				DataRow r = Alert(s, "Busy");
				r["occurrence_count"] = 7;
				r["last_occurrence_date"] = 20240102;
				r["last_occurrence_time"] = 30405;
				r["count_reset_date"] = 20200101;

				AlertProperties b = new AlertProperties(con, "Busy", false);
				Assert.Equal(7, b.OccurrenceCount);
				Assert.Equal(new DateTime(2024, 1, 2, 3, 4, 5), b.LastOccurrenceDate);
				Assert.Equal(new DateTime(2020, 1, 1), b.CountResetDate);
				Assert.False(b.IsChangesWereMade());
				b.ResetCounter = true;
				Assert.True(b.IsChangesWereMade());
				Assert.Null(Apply(b));
				Assert.Equal(0, (int)r["occurrence_count"]);
				Assert.Equal(DateTime.Today, DateTime.ParseExact(r["count_reset_date"].ToString(), "yyyyMMdd", null));
				Assert.False(b.ResetCounter);
				Assert.Equal(0, b.OccurrenceCount);
			}
		}

		[Fact]
		public void ARenamedAlertKeepsItsNotificationsAndRunsTheChosenJobUntilItIsDetached()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Operators(s, "Ann");
				Guid backup = AddJob(con, "Backup"), cleanup = AddJob(con, "Cleanup");
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				a.Name = "Old";
				a.Severity = 18;
				a.JobName = "Backup";
				Notify(a, "Ann").Email = true;
				Assert.Null(Apply(a));
				Assert.Equal(backup, Alert(s, "Old")["job_id"]);

				AlertProperties b = new AlertProperties(con, "Old", false);
				Assert.Equal("Backup", b.JobName);
				b.Name = "New";
				b.JobName = "Cleanup";
				Notify(b, "Ann").Pager = true;
				// The notification fails after the rename went through; the retry sends only it.
				DataTable ops = s.Server.Catalog.Tables["sysoperators"];
				object[] ann = ops.Rows[0].ItemArray;
				ops.Rows.RemoveAt(0);
				Assert.Contains("Ann", Apply(b));
				Assert.Equal(cleanup, Alert(s, "New")["job_id"]);
				ops.Rows.Add(ann);
				Assert.Null(Apply(b));
				Assert.Equal(3, Notified(s, "New", "Ann"));
				Assert.Equal(a.ID, b.ID);

				b.ReloadAlert("New");
				Assert.Equal("Cleanup", b.JobName);
				b.JobName = null;
				Assert.Null(Apply(b));
				Assert.Equal(Guid.Empty, Alert(s, "New")["job_id"]);
				b.ReloadAlert("New");
				Assert.Null(b.JobName);
			}
		}

		[Fact]
		public void TheScriptListsInApplyOrderWhatTheApplyThenDoes()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Message(s, 50001, false);
				Operators(s, "Ann", "Bob");
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				a.Name = "Sev";
				a.Severity = 16;
				a.IncludeEventDescription = OperatorNotifyType.Dont;
				Notify(a, "Bob").Email = true;
				Assert.Equal("EXEC msdb.dbo.sp_add_alert @name = N'Sev', @message_id = 0, @severity = 16, @enabled = 1, "
					+ "@delay_between_responses = 0, @include_event_description_in = 0\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_add_notification @alert_name = N'Sev', @operator_name = N'Bob', @notification_method = 1\r\nGO\r\n",
					a.GenerateScript());
				Assert.Null(Apply(a));

				AlertProperties b = new AlertProperties(con, "Sev", false);
				Assert.Null(b.GenerateScript());
				b.Name = "O'Neil's";
				b.MessageID = 50001;
				b.Severity = 0;
				b.ResetCounter = true;
				b.MakeMessageLogged = true;
				Notify(b, "Ann").NetAddress = true;
				Notify(b, "Bob").Email = false;
				string head = "EXEC msdb.dbo.sp_update_alert @name = N'Sev', @new_name = N'O''Neil''s', @message_id = 50001, "
					+ "@severity = 0, @performance_condition = N''\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_update_alert @name = N'O''Neil''s', @occurrence_count = 0\r\nGO\r\n";
				string tail = "EXEC msdb.dbo.sp_add_notification @alert_name = N'O''Neil''s', @operator_name = N'Ann', @notification_method = 4\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_delete_notification @alert_name = N'O''Neil''s', @operator_name = N'Bob'\r\nGO\r\n";
				Assert.Equal(head + "EXEC master.dbo.sp_altermessage @message_id = 50001, @parameter = N'WITH_LOG', "
					+ "@parameter_value = N'true'\r\nGO\r\n" + tail, b.GenerateScript());

				Alert(s, "Sev")["occurrence_count"] = 3;
				Assert.Null(Apply(b));
				DataRow r = Alert(s, "O'Neil's");
				Assert.Equal(new object[] { 50001, 0, 0, DBNull.Value }, new[] { r["message_id"], r["severity"], r["occurrence_count"], r["performance_condition"] });
				Assert.Equal(new[] { 4, 0 }, new[] { "Ann", "Bob" }.Select(o => Notified(s, "O'Neil's", o)));
				Assert.Equal(1, s.Server.Catalog.Tables["sysmessages"].Select("message_id = 50001")[0]["is_event_logged"]);
				Assert.Null(b.GenerateScript());
			}
		}
	}
}
