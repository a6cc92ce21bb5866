using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class OperatorTests
	{
		private static void AddAlerts(StandIn s, params string[] names)
		{
			DataTable t = s.Server.Catalog.Tables["sysalerts"];
			foreach (string name in names)
			{
				DataRow r = t.NewRow();
				r["id"] = t.Rows.Count + 1;
				r["name"] = name;
				r["has_notification"] = 0;
				t.Rows.Add(r);
			}
		}

		/// <summary>An operator row as sp_add_operator leaves it; returns its id.</summary>
		private static int AddOperator(StandIn s, string name, int pagerDays)
		{
			DataTable t = s.Server.Catalog.Tables["sysoperators"];
			int id = t.Rows.Count + 1;
			t.Rows.Add(id, name, 1, name.Replace(' ', '.') + "@example.com", 0, 0, "pager@example.com", 0, 0,
				80000, 170000, 100000, 140000, 90000, 180000, pagerDays, null, 20240105, 93000, 99);
			return id;
		}

		private static void AddNotification(StandIn s, string alert, int operatorId, int method)
		{
			DataRow a = s.Server.Catalog.Tables["sysalerts"].Select("name = '" + alert + "'")[0];
			s.Server.Catalog.Tables["sysnotifications"].Rows.Add(a["id"], operatorId, method);
			a["has_notification"] = 1;
		}

		/// <summary>The notification_method of an alert for an operator, 0 when there is none.</summary>
		private static int Method(StandIn s, string alert, string op)
		{
			DataSet c = s.Server.Catalog;
			object alertId = c.Tables["sysalerts"].Select("name = '" + alert + "'")[0]["id"];
			object opId = c.Tables["sysoperators"].Select("name = '" + op + "'")[0]["id"];
			return c.Tables["sysnotifications"].Rows.Cast<DataRow>()
				.Where(n => n["alert_id"].Equals(alertId) && n["operator_id"].Equals(opId))
				.Select(n => (int)n["notification_method"]).FirstOrDefault();
		}

		private static SendAlertTo Alert(OperatorProperties op, string name)
		{
			return op.sendAlertToArray.Single(a => a.Name == name);
		}

		/// <summary>Runs ApplyingChanges on a worker thread as the dialog does; returns whether it succeeded.</summary>
		private static bool Apply(OperatorProperties op, out ApplyResult result)
		{
			ApplyResult got = null;
			bool ok = false;
			op.OnApplySuccessful += r => { got = r; ok = true; };
			op.OnApplyError += r => got = r;
			Thread t = new Thread(op.ApplyingChanges);
			t.Start();
			t.Join();
			result = got;
			return ok;
		}

		private static DateTime At(int h, int m, int sec)
		{
			return DateTime.Today.Add(new TimeSpan(h, m, sec));
		}

		[Fact]
		public void ANewOperatorIsCreatedWithItsNotificationsAndItsPagerScheduleIsKept()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddAlerts(s, "Disk full", "Deadlock", "Log full");
				OperatorProperties op = new OperatorProperties(con, "", false);
				Assert.Equal(new[] { "Deadlock", "Disk full", "Log full" }, op.sendAlertToArray.Select(a => a.Name));
				Assert.DoesNotContain(op.sendAlertToArray, a => a.IsSmthExist());
				Assert.True(op.IsChangesWereMade());

				op.Name = "DBA on call";
				op.EMail = "dba@example.com";
				op.Pager = "pager@example.com";
				op.NetAddress = "DBAPC";
				op.Enabled = false;
				op.PagerDays = PagerWorkingDays.AlwaysActive;
				op.PagerDays |= PagerWorkingDays.Monday;
				op.PagerDays |= PagerWorkingDays.Saturday;
				op.WeekdayPagerStartTime = At(8, 30, 0);
				op.WeekdayPagerEndTime = At(17, 45, 30);
				op.SaturdayPagerStartTime = At(10, 0, 0);
				op.SaturdayPagerEndTime = At(12, 0, 0);
				op.SundayPagerStartTime = At(0, 0, 0);
				op.SundayPagerEndTime = At(23, 59, 59);
				Alert(op, "Deadlock").Email = true;
				Alert(op, "Deadlock").Pager = true;
				Alert(op, "Disk full").NetAddress = true;

				ApplyResult result;
				Assert.True(Apply(op, out result));
				Assert.Equal(CurrentThreadOperation.Save, result.Operation);
				Assert.Equal(ConnectionState.Closed, con.State);
				DataRow row = s.Server.Catalog.Tables["sysoperators"].Rows.Cast<DataRow>().Single();
				Assert.Equal(row["id"], op.ID);
				Assert.Equal(new object[] { "DBA on call", 0, "dba@example.com", "pager@example.com", "DBAPC", 66, 83000, 174530, 100000, 120000, 0, 235959 },
					new[] { "name", "enabled", "email_address", "pager_address", "netsend_address", "pager_days", "weekday_pager_start_time",
						"weekday_pager_end_time", "saturday_pager_start_time", "saturday_pager_end_time", "sunday_pager_start_time",
						"sunday_pager_end_time" }.Select(c => row[c]));
				Assert.Equal(3, Method(s, "Deadlock", "DBA on call"));
				Assert.Equal(4, Method(s, "Disk full", "DBA on call"));
				Assert.Equal(0, Method(s, "Log full", "DBA on call"));
				Assert.False(op.IsChangesWereMade());

				OperatorProperties again = new OperatorProperties(con, "DBA on call", false);
				Assert.Equal(PagerWorkingDays.Monday | PagerWorkingDays.Saturday, again.PagerDays);
				Assert.Equal(new TimeSpan(17, 45, 30), again.WeekdayPagerEndTime.TimeOfDay);
				Assert.Equal(new TimeSpan(10, 0, 0), again.SaturdayPagerStartTime.TimeOfDay);
				Assert.Equal(new TimeSpan(23, 59, 59), again.SundayPagerEndTime.TimeOfDay);
				Assert.False(again.Enabled);
				Assert.True(Alert(again, "Deadlock").Pager && Alert(again, "Disk full").NetAddress && !Alert(again, "Disk full").Email);
			}
		}

		[Fact]
		public void ARenameAndAddedChangedAndRemovedNotificationsAreScriptedAsTheCallsTheApplyRuns()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddAlerts(s, "A", "B", "C", "D");
				int id = AddOperator(s, "Night DBA", 0);
				AddNotification(s, "B", id, 1);
				AddNotification(s, "C", id, 2);
				AddNotification(s, "D", id, 1);
				OperatorProperties op = new OperatorProperties(con, id, false);
				Assert.Equal("Night DBA", op.Name);

				op.Name = "Night shift DBA";
				Alert(op, "A").Email = true;
				Alert(op, "B").NetAddress = true;
				Alert(op, "C").Pager = false;
				Assert.Equal(
					"EXEC msdb.dbo.sp_update_operator @name = N'Night DBA', @new_name = N'Night shift DBA'\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_add_notification @alert_name = N'A', @operator_name = N'Night shift DBA', @notification_method = 1\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_update_notification @alert_name = N'B', @operator_name = N'Night shift DBA', @notification_method = 5\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_delete_notification @alert_name = N'C', @operator_name = N'Night shift DBA'\r\nGO\r\n",
					op.GenerateScript());

				ApplyResult result;
				Assert.True(Apply(op, out result));
				DataRow row = s.Server.Catalog.Tables["sysoperators"].Rows.Cast<DataRow>().Single();
				Assert.Equal("Night shift DBA", row["name"]);
				Assert.Equal(id, op.ID);
				Assert.Equal(new[] { 1, 5, 0, 1 }, new[] { "A", "B", "C", "D" }.Select(a => Method(s, a, "Night shift DBA")));
				Assert.Null(op.GenerateScript());
			}
		}

		[Fact]
		public void AnOperatorWhoseValuesAreSetBackAsTheDialogDoesHasNoChanges()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddAlerts(s, "Disk full");
				int never = AddOperator(s, "Never paged", 0);
				int weekdays = AddOperator(s, "Weekdays", 62);
				AddNotification(s, "Disk full", weekdays, 5);
				DataTable jobs = s.Server.Catalog.Tables["sysjobs"];
				foreach (object[] job in new[] { new object[] { "Backup", 2, weekdays, 3, never }, new object[] { "Index", 0, weekdays, 0, 0 } })
				{
					DataRow j = jobs.NewRow();
					j["job_id"] = Guid.NewGuid();
					j["name"] = job[0];
					j["notify_level_email"] = job[1];
					j["notify_email_operator_id"] = job[2];
					j["notify_level_page"] = job[3];
					j["notify_page_operator_id"] = job[4];
					j["notify_level_netsend"] = j["notify_netsend_operator_id"] = 0;
					jobs.Rows.Add(j);
				}

				OperatorProperties op = new OperatorProperties(con, "Weekdays", false);
				Assert.Equal(PagerWorkingDays.Monday | PagerWorkingDays.Tuesday | PagerWorkingDays.Wednesday | PagerWorkingDays.Thursday | PagerWorkingDays.Friday, op.PagerDays);
				JobNotification backup = op.JobNotifyArray.Single();
				Assert.Equal(new object[] { "Backup", JobNotifyLevel.OnFailure, JobNotifyLevel.Never, JobNotifyLevel.Never },
					new object[] { backup.Name, backup.EmailNotifyType, backup.NetNotifyType, backup.PagerNotifyType });
				Assert.Equal(OperatorNotifyType.NetSend, op.LastWasNotifiedBy);
				Assert.Equal(new DateTime(2024, 1, 5, 9, 30, 0), op.LastNetDate);
				Assert.True(Alert(op, "Disk full").Email && Alert(op, "Disk full").NetAddress);

				foreach (OperatorProperties o in new[] { op, new OperatorProperties(con, never, false) })
				{
					// FirstDataLoad, the text handlers, the grid's time editors and SaveProperties.
					o.Name = o.Name.Trim();
					o.EMail = o.EMail.Trim();
					o.NetAddress = o.NetAddress.Trim();
					o.Pager = o.Pager;
					o.Enabled = o.Enabled;
					o.WeekdayPagerStartTime = o.WeekdayPagerStartTime;
					o.SundayPagerEndTime = o.SundayPagerEndTime;
					PagerWorkingDays loaded = o.PagerDays;
					o.PagerDays = PagerWorkingDays.AlwaysActive;
					for (int bit = 1; bit <= 64; bit <<= 1)
					{
						if (((int)loaded & bit) != 0)
						{
							o.PagerDays |= (PagerWorkingDays)bit;
						}
					}
					Assert.False(o.IsChangesWereMade());
					Assert.Null(o.GenerateScript());
				}
			}
		}

		[Fact]
		public void APagerHourChangeIsSavedAndAlwaysActiveIsStoredAsEveryDayAllDay()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddOperator(s, "Weekdays", 62);
				AddOperator(s, "Every day", 127);
				Assert.Equal((PagerWorkingDays)127, new OperatorProperties(con, "Every day", false).PagerDays);
				OperatorProperties op = new OperatorProperties(con, "Weekdays", false);
				op.WeekdayPagerEndTime = At(19, 0, 0);
				ApplyResult result;
				Assert.True(Apply(op, out result));
				DataRow row = s.Server.Catalog.Tables["sysoperators"].Rows[0];
				Assert.Equal(new object[] { 62, 190000 }, new[] { row["pager_days"], row["weekday_pager_end_time"] });

				op = new OperatorProperties(con, "Weekdays", false);
				op.PagerDays = PagerWorkingDays.AlwaysActive;
				Assert.True(Apply(op, out result));
				Assert.Equal(new object[] { 127, 0, 235959, 0, 235959, 0, 235959 },
					new[] { "pager_days", "weekday_pager_start_time", "weekday_pager_end_time", "saturday_pager_start_time",
						"saturday_pager_end_time", "sunday_pager_start_time", "sunday_pager_end_time" }.Select(c => row[c]));

				OperatorProperties again = new OperatorProperties(con, "Weekdays", false);
				Assert.Equal(PagerWorkingDays.AlwaysActive, again.PagerDays);
				again.PagerDays = PagerWorkingDays.AlwaysActive;
				Assert.False(again.IsChangesWereMade());
			}
		}

		[Fact]
		public void AFailedApplyReportsTheServerMessageAndKeepsTheChangesPending()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddOperator(s, "First", 0);
				AddOperator(s, "Second", 0);
				OperatorProperties op = new OperatorProperties(con, "Second", false);
				op.Name = "First";
				ApplyResult result;
				Assert.False(Apply(op, out result));
				Assert.Equal(CurrentThreadOperation.Save, result.Operation);
				Assert.Contains("already exists", result.Message);
				Assert.False(result.Aborted);
				Assert.False(result.ShowException);
				Assert.Equal(ConnectionState.Closed, con.State);
				Assert.Equal(new[] { "First", "Second" }, s.Server.Catalog.Tables["sysoperators"].Rows.Cast<DataRow>().Select(r => (string)r["name"]));
				Assert.True(op.IsChangesWereMade());
			}
		}

		[Fact]
		public void TheAgentStateIsReadAndATestMessageGoesToTheAddressThroughATemporaryOperator()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				OperatorProperties op = new OperatorProperties(con, "", false);
				Assert.True(op.IsSQLServerAgentRunning());
				s.Server.Catalog.Tables["services"].Rows[0]["current_state"] = "Stopped.";
				Assert.False(op.IsSQLServerAgentRunning());

				op.CheckMail("oncall@example.com");
				DataRow mail = s.Server.Catalog.Tables["sysmail_mailitems"].Rows.Cast<DataRow>().Single();
				Assert.Equal("oncall@example.com", mail["recipients"]);
				Assert.Contains("oncall@example.com", (string)mail["body"]);
				Assert.Empty(s.Server.Catalog.Tables["sysoperators"].Rows);
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}
	}
}
