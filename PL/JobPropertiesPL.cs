using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
	/// <summary>
	/// One SQL Server Agent job as the job dialog edits it: its values, steps, schedules, alerts and
	/// notifications, the pick lists, the pending changes, and their save through msdb's procedures.
	/// </summary>
	public class JobPropertiesPL
	{
		/// <summary>The notify levels 1 (success), 2 (failure) and 3 (completion).</summary>
		private static readonly string[] s_when = { "When the job succeeds", "When the job fails", "When the job completes" };
		internal static readonly string[] Outcomes = { "Failed", "Succeeded", "Retry", "Canceled", "In progress", "Unknown" };
		// SaveNotification's keys and the parameters of sp_add_job and sp_update_job they set, in fours:
		// an operator ("" turns its level off) and its level.
		private static readonly string[] s_notify = { "EO", "@notify_email_operator_name", "EA", "@notify_level_email",
			"PO", "@notify_page_operator_name", "PA", "@notify_level_page", "NO", "@notify_netsend_operator_name",
			"NA", "@notify_level_netsend", "", null, "L", "@notify_level_eventlog", "", null, "D", "@delete_level" };

		private SqlConnection m_con;
		private string m_name = "", m_jobId, m_owner = "", m_oldOwner = "", m_discr = "", m_category = "";
		private string m_created = "", m_lastMod = "", m_lastEx = "", m_source = "", m_server = "", m_startStep = "", m_chSteps = "";
		private bool m_enabled = true;
		private int m_startStepId = 1, m_loadedStart = 1, m_loadedSteps;
		// Notify levels of e-mail, pager, net send, event log and deletion, and the three operators.
		private int[] m_levels = new int[5];
		private string[] m_operatorOf = { "", "", "" };
		private string[] m_categories = new string[0], m_databases, m_remServers;
		private ArrayList m_subSys;
		private Hashtable m_users = new Hashtable(StringComparer.OrdinalIgnoreCase);
		private ArrayList m_owners = new ArrayList(), m_operators = new ArrayList(), m_steps = new ArrayList();
		private ArrayList m_stepInfo = new ArrayList(), m_schedules = new ArrayList(), m_deletedSchedules = new ArrayList();
		private ArrayList m_alerts = new ArrayList(), m_history = new ArrayList(), m_cycles = new ArrayList();
		private Hashtable m_saveGeneral = new Hashtable(), m_saveSteps = new Hashtable(), m_saveAlerts = new Hashtable();
		private Hashtable m_saveNotification = new Hashtable(), m_unreach = new Hashtable();

		/// <summary>Raised during SaveChanges with the share of the calls done.</summary>
		public event ProgBarHandler ProgressBarMoving;

		#region General

		public string Name
		{
			get { return m_name; }
		}

		/// <summary>msdb's job_id as text; null for a new job.</summary>
		public string JobId
		{
			get { return m_jobId; }
		}

		/// <summary>The owner the job is saved with.</summary>
		public string Owner
		{
			get { return m_owner; }
			set { m_owner = value; }
		}

		/// <summary>The owner as read.</summary>
		public string OldOwner
		{
			get { return m_oldOwner; }
		}

		public string Discr
		{
			get { return m_discr; }
		}

		public string Created
		{
			get { return m_created; }
		}

		public string LastMod
		{
			get { return m_lastMod; }
		}

		/// <summary>The outcome and time of the last run.</summary>
		public string LastEx
		{
			get { return m_lastEx; }
		}

		/// <summary>The local job categories.</summary>
		public string[] Categories
		{
			get { return m_categories; }
		}

		public string Category
		{
			get { return m_category; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
		}

		/// <summary>The originating server.</summary>
		public string Sourse
		{
			get { return m_source; }
		}

		/// <summary>The logins that can own the job.</summary>
		public ArrayList OwnersArray
		{
			get { return m_owners; }
		}

		public string ServerFullName
		{
			get { return m_server; }
		}

		/// <summary>The names of the T-SQL steps whose database is not on the server, or "".</summary>
		public string Chsteps_names
		{
			get { return m_chSteps; }
		}

		/// <summary>Pending general changes: "N" name, "E" enabled, "D" description, "C" category.</summary>
		public Hashtable SaveGeneral
		{
			get { return m_saveGeneral; }
		}

		#endregion

		#region Steps

		/// <summary>The steps (StepForJob) in order: row i is step i + 1.</summary>
		public ArrayList StepsArray
		{
			get { return m_steps; }
		}

		/// <summary>The steps' ids and names (JobStepInfo) for the step dialog, see RefreshStepInfo.</summary>
		public ArrayList JobStepInfo
		{
			get { return m_stepInfo; }
		}

		public string[] Stepdatabases
		{
			get { return m_databases; }
		}

		public string[] RemServers
		{
			get { return m_remServers; }
		}

		/// <summary>The subsystems (SubSystemInfo), T-SQL first.</summary>
		public ArrayList SubSys
		{
			get { return m_subSys; }
		}

		/// <summary>The users of each database read so far, shared by the steps.</summary>
		public Hashtable UsrList
		{
			get { return m_users; }
		}

		/// <summary>The start step as the start-step list shows it: "[id]: name".</summary>
		public string StartStep
		{
			get { return m_startStep; }
			set { m_startStep = value; }
		}

		public int StartStepId
		{
			get { return m_startStepId; }
			set { m_startStepId = value; }
		}

		/// <summary>
		/// Pending step changes beyond the steps' own: "Start_S" the start step, "Order" steps
		/// removed, inserted or moved.
		/// </summary>
		public Hashtable SaveSteps
		{
			get { return m_saveSteps; }
		}

		/// <summary>Step cycles (ErrorForJob) found by FindWarnings.</summary>
		public ArrayList WarCycles
		{
			get { return m_cycles; }
		}

		/// <summary>The steps FindWarnings found unreachable from the start step: id to name.</summary>
		public Hashtable WarUnreachSteps
		{
			get { return m_unreach; }
		}

		#endregion

		#region Schedules and alerts

		/// <summary>The job's schedules (ScheduleForJob).</summary>
		public ArrayList ScheduleArray
		{
			get { return m_schedules; }
		}

		public string[] CollShedules
		{
			get { return Array.ConvertAll(m_schedules.ToArray(), s => ((ScheduleForJob)s).Name); }
		}

		/// <summary>The schedules' descriptions, in the order of CollShedules.</summary>
		public string[] CollSchDiscriptions
		{
			get { return Array.ConvertAll(m_schedules.ToArray(), s => ((ScheduleForJob)s).Discription); }
		}

		/// <summary>The schedules removed since the read (ScheduleADOProperties).</summary>
		public ArrayList SaveSchedule
		{
			get { return m_deletedSchedules; }
		}

		/// <summary>The alerts that run the job (AlertForJob).</summary>
		public ArrayList AlertsArray
		{
			get { return m_alerts; }
		}

		/// <summary>Pending alert links: alert name to true (run this job) or false (run no job).</summary>
		public Hashtable SaveAlerts
		{
			get { return m_saveAlerts; }
		}

		#endregion

		#region Notifications

		/// <summary>The texts of the notify levels 1 to 3.</summary>
		public string[] WhenJob
		{
			get { return s_when; }
		}

		/// <summary>The entry that opens the new-operator dialog, then the operators' names.</summary>
		public ArrayList OperatorsNames
		{
			get { return m_operators; }
		}

		public string EMailOperatorNme
		{
			get { return m_operatorOf[0]; }
		}

		public string PageOperatorName
		{
			get { return m_operatorOf[1]; }
		}

		public string NetOperatorName
		{
			get { return m_operatorOf[2]; }
		}

		/// <summary>The e-mail notify level as a WhenJob text; null when there is none.</summary>
		public string EmailString
		{
			get { return When(m_levels[0]); }
		}

		public string PageString
		{
			get { return When(m_levels[1]); }
		}

		public string NetString
		{
			get { return When(m_levels[2]); }
		}

		public string LogString
		{
			get { return When(m_levels[3]); }
		}

		public string DelJobString
		{
			get { return When(m_levels[4]); }
		}

		/// <summary>
		/// Pending notification changes: operators "EO", "PO", "NO" ("" turns the notification
		/// off) and levels "EA", "PA", "NA", "L" (event log), "D" (delete) as WhenJob texts ("" off).
		/// </summary>
		public Hashtable SaveNotification
		{
			get { return m_saveNotification; }
		}

		private static string When(int level)
		{
			return level >= 1 && level <= 3 ? s_when[level - 1] : null;
		}

		#endregion

		#region Reading

		/// <summary>
		/// Reads the job and the pick lists; returns whether the login may use alerts and
		/// operators (it is sysadmin).
		/// </summary>
		public bool ReadJobProperties(SqlConnection con, string jobName)
		{
			bool opened = ADOHelper.Open(con);
			try
			{
				bool allowed = ReadLists(con);
				DataTable jobs = Query(Proc(con, "msdb.dbo.sp_help_job", "@job_name", jobName, "@job_aspect", "JOB"));
				if (jobs.Rows.Count == 0)
				{
					throw new PLException("The job '" + jobName + "' does not exist.", false);
				}
				DataRow j = jobs.Rows[0];
				m_jobId = j["job_id"].ToString();
				m_name = (string)j["name"];
				m_owner = m_oldOwner = (string)j["owner"];
				m_discr = j["description"] as string ?? "";
				m_category = j["category"] as string ?? "";
				m_enabled = Convert.ToInt32(j["enabled"]) != 0;
				m_source = j["originating_server"] as string ?? "";
				m_created = Text(j["date_created"]);
				m_lastMod = Text(j["date_modified"]);
				int outcome = Convert.ToInt32(j["last_run_outcome"]);
				m_lastEx = Outcomes[outcome >= 0 && outcome < Outcomes.Length ? outcome : 5] + RunText(j["last_run_date"], j["last_run_time"], ", ");
				m_startStepId = m_loadedStart = Convert.ToInt32(j["start_step_id"]);
				string[] levels = { "email", "page", "netsend", "eventlog" };
				for (int i = 0; i < 4; i++)
				{
					m_levels[i] = Convert.ToInt32(j["notify_level_" + levels[i]]);
					if (i < 3)
					{
						m_operatorOf[i] = j["notify_" + levels[i] + "_operator"] as string ?? "";
					}
				}
				m_levels[4] = Convert.ToInt32(j["delete_level"]);
				ReadSteps(con);
				DataTable schedules = Query(Proc(con, "msdb.dbo.sp_help_jobschedule", "@job_id", new Guid(m_jobId)));
				string[] names = Array.ConvertAll(schedules.Select("", "schedule_id"), r => (string)r["schedule_name"]);
				foreach (string name in names)
				{
					ScheduleForJob s = new ScheduleForJob();
					s.LinkToSchedule = new ScheduleADOProperties(con, name, false, m_name, m_jobId, false, names);
					m_schedules.Add(s);
				}
				foreach (DataRow a in Query(Proc(con, "msdb.dbo.sp_help_alert")).Rows)
				{
					if (a["job_id"].ToString() == m_jobId)
					{
						AlertForJob alert = new AlertForJob();
						alert.Id = Convert.ToInt32(a["id"]);
						alert.Name = (string)a["name"];
						alert.Enabled = Convert.ToInt32(a["enabled"]) != 0 ? "Yes" : "No";
						alert.Type = Convert.ToInt32(a["type"]) == 2 ? "SQL Server performance condition alert" : "SQL Server event alert";
						m_alerts.Add(alert);
					}
				}
				return allowed;
			}
			finally
			{
				if (opened)
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// The pick lists and the values of a new job: owned by the login, enabled, in the default
		/// category, writing to the event log when it fails. Returns what ReadJobProperties does.
		/// </summary>
		public bool ReadNewJobProperties(SqlConnection con)
		{
			bool opened = ADOHelper.Open(con);
			try
			{
				bool allowed = ReadLists(con);
				m_name = m_discr = m_created = m_lastMod = m_lastEx = m_source = "";
				m_jobId = null;
				m_owner = m_oldOwner = ADOHelper.GetUserName(con);
				m_enabled = true;
				m_startStepId = m_loadedStart = 1;
				m_levels = new int[] { 0, 0, 0, 2, 0 };
				m_operatorOf = new string[] { "", "", "" };
				m_loadedSteps = 0;
				return allowed;
			}
			finally
			{
				if (opened)
				{
					con.Close();
				}
			}
		}

		/// <summary>
		/// Reads the lists both reads fill and empties what a read of the job fills; returns whether
		/// the login is sysadmin.
		/// </summary>
		private bool ReadLists(SqlConnection con)
		{
			m_con = con;
			m_server = new ShareProperties(con).ServerName;
			string login = ADOHelper.GetUserName(con);
			bool allowed = false;
			m_owners.Clear();
			foreach (DataRow r in Query(new SqlCommand("SELECT name, sysadmin FROM master.dbo.syslogins ORDER BY name", con)).Rows)
			{
				m_owners.Add(r["name"]);
				allowed |= String.Equals((string)r["name"], login, StringComparison.OrdinalIgnoreCase) && Convert.ToInt32(r["sysadmin"]) == 1;
			}
			DataTable categories = Query(Proc(con, "msdb.dbo.sp_help_category", "@class", "JOB", "@type", "LOCAL"));
			m_categories = Array.ConvertAll(categories.Select(), r => (string)r["name"]);
			DataRow[] uncategorized = categories.Select("category_id = 0");
			m_category = uncategorized.Length > 0 ? (string)uncategorized[0]["name"] : "";
			m_operators.Clear();
			m_operators.Add("<New operator...>");
			m_operators.AddRange(Names(con, "SELECT name FROM msdb.dbo.sysoperators ORDER BY name"));
			m_databases = Names(con, "SELECT name FROM master.dbo.sysdatabases ORDER BY name");
			m_remServers = Names(con, "SELECT srvname FROM master.dbo.sysservers WHERE srvid <> 0 ORDER BY srvname");
			m_subSys = new ArrayList();
			m_subSys.Add(new SubSystemInfo("TSQL"));
			foreach (string s in Names(con, "SELECT subsystem FROM msdb.dbo.syssubsystems ORDER BY subsystem_id"))
			{
				m_subSys.Add(new SubSystemInfo(s));
			}
			m_users.Clear();
			m_steps.Clear(); m_stepInfo.Clear(); m_schedules.Clear(); m_deletedSchedules.Clear(); m_alerts.Clear();
			m_history.Clear(); m_cycles.Clear(); m_unreach.Clear(); m_saveGeneral.Clear(); m_saveSteps.Clear();
			m_saveAlerts.Clear(); m_saveNotification.Clear();
			m_startStep = m_chSteps = "";
			return allowed;
		}

		/// <summary>Reads the job's steps as PL steps, noting those whose database is gone.</summary>
		private void ReadSteps(SqlConnection con)
		{
			DataRow[] rows = Query(Proc(con, "msdb.dbo.sp_help_jobstep", "@job_id", new Guid(m_jobId))).Select("", "step_id");
			JobStepInfo[] infos = Array.ConvertAll(rows, r => new JobStepInfo(Convert.ToInt32(r["step_id"]), (string)r["step_name"]));
			ArrayList gone = new ArrayList();
			foreach (JobStepInfo info in infos)
			{
				JobStep.JobStep step = new JobStep.JobStep(con, m_name, m_jobId, info.StepName, info.StepID, infos,
					m_databases, m_remServers, m_subSys, m_users);
				StepForJob row = new StepForJob(step, m_steps.Count + 1);
				row.LoadedId = info.StepID;
				m_steps.Add(row);
				if (step.SpecifiedDatabaseNotFound)
				{
					gone.Add(step.Name);
				}
			}
			m_loadedSteps = m_steps.Count;
			m_chSteps = String.Join(", ", (string[])gone.ToArray(typeof(string)));
			RefreshStartStep();
		}

		/// <summary>
		/// The job's history: each run's outcome (Id "0") followed by its steps as they ran, newest
		/// run first; the steps of a run still going come under an outcome "In progress".
		/// </summary>
		public void ReadJobHistory(SqlConnection con, string jobName)
		{
			DataTable t;
			bool opened = ADOHelper.Open(con);
			try
			{
				t = Query(Proc(con, "msdb.dbo.sp_help_jobhistory", "@job_name", jobName, "@mode", "FULL", "@oldest_first", 1));
			}
			finally
			{
				if (opened)
				{
					con.Close();
				}
			}
			m_history.Clear();
			ArrayList run = new ArrayList();
			foreach (DataRow r in t.Rows)
			{
				HistoryForJob h = new HistoryForJob();
				int step = Convert.ToInt32(r["step_id"]), status = Convert.ToInt32(r["run_status"]), d = Convert.ToInt32(r["run_duration"]);
				h.Id = step.ToString();
				h.Name = r["step_name"] as string ?? "";
				h.Status = status >= 0 && status <= 4 ? (JOBOUTCOME_TYPE)status : JOBOUTCOME_TYPE.Unknown;
				h.Result = Outcomes[(int)h.Status];
				h.RunAt = RunText(r["run_date"], r["run_time"], "");
				h.DurString = String.Format("{0:00}:{1:00}:{2:00}", d / 10000, d / 100 % 100, d % 100);
				h.Message = r["message"] as string ?? "";
				string[] kinds = { "E-mailed", "Net sent", "Paged" }, columns = { "operator_emailed", "operator_netsent", "operator_paged" };
				ArrayList sent = new ArrayList();
				for (int i = 0; i < 3; i++)
				{
					string op = r[columns[i]] as string;
					if (!String.IsNullOrEmpty(op))
					{
						sent.Add(kinds[i] + ": " + op);
						h.PictureIndex |= 1 << i;
					}
				}
				h.Notification = String.Join("; ", (string[])sent.ToArray(typeof(string)));
				run.Insert(step == 0 ? 0 : run.Count, h);
				if (step == 0)
				{
					m_history.InsertRange(0, run);
					run.Clear();
				}
			}
			if (run.Count > 0)
			{
				HistoryForJob h = new HistoryForJob();
				h.Id = "0";
				h.Name = "(Job outcome)";
				h.Status = JOBOUTCOME_TYPE.InProgress;
				h.Result = Outcomes[4];
				h.RunAt = ((HistoryForJob)run[0]).RunAt;
				h.DurString = h.Notification = "";
				h.Message = "The job is running.";
				run.Insert(0, h);
				m_history.InsertRange(0, run);
			}
		}

		/// <summary>The rows ReadJobHistory read (HistoryForJob).</summary>
		public ArrayList HistoryArray
		{
			get { return m_history; }
		}

		/// <summary>The names of the jobs in a category, on the connection of the last read.</summary>
		public ArrayList GetJobsInCategory(string category)
		{
			ArrayList names = new ArrayList();
			bool opened = ADOHelper.Open(m_con);
			try
			{
				foreach (DataRow r in Query(Proc(m_con, "msdb.dbo.sp_help_job", "@category_name", category)).Select("", "name"))
				{
					names.Add(r["name"]);
				}
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
			return names;
		}

		internal static SqlCommand Proc(SqlConnection con, string name, params object[] args)
		{
			SqlCommand cmd = new SqlCommand(name, con);
			cmd.CommandType = CommandType.StoredProcedure;
			for (int i = 0; i < args.Length; i += 2)
			{
				cmd.Parameters.AddWithValue((string)args[i], args[i + 1]);
			}
			return cmd;
		}

		internal static DataTable Query(SqlCommand cmd)
		{
			DataTable t = new DataTable();
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				t.Load(r);
			}
			return t;
		}

		internal static string[] Names(SqlConnection con, string sql)
		{
			return Array.ConvertAll(Query(new SqlCommand(sql, con)).Select(), r => (string)r[0]);
		}

		private static string Text(object date)
		{
			return date is DateTime ? DateTimeFormat.DateTimeToString((DateTime)date, DateFormat.Detailed) : "";
		}

		/// <summary>A run's msdb date (yyyymmdd) and time (hhmmss) after a prefix; "" for no date.</summary>
		private static string RunText(object date, object time, string prefix)
		{
			int d = Convert.ToInt32(date), t = Convert.ToInt32(time);
			return d <= 0 ? "" : prefix + Text(new DateTime(d / 10000, d / 100 % 100, d % 100, t / 10000, t / 100 % 100, t % 100));
		}

		#endregion

		#region Step operations

		/// <summary>Rebuilds JobStepInfo from the steps.</summary>
		public void RefreshStepInfo()
		{
			m_stepInfo.Clear();
			foreach (StepForJob s in m_steps)
			{
				m_stepInfo.Add(new JobStepInfo(s.Number, s.Name));
			}
		}

		/// <summary>
		/// Adds to JobStepInfo the step about to be made at stepNumber; the steps from there on
		/// move down one, as they will when it is added.
		/// </summary>
		public void AddNewToStepInfo(int stepNumber)
		{
			for (int i = 0; i < m_stepInfo.Count; i++)
			{
				JobStepInfo s = (JobStepInfo)m_stepInfo[i];
				if (s.StepID >= stepNumber)
				{
					m_stepInfo[i] = new JobStepInfo(s.StepID + 1, s.StepName);
				}
			}
			m_stepInfo.Insert(Math.Max(0, Math.Min(stepNumber - 1, m_stepInfo.Count)), new JobStepInfo(stepNumber, ""));
		}

		/// <summary>
		/// Takes the step dialog's result: a new step is inserted at stepNumber (the steps from there
		/// on, their go-to references and the start step move down one); an edited one (row) only
		/// updates the start step's text.
		/// </summary>
		public void ChangeStepOptins(JobStep.JobStep step, StepForJob row, bool isNew, int stepNumber)
		{
			if (isNew)
			{
				int at = Math.Max(1, Math.Min(stepNumber, m_steps.Count + 1));
				if (at <= m_steps.Count)
				{
					m_saveSteps["Order"] = true;
				}
				Renumber(n => n >= at ? n + 1 : n);
				m_startStepId = m_steps.Count == 0 ? 1 : m_startStepId >= at ? m_startStepId + 1 : m_startStepId;
				m_steps.Insert(at - 1, new StepForJob(step, at));
				Number();
			}
			RefreshStartStep();
		}

		/// <summary>
		/// Removes a step: the following ones move up, go-to references to it become quit actions,
		/// and the first step starts the job when it was the start step.
		/// </summary>
		public void RemoveStep(StepForJob row)
		{
			int at = row.Number;
			m_steps.Remove(row);
			m_saveSteps["Order"] = true;
			foreach (StepForJob s in m_steps)
			{
				JobStep.JobStep j = s.LinkToStep;
				if (j.OnSuccess == JOBSTEPACTION_TYPE.GoToJobStep && j.SuccessStep == at)
				{
					j.OnSuccess = JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling;
				}
				if (j.OnFail == JOBSTEPACTION_TYPE.GoToJobStep && j.FailStep == at)
				{
					j.OnFail = JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
				}
			}
			Renumber(n => n > at ? n - 1 : n);
			m_startStepId = m_startStepId == at ? 1 : m_startStepId > at ? m_startStepId - 1 : m_startStepId;
			Number();
			RefreshStartStep();
		}

		/// <summary>
		/// Swaps a step with its neighbour; go-to references follow the steps, the start step stays
		/// at its position.
		/// </summary>
		public void MoveStep(StepForJob moved, StepForJob neighbour)
		{
			int a = moved.Number, b = neighbour.Number;
			m_steps[a - 1] = neighbour;
			m_steps[b - 1] = moved;
			Renumber(n => n == a ? b : n == b ? a : n);
			m_saveSteps["Order"] = true;
			Number();
			RefreshStartStep();
		}

		private void Renumber(Func<int, int> map)
		{
			foreach (StepForJob s in m_steps)
			{
				JobStep.JobStep j = s.LinkToStep;
				if (j.OnSuccess == JOBSTEPACTION_TYPE.GoToJobStep)
				{
					j.SuccessStep = map(j.SuccessStep);
				}
				if (j.OnFail == JOBSTEPACTION_TYPE.GoToJobStep)
				{
					j.FailStep = map(j.FailStep);
				}
			}
		}

		private void Number()
		{
			for (int i = 0; i < m_steps.Count; i++)
			{
				((StepForJob)m_steps[i]).Number = i + 1;
			}
		}

		private void RefreshStartStep()
		{
			m_startStep = m_startStepId >= 1 && m_startStepId <= m_steps.Count
				? String.Format("[{0}]: {1}", m_startStepId, ((StepForJob)m_steps[m_startStepId - 1]).Name) : "";
		}

		#endregion

		#region Schedule and alert operations

		/// <summary>Adds a schedule made in the schedule dialog; an edited one is already in place.</summary>
		public void ChangeScheduleOptions(ScheduleForJob schedule)
		{
			if (!m_schedules.Contains(schedule))
			{
				m_schedules.Add(schedule);
			}
		}

		/// <summary>Removes a schedule; one the server has is deleted on save.</summary>
		public void RemoveSchedule(ScheduleForJob schedule)
		{
			m_schedules.Remove(schedule);
			if (!schedule.LinkToSchedule.IsNewSchedule)
			{
				m_deletedSchedules.Add(schedule.LinkToSchedule);
			}
		}

		/// <summary>Removes an alert row; the UI records its detaching in SaveAlerts.</summary>
		public void RemoveAlert(AlertForJob alert)
		{
			m_alerts.Remove(alert);
		}

		#endregion

		#region Warnings

		/// <summary>
		/// Fills WarCycles and WarUnreachSteps; false when either has entries or the last step
		/// does not quit the job both on success and on failure.
		/// </summary>
		public bool FindWarnings()
		{
			m_cycles.Clear();
			m_unreach.Clear();
			int count = m_steps.Count;
			if (count == 0)
			{
				return true;
			}
			int[] state = new int[count + 1];
			Visit(Math.Max(1, Math.Min(m_startStepId, count)), state, false);
			for (int i = 1; i <= count; i++)
			{
				if (state[i] == 0)
				{
					m_unreach[i] = Step(i).Name;
				}
			}
			state = new int[count + 1];
			for (int i = 1; i <= count; i++)
			{
				if (state[i] == 0)
				{
					Visit(i, state, true);
				}
			}
			return m_cycles.Count == 0 && m_unreach.Count == 0 && FailActionLastStepOK() && SuccActionLastStepOK();
		}

		/// <summary>
		/// Depth-first walk of the steps a step leads to (state 1 while on the path, 2 after);
		/// with cycles, a step leading back to one on the path is a cycle.
		/// </summary>
		private void Visit(int id, int[] state, bool cycles)
		{
			state[id] = 1;
			foreach (int next in Targets(id))
			{
				if (state[next] == 1 && cycles)
				{
					ErrorForJob e = new ErrorForJob();
					e.FirstStepId = next;
					e.FistStepName = Step(next).Name;
					e.SecondStepId = id;
					e.SecondStepName = Step(id).Name;
					m_cycles.Add(e);
				}
				else if (state[next] == 0)
				{
					Visit(next, state, cycles);
				}
			}
			state[id] = 2;
		}

		/// <summary>The steps a step goes to on success or failure.</summary>
		private ArrayList Targets(int id)
		{
			ArrayList targets = new ArrayList();
			JobStep.JobStep s = Step(id);
			JOBSTEPACTION_TYPE[] actions = { s.OnSuccess, s.OnFail };
			int[] steps = { s.SuccessStep, s.FailStep };
			for (int i = 0; i < 2; i++)
			{
				int next = actions[i] == JOBSTEPACTION_TYPE.GoToNextStep ? id + 1 : actions[i] == JOBSTEPACTION_TYPE.GoToJobStep ? steps[i] : 0;
				if (next >= 1 && next <= m_steps.Count && next != id && !targets.Contains(next))
				{
					targets.Add(next);
				}
			}
			return targets;
		}

		private JobStep.JobStep Step(int id)
		{
			return ((StepForJob)m_steps[id - 1]).LinkToStep;
		}

		private static bool Quits(JOBSTEPACTION_TYPE action)
		{
			return action == JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling || action == JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
		}

		/// <summary>The last step quits the job when it fails (true when there is no step).</summary>
		public bool FailActionLastStepOK()
		{
			return m_steps.Count == 0 || Quits(Step(m_steps.Count).OnFail);
		}

		public bool SuccActionLastStepOK()
		{
			return m_steps.Count == 0 || Quits(Step(m_steps.Count).OnSuccess);
		}

		/// <summary>Makes the last step quit the job reporting success on success and failure on failure.</summary>
		public void SetLastStepTypeQuit()
		{
			if (!SuccActionLastStepOK())
			{
				Step(m_steps.Count).OnSuccess = JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling;
			}
			if (!FailActionLastStepOK())
			{
				Step(m_steps.Count).OnFail = JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
			}
		}

		#endregion

		#region Saving

		/// <summary>
		/// Saves the pending changes (a new job when isNew), reporting progress after each call. The
		/// calls run one after another: a failure leaves those before it done.
		/// </summary>
		public void SaveChanges(SqlConnection con, bool isNew)
		{
			ArrayList calls = Calls(isNew);
			bool opened = ADOHelper.Open(con);
			try
			{
				for (int i = 0; i < calls.Count; i++)
				{
					((ProcedureCall)calls[i]).Execute(con);
					ProgBarHandler h = ProgressBarMoving;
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
					con.Close();
				}
			}
		}

		/// <summary>The T-SQL of what SaveChanges would run; null when there is nothing to save.</summary>
		public string GenerateScript(bool isNew)
		{
			ArrayList calls = Calls(isNew);
			return calls.Count == 0 ? null : ProcedureCall.Script(calls);
		}

		/// <summary>
		/// The calls of a save: the job's own values, the steps, the start step, the schedules, the
		/// job server of a new job and the alert links. Steps removed, inserted or moved in an
		/// existing job are saved by deleting its steps and adding them all again in their order.
		/// </summary>
		private ArrayList Calls(bool isNew)
		{
			ArrayList calls = new ArrayList();
			string name = m_saveGeneral.Contains("N") ? (string)m_saveGeneral["N"] : m_name;
			ProcedureCall job = new ProcedureCall(isNew ? "msdb.dbo.sp_add_job" : "msdb.dbo.sp_update_job").Add("@job_name", isNew ? name : m_name);
			bool changed = isNew;
			if (!isNew && name != m_name)
			{
				job.Add("@new_name", name);
				changed = true;
			}
			string[] general = { "E", "@enabled", "D", "@description", "C", "@category_name" };
			for (int i = 0; i < general.Length; i += 2)
			{
				if (m_saveGeneral.Contains(general[i]))
				{
					object v = m_saveGeneral[general[i]];
					job.Add(general[i + 1], v is bool ? ((bool)v ? 1 : 0) : v);
					changed = true;
				}
			}
			if (!String.IsNullOrEmpty(m_owner) && m_owner != m_oldOwner)
			{
				job.Add("@owner_login_name", m_owner);
				changed = true;
			}
			for (int i = 0; i < s_notify.Length; i += 4)
			{
				string op = m_saveNotification[s_notify[i]] as string, level = m_saveNotification[s_notify[i + 2]] as string;
				if (op != null)
				{
					job.Add(s_notify[i + 1], op);
				}
				if (op == "" || level != null)
				{
					job.Add(s_notify[i + 3], op == "" ? 0 : Array.IndexOf(s_when, level) + 1);
				}
				changed |= op != null || level != null;
			}
			if (changed)
			{
				calls.Add(job);
			}
			bool rebuild = false;
			for (int i = 0; i < m_steps.Count && !isNew; i++)
			{
				rebuild |= ((StepForJob)m_steps[i]).LoadedId != (i < m_loadedSteps ? i + 1 : 0);
			}
			rebuild |= m_steps.Count < m_loadedSteps;
			for (int id = rebuild ? m_loadedSteps : 0; id >= 1; id--)
			{
				calls.Add(new ProcedureCall("msdb.dbo.sp_delete_jobstep").Add("@job_name", name).Add("@step_id", id));
			}
			foreach (StepForJob s in m_steps)
			{
				calls.AddRange(s.LinkToStep.SaveCalls(name, rebuild));
			}
			if (m_steps.Count > 0 && (rebuild || m_startStepId != m_loadedStart))
			{
				calls.Add(new ProcedureCall("msdb.dbo.sp_update_job").Add("@job_name", name).Add("@start_step_id", m_startStepId));
			}
			foreach (ScheduleADOProperties s in m_deletedSchedules)
			{
				calls.Add(s.DeleteCall(name));
			}
			foreach (ScheduleForJob s in m_schedules)
			{
				calls.AddRange(s.LinkToSchedule.SaveCalls(name));
			}
			if (isNew)
			{
				calls.Add(new ProcedureCall("msdb.dbo.sp_add_jobserver").Add("@job_name", name).Add("@server_name", "(local)"));
			}
			ArrayList alerts = new ArrayList(m_saveAlerts.Keys);
			alerts.Sort();
			foreach (string alert in alerts)
			{
				ProcedureCall link = new ProcedureCall("msdb.dbo.sp_update_alert").Add("@name", alert);
				calls.Add((bool)m_saveAlerts[alert] ? link.Add("@job_name", name) : link.Add("@job_id", Guid.Empty));
			}
			return calls;
		}

		#endregion
	}
}
