using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement.Events;
using StandIn.SqlServer;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// The operator dialog as the host, the job dialog and the alert dialog open it, on the example data:
	/// "DBA Team" (e-mail, pager Monday to Friday 08:00-18:00, notified by "Severity 17 errors" by e-mail,
	/// "Nightly backup" e-mails it on failure) and "On-call" (e-mail and net send, notified by "Backup
	/// failed" by e-mail and net send).
	/// </summary>
	public class OperatorTests : IDisposable
	{
		private readonly StandIn m_s = new StandIn().Sample();
		private readonly SqlConnection m_con;
		/// <summary>
		/// Saved actions, compared by tests to prove which kind of save ran and that cancelled,
		/// failed or aborted saves raised nothing.
		/// </summary>
		private readonly List<string> m_heard = new List<string>();
		private readonly List<string> m_scripts = new List<string>();

		public OperatorTests()
		{
			m_con = m_s.Connection();
			SqlNSFormBase.SomeActionHappened += Heard;
			SqlNSFormBase.ScriptChanges += Scripted;
		}

		public void Dispose()
		{
			SqlNSFormBase.SomeActionHappened -= Heard;
			SqlNSFormBase.ScriptChanges -= Scripted;
			m_s.Dispose();
		}

		private void Heard(object sender, ActionEventArgs e)
		{
			// A null OldName adds nothing; otherwise the entry reads like "Rename Night shift from
			// On-call".
			m_heard.Add(e.Action + " " + e.Object.Name + (e.OldName == null ? "" : " from " + e.OldName));
		}

		private void Scripted(object sender, ScriptEventArgs e)
		{
			m_scripts.Add(e.Script);
		}

		private static SqlNSADOForm Open(OperatorPropertiesControl op)
		{
			SqlNSADOForm form = new SqlNSADOForm(op);
			form.Show();
			// Pumps messages for 200 ms so the form can load the operator and build its pages
			// before the test reads any control.
			Ui.Pump(200);
			return form;
		}

		private static Control Frame(SqlNSADOForm form)
		{
			// The tests reach the dialog's OK, Cancel, Stop, toolbar, progress caption, page list
			// and m_process flag through this control, not through the operator control.
			return Ui.Get<Control>(form, "m_propControl");
		}

		private static string[] Pages(SqlNSADOForm form)
		{
			// Page names in list order; a new operator lists two pages, an existing one three.
			return ((ListBox)Ui.Get<Control>(Frame(form), "listView")).Items.Cast<object>().Select(i => i.ToString()).ToArray();
		}

		private static T Get<T>(OperatorPropertiesControl op, string field)
		{
			return Ui.Get<T>(op, field);
		}

		private static void Type(OperatorPropertiesControl op, string field, string text)
		{
			Get<Control>(op, field).Text = text;
		}

		private static void Check(OperatorPropertiesControl op, string field)
		{
			// Only ever sets true; for the radio-style options this selects the option, and
			// cbEnabled is cleared by setting Checked directly.
			Get<CheckEdit>(op, field).Checked = true;
		}

		/// <summary>Clicks a cell of a grid: a check box cell toggles, another cell opens its editor.</summary>
		private static void Click(OperatorPropertiesControl op, string grid, int row, int column)
		{
			GridControl g = Get<GridControl>(op, grid);
			// The current cell is set first, as a mouse click would select it, so the click
			// handler acts on this row and column.
			g.CurrentCell = g.Rows[row].Cells[column];
			// DataGridViewCellEventArgs takes the column first and the row second.
			Ui.Call(g, "OnCellClick", new DataGridViewCellEventArgs(column, row));
		}

		/// <summary>Types a time into a cell of the pager schedule and presses Enter.</summary>
		private static void Time(OperatorPropertiesControl op, int row, int column, double hours)
		{
			Click(op, "gridDays", row, column);
			GridControl g = Get<GridControl>(op, "gridDays");
			((GridView)g.MainView).ActiveEditor.EditValue = DateTime.Today.AddHours(hours);
			// Moving focus back to the grid closes the editor so the typed time is committed, and
			// the pump lets it reach rows that share the value, as row 1 does in the schedule
			// test.
			g.Focus();
			Ui.Pump();
		}

		/// <summary>The values the grid shows in one row.</summary>
		private static object[] Row(OperatorPropertiesControl op, string grid, int row)
		{
			GridControl g = Get<GridControl>(op, grid);
			// Reads each column through the view's CellValue, so values come back as the grid
			// holds them: bools for check boxes, JobNotifyLevel on the job list, DateTime for
			// times.
			return Enumerable.Range(0, g.ColumnCount).Select(c => Ui.Call(((GridView)g.MainView), "CellValue", row, c)).ToArray();
		}

		/// <summary>Clicks OK and pumps until the save has reported (the form closes) or a box has been answered.</summary>
		private static void Ok(SqlNSADOForm form)
		{
			// The wait ends either when a successful save hides the form or when m_process drops
			// back to false, as it does after a refusal or a box answered No.
			Ui.Call(Frame(form), "btnOK_Click");
			Ui.WaitFor(() => !form.Visible || !(bool)Ui.Get<object>(Frame(form), "m_process"));
		}

		private DataRow Operator(string name)
		{
			// Returns null when no operator has the name, which tests use to prove that nothing
			// was created.
			return m_s.Server.Catalog.Tables["sysoperators"].Select("name = '" + name + "'").SingleOrDefault();
		}

		/// <summary>The notification_method of an alert for an operator, 0 when there is none.</summary>
		private int Method(string alert, string op)
		{
			DataSet c = m_s.Server.Catalog;
			// The alert and the operator must both exist, because each lookup is indexed directly.
			object alertId = c.Tables["sysalerts"].Select("name = '" + alert + "'")[0]["id"];
			// msdb encodes methods as bits, 1 e-mail, 2 pager, 4 net send, so e-mail plus net send
			// gives 5; FirstOrDefault gives 0 when the pair has no row.
			return c.Tables["sysnotifications"].Rows.Cast<DataRow>()
				.Where(n => n["alert_id"].Equals(alertId) && n["operator_id"].Equals(Operator(op)["id"]))
				.Select(n => (int)n["notification_method"]).FirstOrDefault();
		}

		[Fact]
		public void AnExistingOperatorOpensOnThreePagesAndANewOneWithoutHistory()
		{
			// Opened with a number instead of a name; the fields asserted below show that it loads
			// On-call.
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, 2, false);
			using (SqlNSADOForm form = Open(op))
			{
				Assert.Equal("Operator Properties - On-call. Server - " + m_s.Server.ServerName + " (9.00.5000.00)", form.Text);
				Assert.Equal(new[] { "General", "Notifications", "History" }, Pages(form));
				Assert.Equal(new[] { "On-call", "oncall@example.com", "ONCALL-PC", "" },
					new[] { "tbName", "tbEmail", "tbNetAddress", "tbPager" }.Select(f => Get<Control>(op, f).Text));
				// On-call has no pager address, and the always-on-duty option is expected to be
				// disabled with it.
				Assert.False(Get<CheckEdit>(op, "rbAlwaysActive").Enabled);
				// The cells are name, e-mail, net send and pager, matching On-call's e-mail and
				// net send notification for this alert.
				Assert.Equal(new object[] { "Backup failed", true, true, false }, Row(op, "gridAlerts", 0));
				Assert.Equal("The operator was never notified by net send.", Get<Control>(op, "lblLastNet").Text);
			}

			// An empty name with the true flag opens a new operator: every alert is listed
			// unchecked and there is no History page.
			op = new OperatorPropertiesControl(m_con, string.Empty, true, false);
			using (SqlNSADOForm form = Open(op))
			{
				Assert.StartsWith("New Operator. Server - ", form.Text);
				Assert.Equal(new[] { "General", "Notifications" }, Pages(form));
				Assert.Equal("", Get<Control>(op, "tbName").Text);
				Assert.Equal(new object[] { "Log almost full", false, false, false }, Row(op, "gridAlerts", 1));
			}
		}

		[Fact]
		public void TheGeneralPageIsSavedWithOneTimePairForMondayToFridayOrAlwaysOnDuty()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				Get<CheckEdit>(op, "cbEnabled").Checked = false;
				Type(op, "tbEmail", "dba-team@example.com");
				Type(op, "tbNetAddress", "DBA-PC");
				Type(op, "tbPager", "dba-pager2@example.com");
				// Row 6 holds Saturday, as the saved Saturday times show; clicking its check box
				// in the first column adds Saturday to the pager days.
				Click(op, "gridDays", 6, 0);
				// Editing the start time on one weekday row changes the single Monday to Friday
				// pair, so row 1 shows it too.
				Time(op, 3, 2, 7.5);
				Time(op, 6, 3, 12);
				Assert.Equal(DateTime.Today.AddHours(7.5), Row(op, "gridDays", 1)[2]);
				Ok(form);
			}
			// pager_days 126 is Monday to Friday (2+4+8+16+32=62) plus Saturday 64; times are
			// HHMMSS integers, so 7.5 hours saves as 73000 and noon as 120000, while the untouched
			// weekday end stays 180000.
			Assert.Equal(new object[] { 0, "dba-team@example.com", "DBA-PC", "dba-pager2@example.com", 126, 73000, 180000, 90000, 120000 },
				new[] { "enabled", "email_address", "netsend_address", "pager_address", "pager_days", "weekday_pager_start_time",
					"weekday_pager_end_time", "saturday_pager_start_time", "saturday_pager_end_time" }.Select(c => Operator("DBA Team")[c]));

			op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				// Always on duty disables the schedule grid, and the save writes every day with a
				// full-day range.
				Check(op, "rbAlwaysActive");
				Assert.False(Get<GridControl>(op, "gridDays").Enabled);
				Ok(form);
			}
			// 127 sets all seven day bits, and 0 to 235959 covers the whole day; a freshly built
			// control reads those values back as always on duty.
			Assert.Equal(new object[] { 127, 0, 235959, 0, 235959 }, new[] { "pager_days", "weekday_pager_start_time",
				"weekday_pager_end_time", "sunday_pager_start_time", "sunday_pager_end_time" }.Select(c => Operator("DBA Team")[c]));
			Assert.True(Get<CheckEdit>(new OperatorPropertiesControl(m_con, "DBA Team", false, false), "rbAlwaysActive").Checked);
		}

		[Fact]
		public void ATestMessageIsRefusedWhileTheAgentIsStoppedAndOtherwiseSentThroughTheServer()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			DataTable mail = m_s.Server.Catalog.Tables["sysmail_mailitems"];
			using (SqlNSADOForm form = Open(op))
			{
				// The control reads the Agent state from the services table, and the "Stopped."
				// state makes it refuse the test before any mail is queued.
				m_s.Server.Catalog.Tables["services"].Rows[0]["current_state"] = "Stopped.";
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ui.Call(op, "btnTestMail_Click");
					Assert.Equal("Operator Properties: SQL Server Agent is not running, so the test message cannot be sent.", m.All);
				}
				Assert.Empty(mail.Rows);

				m_s.Server.Catalog.Tables["services"].Rows[0]["current_state"] = "Running.";
				// Two boxes are answered: the notice naming the pager address, then the
				// confirmation that the message was sent.
				using (Modals m = new Modals(DialogResult.OK, DialogResult.OK))
				{
					Ui.Call(op, "btnTestPager_Click");
					Assert.Equal("Operator Properties: A test message will be sent to dba-pager@example.com.\n"
						+ "Operator Properties: The test message has been sent.", m.All);
				}
				// The test pager message goes out as database mail to the pager address; the
				// operator count shows that the test wrote no operator row.
				Assert.Equal("dba-pager@example.com", mail.Rows.Cast<DataRow>().Single()["recipients"]);
				Assert.Equal(2, m_s.Server.Catalog.Tables["sysoperators"].Rows.Count);
				// The frame's caption returns to Ready once the send has finished.
				Assert.Equal("Ready", Ui.Get<Control>(Frame(form), "lblProgressCaption").Text);
			}
		}

		[Fact]
		public void AlertChecksAreEditedInPlaceAndTheJobsThatNotifyTheOperatorAreShown()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (Open(op))
			{
				// Turns on pager for Backup failed and clears e-mail for Severity 17 errors;
				// neither change is saved in this test.
				Click(op, "gridAlerts", 0, 3);
				Click(op, "gridAlerts", 2, 1);
				// The Jobs option reuses the same grid, relabelled, with one job per row and its
				// notify level for each channel.
				Check(op, "rbJobs");
				Assert.Equal("Job list:", Get<Control>(op, "lblAlertList").Text);
				Assert.Equal(new object[] { "Nightly backup", JobNotifyLevel.OnFailure, JobNotifyLevel.Never, JobNotifyLevel.Never },
					Row(op, "gridAlerts", 0));
				// Back on the alert list, both edits are still in the grid, so switching lists
				// keeps unsaved checks.
				Check(op, "rbAlerts");
				Assert.Equal(new object[] { "Backup failed", false, false, true }, Row(op, "gridAlerts", 0));
				Assert.Equal(new object[] { "Severity 17 errors", false, false, false }, Row(op, "gridAlerts", 2));
			}
		}

		[Fact]
		public void TheHistoryPageShowsTheLastNotificationOrNever()
		{
			// Date and time are stored as yyyymmdd and HHMMSS integers; the label joins them into
			// one long-format date and time.
			Operator("DBA Team")["last_email_date"] = 20240105;
			Operator("DBA Team")["last_email_time"] = 93000;
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (Open(op))
			{
				Assert.Equal(DateTimeFormat.DateTimeToString(new DateTime(2024, 1, 5, 9, 30, 0), DateFormat.Long), Get<Control>(op, "lblLastEmail").Text);
				// An empty history for a channel gives the never-notified text.
				Assert.Equal("The operator was never notified by pager.", Get<Control>(op, "lblLastPager").Text);
			}
		}

		[Fact]
		public void ANewOperatorNeedsANameAsksAboutAnEmptyPagerAndIsCreatedWithItsNotification()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, string.Empty, true, false);
			using (SqlNSADOForm form = Open(op))
			{
				// Checks pager for the first alert while the new operator has no pager address,
				// which the save later warns about.
				Click(op, "gridAlerts", 0, 3);
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ok(form);
					// The name is required, and this refusal comes before the empty-address
					// warning.
					Assert.Equal("New Operator: You must enter an operator name.", m.All);
				}
				// Spaces around the name are trimmed before saving, as the later lookup of "Night
				// DBA" shows.
				Type(op, "tbName", " Night DBA ");
				using (Modals m = new Modals(DialogResult.No))
				{
					// Answering No keeps the dialog open and writes nothing.
					Ok(form);
					Assert.Equal("New Operator: 1 alert notification(s) use an address that is empty. Do you want to save the operator anyway?", m.All);
				}
				Assert.True(form.Visible);
				Assert.Null(Operator("Night DBA"));
				using (new Modals(DialogResult.Yes))
				{
					Ok(form);
				}
				Assert.False(form.Visible);
			}
			// Method 2 is the pager bit, and the save raises a single Create event.
			Assert.Equal(2, Method("Backup failed", "Night DBA"));
			Assert.Equal(new[] { "Create Night DBA" }, m_heard);
		}

		[Fact]
		public void AnEditedOperatorIsRenamedOrChangedWithItsNotificationsAndAFailureKeepsTheDialog()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "On-call", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				// Renaming onto an existing operator's name fails on the server; its message is
				// shown and the dialog stays open for another try.
				Type(op, "tbName", "DBA Team");
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ok(form);
					Assert.Contains("('DBA Team') already exists", m.All);
				}
				Assert.True(form.Visible);
				Type(op, "tbName", "Night shift");
				// Clears e-mail for Backup failed, which leaves net send (4); adds net send to Log
				// almost full (4) and e-mail to Severity 17 errors (1).
				Click(op, "gridAlerts", 0, 1);
				Click(op, "gridAlerts", 1, 2);
				Click(op, "gridAlerts", 2, 1);
				Ok(form);
				Assert.False(form.Visible);
			}
			Assert.Equal(new[] { 4, 4, 1 }, new[] { "Backup failed", "Log almost full", "Severity 17 errors" }.Select(a => Method(a, "Night shift")));
			// A rename saved together with notification changes raises one Rename event that
			// carries the old name.
			Assert.Equal(new[] { "Rename Night shift from On-call" }, m_heard);

			m_heard.Clear();
			op = new OperatorPropertiesControl(m_con, "Night shift", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				// Clearing the only channel of an alert deletes its notification, so Method
				// returns 0, and the save is reported as Modify.
				Click(op, "gridAlerts", 1, 2);
				Ok(form);
			}
			Assert.Equal(0, Method("Log almost full", "Night shift"));
			Assert.Equal(new[] { "Modify Night shift" }, m_heard);
		}

		[Fact]
		public void RefreshRereadsScriptShowsThePendingCallsAndCancelWritesNothing()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			// No using block, because Cancel closes the form below.
			SqlNSADOForm form = Open(op);
			Type(op, "tbEmail", "team@example.com");
			// Changing the catalog behind the dialog shows that Refresh rereads the server instead
			// of reusing the values loaded on open.
			Operator("DBA Team")["enabled"] = 0;
			using (new Modals(DialogResult.OK))
			{
				// ToDialog asks for the pending changes as script; only the edited e-mail appears,
				// as one update call ended by GO.
				Ui.Call(form, "m_propControl_ScriptChanges", form, new ScriptEventArgs(ScriptAction.ToDialog));
			}
			Assert.Equal(new[] { "EXEC msdb.dbo.sp_update_operator @name = N'DBA Team', @email_address = N'team@example.com'\r\nGO\r\n" }, m_scripts);

			// Refresh drops the typed e-mail and reloads both fields from the catalog, so the
			// script request that follows finds nothing to report.
			Ui.Call(Frame(form), "toolBar1_ButtonClick", Frame(form), new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(Frame(form), "tbbtnRefresh")));
			Assert.Equal("dba@example.com", Get<Control>(op, "tbEmail").Text);
			Assert.False(Get<CheckEdit>(op, "cbEnabled").Checked);
			using (Modals m = new Modals(DialogResult.OK))
			{
				Ui.Call(form, "m_propControl_ScriptChanges", form, new ScriptEventArgs(ScriptAction.ToDialog));
				Assert.Equal("Operator Properties : There are no changes to save.", m.All);
			}

			Type(op, "tbName", "Renamed");
			// Cancel with a pending rename writes nothing; the form may end up disposed or only
			// hidden.
			Ui.Call(Frame(form), "btnCancel_Click");
			Ui.Pump();
			Assert.True(form.IsDisposed || !form.Visible);
			Assert.NotNull(Operator("DBA Team"));
			Assert.Empty(m_heard);
		}

		[Fact]
		public void RefreshAfterAFailedRefreshReadsTheOperatorAgain()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				ToolBarButtonClickEventArgs refresh = new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(Frame(form), "tbbtnRefresh"));
				// The read fails, as it does on a connection to a server that has stopped since.
				Handler help = m_s.Registered("sp_help_operator");
				m_s.Server.Procedure("sp_help_operator", c => { throw Call.Error(10054, "The connection was reset by the server."); });
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ui.Call(Frame(form), "toolBar1_ButtonClick", Frame(form), refresh);
					// The error box can appear after the call returns, so the test waits for it.
					Ui.WaitFor(() => m.Texts.Count > 0);
					Assert.Contains("The connection was reset by the server.", m.All);
				}
				m_s.Server.Procedure("sp_help_operator", help);
				Operator("DBA Team")["email_address"] = "team@example.com";
				// The second Refresh must read the operator again: no box appears, and the e-mail
				// changed in the catalog is shown.
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ui.Call(Frame(form), "toolBar1_ButtonClick", Frame(form), refresh);
					Ui.Pump();
					Assert.Empty(m.Texts);
				}
				Assert.Equal("team@example.com", Get<Control>(op, "tbEmail").Text);
			}
		}

		[Fact]
		public void StoppingARunningSaveReportsItAbortedAndLeavesTheRestUndone()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				Type(op, "tbEmail", "team@example.com");
				// Adds a notification change, so the save has work left after its first call.
				Click(op, "gridAlerts", 1, 1);
				// The save is kept busy after its first call, where it reports its progress, as a slow display would keep it.
				ManualResetEvent held = new ManualResetEvent(false);
				// held marks that the first progress report has arrived, and WaitOne(0) keeps
				// later reports from spinning again.
				op.ProcessWork += e =>
				{
					if (e.Action == ProcessAction.SetProgress && !held.WaitOne(0))
					{
						held.Set();
						for (DateTime end = DateTime.Now.AddSeconds(10); DateTime.Now < end; )
						{
							Thread.SpinWait(1000);
						}
					}
				};
				using (Modals m = new Modals(DialogResult.Yes, DialogResult.OK))
				{
					Ui.Call(Frame(form), "btnOK_Click");
					// Stop is pressed only after the first call has run, so the e-mail update is
					// done and the notification change is not.
					Assert.True(held.WaitOne(10000));
					Ui.Call(Frame(form), "btnStop_Click");
					// The worker thread is read from its field by name, and the test waits at most
					// 5 seconds for it to end.
					Ui.WaitFor(() => !Get<Thread>(op, "applyThread").IsAlive, 5000);
					Assert.Equal("Operator Properties: Do you really want to stop the operation?\nStop it only if you have to.\n"
						+ "Operator Properties: The operation was aborted.", m.All);
				}
				Assert.True(form.Visible);
				Assert.Equal("Aborted", Ui.Get<Control>(Frame(form), "lblProgressCaption").Text);
			}
			// An aborted save raises no action event, although its first call has already changed
			// the e-mail.
			Assert.Empty(m_heard);
			Assert.Equal("team@example.com", Operator("DBA Team")["email_address"]);
			Assert.Equal(0, Method("Log almost full", "DBA Team"));
		}

		[Fact]
		public void TheAlertPageGetsTheChannelsOfOneAlert()
		{
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "On-call", false, false);
			using (Open(op))
			{
				Click(op, "gridAlerts", 0, 3);
				// GetNotifyTypeOfAlert combines the alert's checked columns, unsaved edits
				// included, into flags; an alert with none gives Dont.
				Assert.Equal(OperatorNotifyType.Email | OperatorNotifyType.NetSend | OperatorNotifyType.Pager, op.GetNotifyTypeOfAlert("Backup failed"));
				Assert.Equal(OperatorNotifyType.Dont, op.GetNotifyTypeOfAlert("Log almost full"));
			}
		}

		/// <summary>Runs an action with an environment variable of the Windows services' stand-ins set.</summary>
		private static void With(string variable, string value, Action action)
		{
			Environment.SetEnvironmentVariable(variable, value);
			try
			{
				action();
			}
			finally
			{
				// Cleared in finally so that a failed assertion cannot leave the variable set for
				// later tests.
				Environment.SetEnvironmentVariable(variable, null);
			}
		}

		[Fact]
		public void ATestNetSendIsConfirmedDeliveredOrRefusedByTheNetworkAndCanBeStopped()
		{
			string file = System.IO.Path.GetTempFileName();
			System.IO.File.Delete(file);
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "On-call", false, false);
			using (SqlNSADOForm form = Open(op))
			{
				Control caption = Ui.Get<Control>(Frame(form), "lblProgressCaption");
				Func<Thread> worker = () => Get<Thread>(op, "applyThread");
				With("NETSEND_STANDIN_FILE", file, () =>
				{
					// Cancel at the notice stops before any worker starts, so applyThread stays
					// null.
					using (Modals m = new Modals(DialogResult.Cancel))
					{
						Ui.Call(op, "btnTestNetAddress_Click");
						Assert.Equal("Operator Properties: A test net send message will be sent to ONCALL-PC.", m.All);
					}
					Assert.Null(worker());
					// OK starts the send on a worker thread; the test waits for it to end before
					// reading the caption.
					using (Modals m = new Modals(DialogResult.OK))
					{
						Ui.Call(op, "btnTestNetAddress_Click");
						Ui.WaitFor(() => !worker().IsAlive);
						Ui.Pump();
						Assert.Equal("Operator Properties: A test net send message will be sent to ONCALL-PC.", m.All);
						Assert.Equal("Ready", caption.Text);
					}
					Assert.Equal("To ONCALL-PC: This is a test message for the SQL Server Agent operator net send address ONCALL-PC.\n", System.IO.File.ReadAllText(file));

					With("NETSEND_STANDIN_DELAY_MS", "2000", () =>
					{
						// Answers in order the send notice, Yes to the stop question, and the
						// aborted box.
						using (Modals m = new Modals(DialogResult.OK, DialogResult.Yes, DialogResult.OK))
						{
							Ui.Call(op, "btnTestNetAddress_Click");
							// The call returns while the delayed send is still running, with the
							// caption showing progress.
							Assert.Equal("Sending a test net send message...", caption.Text);
							Ui.Call(Frame(form), "btnStop_Click");
							// A native send cannot be cancelled: the worker ends, and the message arrives, after the delay.
							Assert.Equal(1, System.IO.File.ReadAllLines(file).Length);
							Ui.WaitFor(() => !worker().IsAlive);
							Ui.Pump();
							Assert.EndsWith("Operator Properties: The operation was aborted.", m.All);
						}
						Assert.Equal("Aborted", caption.Text);
						Assert.Equal(2, System.IO.File.ReadAllLines(file).Length);
					});
				});
				// The path lies below the message file, which is not a directory, so delivery
				// fails; the dialog reports an unknown alias and shows Error.
				With("NETSEND_STANDIN_FILE", System.IO.Path.Combine(file, "missing", "netsend.txt"), () =>
				{
					using (Modals m = new Modals(DialogResult.OK, DialogResult.OK))
					{
						Ui.Call(op, "btnTestNetAddress_Click");
						// Two boxes come: the send notice, then the error.
						Ui.WaitFor(() => !worker().IsAlive && m.Texts.Count == 2);
						Assert.Equal("Operator Properties: The message alias could not be found on the network.", m.Texts[1]);
					}
					Assert.Equal("Error", caption.Text);
				});
			}
			System.IO.File.Delete(file);
		}

		[Fact]
		public void AnAddressChosenFromTheAddressBookFillsTheFieldAndACancelLeavesIt()
		{
			string list = System.IO.Path.GetTempFileName();
			// The list holds a named entry, a blank line and a bare address.
			System.IO.File.WriteAllText(list, "DBA Team <dba-team@example.com>\n\nbackup@example.com\n");
			OperatorPropertiesControl op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			using (Open(op))
			{
				// No answers are queued, and the test expects no box at all.
				using (Modals m = new Modals())
				{
					With("MAPI_STANDIN_ADDRESS_LIST", list, () =>
					{
						Ui.Call(op, "btnSelectMail_Click");
						// With the list emptied, the pager pick returns nothing and the pager
						// field keeps its value.
						System.IO.File.WriteAllText(list, "");
						Ui.Call(op, "btnSelectPager_Click");
					});
					Assert.Empty(m.Texts);
				}
				// Only the addresses are kept, the blank line is skipped, and the picks are joined
				// with "; ".
				Assert.Equal("dba-team@example.com; backup@example.com", Get<Control>(op, "tbEmail").Text);
				Assert.Equal("dba-pager@example.com", Get<Control>(op, "tbPager").Text);
			}
			System.IO.File.Delete(list);
		}
	}
}
