using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
	/// <summary>
	/// The days an operator may be paged, as msdb's pager_days bits. The dialog ORs day bits into
	/// AlwaysActive, so it is 0; it is stored as every day from 00:00:00 to 23:59:59.
	/// </summary>
	[Flags]
	public enum PagerWorkingDays
	{
		AlwaysActive = 0,
		Sunday = 1,
		Monday = 2,
		Tuesday = 4,
		Wednesday = 8,
		Thursday = 16,
		Friday = 32,
		Saturday = 64
	}

	/// <summary>
	/// One row of the pager schedule grid: a day, whether it is on, and its hours.
	/// </summary>
	public class DayWorkingPeriod
	{
		private string m_day;
		private bool m_enabled;
		private DateTime m_startTime = DateTime.Today;
		private DateTime m_endTime = DateTime.Today;

		public DayWorkingPeriod(string dayName)
		{
			m_day = dayName;
		}

		public string Day
		{
			get { return m_day; }
		}

		public bool Enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; }
		}

		public DateTime StartTime
		{
			get { return m_startTime; }
			set { m_startTime = value; }
		}

		public DateTime EndTime
		{
			get { return m_endTime; }
			set { m_endTime = value; }
		}
	}
}
