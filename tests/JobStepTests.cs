using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class JobStepTests
	{
		/// <summary>Job "Backup": 1 "Check" (T-SQL in msdb, appends to a file, go to next / go to 2), 2 "Copy" (CmdExec).</summary>
		private static void Job(SqlConnection con)
		{
			Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Backup");
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Backup", "@step_name", "Check", "@command", "DBCC CHECKDB",
				"@database_name", "msdb", "@output_file_name", "C:\\check.txt", "@flags", 2,
				"@on_success_action", 3, "@on_fail_action", 4, "@on_fail_step_id", 2);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Backup", "@step_name", "Copy", "@subsystem", "CmdExec",
				"@command", "copy a b");
		}

		private static void Exec(SqlConnection con, string procedure, params object[] args)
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

		private static DataRow Row(StandIn s, int stepId)
		{
			return s.Server.Catalog.Tables["sysjobsteps"].Select("step_id = " + stepId).SingleOrDefault();
		}

		/// <summary>Runs a worker-thread entry point here and returns what its events reported.</summary>
		private static ApplyResult Run(JobStep step, ThreadStart work)
		{
			ApplyResult result = null;
			ApplyHandler h = r => result = r;
			step.OnApplySuccessful += h;
			step.OnApplyError += h;
			step.OnCheckSyntaxEnd += h;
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
				JobStep step = new JobStep(con, "Backup", "", true);
				Assert.Equal(3, step.ID);
				Assert.Equal("", step.Name);
				Assert.Equal(new[] { 1, 2 }, step.Steps.Select(i => i.StepID));
				Assert.True(step.IsChangesWereMade());
				Assert.False(step.SpecifiedDatabaseNotFound);
				Assert.Equal(new[] { "dbo", "guest" }, step.DatabaseUsers);
				SubSystemInfo[] subsystems = step.SubSystems.Cast<SubSystemInfo>().ToArray();
				Assert.Equal(SubSystemType.TransactSql, subsystems[0].Type);
				Assert.Equal(SubSystemType.ActiveX, subsystems[1].Type);
				Assert.Equal(new[] { "QueueReader" }, subsystems.Where(i => i.Type == SubSystemType.Distribution).Select(i => i.SubSystemName));

				step.Name = "Report";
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
				string script = step.GenerateScript(true, false, null);
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(step, step.ApplyingChanges).Operation);

				Assert.Equal("EXEC msdb.dbo.sp_add_jobstep @job_name = N'Backup', @step_id = 3, @step_name = N'Report', "
					+ "@subsystem = N'TSQL', @command = N'EXEC dbo.report', @cmdexec_success_code = 0, @on_success_action = 4, "
					+ "@on_success_step_id = 1, @on_fail_action = 3, @on_fail_step_id = 0, @database_name = N'msdb', "
					+ "@database_user_name = N'guest', @retry_attempts = 3, @retry_interval = 5, "
					+ "@output_file_name = N'C:\\log.txt', @flags = 6\r\nGO\r\n", script);
				DataRow row = Row(s, 3);
				Assert.Equal(new object[] { "Report", "TSQL", "EXEC dbo.report", 6, 4, 1, 3, "msdb", "guest", 3, 5, "C:\\log.txt" },
					new[] { "step_name", "subsystem", "command", "flags", "on_success_action", "on_success_step_id", "on_fail_action",
						"database_name", "database_user_name", "retry_attempts", "retry_interval", "output_file_name" }.Select(c => row[c]));
				Assert.False(step.IsChangesWereMade());
				Assert.Null(step.GenerateScript(true, false, null));
				Assert.Equal(ConnectionState.Closed, con.State);
			}
		}

		[Fact]
		public void AnExistingStepIsReadAndUpdatedWithWhatChangedOnlyRenameIncluded()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				JobStep step = new JobStep(con, "Backup", 1, false);
				Assert.Equal("Check", step.Name);
				Assert.Equal("msdb", step.DatabaseName);
				Assert.Equal(JOBSTEPACTION_TYPE.GoToNextStep, step.OnSuccess);
				Assert.Equal(JOBSTEPACTION_TYPE.GoToJobStep, step.OnFail);
				Assert.Equal(2, step.FailStep);
				Assert.False(step.FileOverWriteMode);
				Assert.False(step.IsChangesWereMade());
				Assert.Null(step.GenerateScript(true, false, null));

				step.Name = "Verify";
				step.OnSuccess = JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling;
				step.OnFail = JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
				step.OutputFileName = null;
				step.FileOverWriteMode = true;
				Assert.Equal("EXEC msdb.dbo.sp_update_jobstep @job_name = N'Backup', @step_id = 1, @step_name = N'Verify', "
					+ "@on_success_action = 1, @on_fail_action = 2, @on_fail_step_id = 0, @output_file_name = N'', @flags = 0\r\nGO\r\n",
					step.GenerateScript(true, false, null));
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(step, step.ApplyingChanges).Operation);
				DataRow row = Row(s, 1);
				Assert.Equal(new object[] { "Verify", "DBCC CHECKDB", "msdb", 1, 2, 0, DBNull.Value, 0 },
					new[] { "step_name", "command", "database_name", "on_success_action", "on_fail_action", "on_fail_step_id",
						"output_file_name", "flags" }.Select(c => row[c]));

				JobStep again = new JobStep(con, "Backup", "verify", false);
				Assert.Equal(1, again.ID);
				Assert.False(again.IsChangesWereMade());
				again.Name = "Copy";
				ApplyResult clash = Run(again, again.ApplyingChanges);
				Assert.Equal("The specified @step_name ('Copy') already exists.", clash.Message);
				Assert.False(clash.ShowException);
				Assert.Equal("Verify", Row(s, 1)["step_name"]);
			}
		}

		[Fact]
		public void OtherSubsystemsKeepTheirOwnFields()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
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
				Assert.Equal("JScript", Row(s, 3)["database_name"]);
				JobStep reread = new JobStep(con, "Backup", 3, false);
				Assert.Equal("JScript", reread.ScriptType);
				Assert.Null(reread.DatabaseName);

				JobStep queue = new JobStep(con, "Backup", "", true);
				queue.Name = "Queue";
				queue.Type = "QueueReader";
				queue.ServerName = "REMOTE1";
				queue.DatabaseName = "pubs";
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(queue, queue.ApplyingChanges).Operation);
				Assert.Equal(new object[] { "REMOTE1", "pubs" }, new[] { "server", "database_name" }.Select(c => Row(s, 4)[c]));
				Assert.False(new JobStep(con, "Backup", 4, false).SpecifiedDatabaseNotFound);

				string error;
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
				con.Open();
				step.Command = step.CheckSQLSyntaxData = "SELECT name\r\nFROM sysjobs\r\nGO\r\nSELECT *\r\nFROM\r\nWHERE 1 = 1";
				Assert.True(step.NeedParseSQL);
				Assert.Equal("Line 6: Incorrect syntax near 'WHERE'.", Run(step, step.CheckSQLSyntax).Message);
				Assert.True(step.NeedParseSQL);
				Assert.Equal("master", con.Database);

				step.Command = step.CheckSQLSyntaxData = "SELECT name\r\nFROM sysjobs";
				Assert.Equal("", Run(step, step.CheckSQLSyntax).Message);
				Assert.False(step.NeedParseSQL);
				Assert.Equal(ConnectionState.Open, con.State);

				step.DatabaseName = "Gone";
				Assert.Contains("Database 'Gone' does not exist", Run(step, step.CheckSQLSyntax).Message);
				Assert.Equal("master", con.Database);
			}
		}

		[Fact]
		public void ASyntaxErrorBeforeTheSaveIsSavedOnlyWhenTheUserSaysSo()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				JobStep step = new JobStep(con, "Backup", "", true);
				step.Name = "Bad";
				step.Command = step.CheckSQLSyntaxData = "SELEC 1";
				string asked = null;
				bool answer = false;
				step.OnSyntaxCheckError += r => { asked = r.Message; return answer; };
				ApplyResult refused = Run(step, step.ApplyingChanges);
				Assert.Equal(CurrentThreadOperation.SQLSyntaxBad, refused.Operation);
				Assert.StartsWith("Line 1: Incorrect syntax near", asked);
				Assert.Null(Row(s, 3));

				answer = true;
				Assert.Equal(CurrentThreadOperation.SaveSucceed, Run(step, step.ApplyingChanges).Operation);
				Assert.Equal("SELEC 1", Row(s, 3)["command"]);
			}
		}

		[Fact]
		public void StoppingTheSaveWhileItAsksReportsAbortedAndSavesNothing()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				JobStep step = new JobStep(con, "Backup", "", true);
				step.Name = "Bad";
				step.Command = step.CheckSQLSyntaxData = "SELEC 1";
				ManualResetEvent asking = new ManualResetEvent(false);
				step.OnSyntaxCheckError += r => { asking.Set(); Thread.Sleep(Timeout.Infinite); return true; };
				ApplyResult result = null;
				step.OnApplyError += r => result = r;
				Thread worker = new Thread(step.ApplyingChanges);
				worker.Start();
				Assert.True(asking.WaitOne(10000));
				worker.Abort();
				Assert.True(worker.Join(10000));
				Assert.True(result.Aborted);
				Assert.Null(Row(s, 3));
			}
		}

		[Fact]
		public void UsersAreReadForEachDatabaseOnceAndAMissingDatabaseIsReported()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				s.Server.Catalog.Tables["sysdatabases"].Rows.Add(5, "Sales");
				s.Server.Catalog.Tables["database_users"].Rows.Add("Sales", "manager");
				s.Server.Catalog.Tables["database_users"].Rows.Add("Sales", "clerk");
				JobStep step = new JobStep(con, "Backup", "", true);
				Assert.Contains("Sales", step.Databases);
				step.DatabaseName = "Sales";
				Assert.False(step.SetUserNamesIfExists());
				Assert.Equal(CurrentThreadOperation.UserNamesLoaded, Run(step, step.LoadUserNamesForDatabase).Operation);
				Assert.Equal(new[] { "clerk", "manager" }, step.DatabaseUsers);
				step.DatabaseName = "master";
				Assert.True(step.SetUserNamesIfExists());
				Assert.Equal(new[] { "dbo", "guest" }, step.DatabaseUsers);

				s.Server.Catalog.Tables["sysdatabases"].Rows.Remove(s.Server.Catalog.Tables["sysdatabases"].Select("name = 'Sales'")[0]);
				JobStep other = new JobStep(con, "Backup", "", true);
				other.DatabaseName = "Sales";
				Assert.False(other.SetUserNamesIfExists());
				other.DatabaseName = "Gone";
				Assert.Equal(CurrentThreadOperation.UserNamesLoaded, Run(other, other.LoadUserNamesForDatabase).Operation);
				Assert.Null(other.DatabaseUsers);

				Row(s, 1)["database_name"] = "Sales";
				JobStep gone = new JobStep(con, "Backup", "Check", false);
				Assert.True(gone.SpecifiedDatabaseNotFound);
				Assert.Null(gone.DatabaseUsers);
			}
		}

		[Fact]
		public void RefreshGoesBackToTheSnapshotOrToTheServer()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Job(con);
				JobStep step = new JobStep(con, "Backup", "Check", false);
				step.MakePropertiesSnapShot();
				step.Name = "Other";
				step.Command = "SELECT 1";
				step.OnSuccess = JOBSTEPACTION_TYPE.GoToJobStep;
				step.SuccessStep = 2;
				step.DatabaseName = "master";
				step.RevertPropertiesSnapShot();
				Assert.Equal(new object[] { "Check", "DBCC CHECKDB", JOBSTEPACTION_TYPE.GoToNextStep, "msdb" },
					new object[] { step.Name, step.Command, step.OnSuccess, step.DatabaseName });
				Assert.False(step.IsChangesWereMade());

				step.Command = "SELECT 2";
				Row(s, 1)["command"] = "DBCC CHECKALLOC";
				step.ReloadJobStep("");
				Assert.Equal("DBCC CHECKALLOC", step.Command);
				Assert.False(step.IsChangesWereMade());
			}
		}

		[Fact]
		public void AStepOfTheJobDialogUsesTheJobsListsAndItsNumber()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				string[] databases = { "master", "Sales" };
				Hashtable users = new Hashtable();
				users["master"] = new[] { "runner" };
				ArrayList subsystems = new ArrayList();
				subsystems.Add(new SubSystemInfo("TSQL"));
				JobStepInfo[] steps = { new JobStepInfo(1, "First"), new JobStepInfo(2, "") };
				JobStep step = new JobStep(con, "New job", null, "", 2, steps, databases, new string[0], subsystems, users);
				Assert.Equal(2, step.ID);
				Assert.Same(databases, step.Databases);
				Assert.Same(steps, step.Steps);
				Assert.Equal(new[] { "runner" }, step.DatabaseUsers);
				Assert.True(step.IsChangesWereMade());
				step.Name = "Second";
				Assert.StartsWith("EXEC msdb.dbo.sp_add_jobstep @job_name = N'New job', @step_id = 2, @step_name = N'Second', ",
					step.GenerateScript(true, false, null));
			}
		}
	}
}
