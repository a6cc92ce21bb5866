using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.Common.Sys;
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
	/// <summary>
	/// Summary description for HelpFile.
	/// </summary>
	public class HelpFile
	{
		/// <summary>
		/// Event about thee help request
		/// </summary>
		public static event SendHelpRequestHandler HelpRequest;

		public static void ShowHelp(object sender,HelpTopics Topic)
		{
			// The help file path is only logged. Help is shown only if a HelpRequest listener is
			// subscribed.
			Settings.Logger.Write(string.Format("Searching help file '{0}'.",Settings.HelpFileToadPath), SeverityLevels.Information);
			if(HelpRequest!=null)
			{
				// Every subscribed listener receives the topic; with none, the call does nothing
				// beyond the log entry.
				HelpRequest(sender,Topic);
				return;
			}
		}
	}
}
