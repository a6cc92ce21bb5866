using System;
using System.IO;

namespace Quest.DBAdmin.Common.Sys
{
	/// <summary>
	/// Appends timestamped entries to a log file. Writing never throws.
	/// </summary>
	public class Logger
	{
		private string m_applicationName;
		private string m_logFileName;
		private int m_loggingLevel = (int)SeverityLevels.Information;

		public Logger(string applicationName)
		{
			m_applicationName = applicationName;
			m_logFileName = applicationName + ".log";
		}

		public string LogFileName
		{
			get { return m_logFileName; }
			set { m_logFileName = value; }
		}

		/// <summary>
		/// The lowest SeverityLevels value, as an int, that is written.
		/// </summary>
		public int LoggingLevel
		{
			get { return m_loggingLevel; }
			set { m_loggingLevel = value; }
		}

		public void Write(string message, SeverityLevels level)
		{
			Write(message, level, m_applicationName);
		}

		public void Write(string message, SeverityLevels level, string unit)
		{
			if ((int)level < m_loggingLevel)
			{
				return;
			}
			try
			{
				lock (this)
				{
					File.AppendAllText(m_logFileName, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}\t{1}\t{2}\t{3}{4}",
						DateTime.Now, level, unit, message, Environment.NewLine));
				}
			}
			catch (Exception)
			{
			}
		}
	}
}
