namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Severity of a log entry. A logger writes an entry whose level is at least its LoggingLevel.
	/// </summary>
	public enum SeverityLevels
	{
		Trace = 0,
		Debug = 1,
		Information = 2,
		Warning = 3,
		Error = 4
	}
}
