using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.JobManagement;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class ScheduleTests
	{
		static readonly DateTime Start = new DateTime(2007, 1, 15);

		static void AddJob(SqlConnection con, string name)
		{
			con.Open();
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_add_job", con);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@job_name", name);
			cmd.ExecuteNonQuery();
			con.Close();
		}

		static DataRow Row(StandIn s, string name)
		{
			return s.Server.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == name);
		}

		static int[] Stored(DataRow r, params string[] columns)
		{
			return columns.Select(c => (int)r[c]).ToArray();
		}

		/// <summary>A new schedule of the job, saved as the dialog's ExecOnExit does.</summary>
		static ScheduleADOProperties Add(SqlConnection con, string job, string name, Action<ScheduleADOProperties> set)
		{
			ScheduleADOProperties p = new ScheduleADOProperties(con, null, true, job, null, false, new string[0]);
			p.ScheduleName = name;
			p.ActiveStartDate = Start;
			set(p);
			p.ExecuteScript();
			return p;
		}

		[Fact]
		public void EachFrequencyTypeIsStoredAsMsdbHoldsItAndDescribedAsTheAgentShowsIt()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddJob(con, "Backup");
				Add(con, "Backup", "Daily", p => { });
				Add(con, "Backup", "Weekly", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.Weekly;
					p.FrequencyInterval = 0x2 | 0x8 | 0x20;
					p.FrequencyRecurrenceFactor = 2;
					p.ActiveStartTimeOfDay = Start.AddHours(9.5);
					p.ActiveEndDate = new DateTime(2007, 12, 31);
				});
				Add(con, "Backup", "Monthly", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.Monthly;
					p.FrequencyInterval = 15;
					p.FrequencyRecurrenceFactor = 3;
					p.FrequencySubDay = ScheduleFrequencySubDay.Hour;
					p.FrequencySubDayInterval = 2;
					p.ActiveStartTimeOfDay = Start.AddHours(8);
					p.ActiveEndTimeOfDay = Start.AddHours(18);
				});
				Add(con, "Backup", "Relative", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.MonthlyRelative;
					p.FrequencyInterval = 10;
					p.FrequencyRelativeInterval = 16;
					p.FrequencySubDay = ScheduleFrequencySubDay.Minute;
					p.FrequencySubDayInterval = 30;
				});
				Add(con, "Backup", "Once", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.OneTime;
					p.ActiveStartDate = new DateTime(2007, 1, 20);
					p.ActiveStartTimeOfDay = new DateTime(2007, 1, 20, 14, 45, 0);
				});
				Assert.Equal(ConnectionState.Closed, con.State);

				string[] columns = { "enabled", "freq_type", "freq_interval", "freq_subday_type", "freq_subday_interval",
					"freq_relative_interval", "freq_recurrence_factor", "active_start_date", "active_end_date",
					"active_start_time", "active_end_time" };
				Assert.Equal(new[] { 1, 4, 1, 1, 1, 1, 1, 20070115, 99991231, 0, 235959 }, Stored(Row(s, "Daily"), columns));
				Assert.Equal(new[] { 8, 42, 2, 20071231, 93000 }, Stored(Row(s, "Weekly"), "freq_type", "freq_interval",
					"freq_recurrence_factor", "active_end_date", "active_start_time"));
				Assert.Equal(new[] { 16, 15, 8, 2, 3, 80000, 180000 }, Stored(Row(s, "Monthly"), "freq_type", "freq_interval",
					"freq_subday_type", "freq_subday_interval", "freq_recurrence_factor", "active_start_time", "active_end_time"));
				Assert.Equal(new[] { 32, 10, 16, 1, 4, 30 }, Stored(Row(s, "Relative"), "freq_type", "freq_interval",
					"freq_relative_interval", "freq_recurrence_factor", "freq_subday_type", "freq_subday_interval"));
				Assert.Equal(new[] { 1, 20070120, 144500 }, Stored(Row(s, "Once"), "freq_type", "active_start_date", "active_start_time"));

				string[] names = { "Daily", "Weekly", "Monthly", "Relative", "Once" };
				string[] expected =
				{
					"Occurs every day at 12:00:00 AM. Schedule will be used starting on 1/15/2007.",
					"Occurs every 2 week(s) on Monday, Wednesday, Friday at 9:30:00 AM. Schedule will be used between 1/15/2007 and 12/31/2007.",
					"Occurs every 3 month(s) on day 15 of that month every 2 hour(s) between 8:00:00 AM and 6:00:00 PM. Schedule will be used starting on 1/15/2007.",
					"Occurs every month on the last weekend day of that month every 30 minute(s) between 12:00:00 AM and 11:59:59 PM. Schedule will be used starting on 1/15/2007.",
					"Occurs on 1/20/2007 at 2:45:00 PM."
				};
				for (int i = 0; i < names.Length; i++)
				{
					ScheduleADOProperties loaded = new ScheduleADOProperties(con, names[i], false, "Backup", null, false, names);
					Assert.Equal(expected[i], loaded.Description());
					Assert.Equal((int)Row(s, names[i])["schedule_id"], loaded.JobScheduleID);
					Assert.False(loaded.IsChanged);
				}
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void AnEditedScheduleIsUpdatedUnderItsLoadedNameWithOnlyWhatChanged()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddJob(con, "Backup");
				int id = Add(con, "Backup", "Nightly", p => { }).JobScheduleID;
				ScheduleADOProperties p2 = new ScheduleADOProperties(con, id, false, "Backup", null, false, new[] { "Nightly" });
				Assert.Null(p2.GenerateScript(true));
				p2.ScheduleName = "Every night";
				p2.FrequencyInterval = 2;
				Assert.True(p2.IsNameChanged);
				Assert.Equal("EXEC msdb.dbo.sp_update_jobschedule @job_name = N'Backup', @name = N'Nightly', "
					+ "@new_name = N'Every night', @freq_interval = 2\r\nGO\r\n", p2.GenerateScript(true));

				p2.ExecuteScript();
				DataRow row = Row(s, "Every night");
				Assert.Equal(new[] { id, 2 }, Stored(row, "schedule_id", "freq_interval"));
				// What the dialog reports after running it: the rename from the loaded name.
				Assert.True(p2.IsChanged && p2.IsNameChanged);
				Assert.Equal("Nightly", p2.OldScheduleName);
				Assert.Null(p2.GenerateScript(true));

				p2.Enabled = false;
				Assert.Equal("EXEC msdb.dbo.sp_update_jobschedule @job_name = N'Backup', @name = N'Every night', @enabled = 0\r\nGO\r\n",
					p2.GenerateScript(true));
				p2.ExecuteScript();
				Assert.Equal(0, (int)Row(s, "Every night")["enabled"]);
			}
		}

		[Fact]
		public void ANameOrDescriptionOfAnotherScheduleOfTheJobIsADuplicateButItsOwnIsNot()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddJob(con, "Backup");
				string[] names = { "Nightly", "Weekly" };
				Add(con, "Backup", "Nightly", p => { });
				Add(con, "Backup", "Weekly", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.Weekly;
					p.FrequencyInterval = 1;
				});
				string[] descriptions = names.Select(n => new ScheduleADOProperties(con, n, false, "Backup", null, false, names).Description()).ToArray();

				ScheduleADOProperties fresh = new ScheduleADOProperties(con, null, true, "Backup", null, false, names);
				fresh.ExistedDescriptions = descriptions;
				fresh.ScheduleName = "weekly ";
				Assert.True(fresh.CheckExistedScheduleName());
				fresh.ScheduleName = "Monthly";
				Assert.False(fresh.CheckExistedScheduleName());
				Assert.Equal(-1, fresh.CheckExistedScheduleDescription("Occurs every 2 days"));
				// The dialog's own text, or the same values as another schedule.
				Assert.Equal(1, fresh.CheckExistedScheduleDescription(descriptions[1]));
				fresh.ActiveStartDate = Start;
				Assert.Equal(0, fresh.CheckExistedScheduleDescription("Occurs every 2 days"));

				ScheduleADOProperties own = new ScheduleADOProperties(con, "Nightly", false, "Backup", null, false, names);
				own.ExistedDescriptions = descriptions;
				Assert.False(own.CheckExistedScheduleName());
				Assert.Equal(-1, own.CheckExistedScheduleDescription(descriptions[0]));
				own.ScheduleName = "WEEKLY";
				Assert.True(own.CheckExistedScheduleName());
			}
		}

		[Fact]
		public void CancelRollsBackToTheValuesTheDialogOpenedWith()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddJob(con, "Backup");
				Add(con, "Backup", "Nightly", p => p.ActiveEndDate = new DateTime(2007, 3, 1));
				ScheduleADOProperties p2 = new ScheduleADOProperties(con, "Nightly", false, "Backup", null, false, new[] { "Nightly" });
				string before = p2.Description();
				p2.SetDefaults();
				p2.ScheduleName = "Renamed";
				p2.FrequencyType = ScheduleFrequencyType.OneTime;
				p2.RecurringStartDate = p2.ActiveStartDate;
				p2.ActiveStartDate = p2.OneTimeStartDate.AddDays(3);
				p2.ActiveEndDate = DateTime.MaxValue;
				p2.RollBackToDefaults();
				Assert.Equal("Nightly", p2.ScheduleName);
				Assert.Equal(before, p2.Description());
				Assert.False(p2.IsChanged);
				Assert.Null(p2.GenerateScript(true));

				// OK accepts the edits; a later cancel goes back to them, not to the server's values.
				p2.FrequencyInterval = 3;
				p2.SaveUIState();
				p2.SetDefaults();
				p2.FrequencyInterval = 5;
				p2.RollBackToDefaults();
				Assert.Equal(3, p2.FrequencyInterval);
				Assert.True(p2.IsChanged);
			}
		}

		[Fact]
		public void AScheduleKeptAsXmlComesBackWithItsEditsAndSavesUnderItsServerName()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AddJob(con, "Backup");
				Add(con, "Backup", "Nightly", p => { });
				ScheduleADOProperties p2 = new ScheduleADOProperties(con, "Nightly", false, "Backup", null, false, new[] { "Nightly", "Weekly" });
				p2.ScheduleName = "Weeknights";
				p2.FrequencyType = ScheduleFrequencyType.Weekly;
				p2.FrequencyInterval = 0x3E;

				ScheduleADOProperties back = ScheduleADOProperties.FromXml(p2.ToXml());
				Assert.Equal(p2.Description(), back.Description());
				Assert.Equal(new[] { "Nightly", "Weekly" }, back.ExistedSchedulesNames);
				Assert.Equal("Nightly", back.OldScheduleName);
				Assert.Equal(p2.GenerateScript(true), back.GenerateScript(true));
				back.ExecuteScript();
				Assert.Equal(new[] { 8, 62 }, Stored(Row(s, "Weeknights"), "freq_type", "freq_interval"));
			}
		}
	}
}
