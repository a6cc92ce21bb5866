/*
 * Loads one SQL Server Agent operator from msdb, lets the caller edit it, and saves only what
 * changed. Load resets every field, then fills them through sp_help_operator, sp_help_notification
 * and a sysjobs query, or, for a new operator, from the list of all alerts. Saved copies the
 * current values into the *0 fields and each alert's Initial* flags. PendingCalls compares the two
 * sets and builds the procedure calls, and IsChangesWereMade, GenerateScript and ApplyingChanges
 * all use it, so the script shown and the calls run are the same. Each public entry closes the
 * connection only when ADOHelper.Open reported that it opened it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
	/// <summary>
	/// One SQL Server Agent operator: its properties, its alert notifications and the jobs that
	/// notify it. An empty name loads a new operator.
	/// </summary>
	public class OperatorProperties
	{
		// The pager hours in msdb's order; each is an int HHMMSS.
		private static readonly string[] s_times = { "weekday_pager_start_time", "weekday_pager_end_time",
			"saturday_pager_start_time", "saturday_pager_end_time", "sunday_pager_start_time", "sunday_pager_end_time" };
		/// <summary>
		/// Used together with EndOfDay both to recognize AlwaysActive when reading and to write it
		/// when saving.
		/// </summary>
		private const int EveryDay = 127;
		/// <summary>
		/// The last second of a day in the HHMMSS form used by s_times.
		/// </summary>
		private const int EndOfDay = 235959;

		private SqlConnection m_con;
		/// <summary>
		/// Set when Load gets an empty name; it selects sp_add_operator over sp_update_operator and
		/// is cleared after a successful save.
		/// </summary>
		private bool m_new;
		private int m_id;
		private string m_name, m_email, m_net, m_pager;
		private bool m_enabled;
		private PagerWorkingDays m_days;
		/// <summary>
		/// Six HHMMSS ints in s_times order; the pager time properties convert through ToTime and
		/// FromTime.
		/// </summary>
		private int[] m_times = new int[6];
		// The values as loaded or last saved.
		private string m_name0, m_email0, m_net0, m_pager0;
		private bool m_enabled0;
		private PagerWorkingDays m_days0;
		private int[] m_times0 = new int[6];
		/// <summary>
		/// An OR of the channel bits that LastDate sets for each channel with a nonzero last date.
		/// </summary>
		private OperatorNotifyType m_lastNotified;
		private DateTime m_lastEmail, m_lastPager, m_lastNet;
		/// <summary>
		/// Load clears and refills this list in place, so sendAlertToArray keeps returning the same
		/// object.
		/// </summary>
		private List<SendAlertTo> m_alerts = new List<SendAlertTo>();
		private List<JobNotification> m_jobs = new List<JobNotification>();

		public event ApplyHandler OnApplyError;
		public event ApplyHandler OnApplySuccessful;
		public event ProgressBarMoveHandler OnUpdateProgress;

		/// <summary>
		/// A null name is taken as empty, which loads a new operator with default values.
		/// </summary>
		public OperatorProperties(SqlConnection con, string name, bool showOperatorCombo)
		{
			m_con = con;
			Load(name ?? "", 0);
		}

		/// <summary>
		/// A null name makes Load look the operator up by id.
		/// </summary>
		public OperatorProperties(SqlConnection con, int id, bool showOperatorCombo)
		{
			m_con = con;
			Load(null, id);
		}

		#region Properties
		public int ID
		{
			get { return m_id; }
		}

		public string Name
		{
			get { return m_name; }
			set { m_name = value ?? ""; }
		}

		public string EMail
		{
			get { return m_email; }
			set { m_email = value ?? ""; }
		}

		public string NetAddress
		{
			get { return m_net; }
			set { m_net = value ?? ""; }
		}

		public string Pager
		{
			get { return m_pager; }
			set { m_pager = value ?? ""; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public PagerWorkingDays PagerDays
		{
			get { return m_days; }
			set { m_days = value; }
		}

		public DateTime WeekdayPagerStartTime
		{
			get { return ToTime(m_times[0]); }
			set { m_times[0] = FromTime(value); }
		}

		public DateTime WeekdayPagerEndTime
		{
			get { return ToTime(m_times[1]); }
			set { m_times[1] = FromTime(value); }
		}

		public DateTime SaturdayPagerStartTime
		{
			get { return ToTime(m_times[2]); }
			set { m_times[2] = FromTime(value); }
		}

		public DateTime SaturdayPagerEndTime
		{
			get { return ToTime(m_times[3]); }
			set { m_times[3] = FromTime(value); }
		}

		public DateTime SundayPagerStartTime
		{
			get { return ToTime(m_times[4]); }
			set { m_times[4] = FromTime(value); }
		}

		public DateTime SundayPagerEndTime
		{
			get { return ToTime(m_times[5]); }
			set { m_times[5] = FromTime(value); }
		}

		/// <summary>
		/// Every alert with this operator's e-mail, net send and pager flags; the same list object
		/// for the life of this instance.
		/// </summary>
		public List<SendAlertTo> sendAlertToArray
		{
			get { return m_alerts; }
		}

		public List<JobNotification> JobNotifyArray
		{
			get { return m_jobs; }
		}

		/// <summary>
		/// The channels by which the operator has ever been notified.
		/// </summary>
		public OperatorNotifyType LastWasNotifiedBy
		{
			get { return m_lastNotified; }
		}

		public DateTime LastEmailDate
		{
			get { return m_lastEmail; }
		}

		public DateTime LastPagerDate
		{
			get { return m_lastPager; }
		}

		public DateTime LastNetDate
		{
			get { return m_lastNet; }
		}
		#endregion

		#region Load
		/// <summary>
		/// "" reads the operator again (a new one gets its defaults back); a name loads that operator.
		/// </summary>
		public void ReloadOperator(string name)
		{
			// A non-empty name loads that operator; otherwise a new operator reloads its defaults
			// and an existing one is read again by its id.
			if (!string.IsNullOrEmpty(name))
			{
				Load(name, 0);
			}
			else if (m_new)
			{
				Load("", 0);
			}
			else
			{
				Load(null, m_id);
			}
		}

		/// <summary>
		/// Loads by name, or by id when the name is null; an empty name is a new operator.
		/// </summary>
		private void Load(string name, int id)
		{
			bool opened = ADOHelper.Open(m_con);
			try
			{
				// A null name (load by id) counts as an existing operator.
				m_new = name == "";
				m_id = id;
				m_name = m_email = m_net = m_pager = "";
				m_enabled = true;
				m_days = PagerWorkingDays.AlwaysActive;
				// The defaults are 09:00:00 to 18:00:00 on every day.
				m_times = new int[] { 90000, 180000, 90000, 180000, 90000, 180000 };
				m_lastNotified = OperatorNotifyType.Dont;
				m_lastEmail = m_lastPager = m_lastNet = DateTime.MinValue;
				m_alerts.Clear();
				m_jobs.Clear();
				// A new operator lists every alert with all flags false; Saved then makes the
				// initial flags false too, so ticking a flag later produces sp_add_notification.
				if (m_new)
				{
					SqlCommand cmd = new SqlCommand("SELECT name FROM msdb.dbo.sysalerts ORDER BY name", m_con);
					using (SqlDataReader r = cmd.ExecuteReader())
					{
						while (r.Read())
						{
							m_alerts.Add(new SendAlertTo(r.GetString(0)));
						}
					}
				}
				else
				{
					// ReadOperator must run first, because ReadAlerts uses the m_name it sets and
					// ReadJobs uses the m_id it sets. When loading by id, the name is known only
					// after this call.
					ReadOperator(name, id);
					ReadAlerts();
					ReadJobs();
				}
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
			// This runs only after a load that did not throw; after a failed load the fields keep
			// their reset values.
			Saved();
		}

		private void ReadOperator(string name, int id)
		{
			SqlCommand cmd = Procedure("msdb.dbo.sp_help_operator");
			if (name != null)
			{
				cmd.Parameters.AddWithValue("@operator_name", name);
			}
			else
			{
				cmd.Parameters.AddWithValue("@operator_id", id);
			}
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				// The fields have already been reset to defaults when this throws.
				if (!r.Read())
				{
					throw new PLException("The operator " + (name ?? id.ToString()) + " does not exist.", false);
				}
				m_id = Int(r["id"]);
				m_name = Str(r["name"]);
				m_enabled = Int(r["enabled"]) != 0;
				m_email = Str(r["email_address"]);
				m_pager = Str(r["pager_address"]);
				m_net = Str(r["netsend_address"]);
				bool fullDays = true;
				for (int i = 0; i < m_times.Length; i++)
				{
					m_times[i] = Int(r[s_times[i]]);
					// fullDays stays true only when each start time is 0 and each end time is
					// EndOfDay.
					fullDays &= m_times[i] == (i % 2 == 0 ? 0 : EndOfDay);
				}
				// Never paged (0) has no place in the dialog: it is AlwaysActive's value, and so is every
				// day all day.
				int days = Int(r["pager_days"]);
				// For example, pager_days 127 with times 0 to 235959 gives AlwaysActive, but 127
				// with a weekday start of 90000 is cast as the raw mask 127.
				m_days = days == EveryDay && fullDays ? PagerWorkingDays.AlwaysActive : (PagerWorkingDays)days;
				m_lastEmail = LastDate(r, "email", OperatorNotifyType.Email);
				m_lastPager = LastDate(r, "pager", OperatorNotifyType.Pager);
				m_lastNet = LastDate(r, "netsend", OperatorNotifyType.NetSend);
			}
		}

		private DateTime LastDate(SqlDataReader r, string channel, OperatorNotifyType bit)
		{
			// The date int is split by /10000, /100 % 100 and % 100, and the time likewise; for
			// example, a time of 143005 becomes 14:30:05.
			int date = Int(r["last_" + channel + "_date"]);
			int time = Int(r["last_" + channel + "_time"]);
			if (date == 0)
			{
				return DateTime.MinValue;
			}
			// This is a side effect of reading: a channel is marked as used only when its date is
			// nonzero.
			m_lastNotified |= bit;
			return new DateTime(date / 10000, date / 100 % 100, date % 100, time / 10000, time / 100 % 100, time % 100);
		}

		private void ReadAlerts()
		{
			SqlCommand cmd = Procedure("msdb.dbo.sp_help_notification");
			cmd.Parameters.AddWithValue("@object_type", "ALERTS");
			cmd.Parameters.AddWithValue("@name", m_name);
			cmd.Parameters.AddWithValue("@enum_type", "ALL");
			// 7 combines all three method bits that Method uses, so the alerts are listed for
			// every channel.
			cmd.Parameters.AddWithValue("@notification_method", 7);
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
				{
					SendAlertTo a = new SendAlertTo(Str(r["alert_name"]));
					a.Email = Int(r["use_email"]) != 0;
					a.Pager = Int(r["use_pager"]) != 0;
					a.NetAddress = Int(r["use_netsend"]) != 0;
					m_alerts.Add(a);
				}
			}
		}

		private void ReadJobs()
		{
			// Each CASE gives the job's level only on a channel that names this operator, and 0
			// otherwise. The WHERE keeps the jobs that notify the operator at a level above 0 on
			// at least one channel.
			SqlCommand cmd = new SqlCommand("SELECT name, CASE WHEN notify_email_operator_id = @id THEN notify_level_email ELSE 0 END, "
				+ "CASE WHEN notify_netsend_operator_id = @id THEN notify_level_netsend ELSE 0 END, "
				+ "CASE WHEN notify_page_operator_id = @id THEN notify_level_page ELSE 0 END FROM msdb.dbo.sysjobs "
				+ "WHERE (notify_email_operator_id = @id AND notify_level_email > 0) OR (notify_netsend_operator_id = @id "
				+ "AND notify_level_netsend > 0) OR (notify_page_operator_id = @id AND notify_level_page > 0) ORDER BY name", m_con);
			cmd.Parameters.AddWithValue("@id", m_id);
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				while (r.Read())
				{
					m_jobs.Add(new JobNotification(r.GetString(0), (JobNotifyLevel)Int(r[1]), (JobNotifyLevel)Int(r[2]), (JobNotifyLevel)Int(r[3])));
				}
			}
		}

		/// <summary>
		/// Takes the current values as the ones the server holds.
		/// </summary>
		private void Saved()
		{
			m_name0 = m_name;
			m_email0 = m_email;
			m_net0 = m_net;
			m_pager0 = m_pager;
			m_enabled0 = m_enabled;
			m_days0 = m_days;
			// A clone is needed because the time setters change m_times in place, which would
			// otherwise alter the snapshot too.
			m_times0 = (int[])m_times.Clone();
			foreach (SendAlertTo a in m_alerts)
			{
				a.InitialEmail = a.Email;
				a.InitialPager = a.Pager;
				a.InitialNet = a.NetAddress;
			}
		}
		#endregion

		#region Changes
		public bool IsChangesWereMade()
		{
			return PendingCalls().Count > 0;
		}

		/// <summary>
		/// The T-SQL of the pending changes, or null when there are none.
		/// </summary>
		public string GenerateScript()
		{
			List<ProcedureCall> calls = PendingCalls();
			return calls.Count == 0 ? null : ProcedureCall.Script(calls);
		}

		/// <summary>
		/// The calls that save the changes: the operator (added, or updated and renamed), then each
		/// alert notification that changed.
		/// </summary>
		private List<ProcedureCall> PendingCalls()
		{
			List<ProcedureCall> calls = new List<ProcedureCall>();
			ProcedureCall op;
			bool changed = m_new;
			if (m_new)
			{
				op = new ProcedureCall("msdb.dbo.sp_add_operator").Add("@name", m_name).Add("@enabled", m_enabled ? 1 : 0);
			}
			else
			{
				// An existing operator is addressed by its saved name, so a rename passes the
				// current name as @new_name.
				op = new ProcedureCall("msdb.dbo.sp_update_operator").Add("@name", m_name0);
				changed |= AddIf(op, m_name != m_name0, "@new_name", m_name);
				changed |= AddIf(op, m_enabled != m_enabled0, "@enabled", m_enabled ? 1 : 0);
			}
			// A new operator gets the addresses it has; an update sends the changed ones, '' clearing.
			changed |= AddIf(op, m_new ? m_email != "" : m_email != m_email0, "@email_address", m_email);
			changed |= AddIf(op, m_new ? m_pager != "" : m_pager != m_pager0, "@pager_address", m_pager);
			// Pager hours and pager days are always sent together, whenever either one changed,
			// and always for a new operator.
			if (m_new || m_days != m_days0 || !SameTimes())
			{
				bool always = m_days == PagerWorkingDays.AlwaysActive;
				for (int i = 0; i < s_times.Length; i++)
				{
					// AlwaysActive writes 0 to EndOfDay on every day with mask EveryDay, which is
					// exactly the pattern ReadOperator maps back to AlwaysActive.
					op.Add("@" + s_times[i], always ? (i % 2 == 0 ? 0 : EndOfDay) : m_times[i]);
				}
				op.Add("@pager_days", always ? EveryDay : (int)m_days);
				changed = true;
			}
			changed |= AddIf(op, m_new ? m_net != "" : m_net != m_net0, "@netsend_address", m_net);
			// A new operator's call is always added; an update's call is added only when at least
			// one parameter beyond @name was added.
			if (changed)
			{
				calls.Add(op);
			}
			foreach (SendAlertTo a in m_alerts)
			{
				int now = Method(a.Email, a.Pager, a.NetAddress);
				int was = Method(a.InitialEmail, a.InitialPager, a.InitialNet);
				if (now == was)
				{
					continue;
				}
				// For example, flags that were e-mail (1) and are now none (0) give a delete; none
				// to e-mail plus net send (5) gives an add with method 5; e-mail to e-mail plus
				// pager (3) gives an update.
				string proc = was == 0 ? "sp_add_notification" : now == 0 ? "sp_delete_notification" : "sp_update_notification";
				// The operator call comes earlier in the list, so a new or renamed operator
				// already exists under m_name when these calls run.
				ProcedureCall n = new ProcedureCall("msdb.dbo." + proc).Add("@alert_name", a.Name).Add("@operator_name", m_name);
				// A delete carries no method.
				AddIf(n, now != 0, "@notification_method", now);
				calls.Add(n);
			}
			return calls;
		}

		private static bool AddIf(ProcedureCall call, bool condition, string name, object value)
		{
			if (condition)
			{
				call.Add(name, value);
			}
			return condition;
		}

		private bool SameTimes()
		{
			for (int i = 0; i < m_times.Length; i++)
			{
				if (m_times[i] != m_times0[i])
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// msdb's notification_method: 1 e-mail, 2 pager, 4 net send.
		/// </summary>
		private static int Method(bool email, bool pager, bool net)
		{
			return (email ? 1 : 0) | (pager ? 2 : 0) | (net ? 4 : 0);
		}

		/// <summary>
		/// Saves the changes; runs on a worker thread and reports through the events.
		/// </summary>
		public void ApplyingChanges()
		{
			ApplyResult result = new ApplyResult(CurrentThreadOperation.Save);
			bool opened = false;
			try
			{
				// The calls are built before the connection opens, so an error while building them
				// is reported the same way as a failed call.
				List<ProcedureCall> calls = PendingCalls();
				opened = ADOHelper.Open(m_con);
				for (int i = 0; i < calls.Count; i++)
				{
					calls[i].Execute(m_con);
					if (OnUpdateProgress != null)
					{
						// For example, with 3 calls this reports 33, 66 and then 100.
						OnUpdateProgress(new ProgressBarMoveEventArgs((i + 1) * 100 / calls.Count));
					}
				}
				// The new operator's id is read back by name, so that a later reload by id and
				// ReadJobs can use it.
				if (m_new)
				{
					SqlCommand cmd = Procedure("msdb.dbo.sp_help_operator");
					cmd.Parameters.AddWithValue("@operator_name", m_name);
					using (SqlDataReader r = cmd.ExecuteReader())
					{
						r.Read();
						m_id = Int(r["id"]);
					}
					m_new = false;
				}
				// Saved runs only after all calls have succeeded; after a failure the snapshots
				// are unchanged, so the changes still count as pending.
				Saved();
			}
			catch (ThreadAbortException e)
			{
				// The abort is reset so that this thread lives on to raise OnApplyError, with
				// Aborted set.
				Failed(result, e);
				result.Aborted = true;
				Thread.ResetAbort();
			}
			catch (Exception e)
			{
				Failed(result, e);
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
			// Both handlers receive the same ApplyResult; it counts as a success exactly when no
			// exception was stored.
			ApplyHandler handler = result.InnerException == null ? OnApplySuccessful : OnApplyError;
			if (handler != null)
			{
				handler(result);
			}
		}

		private static void Failed(ApplyResult result, Exception e)
		{
			result.Message = e.Message;
			result.InnerException = e;
			// A SqlException is marked as not to be shown as an exception.
			result.ShowException = !(e is SqlException);
		}
		#endregion

		#region Server
		/// <summary>
		/// Whether the SQL Server Agent service runs.
		/// </summary>
		public bool IsSQLServerAgentRunning()
		{
			bool opened = ADOHelper.Open(m_con);
			try
			{
				SqlCommand cmd = new SqlCommand("EXEC master.dbo.xp_servicecontrol N'QUERYSTATE', N'SQLServerAGENT'", m_con);
				// Any reply other than "Running." (ignoring case), including null, gives false.
				return string.Equals(cmd.ExecuteScalar() as string, "Running.", StringComparison.OrdinalIgnoreCase);
			}
			finally
			{
				if (opened)
				{
					m_con.Close();
				}
			}
		}

		/// <summary>
		/// Sends a test message to an e-mail or pager address through a temporary operator that has
		/// it as its e-mail address; the operator is dropped again.
		/// </summary>
		public void CheckMail(string address)
		{
			// The GUID in "N" form makes the temporary name unlikely to clash with an existing
			// operator.
			string name = "Test operator " + Guid.NewGuid().ToString("N");
			bool opened = ADOHelper.Open(m_con);
			try
			{
				new ProcedureCall("msdb.dbo.sp_add_operator").Add("@name", name).Add("@email_address", address).Execute(m_con);
				// The inner finally drops the temporary operator even when sp_notify_operator
				// fails; the outer one closes the connection.
				try
				{
					new ProcedureCall("msdb.dbo.sp_notify_operator").Add("@name", name)
						.Add("@subject", "SQL Server Agent test message")
						.Add("@body", "This test message was sent to " + address + " from a temporary operator. If it reached you, notifications to this address work.")
						.Execute(m_con);
				}
				finally
				{
					new ProcedureCall("msdb.dbo.sp_delete_operator").Add("@name", name).Execute(m_con);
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

		private SqlCommand Procedure(string name)
		{
			SqlCommand cmd = new SqlCommand(name, m_con);
			cmd.CommandType = CommandType.StoredProcedure;
			return cmd;
		}

		private static int Int(object value)
		{
			// DBNull reads as 0, which ReadOperator and LastDate treat as unset.
			return value is DBNull ? 0 : Convert.ToInt32(value);
		}

		private static string Str(object value)
		{
			return value as string ?? "";
		}

		private static DateTime ToTime(int hhmmss)
		{
			// The time is placed on today's date; for example, 90000 becomes 09:00:00 today.
			return DateTime.Today.Add(new TimeSpan(hhmmss / 10000, hhmmss / 100 % 100, hhmmss % 100));
		}

		private static int FromTime(DateTime value)
		{
			// The date and fractions of a second are dropped; for example, 14:30:05 becomes
			// 143005.
			return value.Hour * 10000 + value.Minute * 100 + value.Second;
		}
		#endregion
	}
}
