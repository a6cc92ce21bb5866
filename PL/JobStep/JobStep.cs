using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
	/// <summary>
	/// One step of a SQL Server Agent job: its values, the lists its dialog offers, and its save
	/// through msdb's sp_add_jobstep and sp_update_jobstep.
	/// </summary>
	public class JobStep
	{
		public delegate bool SyntaxCheckErrorHandler(ApplyResult arg);

		/// <summary>The editable values of a step, as sysjobsteps holds them.</summary>
		private class Values
		{
			public string Name = "", Type = "TSQL", Command, DatabaseName = "master", ScriptType, DatabaseUserName;
			public string ServerName, OutputFileName;
			public int SuccessCode, Flags, RetryAttempts, RetryInterval, SuccessStep, FailStep;
			public JOBSTEPACTION_TYPE OnSuccess = JOBSTEPACTION_TYPE.GoToNextStep;
			public JOBSTEPACTION_TYPE OnFail = JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;

			public Values Copy()
			{
				return (Values)MemberwiseClone();
			}
		}

		private const string UsersQuery = "SELECT name FROM dbo.sysusers WHERE issqluser = 1 OR isntuser = 1 ORDER BY name";

		private SqlConnection m_con;
		private string m_jobName;
		private string m_jobId;
		private int m_id;
		private bool m_isNew;
		private bool m_ownSteps;
		private Values m_values = new Values();
		private Values m_loaded;
		private Values m_snapshot;
		private string[] m_databases;
		private string[] m_remoteServers;
		private string[] m_users;
		private ArrayList m_subSystems;
		private JobStepInfo[] m_steps = new JobStepInfo[0];
		private Hashtable m_userLists;
		private bool m_databaseNotFound;
		private string m_checked;
		private bool m_parseWaived;
		private string m_checkSQLSyntaxData = "";

		public event ProgressBarMoveHandler OnUpdateProgress;
		public event ApplyHandler OnApplySuccessful;
		public event ApplyHandler OnApplyError;
		public event ApplyHandler OnCheckSyntaxEnd;
		public event SyntaxCheckErrorHandler OnSyntaxCheckError;

		/// <summary>
		/// The step of a job by name, or a new step of that job (stepName is then ignored).
		/// </summary>
		public JobStep(SqlConnection con, string jobName, string stepName, bool isNew)
			: this(con, jobName, null, isNew ? "" : stepName, 0, null, null, null, null, null)
		{
		}

		/// <summary>
		/// The step of a job by id, or a new step of that job.
		/// </summary>
		public JobStep(SqlConnection con, string jobName, int stepId, bool isNew)
			: this(con, jobName, null, isNew ? "" : null, stepId, null, null, null, null, null)
		{
		}

		/// <summary>
		/// A step of the job dialog: new when stepName is empty (numbered stepId), otherwise read by
		/// name. The lists are the job's; a null one is read from the server, and userLists (users
		/// by database) is filled as users are read.
		/// </summary>
		public JobStep(SqlConnection con, string jobName, string jobId, string stepName, int stepId, JobStepInfo[] steps,
			string[] databases, string[] remoteServers, ArrayList subSystems, Hashtable userLists)
		{
			m_con = con;
			m_jobName = jobName;
			m_jobId = jobId;
			m_isNew = stepName == String.Empty;
			m_id = stepId;
			m_ownSteps = steps == null;
			m_steps = steps ?? m_steps;
			m_databases = databases;
			m_remoteServers = remoteServers;
			m_subSystems = subSystems;
			m_userLists = userLists ?? new Hashtable(StringComparer.OrdinalIgnoreCase);
			Load(stepName);
		}

		#region Properties

		public string Name
		{
			get { return m_values.Name; }
			set { m_values.Name = value ?? ""; }
		}

		/// <summary>The step_id; for a new step the one it is added as.</summary>
		public int ID
		{
			get { return m_id; }
			internal set { m_id = value; }
		}

		/// <summary>The subsystem as msdb names it.</summary>
		public string Type
		{
			get { return m_values.Type; }
			set { m_values.Type = value ?? "TSQL"; }
		}

		public string Command
		{
			get { return m_values.Command; }
			set { m_values.Command = value; }
		}

		public string DatabaseName
		{
			get { return m_values.DatabaseName; }
			set { m_values.DatabaseName = value; }
		}

		/// <summary>The language of an ActiveScripting step (msdb keeps it in database_name).</summary>
		public string ScriptType
		{
			get { return m_values.ScriptType; }
			set { m_values.ScriptType = value; }
		}

		public int SuccessCode
		{
			get { return m_values.SuccessCode; }
			set { m_values.SuccessCode = value; }
		}

		public string DatabaseUserName
		{
			get { return m_values.DatabaseUserName; }
			set { m_values.DatabaseUserName = value; }
		}

		/// <summary>The queue reader's server.</summary>
		public string ServerName
		{
			get { return m_values.ServerName; }
			set { m_values.ServerName = value; }
		}

		public string OutputFileName
		{
			get { return m_values.OutputFileName; }
			set { m_values.OutputFileName = value; }
		}

		/// <summary>The output file is overwritten (flags without 2, append).</summary>
		public bool FileOverWriteMode
		{
			get { return (m_values.Flags & 2) == 0; }
			set { m_values.Flags = value ? m_values.Flags & ~2 : m_values.Flags | 2; }
		}

		/// <summary>T-SQL output goes to the step history (flags 4).</summary>
		public bool AppendOutputToStepHistory
		{
			get { return (m_values.Flags & 4) != 0; }
			set { m_values.Flags = value ? m_values.Flags | 4 : m_values.Flags & ~4; }
		}

		public int RetryAttempts
		{
			get { return m_values.RetryAttempts; }
			set { m_values.RetryAttempts = value; }
		}

		/// <summary>Minutes between retries.</summary>
		public int RetryInterval
		{
			get { return m_values.RetryInterval; }
			set { m_values.RetryInterval = value; }
		}

		public JOBSTEPACTION_TYPE OnSuccess
		{
			get { return m_values.OnSuccess; }
			set { m_values.OnSuccess = value; }
		}

		public JOBSTEPACTION_TYPE OnFail
		{
			get { return m_values.OnFail; }
			set { m_values.OnFail = value; }
		}

		public int SuccessStep
		{
			get { return m_values.SuccessStep; }
			set { m_values.SuccessStep = value; }
		}

		public int FailStep
		{
			get { return m_values.FailStep; }
			set { m_values.FailStep = value; }
		}

		public string[] Databases
		{
			get { return m_databases; }
		}

		/// <summary>The subsystems (SubSystemInfo), T-SQL first.</summary>
		public ArrayList SubSystems
		{
			get { return m_subSystems; }
		}

		/// <summary>The steps of the job, by step_id.</summary>
		public JobStepInfo[] Steps
		{
			get { return m_steps; }
			set { m_steps = value ?? new JobStepInfo[0]; }
		}

		public string[] RemoteServers
		{
			get { return m_remoteServers; }
		}

		/// <summary>The users of DatabaseName, or null when they are not known.</summary>
		public string[] DatabaseUsers
		{
			get { return m_users; }
		}

		/// <summary>The T-SQL step's stored database is not on the server.</summary>
		public bool SpecifiedDatabaseNotFound
		{
			get { return m_databaseNotFound; }
		}

		/// <summary>
		/// A T-SQL or ActiveX command that has not passed a check since it changed; setting false
		/// accepts it unchecked.
		/// </summary>
		public bool NeedParseSQL
		{
			get
			{
				SubSystemType type = new SubSystemInfo(Type).Type;
				return (type == SubSystemType.TransactSql || type == SubSystemType.ActiveX) && !m_parseWaived
					&& CheckKey(Type, Command) != m_checked;
			}
			set
			{
				m_parseWaived = !value;
				if (value)
				{
					m_checked = null;
				}
			}
		}

		/// <summary>The text CheckSQLSyntax and ApplyingChanges parse.</summary>
		public string CheckSQLSyntaxData
		{
			get { return m_checkSQLSyntaxData; }
			set { m_checkSQLSyntaxData = value ?? ""; }
		}

		internal bool IsNew
		{
			get { return m_isNew; }
		}

		private bool IsTransactSql
		{
			get { return new SubSystemInfo(Type).Type == SubSystemType.TransactSql; }
		}

		#endregion

		#region Loading

		/// <summary>
		/// Reads the lists not given and, for an existing step, the step by name (or by ID when
		/// name is null), then the users of its database.
		/// </summary>
		private void Load(string name)
		{
			bool opened = ADOHelper.Open(m_con);
			try
			{
				if (m_databases == null)
				{
					m_databases = ReadList("SELECT name FROM master.dbo.sysdatabases ORDER BY name");
				}
				if (m_remoteServers == null)
				{
					m_remoteServers = ReadList("SELECT srvname FROM master.dbo.sysservers WHERE srvid <> 0 ORDER BY srvname");
				}
				if (m_subSystems == null)
				{
					m_subSystems = new ArrayList();
					m_subSystems.Add(new SubSystemInfo("TSQL"));
					foreach (string s in ReadList("SELECT subsystem FROM msdb.dbo.syssubsystems ORDER BY subsystem_id"))
					{
						m_subSystems.Add(new SubSystemInfo(s));
					}
				}
				DataRow[] rows = m_ownSteps || !m_isNew ? ReadSteps() : new DataRow[0];
				if (m_ownSteps)
				{
					m_steps = new JobStepInfo[rows.Length];
					for (int i = 0; i < rows.Length; i++)
					{
						m_steps[i] = new JobStepInfo(Convert.ToInt32(rows[i]["step_id"]), (string)rows[i]["step_name"]);
					}
				}
				if (m_isNew)
				{
					if (m_ownSteps)
					{
						m_id = m_steps.Length == 0 ? 1 : m_steps[m_steps.Length - 1].StepID + 1;
					}
				}
				else
				{
					DataRow row = Array.Find(rows, r => name != null
						? String.Equals((string)r["step_name"], name, StringComparison.OrdinalIgnoreCase)
						: Convert.ToInt32(r["step_id"]) == m_id);
					if (row == null)
					{
						throw new PLException("The job step '" + (name ?? m_id.ToString()) + "' of the job '" + m_jobName + "' does not exist.", false);
					}
					m_id = Convert.ToInt32(row["step_id"]);
					m_loaded = FromRow(row);
					m_values = m_loaded.Copy();
				}
				m_checked = m_isNew ? null : CheckKey(Type, Command);
				m_parseWaived = false;
				m_databaseNotFound = IsTransactSql && DatabaseName != null && Array.IndexOf(m_databases, DatabaseName) < 0;
				if (!SetUserNamesIfExists())
				{
					LoadUsers();
				}
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
		}

		private Values FromRow(DataRow r)
		{
			Values v = new Values();
			v.Name = (string)r["step_name"];
			v.Type = (string)r["subsystem"];
			foreach (SubSystemInfo s in m_subSystems)
			{
				if (String.Equals(s.SubSystemName, v.Type, StringComparison.OrdinalIgnoreCase))
				{
					v.Type = s.SubSystemName;
				}
			}
			v.Command = r["command"] as string;
			v.DatabaseName = r["database_name"] as string;
			if (new SubSystemInfo(v.Type).Type == SubSystemType.ActiveX)
			{
				v.ScriptType = v.DatabaseName;
				v.DatabaseName = null;
			}
			v.DatabaseUserName = r["database_user_name"] as string;
			v.ServerName = r["server"] as string;
			v.OutputFileName = r["output_file_name"] as string;
			v.SuccessCode = Convert.ToInt32(r["cmdexec_success_code"]);
			v.Flags = Convert.ToInt32(r["flags"]);
			v.RetryAttempts = Convert.ToInt32(r["retry_attempts"]);
			v.RetryInterval = Convert.ToInt32(r["retry_interval"]);
			v.OnSuccess = (JOBSTEPACTION_TYPE)Convert.ToInt32(r["on_success_action"]);
			v.SuccessStep = Convert.ToInt32(r["on_success_step_id"]);
			v.OnFail = (JOBSTEPACTION_TYPE)Convert.ToInt32(r["on_fail_action"]);
			v.FailStep = Convert.ToInt32(r["on_fail_step_id"]);
			return v;
		}

		/// <summary>The steps of the job, as sp_help_jobstep gives them.</summary>
		private DataRow[] ReadSteps()
		{
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_help_jobstep", m_con);
			cmd.CommandType = CommandType.StoredProcedure;
			if (String.IsNullOrEmpty(m_jobId))
			{
				cmd.Parameters.AddWithValue("@job_name", m_jobName);
			}
			else
			{
				cmd.Parameters.AddWithValue("@job_id", new Guid(m_jobId));
			}
			DataTable t = new DataTable();
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				t.Load(r);
			}
			return t.Select("", "step_id");
		}

		private string[] ReadList(string sql)
		{
			ArrayList list = new ArrayList();
			using (SqlDataReader r = new SqlCommand(sql, m_con).ExecuteReader())
			{
				while (r.Read())
				{
					list.Add(r.GetString(0));
				}
			}
			return (string[])list.ToArray(typeof(string));
		}

		/// <summary>Reads the users of DatabaseName in that database, on an open connection.</summary>
		private void LoadUsers()
		{
			string db = DatabaseName;
			m_users = null;
			if (String.IsNullOrEmpty(db) || Array.IndexOf(m_databases, db) < 0)
			{
				return;
			}
			string current = m_con.Database;
			m_con.ChangeDatabase(db);
			try
			{
				m_users = ReadList(UsersQuery);
			}
			finally
			{
				m_con.ChangeDatabase(current);
			}
			m_userLists[db] = m_users;
		}

		public void ReloadJobStep(string stepName)
		{
			m_databases = null;
			m_remoteServers = null;
			m_subSystems = null;
			m_userLists.Clear();
			if (stepName != String.Empty)
			{
				m_isNew = false;
			}
			if (m_isNew)
			{
				m_values = new Values();
			}
			Load(stepName == String.Empty ? null : stepName);
		}

		/// <summary>Sets DatabaseUsers from the users already read for DatabaseName.</summary>
		public bool SetUserNamesIfExists()
		{
			string db = DatabaseName;
			if (db == null || !m_userLists.ContainsKey(db))
			{
				return false;
			}
			m_users = (string[])m_userLists[db];
			return true;
		}

		/// <summary>Worker thread: reads the users of DatabaseName.</summary>
		public void LoadUserNamesForDatabase()
		{
			try
			{
				bool opened = ADOHelper.Open(m_con);
				try
				{
					LoadUsers();
				}
				finally
				{
					if (opened)
					{
						m_con.Close();
					}
				}
				Raise(OnApplySuccessful, new ApplyResult(CurrentThreadOperation.UserNamesLoaded));
			}
			catch (ThreadAbortException)
			{
				Raise(OnApplyError, Aborted(CurrentThreadOperation.UserNamesLoaded));
			}
			catch (Exception e)
			{
				m_users = null;
				Raise(OnApplyError, Failed(CurrentThreadOperation.UserNamesLoaded, e));
			}
		}

		#endregion

		#region Changes

		public void MakePropertiesSnapShot()
		{
			m_snapshot = m_values.Copy();
			m_parseWaived = false;
		}

		public void RevertPropertiesSnapShot()
		{
			if (m_snapshot == null)
			{
				throw new PLException("The job step has no snapshot to go back to.", false);
			}
			m_values = m_snapshot.Copy();
			if (!SetUserNamesIfExists())
			{
				m_users = null;
			}
		}

		/// <summary>A new step, or one whose values differ from those read.</summary>
		public bool IsChangesWereMade()
		{
			return SaveCalls(m_jobName, false).Length > 0;
		}

		/// <summary>
		/// The parameters of sp_add_jobstep and sp_update_jobstep for the values, in pairs.
		/// </summary>
		private static object[] Parameters(Values v)
		{
			bool activeX = new SubSystemInfo(v.Type).Type == SubSystemType.ActiveX;
			return new object[] {
				"@step_name", v.Name, "@subsystem", v.Type, "@command", v.Command,
				"@cmdexec_success_code", v.SuccessCode,
				"@on_success_action", (int)v.OnSuccess,
				"@on_success_step_id", v.OnSuccess == JOBSTEPACTION_TYPE.GoToJobStep ? v.SuccessStep : 0,
				"@on_fail_action", (int)v.OnFail,
				"@on_fail_step_id", v.OnFail == JOBSTEPACTION_TYPE.GoToJobStep ? v.FailStep : 0,
				"@server", v.ServerName, "@database_name", activeX ? v.ScriptType : v.DatabaseName,
				"@database_user_name", v.DatabaseUserName, "@retry_attempts", v.RetryAttempts,
				"@retry_interval", v.RetryInterval, "@output_file_name", v.OutputFileName, "@flags", v.Flags };
		}

		/// <summary>
		/// The calls that save this step in the job: sp_add_jobstep for a new step (or when asNew),
		/// sp_update_jobstep with the changed values otherwise; none when nothing changed.
		/// </summary>
		internal ProcedureCall[] SaveCalls(string jobName, bool asNew)
		{
			bool add = m_isNew || asNew;
			ProcedureCall call = new ProcedureCall(add ? "msdb.dbo.sp_add_jobstep" : "msdb.dbo.sp_update_jobstep");
			call.Add("@job_name", jobName).Add("@step_id", m_id);
			object[] now = Parameters(m_values);
			object[] old = add ? null : Parameters(m_loaded);
			bool changed = add;
			for (int i = 0; i < now.Length; i += 2)
			{
				if (add ? now[i + 1] != null : !Object.Equals(now[i + 1], old[i + 1]))
				{
					// sp_update_jobstep keeps a value passed as NULL and clears one passed as ''.
					call.Add((string)now[i], now[i + 1] ?? "");
					changed = true;
				}
			}
			return changed ? new ProcedureCall[] { call } : new ProcedureCall[0];
		}

		/// <summary>The step has been saved: its values are now the stored ones.</summary>
		internal void Saved()
		{
			m_isNew = false;
			m_loaded = m_values.Copy();
		}

		/// <summary>
		/// The T-SQL of the save, or null when nothing changed. addGo ends each call with GO;
		/// asNewStep scripts the step as added; jobName is the job named (null: this step's job).
		/// </summary>
		public string GenerateScript(bool addGo, bool asNewStep, string jobName)
		{
			ProcedureCall[] calls = SaveCalls(jobName ?? m_jobName, asNewStep);
			if (calls.Length == 0)
			{
				return null;
			}
			return addGo ? ProcedureCall.Script(calls) : String.Join("\r\n", Array.ConvertAll(calls, c => c.ToString()));
		}

		/// <summary>
		/// Worker thread: checks the syntax first when NeedParseSQL is set for a T-SQL step (a
		/// failure is saved only when OnSyntaxCheckError says so), then adds or updates the step.
		/// </summary>
		public void ApplyingChanges()
		{
			try
			{
				Progress(10);
				bool opened = ADOHelper.Open(m_con);
				try
				{
					if (NeedParseSQL && IsTransactSql)
					{
						ApplyResult bad = new ApplyResult(CurrentThreadOperation.SQLSyntaxBad);
						bad.Message = Parse(m_checkSQLSyntaxData);
						SyntaxCheckErrorHandler ask = OnSyntaxCheckError;
						if (bad.Message != "" && (ask == null || !ask(bad)))
						{
							Raise(OnApplyError, bad);
							return;
						}
						Progress(40);
					}
					foreach (ProcedureCall call in SaveCalls(m_jobName, false))
					{
						call.Execute(m_con);
					}
					Saved();
				}
				finally
				{
					if (opened)
					{
						m_con.Close();
					}
				}
				Progress(100);
				Raise(OnApplySuccessful, new ApplyResult(CurrentThreadOperation.SaveSucceed));
			}
			catch (ThreadAbortException)
			{
				Raise(OnApplyError, Aborted(CurrentThreadOperation.Save));
			}
			catch (Exception e)
			{
				Raise(OnApplyError, Failed(CurrentThreadOperation.Save, e));
			}
		}

		#endregion

		#region Syntax checks

		/// <summary>
		/// Worker thread: the server parses CheckSQLSyntaxData in the step's database; the result's
		/// Message is "" when it passes. Steps other than T-SQL pass here.
		/// </summary>
		public void CheckSQLSyntax()
		{
			string message = "";
			try
			{
				if (IsTransactSql)
				{
					bool opened = ADOHelper.Open(m_con);
					try
					{
						message = Parse(m_checkSQLSyntaxData);
					}
					finally
					{
						if (opened)
						{
							m_con.Close();
						}
					}
				}
			}
			catch (ThreadAbortException)
			{
				Raise(OnCheckSyntaxEnd, Aborted(CurrentThreadOperation.SQLSyntaxBad));
				return;
			}
			catch (Exception e)
			{
				message = Message(e);
			}
			ApplyResult result = new ApplyResult(message == "" ? CurrentThreadOperation.Nothing : CurrentThreadOperation.SQLSyntaxBad);
			result.Message = message;
			Raise(OnCheckSyntaxEnd, result);
		}

		/// <summary>
		/// Parses the batches of a script (split at GO lines) under SET PARSEONLY in DatabaseName;
		/// returns "" or the errors with their lines in the script.
		/// </summary>
		private string Parse(string script)
		{
			string current = m_con.Database;
			if (!String.IsNullOrEmpty(DatabaseName))
			{
				m_con.ChangeDatabase(DatabaseName);
			}
			try
			{
				StringBuilder batch = new StringBuilder();
				int first = 1, line = 0;
				foreach (string text in (script + "\nGO").Split('\n'))
				{
					line++;
					if (!Regex.IsMatch(text, @"^\s*GO\s*$", RegexOptions.IgnoreCase))
					{
						batch.Append(text).Append('\n');
						continue;
					}
					if (batch.ToString().Trim() != String.Empty)
					{
						try
						{
							new SqlCommand("SET PARSEONLY ON;" + batch + "\r\nSET PARSEONLY OFF", m_con).ExecuteNonQuery();
						}
						catch (SqlException e)
						{
							StringBuilder message = new StringBuilder();
							foreach (SqlError error in e.Errors)
							{
								message.Append("Line ").Append(first + error.LineNumber - 1).Append(": ").Append(error.Message).Append('\n');
							}
							return message.ToString().TrimEnd();
						}
					}
					batch.Length = 0;
					first = line + 1;
				}
			}
			finally
			{
				m_con.ChangeDatabase(current);
			}
			m_checked = CheckKey(Type, script);
			return "";
		}

		/// <summary>The subsystem and command that NeedParseSQL compares.</summary>
		private static string CheckKey(string type, string command)
		{
			return type.ToUpperInvariant() + "\n" + (command ?? "").Trim();
		}

		/// <summary>
		/// Checks an ActiveX script with the Windows Script engine of its language, without running
		/// it. cannotLoadEngine where no such engine can be loaded (as on Mono).
		/// </summary>
		public ActiveXParseResult CheckActiveXScriptSyntax(string language, string script, out string error)
		{
			ActiveXParseResult result = ActiveScriptParser.Check(language, script, out error);
			if (result == ActiveXParseResult.scriptOK)
			{
				m_checked = CheckKey("ActiveScripting", script);
			}
			return result;
		}

		#endregion

		#region Events

		private void Progress(int position)
		{
			ProgressBarMoveHandler h = OnUpdateProgress;
			if (h != null)
			{
				h(new ProgressBarMoveEventArgs(position));
			}
		}

		private static void Raise(ApplyHandler handler, ApplyResult result)
		{
			if (handler != null)
			{
				handler(result);
			}
		}

		private static ApplyResult Aborted(CurrentThreadOperation op)
		{
			ApplyResult r = new ApplyResult(op);
			r.Aborted = true;
			r.Message = "The operation was stopped.";
			return r;
		}

		private static ApplyResult Failed(CurrentThreadOperation op, Exception e)
		{
			ApplyResult r = new ApplyResult(op);
			r.Message = Message(e);
			r.ShowException = !(e is SqlException || e is PLException);
			r.InnerException = e;
			return r;
		}

		/// <summary>The messages of the server's errors, each once, or the exception's message.</summary>
		private static string Message(Exception e)
		{
			SqlException sql = e as SqlException;
			if (sql == null)
			{
				return e.Message;
			}
			ArrayList lines = new ArrayList();
			foreach (SqlError error in sql.Errors)
			{
				if (!lines.Contains(error.Message))
				{
					lines.Add(error.Message);
				}
			}
			return String.Join("\n", (string[])lines.ToArray(typeof(string)));
		}

		#endregion
	}
}
