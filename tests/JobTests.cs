using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using StandIn.SqlServer;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class JobTests
	{
		private static void Exec(SqlConnection con, string procedure, params object[] args)
		{
			con.Open();
			SqlCommand cmd = new SqlCommand(procedure, con);
			cmd.CommandType = CommandType.StoredProcedure;
			for (int i = 0; i < args.Length; i += 2)
			{
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
			}
			cmd.ExecuteNonQuery();
			con.Close();
		}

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

		private static int OperatorId(StandIn s, string name)
		{
			return (int)s.Server.Catalog.Tables["sysoperators"].Select("name = '" + name + "'")[0]["id"];
		}

		private static DataRow Job(StandIn s)
		{
			return s.Server.Catalog.Tables["sysjobs"].Rows[0];
		}

		private static DataRow[] Steps(StandIn s)
		{
			return s.Server.Catalog.Tables["sysjobsteps"].Select("", "step_id");
		}

		/// <summary>A new step made as the job dialog makes it, added at number.</summary>
		private static JobStep NewStep(JobPropertiesPL pl, SqlConnection con, int number, string name)
		{
			pl.RefreshStepInfo();
			pl.AddNewToStepInfo(number);
			JobStep step = new JobStep(con, "", pl.JobId, "", number, (JobStepInfo[])pl.JobStepInfo.ToArray(typeof(JobStepInfo)),
				pl.Stepdatabases, pl.RemServers, pl.SubSys, pl.UsrList);
			step.Name = name;
			step.Command = "PRINT '" + name + "'";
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
			Operators(s, "Ops");
			Msdb.Rows(s.Server.Catalog, "syslogins", new object[] { "dev", 0, "master" });
			Msdb.Rows(s.Server.Catalog, "sysdatabases", new object[] { 5, "Sales" });
			SqlConnection con = s.Connection();
			Exec(con, "msdb.dbo.sp_add_job", "@job_name", "Load", "@description", "Loads", "@notify_level_email", 2,
				"@notify_email_operator_name", "Ops");
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "A", "@command", "PRINT 1", "@on_success_action", 4, "@on_success_step_id", 3);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "B", "@command", "PRINT 2", "@on_fail_action", 4, "@on_fail_step_id", 4);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "C", "@command", "PRINT 3", "@on_success_action", 4, "@on_success_step_id", 2);
			Exec(con, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "D", "@command", "PRINT 4", "@database_name", "Sales",
				"@on_fail_action", 4, "@on_fail_step_id", 1);
			Exec(con, "msdb.dbo.sp_update_job", "@job_name", "Load", "@start_step_id", 2);
			Exec(con, "msdb.dbo.sp_add_jobschedule", "@job_name", "Load", "@name", "Nightly", "@freq_type", 4, "@freq_interval", 1, "@freq_subday_type", 1);
			Exec(con, "msdb.dbo.sp_add_jobserver", "@job_name", "Load");
			Exec(con, "msdb.dbo.sp_add_alert", "@name", "Disk full", "@severity", 17, "@job_name", "Load");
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
			StepForJob[] rows = pl.StepsArray.Cast<StepForJob>().ToArray();
			pl.MoveStep(rows[2], rows[1]);
			Assert.Equal("[2]: C", pl.StartStep);
			pl.RemoveStep(rows[0]);
			Assert.Equal("[1]: C", pl.StartStep);
			pl.StartStep = "[3]: D";
			pl.StartStepId = 3;
			pl.SaveSteps.Add("Start_S", 3);
			pl.RemoveSchedule((ScheduleForJob)pl.ScheduleArray[0]);
			pl.RemoveAlert((AlertForJob)pl.AlertsArray[0]);
			pl.SaveAlerts.Add("Disk full", false);
			pl.SaveNotification.Add("EO", "");
		}

		[Fact]
		public void ANewJobIsSavedWithItsStepsScheduleAlertAndNotifications()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				Operators(s, "Ops", "Night");
				Exec(con, "msdb.dbo.sp_add_alert", "@name", "Disk full", "@severity", 17);
				JobPropertiesPL pl = new JobPropertiesPL();
				Assert.True(pl.ReadNewJobProperties(con));
				Assert.Equal(ConnectionState.Closed, con.State);
				Assert.Equal(3, pl.OperatorsNames.Count);
				Assert.Equal(new[] { "Night", "Ops" }, pl.OperatorsNames.Cast<string>().Skip(1));
				Assert.Equal("sa", pl.Owner);
				Assert.Equal("[Uncategorized (Local)]", pl.Category);
				Assert.Contains("Database Maintenance", pl.Categories);
				Assert.DoesNotContain("Jobs from MSX", pl.Categories);
				Assert.Equal(pl.WhenJob[1], pl.LogString);
				Assert.Null(pl.EmailString);

				pl.SaveGeneral.Add("N", "Nightly");
				pl.SaveGeneral.Add("D", "Backs up");
				NewStep(pl, con, 1, "Backup");
				NewStep(pl, con, 2, "Load");
				pl.RefreshStepInfo();
				pl.AddNewToStepInfo(2);
				Assert.Equal(new[] { "1 Backup", "2 ", "3 Load" }, pl.JobStepInfo.Cast<JobStepInfo>().Select(i => i.StepID + " " + i.StepName));
				NewStep(pl, con, 2, "Check");
				Assert.Equal(new[] { "Backup", "Check", "Load" }, pl.StepsArray.Cast<StepForJob>().Select(r => r.Name));
				Assert.Equal(new[] { 1, 2, 3 }, pl.StepsArray.Cast<StepForJob>().Select(r => r.LinkToStep.ID));
				Assert.Equal("[1]: Backup", pl.StartStep);
				Assert.False(pl.FindWarnings());
				pl.SetLastStepTypeQuit();
				Assert.True(pl.FindWarnings());

				ScheduleForJob schedule = new ScheduleForJob();
				schedule.LinkToSchedule = new ScheduleADOProperties(con, null, true, "", null, false, pl.CollShedules);
				schedule.LinkToSchedule.ScheduleName = "Daily";
				pl.ChangeScheduleOptions(schedule);
				AlertForJob alert = new AlertForJob();
				alert.Name = "Disk full";
				pl.AlertsArray.Add(alert);
				pl.SaveAlerts.Add("Disk full", true);
				pl.SaveNotification.Add("EO", "Ops");
				pl.SaveNotification.Add("EA", pl.WhenJob[2]);
				pl.SaveNotification.Add("L", "");
				List<int> progress = new List<int>();
				pl.ProgressBarMoving += e => progress.Add(e.CurPos);
				pl.SaveChanges(con, true);

				Assert.Equal(ConnectionState.Closed, con.State);
				Assert.Equal(100, progress.Last());
				DataRow job = Job(s);
				Assert.Equal("Nightly", job["name"]);
				Assert.Equal("Backs up", job["description"]);
				Assert.Equal(3, job["notify_level_email"]);
				Assert.Equal(OperatorId(s, "Ops"), job["notify_email_operator_id"]);
				Assert.Equal(0, job["notify_level_eventlog"]);
				Assert.Equal(1, job["start_step_id"]);
				Assert.Equal(new[] { "Backup", "Check", "Load" }, Steps(s).Select(r => (string)r["step_name"]));
				Assert.Equal("PRINT 'Check'", Steps(s)[1]["command"]);
				Assert.Equal(new[] { 3, 3, 1 }, Steps(s).Select(r => (int)r["on_success_action"]));
				Assert.Equal("Daily", s.Server.Catalog.Tables["sysschedules"].Rows[0]["name"]);
				Assert.Equal(job["job_id"], s.Server.Catalog.Tables["sysjobschedules"].Rows[0]["job_id"]);
				Assert.Equal(job["job_id"], s.Server.Catalog.Tables["sysjobservers"].Rows[0]["job_id"]);
				Assert.Equal(job["job_id"], s.Server.Catalog.Tables["sysalerts"].Rows[0]["job_id"]);
			}
		}

		[Fact]
		public void AnExistingJobIsReadAndSavedWithItsChanges()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				ExistingJob(s);
				JobPropertiesPL pl = new JobPropertiesPL();
				Assert.True(pl.ReadJobProperties(con, "load"));
				Assert.Equal(ConnectionState.Closed, con.State);
				Assert.Equal("Load", pl.Name);
				Assert.Equal(Job(s)["job_id"].ToString(), pl.JobId);
				Assert.Equal("Loads", pl.Discr);
				Assert.Equal("sa", pl.OldOwner);
				Assert.True(pl.Enabled);
				Assert.Contains("dev", pl.OwnersArray.Cast<string>());
				Assert.Equal("Unknown", pl.LastEx);
				Assert.Equal(new[] { "A", "B", "C", "D" }, pl.StepsArray.Cast<StepForJob>().Select(r => r.Name));
				Assert.Equal("Go to step [3]", ((StepForJob)pl.StepsArray[0]).OnSuccess);
				Assert.Equal("[2]: B", pl.StartStep);
				Assert.Equal("D", pl.Chsteps_names);
				Assert.Equal(pl.WhenJob[1], pl.EmailString);
				Assert.Equal("Ops", pl.EMailOperatorNme);
				Assert.Null(pl.PageString);
				Assert.Equal(new[] { "Nightly" }, pl.CollShedules);
				AlertForJob alert = (AlertForJob)pl.AlertsArray[0];
				Assert.Equal(new[] { "Disk full", "Yes", "SQL Server event alert" }, new[] { alert.Name, alert.Enabled, alert.Type });
				Assert.Equal(new[] { "Load" }, pl.GetJobsInCategory("[Uncategorized (Local)]").Cast<string>());
				Assert.Null(pl.GenerateScript(false));

				Change(pl);
				pl.SaveChanges(con, false);

				DataRow job = Job(s);
				Assert.Equal("Load sales", job["name"]);
				Assert.Equal(0, job["enabled"]);
				Assert.Equal(3, job["category_id"]);
				Assert.Equal("dev", job["owner"]);
				Assert.Equal(3, job["start_step_id"]);
				Assert.Equal(0, job["notify_level_email"]);
				Assert.Equal(0, job["notify_email_operator_id"]);
				DataRow[] steps = Steps(s);
				Assert.Equal(new[] { "C", "B", "D" }, steps.Select(r => (string)r["step_name"]));
				// C goes on to B, B on failure to D, D's go-to to the removed A became a quit.
				Assert.Equal(2, steps[0]["on_success_step_id"]);
				Assert.Equal(3, steps[1]["on_fail_step_id"]);
				Assert.Equal(2, steps[2]["on_fail_action"]);
				Assert.Equal(0, s.Server.Catalog.Tables["sysschedules"].Rows.Count);
				Assert.Equal(Guid.Empty, s.Server.Catalog.Tables["sysalerts"].Rows[0]["job_id"]);
			}
		}

		[Fact]
		public void StepsEditedOrAddedAfterTheLastAreSavedInPlace()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				ExistingJob(s);
				Steps(s)[1]["last_run_outcome"] = 1;
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobProperties(con, "Load");
				JobStep d = ((StepForJob)pl.StepsArray[3]).LinkToStep;
				d.DatabaseName = "msdb";
				d.Command = "PRINT 40";
				NewStep(pl, con, 5, "E");
				string script = pl.GenerateScript(false);
				Assert.Equal(new[] { "sp_update_jobstep", "sp_add_jobstep" }, Regex.Matches(script, @"EXEC msdb\.dbo\.(\w+)").Cast<Match>().Select(m => m.Groups[1].Value));
				pl.SaveChanges(con, false);

				Assert.Equal(new[] { "A", "B", "C", "D", "E" }, Steps(s).Select(r => (string)r["step_name"]));
				Assert.Equal("PRINT 40", Steps(s)[3]["command"]);
				Assert.Equal(1, Steps(s)[1]["last_run_outcome"]);
				Assert.Equal(2, Job(s)["start_step_id"]);
			}
		}

		[Fact]
		public void CyclesUnreachableStepsAndALastStepThatDoesNotQuitAreWarned()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadNewJobProperties(con);
				JobStep a = NewStep(pl, con, 1, "A");
				NewStep(pl, con, 2, "B");
				JobStep c = NewStep(pl, con, 3, "C");
				a.OnSuccess = c.OnSuccess = JOBSTEPACTION_TYPE.GoToJobStep;
				a.SuccessStep = 3;
				c.SuccessStep = 1;

				Assert.False(pl.FindWarnings());
				ErrorForJob cycle = pl.WarCycles.Cast<ErrorForJob>().Single();
				Assert.Equal("1 A 3 C", cycle.FirstStepId + " " + cycle.FistStepName + " " + cycle.SecondStepId + " " + cycle.SecondStepName);
				Assert.Equal(new object[] { 2 }, pl.WarUnreachSteps.Keys.Cast<object>());
				Assert.Equal("B", pl.WarUnreachSteps[2]);
				Assert.False(pl.SuccActionLastStepOK());
				Assert.True(pl.FailActionLastStepOK());

				pl.SetLastStepTypeQuit();
				Assert.Equal(JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling, c.OnSuccess);
				Assert.False(pl.FindWarnings());
				Assert.Empty(pl.WarCycles);
				pl.RemoveStep((StepForJob)pl.StepsArray[1]);
				Assert.Equal(2, a.SuccessStep);
				Assert.True(pl.FindWarnings());
			}
		}

		[Fact]
		public void HistoryComesAsRunsNewestFirstEachOutcomeBeforeItsSteps()
		{
			using (StandIn s = new StandIn())
			using (SqlConnection con = s.Connection())
			{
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
					h.Rows.Add(r[0], r[1], r[2], r[3], 0, 0, r[4], r[5], 20240301, 103000, r[6], (int)r[0] == 3 ? OperatorId(s, "Ops") : 0, 0, 0, 0, "S");
				}
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobHistory(con, "Load");

				HistoryForJob[] history = pl.HistoryArray.Cast<HistoryForJob>().ToArray();
				Assert.Equal(new[] { "0", "1", "0", "1", "0", "1", "2" }, history.Select(x => x.Id));
				Assert.Equal(new[] { 4, 1, 1, 1, 0, 1, 0 }, history.Select(x => (int)x.Status));
				Assert.All(history, x => Assert.NotNull(x.Message));
				Assert.All(history, x => Assert.NotNull(x.Notification));
				HistoryForJob failed = history[4];
				Assert.Equal(new[] { "The job failed.", "Failed", "00:01:08", "E-mailed: Ops" }, new[] { failed.Message, failed.Result, failed.DurString, failed.Notification });
				Assert.Equal("In progress", history[0].Result);
				Assert.Equal(1, failed.PictureIndex);
				Assert.Equal("", history[6].Message);
				Assert.NotEqual("", history[1].RunAt);
			}
		}

		/// <summary>Runs the EXEC lines of a script as the procedure calls they name.</summary>
		private static void RunScript(SqlConnection con, string script)
		{
			con.Open();
			foreach (Match call in Regex.Matches(script, @"^EXEC (\S+)(.*)$", RegexOptions.Multiline))
			{
				SqlCommand cmd = new SqlCommand(call.Groups[1].Value, con);
				cmd.CommandType = CommandType.StoredProcedure;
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
			Func<DataRow, string, string> row = (r, columns) => string.Join(",", columns.Split(' ').Select(col => Convert.ToString(r[col])));
			return row(Job(s), "name enabled description start_step_id category_id owner notify_level_email notify_email_operator_id notify_level_eventlog")
				+ "|" + string.Join("|", Steps(s).Select(r => row(r, "step_id step_name command on_success_action on_success_step_id on_fail_action on_fail_step_id")))
				+ "|" + string.Join("|", c.Tables["sysschedules"].Select("", "name").Select(r => row(r, "name freq_type")))
				+ "|" + string.Join("|", c.Tables["sysalerts"].Select("", "name").Select(r => row(r, "name") + ((Guid)r["job_id"] == Guid.Empty ? "" : "+job")));
		}

		[Fact]
		public void TheScriptDoesWhatTheSaveDoes()
		{
			using (StandIn saved = new StandIn())
			using (StandIn scripted = new StandIn())
			using (SqlConnection con = saved.Connection())
			{
				ExistingJob(saved);
				ExistingJob(scripted);
				JobPropertiesPL pl = new JobPropertiesPL();
				pl.ReadJobProperties(con, "Load");
				Change(pl);
				string script = pl.GenerateScript(false);
				Assert.StartsWith("EXEC msdb.dbo.sp_update_job @job_name = N'Load', @new_name = N'Load sales', @enabled = 0, ", script);
				Assert.Contains("EXEC msdb.dbo.sp_update_alert @name = N'Disk full', @job_id = N'00000000-0000-0000-0000-000000000000'", script);
				string before = State(saved);
				pl.SaveChanges(con, false);
				RunScript(scripted.Connection(), script);
				Assert.NotEqual(before, State(saved));
				Assert.Equal(State(saved), State(scripted));
			}
		}

		[Fact]
		public void AJobIsCopiedToAnotherServerWithOrWithoutItsSchedules()
		{
			using (StandIn source = new StandIn())
			using (StandIn target = new StandIn())
			using (SqlConnection src = source.Connection())
			using (SqlConnection dst = target.Connection())
			{
				Operators(source, "Ops", "Pager");
				Operators(target, "Ops");
				Exec(src, "msdb.dbo.sp_add_job", "@job_name", "Load", "@notify_level_email", 2, "@notify_email_operator_name", "Ops",
					"@notify_level_page", 3, "@notify_page_operator_name", "Pager");
				Exec(src, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "A", "@command", "PRINT 1");
				Exec(src, "msdb.dbo.sp_add_jobstep", "@job_name", "Load", "@step_name", "B", "@subsystem", "CmdExec", "@command", "dir",
					"@on_fail_action", 4, "@on_fail_step_id", 1);
				Exec(src, "msdb.dbo.sp_update_job", "@job_name", "Load", "@start_step_id", 2);
				Exec(src, "msdb.dbo.sp_add_jobschedule", "@job_name", "Load", "@name", "Weekly", "@freq_type", 8, "@freq_interval", 2,
					"@freq_recurrence_factor", 1, "@freq_subday_type", 1);
				JobCopyPL copy = new JobCopyPL();
				List<int> progress = new List<int>();
				copy.Progress += e => progress.Add(e.CurPos);
				copy.CopyNotification = true;
				copy.Copy(src, dst, "Load", null, null, null);

				Assert.True(copy.MailExists);
				Assert.False(copy.PageExists);
				Assert.Equal("Pager", copy.OperatorForPager);
				Assert.Equal(100, progress.Last());
				Assert.DoesNotContain("sp_delete_job", copy.Script);
				DataRow job = Job(target);
				Assert.Equal(new object[] { "Load", 2, 2, OperatorId(target, "Ops"), 0 },
					new[] { "name", "start_step_id", "notify_level_email", "notify_email_operator_id", "notify_level_page" }.Select(col => job[col]));
				DataRow[] steps = Steps(target);
				Assert.Equal(new[] { "A", "B" }, steps.Select(r => (string)r["step_name"]));
				Assert.Equal(new object[] { "CmdExec", "dir", 4, 1 }, new[] { "subsystem", "command", "on_fail_action", "on_fail_step_id" }.Select(col => steps[1][col]));
				Assert.Equal(0, target.Server.Catalog.Tables["sysschedules"].Rows.Count);
				Assert.Equal(1, target.Server.Catalog.Tables["sysjobservers"].Rows.Count);

				copy.CopySchedules = true;
				copy.Copy(src, dst, "Load", null, "Ops", null);
				Assert.StartsWith("EXEC msdb.dbo.sp_delete_job @job_name = N'Load'", copy.Script);
				Assert.Equal(1, target.Server.Catalog.Tables["sysjobs"].Rows.Count);
				Assert.Equal(2, Steps(target).Length);
				Assert.Equal(OperatorId(target, "Ops"), Job(target)["notify_page_operator_id"]);
				DataRow schedule = target.Server.Catalog.Tables["sysschedules"].Rows.Cast<DataRow>().Single();
				Assert.Equal(new object[] { "Weekly", 8, 2 }, new[] { "name", "freq_type", "freq_interval" }.Select(col => schedule[col]));
				Assert.Equal(Job(target)["job_id"], target.Server.Catalog.Tables["sysjobschedules"].Rows[0]["job_id"]);
			}
		}
	}
}
