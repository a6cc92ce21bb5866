using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties
{
	/// <summary>
	/// One SQL Server Agent alert, its operator notifications and the lists its dialog offers.
	/// </summary>
	public class AlertProperties
	{
		/// <summary>
		/// The settings an apply writes: one copy as loaded, one as edited.
		/// </summary>
		private class Values
		{
			public string Name = string.Empty, DatabaseName, Keyword, PerformanceCondition, JobName, NotificationMessage;
			public bool Enabled = true;
			public int MessageID, Severity, Delay;
			// SQL Server's default for @include_event_description_in: e-mail and net send.
			public OperatorNotifyType Include = OperatorNotifyType.Email | OperatorNotifyType.NetSend;

			public Values Copy()
			{
				return (Values)MemberwiseClone();
			}
		}

		private SqlConnection m_con;
		private Values m_init, m_cur;
		private bool m_new, m_resetCounter, m_makeLogged;
		private int m_id, m_occurrenceCount;
		private DateTime m_lastOccurrence, m_lastResponse, m_countReset;
		private ArrayList m_databases, m_jobs, m_notify;
		private DataTable m_perfNames;

		public event ApplyHandler OnApplyError;
		public event ApplyHandler OnApplySuccessful;
		public event ProgressBarMoveHandler OnUpdateProgress;

		/// <summary>
		/// Loads the alert of that name; an empty name is a new alert.
		/// </summary>
		public AlertProperties(SqlConnection con, string alertName, bool showAlertsCombo)
		{
			m_con = con;
			Load(alertName, 0);
		}

		public AlertProperties(SqlConnection con, int alertId, bool showAlertsCombo)
		{
			m_con = con;
			Load(null, alertId);
		}

		#region Properties
		public string Name
		{
			get { return m_cur.Name; }
			set { m_cur.Name = value; }
		}

		public int ID
		{
			get { return m_id; }
		}

		public bool Enabled
		{
			get { return m_cur.Enabled; }
			set { m_cur.Enabled = value; }
		}

		public ArrayList DatabaseNames
		{
			get { return m_databases; }
		}

		/// <summary>
		/// null for all databases.
		/// </summary>
		public string DatabaseName
		{
			get { return m_cur.DatabaseName; }
			set { m_cur.DatabaseName = Null(value); }
		}

		public int MessageID
		{
			get { return m_cur.MessageID; }
			set { m_cur.MessageID = value; }
		}

		public int Severity
		{
			get { return m_cur.Severity; }
			set { m_cur.Severity = value; }
		}

		public string EventDescriptionKeyword
		{
			get { return m_cur.Keyword; }
			set { m_cur.Keyword = Null(value); }
		}

		/// <summary>
		/// object|counter|instance|comparator|value, or null for an event alert.
		/// </summary>
		public string PerformanceCondition
		{
			get { return m_cur.PerformanceCondition; }
			set { m_cur.PerformanceCondition = Null(value); }
		}

		/// <summary>
		/// object_name, counter_name and instance_name of the server's counters, ordered by object.
		/// </summary>
		public DataTable PerformanceNames
		{
			get { return m_perfNames; }
		}

		/// <summary>
		/// One SendAlertTo per operator with its channels for this alert.
		/// </summary>
		public ArrayList OperatorNotify
		{
			get { return m_notify; }
		}

		public ArrayList JobList
		{
			get { return m_jobs; }
		}

		/// <summary>
		/// The job the alert runs, null for none.
		/// </summary>
		public string JobName
		{
			get { return m_cur.JobName; }
			set { m_cur.JobName = Null(value); }
		}

		/// <summary>
		/// The delay as a time of day.
		/// </summary>
		public DateTime DelayBetweenResponses
		{
			get { return new DateTime(1900, 1, 1).AddSeconds(m_cur.Delay); }
			set { m_cur.Delay = (int)value.TimeOfDay.TotalSeconds; }
		}

		public OperatorNotifyType IncludeEventDescription
		{
			get { return m_cur.Include; }
			set { m_cur.Include = value; }
		}

		public string NotificationMessage
		{
			get { return m_cur.NotificationMessage; }
			set { m_cur.NotificationMessage = Null(value); }
		}

		/// <summary>
		/// DateTime.MinValue when it never occurred.
		/// </summary>
		public DateTime LastOccurrenceDate
		{
			get { return m_lastOccurrence; }
		}

		public DateTime LastResponseDate
		{
			get { return m_lastResponse; }
		}

		public DateTime CountResetDate
		{
			get { return m_countReset; }
		}

		public int OccurrenceCount
		{
			get { return m_occurrenceCount; }
		}

		/// <summary>
		/// Reset the occurrence count at the next apply.
		/// </summary>
		public bool ResetCounter
		{
			get { return m_resetCounter; }
			set { m_resetCounter = value; }
		}

		/// <summary>
		/// Make the alert's message written to the event log at the next apply.
		/// </summary>
		public bool MakeMessageLogged
		{
			get { return m_makeLogged; }
			set { m_makeLogged = value; }
		}
		#endregion

		/// <summary>
		/// Whether the message is written to the event log (sys.messages, us_english).
		/// </summary>
		public bool IsSelectedMessageLogged(int errorNumber)
		{
			bool opened = false;
			try
			{
				opened = ADOHelper.Open(m_con);
				SqlCommand cmd = new SqlCommand("SELECT is_event_logged FROM sys.messages WHERE message_id = @message_id AND language_id = 1033", m_con);
				cmd.Parameters.AddWithValue("@message_id", errorNumber);
				object logged = cmd.ExecuteScalar();
				if (logged == null || logged is DBNull)
				{
					throw new PLException(string.Format("The message {0} does not exist on the server.", errorNumber), false);
				}
				return Convert.ToBoolean(logged);
			}
			catch (SqlException ex)
			{
				throw new PLException(ex.Message, true);
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
		}

		public bool IsChangesWereMade()
		{
			return PendingCalls(new ArrayList()).Count > 0;
		}

		/// <summary>
		/// The calls an apply would run as T-SQL, or null when there is nothing to apply.
		/// </summary>
		public string GenerateScript()
		{
			ArrayList calls = PendingCalls(new ArrayList());
			return calls.Count == 0 ? null : ProcedureCall.Script(calls);
		}

		/// <summary>
		/// Reloads the alert and its lists; an alert not yet created gets its defaults again.
		/// </summary>
		public void ReloadAlert(string alertName)
		{
			Load(m_new ? null : alertName, 0);
		}

		/// <summary>
		/// Worker thread: adds or updates the alert, resets its counter, sets its message's log
		/// flag, then adds, changes or removes the changed notifications.
		/// </summary>
		public void ApplyingChanges()
		{
			bool opened = false, failed = true;
			ApplyResult result = new ApplyResult(CurrentThreadOperation.Updating);
			try
			{
				opened = ADOHelper.Open(m_con);
				ArrayList accepts = new ArrayList();
				ArrayList calls = PendingCalls(accepts);
				for (int i = 0; i < calls.Count; i++)
				{
					((ProcedureCall)calls[i]).Execute(m_con);
					// What has been written becomes the loaded state, so that a retry after an
					// error sends only the rest.
					((Action)accepts[i])();
					if (OnUpdateProgress != null)
					{
						OnUpdateProgress(new ProgressBarMoveEventArgs(10 + 90 * (i + 1) / calls.Count));
					}
				}
				failed = false;
			}
			catch (ThreadAbortException)
			{
				// The abort goes on after this block, so the event is raised here.
				result.Aborted = true;
				result.Message = "The apply was stopped.";
				Raise(OnApplyError, result);
				return;
			}
			catch (SqlException ex)
			{
				result.Message = ex.Message;
			}
			catch (Exception ex)
			{
				result.Message = ex.Message;
				result.ShowException = true;
				result.InnerException = ex;
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
			Raise(failed ? OnApplyError : OnApplySuccessful, result);
		}

		private static void Raise(ApplyHandler handler, ApplyResult result)
		{
			if (handler != null)
			{
				handler(result);
			}
		}

		#region Loading
		private void Load(string name, int id)
		{
			bool opened = ADOHelper.Open(m_con);
			try
			{
				m_cur = new Values();
				m_new = true;
				m_id = m_occurrenceCount = 0;
				m_lastOccurrence = m_lastResponse = m_countReset = DateTime.MinValue;
				if (!string.IsNullOrEmpty(name) || id > 0)
				{
					ReadAlert(name, id);
				}
				m_init = m_cur.Copy();
				m_resetCounter = m_makeLogged = false;
				m_databases = Names("SELECT name FROM master.dbo.sysdatabases ORDER BY name");
				m_jobs = Names("SELECT name FROM msdb.dbo.sysjobs ORDER BY name");
				m_perfNames = new DataTable("PerformanceNames");
				new SqlDataAdapter("SELECT DISTINCT RTRIM(object_name) AS object_name, RTRIM(counter_name) AS counter_name, " +
					"ISNULL(RTRIM(instance_name), N'') AS instance_name FROM master.dbo.sysperfinfo " +
					"ORDER BY object_name, counter_name, instance_name", m_con).Fill(m_perfNames);
				m_notify = m_new ? NewNotifications() : ReadNotifications();
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
		}

		private SqlCommand HelpAlert(string name, int id)
		{
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_help_alert", m_con);
			cmd.CommandType = CommandType.StoredProcedure;
			if (!string.IsNullOrEmpty(name))
			{
				cmd.Parameters.AddWithValue("@alert_name", name);
			}
			else
			{
				cmd.Parameters.AddWithValue("@alert_id", id);
			}
			return cmd;
		}

		private void ReadAlert(string name, int id)
		{
			using (SqlDataReader r = HelpAlert(name, id).ExecuteReader())
			{
				if (!r.Read())
				{
					throw new PLException("The alert does not exist on the server.", false);
				}
				m_new = false;
				m_id = Int(r["id"]);
				m_cur.Name = (string)r["name"];
				m_cur.Enabled = Int(r["enabled"]) != 0;
				m_cur.MessageID = Int(r["message_id"]);
				m_cur.Severity = Int(r["severity"]);
				m_cur.Delay = Int(r["delay_between_responses"]);
				m_cur.NotificationMessage = Null(r["notification_message"] as string);
				m_cur.Include = (OperatorNotifyType)Int(r["include_event_description"]);
				m_cur.DatabaseName = Null(r["database_name"] as string);
				m_cur.Keyword = Null(r["event_description_keyword"] as string);
				m_cur.PerformanceCondition = Null(r["performance_condition"] as string);
				m_cur.JobName = Null(r["job_name"] as string);
				m_occurrenceCount = Int(r["occurrence_count"]);
				m_lastOccurrence = ToDate(r["last_occurrence_date"], r["last_occurrence_time"]);
				m_lastResponse = ToDate(r["last_response_date"], r["last_response_time"]);
				m_countReset = ToDate(r["count_reset_date"], r["count_reset_time"]);
			}
		}

		private ArrayList Names(string select)
		{
			ArrayList list = new ArrayList();
			using (SqlDataReader r = new SqlCommand(select, m_con).ExecuteReader())
			{
				while (r.Read())
				{
					list.Add(r.GetString(0));
				}
			}
			return list;
		}

		/// <summary>
		/// Every operator with its channels for this alert.
		/// </summary>
		private ArrayList ReadNotifications()
		{
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_help_notification", m_con);
			cmd.CommandType = CommandType.StoredProcedure;
			cmd.Parameters.AddWithValue("@object_type", "OPERATORS");
			cmd.Parameters.AddWithValue("@name", m_cur.Name);
			cmd.Parameters.AddWithValue("@enum_type", "ALL");
			cmd.Parameters.AddWithValue("@notification_method", 7);
			ArrayList list = new ArrayList();
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
				{
					SendAlertTo s = new SendAlertTo((string)r["operator_name"]);
					s.Email = s.InitialEmail = Int(r["use_email"]) != 0;
					s.Pager = s.InitialPager = Int(r["use_pager"]) != 0;
					s.NetAddress = s.InitialNet = Int(r["use_netsend"]) != 0;
					list.Add(s);
				}
			}
			return list;
		}

		/// <summary>
		/// Every operator, none notified yet.
		/// </summary>
		private ArrayList NewNotifications()
		{
			ArrayList list = new ArrayList();
			foreach (string op in Names("SELECT name FROM msdb.dbo.sysoperators ORDER BY name"))
			{
				list.Add(new SendAlertTo(op));
			}
			return list;
		}
		#endregion

		#region Pending calls
		/// <summary>
		/// The calls that write the edits, in apply order; accepts gets, for each call, what makes
		/// its effect the loaded state.
		/// </summary>
		private ArrayList PendingCalls(ArrayList accepts)
		{
			ArrayList calls = new ArrayList();
			Values c = m_cur, i = m_init;
			ProcedureCall p;
			bool changed = m_new;
			if (m_new)
			{
				p = new ProcedureCall("msdb.dbo.sp_add_alert").Add("@name", c.Name).Add("@message_id", c.MessageID)
					.Add("@severity", c.Severity).Add("@enabled", c.Enabled ? 1 : 0)
					.Add("@delay_between_responses", c.Delay).Add("@include_event_description_in", (int)c.Include);
				AddSet(p, "@notification_message", c.NotificationMessage);
				AddSet(p, "@database_name", c.DatabaseName);
				AddSet(p, "@event_description_keyword", c.Keyword);
				AddSet(p, "@job_name", c.JobName);
				AddSet(p, "@performance_condition", c.PerformanceCondition);
			}
			else
			{
				p = new ProcedureCall("msdb.dbo.sp_update_alert").Add("@name", i.Name);
				changed = AddChanged(p, "@new_name", i.Name, c.Name);
				if (c.Enabled != i.Enabled)
				{
					p.Add("@enabled", c.Enabled ? 1 : 0);
					changed = true;
				}
				// A changed definition is sent whole, so that a number, a severity and a condition
				// replace one another.
				if (c.MessageID != i.MessageID || c.Severity != i.Severity || c.PerformanceCondition != i.PerformanceCondition)
				{
					p.Add("@message_id", c.MessageID).Add("@severity", c.Severity).Add("@performance_condition", c.PerformanceCondition ?? "");
					changed = true;
				}
				if (c.Delay != i.Delay)
				{
					p.Add("@delay_between_responses", c.Delay);
					changed = true;
				}
				changed |= AddChanged(p, "@notification_message", i.NotificationMessage, c.NotificationMessage);
				if (c.Include != i.Include)
				{
					p.Add("@include_event_description_in", (int)c.Include);
					changed = true;
				}
				changed |= AddChanged(p, "@database_name", i.DatabaseName, c.DatabaseName);
				changed |= AddChanged(p, "@event_description_keyword", i.Keyword, c.Keyword);
				if (c.JobName != i.JobName)
				{
					// An empty job id detaches the job.
					p.Add(c.JobName == null ? "@job_id" : "@job_name", c.JobName == null ? (object)Guid.Empty : c.JobName);
					changed = true;
				}
			}
			if (changed)
			{
				Pend(calls, accepts, p, AcceptAlert);
			}
			if (m_resetCounter && !m_new)
			{
				Pend(calls, accepts, new ProcedureCall("msdb.dbo.sp_update_alert").Add("@name", c.Name).Add("@occurrence_count", 0), delegate
				{
					m_resetCounter = false;
					m_occurrenceCount = 0;
					m_countReset = DateTime.Now;
				});
			}
			if (m_makeLogged && c.MessageID != 0)
			{
				Pend(calls, accepts, new ProcedureCall("master.dbo.sp_altermessage").Add("@message_id", c.MessageID)
					.Add("@parameter", "WITH_LOG").Add("@parameter_value", "true"), delegate { m_makeLogged = false; });
			}
			foreach (SendAlertTo s in m_notify)
			{
				int now = Method(s.Email, s.Pager, s.NetAddress), was = Method(s.InitialEmail, s.InitialPager, s.InitialNet);
				if (now == was)
				{
					continue;
				}
				p = new ProcedureCall("msdb.dbo." + (was == 0 ? "sp_add_notification" : now == 0 ? "sp_delete_notification" : "sp_update_notification"))
					.Add("@alert_name", c.Name).Add("@operator_name", s.Name);
				if (now != 0)
				{
					p.Add("@notification_method", now);
				}
				Pend(calls, accepts, p, delegate
				{
					s.InitialEmail = s.Email;
					s.InitialPager = s.Pager;
					s.InitialNet = s.NetAddress;
				});
			}
			return calls;
		}

		private static void Pend(ArrayList calls, ArrayList accepts, ProcedureCall call, Action accept)
		{
			calls.Add(call);
			accepts.Add(accept);
		}

		/// <summary>
		/// The alert as written is the loaded one; a created alert gets its id.
		/// </summary>
		private void AcceptAlert()
		{
			m_init = m_cur.Copy();
			if (m_new)
			{
				using (SqlDataReader r = HelpAlert(m_cur.Name, 0).ExecuteReader())
				{
					r.Read();
					m_id = Int(r["id"]);
				}
				m_new = false;
			}
		}

		private static void AddSet(ProcedureCall p, string parameter, string value)
		{
			if (value != null)
			{
				p.Add(parameter, value);
			}
		}

		/// <summary>
		/// Adds a changed text; an empty string clears it.
		/// </summary>
		private static bool AddChanged(ProcedureCall p, string parameter, string was, string now)
		{
			if (was != now)
			{
				p.Add(parameter, now ?? string.Empty);
			}
			return was != now;
		}

		private static int Method(bool email, bool pager, bool netSend)
		{
			return (email ? 1 : 0) | (pager ? 2 : 0) | (netSend ? 4 : 0);
		}
		#endregion

		private static string Null(string value)
		{
			return string.IsNullOrEmpty(value) ? null : value;
		}

		private static int Int(object value)
		{
			return value is DBNull ? 0 : Convert.ToInt32(value);
		}

		/// <summary>
		/// msdb's yyyymmdd date and hhmmss time; DateTime.MinValue for none.
		/// </summary>
		private static DateTime ToDate(object date, object time)
		{
			int d = Int(date), t = Int(time);
			if (d == 0)
			{
				return DateTime.MinValue;
			}
			return new DateTime(d / 10000, d / 100 % 100, d % 100, t / 10000, t / 100 % 100, t % 100);
		}
	}
}
