/*
 * Tests the job properties logic and the job dialog against a StandIn server whose catalog is a
 * DataSet of msdb tables. The tests fill those tables directly and also change them through stored
 * procedure calls. JobTests drives JobPropertiesPL with no window: it builds a job with Exec,
 * reads it and edits it. It then checks the generated script and the saved rows, and in one test
 * it compares the save with the state a replay of the script reaches on a second, identical
 * catalog. JobDialogTests opens JobControl inside SqlNSADOForm on the sample data, answers every
 * nested modal through Modals and clicks OK. It then checks both the catalog rows and the action
 * events heard from SqlNSFormBase.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Job;
using Quest.JobManagement.Events;
using StandIn.SqlServer;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class JobTests
	{
		internal static void Exec(SqlConnection con, string procedure, params object[] args)
		{
			bool opened = con.State != ConnectionState.Open;
			if (opened)
			{
				con.Open();
			}
			SqlCommand cmd = new SqlCommand(procedure, con);
			cmd.CommandType = CommandType.StoredProcedure;
			for (int i = 0; i < args.Length; i += 2)
			{
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
			}
			cmd.ExecuteNonQuery();
			if (opened)
			{
				con.Close();
			}
		}

		/// <summary>
		/// Adds enabled operators straight into sysoperators, each numbered by the row count at
		/// that moment plus one: on an empty table, Operators(s, "Ops", "X") gives ids 1 and 2.
		/// </summary>
		private static void Operators(StandIn s, params string[] names)
		{
			foreach (string name in names)
			{
				DataRow r = s.Server.Catalog.Tables["sysoperators"].NewRow();
				r["id"] = s.Server.Catalog.Tables["sysoperators"].Rows.Count + 1;
				r["name"] = name;
				r["enabled"] = 1;
				s.Server.Catalog.Tables["sysoperators"].Rows.Add(r);
			}
		}

		/// <summary>
		/// Looks up an operator's id by its name; if no operator has that name, the [0] index
		/// throws.
		/// </summary>
		private static int OperatorId(StandIn s, string name)
		{
			return (int)s.Server.Catalog.Tables["sysoperators"].Select("name = '" + name + "'")[0]["id"];
		}

		/// <summary>
		/// The first job row; in the history test it is Load, the first job added, and Other is row
		/// 1.
		/// </summary>
		private static DataRow Job(StandIn s)
		{
			return s.Server.Catalog.Tables["sysjobs"].Rows[0];
		}

		/// <summary>
		/// The step rows of every job, ordered by step_id; the tests that call this hold one job
		/// with steps, so the order is that job's step order.
		/// </summary>
		private static DataRow[] Steps(StandIn s)
		{
			return s.Server.Catalog.Tables["sysjobsteps"].Select("", "step_id");
		}

		/// <summary>A new step made as the job dialog makes it, added at number.</summary>
		private static JobStep NewStep(JobPropertiesPL pl, SqlConnection con, int number, string name)
		{
			// Both calls come before the JobStep is built, so the info array handed to its
			// constructor is the one taken after the new number was added.
			pl.RefreshStepInfo();
			pl.AddNewToStepInfo(number);
			JobStep step = new JobStep(con, "", pl.JobId, "", number, (JobStepInfo[])pl.JobStepInfo.ToArray(typeof(JobStepInfo)),
				pl.Stepdatabases, pl.RemServers, pl.SubSys, pl.UsrList);
			step.Name = name;
			step.Command = "PRINT '" + name + "'";
			// ChangeStepOptins puts the step into the job at number; in the first test, number 5
			// places E after D.
			pl.ChangeStepOptins(step, null, true, number);
			return step;
		}

		/// <summary>
		/// Job "Load" (description "Loads", e-mail to Ops on failure, start step 2) with steps A (on
		/// success go to C), B (on failure go to D), C (on success go to B), D (database Sales, since
		/// dropped; on failure go to A), schedule "Nightly" and alert "Disk full" running it.
		/// </summary>
		private static void ExistingJob(StandIn s)
		{
			// Ops must exist before sp_add_job names it as the e-mail operator, dev is the login
			// Change makes owner, and Sales must exist when D names it.
			Operators(s, "Ops");
			Msdb.Rows(s.Server.Catalog, "syslogins", new object[] { "dev", 0, "master" });
			Msdb.Rows(s.Server.Catalog, "sysdatabases", new object[] { 5, "Sales" });
			SqlConnection con = s.Connection();
			Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Load", "@description", "Loads", "@notify_level_email", 2,
				"@notify_email_operator_name", "Ops");
			// The steps get ids 1 to 4 in the order they are added, which the go-to targets depend
			// on: A's 3 is C, B's 4 is D, C's 2 is B and D's 1 is A.
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "A", "@command", "PRINT 1", "@on_success_action", 4, "@on_success_step_id", 3);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "B", "@command", "PRINT 2", "@on_fail_action", 4, "@on_fail_step_id", 4);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "C", "@command", "PRINT 3", "@on_success_action", 4, "@on_success_step_id", 2);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "D", "@command", "PRINT 4", "@database_name", "Sales",
				"@on_fail_action", 4, "@on_fail_step_id", 1);
			Exec(con, "msdb.dbo.sp_update_job", "@job_name", "Load", "@start_step_id", 2);
			Exec(con, "msdb.dbo.sp_add_jobschedule", "@job_name", "Load", "@name", "Nightly", "@freq_type", 4, "@freq_interval", 1, "@freq_subday_type", 1);
			Exec(con, "msdb.dbo.sp_add_jobserver", "@job_name", "Load");
			Exec(con, "msdb.dbo.sp_add_alert", "@name", "Disk full", "@severity", 17, "@job_name", "Load");
			// Sales is removed only after D was added with it, so D names a database the catalog
			// no longer lists.
			s.Server.Catalog.Tables["sysdatabases"].Rows.Remove(s.Server.Catalog.Tables["sysdatabases"].Select("name = 'Sales'")[0]);
		}

		/// <summary>
		/// The edits of the job dialog: rename, disable, recategorize and re-own the job, give D a
		/// database, move C up, remove A, start at D, remove the schedule, detach the alert, stop
		/// the e-mails.
		/// </summary>
		private static void Change(JobPropertiesPL pl)
		{
			((StepForJob)pl.StepsArray[3]).LinkToStep.DatabaseName = "msdb";
			pl.SaveGeneral.Add("N", "Load sales");
			pl.SaveGeneral.Add("E", false);
			pl.SaveGeneral.Add("C", "Database Maintenance");
			pl.Owner = "dev";
			// rows keeps the first order A, B, C, D, so the indexes below still name those steps
			// while the list changes.
			StepForJob[] rows = pl.StepsArray.Cast<StepForJob>().ToArray();
			// Moving C above B gives A, C, B, D; the start stays at number 2, which now shows C.
			pl.MoveStep(rows[2], rows[1]);
			Assert.Equal("[2]: C", pl.StartStep);
			// Removing A renumbers the rest as C 1, B 2 and D 3, and the start number follows C
			// down to 1.
			pl.RemoveStep(rows[0]);
			Assert.Equal("[1]: C", pl.StartStep);
			// D is now number 3, so the start is set in all three forms the dialog keeps: the text
			// shown, the id and the pending save entry.
			pl.StartStep = "[3]: D";
			pl.StartStepId = 3;
			pl.SaveSteps.Add("Start_S", 3);
			// Index 0 is the job's only schedule, Nightly, and next its only alert, Disk full.
			pl.RemoveSchedule((ScheduleForJob)pl.ScheduleArray[0]);
			pl.RemoveAlert((AlertForJob)pl.AlertsArray[0]);
			pl.SaveAlerts.Add("Disk full", false);
			pl.SaveNotification.Add("EO", "");
		}

		[Fact]
		public void StepsEditedOrAddedAfterTheLastAreSavedInPlace()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				ExistingJob(s);
				// B's outcome is marked so a later check can tell whether the save kept B's row as
				// it was.
				Steps(s)[1]["last_run_outcome"] = 1;
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobProperties(con, "Load");
				// Index 3 is D, the last existing step; E is then added after it as step 5.
				JobStep d = ((StepForJob)pl.StepsArray[3]).LinkToStep;
				d.DatabaseName = "msdb";
				d.Command = "PRINT 40";
				NewStep(pl, con, 5, "E");
				string script = pl.GenerateScript(false);
				// Only the edited step and the added step appear: there is no update for A to C
				// and no sp_update_job, since the start step did not change.
				Assert.Equal(new[] { "sp_update_jobstep", "sp_add_jobstep" }, Regex.Matches(script, @"EXEC msdb\.dbo\.(\w+)").Cast<Match>().Select(m => m.Groups[1].Value));
				pl.SaveChanges(con, false);

				Assert.Equal(new[] { "A", "B", "C", "D", "E" }, Steps(s).Select(r => (string)r["step_name"]));
				Assert.Equal("PRINT 40", Steps(s)[3]["command"]);
				Assert.Equal(1, Steps(s)[1]["last_run_outcome"]);
				// The start is still step 2, B.
				Assert.Equal(2, Job(s)["start_step_id"]);
			}
		}

		[Fact]
		public void HistoryComesAsRunsNewestFirstEachOutcomeBeforeItsSteps()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				// Ops is operator 1 here; instance 3 below records it as the operator e-mailed.
				Operators(s, "Ops");
				Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Load");
				Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Other");
				DataTable h = s.Server.Catalog.Tables["sysjobhistory"];
				Guid load = (Guid)Job(s)["job_id"], other = (Guid)s.Server.Catalog.Tables["sysjobs"].Rows[1]["job_id"];
				// Run 1: step 1 succeeds, step 2 fails, the job fails and e-mails Ops; run 2 succeeds;
				// run 3 has run step 1 and goes on.
				object[][] rows = {
					new object[] { 1, load, 1, "A", "Step A done.", 1, 105 }, new object[] { 2, load, 2, "B", null, 0, 3 },
					new object[] { 3, load, 0, "(Job outcome)", "The job failed.", 0, 108 }, new object[] { 4, other, 0, "(Job outcome)", "x", 1, 1 },
					new object[] { 5, load, 1, "A", "Step A done.", 1, 5 }, new object[] { 6, load, 0, "(Job outcome)", "The job succeeded.", 1, 5 },
					new object[] { 7, load, 1, "A", "Step A done.", 1, 7 } };
				foreach (object[] r in rows)
				{
					// The value r[6] is a duration in hhmmss form, so 108 is one minute and eight
					// seconds; only instance 3, the failed outcome, carries an e-mailed operator.
					h.Rows.Add(r[0], r[1], r[2], r[3], 0, 0, r[4], r[5], 20240301, 103000, r[6], (int)r[0] == 3 ? OperatorId(s, "Ops") : 0, 0, 0, 0, "S");
				}
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobHistory(con, "Load");

				HistoryForJob[] history = pl.HistoryArray.Cast<HistoryForJob>().ToArray();
				// Newest run first. Run 3 has no outcome row yet, so an entry 0 with status 4 and
				// the result In progress heads it, followed by its step 1. Run 2 gives 0, 1 and
				// run 1 gives 0, 1, 2. The row of job Other is left out.
				Assert.Equal(new[] { "0", "1", "0", "1", "0", "1", "2" }, history.Select(x => x.Id));
				Assert.Equal(new[] { 4, 1, 1, 1, 0, 1, 0 }, history.Select(x => (int)x.Status));
				Assert.All(history, x => Assert.NotNull(x.Message));
				Assert.All(history, x => Assert.NotNull(x.Notification));
				// history[4] is the outcome of run 1, instance 3: its message, status 0 shown as
				// Failed, 108 shown as 00:01:08, and the e-mail to Ops.
				HistoryForJob failed = history[4];
				Assert.Equal(new[] { "The job failed.", "Failed", "00:01:08", "E-mailed: Ops" }, new[] { failed.Message, failed.Result, failed.DurString, failed.Notification });
				Assert.Equal("In progress", history[0].Result);
				Assert.Equal(1, failed.PictureIndex);
				// history[6] is step B, whose null message comes back as an empty string.
				Assert.Equal("", history[6].Message);
				Assert.NotEqual("", history[1].RunAt);
			}
		}

		/// <summary>Runs the EXEC lines of a script as the procedure calls they name.</summary>
		private static void RunScript(SqlConnection con, string script)
		{
			// The connection is opened with no state check, so it must come in closed; lines that
			// do not begin with EXEC, such as GO, are skipped.
			con.Open();
			foreach (Match call in Regex.Matches(script, @"^EXEC (\S+)(.*)$", RegexOptions.Multiline))
			{
				SqlCommand cmd = new SqlCommand(call.Groups[1].Value, con);
				cmd.CommandType = CommandType.StoredProcedure;
				// A value is matched only as an N'...' string, NULL or an integer: @name =
				// N'It''s' passes It's, @enabled = 0 passes 0 and NULL passes DBNull. Any other
				// value form is not matched and so is not passed.
				foreach (Match p in Regex.Matches(call.Groups[2].Value, @"(@\w+) = (N'(?:[^']|'')*'|NULL|-?\d+)"))
				{
					string v = p.Groups[2].Value;
					cmd.Parameters.AddWithValue(p.Groups[1].Value, v == "NULL" ? DBNull.Value
						: v.StartsWith("N'") ? v.Substring(2, v.Length - 3).Replace("''", "'") : (object)int.Parse(v));
				}
				cmd.ExecuteNonQuery();
			}
			con.Close();
		}

		/// <summary>The job, its steps, schedules and alert links as text, without ids and dates.</summary>
		private static string State(StandIn s)
		{
			DataSet c = s.Server.Catalog;
			// row joins the listed columns of a row with commas; Convert.ToString turns DBNull
			// into an empty string.
			Func<DataRow, string, string> row = (r, columns) => string.Join(",", columns.Split(' ').Select(col => Convert.ToString(r[col])));
			// The job, its steps by step_id, the schedules by name and the alerts by name are
			// joined with |. An alert whose job_id differs from Guid.Empty gains +job, so a
			// detached alert shows up as a missing suffix.
			return row(Job(s), "name enabled description start_step_id category_id owner notify_level_email notify_email_operator_id notify_level_eventlog")
				+ "|" + string.Join("|", Steps(s).Select(r => row(r, "step_id step_name command on_success_action on_success_step_id on_fail_action on_fail_step_id")))
				+ "|" + string.Join("|", c.Tables["sysschedules"].Select("", "name").Select(r => row(r, "name freq_type")))
				+ "|" + string.Join("|", c.Tables["sysalerts"].Select("", "name").Select(r => row(r, "name") + ((Guid)r["job_id"] == Guid.Empty ? "" : "+job")));
		}

		[Fact]
		public void TheScriptDoesWhatTheSaveDoes()
		{
			// Both catalogs start with the same job: saved takes the save, and scripted takes a
			// replay of the script produced beforehand.
			using (StandIn saved = new StandIn())
			using (StandIn scripted = new StandIn())
			using (SqlConnection con = saved.Connection())
			{
				ExistingJob(saved);
				ExistingJob(scripted);
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobProperties(con, "Load");
				Change(pl);
				// The script is generated before SaveChanges, from the same pending edits that the
				// save then applies.
				string script = pl.GenerateScript(false);
				Assert.StartsWith("EXEC msdb.dbo.sp_update_job @job_name = N'Load', @new_name = N'Load sales', @enabled = 0, ", script);
				Assert.Contains("EXEC msdb.dbo.sp_update_alert @name = N'Disk full', @job_id = N'00000000-0000-0000-0000-000000000000'", script);
				string before = State(saved);
				pl.SaveChanges(con, false);
				RunScript(scripted.Connection(), script);
				// This first check stops the test from passing when neither side changed anything.
				Assert.NotEqual(before, State(saved));
				Assert.Equal(State(saved), State(scripted));
			}
		}

	}

	/// <summary>
	/// The job dialog driven as a user drives it: JobControl in SqlNSADOForm, as the host opens it,
	/// on the example data; nested dialogs are answered through their own controls and OK.
	/// </summary>
	public class JobDialogTests : IDisposable
	{
		/// <summary>
		/// The tests open Nightly backup and use the DBA Team operator without adding them, so both
		/// come from Sample().
		/// </summary>
		private readonly StandIn m_s = new StandIn().Sample();
		/// <summary>
		/// Each entry reads "Action ObjectType Name", plus " from OldName" on a rename, for example
		/// "Rename Job Nightly backups from Nightly backup".
		/// </summary>
		private readonly List<string> m_heard = new List<string>();
		private JobControl m_job;
		private SqlNSADOForm m_form;

		public JobDialogTests()
		{
			// The event is static, so Dispose must remove the handler, or later tests' actions
			// would land in this instance's list.
			SqlNSFormBase.SomeActionHappened += Heard;
		}

		public void Dispose()
		{
			SqlNSFormBase.SomeActionHappened -= Heard;
			// m_form stays null in the tests that never show the dialog, such as the JobCopy
			// tests.
			if (m_form != null) m_form.Dispose();
			m_s.Dispose();
		}

		private void Heard(object sender, ActionEventArgs e)
		{
			m_heard.Add(e.Action + " " + e.Object.ObjectType + " " + e.Object.Name + (e.OldName == null ? "" : " from " + e.OldName));
		}

		private void Open(string name, bool isNew = false)
		{
			Show(new JobControl(m_s.Connection(), name, false, isNew));
		}

		private void Show(JobControl job)
		{
			m_job = job;
			m_form = new SqlNSADOForm(m_job);
			m_form.Show();
			Ui.Pump(200);
		}

		/// <summary>Shows a page as a click in the page list does.</summary>
		private void Page(int page)
		{
			// The tests use these indexes: 0 general, 1 steps, 2 schedules, 3 alerts, 4
			// notifications and 5 history; the new-job dialog lists only five pages.
			m_form.SelectPage(new SelectPageEventArgs(page));
			Ui.Pump(100);
		}

		private ListBox PageList()
		{
			return (ListBox)Ui.Get<Control>(Frame(), "listView");
		}

		/// <summary>The frame's PropertiesControl: page list, toolbar, OK and Cancel.</summary>
		private object Frame()
		{
			return Ui.Get<object>(m_form, "m_propControl");
		}

		private void Refresh()
		{
			Ui.Call(Frame(), "toolBar1_ButtonClick", null, new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(Frame(), "tbbtnRefresh")));
		}

		private T C<T>(string field)
		{
			return Ui.Get<T>(m_job, field);
		}

		private GridView Grid(string field)
		{
			return (GridView)C<GridControl>(field).MainView;
		}

		private void Click(string handler)
		{
			Ui.Call(m_job, handler);
		}

		private static void Ok(Form form)
		{
			Ui.Call(Ui.Get<object>(form, "m_propControl"), "btnOK_Click");
		}

		/// <summary>Clicks the job dialog's OK, answers its questions and waits until it has closed.</summary>
		private string OkAndWait(params DialogResult[] answers)
		{
			// The wait condition also turns true once more boxes have appeared than answers were
			// given, so an unexpected question ends the wait and the assertion reports every text
			// in m.All.
			using (Modals m = new Modals(answers))
			{
				Ok(m_form);
				Ui.WaitFor(() => !m_form.Visible || m.Texts.Count > answers.Length);
				Assert.True(!m_form.Visible, m.All);
				return m.All;
			}
		}

		/// <summary>Clicks OK while the dialog stays open; returns the texts of the boxes answered.</summary>
		private string OkStaysOpen(params DialogResult[] answers)
		{
			using (Modals m = new Modals(answers))
			{
				Ok(m_form);
				Ui.Pump(100);
				Assert.True(m_form.Visible);
				return m.All;
			}
		}

		/// <summary>Runs a handler that opens a nested modal dialog and answers it.</summary>
		private void Nested(string handler, Action<Form> answer, object sender = null)
		{
			// Message boxes raised along the way are answered OK and every other form gets answer;
			// NotEmpty fails the test when the handler opened no modal at all.
			using (Modals m = new Modals(f => { if (f.GetType().Name == "MessageBoxForm") f.DialogResult = DialogResult.OK; else answer(f); }))
			{
				Ui.Call(m_job, handler, sender ?? m_job, EventArgs.Empty);
				Assert.NotEmpty(m.Texts);
			}
		}

		/// <summary>Double-clicks a row of a grid: the mouse on the row, then the handler.</summary>
		private void DoubleClick(string grid, int row, Action<Form> answer)
		{
			GridControl g = C<GridControl>(grid);
			((GridView)g.MainView).FocusedRowHandle = row;
			// The focused row and the pointer, at the centre of the row's first cell, both name
			// the same row, so the handler gets that row whichever one it reads.
			System.Drawing.Rectangle cell = g.GetCellDisplayRectangle(0, row, true);
			Cursor.Position = g.PointToScreen(new System.Drawing.Point(cell.X + cell.Width / 2, cell.Y + cell.Height / 2));
			Ui.Pump(50);
			Nested(grid + "_DoubleClick", answer);
		}

		/// <summary>Answers a nested SqlNSADOForm: fills its page control, then clicks its OK.</summary>
		private static Action<Form> Fill(Action<object> fill)
		{
			return f =>
			{
				fill(Ui.Get<object>(f, "m_control"));
				Ok(f);
			};
		}

		/// <summary>The step dialog's answer: a name and, when given, a command.</summary>
		private static Action<Form> Step(string name, string command = null)
		{
			return Fill(step =>
			{
				Ui.Get<TextEdit>(step, "editName").Text = name;
				if (command != null) Ui.Get<Control>(step, "EditorCommand").Text = command;
			});
		}

		/// <summary>The schedule dialog's answer: a name (taken when the box is left) and the enabled box.</summary>
		private static Action<Form> Schedule(string name, bool enabled = true)
		{
			return f =>
			{
				Ui.Get<TextEdit>(f, "txtName").Text = name;
				Ui.Call(f, "txtName_Validated");
				Ui.Get<CheckEdit>(f, "chkEnabled").Checked = enabled;
				Ui.Call(f, "btnOK_Click");
			};
		}

		/// <summary>The new-alert dialog's answer: an alert on severity 017.</summary>
		private static Action<Form> Alert(string name)
		{
			return Fill(alert =>
			{
				Ui.Get<TextEdit>(alert, "edName").Text = name;
				Ui.Get<CheckEdit>(alert, "cbSeverity").Checked = true;
				Ui.Get<ComboBoxEdit>(alert, "comboSeverity").SelectedIndex = 7;
			});
		}

		private static string[] Rows<T>(GridView view, Func<T, string> text)
		{
			// Gives one text per grid row, in grid order, from the row object at each position.
			return Enumerable.Range(0, view.GridControl.RowCount).Select(i => text((T)view.GetRow(i))).ToArray();
		}

		private static string Text(string key)
		{
			return UI.Settings.Resource.JobProperties.GetResString(key);
		}

		private DataRow Job(string name)
		{
			// Single fails the test when the name matches no job or several.
			return m_s.Server.Catalog.Tables["sysjobs"].Select("name = '" + name + "'").Single();
		}

		private DataRow[] Rows(string table, string filter)
		{
			return m_s.Server.Catalog.Tables[table].Select(filter);
		}

		private int Operator(string name)
		{
			return (int)Rows("sysoperators", "name = '" + name + "'").Single()["id"];
		}

		private static object[] Values(DataRow row, params string[] columns)
		{
			return columns.Select(c => row[c]).ToArray();
		}

		[Fact]
		public void ANewJobWithAOneTimeScheduleWantsAStepAndIsCreatedOnOk()
		{
			// Built with a schedule name and a start, the dialog opens as a new job with five
			// pages and already lists the schedule Once.
			Show(new JobControl(m_s.Connection(), "", false, "Once", new DateTime(2027, 3, 1, 14, 30, 0)));
			Assert.Equal(5, PageList().Items.Count);
			Assert.Equal(new[] { "Once" }, Rows<ScheduleForJob>(Grid("grdSch"), r => r.Name));
			C<TextEdit>("txtName").Text = "Load once";
			// OK with no step shows the ErrStep text, keeps the dialog open and moves to the steps
			// page, index 1.
			Assert.Contains(Text("ErrStep"), OkStaysOpen());
			Assert.Equal(1, PageList().SelectedIndex);
			Nested("btnNewStep_Click", Step("Load", "PRINT 'load'"));
			Page(3);
			Nested("btnAlertAdd_Click", Alert("Disk full"));
			C<CheckEdit>("chbEmail").Checked = true;
			C<CheckEdit>("chbLog").Checked = false;
			OkAndWait(DialogResult.Yes);

			DataRow job = Job("Load once");
			DataRow schedule = Rows("sysschedules", "name = 'Once'").Single();
			// freq_type 1 is the one-time type, and the date and time given to the constructor are
			// stored as active_start_date and active_start_time.
			Assert.Equal(new object[] { 1, 20270301, 143000 }, Values(schedule, "freq_type", "active_start_date", "active_start_time"));
			Assert.Equal(job["job_id"], Rows("sysjobschedules", "schedule_id = " + schedule["schedule_id"]).Single()["job_id"]);
			Assert.Equal("Load", Rows("sysjobsteps", "job_id = '" + job["job_id"] + "'").Single()["step_name"]);
			// E-mail was checked, so the job stores level 2 with DBA Team, and the log level is 0
			// because its box was unchecked.
			Assert.Equal(new object[] { 2, Operator("DBA Team"), 0 }, Values(job, "notify_level_email", "notify_email_operator_id", "notify_level_eventlog"));
			Assert.Equal(job["job_id"], Rows("sysalerts", "name = 'Disk full'").Single()["job_id"]);
			// The alert is reported as created before the job, and each is reported once.
			Assert.Equal(new[] { "Create Alert Disk full", "Create Job Load once" }, m_heard);
		}

		[Fact]
		public void TheGeneralPageRenamesReownsRecategorizesDescribesAndDisablesTheJob()
		{
			// dev is added to syslogins so the owner box can take it.
			Msdb.Rows(m_s.Server.Catalog, "syslogins", new object[] { "dev", 0, "master" });
			Open("Nightly backup");
			ComboBoxEdit category = C<ComboBoxEdit>("cbxCategory");
			category.SelectedIndex = category.Properties.Items.IndexOf("[Uncategorized (Local)]");
			string[] listed = null;
			// btnGenShow_Click opens a modal list of jobs; the answer reads the first cell of each
			// row, then closes the list. With the uncategorized category chosen, it lists only
			// Weekly report.
			using (new Modals(f =>
			{
				listed = Ui.Get<GridControl>(f, "grdJobs").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
				f.Close();
			}))
			{
				Click("btnGenShow_Click");
			}
			Assert.Equal(new[] { "Weekly report" }, listed);
			C<TextEdit>("txtName").Text = "Nightly backups";
			C<ComboBoxEdit>("cbxOwner").Text = "dev";
			C<MemoEdit>("memDiscr").Text = "Backs up.";
			C<CheckEdit>("chbEnabled").Checked = false;
			OkAndWait();

			Assert.Equal(new object[] { "dev", 0, "Backs up.", 0 }, Values(Job("Nightly backups"), "owner", "category_id", "description", "enabled"));
			// A rename is reported as Rename with the old name, and no separate Modify is reported
			// for the other edits.
			Assert.Equal(new[] { "Rename Job Nightly backups from Nightly backup" }, m_heard);
		}

		[Fact]
		public void TheStepsPageAddsInsertsEditsDeletesMovesAndStartsStepsSavedOnOk()
		{
			Open("Nightly backup");
			Page(1);
			GridView steps = Grid("grdSteps");
			// The job starts with Back up databases and Clean up. New appends Verify, Insert at
			// focused row 1 puts Check space before Clean up, Edit at row 3 changes Verify's
			// command, and the double-click renames row 0 to Back up.
			Nested("btnNewStep_Click", Step("Verify", "PRINT 'verify'"));
			steps.FocusedRowHandle = 1;
			Nested("btnInsertStep_Click", Step("Check space", "PRINT 'space'"));
			steps.FocusedRowHandle = 3;
			Nested("btnEditStep_Click", Step("Verify", "PRINT 'verified'"));
			DoubleClick("grdSteps", 0, Step("Back up"));
			Assert.Equal(new[] { "Back up", "Check space", "Clean up", "Verify" }, Rows<StepForJob>(steps, r => r.Name));
			steps.FocusedRowHandle = 2;
			// Deleting Clean up leaves Back up, Check space, Verify with Verify focused. Up then
			// gives Back up, Verify, Check space, and Down on row 0 gives Verify, Back up, Check
			// space.
			Click("btnDeleteStep_Click");
			Click("btnUPS_Click");
			steps.FocusedRowHandle = 0;
			Click("btnDownS_Click");
			Assert.Equal(new[] { "Verify", "Back up", "Check space" }, Rows<StepForJob>(steps, r => r.Name));
			ComboBoxEdit start = C<ComboBoxEdit>("cbxStartS");
			start.Focus();
			// Index 1 of the start list is step 2, Back up, stored as start_step_id 2; the
			// question OK raises names [1] Verify.
			start.SelectedIndex = 1;
			Assert.Contains("[1] Verify", OkAndWait(DialogResult.Yes));

			DataRow[] saved = m_s.Server.Catalog.Tables["sysjobsteps"].Select("job_id = '" + Job("Nightly backup")["job_id"] + "'", "step_id");
			Assert.Equal(new[] { "Verify", "Back up", "Check space" }, saved.Select(r => (string)r["step_name"]));
			Assert.Equal("PRINT 'verified'", saved[0]["command"]);
			Assert.Equal(2, Job("Nightly backup")["start_step_id"]);
			Assert.Equal(new[] { "Modify Job Nightly backup" }, m_heard);
		}

		[Fact]
		public void AStartStepPickedFromTheListAfterAStepDialogClosedIsSaved()
		{
			Open("Nightly backup");
			Page(1);
			// The step dialog is closed without OK, and the start step is picked only after that.
			Nested("btnEditStep_Click", f => f.Close());
			ComboBox start = (ComboBox)Ui.Get<Control>(C<ComboBoxEdit>("cbxStartS"), "Inner");
			// The pick is made on the inner ComboBox, whose list is then closed by setting
			// DroppedDown to false.
			Ui.Click(start, start.Width - 5, start.Height / 2);
			start.SelectedIndex = 1;
			start.DroppedDown = false;
			OkAndWait(DialogResult.Yes);
			Assert.Equal(2, Job("Nightly backup")["start_step_id"]);
		}

		[Fact]
		public void TheSchedulesPageAddsEditsAndDeletesSchedulesSavedOnOk()
		{
			// With Noon and the new Weekly, the grid holds three rows: row 0 is renamed Nightly,
			// the double-click disables row 2, the new Weekly, and row 1 is deleted.
			JobTests.Exec(m_s.Connection(), "msdb.dbo.sp_add_jobschedule", "@job_name", "Nightly backup", "@name", "Noon", "@freq_type", 4,
				"@freq_interval", 1, "@freq_subday_type", 1, "@active_start_time", 120000);
			Open("Nightly backup");
			Page(2);
			Nested("btnNewSch_Click", Schedule("Weekly"));
			Grid("grdSch").FocusedRowHandle = 0;
			Nested("btnEditSch_Click", Schedule("Nightly"));
			DoubleClick("grdSch", 2, Schedule("Weekly", false));
			Grid("grdSch").FocusedRowHandle = 1;
			Click("btnDeleteSch_Click");
			OkAndWait();

			DataRow[] links = Rows("sysjobschedules", "job_id = '" + Job("Nightly backup")["job_id"] + "'");
			// Only the links to Nightly and Weekly remain, each read back through sysschedules by
			// its id.
			Assert.Equal(new[] { "Nightly", "Weekly" }, links.Select(r => (string)Rows("sysschedules", "schedule_id = " + r["schedule_id"]).Single()["name"]).OrderBy(n => n));
			Assert.Equal(0, Rows("sysschedules", "name = 'Weekly'").Single()["enabled"]);
		}

		[Fact]
		public void TheAlertsPageAddsEditsAndDetachesAlerts()
		{
			Open("Nightly backup");
			Page(3);
			// After the add, the grid holds the job's existing alert at row 0 and Disk full after
			// it.
			Nested("btnAlertAdd_Click", Alert("Disk full"));
			Grid("grdAlerts").FocusedRowHandle = 0;
			Nested("btnAlertEdit_Click", Fill(alert =>
			{
				Ui.Get<TextEdit>(alert, "edName").Text = "Backup failure";
				Ui.Get<CheckEdit>(alert, "cbEnabled").Checked = false;
			}));
			Func<AlertForJob, string> row = a => a.Name + " " + a.Enabled + " " + a.Type;
			Assert.Equal(new[] { "Backup failure No SQL Server event alert", "Disk full Yes SQL Server event alert" }, Rows(Grid("grdAlerts"), row));
			// Delete removes the focused row, Backup failure, from the grid only; the save
			// detaches that alert from the job rather than deleting it, so its job_id becomes
			// Guid.Empty.
			Click("btnAlertDelete_Click");
			Assert.Equal(new[] { "Disk full Yes SQL Server event alert" }, Rows(Grid("grdAlerts"), row));
			OkAndWait();

			Assert.Equal(Guid.Empty, Rows("sysalerts", "name = 'Backup failure'").Single()["job_id"]);
			Assert.Equal(Job("Nightly backup")["job_id"], Rows("sysalerts", "name = 'Disk full'").Single()["job_id"]);
		}

		[Fact]
		public void TheNotificationsPageSetsOperatorsAndLevelsSavedOnOk()
		{
			Open("Nightly backup");
			Page(4);
			Assert.True(C<CheckEdit>("chbEmail").Checked);
			// The page opens with the sample job's e-mail to DBA Team at the level WhenJob[1]
			// names.
			Assert.Equal("DBA Team " + new JobPropertiesPL().WhenJob[1], C<ComboBoxEdit>("cbxMail").Text + " " + C<ComboBoxEdit>("cbxMailAct").Text);
			C<CheckEdit>("chbPage").Checked = true;
			// Choosing index 0 of the pager list opens the new-operator dialog, which is answered
			// with Night shift; the list then shows that operator.
			using (new Modals(Fill(op =>
			{
				Ui.Get<TextEdit>(op, "tbName").Text = "Night shift";
				Ui.Get<TextEdit>(op, "tbPager").Text = "night@example.com";
			})))
			{
				C<ComboBoxEdit>("cbxPage").SelectedIndex = 0;
			}
			Assert.Equal("Night shift", C<ComboBoxEdit>("cbxPage").Text);
			// The action lists map index i to level i + 1: pager index 2 is stored as 3, net send
			// 0 as 1 and delete 2 as 3, while the unchecked log stores 0.
			C<ComboBoxEdit>("cbxPageAct").SelectedIndex = 2;
			C<CheckEdit>("chbNet").Checked = true;
			Assert.Equal("DBA Team", C<ComboBoxEdit>("cbxNet").Text);
			// Called with btnNetShow as sender, the handler edits the net-send operator, DBA Team,
			// and renames it DBAs. The e-mail list then shows the new name too, and both levels
			// are saved with that operator.
			Nested("btnEMailShow_Click", Fill(op => Ui.Get<TextEdit>(op, "tbName").Text = "DBAs"), C<SimpleButton>("btnNetShow"));
			Assert.Equal("DBAs", C<ComboBoxEdit>("cbxMail").Text);
			C<ComboBoxEdit>("cbxNetAct").SelectedIndex = 0;
			C<CheckEdit>("chbLog").Checked = false;
			C<CheckEdit>("chDelJob").Checked = true;
			C<ComboBoxEdit>("cbxDelJobAct").SelectedIndex = 2;
			OkAndWait();

			Assert.Equal(new object[] { 2, Operator("DBAs"), 3, Operator("Night shift"), 1, Operator("DBAs"), 0, 3 },
				Values(Job("Nightly backup"), "notify_level_email", "notify_email_operator_id", "notify_level_page", "notify_page_operator_id",
					"notify_level_netsend", "notify_netsend_operator_id", "notify_level_eventlog", "delete_level"));
		}

		[Fact]
		public void TheHistoryPageShowsEachRunWithItsStepsAndTheSelectedMessage()
		{
			Open("Nightly backup");
			Page(5);
			// The history is read only on this click; each of the two runs becomes a root node
			// that holds its steps.
			Click("btnHisRead_Click");
			DevExpress.XtraTreeList.TreeList tree = C<DevExpress.XtraTreeList.TreeList>("treeHistory");
			Func<TreeNode, object> name = n => ((DevExpress.XtraTreeList.Nodes.TreeListNode)n).GetValue(1);
			Assert.Equal(new[] { "(Job outcome): Back up databases, Clean up", "(Job outcome): Back up databases, Clean up" },
				tree.Nodes.Cast<TreeNode>().Select(n => name(n) + ": " + string.Join(", ", n.Nodes.Cast<TreeNode>().Select(name))));
			Assert.StartsWith("The job failed.", C<MemoEdit>("memHistory").Text);
			tree.Focus();
			// Selecting the second step of the first run puts that step's own message in the memo.
			tree.SelectedNode = tree.Nodes[0].Nodes[1];
			Assert.Equal("The system cannot find the path specified. Process Exit Code 1. The step failed.", C<MemoEdit>("memHistory").Text);
		}

		[Fact]
		public void OkWantsANameAndWarnsOfCyclesUnreachableStepsAndALastStepThatGoesOn()
		{
			SqlConnection con = m_s.Connection();
			// A goes to C on success, B keeps the default actions and C goes back to A. So A and C
			// form a cycle, B is never reached, and the last step, C, does not end the job.
			JobTests.Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Loop");
			JobTests.Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Loop", "@step_name", "A", "@on_success_action", 4, "@on_success_step_id", 3);
			JobTests.Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Loop", "@step_name", "B");
			JobTests.Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Loop", "@step_name", "C", "@on_success_action", 4, "@on_success_step_id", 1);
			Open("Loop");
			List<ProcessAction> progress = new List<ProcessAction>();
			m_job.ProcessWork += e => progress.Add(e.Action);
			Page(3);
			// A name made of one space counts as missing: OK shows ErrName and returns to page 0.
			C<TextEdit>("txtName").Text = " ";
			Assert.Contains(Text("ErrName"), OkStaysOpen());
			Assert.Equal(0, PageList().SelectedIndex);
			C<TextEdit>("txtName").Text = "Loop";
			// Answering No keeps the dialog open and saves nothing, so C still holds action 4.
			string warning = OkStaysOpen(DialogResult.No);
			Assert.Contains("[1] A' " + Text("Circ_to") + " '[3] C'", warning);
			Assert.Contains("[2] B", warning);
			Assert.Contains(Text("Last_Succ"), warning);
			Assert.Equal(4, Rows("sysjobsteps", "step_name = 'C'").Single()["on_success_action"]);
			OkAndWait(DialogResult.Yes);

			// After Yes, C's on-success action is stored as 1, quit with success, in place of 4.
			Assert.Equal(1, Rows("sysjobsteps", "step_name = 'C'").Single()["on_success_action"]);
			// ProcessWork reports Start first, at least one SetProgress, and Stop last.
			Assert.Equal(ProcessAction.Start, progress.First());
			Assert.Contains(ProcessAction.SetProgress, progress);
			Assert.Equal(ProcessAction.Stop, progress.Last());
			Assert.Equal(new[] { "Modify Job Loop" }, m_heard);
		}

		[Fact]
		public void RefreshDropsTheEditsScriptIsNullWithoutChangesAndCancelSavesNothing()
		{
			Open("Nightly backup");
			List<string> scripts = new List<string>();
			ScriptHandler heard = (sender, e) => scripts.Add(e.Script);
			SqlNSFormBase.ScriptChanges += heard;
			try
			{
				// With no edits, copying the script shows the msgNoChanges box and adds no entry
				// to scripts, as the Single below requires.
				using (Modals m = new Modals())
				{
					Ui.Call(Frame(), "miTo_Click", Ui.Get<object>(Frame(), "miToClipboard"), EventArgs.Empty);
					Assert.Contains(UI.Settings.Resource.Utils.GetResString("msgNoChanges"), m.All);
				}
				C<MemoEdit>("memDiscr").Text = "Edited.";
				using (new Modals())
				{
					Ui.Call(Frame(), "miTo_Click", Ui.Get<object>(Frame(), "miToClipboard"), EventArgs.Empty);
				}
			}
			finally
			{
				SqlNSFormBase.ScriptChanges -= heard;
			}
			// The script holds only the changed description, followed by GO.
			Assert.Equal("EXEC msdb.dbo.sp_update_job @job_name = N'Nightly backup', @description = N'Edited.'\r\nGO\r\n", scripts.Single());

			// Refresh must show this change made outside the dialog, replacing the edited text.
			JobTests.Exec(m_s.Connection(), "msdb.dbo.sp_update_job", "@job_name", "Nightly backup", "@description", "Changed elsewhere.");
			Refresh();
			Assert.Equal("Changed elsewhere.", C<MemoEdit>("memDiscr").Text);
			C<MemoEdit>("memDiscr").Text = "Cancelled.";
			// Cancel saves nothing: the description keeps the outside change, and no action is
			// reported.
			Ui.Call(Frame(), "btnCancel_Click");
			Ui.WaitFor(() => !m_form.Visible);
			Assert.Equal("Changed elsewhere.", Job("Nightly backup")["description"]);
			Assert.Empty(m_heard);
		}

		[Fact]
		public void RefreshOfANewJobKeepsItsNewJobCaption()
		{
			Open("", true);
			// The caption is read before Refresh, which must leave it unchanged.
			string caption = m_form.Text;
			Refresh();
			Assert.StartsWith(Text("NewJob"), caption);
			Assert.Equal(caption, m_form.Text);
		}

		[Fact]
		public void AStopThatDoesNotSuspendTheSaveFirstEndsItAndALaterOkSaves()
		{
			Open("Nightly backup");
			C<MemoEdit>("memDiscr").Text = "Stopped.";
			// OK starts the save; the test waits for Reached so that the Stop below comes while
			// the save is held, and Release then lets the save meet the stop.
			HeldOpening held = new HeldOpening(m_job.Connection);
			Ok(m_form);
			Ui.WaitFor(() => held.Reached.WaitOne(0));
			Thread worker = C<Thread>("m_SaveThread");
			using (Modals m = new Modals())
			{
				// The host's Stop: unlike the frame's Stop button, it does not suspend the save first.
				Exception stop = Record.Exception(() => m_job.StopHandler(m_job, EventArgs.Empty));
				held.Release();
				Ui.WaitFor(() => !worker.IsAlive);
				Assert.Null(stop);
				// The stopped save ends with the abort message and leaves the dialog open, and the
				// next OK saves normally.
				Assert.EndsWith("The operation was aborted.", m.All);
			}
			Assert.True(m_form.Visible);
			C<MemoEdit>("memDiscr").Text = "Saved.";
			OkAndWait();
			Assert.Equal("Saved.", Job("Nightly backup")["description"]);
		}

		/// <summary>
		/// Runs the save that reloads the job afterwards (m_SaveAndReadThread, which no button starts
		/// yet) and waits for the reload; returns the texts of the message boxes shown.
		/// </summary>
		private string SaveAndReload()
		{
			using (Modals m = new Modals())
			{
				typeof(JobControl).GetMethod("m_SaveAndReadThread", Ui.All).Invoke(m_job, null);
				// The box texts are collected until the save thread has ended.
				Ui.WaitFor(() => !C<Thread>("m_SaveThread").IsAlive);
				Ui.Pump(100);
				return m.All;
			}
		}

		[Fact]
		public void TheReloadAfterASaveFillsTheControlsOnTheirThread()
		{
			Open("Nightly backup");
			Refresh();
			C<MemoEdit>("memDiscr").Text = "Saved.";
			// Then a control refuses its handle to any thread but its own, as under .NET's debugger.
			Control.CheckForIllegalCrossThreadCalls = true;
			try
			{
				Assert.Equal("", SaveAndReload());
			}
			finally
			{
				// The flag applies to the whole process, so it is reset in finally for the tests
				// that follow.
				Control.CheckForIllegalCrossThreadCalls = false;
			}
			Assert.Equal("Saved.", Job("Nightly backup")["description"]);
			// After the reload, the memo shows the saved text.
			Assert.Equal("Saved.", C<MemoEdit>("memDiscr").Text);
			Assert.Equal(new[] { "Modify Job Nightly backup" }, m_heard);
		}

		[Fact]
		public void ANewJobSavedAndReloadedIsReportedAsCreated()
		{
			Open("", true);
			// The refresh starts the progress the save then ends, as OK's start does.
			Refresh();
			C<TextEdit>("txtName").Text = "Load";
			Page(1);
			Nested("btnNewStep_Click", Step("Load", "PRINT 'load'"));
			SaveAndReload();
			Assert.Single(Rows("sysjobs", "name = 'Load'"));
			// A new job saved through this path is reported as Create, not Modify.
			Assert.Equal(new[] { "Create Job Load" }, m_heard);
		}

		[Fact]
		public void ThePageControlDisposedThroughItsInterfaceIsDisposed()
		{
			Open("Nightly backup");
			Ui.Call(Frame(), "btnCancel_Click");
			Ui.WaitFor(() => !m_form.Visible);
			((IPageAbleControlBase)m_job).Dispose();
			Assert.True(m_job.IsDisposed);
		}

		[Fact]
		public void JobCopyCopiesAJobToAnotherServerWithTheChosenOptionsAndKeepsTheScript()
		{
			using (StandIn target = new StandIn())
			{
				// The source job is owned by dev, a login only the source lists; target holds just
				// the operator Ops, id 1.
				Msdb.Rows(m_s.Server.Catalog, "syslogins", new object[] { "dev", 0, "master" });
				JobTests.Exec(m_s.Connection(), "msdb.dbo.sp_update_job", "@job_name", "Nightly backup", "@owner_login_name", "dev");
				Msdb.Rows(target.Server.Catalog, "sysoperators", new object[] { 1, "Ops", 1 });
				JobCopy copy = new JobCopy();
				List<int> progress = new List<int>();
				copy.Progress += e => progress.Add(e.Progress);
				copy.CopyNotification = true;
				copy.CopySchedules = true;
				// The first copy, which keeps the owner, is expected to throw, yet Script still
				// holds the sp_add_job it built, with owner dev.
				Assert.ThrowsAny<Exception>(() => copy.Copy(m_s.Connection(), target.Connection(), "Nightly backup", "Ops", null, null));
				Assert.StartsWith("EXEC msdb.dbo.sp_add_job @job_name = N'Nightly backup'", copy.Script);
				Assert.Contains("@owner_login_name = N'dev'", copy.Script);

				// With the current user as owner the copy succeeds. The second copy begins by
				// deleting the job made by the first, so target ends with one job.
				copy.SetCurrentUserAsJobOwner = true;
				copy.Copy(m_s.Connection(), target.Connection(), "Nightly backup", "Ops", null, null);
				copy.Copy(m_s.Connection(), target.Connection(), "Nightly backup", "Ops", null, null);
				Assert.StartsWith("EXEC msdb.dbo.sp_delete_job @job_name = N'Nightly backup'", copy.Script);
				// The job's e-mail operator, DBA Team, is not on target, so MailExists is false
				// and the job stores operator 1, Ops, with level 2.
				Assert.False(copy.MailExists);
				Assert.Equal("DBA Team", copy.OperatorForMail);
				Assert.Equal(100, progress.Last());
				DataRow job = target.Server.Catalog.Tables["sysjobs"].Rows.Cast<DataRow>().Single();
				Assert.Equal(new object[] { "sa", 2, 1, 2 }, Values(job, "owner", "notify_level_email", "notify_email_operator_id", "notify_level_eventlog"));
				Assert.Equal(2, target.Server.Catalog.Tables["sysjobsteps"].Rows.Count);
				// The schedule exists once, not once per copy.
				Assert.Equal("Every night", target.Server.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>().Single()["name"]);
			}
		}

		[Fact]
		public void AFailedJobCopyReportsNoOperatorsOfThePreviousCopy()
		{
			using (StandIn target = new StandIn())
			{
				// Here target has DBA Team, so the first copy finds the e-mail operator.
				Msdb.Rows(target.Server.Catalog, "sysoperators", new object[] { 1, "DBA Team", 1 });
				JobCopy copy = new JobCopy();
				copy.Copy(m_s.Connection(), target.Connection(), "Nightly backup", null, null, null);
				Assert.Equal("DBA Team", copy.OperatorForMail);
				Assert.True(copy.MailExists);
				// A failed copy resets OperatorForMail and MailExists instead of keeping the
				// values of the copy before it.
				Assert.ThrowsAny<Exception>(() => copy.Copy(m_s.Connection(), target.Connection(), "Missing job", null, null, null));
				Assert.Equal("", copy.OperatorForMail);
				Assert.False(copy.MailExists);
			}
		}
	}
}
