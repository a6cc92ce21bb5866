using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
	/// <summary>
	/// Copies a job from one server to another: the job, its steps and job server always, its
	/// schedules and notifications when asked. A job of the same name on the target is replaced.
	/// </summary>
	public class JobCopyPL
	{
		private static readonly string[] s_stepColumns = { "step_id", "step_name", "subsystem", "command", "flags",
			"cmdexec_success_code", "on_success_action", "on_success_step_id", "on_fail_action", "on_fail_step_id", "server",
			"database_name", "database_user_name", "retry_attempts", "retry_interval", "os_run_priority", "output_file_name" };
		private static readonly string[] s_scheduleColumns = { "enabled", "freq_type", "freq_interval", "freq_subday_type",
			"freq_subday_interval", "freq_relative_interval", "freq_recurrence_factor", "active_start_date", "active_end_date",
			"active_start_time", "active_end_time" };
		// The notification kinds as sp_help_job and sp_add_job name them, in the order mail, pager, net send.
		private static readonly string[] s_kinds = { "email", "page", "netsend" };

		private string m_script = "";
		private string[] m_operators = { "", "", "" };
		private bool[] m_exists = new bool[3];

		/// <summary>Raised after each call run on the target, with the share done.</summary>
		public event ProgBarHandler Progress;

		/// <summary>Copy the notify levels and operators (and the event log level).</summary>
		public bool CopyNotification { get; set; }

		/// <summary>The target's login owns the copy instead of the source job's owner.</summary>
		public bool SetCurrentUserAsJobOwner { get; set; }

		public bool CopySchedules { get; set; }

		/// <summary>The calls of the last copy as T-SQL, kept when they fail; "" before they are known.</summary>
		public string Script
		{
			get { return m_script; }
		}

		/// <summary>The source job's e-mail operator is on the target.</summary>
		public bool MailExists
		{
			get { return m_exists[0]; }
		}

		public bool PageExists
		{
			get { return m_exists[1]; }
		}

		public bool NetSendExists
		{
			get { return m_exists[2]; }
		}

		/// <summary>The source job's e-mail operator, or "".</summary>
		public string OperatorForMail
		{
			get { return m_operators[0]; }
		}

		public string OperatorForPager
		{
			get { return m_operators[1]; }
		}

		public string OperatorForNetsend
		{
			get { return m_operators[2]; }
		}

		/// <summary>
		/// Copies the job. The operators given are notified on the target; where one is null or
		/// empty, the source job's operator is, when the target has it.
		/// </summary>
		public void Copy(SqlConnection source, SqlConnection target, string jobName, string operatorMail, string operatorPager, string operatorNetsend)
		{
			m_script = "";
			m_operators = new string[] { "", "", "" };
			m_exists = new bool[3];
			DataRow job;
			DataTable steps, schedules = null;
			bool opened = ADOHelper.Open(source);
			try
			{
				DataTable jobs = JobPropertiesPL.Query(JobPropertiesPL.Proc(source, "msdb.dbo.sp_help_job", "@job_name", jobName, "@job_aspect", "JOB"));
				if (jobs.Rows.Count == 0)
				{
					throw new PLException("The job '" + jobName + "' does not exist.", false);
				}
				job = jobs.Rows[0];
				steps = JobPropertiesPL.Query(JobPropertiesPL.Proc(source, "msdb.dbo.sp_help_jobstep", "@job_id", job["job_id"]));
				if (CopySchedules)
				{
					schedules = JobPropertiesPL.Query(JobPropertiesPL.Proc(source, "msdb.dbo.sp_help_jobschedule", "@job_id", job["job_id"]));
				}
			}
			finally
			{
				if (opened)
				{
					source.Close();
				}
			}
			string name = (string)job["name"];
			ArrayList calls = new ArrayList();
			opened = ADOHelper.Open(target);
			try
			{
				string[] operators = JobPropertiesPL.Names(target, "SELECT name FROM msdb.dbo.sysoperators ORDER BY name");
				if (Array.Exists(JobPropertiesPL.Names(target, "SELECT name FROM msdb.dbo.sysjobs ORDER BY name"), n => Same(n, name)))
				{
					calls.Add(new ProcedureCall("msdb.dbo.sp_delete_job").Add("@job_name", name));
				}
				ProcedureCall add = new ProcedureCall("msdb.dbo.sp_add_job").Add("@job_name", name)
					.Add("@enabled", job["enabled"]).Add("@description", job["description"] as string);
				if (JobPropertiesPL.Query(JobPropertiesPL.Proc(target, "msdb.dbo.sp_help_category", "@class", "JOB", "@name", job["category"])).Rows.Count > 0)
				{
					add.Add("@category_name", job["category"]);
				}
				add.Add("@owner_login_name", SetCurrentUserAsJobOwner ? ADOHelper.GetUserName(target) : job["owner"]);
				add.Add("@delete_level", job["delete_level"]);
				string[] given = { operatorMail, operatorPager, operatorNetsend };
				for (int i = 0; i < 3; i++)
				{
					m_operators[i] = job["notify_" + s_kinds[i] + "_operator"] as string ?? "";
					m_exists[i] = m_operators[i] != "" && Array.Exists(operators, n => Same(n, m_operators[i]));
					string op = !String.IsNullOrEmpty(given[i]) ? given[i] : m_exists[i] ? m_operators[i] : null;
					if (CopyNotification && op != null && Convert.ToInt32(job["notify_level_" + s_kinds[i]]) != 0)
					{
						add.Add("@notify_level_" + s_kinds[i], job["notify_level_" + s_kinds[i]]).Add("@notify_" + s_kinds[i] + "_operator_name", op);
					}
				}
				if (CopyNotification)
				{
					add.Add("@notify_level_eventlog", job["notify_level_eventlog"]);
				}
				calls.Add(add);
				foreach (DataRow s in steps.Select("", "step_id"))
				{
					calls.Add(Values(new ProcedureCall("msdb.dbo.sp_add_jobstep").Add("@job_name", name), s, s_stepColumns));
				}
				if (Convert.ToInt32(job["start_step_id"]) != 1)
				{
					calls.Add(new ProcedureCall("msdb.dbo.sp_update_job").Add("@job_name", name).Add("@start_step_id", job["start_step_id"]));
				}
				foreach (DataRow s in schedules == null ? new DataRow[0] : schedules.Select("", "schedule_id"))
				{
					ProcedureCall schedule = new ProcedureCall("msdb.dbo.sp_add_jobschedule").Add("@job_name", name).Add("@name", s["schedule_name"]);
					calls.Add(Values(schedule, s, s_scheduleColumns));
				}
				calls.Add(new ProcedureCall("msdb.dbo.sp_add_jobserver").Add("@job_name", name).Add("@server_name", "(local)"));
				m_script = ProcedureCall.Script(calls);
				for (int i = 0; i < calls.Count; i++)
				{
					((ProcedureCall)calls[i]).Execute(target);
					ProgBarHandler h = Progress;
					if (h != null)
					{
						h(new ProgBarEventArgs((i + 1) * 100 / calls.Count));
					}
				}
			}
			finally
			{
				if (opened)
				{
					target.Close();
				}
			}
		}

		/// <summary>Adds a row's non-null values as the parameters of the same names.</summary>
		private static ProcedureCall Values(ProcedureCall call, DataRow row, string[] columns)
		{
			foreach (string column in columns)
			{
				if (!(row[column] is DBNull))
				{
					call.Add("@" + column, row[column]);
				}
			}
			return call;
		}

		private static bool Same(string a, string b)
		{
			return String.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
