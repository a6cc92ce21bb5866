/*
 * Tests for saving, reading back, describing, duplicate-checking and XML round-tripping of job
 * schedules through ScheduleADOProperties, and for driving the ScheduleBaseControl dialog by its
 * named controls. The first class writes schedules to msdb over a StandIn connection and reads the
 * resulting sysschedules rows from StandIn's catalog DataSet, comparing them as int arrays. The
 * second class gets a new sampled StandIn per test, because xUnit builds a new instance for each
 * fact. Its dialogs are opened through Open, which subscribes m_heard before showing. Helpers set
 * editors by control name, and Ok answers any message boxes in order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.SchedulePropertiesControl;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement;
using Quest.JobManagement.Events;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class ScheduleTests
	{
		/// <summary>
		/// Add gives every schedule this start date, so stored rows hold active_start_date 20070115
		/// and descriptions read 1/15/2007 unless a test overrides it.
		/// </summary>
		static readonly DateTime Start = new DateTime(2007, 1, 15);

		/// <summary>
		/// Opens and closes the connection itself, so the first test's checks that the connection
		/// ends Closed still hold after jobs are added.
		/// </summary>
		static void AddJob(SqlConnection con, string name)
		{
			con.Open();
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_add_job", con);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@job_name", name);
			cmd.ExecuteNonQuery();
			con.Close();
		}

		/// <summary>
		/// Single throws when no row or more than one row has the name, so schedule names must be
		/// unique within a test's catalog.
		/// </summary>
		static DataRow Row(StandIn s, string name)
		{
			return s.Server.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == name);
		}

		/// <summary>
		/// Values come back in the order the columns are given, so expected arrays line up column
		/// by column; a column whose value is not a boxed int fails the unboxing cast.
		/// </summary>
		internal static int[] Stored(DataRow r, params string[] columns)
		{
			return columns.Select(c => (int)r[c]).ToArray();
		}

		/// <summary>A new schedule of the job, saved as the dialog's ExecOnExit does.</summary>
		static ScheduleADOProperties Add(SqlConnection con, string job, string name, Action<ScheduleADOProperties> set)
		{
			// A null name with true is how these tests build a schedule not yet in msdb; loaded
			// schedules pass a name or id with false.
			ScheduleADOProperties p = new ScheduleADOProperties(con, null, true, job, null, false, new string[0]);
			p.ScheduleName = name;
			// Set before the callback, so a callback such as the "Once" one can override the start
			// date.
			p.ActiveStartDate = Start;
			set(p);
			// Returns the saved object so callers can read JobScheduleID, as the rename test does.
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
				// An untouched schedule stores the defaults checked below: daily (freq_type 4),
				// every 1 day, end date 99991231 and times 0 to 235959.
				Add(con, "Backup", "Daily", p => { });
				Add(con, "Backup", "Weekly", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.Weekly;
					// Weekday bits Monday 2, Wednesday 8 and Friday 32 sum to 42, the stored
					// freq_interval, and are described as "Monday, Wednesday, Friday".
					p.FrequencyInterval = 0x2 | 0x8 | 0x20;
					p.FrequencyRecurrenceFactor = 2;
					// 9.5 hours after midnight is 09:30, stored in HHMMSS form as 93000.
					p.ActiveStartTimeOfDay = Start.AddHours(9.5);
					p.ActiveEndDate = new DateTime(2007, 12, 31);
				});
				Add(con, "Backup", "Monthly", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.Monthly;
					p.FrequencyInterval = 15;
					p.FrequencyRecurrenceFactor = 3;
					// Hour is stored as freq_subday_type 8, so with interval 2 and times 8:00 to
					// 18:00 the row holds 8, 2, 80000 and 180000.
					p.FrequencySubDay = ScheduleFrequencySubDay.Hour;
					p.FrequencySubDayInterval = 2;
					p.ActiveStartTimeOfDay = Start.AddHours(8);
					p.ActiveEndTimeOfDay = Start.AddHours(18);
				});
				Add(con, "Backup", "Relative", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.MonthlyRelative;
					// Interval 10 with relative interval 16 is what the description calls "the
					// last weekend day"; Minute is stored as subday type 4.
					p.FrequencyInterval = 10;
					p.FrequencyRelativeInterval = 16;
					p.FrequencySubDay = ScheduleFrequencySubDay.Minute;
					p.FrequencySubDayInterval = 30;
				});
				Add(con, "Backup", "Once", p =>
				{
					p.FrequencyType = ScheduleFrequencyType.OneTime;
					p.ActiveStartDate = new DateTime(2007, 1, 20);
					// A one-time schedule stores freq_type 1, with this date and time as 20070120
					// and 144500.
					p.ActiveStartTimeOfDay = new DateTime(2007, 1, 20, 14, 45, 0);
				});
				// Five saves leave the connection closed, as it was before each ExecuteScript.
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
					// Each schedule is loaded by name with false, given the full list of names. A
					// freshly loaded object must report the row's schedule_id and IsChanged false.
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
				// The id of the saved schedule lets p2 be loaded by id instead of by name.
				int id = Add(con, "Backup", "Nightly", p => { }).JobScheduleID;
				ScheduleADOProperties p2 = new ScheduleADOProperties(con, id, false, "Backup", null, false, new[] { "Nightly" });
				// Nothing has changed since loading, so no script is generated.
				Assert.Null(p2.GenerateScript(true));
				p2.ScheduleName = "Every night";
				p2.FrequencyInterval = 2;
				Assert.True(p2.IsNameChanged);
				// The update names the schedule by its loaded name and sends @new_name. Of the
				// values it carries only freq_interval, the one field that changed.
				Assert.Equal("EXEC msdb.dbo.sp_update_jobschedule @job_name = N'Backup', @name = N'Nightly', "
					+ "@new_name = N'Every night', @freq_interval = 2\r\nGO\r\n", p2.GenerateScript(true));

				p2.ExecuteScript();
				DataRow row = Row(s, "Every night");
				// Same schedule_id, so the rename updated the existing row and did not add a new
				// one.
				Assert.Equal(new[] { id, 2 }, Stored(row, "schedule_id", "freq_interval"));
				// What the dialog reports after running it: the rename from the loaded name.
				Assert.True(p2.IsChanged && p2.IsNameChanged);
				// After running, the old name and changed flags are kept, yet no script is
				// generated. The saved values have become the baseline for scripting.
				Assert.Equal("Nightly", p2.OldScheduleName);
				Assert.Null(p2.GenerateScript(true));

				p2.Enabled = false;
				// This update's @name is the name saved by the previous run, and only the disabled
				// flag is sent, as @enabled = 0.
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
				// Index 0 holds Nightly's description and index 1 holds Weekly's, the indexes the
				// description checks below return.
				string[] descriptions = names.Select(n => new ScheduleADOProperties(con, n, false, "Backup", null, false, names).Description()).ToArray();

				ScheduleADOProperties fresh = new ScheduleADOProperties(con, null, true, "Backup", null, false, names);
				fresh.ExistedDescriptions = descriptions;
				// "weekly " matches "Weekly", so the name check ignores case and the trailing
				// space.
				fresh.ScheduleName = "weekly ";
				Assert.True(fresh.CheckExistedScheduleName());
				fresh.ScheduleName = "Monthly";
				Assert.False(fresh.CheckExistedScheduleName());
				// -1 means no existing schedule matched the given text or fresh's own values.
				// Fresh's start date does not equal Start yet, so they differ from Nightly's.
				Assert.Equal(-1, fresh.CheckExistedScheduleDescription("Occurs every 2 days"));
				// The dialog's own text, or the same values as another schedule.
				Assert.Equal(1, fresh.CheckExistedScheduleDescription(descriptions[1]));
				fresh.ActiveStartDate = Start;
				// With the start date now Start, fresh's own values equal Nightly's defaults, so
				// index 0 is returned even though the passed text matches nothing.
				Assert.Equal(0, fresh.CheckExistedScheduleDescription("Occurs every 2 days"));

				ScheduleADOProperties own = new ScheduleADOProperties(con, "Nightly", false, "Backup", null, false, names);
				own.ExistedDescriptions = descriptions;
				// A loaded schedule's own name and description are not counted as duplicates.
				// Renaming it to another schedule's name, in any case, is.
				Assert.False(own.CheckExistedScheduleName());
				Assert.Equal(-1, own.CheckExistedScheduleDescription(descriptions[0]));
				own.ScheduleName = "WEEKLY";
				Assert.True(own.CheckExistedScheduleName());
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
				// 0x3E is 2+4+8+16+32 = 62, Monday through Friday, the freq_interval checked after
				// saving.
				p2.FrequencyInterval = 0x3E;

				// The object rebuilt from XML keeps the edits, the name list, the loaded name and
				// the script. Executing it updates the server row under its loaded name and
				// renames it to Weeknights.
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

	/// <summary>
	/// The schedule dialog driven as a user does: from the job dialog (a schedule held in memory
	/// until the job's OK) and from the frame's schedule button (a new job running the script).
	/// </summary>
	public class ScheduleDialogTests : IDisposable
	{
		/// <summary>
		/// Dates in this class use this day, so descriptions read 1/15/2027 and one-time rows store
		/// 20270115.
		/// </summary>
		static readonly DateTime Day = new DateTime(2027, 1, 15);
		/// <summary>
		/// The tests rely on the sampled catalog holding job "Nightly backup" with a daily schedule
		/// "Every night" under schedule_id 1, with freq_interval 1.
		/// </summary>
		readonly StandIn m_s = new StandIn().Sample();
		readonly SqlConnection m_con;
		/// <summary>
		/// Collects every SomeActionHappened event from dialogs opened through Open, in the order
		/// raised; tests check both count and order.
		/// </summary>
		readonly List<ActionEventArgs> m_heard = new List<ActionEventArgs>();

		public ScheduleDialogTests()
		{
			m_con = m_s.Connection();
		}

		public void Dispose()
		{
			m_s.Dispose();
		}

		/// <summary>The job "Nightly backup"'s schedule as the job dialog holds it (JobControl.StepsSchedulesHistoryLoad.cs).</summary>
		ScheduleADOProperties Held(string name)
		{
			// For a name, this loads that schedule as the job dialog holds it. For null, it builds
			// a new schedule whose ExistedDescriptions hold Every night's description, so OK can
			// detect a schedule with the same settings.
			string[] names = { "Every night" };
			if (name != null)
			{
				return new ScheduleADOProperties(m_con, name, false, "Nightly backup", null, false, names);
			}
			ScheduleADOProperties p = new ScheduleADOProperties(m_con, null, true, "Nightly backup", null, false, names);
			p.ExistedDescriptions = new[] { Held("Every night").Description() };
			return p;
		}

		ScheduleBaseControl Open(ScheduleBaseControl d)
		{
			// Subscribes before Show, so actions raised at any point after opening are recorded.
			d.SomeActionHappened += (sender, e) => m_heard.Add(e);
			d.Show();
			Ui.Pump(100);
			return d;
		}

		ScheduleBaseControl Open(ScheduleADOProperties p, bool isNew)
		{
			return Open(new ScheduleBaseControl(p, isNew));
		}

		static T C<T>(ScheduleBaseControl d, string name)
		{
			return Ui.Get<T>(d, name);
		}

		/// <summary>Types a value into a text box or spin and leaves it.</summary>
		static void Type(ScheduleBaseControl d, string name, object value)
		{
			// Spin editors take any numeric value through Convert.ToDecimal; any other control
			// needs a string value, or the cast throws.
			Control c = C<Control>(d, name);
			if (c is SpinEdit)
			{
				((SpinEdit)c).Value = Convert.ToDecimal(value);
			}
			else
			{
				c.Text = (string)value;
			}
			Ui.Call(c, "OnValidated", EventArgs.Empty);
		}

		static void Check(ScheduleBaseControl d, string name)
		{
			// Only checks. A radio choice is changed by checking another button of the group,
			// never by unchecking.
			C<CheckEdit>(d, name).Checked = true;
		}

		static void Pick(ScheduleBaseControl d, string name, int index)
		{
			// Selects by index, so callers depend on item order. In the type combo, indexes 0 to 3
			// are AutoStart, OnIdle, Daily and OneTime.
			C<ComboBoxEdit>(d, name).SelectedIndex = index;
		}

		/// <summary>Sets a date or time editor.</summary>
		static void Date(ScheduleBaseControl d, string name, DateTime value)
		{
			// Chooses between the time and date editors by the control's runtime type, so one
			// helper serves both kinds of field.
			if (C<Control>(d, name) is TimeEdit)
			{
				C<TimeEdit>(d, name).Time = value;
			}
			else
			{
				C<DateEdit>(d, name).DateTime = value;
			}
		}

		static string Shown(ScheduleBaseControl d)
		{
			return C<Control>(d, "memDesc").Text;
		}

		/// <summary>Presses OK, answering the message boxes in turn; the texts they showed.</summary>
		static string Ok(ScheduleBaseControl d, params DialogResult[] answers)
		{
			// Tests read an empty result as OK having shown no message box.
			using (Modals m = new Modals(answers))
			{
				Ui.Call(d, "btnOK_Click");
				Ui.Pump(100);
				return m.All;
			}
		}

		static int[] Values(ScheduleADOProperties p)
		{
			// The order is freq_type, freq_interval, recurrence factor and relative interval; a
			// daily run every 3 days gives {4, 3, 1, 1}.
			return new[] { (int)p.FrequencyType, p.FrequencyInterval, p.FrequencyRecurrenceFactor, p.FrequencyRelativeInterval };
		}

		[Fact]
		public void EachScheduleTypeShowsItsOwnPanel()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				string[] panels = { "panelEmpty", "panelRecurring", "panelOneTime" };
				ScheduleFrequencyType[] types = { ScheduleFrequencyType.AutoStart, ScheduleFrequencyType.OnIdle,
					ScheduleFrequencyType.Daily, ScheduleFrequencyType.OneTime };
				string[] shown = { "panelEmpty", "panelEmpty", "panelRecurring", "panelOneTime" };
				for (int i = 0; i < 4; i++)
				{
					Pick(d, "cboScheduleType", i);
					Assert.Equal(types[i], d.PLObject.FrequencyType);
					// AutoStart and OnIdle share the empty panel, and exactly one of the three
					// panels is visible for each type.
					Assert.Equal(new[] { shown[i] }, panels.Where(n => C<Panel>(d, n).Visible));
				}
			}
		}

		[Fact]
		public void EachRecurrenceIsStoredAsSet()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				ScheduleADOProperties p = d.PLObject;
				Type(d, "spnDDaySpin", 3);
				Assert.Equal(new[] { 4, 3, 1, 1 }, Values(p));

				Check(d, "rbWeekly");
				Type(d, "spnWWeekSpin", 2);
				foreach (string day in new[] { "Tuesday", "Friday" })
				{
					C<Panel>(d, "panelW").Controls.OfType<CheckEdit>().Single(c => c.Text == day).Checked = true;
				}
				// Tuesday 0x4 plus Friday 0x20 is 36, stored with a recurrence of every 2 weeks.
				Assert.Equal(new[] { 8, 0x4 | 0x20, 2, 1 }, Values(p));

				Check(d, "rbMonthly");
				Type(d, "spnMDay", 15);
				Type(d, "spnMMonthDay", 3);
				Assert.Equal(new[] { 16, 15, 3, 1 }, Values(p));

				Check(d, "rbMThe");
				// Week-number index i stores 2 to the power i, so index 4 gives 16 and index 1
				// gives 2. Week-day index i stores i+1, so 9 gives 10 and 8 gives 9.
				Pick(d, "cboMWeekNum", 4);
				Pick(d, "cboMWeekDays", 9);
				Type(d, "spnMMonthThe", 6);
				Assert.Equal(new[] { 32, 10, 6, 16 }, Values(p));
				// The months label must start to the right of the spin, or it would cover the
				// spin.
				Assert.True(C<Control>(d, "lblMMonth2").Left > C<Control>(d, "spnMMonthThe").Right, "the months spin shows");
				Pick(d, "cboMWeekNum", 1);
				Pick(d, "cboMWeekDays", 8);
				Assert.Equal(new[] { 32, 9, 6, 2 }, Values(p));
			}
		}

		[Fact]
		public void SwitchingBackToMonthlyRelativeStoresTheChosenDayAgain()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				Check(d, "rbMonthly");
				Check(d, "rbMThe");
				Pick(d, "cboMWeekNum", 2);
				Pick(d, "cboMWeekDays", 1);
				Check(d, "rbWeekly");
				Check(d, "chkWW");
				Check(d, "rbMonthly");
				// The weekly step overwrote freq_interval. Returning to monthly must store the
				// combo choices again: day index 1 as 2 and week index 2 as 4.
				Assert.Equal(new[] { 32, 2, 1, 4 }, Values(d.PLObject));
			}
		}

		[Fact]
		public void TheDailyFrequencyIsOnceAtATimeOrEveryHoursOrMinutesBetweenTwoTimes()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				ScheduleADOProperties p = d.PLObject;
				// A single time sets subday OneTime and moves the 6:30 into ActiveStartTimeOfDay.
				Date(d, "tedOccursOnceAt", Day.AddHours(6.5));
				Assert.Equal(ScheduleFrequencySubDay.OneTime, p.FrequencySubDay);
				Assert.Equal(new TimeSpan(6, 30, 0), p.ActiveStartTimeOfDay.TimeOfDay);

				Check(d, "rbOccursEvery");
				Type(d, "spnOccursEvery", 4);
				Date(d, "tedStartAt", Day.AddHours(8));
				Date(d, "tedEndAt", Day.AddHours(18));
				Assert.Equal(ScheduleFrequencySubDay.Hour, p.FrequencySubDay);
				// Hours times 10000 puts 8 and 18 in the HHMMSS form msdb stores, 80000 and
				// 180000.
				Assert.Equal(new[] { 4, 80000, 180000 }, new[] { p.FrequencySubDayInterval,
					p.ActiveStartTimeOfDay.Hour * 10000, p.ActiveEndTimeOfDay.Hour * 10000 });

				// Index 1 of the unit combo switches the unit to minutes, so 45 becomes a
				// 45-minute interval.
				Pick(d, "cboOccursEvery", 1);
				Type(d, "spnOccursEvery", 45);
				Assert.Equal(ScheduleFrequencySubDay.Minute, p.FrequencySubDay);
				Assert.Equal(45, p.FrequencySubDayInterval);
			}
		}

		[Fact]
		public void OccursEveryOnAScheduleThatRanOnceADaySavesTheHourShown()
		{
			ScheduleBaseControl d = new ScheduleBaseControl(m_con, "Every night", false, "Nightly backup", null, false, new string[0]);
			// With ExecOnExit set, OK writes to the server, so the row can be read after the
			// dialog closes.
			d.ExecOnExit = true;
			using (Open(d))
			{
				Assert.Equal(1m, C<SpinEdit>(d, "spnOccursEvery").Value);
				// Only the radio is clicked, with no value typed. OK must still save the shown 1
				// in hours: subday type 8, interval 1.
				Ui.Call(Ui.Get<Control>(C<CheckEdit>(d, "rbOccursEvery"), "Inner"), "OnClick", EventArgs.Empty);
				Assert.Equal("", Ok(d));
			}
			Assert.Equal(new[] { 8, 1 }, ScheduleTests.Stored(Row(m_s, 1), "freq_subday_type", "freq_subday_interval"));
		}

		[Fact]
		public void AClickOnTheArrowsThenOkSavesTheValueShown()
		{
			ScheduleBaseControl d = new ScheduleBaseControl(m_con, "Every night", false, "Nightly backup", null, false, new string[0]);
			d.ExecOnExit = true;
			using (Open(d))
			{
				Control box = Ui.Get<Control>(C<SpinEdit>(d, "spnDDaySpin"), "Inner");
				Control arrows = box.Controls.Cast<Control>().Single(c => !(c is TextBox));
				// The click lands near the top of the spin's button area and raises the shown
				// value from 1 to 2.
				Ui.Click(arrows, arrows.Width / 2, 2);
				Assert.Equal("2", box.Text);
				using (new Modals())
				{
					// Here OK is clicked instead of called, and the value was never validated
					// through Type. The shown 2 must still reach freq_interval.
					Ui.Click(C<Control>(d, "btnOK"), 5, 5);
					Ui.Pump(100);
				}
			}
			Assert.Equal(new[] { 2 }, ScheduleTests.Stored(Row(m_s, 1), "freq_interval"));
		}

		[Fact]
		public void BackToOnceAtTheScheduleRunsAtTheTimeShown()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				Date(d, "tedOccursOnceAt", Day.AddHours(6.5));
				// The 8:00 start time replaces the time of day while "occurs every" is chosen.
				// Choosing "once at" again must restore 6:30 from its editor.
				Check(d, "rbOccursEvery");
				Date(d, "tedStartAt", Day.AddHours(8));
				Check(d, "rbOccursOnceAt");
				Assert.Equal(new TimeSpan(6, 30, 0), d.PLObject.ActiveStartTimeOfDay.TimeOfDay);
			}
		}

		[Fact]
		public void TheDurationHasAStartAndAnEndDateOrNoneAndOneTimeItsDateAndTime()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				ScheduleADOProperties p = d.PLObject;
				Date(d, "dedDurStartDate", Day);
				Check(d, "rbDurEndDate");
				Date(d, "dedDurEndDate", Day.AddMonths(5));
				Assert.Equal(new[] { Day, Day.AddMonths(5) }, new[] { p.ActiveStartDate, p.ActiveEndDate.Date });
				Check(d, "rbDurNoEndDate");
				// No end date is held as DateTime.MaxValue.
				Assert.Equal(DateTime.MaxValue, p.ActiveEndDate);

				Pick(d, "cboScheduleType", 3);
				Date(d, "dedOneOnDate", Day.AddDays(20));
				Date(d, "tedOneAtTime", Day.AddHours(14.75));
				Assert.Equal(new[] { Day.AddDays(20), Day.AddHours(14.75) }, new[] { p.ActiveStartDate.Date, Day + p.ActiveStartTimeOfDay.TimeOfDay });
				// Back to recurring, the recurring start comes back.
				Pick(d, "cboScheduleType", 2);
				Assert.Equal(Day, p.ActiveStartDate.Date);
			}
		}

		[Fact]
		public void TheDescriptionFollowsEveryChange()
		{
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				Date(d, "dedDurStartDate", Day);
				Assert.Equal("Occurs every day at 12:00:00 AM. Schedule will be used starting on 1/15/2027.", Shown(d));
				Type(d, "spnDDaySpin", 2);
				Date(d, "tedOccursOnceAt", Day.AddHours(9.5));
				Assert.Equal("Occurs every 2 day(s) at 9:30:00 AM. Schedule will be used starting on 1/15/2027.", Shown(d));
				Check(d, "rbWeekly");
				Check(d, "chkWM");
				Check(d, "rbDurEndDate");
				// 45 days after 1/15/2027 is 3/1/2027: 16 days reach January 31, then 28 more
				// cover February in a non-leap year, and one more reaches March 1.
				Date(d, "dedDurEndDate", Day.AddDays(45));
				Assert.Equal("Occurs every week on Monday at 9:30:00 AM. Schedule will be used between 1/15/2027 and 3/1/2027.", Shown(d));
				Pick(d, "cboScheduleType", 3);
				Date(d, "dedOneOnDate", Day);
				Date(d, "tedOneAtTime", Day.AddHours(14.75));
				Assert.Equal("Occurs on 1/15/2027 at 2:45:00 PM.", Shown(d));
			}
		}

		[Fact]
		public void OkChecksTheInputBeforeItKeepsTheSchedule()
		{
			ScheduleADOProperties night = Held("Every night");
			using (ScheduleBaseControl d = Open(Held(null), true))
			{
				// The checks run in order and each stops OK at its first failure: empty name,
				// taken name (ignoring case and trailing space), same settings as Every night,
				// weekly with no day, and end before start.
				Assert.Contains("must enter a name", Ok(d));
				Type(d, "txtName", "EVERY NIGHT ");
				Assert.Contains("already exists", Ok(d));
				Type(d, "txtName", "Late");
				// Copying Every night's start date and time makes the new schedule's values equal
				// Every night's, which triggers the same-settings message.
				Date(d, "dedDurStartDate", night.ActiveStartDate);
				Date(d, "tedOccursOnceAt", night.ActiveStartTimeOfDay);
				Assert.Contains("Schedule 'Every night' already has the same settings", Ok(d));
				Check(d, "rbWeekly");
				Assert.Contains("at least one day", Ok(d));
				Check(d, "chkWSu");
				Check(d, "rbDurEndDate");
				Date(d, "dedDurStartDate", DateTime.Today.AddDays(-10));
				Date(d, "dedDurEndDate", DateTime.Today.AddDays(-11));
				Assert.Contains("must not be earlier than the start", Ok(d));
				Date(d, "dedDurEndDate", DateTime.Today.AddDays(-1));
				// Answering Yes to the past-end-date question keeps the dialog open with nothing
				// reported. Only answering No accepts it and raises a New event for the schedule.
				Assert.Contains("already passed", Ok(d, DialogResult.Yes));
				Assert.Empty(m_heard);
				Assert.Equal(DialogResult.None, d.DialogResult);

				Ok(d, DialogResult.No);
				Assert.Equal(DialogResult.OK, d.DialogResult);
				Assert.Equal(new object[] { SQLServerObjectAction.New, SQLServerObjects.JOBSCHEDULE, "Late" },
					new object[] { m_heard[0].Action, m_heard[0].Object.ObjectType, m_heard[0].Object.Name });
			}
			// A dialog opened with a script rather than a job also requires a job name.
			using (ScheduleBaseControl d = Open(new ScheduleBaseControl(m_con, "SELECT 1")))
			{
				Type(d, "txtName", "Once");
				Assert.Contains("must enter a job name", Ok(d));
			}
		}

		[Fact]
		public void CancelRestoresTheValuesTheDialogOpenedWith()
		{
			ScheduleADOProperties p = Held("Every night");
			using (ScheduleBaseControl d = Open(p, false))
			{
				Type(d, "txtName", "Weekly");
				Check(d, "rbWeekly");
				Check(d, "chkWF");
				// Without ExecOnExit, OK only changes p in memory, so the Weekly edits stay in p.
				Ok(d);
			}
			using (ScheduleBaseControl d = Open(p, false))
			{
				Type(d, "txtName", "Monthly");
				Check(d, "rbMonthly");
				Type(d, "spnMDay", 9);
				// Cancel after edits puts back the values p held when this dialog opened: the
				// Weekly name with Friday (0x20) set.
				C<SimpleButton>(d, "btnCancel").PerformClick();
				d.Close();
			}
			Assert.Equal("Weekly", p.ScheduleName);
			Assert.Equal(new[] { 8, 0x20 }, Values(p).Take(2));
		}

		[Fact]
		public void AnEditedScheduleReportsItsRenameOrChangeAndWaitsForTheJob()
		{
			using (ScheduleBaseControl d = Open(Held("Every night"), false))
			{
				// The title carries the loaded schedule name, the job, the server and a version
				// beginning with 9.00.
				Assert.Matches(@"^Edit Job Schedule - Every night\. Job - Nightly backup Server - \S+ \(9\.00\.[\d.]+\)$", d.Text);
				Type(d, "txtName", "Nightly");
				Ok(d);
			}
			using (ScheduleBaseControl d = Open(Held("Every night"), false))
			{
				Type(d, "spnDDaySpin", 2);
				Ok(d);
			}
			// A rename reports the new name, the old name and id 1. A value-only edit reports
			// Modify.
			Assert.Equal(new object[] { SQLServerObjectAction.Rename, "Nightly", "Every night", 1, SQLServerObjectAction.Modify, "Every night" },
				new object[] { m_heard[0].Action, m_heard[0].Object.Name, m_heard[0].OldName, m_heard[0].Object.ID, m_heard[1].Action, m_heard[1].Object.Name });
			// The row is unchanged because neither dialog had ExecOnExit, so the held schedules
			// wait for the job's OK.
			Assert.Equal(new object[] { "Every night", 1 }, new[] { Row(m_s, 1)["name"], Row(m_s, 1)["freq_interval"] });
		}

		[Fact]
		public void ANewScheduleOpenedOnTheConnectionIsReportedAsNew()
		{
			// An empty name with true opens a new schedule. With ExecOnExit, OK inserts it and
			// reports New.
			ScheduleBaseControl d = new ScheduleBaseControl(m_con, "", true, "Nightly backup", null, false, new string[0]);
			d.ExecOnExit = true;
			using (Open(d))
			{
				Type(d, "txtName", "Late");
				Assert.Equal("", Ok(d));
			}
			Assert.Equal(new object[] { SQLServerObjectAction.New, SQLServerObjects.JOBSCHEDULE, "Late" },
				new object[] { m_heard.Single().Action, m_heard.Single().Object.ObjectType, m_heard.Single().Object.Name });
			Assert.Single(m_s.Server.Catalog.Tables["sysschedules"].Select("name = 'Late'"));
		}

		/// <summary>
		/// Looks up a row by schedule_id instead of by name, for schedules whose names change or
		/// are unknown.
		/// </summary>
		static DataRow Row(StandIn s, int id)
		{
			return s.Server.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>().Single(r => (int)r["schedule_id"] == id);
		}

		[Fact]
		public void FromTheFrameTheJobRunningTheScriptIsCreatedOnTheServerAndTheHostHearsIt()
		{
			const string script = "EXEC msdb.dbo.sp_update_operator @name = N'DBA'";
			List<ScriptEventArgs> scripts = new List<ScriptEventArgs>();
			using (ScheduleBaseControl d = Open(new ScheduleBaseControl(m_con, script)))
			{
				// Subscribed after opening; the test expects exactly one ScriptChanges event,
				// raised by OK.
				d.ScriptChanges += (sender, e) => scripts.Add(e);
				Type(d, "txtJobName", "Apply later");
				Type(d, "txtName", "Once");
				Pick(d, "cboScheduleType", 3);
				Date(d, "dedOneOnDate", Day);
				Date(d, "tedOneAtTime", Day.AddHours(14.75));
				Assert.Equal("", Ok(d));
				Assert.Equal(DialogResult.OK, d.DialogResult);
			}
			DataSet c = m_s.Server.Catalog;
			// OK creates the job with one TSQL step holding the script, one sysjobservers row and
			// a link to a one-time schedule stored as 20270115 at 144500.
			DataRow job = c.Tables["sysjobs"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == "Apply later");
			DataRow step = c.Tables["sysjobsteps"].Rows.Cast<DataRow>().Single(r => r["job_id"].Equals(job["job_id"]));
			Assert.Equal(new object[] { "TSQL", script }, new[] { step["subsystem"], step["command"] });
			Assert.Single(c.Tables["sysjobservers"].Rows.Cast<DataRow>(), r => r["job_id"].Equals(job["job_id"]));
			DataRow link = c.Tables["sysjobschedules"].Rows.Cast<DataRow>().Single(r => r["job_id"].Equals(job["job_id"]));
			Assert.Equal(new[] { 1, 20270115, 144500 }, ScheduleTests.Stored(Row(m_s, (int)link["schedule_id"]), "freq_type", "active_start_date", "active_start_time"));
			Assert.Equal(new object[] { SQLServerObjectAction.New, SQLServerObjects.JOB, "Apply later" },
				new object[] { m_heard.Single().Action, m_heard.Single().Object.ObjectType, m_heard.Single().Object.Name });
			// Nothing is left for the host to run again.
			Assert.Null(scripts.Single().Script);
		}

		[Fact]
		public void HelpByF1OrTheButtonAsksForTheScheduleTopic()
		{
			List<HelpTopics> topics = new List<HelpTopics>();
			SendHelpRequestHandler h = (sender, topic) => topics.Add(topic);
			// HelpFile.HelpRequest is static, so the handler is removed in finally to keep it from
			// collecting topics in later tests.
			HelpFile.HelpRequest += h;
			try
			{
				using (ScheduleBaseControl d = Open(Held(null), true))
				{
					// All three buttons must lie inside the client area, so none of them is
					// clipped.
					Assert.All(new[] { "btnOK", "btnCancel", "btnHelp" }, b => Assert.True(d.ClientRectangle.Contains(C<Control>(d, b).Bounds), b));
					Ui.Call(d, "OnHelpRequested", new HelpEventArgs(Point.Empty));
					C<SimpleButton>(d, "btnHelp").PerformClick();
				}
			}
			finally
			{
				HelpFile.HelpRequest -= h;
			}
			// F1 and the Help button each request the schedule topic once.
			Assert.Equal(new[] { HelpTopics.ScheduleProperties, HelpTopics.ScheduleProperties }, topics.ToArray());
		}
	}
}
