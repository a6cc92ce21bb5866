/*
 * Tests job steps at two levels. JobStepTests drives the JobStep model directly, each test on its
 * own StandIn with a job "Backup" built through JobTests.Exec. Run calls each worker entry point
 * on the test thread and returns the result its events report, and the tests compare generated
 * scripts with the sysjobsteps rows. JobStepDialogTests drives JobStepControl inside SqlNSADOForm,
 * on its own and opened from JobControl's step buttons, by picking combo items, calling private
 * handlers and answering modals. It also stops workers that are held on opening the connection or
 * inside a server call. Host notifications are recorded through Heard as one line of text each.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.JobManagement.Events;
using StandIn.SqlServer;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// Keeps no shared state; each test makes and disposes its own StandIn and connection.
	/// </summary>
	public class JobStepTests
	{
		/// <summary>Job "Backup": 1 "Check" (T-SQL in msdb, appends to a file, go to next / go to 2), 2 "Copy" (CmdExec).</summary>
		private static void Job(SqlConnection con)
		{
			// Exec takes a procedure name followed by alternating parameter names and values.
			JobTests.Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Backup");
			// Step 1 is the T-SQL step in msdb with flags 2, going to the next step on success and
			// to step 2 on failure; step 2 is the CmdExec step added next.
			JobTests.Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Backup", "@step_name", "Check", "@command", "DBCC CHECKDB",
				"@database_name", "msdb", "@output_file_name", "C:\\check.txt", "@flags", 2,
				"@on_success_action", 3, "@on_fail_action", 4, "@on_fail_step_id", 2);
			JobTests.Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Backup", "@step_name", "Copy", "@subsystem", "CmdExec",
				"@command", "copy a b");
		}

		private static DataRow Row(StandIn s, int stepId)
		{
			// Filters on step_id across the whole table: it returns null when no row has the id
			// and throws when more than one row has it.
			return s.Server.Catalog.Tables["sysjobsteps"].Select("step_id = " + stepId).SingleOrDefault();
		}

		/// <summary>Runs a worker-thread entry point here and returns what its events reported.</summary>
		private static ApplyResult Run(JobStep step, ThreadStart work)
		{
			// One handler serves all three completion events, so the result is whatever the last
			// event raised before work returned; it is null if none was raised.
			ApplyResult result = null;
			ApplyHandler h = r => result = r;
			step.OnApplySuccessful += h;
			step.OnApplyError += h;
			step.OnCheckSyntaxEnd += h;
			// The entry point runs on the calling thread, so every event has fired by the time it
			// returns.
			work();
			return result;
		}

		[Fact]
		public void ANewStepIsAddedAfterTheLastStepWithEveryValueAsScripted()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				// A new step with an empty name takes ID 3, one past the last existing step 2, and
				// starts out counted as changed.
				JobStep step = new JobStep(con, "Backup", "", true);
				Assert.Equal(3, step.ID);
				Assert.Equal("", step.Name);
				Assert.Equal(new[] { 1, 2 }, step.Steps.Select(i => i.StepID));
				Assert.True(step.IsChangesWereMade());
				Assert.False(step.SpecifiedDatabaseNotFound);
				// The user list is filled for the default database when the step is created.
				Assert.Equal(new[] { "dbo", "guest" }, step.DatabaseUsers);
				SubSystemInfo[] subsystems = step.SubSystems.Cast<SubSystemInfo>().ToArray();
				Assert.Equal(SubSystemType.TransactSql, subsystems[0].Type);
				Assert.Equal(SubSystemType.ActiveX, subsystems[1].Type);
				// Of all the Distribution-type subsystems, only QueueReader is expected in the
				// list.
				Assert.Equal(new[] { "QueueReader" }, subsystems.Where(i => i.Type == SubSystemType.Distribution).Select(i => i.SubSystemName));

				step.Name = "Report";
				// Command and CheckSQLSyntaxData are set together, as the dialog does.
				step.Command = step.CheckSQLSyntaxData = "EXEC dbo.report";
				step.DatabaseName = "msdb";
				step.DatabaseUserName = "guest";
				step.OutputFileName = "C:\\log.txt";
				step.FileOverWriteMode = false;
				step.AppendOutputToStepHistory = true;
				step.RetryAttempts = 3;
				step.RetryInterval = 5;
				step.OnSuccess = JOBSTEPACTION_TYPE.GoToJobStep;
				step.SuccessStep = 1;
				step.OnFail = JOBSTEPACTION_TYPE.GoToNextStep;
				// The script is generated before the save, and the comparison below checks it
				// against the row the save wrote.
				string script = step.GenerateScript(true, false, null);
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(step, step.ApplyingChanges).Operation);

				// Worked example: GoToJobStep is scripted as action 4 with step 1, and
				// GoToNextStep as action 3 with step 0. Append mode combined with history output
				// gives @flags = 6.
				Assert.Equal("EXEC msdb.dbo.sp_add_jobstep @job_name = N'Backup', @step_id = 3, @step_name = N'Report', "
					+ "@subsystem = N'TSQL', @command = N'EXEC dbo.report', @cmdexec_success_code = 0, @on_success_action = 4, "
					+ "@on_success_step_id = 1, @on_fail_action = 3, @on_fail_step_id = 0, @database_name = N'msdb', "
					+ "@database_user_name = N'guest', @retry_attempts = 3, @retry_interval = 5, "
					+ "@output_file_name = N'C:\\log.txt', @flags = 6\r\nGO\r\n", script);
				DataRow row = Row(s, 3);
				// Every scripted value appears in the saved row, column for column.
				Assert.Equal(new object[] { "Report", "TSQL", "EXEC dbo.report", 6, 4, 1, 3, "msdb", "guest", 3, 5, "C:\\log.txt" },
					new[] { "step_name", "subsystem", "command", "flags", "on_success_action", "on_success_step_id", "on_fail_action",
						"database_name", "database_user_name", "retry_attempts", "retry_interval", "output_file_name" }.Select(c => row[c]));
				// After a save nothing counts as changed, so GenerateScript returns null, and the
				// connection has been closed again.
				Assert.False(step.IsChangesWereMade());
				Assert.Null(step.GenerateScript(true, false, null));
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void OtherSubsystemsKeepTheirOwnFields()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				// The row's lower-case 'cmdexec' must still be read back as the type name
				// "CmdExec".
				Row(s, 2)["subsystem"] = "cmdexec";
				Row(s, 2)["cmdexec_success_code"] = 5;
				JobStep copy = new JobStep(con, "Backup", "Copy", false);
				Assert.Equal("CmdExec", copy.Type);
				Assert.Equal(5, copy.SuccessCode);

				JobStep script = new JobStep(con, "Backup", "", true);
				script.Name = "Script";
				script.Type = "ActiveScripting";
				script.ScriptType = "JScript";
				script.Command = "var x = 1;";
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(script, script.ApplyingChanges).Operation);
				// For an ActiveScripting step, the script language is stored in the database_name
				// column.
				Assert.Equal("JScript", Row(s, 3)["database_name"]);
				// Reread through the step-id constructor, the language comes back as ScriptType
				// and DatabaseName is null.
				JobStep reread = new JobStep(con, "Backup", 3, false);
				Assert.Equal("JScript", reread.ScriptType);
				Assert.Null(reread.DatabaseName);

				JobStep queue = new JobStep(con, "Backup", "", true);
				queue.Name = "Queue";
				queue.Type = "QueueReader";
				queue.ServerName = "REMOTE1";
				queue.DatabaseName = "pubs";
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(queue, queue.ApplyingChanges).Operation);
				// A QueueReader step stores its remote server and database in the server and
				// database_name columns.
				Assert.Equal(new object[] { "REMOTE1", "pubs" }, new[] { "server", "database_name" }.Select(c => Row(s, 4)[c]));
				// The QueueReader step's database is not reported as missing when the step is read
				// back.
				Assert.False(new JobStep(con, "Backup", 4, false).SpecifiedDatabaseNotFound);

				string error;
				// An unknown language name gives cannotLoadEngine, and the error text names that
				// language.
				Assert.Equal(ActiveXParseResult.cannotLoadEngine, script.CheckActiveXScriptSyntax("NoSuchScript", "x = 1", out error));
				Assert.Contains("NoSuchScript", error);
			}
		}

		[Fact]
		public void TheSyntaxCheckParsesInTheStepsDatabaseAndGivesTheLineOfTheFirstError()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				JobStep step = new JobStep(con, "Backup", "Check", false);
				// The connection is opened here, so the check must leave it open.
				con.Open();
				step.Command = step.CheckSQLSyntaxData = "SELECT name\r\nFROM sysjobs\r\nGO\r\nSELECT *\r\nFROM\r\nWHERE 1 = 1";
				Assert.True(step.NeedParseSQL);
				Assert.Equal("Line 6: Incorrect syntax near 'WHERE'.", Run(step, step.CheckSQLSyntax).Message);
				// A failed check keeps NeedParseSQL set; only a successful check clears it.
				Assert.True(step.NeedParseSQL);
				// The check runs in the step's database, msdb, and then puts the connection back
				// in master.
				Assert.Equal("master", con.Database);

				step.Command = step.CheckSQLSyntaxData = "SELECT name\r\nFROM sysjobs";
				Assert.Equal("", Run(step, step.CheckSQLSyntax).Message);
				Assert.False(step.NeedParseSQL);
				Assert.Equal(ConnectionState.Open, con.State);

				step.DatabaseName = "Gone";
				// A step database that does not exist gives the server's error text, and the
				// connection still ends in master.
				Assert.Contains("Database 'Gone' does not exist", Run(step, step.CheckSQLSyntax).Message);
				Assert.Equal("master", con.Database);
			}
		}

		[Fact]
		public void UsersAreReadForEachDatabaseOnceAndAMissingDatabaseIsReported()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				// Database 5 'Sales' with two users, added manager first, so the sorted result
				// below is visible.
				s.Server.Catalog.Tables["sysdatabases"].Rows.Add(5, "Sales");
				s.Server.Catalog.Tables["database_users"].Rows.Add("Sales", "manager");
				s.Server.Catalog.Tables["database_users"].Rows.Add("Sales", "clerk");
				JobStep step = new JobStep(con, "Backup", "", true);
				Assert.Contains("Sales", step.Databases);
				step.DatabaseName = "Sales";
				// Before any load, SetUserNamesIfExists reports that there is no list for Sales
				// yet.
				Assert.False(step.SetUserNamesIfExists());
				Assert.Equal(CurrentThreadOperation.UserNamesLoaded, Run(step, step.LoadUserNamesForDatabase).Operation);
				// Loaded users come back sorted: clerk before manager.
				Assert.Equal(new[] { "clerk", "manager" }, step.DatabaseUsers);
				step.DatabaseName = "master";
				// The list for master was read when the step was created, so switching back needs
				// no load.
				Assert.True(step.SetUserNamesIfExists());
				Assert.Equal(new[] { "dbo", "guest" }, step.DatabaseUsers);

				s.Server.Catalog.Tables["sysdatabases"].Rows.Remove(s.Server.Catalog.Tables["sysdatabases"].Select("name = 'Sales'")[0]);
				JobStep other = new JobStep(con, "Backup", "", true);
				other.DatabaseName = "Sales";
				// A new JobStep has no loaded lists for Sales, even though another instance loaded
				// them before.
				Assert.False(other.SetUserNamesIfExists());
				other.DatabaseName = "Gone";
				Assert.Equal(CurrentThreadOperation.UserNamesLoaded, Run(other, other.LoadUserNamesForDatabase).Operation);
				// Loading the users of a database that does not exist still reports
				// UserNamesLoaded, but it leaves the list null.
				Assert.Null(other.DatabaseUsers);

				Row(s, 1)["database_name"] = "Sales";
				JobStep gone = new JobStep(con, "Backup", "Check", false);
				// Step 1 now names the removed Sales, so the step reads as database not found and
				// has no users.
				Assert.True(gone.SpecifiedDatabaseNotFound);
				Assert.Null(gone.DatabaseUsers);
			}
		}

	}

	/// <summary>
	/// The job step dialog driven as a user drives it, on its own and inside the job dialog, on the
	/// example's job "Nightly backup": 1 "Back up databases" (T-SQL in msdb, 2 retries every 5
	/// minutes), 2 "Clean up" (CmdExec, output to C:\Backup\cleanup.log).
	/// </summary>
	public class JobStepDialogTests : IDisposable
	{
		/// <summary>
		/// The sample job shared by every dialog test.
		/// </summary>
		private const string JobName = "Nightly backup";
		private readonly StandIn m_s = new StandIn().Sample();
		private readonly SqlConnection m_con;
		/// <summary>
		/// One line per host notification, e.g. "Rename jobstep 'Tidy up' from 'Clean up'"; the "
		/// from" part appears only when OldName is set.
		/// </summary>
		private readonly List<string> m_heard = new List<string>();

		public JobStepDialogTests()
		{
			m_con = m_s.Connection();
			SqlNSFormBase.SomeActionHappened += Heard;
		}

		public void Dispose()
		{
			SqlNSFormBase.SomeActionHappened -= Heard;
			m_s.Dispose();
		}

		private void Heard(object sender, ActionEventArgs e)
		{
			m_heard.Add(e.Action + " " + e.Object.ObjectType + " '" + e.Object.Name + "'" + (e.OldName == null ? "" : " from '" + e.OldName + "'"));
		}

		/// <summary>The job's steps by step_id, as the stand-in holds them.</summary>
		private DataRow[] Steps()
		{
			// job_id is compared as a string on both sides, so the comparison doesn't depend on
			// the column's type.
			string id = m_s.Server.Catalog.Tables["sysjobs"].Select("name = '" + JobName + "'")[0]["job_id"].ToString();
			// Ordered by step_id, so index 0 is step 1, and a newly added step is found at index
			// 2.
			return m_s.Server.Catalog.Tables["sysjobsteps"].Rows.Cast<DataRow>().Where(r => r["job_id"].ToString() == id)
				.OrderBy(r => (int)r["step_id"]).ToArray();
		}

		private static object[] Values(DataRow row, params string[] columns)
		{
			return columns.Select(c => row[c]).ToArray();
		}

		private static SqlNSADOForm Open(IPageAbleADOControl control)
		{
			// Shown modeless so the test thread can keep driving the dialog.
			SqlNSADOForm form = new SqlNSADOForm(control);
			form.Show();
			Ui.Pump(200);
			return form;
		}

		private static T C<T>(JobStepControl step, string name)
		{
			// Private controls are reached by field name; renaming a designer field breaks these
			// tests.
			return Ui.Get<T>(step, name);
		}

		private static string[] Texts(JobStepControl step, params string[] names)
		{
			return names.Select(n => C<Control>(step, n).Text).ToArray();
		}

		private static object Frame(Form form)
		{
			// Returned as object, since the frame is only used through its private members.
			return Ui.Get<object>(form, "m_propControl");
		}

		private static void OK(Form form)
		{
			Ui.Call(Frame(form), "btnOK_Click");
		}

		private static void Toolbar(Form form, string button)
		{
			object frame = Frame(form);
			// toolBar1 is passed as the sender, as when the toolbar raises the click itself.
			Ui.Call(frame, "toolBar1_ButtonClick", Ui.Get<ToolBar>(frame, "toolBar1"), new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(frame, button)));
		}

		private static void Closed(Form form)
		{
			Ui.WaitFor(() => !form.Visible);
		}

		/// <summary>Picks an item of a combo in its drop-down list, as the mouse does.</summary>
		private static void Pick(ComboBoxEdit combo, int index)
		{
			((ComboBox)Ui.Get<Control>(combo, "Inner")).SelectedIndex = index;
		}

		/// <summary>Chooses the type by its msdb name.</summary>
		private static void ChooseType(JobStepControl step, string subsystem)
		{
			// The type combo's items are SubSystemInfo objects; FindIndex gives -1 when no
			// subsystem has that msdb name.
			ComboBoxEdit type = C<ComboBoxEdit>(step, "comboType");
			Pick(type, type.Properties.Items.Cast<SubSystemInfo>().ToList().FindIndex(i => i.SubSystemName == subsystem));
		}

		private static void Choose(JobStepControl step, string combo, string text)
		{
			ComboBoxEdit c = C<ComboBoxEdit>(step, combo);
			// IndexOf gives -1 when the text is not an item.
			Pick(c, c.Properties.Items.IndexOf(text));
		}

		/// <summary>
		/// Clicks a step button of the job dialog and drives the step dialog it opens; a step dialog
		/// still open afterwards is cancelled, and a failure is thrown once the job dialog is back.
		/// The job dialog does not dispose the step dialog; left to the finalizer, it fails under Mono.
		/// </summary>
		private static void StepDialog(JobControl job, string button, Action<Form, JobStepControl> drive)
		{
			// A failure inside the modal callback is kept and rethrown only after the job dialog's
			// call returns; throwing inside the callback could leave the modal step dialog open.
			Exception failed = null;
			Form shown = null;
			using (new Modals(f =>
			{
				shown = f;
				try
				{
					drive(f, Ui.Get<JobStepControl>(f, "m_control"));
				}
				catch (Exception e)
				{
					failed = e;
				}
				if (f.Visible)
				{
					// A step dialog left open is cancelled, so the job dialog's button handler can
					// return.
					Ui.Call(Frame(f), "btnCancel_Click");
				}
			}))
			{
				Ui.Call(job, button);
			}
			// shown is null when the button opened no dialog, and this line then throws.
			shown.Dispose();
			if (failed != null)
			{
				// ExceptionDispatchInfo rethrows the failure with its original stack trace.
				ExceptionDispatchInfo.Capture(failed).Throw();
			}
		}

		/// <summary>
		/// Starts a save or check whose worker then waits on opening the connection, as on a slow
		/// server; clicks Stop, answers Yes and OK, and returns what the boxes said once the worker
		/// has ended. Mono does not end the wait of a thread it has suspended, so the server
		/// "answers" after the Stop and the pending abort ends the worker.
		/// </summary>
		private static string StopWhileOpening(SqlConnection con, Form form, JobStepControl step, Action start)
		{
			HeldOpening held = new HeldOpening(con);
			start();
			// Stop is clicked only after the worker has reached the held opening of the
			// connection.
			Ui.WaitFor(() => held.Reached.WaitOne(0));
			Thread worker = C<Thread>(step, "applyThread");
			using (Modals m = new Modals(DialogResult.Yes, DialogResult.OK))
			{
				Ui.Call(Frame(form), "btnStop_Click");
				// Two boxes must have shown, the stop question and the aborted message, before the
				// opening is released.
				Ui.WaitFor(() => m.Texts.Count == 2);
				// Releasing the opening lets the worker run on into the pending abort and end.
				held.Release();
				Ui.WaitFor(() => !worker.IsAlive);
				return m.All;
			}
		}

		[Fact]
		public void AnExistingStepShowsItsValuesAndANewStepItsName()
		{
			// The row is changed before the dialog opens, so the dialog reads these values.
			DataRow row = Steps()[0];
			row["database_user_name"] = "guest";
			row["flags"] = 6;
			row["on_fail_action"] = 4;
			row["on_fail_step_id"] = 2;
			row["output_file_name"] = @"C:\Backup\backup.log";
			// The lower-case name still finds "Back up databases", and the form title shows the
			// stored name.
			JobStepControl step = new JobStepControl(m_con, JobName, "back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				Assert.StartsWith("Job Step Properties - Back up databases. Server - ", form.Text);
				// on_fail_action 4 with step 2 shows as "Go to step [2] Clean up"; flags 6 checks
				// both the append and the step-history boxes.
				Assert.Equal(new[] { "Back up databases", "Transact-SQL script (T-SQL)", @"BACKUP DATABASE [msdb] TO DISK = N'C:\Backup\msdb.bak'", "msdb",
					"Go to the next step", "Go to step [2] Clean up", @"C:\Backup\backup.log", "guest" },
					Texts(step, "editName", "comboType", "EditorCommand", "comboDBName", "comboActionIfSucceed", "comboActionIfFails", "textOutputFilename", "comboUserRun"));
				Assert.Equal(new[] { 2m, 5m }, new[] { C<SpinEdit>(step, "spinRetryAttempts").Value, C<SpinEdit>(step, "spinRetryInterval").Value });
				Assert.True(C<CheckEdit>(step, "checkOutputAppend").Checked && C<CheckEdit>(step, "checkAppendOutputToStepHistory").Checked);
			}
			// The name is given with spaces around it and is shown trimmed.
			JobStepControl fresh = new JobStepControl(m_con, JobName, " Archive ", true, false);
			using (SqlNSADOForm form = Open(fresh))
			{
				Assert.StartsWith("New Job Step. Server - ", form.Text);
				Assert.Equal(new[] { "Archive", "Transact-SQL script (T-SQL)", "", "master", "Go to the next step", "Quit the job reporting failure", "<none>" },
					Texts(fresh, "editName", "comboType", "EditorCommand", "comboDBName", "comboActionIfSucceed", "comboActionIfFails", "comboUserRun"));
				// After the three fixed actions, the success combo lists one "Go to step [n] name"
				// entry per existing step.
				Assert.Equal(new[] { "Go to step [1] Back up databases", "Go to step [2] Clean up" },
					C<ComboBoxEdit>(fresh, "comboActionIfSucceed").Properties.Items.Cast<string>().Skip(3));
			}
		}

		[Fact]
		public void EachTypeShowsItsFieldsAndAQueueReaderSavesItsServerAndDatabase()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Queue", true, false);
			using (SqlNSADOForm form = Open(step))
			using (Modals m = new Modals())
			{
				// Lists which of these eight controls are visible, in this fixed order, so each
				// type's layout can be compared in one check.
				Func<string[]> shown = () => new[] { "comboDBName", "checkVBScript", "editErrorCode", "buttonParse", "textOutputFilename",
					"comboUserRun", "textQueueServer", "lblNoOptionsAvailable" }.Where(n => C<Control>(step, n).Visible).ToArray();
				// A new step starts as T-SQL: database, Parse, output file and run-as user.
				Assert.Equal(new[] { "comboDBName", "buttonParse", "textOutputFilename", "comboUserRun" }, shown());
				ChooseType(step, "CmdExec");
				Assert.Equal(new[] { "editErrorCode", "textOutputFilename" }, shown());
				ChooseType(step, "Snapshot");
				Assert.Equal(new[] { "lblNoOptionsAvailable" }, shown());
				ChooseType(step, "ActiveScripting");
				Assert.Equal(new[] { "checkVBScript", "buttonParse", "lblNoOptionsAvailable" }, shown());
				// With JScript chosen, Parse reports that the script engine for that language
				// cannot be loaded.
				C<CheckEdit>(step, "checkJScript").Checked = true;
				C<Control>(step, "EditorCommand").Text = "var x = 1;";
				Ui.Call(step, "buttonParse_Click");
				Assert.Contains("The script engine for the language 'JScript' cannot be loaded.", m.All);
				ChooseType(step, "QueueReader");
				Assert.Equal(new[] { "comboDBName", "textQueueServer" }, shown());
				C<Control>(step, "textQueueServer").Text = "REMOTE1";
				// The queue database box is enabled once a queue server has been typed.
				Assert.True(C<Control>(step, "textQueueDatabase").Enabled);
				C<Control>(step, "textQueueDatabase").Text = "pubs";
				OK(form);
				Closed(form);
			}
			// The saved step is the third row, with the remote server and database in their own
			// columns.
			Assert.Equal(new object[] { "Queue", "QueueReader", "REMOTE1", "pubs" }, Values(Steps()[2], "step_name", "subsystem", "server", "database_name"));
		}

		[Fact]
		public void TheUsersOfTheChosenDatabaseLoadAndTheOneChosenRunsTheStep()
		{
			Msdb.Rows(m_s.Server.Catalog, "sysdatabases", new object[] { 5, "Sales" });
			Msdb.Rows(m_s.Server.Catalog, "database_users", new object[] { "Sales", "manager" }, new object[] { "Sales", "clerk" });
			JobStepControl step = new JobStepControl(m_con, JobName, "Report", true, false);
			using (SqlNSADOForm form = Open(step))
			{
				ComboBoxEdit users = C<ComboBoxEdit>(step, "comboUserRun");
				Choose(step, "comboDBName", "Sales");
				Ui.WaitFor(() => users.Properties.Items.Count == 3);
				Assert.Equal(new[] { "<none>", "clerk", "manager" }, users.Properties.Items.Cast<string>());
				Choose(step, "comboUserRun", "manager");
				C<Control>(step, "EditorCommand").Text = "SELECT 1";
				OK(form);
				Closed(form);
			}
			Assert.Equal(new object[] { "Report", "Sales", "manager" }, Values(Steps()[2], "step_name", "database_name", "database_user_name"));
		}

		[Fact]
		public void ParseGivesTheServersErrorWithItsLineOrSuccessAndAnEmptyCommandSaysSo()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			using (Modals m = new Modals())
			{
				// Three commands: one with a syntax error, one valid, and one of whitespace only.
				foreach (string command in new[] { "SELECT *\nFROM [t]\nWHERE [x] [y]", "SELECT name FROM sysjobs", " " })
				{
					C<Control>(step, "EditorCommand").Text = command;
					// The count is taken before each click because each parse reports its box
					// after the click has returned.
					int count = m.Texts.Count;
					Ui.Call(step, "buttonParse_Click");
					Ui.WaitFor(() => m.Texts.Count > count);
				}
				Assert.EndsWith("The command has a syntax error:\nLine 3: Incorrect syntax near 'y'.", m.Texts[0].Replace(Environment.NewLine, "\n"));
				Assert.EndsWith("The command was parsed successfully.", m.Texts[1]);
				Assert.EndsWith("There is no command to parse.", m.Texts[2]);
			}
		}

		[Fact]
		public void ParseShowsAServerMessageWithACloseBracketBeforeAnOpenOne()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			using (Modals m = new Modals())
			{
				// The string holds a closing bracket before an opening one, and the server message
				// must still show that text.
				C<Control>(step, "EditorCommand").Text = "SELECT 'a]b[c";
				Ui.Call(step, "buttonParse_Click");
				Ui.WaitFor(() => m.Texts.Count == 1);
				Assert.Contains("The command has a syntax error:\nLine 1: Expected but did not find a closing quotation mark after the character string 'a]b[c", m.All.Replace(Environment.NewLine, "\n"));
			}
		}

		[Fact]
		public void AScriptFileOpensIntoTheEditorAndSelectAllCopyPasteWork()
		{
			string file = Path.GetTempFileName();
			// Lines separated by \n; the editor must keep the text unchanged.
			File.WriteAllText(file, "SELECT 1\nGO\nSELECT 2");
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				System.Windows.Forms.OpenFileDialog dialog = C<System.Windows.Forms.OpenFileDialog>(step, "openDialog");
				// Mono's file dialog takes the name typed into its box when Open is clicked.
				using (new Modals(f =>
				{
					Ui.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
					Ui.Get<Button>(dialog, "openSaveButton").PerformClick();
				}))
				{
					Ui.Call(step, "buttonOpen_Click");
				}
				Control command = C<Control>(step, "EditorCommand");
				Assert.Equal("SELECT 1\nGO\nSELECT 2", command.Text);
				// The first filter entry offers .sql files.
				Assert.StartsWith("SQL files (*.sql)|*.SQL|", dialog.Filter);
				Ui.Call(step, "buttonSelectAll_Click");
				Ui.Call(step, "buttonCopy_Click");
				// The editor is cleared, so only the paste can bring the text back.
				command.Text = "";
				Ui.Call(step, "buttonPaste_Click");
				Assert.Equal("SELECT 1\nGO\nSELECT 2", command.Text);
			}
			File.Delete(file);
		}

		[Fact]
		public void TheOutputFileIsPickedOnTheServerInTheFolderOfTheFileWhateverTheFileType()
		{
			// The folder tree below FilesRoot is what the file picker shows; C\Backup under it
			// corresponds to the picked path C:\Backup\other.log.
			m_s.Server.FilesRoot = Path.Combine(Path.GetTempPath(), "jobstep-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(m_s.Server.FilesRoot, "C", "Backup"));
			Directory.CreateDirectory(Path.Combine(m_s.Server.FilesRoot, "C", "Data"));
			File.WriteAllText(Path.Combine(m_s.Server.FilesRoot, "C", "Backup", "cleanup.log"), "");
			File.WriteAllText(Path.Combine(m_s.Server.FilesRoot, "C", "Backup", "other.log"), "");
			JobStepControl step = new JobStepControl(m_con, JobName, "Clean up", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				Form browser = null;
				using (new Modals(f =>
				{
					browser = f;
					TreeView tree = Ui.Get<TreeView>(f, "tree");
					// The browser opens with the folder of the step's current output file
					// selected; the sibling other.log is chosen from it.
					tree.SelectedNode = tree.SelectedNode.Nodes.Cast<TreeNode>().Single(n => n.Text == "other.log");
					// Another file type reloads the folder and keeps it selected.
					Ui.Get<ComboBox>(f, "cbFilter").SelectedItem = "*.log";
					Ui.Call(f, "btnOK_Click");
				}))
				{
					Ui.Call(step, "btnSelectFilename_Click");
				}
				// The browser is disposed here once it has closed.
				browser.Dispose();
				Assert.Equal(@"C:\Backup\other.log", C<Control>(step, "textOutputFilename").Text);
				OK(form);
				Closed(form);
			}
			Assert.Equal(@"C:\Backup\other.log", Steps()[1]["output_file_name"]);
			Directory.Delete(m_s.Server.FilesRoot, true);
		}

		[Fact]
		public void TheFlowRetriesAndOutputOptionsAreSaved()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				// "Go to step [2]" for success and "Quit reporting success" for failure. Both are
				// checked below as stored numbers.
				Choose(step, "comboActionIfSucceed", "Go to step [2] Clean up");
				Choose(step, "comboActionIfFails", "Quit the job reporting success");
				C<SpinEdit>(step, "spinRetryAttempts").Value = 3;
				C<SpinEdit>(step, "spinRetryInterval").Value = 10;
				C<Control>(step, "textOutputFilename").Text = @"C:\Backup\backup.log";
				C<CheckEdit>(step, "checkOutputAppend").Checked = true;
				C<CheckEdit>(step, "checkAppendOutputToStepHistory").Checked = true;
				OK(form);
				Closed(form);
			}
			// Worked example: success goes to step 2 as action 4, failure quits reporting success
			// as 1 with step 0, and append plus history gives flags 6.
			Assert.Equal(new object[] { 4, 2, 1, 0, 3, 10, @"C:\Backup\backup.log", 6 }, Values(Steps()[0], "on_success_action", "on_success_step_id",
				"on_fail_action", "on_fail_step_id", "retry_attempts", "retry_interval", "output_file_name", "flags"));
			JobStepControl second = new JobStepControl(m_con, JobName, "Clean up", false, false);
			using (SqlNSADOForm form = Open(second))
			{
				Choose(second, "comboActionIfFails", "Go to step [1] Back up databases");
				// Checking overwrite clears the append flag, so the Clean up step is saved with
				// flags 0.
				C<CheckEdit>(second, "checkOutputOverwrite").Checked = true;
				OK(form);
				Closed(form);
			}
			// Going to step 1 on failure is stored as action 4 with step 1.
			Assert.Equal(new object[] { 4, 1, 0 }, Values(Steps()[1], "on_fail_action", "on_fail_step_id", "flags"));
		}

		[Fact]
		public void OkRefusesAnEmptyOrTakenNameAsksAboutBadSyntaxThenAddsTheStep()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "", true, false);
			using (SqlNSADOForm form = Open(step))
			using (Modals m = new Modals(DialogResult.OK, DialogResult.OK, DialogResult.No, DialogResult.Yes))
			{
				// The command has a syntax error, so even a valid name leads to the continue
				// question.
				C<Control>(step, "EditorCommand").Text = "SELEC 1";
				foreach (string name in new[] { "", "Clean up", "Check" })
				{
					C<Control>(step, "editName").Text = name;
					int count = m.Texts.Count;
					OK(form);
					Ui.WaitFor(() => m.Texts.Count > count);
				}
				// After the No answer the dialog stays open and still only two steps exist.
				Ui.Pump(300);
				Assert.True(form.Visible);
				Assert.Equal(2, Steps().Length);
				// The second OK asks about the syntax again; Yes lets the step be added.
				OK(form);
				Closed(form);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.EndsWith("You must enter a step name.", m.Texts[0]);
				Assert.EndsWith("A step named 'Clean up' already exists in this job.", m.Texts[1]);
				Assert.EndsWith("The command has a syntax error:\nLine 1: Incorrect syntax near 'SELEC'.\nDo you want to continue?", m.Texts[2].Replace(Environment.NewLine, "\n"));
				// Exactly four boxes showed: two name refusals and two syntax questions.
				Assert.Equal(4, m.Texts.Count);
			}
			Assert.Equal(new object[] { "Check", "SELEC 1" }, Values(Steps()[2], "step_name", "command"));
			// Only the final save was reported to the host, as a create.
			Assert.Equal(new[] { "Create jobstep 'Check'" }, m_heard);
		}

		[Fact]
		public void AChangedStepIsUpdatedAndTheHostHearsRenameOrModify()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Clean up", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				C<Control>(step, "editName").Text = "Tidy up";
				OK(form);
				Closed(form);
			}
			step = new JobStepControl(m_con, JobName, "Tidy up", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				C<Control>(step, "editErrorCode").Text = "5";
				OK(form);
				Closed(form);
			}
			Assert.Equal(new object[] { "Tidy up", 5 }, Values(Steps()[1], "step_name", "cmdexec_success_code"));
			// A change of name is reported as a rename carrying the old name; any other change is
			// reported as a modify.
			Assert.Equal(new[] { "Rename jobstep 'Tidy up' from 'Clean up'", "Modify jobstep 'Tidy up'" }, m_heard);
		}

		[Fact]
		public void InsideTheJobDialogTheNewStepGoesToTheGridAndIsWrittenOnlyByTheJobsOk()
		{
			JobControl job = new JobControl(m_con, JobName, false, false);
			using (SqlNSADOForm form = Open(job))
			{
				StepDialog(job, "btnNewStep_Click", (f, step) =>
				{
					C<Control>(step, "editName").Text = "Archive";
					C<Control>(step, "EditorCommand").Text = "PRINT 1";
					OK(f);
					Closed(f);
				});
				// The new step appears as the third grid row while the server still holds only the
				// two old steps.
				DevExpress.XtraGrid.Views.Grid.GridView grid = (DevExpress.XtraGrid.Views.Grid.GridView)Ui.Get<DevExpress.XtraGrid.GridControl>(job, "grdSteps").MainView;
				Assert.Equal("Archive", ((Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.StepForJob)grid.GetRow(2)).Name);
				Assert.Equal(2, Steps().Length);
				// Yes answers the question the job dialog asks on OK, and the job's save then
				// writes the new step.
				using (new Modals(DialogResult.Yes))
				{
					OK(form);
					Closed(form);
				}
			}
			Assert.Equal(new object[] { 3, "Archive", "PRINT 1" }, Values(Steps()[2], "step_id", "step_name", "command"));
			// A step saved through the job dialog is not reported as a jobstep action.
			Assert.DoesNotContain(m_heard, h => h.Contains("jobstep"));
		}

		[Fact]
		public void RefreshReReadsTheStepScriptShowsTheChangeAndCancelWritesNothing()
		{
			string script = null;
			ScriptHandler scripted = (s, e) => script = e.Script;
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			using (Modals m = new Modals())
			{
				C<Control>(step, "editName").Text = "Changed";
				// The server's row changes while the dialog is open; Refresh must reread it and
				// drop the typed name.
				Steps()[0]["command"] = "DBCC CHECKDB";
				Toolbar(form, "tbbtnRefresh");
				Assert.Equal(new[] { "Back up databases", "DBCC CHECKDB" }, Texts(step, "editName", "EditorCommand"));
				C<Control>(step, "editName").Text = "Verify";
				SqlNSFormBase.ScriptChanges += scripted;
				try
				{
					Toolbar(form, "tbbtnScript");
				}
				finally
				{
					SqlNSFormBase.ScriptChanges -= scripted;
				}
				// The step is updated by step_id, and only the changed name appears in the script.
				Assert.Equal("EXEC msdb.dbo.sp_update_jobstep @job_name = N'Nightly backup', @step_id = 1, @step_name = N'Verify'\r\nGO\r\n", script);
				Ui.Call(Frame(form), "btnCancel_Click");
				Closed(form);
			}
			// Cancel leaves the server row as it was, and nothing is reported.
			Assert.Equal("Back up databases", Steps()[0]["step_name"]);
			Assert.Empty(m_heard);
		}

		[Fact]
		public void InsideTheJobDialogRefreshRevertsAndCancelLeavesTheStepAsItWas()
		{
			JobControl job = new JobControl(m_con, JobName, false, false);
			using (SqlNSADOForm form = Open(job))
			{
				StepDialog(job, "btnEditStep_Click", (f, step) =>
				{
					C<Control>(step, "editName").Text = "Verify";
					Toolbar(f, "tbbtnRefresh");
					// Refresh inside the job dialog puts back the name as it was read.
					Assert.Equal("Back up databases", C<Control>(step, "editName").Text);
					// Choosing another database starts a user load on applyThread, which must end
					// before Cancel.
					Choose(step, "comboDBName", "model");
					Ui.WaitFor(() => !C<Thread>(step, "applyThread").IsAlive);
					Ui.Call(Frame(f), "btnCancel_Click");
				});
				using (new Modals(DialogResult.Yes))
				{
					OK(form);
					Closed(form);
				}
			}
			// After the job's OK the step keeps its old name and database, so the cancelled edit
			// reached nothing.
			Assert.Equal(new object[] { "Back up databases", "msdb" }, Values(Steps()[0], "step_name", "database_name"));
		}

		[Fact]
		public void StopEndsARunningSaveOrCheckAndTheDialogStaysOpen()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				C<Control>(step, "editName").Text = "Verify";
				string said = StopWhileOpening(m_con, form, step, () => OK(form));
				Assert.Contains("Do you really want to stop the operation?", said);
				Assert.EndsWith("The operation was aborted.", said);
				// After a stopped save the dialog stays open, the name is not written, and nothing
				// is reported.
				Assert.True(form.Visible);
			}
			Assert.Equal("Back up databases", Steps()[0]["step_name"]);
			Assert.Empty(m_heard);

			// Inside the job dialog a stopped check before saving leaves the edit open: a later Parse only reports.
			SqlConnection con = m_s.Connection();
			JobControl job = new JobControl(con, JobName, false, false);
			string parsed = null;
			bool changed = false, open = false;
			using (SqlNSADOForm form = Open(job))
			{
				StepDialog(job, "btnNewStep_Click", (f, held) =>
				{
					// Set if the step dialog tells the job dialog about a change.
					held.SomethingChanged += e => changed = true;
					C<Control>(held, "editName").Text = "Archive";
					C<Control>(held, "EditorCommand").Text = "PRINT 1";
					// The stop ends the check that runs before the step is added, and the step
					// dialog stays open.
					StopWhileOpening(con, f, held, () => OK(f));
					using (Modals m = new Modals())
					{
						Ui.Call(held, "buttonParse_Click");
						// The Parse box, or a closing dialog, ends the wait; the assertions below
						// expect the box with the dialog still open.
						Ui.WaitFor(() => m.Texts.Count == 1 || !f.Visible);
						parsed = m.All;
						open = f.Visible;
					}
				});
			}
			// A stopped check followed by a Parse must neither close the dialog nor report a
			// change to the job dialog.
			Assert.True(open && !changed);
			Assert.EndsWith("The command was parsed successfully.", parsed);
		}

		[Fact]
		public void StopEndsASaveHeldInAServerCallAndALaterOkSaves()
		{
			// The server takes the update only when the test lets it go on, as a server that stops answering.
			Handler update = m_s.Registered("sp_update_jobstep");
			// reached tells the test that the worker is inside the server call; gate holds that
			// call until the test sets it.
			ManualResetEvent reached = new ManualResetEvent(false), gate = new ManualResetEvent(false);
			// The replaced procedure signals, waits for the gate, and then runs the handler that
			// was registered for it.
			m_s.Server.Procedure("sp_update_jobstep", c => { reached.Set(); gate.WaitOne(); update(c); });
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
				C<Control>(step, "editName").Text = "Verify";
				OK(form);
				Ui.WaitFor(() => reached.WaitOne(0));
				Thread worker = C<Thread>(step, "applyThread");
				using (Modals m = new Modals(DialogResult.Yes, DialogResult.OK))
				{
					Ui.Call(Frame(form), "btnStop_Click");
					// The aborted message shows while Stop is handled, before the server call has
					// answered.
					Assert.EndsWith("The operation was aborted.", m.All);
				}
				// Opening the gate lets the server answer the held call.
				gate.Set();
				// Under Mono the abort lands only once the answer has been read, and the aborted worker's
				// Close then waits for that answer until the command timeout (30 s).
				Ui.WaitFor(() => !worker.IsAlive, 40000);
				// The worker has ended, so a new OK runs a fresh save that writes the name.
				C<Control>(step, "editName").Text = "Check";
				OK(form);
				Closed(form);
			}
			Assert.Equal("Check", Steps()[0]["step_name"]);
		}

		[Fact]
		public void TheStepControlDisposedThroughItsInterfaceIsDisposed()
		{
			JobStepControl step = new JobStepControl(m_con, JobName, "Back up databases", false, false);
			using (SqlNSADOForm form = Open(step))
			{
			}
			((IDisposable)step).Dispose();
			// Disposing through IDisposable must dispose the control even after its form has been
			// disposed.
			Assert.True(step.IsDisposed);
		}

		[Fact]
		public void OnFirstEntryAMissingDatabaseOrRunAsUserIsReported()
		{
			Steps()[0]["database_name"] = "Gone";
			// Step 2 becomes a T-SQL step in msdb run as "nobody", who is not one of msdb's users.
			Steps()[1]["subsystem"] = "TSQL";
			Steps()[1]["database_name"] = "msdb";
			Steps()[1]["database_user_name"] = "nobody";
			List<string> said = new List<string>();
			foreach (string name in new[] { "Back up databases", "Clean up" })
			{
				using (Modals m = new Modals())
				using (SqlNSADOForm form = Open(new JobStepControl(m_con, JobName, name, false, false)))
				{
					// Opening each step must show exactly one box reporting its problem.
					Ui.WaitFor(() => m.Texts.Count == 1);
					said.Add(m.All);
				}
			}
			Assert.EndsWith("The database of this step does not exist. Select another database.", said[0]);
			Assert.EndsWith("User 'nobody' does not exist in database 'msdb'. The user has been set to <none>.", said[1]);
		}
	}
}
