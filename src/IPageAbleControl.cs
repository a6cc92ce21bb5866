/*
 * Declares the contracts for a multi-page properties control and the window that hosts such
 * controls. An implementer of IPageAbleControlBase exposes its pages, panel, caption and help
 * topic, and supplies handlers for the OK, cancel, refresh, stop, suspend and resume commands and
 * for page switches. In the other direction, it raises events that select, disable or enable a
 * page, rename the form, ask to quit or report process progress. IPageAbleADOControl adds an open
 * SQL Server connection on top of this.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	using System;
	using System.Windows.Forms;
	using System.Data.SqlClient;

	using Quest.JobManagement.Events;
	using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

	public interface ISqlNsWindow
	{
		/// <summary>
		/// A class implementing both this interface and IPageAbleControlBase can satisfy this event
		/// and the base interface's one with a single public event of the same delegate type.
		/// </summary>
		event SomeActionHandler SomeActionHappened;
	}


	public delegate void PageChagesHandler(object sender, PageChangesEventArgs e);
	public delegate void SelectPageEventHandler(SelectPageEventArgs e);

	public interface IPageAbleControlBase : IDisposable
	{
		PropertiesControlPage[] Pages { get;}
		Panel ControlPanel {get;}
		string Caption { get;}
		HelpTopics HelpTopic { get;}

		/// <summary>
		/// The command handlers use the (object, EventArgs) shape, so they can be attached directly
		/// to WinForms Click events.
		/// </summary>
		void OKHandler (object sender, System.EventArgs e);
		void CancelHandler (object sender, System.EventArgs e);
		void RefreshHandler (object sender, System.EventArgs e);
		void StopHandler (object sender, System.EventArgs e);
		void ResumeProcessHandler (object sender, System.EventArgs e);
		void SuspendProcessHandler (object sender, System.EventArgs e);
		/// <summary>
		/// The before-change handler receives PageChangesEventArgs, while the after-change handler
		/// gets plain EventArgs.
		/// </summary>
		void BeforePageChangedHandler (object sender, PageChangesEventArgs e);
		void AfterPageChangedHandler (object sender, System.EventArgs e);
		void ChangeDatabase(object sender, string NewDatabase);
		bool IsHelpAvailable { get; }

		string GenerateScript(bool SilentMode);

		event SelectPageEventHandler ChangeSelectedPage;
		event SelectPageEventHandler DisablePage;
		event SelectPageEventHandler EnablePage;
		event EventHandler RenameForm;
		event EventHandler WantToQuit;
		event ProcessEventHandler ProcessWork;
		/// <summary>
		/// The result is a ToolBarButtons flag set, so several buttons are reported at once by
		/// OR-ing values.
		/// </summary>
		ToolBarButtons GetButtonStatus();
		event SomeActionHandler SomeActionHappened;
	}

	public interface IPageAbleADOControl : IPageAbleControlBase
	{
		SqlConnection Connection { get; }
	}
}
