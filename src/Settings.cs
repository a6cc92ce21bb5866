/*
 * Holds static, application-wide settings for the SQL-NS UI: fixed limits and defaults, help file
 * paths, resource manifest names, sample script text, and a shared logger and resource helper. The
 * logger and the resource helper are each created on first access and reused afterwards. The
 * logger takes its level from m_logLevel when it is created, and the LoggingLevel setter later
 * pushes new levels to both this logger and the PL-layer logger. LoggerWriteOpenComponentString
 * caches the assembly version text that LoggerWriteCloseComponentString reuses, so the close
 * message carries the version only after an open call has run.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	using System;
	using System.Windows.Forms;
	using System.IO;


	public class Settings
	{
		/// <summary>
		/// Backs SaveScriptToLog and defaults to true. Being static, it is one value for the whole
		/// process rather than per instance.
		/// </summary>
		private static bool m_saveToLog = true;

		/// <summary>
		/// Version suffix for component log lines; stays null until the first
		/// LoggerWriteOpenComponentString call fills it.
		/// </summary>
		private static string m_version = null;

		/// <summary>
		/// Created by the Logger getter on first use and then returned on every later access.
		/// </summary>
		private static Quest.DBAdmin.Common.Sys.Logger s_logger;

		/// <summary>
		/// Created by the Resource getter on first use and then reused.
		/// </summary>
		private static Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ResourceHelper s_resourceHelper;

		/// <summary>
		/// Characters that Windows does not allow in file names. ImpossibleSymbolsToFileName hands
		/// out this same array, so any change a caller makes to its elements is seen by every later
		/// caller.
		/// </summary>
		private static string[] m_imposSymb = new string[] {">", "<", "|", "\"", "?", "\\", "/", "*", ":"};

		/// <summary>
		/// The only instance field; every other setting here is static and shared.
		/// </summary>
		private bool hidePasswordInLoginScript;

		/// <summary>
		/// Minimum size of the SQL-NS
		/// </summary>
		public static System.Drawing.Size MinimumSize
		{
			get
			{
				// Adds the window frame to a 638 by 515 client area, with the border counted on
				// both sides and the caption counted once in height. For example, a frame border 4
				// pixels wide gives a width of 638 + 8 = 646.
				return new System.Drawing.Size(638+SystemInformation.FrameBorderSize.Width*2,515+SystemInformation.CaptionHeight+SystemInformation.FrameBorderSize.Height*2);
			}
		}

		public static string HelpFilePath
		{
			get
			{
				string s = System.Reflection.Assembly.GetAssembly(typeof(Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpFile)).Location;
				// Keeps the directory part by cutting at the last backslash. A location with no
				// backslash makes LastIndexOf return -1, and Substring then throws
				// ArgumentOutOfRangeException.
				s = s.Substring(0, s.LastIndexOf("\\"));
				s += "\\DBObjEditor.chm";
				return s;
			}
		}
		public static string HelpFileToadPath
		{
			get
			{
				// Starts from the executing assembly rather than the one holding HelpFile, and
				// cuts at the platform separator.
				string s = System.Reflection.Assembly.GetExecutingAssembly().Location;
				s = s.Substring(0, s.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
				// Climbs two folders up and into Help. The ".." segments are left in the returned
				// string unresolved.
				s += "\\..\\..\\Help\\DBObjEditor.chm";
				return s;
			}
		}

		/// <summary>
		/// Minimum for date in Alert
		/// </summary>
		public static System.DateTime AlertMinDate
		{
			get {return new DateTime(1900, 1, 1);}
		}

		public static bool SaveScriptToLog
		{
			get {return m_saveToLog;}
			set{m_saveToLog = value;}
		}
		
		public static string ApplicationName
		{
			get {return "SqlNsJM";}
		}
		
        public static string MigrateHistoryPath
		{
			get { return "MigrateHistory.xml"; }
		}

        public static Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ResourceHelper Resource
        {
            get
            {
                if (s_resourceHelper == null)
                {
                    s_resourceHelper = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ResourceHelper();
                }

                return s_resourceHelper;
            }
        }

        /// <summary>
        /// Read when the logger is first created, so a LoggingLevel set before that first access
        /// still applies to the new logger.
        /// </summary>
        private static int m_logLevel = (int) Quest.DBAdmin.Common.Sys.SeverityLevels.Information;

        public static Quest.DBAdmin.Common.Sys.Logger Logger
		{
			get
			{
				if(s_logger==null)
				{
					// Makes sure the per-user folder exists before the logger writes its file into
					// it.
					string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData )+"\\Quest Software\\SQL-NS";
					if(!System.IO.Directory.Exists(path))
					{
						System.IO.Directory.CreateDirectory(path);
					}
					s_logger = new Quest.DBAdmin.Common.Sys.Logger(ApplicationName);
                    // The full file name is rebuilt from the same folder, giving a name such as
                    // ...\Quest Software\SQL-NS\SqlNsJM.log.
                    s_logger.LogFileName = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData ) + "\\Quest Software\\SQL-NS\\" + Settings.ApplicationName + ".log";
                    // Applies whatever level is stored at creation time; after that, only the
                    // LoggingLevel setter changes it.
                    s_logger.LoggingLevel = m_logLevel;
				}
				return s_logger;
			}
		}

        public static int LoggingLevel
        {
            get
            {
                return m_logLevel;
            }
            set
            {
                m_logLevel = value;
                // Reading Logger here creates the logger if it does not exist yet, so the new
                // level is never lost.
                Logger.LoggingLevel = m_logLevel;
                // Keeps the PL-layer logger at the same level as this one.
                Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings.Logger.LoggingLevel = m_logLevel;
            }
        }

		public static String ProgramName
		{
			get
			{
				// Assembly.ToString gives the full display name, for example "Name, Version=...,
				// Culture=..., PublicKeyToken=...".
				string text = System.Reflection.Assembly.GetEntryAssembly().ToString();

				try
				{
					// Keeps only the simple name before the first comma. If there is no comma,
					// IndexOf returns -1, Substring throws, and the catch returns the full text
					// unchanged.
					text = text.Substring( 0, text.IndexOf( ',' ) );

				}
				catch
				{}
				return text;
			}
		}

		public static String[] ImpossibleSymbolsToFileName
		{
			get{return m_imposSymb;}
		}

        public static int GenerateDataScriptMaxRowsToScriptCount
        {
            get
            {
                // Fixed upper limit on rows for a generated data script.
                return 100000;
            }
        }

        public static int GenerateDataScriptMaxCharsInScriptPreviewCount
        {
            get
            {
                // Fixed upper limit on characters shown in the script preview.
                return 1000000;
            }
        }

        public static bool BackupWithLiteSpeedDefault
        {
            get
            {
                return true;
            }
        }

        public static bool RestoreWithLiteSpeedDefault
        {
            get
            {
                return true;
            }
        }

        public bool HidePasswordInLoginScript
        {
            get
            {
                return hidePasswordInLoginScript;
            }
            set
            {
                hidePasswordInLoginScript = value;
            }
        }

		#region UnitNames
		static public string PropertiesControlUnitName
		{
			get{return "Properties Control UI";}
		}

		static public string ConnectionPropertiesUnitName
		{
			get{return "Connection Properties UI";}
		}

		static public string OpenDialogUnitName
		{
			get{return "Open Dialog UI";}
		}

		static public string SchedulePropertiesUnitName
		{
			get{return "Schedule Properties UI";}
		}

		static public string OperatorPropertiesUnitName
		{
			get{return "Operator Properties UI";}
		}

		static public string ErrorMessagesUnitName
		{
			get{return "ErrorMessageSearch UI";}
		}	

		static public string AlertPropertiesUnitName
		{
			get{return "Alert Properties UI";}
		}
		
		static public string JobStepUnitName
		{
			get{return "Job Step UI";}
		}

		static public string JobUnitNameUI
		{
			get{return "Job Properties UI";}
		}

		/// <summary>
		/// Returns the same text as JobProperties.
		/// </summary>
		static public string JobUnitName
		{
			get{return "Job Properties";}
		}

		static public string JobProperties
		{
			get{return "Job Properties";}
		}

		static public string MiscUtilsUnitName
		{
			get{return "Misc Utils UI";}
		}
		#endregion UnitNames

		#region StaticStrings

		public static string SaveExceptionString
		{
			// Looked up through the resource helper on each access instead of being cached.
			get{return Resource.Utils.GetResString("msgSaveExceptionString");}
		}

		public static string ReadExceptionString
		{
			get{return Resource.Utils.GetResString("msgReadExceptionString");}
		}

		#endregion StaticStrings

		#region ServerPropertiesDMORegPrefix

		/// <summary>
		/// Server Properties DMO Registry prefix value for Reg
		/// </summary>
		public static string ServerPropDMORegPrefix
		{
			// Fixed prefix strings for server property registry values; each of the three is a
			// distinct literal ending in a colon.
			get {return "Reg:";}
		}
		/// <summary>
		/// Server Properties DMO Registry prefix value for Reg Directory
		/// </summary>
		public static string ServerPropDMORegDirPrefix
		{
			get{return "RegDir:";}
		}

		/// <summary>
		/// Server Properties DMO Registry prefix value for Reg Manual
		/// </summary>
		public static string ServerPropDMORegManualPrefix
		{
			get{return "RegManual:";}
		}

		#endregion ServerPropertiesDMORegPrefix

		#region ResourceNames
		
		#region DBAdmin.MsSql.SqlNsJM.UI

		/// <summary>
		/// Full manifest resource names, built as the namespace path plus the resource file name
		/// ending in ".resources".
		/// </summary>
		public static string NameOfResourceComponentStrings
		{
			get
			{
				return "Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.Resources.ProjectStrings.resources";
			}
		}

		public static string NameOfUtils
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.Resources.ProjectStrings.resources";}
		}

		#endregion

		#region PropertyContorl UI

		public static string NameOfResourcePropertiesControl
		{
			get {return "Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl.Resources.ProjectStrings.resources";}
		}

		#endregion PropertyContorl UI

		#region Operator UI

		public static string NameOfResourceOperatorProperties
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.OperatorProperties.Resources.ProjectStrings.resources";}
		}

		/// <summary>
		/// Log-message resources use a separate ProjectStringsLog file next to the ProjectStrings
		/// file.
		/// </summary>
		public static string NameOfResourceOperatorPropertiesLog
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.OperatorProperties.Resources.ProjectStringsLog.resources";}
		}

		#endregion Operator UI

		#region AlertProperties UI

		/// <summary>
		/// Name of Resource for AlertProperties class.
		/// </summary>
		public static string NameOfResourceAlertProperties
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertProperties.Resources.ProjectStrings.resources";}
		}

		public static string NameOfResourceAlertPropertiesLog
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertProperties.Resources.ProjectStringsLog.resources";}
		}

		#endregion AlertProperties UI	

		#region JobStepProperties UI

		public static string NameOfResourceJobStep
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources.ProjectStrings.resources";}
		}

		public static string NameOfResourceJobStepLog
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources.ProjectStringsLog.resources";}
		}

		#endregion JobStepProperties UI

		#region Job UI
				
		public static string NameOfResourceJob
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.Job.Resources.ProjectStrings.resources";}
		}

		public static string NameOfResourceJobLog
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.Job.Resources.ProjectStringsLog.resources";}
		}

		#endregion Job UI
		
		#region MessageSearch UI

		public static string NameOfResourceErrorMessageSearch
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.Resources.ProjectStrings.resources";}
		}

		public static string NameOfResourceErrorMessageSearchLog
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.Resources.ProjectStringsLog.resources";}
		}

		#endregion MessageSearch UI

		#region Dialogs UI

		public static string NameOfResourceDialogs
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs.Resources.ProjectStrings.resources";}
		}

		#endregion Dialogs UI

		#region ConnectionProperties UI

		public static string NameOfResourceConnectionProperties
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties.Resources.ProjectStrings.resources";}
		}

		public static string NameOfLogResourceConnectionProperties
		{
			// Unlike the other log resources, this one is named LogStrings rather than
			// ProjectStringsLog.
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties.Resources.LogStrings.resources";}
		}

		#endregion ConnectionProperties UI

		#region Schedule UI

		public static string NameOfResourceSchedule
		{
			get{return "Quest.DBAdmin.MsSql.SqlNsJM.UI.Schedule.Resources.ProjectStrings.resources";}
		}

		#endregion Schedule UI

		#endregion ResourceNames

		#region HelpRoutines

		public static void LoggerWriteOpenComponentString(string ComponentName)
		{
			// Builds the version suffix only once, from the assembly that contains
			// AlertPropertiesControl.
			if(m_version==null)
			{
				m_version=", version: "+System.Reflection.Assembly.GetAssembly(typeof(Quest.DBAdmin.MsSql.SqlNsJM.UI.AlertPropertiesControl)).GetName().Version;
			}
			Logger.Write("Starting component: "+ComponentName+m_version, Quest.DBAdmin.Common.Sys.SeverityLevels.Information, ComponentName);
		}

		public static void LoggerWriteCloseComponentString(string ComponentName)
		{
			// Reuses the cached suffix. If no open call has run yet, m_version is null and the
			// concatenation adds nothing.
			Logger.Write("Closing component: "+ComponentName+m_version, Quest.DBAdmin.Common.Sys.SeverityLevels.Information, ComponentName);
		}

        public static String GenerateSQLScriptCreateSampleString
        {
            get
            {
                // Sample text for a CREATE script. Each batch ends with GO and CRLF line breaks,
                // and it uses SampleUDT, which the dependency sample defines.
                return "CREATE TABLE SampleTable\r\n(SampleColumn1 datetime NULL,\r\nSampleColumn2 SampleUDT)\r\nGO\r\n";
            }
        }

        public static String GenerateSQLScriptDropSampleString
        {
            get
            {
                // Matching sample for the DROP part of a script, followed by a blank line.
                return "DROP TABLE SampleTable\r\nGO\r\n\r\n";
            }
        }

        public static String GenerateSQLScriptForallDependSampleString
        {
            get
            {
                // Defines the SampleUDT type that the CREATE sample depends on.
                return "sp_addtype SampleUDT, int \r\nGO\r\n\r\n";
            }
        }

        public static String GenerateSQLScriptHeadersSampleString
        {
            get
            {
                // Fixed sample header comment that is placed before a scripted object.
                return "/* OBJECT: table: SampleTable    SCRIPT DATE: 07.12.2004 */\r\n\r\n";
            }
        }

        public static String GenerateSQLScriptUseSampleString
        {
            get
            {
                // Sample USE statement with a bracketed placeholder database name.
                return "use [SampleDatabaseName]\r\n\r\n";
            }
        }

		#endregion HelpRoutines
    }

}
