using System;
using Quest.DBAdmin.Common.Sys;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL
{
	/// <summary>
	/// Settings of the business layer. Its logger writes to the same file as the UI's.
	/// </summary>
	public class Settings
	{
		private static Logger s_logger;

		public static Logger Logger
		{
			get
			{
				if (s_logger == null)
				{
					string path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\Quest Software\\SQL-NS";
					s_logger = new Logger("SqlNsJM");
					s_logger.LogFileName = path + "\\SqlNsJM.log";
				}
				return s_logger;
			}
		}
	}
}
