using System;
using System.Globalization;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	public enum DateFormat
	{
		/// <summary>Date and time, long form.</summary>
		Long,
		/// <summary>Time of day only.</summary>
		Time,
		/// <summary>Date and time with seconds.</summary>
		Detailed,
		/// <summary>Date as SQL Server Agent writes it in schedule descriptions.</summary>
		DateJM,
		/// <summary>Time as SQL Server Agent writes it in schedule descriptions.</summary>
		TimeJM
	}

	/// <summary>
	/// Formats dates and times for the dialogs.
	/// </summary>
	public class DateTimeFormat
	{
		public static string DateTimeToString(DateTime value, DateFormat format)
		{
			switch (format)
			{
				case DateFormat.Long:
					return value.ToString("D") + " " + value.ToString("T");
				case DateFormat.Time:
					return value.ToString("T");
				case DateFormat.DateJM:
					return value.ToString("M/d/yyyy", CultureInfo.InvariantCulture);
				case DateFormat.TimeJM:
					return value.ToString("h:mm:ss tt", CultureInfo.InvariantCulture);
				default:
					return value.ToString("G");
			}
		}

		/// <summary>
		/// Remaining time as hh:mm:ss.
		/// </summary>
		public static string DateTimeToWaitString(TimeSpan remaining)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", (int)remaining.TotalHours, remaining.Minutes, remaining.Seconds);
		}
	}
}
