using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using System.Xml;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.JobManagement;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties
{
	/// <summary>
	/// One SQL Server Agent job schedule (msdb's sysschedules row and its link to a job) with the
	/// state of its editing: the values as loaded, the values now, and the point a cancel goes back to.
	/// </summary>
	public class ScheduleADOProperties
	{
		/// <summary>
		/// The values the dialog edits; copied whole for the loaded state and the rollback point.
		/// </summary>
		class Values
		{
			public string Name;
			public bool Enabled = true;
			public ScheduleFrequencyType Type = ScheduleFrequencyType.Daily;
			public int Interval = 1, RecurrenceFactor = 1, RelativeInterval = 1, SubDayInterval = 1;
			public ScheduleFrequencySubDay SubDay = ScheduleFrequencySubDay.OneTime;
			public DateTime StartDate, EndDate = DateTime.MaxValue, StartTime, EndTime;
			public DateTime OneTimeDate, OneTimeTime, RecurringDate, RecurringTime;

			public Values Copy()
			{
				return (Values)MemberwiseClone();
			}
		}

		static readonly string[] s_params = { "@enabled", "@freq_type", "@freq_interval", "@freq_subday_type",
			"@freq_subday_interval", "@freq_relative_interval", "@freq_recurrence_factor", "@active_start_date",
			"@active_end_date", "@active_start_time", "@active_end_time" };
		static readonly string[] s_ordinals = { "first", "second", "third", "fourth", "last" };
		static readonly string[] s_days = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday",
			"Saturday", "day", "weekday", "weekend day" };

		// Everything but the connection and the rollback point goes into ToXml.
		private SqlConnection m_con;
		private string m_jobName;
		private string m_jobId;
		private string m_command;
		private int m_scheduleId;
		private bool m_isNew;
		private bool m_isJobSchedule;
		private string[] m_existedNames;
		private string[] m_existedDescriptions;
		// The values now, as loaded (what IsChanged and OldScheduleName report against), as on the
		// server (null while the server lacks the schedule), and as a cancel restores them.
		private Values m_v;
		private Values m_loaded;
		private Values m_server;
		private Values m_rollback;

		private ScheduleADOProperties()
		{
		}

		/// <summary>
		/// A schedule of a job by name: read from msdb, or new with default values.
		/// </summary>
		/// <param name="NeedConnection">Leave the connection open after the read.</param>
		/// <param name="ExistedSchedulesNames">Names of the job's schedules, for the duplicate checks.</param>
		public ScheduleADOProperties(SqlConnection con, string JobScheduleName, bool isNewSchedule, string JobName,
			string JobID, bool NeedConnection, string[] ExistedSchedulesNames)
			: this(con, JobScheduleName, 0, isNewSchedule, JobName, JobID, NeedConnection, ExistedSchedulesNames)
		{
		}

		/// <summary>
		/// A schedule of a job by schedule_id: read from msdb, or new with default values.
		/// </summary>
		public ScheduleADOProperties(SqlConnection con, int ScheduleID, bool isNewSchedule, string JobName,
			string JobID, bool NeedConnection, string[] ExistedSchedulesNames)
			: this(con, null, ScheduleID, isNewSchedule, JobName, JobID, NeedConnection, ExistedSchedulesNames)
		{
		}

		private ScheduleADOProperties(SqlConnection con, string name, int id, bool isNew, string jobName,
			string jobId, bool needConnection, string[] names)
		{
			m_con = con;
			m_jobName = jobName;
			m_jobId = jobId;
			m_isNew = isNew;
			m_isJobSchedule = true;
			m_existedNames = names;
			if (isNew)
			{
				m_v = NewValues();
				m_v.Name = name;
			}
			else
			{
				bool opened = ADOHelper.Open(con);
				try
				{
					m_v = Read(con, jobName, name, id);
					m_server = m_v.Copy();
				}
				finally
				{
					if (opened && !needConnection)
					{
						con.Close();
					}
				}
			}
			m_loaded = m_v.Copy();
			m_rollback = m_v.Copy();
		}

		/// <summary>
		/// A new schedule for a new job whose one T-SQL step runs SQLCommand (see ExecuteSchedule).
		/// </summary>
		public ScheduleADOProperties(SqlConnection con, string SQLCommand)
		{
			m_con = con;
			m_command = SQLCommand;
			m_isNew = true;
			m_v = NewValues();
			m_loaded = m_v.Copy();
			m_rollback = m_v.Copy();
		}

		#region Properties

		/// <summary>
		/// The connection; null for a schedule read from XML without one.
		/// </summary>
		public SqlConnection Connection
		{
			get { return m_con; }
		}

		public string ScheduleName
		{
			get { return m_v.Name; }
			set { m_v.Name = value; }
		}

		/// <summary>
		/// The name the schedule had when loaded, which a rename reports.
		/// </summary>
		public string OldScheduleName
		{
			get { return m_loaded.Name; }
		}

		public string JobName
		{
			get { return m_jobName; }
			set { m_jobName = value; }
		}

		public string JobID
		{
			get { return m_jobId; }
		}

		/// <summary>
		/// msdb's schedule_id; 0 until the schedule is saved.
		/// </summary>
		public int JobScheduleID
		{
			get { return m_scheduleId; }
		}

		public bool IsNewSchedule
		{
			get { return m_isNew; }
		}

		/// <summary>
		/// False for a schedule whose job does not exist yet and is created by ExecuteSchedule.
		/// </summary>
		public bool IsJobSchedule
		{
			get { return m_isJobSchedule; }
		}

		/// <summary>
		/// New, or differs from the values as loaded.
		/// </summary>
		public bool IsChanged
		{
			get { return m_isNew || IsNameChanged || Differences(m_loaded).Count > 0; }
		}

		public bool IsNameChanged
		{
			get { return m_v.Name != m_loaded.Name; }
		}

		public string[] ExistedSchedulesNames
		{
			get { return m_existedNames; }
		}

		/// <summary>
		/// Descriptions of the schedules in ExistedSchedulesNames, in the same order.
		/// </summary>
		public string[] ExistedDescriptions
		{
			get { return m_existedDescriptions; }
			set { m_existedDescriptions = value; }
		}

		public bool Enabled
		{
			get { return m_v.Enabled; }
			set { m_v.Enabled = value; }
		}

		public ScheduleFrequencyType FrequencyType
		{
			get { return m_v.Type; }
			set { m_v.Type = value; }
		}

		/// <summary>
		/// Days for daily, the weekday mask (Sunday 1 … Saturday 64) for weekly, the day of the month
		/// for monthly, the day code (1-7 Sunday-Saturday, 8 day, 9 weekday, 10 weekend day) for relative.
		/// </summary>
		public int FrequencyInterval
		{
			get { return m_v.Interval; }
			set { m_v.Interval = value; }
		}

		/// <summary>
		/// Weeks or months between runs.
		/// </summary>
		public int FrequencyRecurrenceFactor
		{
			get { return m_v.RecurrenceFactor; }
			set { m_v.RecurrenceFactor = value; }
		}

		/// <summary>
		/// 1 first, 2 second, 4 third, 8 fourth, 16 last.
		/// </summary>
		public int FrequencyRelativeInterval
		{
			get { return m_v.RelativeInterval; }
			set { m_v.RelativeInterval = value; }
		}

		public ScheduleFrequencySubDay FrequencySubDay
		{
			get { return m_v.SubDay; }
			set { m_v.SubDay = value; }
		}

		public int FrequencySubDayInterval
		{
			get { return m_v.SubDayInterval; }
			set { m_v.SubDayInterval = value; }
		}

		public DateTime ActiveStartDate
		{
			get { return m_v.StartDate; }
			set { m_v.StartDate = value; }
		}

		/// <summary>
		/// DateTime.MaxValue means no end date.
		/// </summary>
		public DateTime ActiveEndDate
		{
			get { return m_v.EndDate; }
			set { m_v.EndDate = value; }
		}

		public DateTime ActiveStartTimeOfDay
		{
			get { return m_v.StartTime; }
			set { m_v.StartTime = value; }
		}

		public DateTime ActiveEndTimeOfDay
		{
			get { return m_v.EndTime; }
			set { m_v.EndTime = value; }
		}

		/// <summary>
		/// The one-time start date, kept aside while the schedule is recurring.
		/// </summary>
		public DateTime OneTimeStartDate
		{
			get { return m_v.OneTimeDate; }
			set { m_v.OneTimeDate = value; }
		}

		public DateTime OneTimeStartTime
		{
			get { return m_v.OneTimeTime; }
			set { m_v.OneTimeTime = value; }
		}

		/// <summary>
		/// The recurring start date, kept aside while the schedule is one-time.
		/// </summary>
		public DateTime RecurringStartDate
		{
			get { return m_v.RecurringDate; }
			set { m_v.RecurringDate = value; }
		}

		public DateTime RecurringStartTime
		{
			get { return m_v.RecurringTime; }
			set { m_v.RecurringTime = value; }
		}

		#endregion

		#region Editing state

		/// <summary>
		/// Makes the current values the point RollBackToDefaults returns to (the dialog calls it
		/// when it opens). The values themselves are left as they are.
		/// </summary>
		public void SetDefaults()
		{
			m_rollback = m_v.Copy();
		}

		/// <summary>
		/// Restores the values of the last SetDefaults, SaveUIState, save or load.
		/// </summary>
		public void RollBackToDefaults()
		{
			m_v = m_rollback.Copy();
		}

		/// <summary>
		/// Accepts the edited values: a later rollback returns to them. Nothing is sent to the server.
		/// </summary>
		public void SaveUIState()
		{
			m_rollback = m_v.Copy();
		}

		/// <summary>
		/// True when ScheduleName is the name of another of the job's schedules (ignoring case).
		/// </summary>
		public bool CheckExistedScheduleName()
		{
			return IndexOf(m_existedNames, m_v.Name, null) >= 0;
		}

		/// <summary>
		/// The index in ExistedSchedulesNames of another schedule whose entry in ExistedDescriptions is
		/// the description given (the dialog's text) or this schedule's Description(); -1 when none.
		/// </summary>
		public int CheckExistedScheduleDescription(string description)
		{
			return IndexOf(m_existedDescriptions, description, Description());
		}

		/// <summary>
		/// The first index of list, within ExistedSchedulesNames, whose entry equals a or b, leaving
		/// out the entry of this schedule as the server has it; -1 when none.
		/// </summary>
		private int IndexOf(string[] list, string a, string b)
		{
			for (int i = 0; list != null && m_existedNames != null && i < Math.Min(list.Length, m_existedNames.Length); i++)
			{
				bool own = !m_isNew && Same(m_existedNames[i], m_loaded.Name);
				if (!own && (Same(list[i], a) || Same(list[i], b)))
				{
					return i;
				}
			}
			return -1;
		}

		private static bool Same(string a, string b)
		{
			return a != null && b != null && string.Equals(a.Trim(), b.Trim(), StringComparison.OrdinalIgnoreCase);
		}

		#endregion

		#region Description

		/// <summary>
		/// The sentence SQL Server Agent shows for the current values, e.g. "Occurs every day at
		/// 12:00:00 AM. Schedule will be used starting on 1/15/2007."
		/// </summary>
		public string Description()
		{
			Values v = m_v;
			switch (v.Type)
			{
				case ScheduleFrequencyType.AutoStart:
					return "Start automatically when SQL Server Agent starts";
				case ScheduleFrequencyType.OnIdle:
					return "Start whenever the CPUs become idle";
				case ScheduleFrequencyType.OneTime:
					return "Occurs on " + DateText(v.StartDate) + " at " + TimeText(v.StartTime) + ".";
			}
			string s = "Occurs ";
			switch (v.Type)
			{
				case ScheduleFrequencyType.Daily:
					s += Every(v.Interval, "day");
					break;
				case ScheduleFrequencyType.Weekly:
					List<string> days = new List<string>();
					for (int d = 0; d < 7; d++)
					{
						if ((v.Interval & (1 << d)) != 0)
						{
							days.Add(s_days[d]);
						}
					}
					s += Every(v.RecurrenceFactor, "week") + (days.Count > 0 ? " on " + string.Join(", ", days) : "");
					break;
				case ScheduleFrequencyType.Monthly:
					s += Every(v.RecurrenceFactor, "month") + " on day " + v.Interval + " of that month";
					break;
				case ScheduleFrequencyType.MonthlyRelative:
					int n = Array.IndexOf(new int[] { 1, 2, 4, 8, 16 }, v.RelativeInterval);
					s += Every(v.RecurrenceFactor, "month") + " on the " + (n < 0 ? "" : s_ordinals[n]) + " "
						+ (v.Interval < 1 || v.Interval > 10 ? "" : s_days[v.Interval - 1]) + " of that month";
					break;
			}
			switch (v.SubDay)
			{
				case ScheduleFrequencySubDay.OneTime:
					s += " at " + TimeText(v.StartTime);
					break;
				case ScheduleFrequencySubDay.Hour:
				case ScheduleFrequencySubDay.Minute:
					s += " every " + v.SubDayInterval + (v.SubDay == ScheduleFrequencySubDay.Hour ? " hour(s)" : " minute(s)")
						+ " between " + TimeText(v.StartTime) + " and " + TimeText(v.EndTime);
					break;
			}
			s += ". Schedule will be used ";
			if (v.EndDate.Date == DateTime.MaxValue.Date)
			{
				return s + "starting on " + DateText(v.StartDate) + ".";
			}
			return s + "between " + DateText(v.StartDate) + " and " + DateText(v.EndDate) + ".";
		}

		private static string Every(int count, string unit)
		{
			return count == 1 ? "every " + unit : "every " + count + " " + unit + "(s)";
		}

		private static string DateText(DateTime d)
		{
			return DateTimeFormat.DateTimeToString(d, DateFormat.DateJM);
		}

		private static string TimeText(DateTime t)
		{
			return DateTimeFormat.DateTimeToString(t, DateFormat.TimeJM);
		}

		#endregion

		#region Server

		/// <summary>
		/// The T-SQL of the pending calls (see ExecuteScript); null when there is nothing to save.
		/// </summary>
		public string GenerateScript(bool SilentMode)
		{
			ArrayList calls = PendingCalls();
			return calls.Count == 0 ? null : ProcedureCall.Script(calls);
		}

		/// <summary>
		/// Runs the pending calls on Connection: the schedule's add or update, or for a schedule that
		/// is not a job's yet the whole new job. IsChanged and OldScheduleName still tell what changed
		/// since the load; a second run sends only what changed since this one.
		/// </summary>
		public void ExecuteScript()
		{
			ArrayList calls = PendingCalls();
			bool opened = ADOHelper.Open(m_con);
			try
			{
				foreach (ProcedureCall c in calls)
				{
					c.Execute(m_con);
				}
				if (calls.Count > 0)
				{
					Stored(m_con, m_jobName);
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

		/// <summary>
		/// Creates the job named JobName with one T-SQL step running the command, this schedule and
		/// its job server; after that the schedule is that job's.
		/// </summary>
		public void ExecuteSchedule()
		{
			ExecuteScript();
		}

		private ArrayList PendingCalls()
		{
			if (m_isJobSchedule || m_server != null)
			{
				return SaveCalls(m_jobName);
			}
			ArrayList calls = new ArrayList();
			calls.Add(new ProcedureCall("msdb.dbo.sp_add_job").Add("@job_name", m_jobName));
			calls.Add(new ProcedureCall("msdb.dbo.sp_add_jobstep").Add("@job_name", m_jobName).Add("@step_name", m_jobName)
				.Add("@subsystem", "TSQL").Add("@command", m_command));
			calls.AddRange(SaveCalls(m_jobName));
			calls.Add(new ProcedureCall("msdb.dbo.sp_add_jobserver").Add("@job_name", m_jobName).Add("@server_name", "(local)"));
			return calls;
		}

		/// <summary>
		/// The calls that save this schedule to the job (by name; by JobID when the name is null):
		/// sp_add_jobschedule when the server lacks it, sp_update_jobschedule with what differs from
		/// the server's values, none when nothing does.
		/// </summary>
		internal ArrayList SaveCalls(string jobName)
		{
			ArrayList calls = new ArrayList();
			int[] now = Msdb(m_v);
			if (m_server == null)
			{
				ProcedureCall add = JobCall("sp_add_jobschedule", jobName).Add("@name", m_v.Name);
				for (int i = 0; i < now.Length; i++)
				{
					add.Add(s_params[i], now[i]);
				}
				calls.Add(add);
			}
			else if (m_v.Name != m_server.Name || Differences(m_server).Count > 0)
			{
				ProcedureCall update = JobCall("sp_update_jobschedule", jobName).Add("@name", m_server.Name);
				if (m_v.Name != m_server.Name)
				{
					update.Add("@new_name", m_v.Name);
				}
				foreach (int i in Differences(m_server))
				{
					update.Add(s_params[i], now[i]);
				}
				calls.Add(update);
			}
			return calls;
		}

		/// <summary>
		/// The call that removes this schedule from the job.
		/// </summary>
		internal ProcedureCall DeleteCall(string jobName)
		{
			return JobCall("sp_delete_jobschedule", jobName).Add("@name", (m_server ?? m_v).Name);
		}

		/// <summary>
		/// After SaveCalls ran on con: the values are the loaded ones and the server's now.
		/// </summary>
		internal void Saved(SqlConnection con, string jobName)
		{
			Stored(con, jobName);
			m_isNew = false;
			m_loaded = m_v.Copy();
			m_rollback = m_v.Copy();
		}

		/// <summary>
		/// The values are the server's now; a schedule just added gets its schedule_id.
		/// </summary>
		private void Stored(SqlConnection con, string jobName)
		{
			if (m_server == null)
			{
				Read(con, jobName, m_v.Name, 0);
			}
			m_server = m_v.Copy();
		}

		private ProcedureCall JobCall(string procedure, string jobName)
		{
			ProcedureCall c = new ProcedureCall("msdb.dbo." + procedure);
			return jobName == null && m_jobId != null ? c.Add("@job_id", new Guid(m_jobId)) : c.Add("@job_name", jobName);
		}

		/// <summary>
		/// Reads the job's schedule by name (or by id when name is null) with sp_help_jobschedule and
		/// takes its schedule_id.
		/// </summary>
		private Values Read(SqlConnection con, string jobName, string name, int id)
		{
			SqlCommand cmd = new SqlCommand("msdb.dbo.sp_help_jobschedule", con);
			cmd.CommandType = CommandType.StoredProcedure;
			if (jobName == null && m_jobId != null)
			{
				cmd.Parameters.AddWithValue("@job_id", new Guid(m_jobId));
			}
			else
			{
				cmd.Parameters.AddWithValue("@job_name", jobName);
			}
			if (name != null)
			{
				cmd.Parameters.AddWithValue("@schedule_name", name);
			}
			else
			{
				cmd.Parameters.AddWithValue("@schedule_id", id);
			}
			using (SqlDataReader r = cmd.ExecuteReader())
			{
				if (!r.Read())
				{
					throw new PLException("The schedule '" + (name ?? id.ToString()) + "' of job '" + (jobName ?? m_jobId) + "' does not exist.", false);
				}
				Func<string, int> n = column => Convert.ToInt32(r[column]);
				m_scheduleId = n("schedule_id");
				Values v = new Values();
				v.Name = (string)r["schedule_name"];
				v.Enabled = n("enabled") != 0;
				v.Type = (ScheduleFrequencyType)n("freq_type");
				v.Interval = n("freq_interval");
				v.SubDay = (ScheduleFrequencySubDay)n("freq_subday_type");
				v.SubDayInterval = n("freq_subday_interval");
				v.RelativeInterval = n("freq_relative_interval");
				v.RecurrenceFactor = n("freq_recurrence_factor");
				v.StartDate = v.OneTimeDate = v.RecurringDate = ToDate(n("active_start_date"));
				v.EndDate = ToDate(n("active_end_date"));
				v.StartTime = v.OneTimeTime = v.RecurringTime = ToTime(n("active_start_time"));
				v.EndTime = ToTime(n("active_end_time"));
				return v;
			}
		}

		private static Values NewValues()
		{
			Values v = new Values();
			v.StartDate = v.OneTimeDate = v.RecurringDate = DateTime.Today;
			v.StartTime = v.OneTimeTime = v.RecurringTime = DateTime.Today;
			v.EndTime = DateTime.Today.Add(new TimeSpan(23, 59, 59));
			return v;
		}

		/// <summary>
		/// The values as msdb stores them, in the order of s_params.
		/// </summary>
		private static int[] Msdb(Values v)
		{
			return new int[] { v.Enabled ? 1 : 0, (int)v.Type, v.Interval, (int)v.SubDay, v.SubDayInterval,
				v.RelativeInterval, v.RecurrenceFactor, v.StartDate.Year * 10000 + v.StartDate.Month * 100 + v.StartDate.Day,
				v.EndDate.Year * 10000 + v.EndDate.Month * 100 + v.EndDate.Day,
				v.StartTime.Hour * 10000 + v.StartTime.Minute * 100 + v.StartTime.Second,
				v.EndTime.Hour * 10000 + v.EndTime.Minute * 100 + v.EndTime.Second };
		}

		/// <summary>
		/// Indexes into s_params of the values that differ from those of baseline.
		/// </summary>
		private List<int> Differences(Values baseline)
		{
			int[] now = Msdb(m_v), loaded = Msdb(baseline);
			List<int> result = new List<int>();
			for (int i = 0; i < now.Length; i++)
			{
				if (now[i] != loaded[i])
				{
					result.Add(i);
				}
			}
			return result;
		}

		private static DateTime ToDate(int yyyymmdd)
		{
			return yyyymmdd >= 99991231 ? DateTime.MaxValue : new DateTime(yyyymmdd / 10000, yyyymmdd / 100 % 100, yyyymmdd % 100);
		}

		private static DateTime ToTime(int hhmmss)
		{
			return DateTime.Today.Add(new TimeSpan(hhmmss / 10000, hhmmss / 100 % 100, hhmmss % 100));
		}

		#endregion

		#region XML

		/// <summary>
		/// The schedule with its editing state and connection string, for FromXml.
		/// </summary>
		public string ToXml()
		{
			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("Schedule");
			doc.AppendChild(root);
			WriteFields(root, this);
			if (m_con != null)
			{
				root.AppendChild(doc.CreateElement("ConnectionString")).InnerText = m_con.ConnectionString;
			}
			return doc.OuterXml;
		}

		public static ScheduleADOProperties FromXml(string xml)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(xml);
			ScheduleADOProperties s = new ScheduleADOProperties();
			ReadFields(doc.DocumentElement, s);
			XmlNode cs = doc.DocumentElement["ConnectionString"];
			s.m_con = cs == null ? null : new SqlConnection(cs.InnerText);
			s.m_rollback = s.m_v.Copy();
			return s;
		}

		private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>
		/// An element per field of o that has a value (a Values field as nested elements).
		/// </summary>
		private static void WriteFields(XmlElement e, object o)
		{
			foreach (FieldInfo f in o.GetType().GetFields(Fields))
			{
				object v = f.GetValue(o);
				if (v == null || v is SqlConnection || f.Name == "m_rollback")
				{
					continue;
				}
				XmlElement c = (XmlElement)e.AppendChild(e.OwnerDocument.CreateElement(f.Name));
				if (v is Values)
				{
					WriteFields(c, v);
				}
				else if (v is string[])
				{
					foreach (string item in (string[])v)
					{
						c.AppendChild(e.OwnerDocument.CreateElement("Item")).InnerText = item;
					}
				}
				else
				{
					c.InnerText = v is DateTime ? XmlConvert.ToString((DateTime)v, XmlDateTimeSerializationMode.RoundtripKind)
						: Convert.ToString(v, CultureInfo.InvariantCulture);
				}
			}
		}

		private static void ReadFields(XmlElement e, object o)
		{
			foreach (XmlElement c in e.ChildNodes)
			{
				FieldInfo f = o.GetType().GetField(c.Name, Fields);
				if (f == null)
				{
					continue;
				}
				Type t = f.FieldType;
				object v;
				if (t == typeof(Values))
				{
					v = new Values();
					ReadFields(c, v);
				}
				else if (t == typeof(string[]))
				{
					List<string> items = new List<string>();
					foreach (XmlNode item in c.ChildNodes)
					{
						items.Add(item.InnerText);
					}
					v = items.ToArray();
				}
				else if (t == typeof(DateTime))
				{
					v = XmlConvert.ToDateTime(c.InnerText, XmlDateTimeSerializationMode.RoundtripKind);
				}
				else
				{
					v = t.IsEnum ? Enum.Parse(t, c.InnerText) : Convert.ChangeType(c.InnerText, t, CultureInfo.InvariantCulture);
				}
				f.SetValue(o, v);
			}
		}

		#endregion
	}
}
