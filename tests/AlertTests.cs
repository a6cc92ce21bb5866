using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.JobManagement.Events;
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
			// The handlers are kept in variables so these same delegates can be removed at the
			// end. Tests apply one object up to three times, and leftover handlers would keep
			// firing into an earlier call's locals.
			ApplyHandler onDone = r => done = r, onError = r => error = r;
			a.OnApplySuccessful += onDone;
			a.OnApplyError += onError;
			// ApplyingChanges runs on its own thread and Join blocks until it ends. By the time
			// the handlers are removed, both events have had their chance to fire.
			Thread t = new Thread(a.ApplyingChanges);
			t.Start();
			t.Join();
			a.OnApplySuccessful -= onDone;
			a.OnApplyError -= onError;
			// Exactly one of the two events must have fired. Both or neither fails the test.
			Assert.True((done == null) != (error == null));
			Assert.Equal(CurrentThreadOperation.Updating, (done ?? error).Operation);
			return error == null ? null : error.Message;
		}

		static DataRow Alert(StandIn s, string name)
		{
			// Single throws when the name is missing or duplicated, so a lookup after a rename
			// must use the new name.
			return s.Server.Catalog.Tables["sysalerts"].Rows.Cast<DataRow>().Single(r => (string)r["name"] == name);
		}

		static void Message(StandIn s, int id, bool logged)
		{
			// The values are positional: id, language 1033, severity 16, the logged flag (read
			// back later as is_event_logged, 1 or 0), and the text.
			s.Server.Catalog.Tables["sysmessages"].Rows.Add(id, 1033, 16, logged ? 1 : 0, "Message " + id);
		}

		static void Operators(StandIn s, params string[] names)
		{
			DataTable t = s.Server.Catalog.Tables["sysoperators"];
			foreach (string name in names)
			{
				DataRow r = t.NewRow();
				// Ids follow the row count. "Ann", "Bob" on an empty table get 1 and 2.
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
			// The connection must be closed on entry: SqlConnection.Open throws on an open one. It
			// is closed again for the next caller.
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
			// The method is a sum of flags. E-mail 1 plus pager 2 gives the 3 checked below; net
			// send alone gives 4.
			return n == null ? 0 : (int)n["notification_method"];
		}

		static SendAlertTo Notify(AlertProperties a, string op)
		{
			// Single throws unless OperatorNotify holds exactly one entry with that operator name.
			return a.OperatorNotify.Cast<SendAlertTo>().Single(n => n.Name == op);
		}

		[Fact]
		public void APerformanceConditionTheServerLacksIsRefusedAndTheAlertTurnsBackIntoAnEventAlert()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				AlertProperties a = new AlertProperties(con, string.Empty, false);
				a.Name = "Log filling";
				// The condition is object|counter|instance|comparison|value.
				a.PerformanceCondition = "SQLServer:Databases|Percent Log Used|msdb|>|90";
				Assert.Null(Apply(a));
				// The row is fetched once. The later asserts read this same DataRow, which the
				// updates change in place.
				DataRow r = Alert(s, "Log filling");

				AlertProperties b = new AlertProperties(con, "Log filling", false);
				b.PerformanceCondition = "SQLServer:Databases|No such counter|msdb|>|90";
				Assert.Contains("performance_condition", Apply(b));

				// Clearing the condition and giving a severity turns the alert back into an event
				// alert on the same row.
				b.PerformanceCondition = null;
				b.Severity = 20;
				Assert.Null(Apply(b));
				Assert.Equal(DBNull.Value, r["performance_condition"]);
				Assert.Equal(20, (int)r["severity"]);
			}
		}

		[Fact]
		public void ARenamedAlertKeepsItsNotificationsAndRunsTheChosenJobUntilItIsDetached()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Operators(s, "Ann");
				// AddJob opens and closes the connection itself, so it is called before any
				// AlertProperties uses con.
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
				// The rename and the job change were already stored before the failure, so the
				// alert is found under "New".
				Assert.Equal(cleanup, Alert(s, "New")["job_id"]);
				ops.Rows.Add(ann);
				// The retry succeeds, and pager is added to e-mail: 1 + 2 = 3.
				Assert.Null(Apply(b));
				Assert.Equal(3, Notified(s, "New", "Ann"));
				Assert.Equal(a.ID, b.ID);

				b.ReloadAlert("New");
				Assert.Equal("Cleanup", b.JobName);
				b.JobName = null;
				Assert.Null(Apply(b));
				// Detaching stores Guid.Empty in job_id, not DBNull, and a reload reads that back
				// as no job.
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
				// With only a severity, message_id is 0. IncludeEventDescription Dont scripts as
				// 0. Bob's e-mail becomes notification method 1.
				Assert.Equal("EXEC msdb.dbo.sp_add_alert @name = N'Sev', @message_id = 0, @severity = 16, @enabled = 1, "
					+ "@delay_between_responses = 0, @include_event_description_in = 0\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_add_notification @alert_name = N'Sev', @operator_name = N'Bob', @notification_method = 1\r\nGO\r\n",
					a.GenerateScript());
				Assert.Null(Apply(a));

				AlertProperties b = new AlertProperties(con, "Sev", false);
				// A freshly loaded alert with no edits has nothing to script, so GenerateScript
				// gives null.
				Assert.Null(b.GenerateScript());
				b.Name = "O'Neil's";
				b.MessageID = 50001;
				b.Severity = 0;
				b.ResetCounter = true;
				b.MakeMessageLogged = true;
				Notify(b, "Ann").NetAddress = true;
				Notify(b, "Bob").Email = false;
				// Apostrophes are doubled (O'Neil's becomes O''Neil''s). The first update still
				// finds the alert by its old name, Sev. Every later statement uses the new name,
				// so this order is required. Severity 0 plus an empty condition clears the old
				// event settings.
				string head = "EXEC msdb.dbo.sp_update_alert @name = N'Sev', @new_name = N'O''Neil''s', @message_id = 50001, "
					+ "@severity = 0, @performance_condition = N''\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_update_alert @name = N'O''Neil''s', @occurrence_count = 0\r\nGO\r\n";
				string tail = "EXEC msdb.dbo.sp_add_notification @alert_name = N'O''Neil''s', @operator_name = N'Ann', @notification_method = 4\r\nGO\r\n"
					+ "EXEC msdb.dbo.sp_delete_notification @alert_name = N'O''Neil''s', @operator_name = N'Bob'\r\nGO\r\n";
				// The message is made logged between the alert updates and the notification
				// changes.
				Assert.Equal(head + "EXEC master.dbo.sp_altermessage @message_id = 50001, @parameter = N'WITH_LOG', "
					+ "@parameter_value = N'true'\r\nGO\r\n" + tail, b.GenerateScript());

				// A count of 3 is set before the apply, so the 0 read afterwards proves the reset
				// ran.
				Alert(s, "Sev")["occurrence_count"] = 3;
				Assert.Null(Apply(b));
				DataRow r = Alert(s, "O'Neil's");
				Assert.Equal(new object[] { 50001, 0, 0, DBNull.Value }, new[] { r["message_id"], r["severity"], r["occurrence_count"], r["performance_condition"] });
				// Ann gets net send (4). Bob's only method was e-mail, and unticking it deletes
				// his row, so he reads 0.
				Assert.Equal(new[] { 4, 0 }, new[] { "Ann", "Bob" }.Select(o => Notified(s, "O'Neil's", o)));
				Assert.Equal(1, s.Server.Catalog.Tables["sysmessages"].Select("message_id = 50001")[0]["is_event_logged"]);
				// After a successful apply the loaded values match the stored ones, so nothing is
				// left to script.
				Assert.Null(b.GenerateScript());
			}
		}
	}

	/// <summary>
	/// The alert dialog as the host opens it on the example data: each job driven through its
	/// controls, checked in the stand-in's tables or on the dialog.
	/// </summary>
	public class AlertDialogTests : IDisposable
	{
		/// <summary>
		/// The sample data gives the alerts these tests open: id 1 is "Severity 17 errors", id 3 is
		/// "Log almost full", along with "Backup failed".
		/// </summary>
		private readonly StandIn m_s = new StandIn().Sample();
		private readonly SqlConnection m_con;
		/// <summary>
		/// Each entry reads as "Action ObjectType Name", followed by " from OldName" for a rename.
		/// </summary>
		private readonly List<string> m_heard = new List<string>();
		private readonly List<Control> m_shown = new List<Control>();
		/// <summary>
		/// Each Open replaces m_a and m_form. Earlier forms stay only in m_shown for disposal.
		/// </summary>
		private AlertPropertiesControl m_a;
		private SqlNSADOForm m_form;

		public AlertDialogTests()
		{
			m_con = m_s.Connection();
			// SomeActionHappened is static, so the subscription outlives this instance unless
			// Dispose removes it.
			SqlNSFormBase.SomeActionHappened += Heard;
		}

		/// <summary>
		/// Disposes, on this thread, every dialog shown and the pages of its page control: Mono's
		/// finalizers fail on forms left to them.
		/// </summary>
		public void Dispose()
		{
			SqlNSFormBase.SomeActionHappened -= Heard;
			foreach (Control c in m_shown)
			{
				c.Dispose();
			}
			m_s.Dispose();
		}

		private void Shown(Form form)
		{
			m_shown.Add(form);
			// The form, every page container and the page control itself are all queued for
			// disposal.
			IPageAbleControlBase ctl = Ui.Get<IPageAbleControlBase>(form, "m_control");
			m_shown.AddRange(ctl.Pages.Select(p => p.Container));
			m_shown.Add((Control)ctl);
		}

		/// <summary>Answers the nested dialog that opens with the handler.</summary>
		private Modals Nested(Action<Form> handler)
		{
			return new Modals(f =>
			{
				// Only SqlNSFormBase dialogs have a page control to collect. Any other dialog is
				// disposed as a single form.
				if (f is SqlNSFormBase)
				{
					Shown(f);
				}
				else
				{
					m_shown.Add(f);
				}
				handler(f);
			});
		}

		private void Heard(object sender, ActionEventArgs e)
		{
			m_heard.Add(e.Action + " " + e.Object.ObjectType + " " + e.Object.Name + (e.OldName == null ? "" : " from " + e.OldName));
		}

		/// <summary>Shows the dialog as the host does and lets it load.</summary>
		private void Open(AlertPropertiesControl a)
		{
			m_a = a;
			m_form = new SqlNSADOForm(a);
			Shown(m_form);
			m_form.Show();
			Ui.Pump(200);
		}

		private T C<T>(string field)
		{
			return Ui.Get<T>(m_a, field);
		}

		private string Text(string field)
		{
			return C<Control>(field).Text;
		}

		private void Set(string field, string text)
		{
			C<Control>(field).Text = text;
		}

		private static object Frame(Form form)
		{
			return Ui.Get<object>(form, "m_propControl");
		}

		/// <summary>The frame's OK button of a dialog, this one or a nested one.</summary>
		private static void Ok(Form form)
		{
			Ui.Call(Frame(form), "btnOK_Click");
		}

		/// <summary>OK, then waits until the save has closed the dialog.</summary>
		private void Save()
		{
			Ok(m_form);
			// The save runs on a worker thread (applyThread, see StopAbortsARunningSave). The
			// tables are read only once the dialog has hidden.
			Ui.WaitFor(() => !m_form.Visible);
		}

		private void Toolbar(string button)
		{
			object frame = Frame(m_form);
			Ui.Call(frame, "toolBar1_ButtonClick", Ui.Get<ToolBar>(frame, "toolBar1"), new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(frame, button)));
		}

		private string[] Pages()
		{
			return Ui.Get<ListBox>(Frame(m_form), "listView").Items.Cast<object>().Select(i => i.ToString()).ToArray();
		}

		private static string[] Items(ComboBoxEdit combo)
		{
			return combo.Properties.Items.Cast<object>().Select(i => i.ToString()).ToArray();
		}

		private static int IndexOf(ComboBoxEdit combo, string text)
		{
			// Items match by substring, and the first match wins. Array.FindIndex gives -1 when
			// none matches.
			return Array.FindIndex(Items(combo), i => i.Contains(text));
		}

		private DataRow Row(string table, string column, object value)
		{
			// SingleOrDefault gives null for a missing row, which the refused "Twin" alert relies
			// on. It throws on duplicates.
			return m_s.Server.Catalog.Tables[table].Rows.Cast<DataRow>().SingleOrDefault(r => r[column].Equals(value));
		}

		private DataRow Alert(string name)
		{
			return Row("sysalerts", "name", name);
		}

		/// <summary>The operator's notification_method for an alert, 0 for none.</summary>
		private int Notified(string alert, string op)
		{
			DataRow n = m_s.Server.Catalog.Tables["sysnotifications"].Rows.Cast<DataRow>().SingleOrDefault(r =>
				r["alert_id"].Equals(Alert(alert)["id"]) && r["operator_id"].Equals(Row("sysoperators", "name", op)["id"]));
			return n == null ? 0 : (int)n["notification_method"];
		}

		private SendAlertTo[] Operators()
		{
			return ((IList)C<DevExpress.XtraGrid.GridControl>("gridOperators").DataSource).Cast<SendAlertTo>().ToArray();
		}

		/// <summary>A click on a check cell of the operator grid (1 e-mail, 2 net send, 3 pager).</summary>
		private void ClickOperator(int row, int column)
		{
			// The event arguments take the column first, then the row. ClickOperator(0, 3) is
			// pager on the first row.
			Ui.Call(C<DevExpress.XtraGrid.GridControl>("gridOperators"), "OnCellClick", new DataGridViewCellEventArgs(column, row));
		}

		private void AddMessage(int id, bool logged)
		{
			m_s.Server.Catalog.Tables["sysmessages"].Rows.Add(id, 1033, 16, logged ? 1 : 0, "Message " + id);
		}

		[Fact]
		public void AnExistingAlertFillsItsFourPagesAndANewOneHasNoHistory()
		{
			Open(new AlertPropertiesControl(m_con, "Backup failed", false, false));
			// The title carries the alert name, the server name and the server version.
			Assert.Equal("Alert Properties - Backup failed. Server - " + m_s.Server.ServerName + " (9.00.5000.00)", m_form.Text);
			Assert.Equal(new[] { "General", "Response", "Options", "History" }, Pages());
			Assert.Equal("Backup failed", Text("edName"));
			Assert.Equal("50001", Text("editErrorNumber"));
			// Index 0 of the database combo means all databases. It stores DBNull in
			// database_name, as the next test shows.
			Assert.Equal(0, C<ComboBoxEdit>("comboSelectDatabase").SelectedIndex);
			Assert.True(C<CheckEdit>("checkExecuteJob").Checked);
			Assert.Equal("Nightly backup", Text("comboExecuteJob"));
			Assert.True(C<CheckEdit>("checkNotifyOperators").Checked);
			SendAlertTo onCall = Operators().Single(o => o.Name == "On-call");
			// On-call has e-mail and net send, so the grid shows 1 + 4 = 5 and the matching
			// channel boxes are ticked.
			Assert.True(onCall.Email && onCall.NetAddress && !onCall.Pager);
			Assert.True(C<CheckEdit>("checkAlertInEMail").Checked && C<CheckEdit>("checkAlertInNet").Checked && !C<CheckEdit>("checkAlertInPager").Checked);
			Assert.Equal(new[] { "Never occurred", "Never responded", "0" }, new[] { Text("lblAlertDateValue"), Text("lblAlertResponseValue"), Text("lblOccurenceNumberValue") });

			// From a job's Alerts page, by id, the job is fixed.
			Open(new AlertPropertiesControl(m_con, 1, false, "Nightly backup"));
			Assert.Equal("Severity 17 errors", Text("edName"));
			Assert.Equal(16, C<ComboBoxEdit>("comboSeverity").SelectedIndex);
			Assert.Equal("Nightly backup", Text("comboExecuteJob"));
			Assert.False(C<Control>("comboExecuteJob").Enabled || C<Control>("checkExecuteJob").Enabled || C<Control>("btnNewJob").Enabled);

			Open(new AlertPropertiesControl(m_con, "Disk full", true, false));
			Assert.StartsWith("New Alert. Server - ", m_form.Text);
			// A new alert has no History page. The passed name fills the name box, and the alert
			// starts enabled.
			Assert.Equal(new[] { "General", "Response", "Options" }, Pages());
			Assert.Equal("Disk full", Text("edName"));
			Assert.True(C<CheckEdit>("cbEnabled").Checked);
		}

		[Fact]
		public void AnEventAlertTakesItsNumberFromTheSearchOrASeverityInOneOrAllDatabases()
		{
			// The message is already logged, so saving asks no question about the Windows log.
			AddMessage(50002, true);
			Open(new AlertPropertiesControl(m_con, string.Empty, true, false));
			Set("edName", "Order failed");
			C<CheckEdit>("cbErrorNumber").Checked = true;
			// The search dialog is filled and confirmed by the handler while
			// btnSelectErrorNumber_Click waits on it.
			using (Nested(search =>
			{
				Ui.Get<Control>(search, "edErrorNum").Text = "50002";
				Ui.Call(search, "btnFind_Click");
				Ui.Call(search, "btnOK_Click");
				search.DialogResult = DialogResult.OK;
			}))
			{
				Ui.Call(m_a, "btnSelectErrorNumber_Click");
			}
			Assert.Equal("50002", Text("editErrorNumber"));
			C<ComboBoxEdit>("comboSelectDatabase").SelectedIndex = IndexOf(C<ComboBoxEdit>("comboSelectDatabase"), "msdb");
			C<CheckEdit>("cbMessageContains").Checked = true;
			Set("editMessageContains", "deadlock");
			Save();
			DataRow r = Alert("Order failed");
			// Choosing a number stores severity 0. The keyword and database come from the two
			// extra settings.
			Assert.Equal(new object[] { 50002, 0, "msdb", "deadlock" }, new[] { r["message_id"], r["severity"], r["database_name"], r["event_description_keyword"] });

			Open(new AlertPropertiesControl(m_con, "Order failed", false, false));
			Assert.Equal("deadlock", Text("editMessageContains"));
			C<CheckEdit>("cbSeverity").Checked = true;
			// Severity and error number exclude each other: ticking severity unticks the number
			// and disables its box.
			Assert.False(C<CheckEdit>("cbErrorNumber").Checked || C<Control>("editErrorNumber").Enabled);
			// Severity combo indexes start at severity 1, so index 19 stores 20, just as 17 showed
			// as index 16 above.
			C<ComboBoxEdit>("comboSeverity").SelectedIndex = 19;
			C<ComboBoxEdit>("comboSelectDatabase").SelectedIndex = 0;
			C<CheckEdit>("cbMessageContains").Checked = false;
			Save();
			// r is the row fetched before the second save and is updated in place. The database
			// and keyword are cleared to DBNull.
			Assert.Equal(new object[] { 0, 20, DBNull.Value, DBNull.Value }, new[] { r["message_id"], r["severity"], r["database_name"], r["event_description_keyword"] });
		}

		[Fact]
		public void TheErrorNumberBoxTellsItsGotFocusListenersWhenEntered()
		{
			Open(new AlertPropertiesControl(m_con, "Backup failed", false, false));
			TextEdit number = C<TextEdit>("editErrorNumber");
			int got = 0;
			number.GotFocus += (s, e) => got++;
			Ui.Type(number, "50002");
			// Typing into the box fires GotFocus once, no more.
			Assert.Equal(1, got);
			Assert.Equal("50002", number.Text);
		}

		[Fact]
		public void APerformanceAlertOffersTheServersCountersAndStoresItsCondition()
		{
			Open(new AlertPropertiesControl(m_con, 3, false));
			Assert.True(C<Control>("pnlPerformanceCondition").Visible);
			ComboBoxEdit objects = C<ComboBoxEdit>("comboObject"), counters = C<ComboBoxEdit>("comboCounter"), instances = C<ComboBoxEdit>("comboInstance");
			Assert.Equal(new[] { "SQLServer:Buffer Manager", "SQLServer:Databases", "SQLServer:General Statistics", "SQLServer:Locks" }, Items(objects));
			Assert.Equal(new[] { "SQLServer:Databases", "Percent Log Used", "msdb", "80" }, new[] { objects.Text, counters.Text, instances.Text, Text("editValue") });
			// Comparison indexes map 0 to "<" and 2 to ">", as the stored "|>|80" and the saved
			// "|<|5" show.
			Assert.Equal(2, C<ComboBoxEdit>("comboAlertIfCounter").SelectedIndex);

			objects.SelectedIndex = 2;
			Assert.Equal("User Connections", counters.Text);
			// General Statistics offers User Connections and no instances, so the instance combo
			// is disabled.
			Assert.False(instances.Enabled);
			objects.SelectedIndex = 3;
			Assert.Equal(new[] { "Lock Waits/sec", "Number of Deadlocks/sec" }, Items(counters));
			counters.SelectedIndex = 1;
			Assert.Equal(new[] { "_Total" }, Items(instances));
			C<ComboBoxEdit>("comboAlertIfCounter").SelectedIndex = 0;
			Set("editValue", "5");
			Save();
			Assert.Equal("SQLServer:Locks|Number of Deadlocks/sec|_Total|<|5", Alert("Log almost full")["performance_condition"]);
		}

		/// <summary>In a job dialog: the name, one CmdExec step through the step dialog, OK.</summary>
		private void CreateJob(Form job, string name)
		{
			object ctl = Ui.Get<object>(job, "m_control");
			Ui.Get<Control>(ctl, "txtName").Text = name;
			using (Nested(step =>
			{
				object sc = Ui.Get<object>(step, "m_control");
				Ui.Get<Control>(sc, "editName").Text = "List";
				ComboBoxEdit type = Ui.Get<ComboBoxEdit>(sc, "comboType");
				type.SelectedIndex = IndexOf(type, "CmdExec");
				Ui.Get<Control>(sc, "EditorCommand").Text = "dir";
				Ok(step);
			}))
			{
				Ui.Call(ctl, "btnNewStep_Click");
			}
			// The job asks whether its last step may quit the job.
			using (new Modals(DialogResult.Yes))
			{
				Ok(job);
				Ui.WaitFor(() => !job.Visible);
			}
		}

		[Fact]
		public void TheResponseRunsAJobChosenOrCreatedInTheJobDialogAndFollowsItsRename()
		{
			Open(new AlertPropertiesControl(m_con, "Severity 17 errors", false, false));
			Assert.False(C<Control>("comboExecuteJob").Enabled);
			C<CheckEdit>("checkExecuteJob").Checked = true;
			// Ticking the box selects the first job in the sorted list.
			Assert.Equal("Index maintenance", Text("comboExecuteJob"));
			using (Nested(job => CreateJob(job, "Monthly")))
			{
				Ui.Call(m_a, "btnNewJob_Click");
			}
			ComboBoxEdit jobs = C<ComboBoxEdit>("comboExecuteJob");
			// The created job is added and selected, and the list stays sorted by name.
			Assert.Equal(new[] { "Index maintenance", "Monthly", "Nightly backup", "Weekly report" }, Items(jobs));
			Assert.Equal("Monthly", jobs.Text);
			using (Nested(job =>
			{
				Assert.Contains("Monthly", job.Text);
				Ui.Get<Control>(Ui.Get<object>(job, "m_control"), "txtName").Text = "Yearly";
				Ok(job);
				Ui.WaitFor(() => !job.Visible);
			}))
			{
				Ui.Call(m_a, "btnViewJob_Click");
			}
			// A rename in the job dialog replaces the entry, which moves to its sorted place, and
			// the selection follows it.
			Assert.Equal(new[] { "Index maintenance", "Nightly backup", "Weekly report", "Yearly" }, Items(jobs));
			Assert.Equal("Yearly", jobs.Text);
			Save();
			Assert.Equal(Row("sysjobs", "name", "Yearly")["job_id"], Alert("Severity 17 errors")["job_id"]);
		}

		[Fact]
		public void OperatorsAreNotifiedFromTheGridAndTheOperatorDialogAddsOrRenamesTheirRow()
		{
			Open(new AlertPropertiesControl(m_con, "Backup failed", false, false));
			Assert.Equal(new[] { "DBA Team", "On-call" }, Operators().Select(o => o.Name));
			// Pager for DBA Team. Then On-call's e-mail is unticked, which leaves net send only.
			ClickOperator(0, 3);
			ClickOperator(1, 1);
			using (Nested(op =>
			{
				Ui.Get<Control>(Ui.Get<object>(op, "m_control"), "tbName").Text = "Night shift";
				Ok(op);
				Ui.WaitFor(() => !op.Visible);
			}))
			{
				Ui.Call(m_a, "btnNewOperator_Click");
			}
			Assert.Equal(new[] { "DBA Team", "On-call", "Night shift" }, Operators().Select(o => o.Name));
			ClickOperator(2, 1);
			// View opens the focused row, here DBA Team.
			C<DevExpress.XtraGrid.Views.Grid.GridView>("viewOperators").FocusedRowHandle = 0;
			using (Nested(op =>
			{
				Ui.Get<Control>(Ui.Get<object>(op, "m_control"), "tbName").Text = "DBA";
				Ok(op);
				Ui.WaitFor(() => !op.Visible);
			}))
			{
				Ui.Call(m_a, "btnViewOperator_Click");
			}
			Assert.Equal(new[] { "DBA", "On-call", "Night shift" }, Operators().Select(o => o.Name));
			// A plain change in the operator dialog keeps the row: it is not added again.
			using (Nested(op =>
			{
				Ui.Get<Control>(Ui.Get<object>(op, "m_control"), "tbNetAddress").Text = "DBA-PC";
				Ok(op);
				Ui.WaitFor(() => !op.Visible);
			}))
			{
				Ui.Call(m_a, "btnViewOperator_Click");
			}
			Assert.Equal(new[] { "DBA", "On-call", "Night shift" }, Operators().Select(o => o.Name));
			Save();
			// DBA gets pager 2, On-call has 5 - 1 = 4, and Night shift gets e-mail 1.
			Assert.Equal(new[] { 2, 4, 1 }, new[] { "DBA", "On-call", "Night shift" }.Select(o => Notified("Backup failed", o)));
		}

		[Fact]
		public void TheOptionsKeepTheChannelsTheMessageAndADelayWhoseSecondsWrapIntoMinutes()
		{
			Open(new AlertPropertiesControl(m_con, "Severity 17 errors", false, false));
			Assert.True(C<CheckEdit>("checkAlertInEMail").Checked);
			C<CheckEdit>("checkAlertInEMail").Checked = false;
			C<CheckEdit>("checkAlertInNet").Checked = true;
			C<CheckEdit>("checkAlertInPager").Checked = true;
			Set("memoAdditionalMessage", "Call the DBA");
			SpinEdit minutes = C<SpinEdit>("spinDelayMinutes"), seconds = C<SpinEdit>("spinDelaySeconds");
			Ui.Type(Ui.Get<Control>(minutes, "Inner"), "2");
			seconds.Value = 59;
			Ui.Get<NumericUpDown>(seconds, "Inner").UpButton();
			// Going up from 59 seconds wraps to 0 and carries one minute: 2 typed minutes become
			// 3.
			Assert.Equal(new[] { 3m, 0m }, new[] { minutes.Value, seconds.Value });
			Save();
			DataRow r = Alert("Severity 17 errors");
			// The channels are net send 4 plus pager 2, which gives 6. The delay is stored in
			// seconds: 3 * 60 = 180.
			Assert.Equal(new object[] { 6, "Call the DBA", 180 }, new[] { r["include_event_description"], r["notification_message"], r["delay_between_responses"] });
		}

		[Fact]
		public void TheHistoryShowsTheOccurrencesAndResetZeroesTheCountOnOk()
		{
			DataRow r = Alert("Backup failed");
			r["occurrence_count"] = 7;
			// Dates are stored as yyyymmdd integers and times as hhmmss, so 30405 is 03:04:05.
			r["last_occurrence_date"] = r["last_response_date"] = 20240102;
			r["last_occurrence_time"] = 30405;
			r["last_response_time"] = 30410;
			r["count_reset_date"] = 20200101;
			Open(new AlertPropertiesControl(m_con, "Backup failed", false, false));
			Func<DateTime, string> shown = d => DateTimeFormat.DateTimeToString(d, DateFormat.Detailed);
			Assert.Equal(shown(new DateTime(2024, 1, 2, 3, 4, 5)), Text("lblAlertDateValue"));
			Assert.Equal(shown(new DateTime(2024, 1, 2, 3, 4, 10)), Text("lblAlertResponseValue"));
			Assert.Equal("7 (since " + shown(new DateTime(2020, 1, 1)) + ")", Text("lblOccurenceNumberValue"));
			Ui.Call(m_a, "btnResetCounter_Click");
			Assert.StartsWith("0 (since ", Text("lblOccurenceNumberValue"));
			Save();
			Assert.Equal(0, r["occurrence_count"]);
			// The reset writes today's date in yyyyMMdd form.
			Assert.Equal(DateTime.Today, DateTime.ParseExact(r["count_reset_date"].ToString(), "yyyyMMdd", null));
		}

		[Fact]
		public void OkChecksTheNameTheNumberAndTheValueAndAsksToLogAMessage()
		{
			Open(new AlertPropertiesControl(m_con, "Backup failed", false, false));
			ListBox pages = Ui.Get<ListBox>(Frame(m_form), "listView");
			// The Response page is selected first, so the failed check can be seen jumping back to
			// page 0.
			pages.SelectedIndex = 1;
			Set("edName", " ");
			using (Modals m = new Modals(DialogResult.OK))
			{
				Ok(m_form);
				Assert.Contains("You must enter an alert name.", m.All);
			}
			Assert.Equal(0, pages.SelectedIndex);
			Assert.Empty(Ui.Get<ArrayList>(Frame(m_form), "m_disItems"));
			Set("edName", "Backup failed");
			Set("editErrorNumber", "");
			using (Modals m = new Modals(DialogResult.OK))
			{
				Ok(m_form);
				Assert.Contains("The error number is not specified.", m.All);
			}

			// A message not written to the log: Cancel writes nothing, Yes logs it with the alert.
			AddMessage(50003, false);
			Set("editErrorNumber", "50003");
			using (Modals m = new Modals(DialogResult.Cancel))
			{
				Ok(m_form);
				Assert.Contains("Message 50003 is not written to the Windows application log, so alert 'Backup failed' will not be raised by it.", m.All);
			}
			// Cancel on the log question aborts the save, so the old number 50001 is still stored.
			Assert.Equal(50001, Alert("Backup failed")["message_id"]);
			using (new Modals(DialogResult.Yes))
			{
				Save();
			}
			Assert.Equal(50003, Alert("Backup failed")["message_id"]);
			Assert.Equal(1, Row("sysmessages", "message_id", 50003)["is_event_logged"]);

			Open(new AlertPropertiesControl(m_con, "Log almost full", false, false));
			Set("editValue", "");
			using (Modals m = new Modals(DialogResult.OK))
			{
				Ok(m_form);
				Assert.Contains("The performance condition value is not specified.", m.All);
			}
			Assert.True(m_form.Visible);
		}

		[Fact]
		public void OkCreatesRenamesOrModifiesTheAlertWithItsNotificationsAndTheHostHearsIt()
		{
			// A new alert from a job's Alerts page, as the job dialog opens it.
			Open(new AlertPropertiesControl(m_con, -1, true, "Nightly backup"));
			Set("edName", "Job failed");
			C<CheckEdit>("cbSeverity").Checked = true;
			C<CheckEdit>("checkNotifyOperators").Checked = true;
			// E-mail for DBA Team, stored as method 1.
			ClickOperator(0, 1);
			Save();
			DataRow r = Alert("Job failed");
			Assert.Equal(r["id"], m_a.AlertID);
			Assert.Equal(Row("sysjobs", "name", "Nightly backup")["job_id"], r["job_id"]);
			Assert.Equal(1, Notified("Job failed", "DBA Team"));
			// The static event fires once per saved alert, with the action, type and name.
			Assert.Equal(new[] { "Create Alert Job failed" }, m_heard);

			Open(new AlertPropertiesControl(m_con, "Job failed", false, false));
			Set("edName", "Job failure");
			C<CheckEdit>("checkNotifyOperators").Checked = false;
			// One save both renames and drops the notification, yet the host hears a single
			// Rename.
			Save();
			Assert.Equal(0, Notified("Job failure", "DBA Team"));
			Open(new AlertPropertiesControl(m_con, "Job failure", false, false));
			C<CheckEdit>("cbEnabled").Checked = false;
			Save();
			Assert.Equal(0, r["enabled"]);
			// With nothing changed OK only closes the dialog.
			Open(new AlertPropertiesControl(m_con, "Job failure", false, false));
			Save();
			// An unchanged OK closes the dialog without any event, so the list still holds three.
			Assert.Equal(new[] { "Create Alert Job failed", "Rename Alert Job failure from Job failed", "Modify Alert Job failure" }, m_heard);

			// A second alert on the same condition is refused: the error is shown, the dialog stays.
			Open(new AlertPropertiesControl(m_con, string.Empty, true, false));
			Set("edName", "Twin");
			C<CheckEdit>("cbSeverity").Checked = true;
			using (Modals m = new Modals(DialogResult.OK))
			{
				Ok(m_form);
				// The refusal comes from the save thread, so the test waits for the message to
				// appear.
				Ui.WaitFor(() => m.Texts.Count > 0);
				Assert.Contains("already been defined on this condition", m.All);
			}
			Assert.True(m_form.Visible);
			Assert.Null(Alert("Twin"));
			Assert.Equal(3, m_heard.Count);
		}

		[Fact]
		public void RefreshReloadsTheStoredAlertScriptShowsTheChangesAndCancelWritesNothing()
		{
			string script = null;
			ScriptHandler heard = (sender, e) => script = e.Script;
			// ScriptChanges is static too, which is why the finally block removes the handler even
			// when an assert fails.
			SqlNSFormBase.ScriptChanges += heard;
			try
			{
				Open(new AlertPropertiesControl(m_con, "Log almost full", false, false));
				Set("edName", "Log full");
				Set("editValue", "90");
				using (new Modals(DialogResult.OK))
				{
					Toolbar("tbbtnScript");
				}
				// The script still names the stored alert and carries the new name and condition.
				// Nothing is written yet.
				Assert.Equal("EXEC msdb.dbo.sp_update_alert @name = N'Log almost full', @new_name = N'Log full', @message_id = 0, @severity = 0, "
					+ "@performance_condition = N'SQLServer:Databases|Percent Log Used|msdb|>|90'\r\nGO\r\n", script);
				using (Modals m = new Modals(DialogResult.OK))
				{
					// Refresh asks no question. It reloads the stored values and all four counter
					// objects, and OK stays enabled.
					Toolbar("tbbtnRefresh");
					Assert.Empty(m.Texts);
				}
				Assert.Equal(new[] { "Log almost full", "80" }, new[] { Text("edName"), Text("editValue") });
				Assert.Equal(4, Items(C<ComboBoxEdit>("comboObject")).Length);
				Assert.True(Ui.Get<Control>(Frame(m_form), "btnOK").Enabled);

				// A script that fails reports the error and ends the progress as failed.
				Set("editValue", "");
				using (Modals m = new Modals(DialogResult.OK))
				{
					Toolbar("tbbtnScript");
					Assert.Contains("The performance condition value is not specified.", m.All);
				}
				// A failing script leaves the frame's error indicator visible.
				Assert.True(Ui.Get<Control>(Frame(m_form), "pbError").Visible);

				Set("edName", "Log full");
				Ui.Call(Frame(m_form), "btnCancel_Click");
				Assert.False(m_form.Visible);
				Assert.NotNull(Alert("Log almost full"));
				// Cancel closes without writing: the old name remains and the host heard nothing.
				Assert.Empty(m_heard);
			}
			finally
			{
				SqlNSFormBase.ScriptChanges -= heard;
			}
		}

		[Fact]
		public void StopAbortsARunningSave()
		{
			Open(new AlertPropertiesControl(m_con, "Severity 17 errors", false, false));
			C<CheckEdit>("cbEnabled").Checked = false;
			ClickOperator(0, 3);
			// A slow save: after its first call it waits until the test lets it go on.
			ManualResetEvent slow = new ManualResetEvent(false);
			bool waiting = false;
			// The handler blocks the save thread at its first progress report until slow is set.
			C<PL.AlertProperties.AlertProperties>("m_Alert").OnUpdateProgress += e => { waiting = true; slow.WaitOne(); };
			object frame = Frame(m_form);
			Ok(m_form);
			Thread save = C<Thread>("applyThread");
			Ui.WaitFor(() => waiting);
			// The Yes answers the stop confirmation, and the OK dismisses the abort message.
			using (Modals m = new Modals(DialogResult.Yes, DialogResult.OK))
			{
				Ui.Call(frame, "btnStop_Click");
				Assert.Contains("Do you really want to stop the operation?", m.All);
				Assert.Contains("The operation was aborted.", m.All);
			}
			slow.Set();
			Ui.WaitFor(() => !save.IsAlive);
			Assert.True(m_form.Visible);
			Assert.True(Ui.Get<Control>(frame, "btnOK").Enabled);
			// Work done before the block stays: the alert is disabled. The notification change was
			// cut off, so DBA Team's 1 has no pager bit.
			Assert.Equal(new object[] { 0, 1 }, new object[] { Alert("Severity 17 errors")["enabled"], Notified("Severity 17 errors", "DBA Team") });
			Assert.Empty(m_heard);
		}
	}
}
