namespace Quest.JobManagement
{
	/// <summary>
	/// When a schedule runs, as msdb's freq_type.
	/// </summary>
	public enum ScheduleFrequencyType
	{
		OneTime = 1,
		Daily = 4,
		Weekly = 8,
		Monthly = 16,
		MonthlyRelative = 32,
		AutoStart = 64,
		OnIdle = 128
	}

	/// <summary>
	/// How often a schedule runs within its day, as msdb's freq_subday_type.
	/// </summary>
	public enum ScheduleFrequencySubDay
	{
		OneTime = 1,
		Minute = 4,
		Hour = 8
	}
}
