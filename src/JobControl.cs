/*
 * Holds the state of a user control for viewing and editing a SQL Server Agent-style job: its
 * pages, grids and editors for general data, steps, schedules, alerts, notification actions and
 * history, plus the connection, the job object and the event handlers it raises. Each constructor
 * stores the connection, job name and mode flags first, then builds the designer controls with
 * InitializeComponent, runs MyInitialize and writes an "open component" log entry. The second
 * constructor also adds a one-time schedule to the job and refreshes the schedule grid. The helper
 * methods turn resource keys into localized UI text and log messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using DevExpress.XtraGrid;
using System.Data.SqlClient;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Grid;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Job;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using System.Threading;
using DevExpress.XtraVerticalGrid.Rows;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.JobManagement;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public partial class JobControl : System.Windows.Forms.UserControl, IPageAbleADOControl, IPageAbleControlBase
	{
		private System.ComponentModel.IContainer components;

		internal System.Windows.Forms.Panel pnlGeneral;

		internal SimpleButton btnGenShow;

		private PropertiesControlPage[] m_pages;

		private string m_Caption = string.Empty;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblOwner;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblDiscr;
		private System.Windows.Forms.Label lblSourse;
		private System.Windows.Forms.Label lblCreated;
		private System.Windows.Forms.Label lblLastMod;
        private System.Windows.Forms.Label lblLastEx;
		internal DevExpress.XtraEditors.TextEdit txtSourse;
        internal DevExpress.XtraEditors.TextEdit txtCreated;
        internal DevExpress.XtraEditors.TextEdit txtLastMod;
        internal DevExpress.XtraEditors.TextEdit txtLastEx;
        internal DevExpress.XtraEditors.MemoEdit memDiscr;
        internal DevExpress.XtraEditors.ComboBoxEdit cbxCategory;
		internal DevExpress.XtraEditors.ComboBoxEdit cbxOwner;
        
		internal System.Windows.Forms.Panel pnlSteps;
		internal System.Windows.Forms.Label lblJobSepL; 
		internal System.Windows.Forms.Label lblMoveS;
        internal System.Windows.Forms.Label lblStartS;
		internal SimpleButton btnNewStep;
		internal SimpleButton btnInsertStep;
		internal SimpleButton btnDeleteStep;
        internal SimpleButton btnEditStep;
        internal ComboBoxEdit cbxStartS;
        internal GridControl grdSteps;
		internal DevExpress.XtraGrid.Views.Grid.GridView grvSteps;

		JobControl.JobStepActionEnum m_CurrentStepAction;        

		internal SimpleButton btnUPS;
		internal SimpleButton btnDownS;
		internal System.Windows.Forms.Panel pnlSchedule;
        internal SimpleButton btnNewSch;
        internal SimpleButton btnDeleteSch;
        internal SimpleButton btnEditSch;
        internal SimpleButton btnPickSch;
        internal GridControl grdSch;
		internal DevExpress.XtraGrid.Views.Grid.GridView grvSch;
		private System.Windows.Forms.Label lblSchMain;
        internal System.Windows.Forms.Panel pnlAlerts;
        internal SimpleButton btnAlertDelete;
        internal SimpleButton btnAlertEdit;
        internal SimpleButton btnAlertAdd;
        internal GridControl grdAlerts;
		internal DevExpress.XtraGrid.Views.Grid.GridView grvAlerts;
		private System.Windows.Forms.Label lblAlertMain;
		internal DevExpress.XtraEditors.CheckEdit chbEnabled;
        internal System.Windows.Forms.Panel pnlActions;
        internal CheckEdit chbEmail;
        internal CheckEdit chDelJob;
        internal CheckEdit chbLog;
        internal CheckEdit chbNet;
        internal CheckEdit chbPage;
        internal ComboBoxEdit cbxMail;
        internal ComboBoxEdit cbxPage;
        internal ComboBoxEdit cbxNet;
        internal ComboBoxEdit cbxMailAct;
        internal ComboBoxEdit cbxPageAct;
        internal ComboBoxEdit cbxNetAct;
        internal ComboBoxEdit cbxLogAct;
        internal ComboBoxEdit cbxDelJobAct;
        internal SimpleButton btnEMailShow;
        internal SimpleButton btnPageShow;
        internal SimpleButton btnNetShow;
        private System.Windows.Forms.Label lblActionsMain;
		/// <summary>
		/// Set by both constructors and shared with the schedule object built in the second one;
		/// the second constructor opens it only while that schedule is being filled in.
		/// </summary>
		SqlConnection con;

        private HelpTopics m_Helptop;
        /// <summary>
        /// The job being edited; the second constructor reads its schedule collection and passes
        /// the new schedule back through ChangeScheduleOptions.
        /// </summary>
        private Quest.DBAdmin.MsSql.SqlNsJM.PL.JobPropertiesPL m_job;
        private string m_JobName;
        /// <summary>
        /// A field initializer, so one form instance exists per control before either constructor
        /// body runs.
        /// </summary>
        private ViewJobsInGroupForm m_JobInGRForm = new ViewJobsInGroupForm();
        private bool m_firsTimeLoad = true, m_firstTimeEnter = true;
        private bool m_OKOperator = true;
        private string m_err_mes = string.Empty;

		/// <summary>
		/// The fields are assigned before InitializeComponent and MyInitialize, so the connection,
		/// name and flags are already in place when those calls run. Unlike the other constructor,
		/// the logging comes last and IsNewJob is taken from the caller.
		/// </summary>
		public JobControl(SqlConnection connection, string JobName, bool ChangeJobMode, bool IsNewJob )
		{
			con = connection;
            m_JobName = JobName;
            m_IsNewJob = IsNewJob;
			m_ChangeMode = ChangeJobMode;
			InitializeComponent();            		
			MyInitialize();
			Settings.LoggerWriteOpenComponentString(Settings.JobUnitName);
		}
		/// <summary>
		/// Opens a job with a single one-time schedule already attached. m_IsNewJob is always set
		/// to true here, and the log entry is written before anything else, so it is written even
		/// if the name check below throws.
		/// </summary>
		public JobControl(SqlConnection connection, string JobName, bool ChangeJobMode, string ScheduleName, DateTime ScheduleDateTime)
		{
			Settings.LoggerWriteOpenComponentString(Settings.JobUnitName);
			con = connection;
			m_JobName = JobName;
			m_IsNewJob = true;
			m_ChangeMode = ChangeJobMode;
			InitializeComponent();            
			// Null, empty and whitespace-only names are rejected; for example "   " trims to
			// string.Empty and throws. The check runs after InitializeComponent but before
			// MyInitialize, so no schedule work starts for a bad name.
			if ((ScheduleName == null) || (ScheduleName.Trim() == string.Empty))
			{
                throw new Exception(Settings.Resource.ScheduleProperties.GetResString("errSetName"));
			}
			MyInitialize();
			ScheduleForJob sched = new ScheduleForJob();
			// The schedule properties object is built against the live connection with the job
			// name and the job's schedule collection, and the connection is closed again once
			// every property is set.
			ADOHelper.Connect(con);
            sched.LinkToSchedule = new ScheduleADOProperties(con, null, true, JobName, null, false, m_job.CollShedules);
			// The single ScheduleDateTime value is assigned to all four date and time properties,
			// so the one-time run and the active start begin at the same moment.
			sched.LinkToSchedule.FrequencyType = Quest.JobManagement.ScheduleFrequencyType.OneTime;
			sched.LinkToSchedule.OneTimeStartDate = ScheduleDateTime;
			sched.LinkToSchedule.OneTimeStartTime = ScheduleDateTime;
			sched.LinkToSchedule.ActiveStartDate = ScheduleDateTime;
			sched.LinkToSchedule.ActiveStartTimeOfDay = ScheduleDateTime;
			sched.LinkToSchedule.ScheduleName = ScheduleName;
			ADOHelper.Disconnect(con);
			// The schedule is added to the job only after every field is set. After that, the
			// grid and the button states are refreshed so they reflect the new schedule.
			m_job.ChangeScheduleOptions(sched);
			grdSch.RefreshDataSource();
			m_ChangeButtonStatus();
		}
		#region Help Section
		
		/// <summary>
		/// Looks up UI text in the JobProperties resource set; log text comes from a separate set
		/// (see GetLogResString).
		/// </summary>
		private string GetResString(string key)
		{
			return Settings.Resource.JobProperties.GetResString(key);
		}
		private string GetLogResString(string key)
		{
			// Log messages use the JobPropertiesLog resource set, so the same key can resolve to
			// different text here than in GetResString.
			return Settings.Resource.JobPropertiesLog.GetResString(key);
		}
		private void InformLog(string key)
		{
			// Writes the localized message with Information severity under the fixed source "Job
			// properties UI".
			Settings.Logger.Write(GetLogResString(key), SeverityLevels.Information, "Job properties UI");
		}
		private void ErrorLog(string key, Exception ex)
		{
			// The exception message is appended to the localized text; for a key that resolves to
			// "Save failed" and a message "Timeout", the entry reads "Save failed .Exeption:
			// Timeout", written as an Error.
			Settings.Logger.Write(GetLogResString(key) + " .Exeption: " + ex.Message, SeverityLevels.Error, "Job properties UI");
		}
		/// <summary>
		/// Walks the control tree depth-first from ctl. Only controls whose Tag text contains
		/// "localizable" get new Text, looked up with the control's Name as the key. Children are
		/// visited whether or not their parent matched, and a control with a null Tag is left
		/// unchanged.
		/// </summary>
		private void LocalizeRec(System.Windows.Forms.Control ctl)
		{
			if ((ctl.Tag != null) && (ctl.Tag.ToString().IndexOf("localizable") != -1))
			{
				ctl.Text = Settings.Resource.JobProperties.GetResString(ctl.Name);
			}
			// The recursion continues into every child collection, so nested panels and group
			// boxes are localized as well.
			foreach (Control ctlSub in ctl.Controls)
			{
				LocalizeRec(ctlSub);
			}
		}

		#endregion
		private System.Windows.Forms.Panel pnlHistory;
		private System.Windows.Forms.Label lblViewJobHistory;
		private System.Windows.Forms.Label lblJobName;
		private DevExpress.XtraEditors.TextEdit txtJobName;
		private System.Windows.Forms.GroupBox gbxHistory;
		private DevExpress.XtraEditors.MemoEdit memHistory;
		private System.Windows.Forms.Label lblNotific;
		private System.Windows.Forms.Label lblDetails;
		private DevExpress.XtraEditors.TextEdit txtNotification;
		private DevExpress.XtraEditors.SimpleButton btnHisRead;
		private System.Windows.Forms.ImageList JobImList;

		private ProgressEventArgs ea;

		#region Progress Event
		private ProcessEventHandler m_ProgressHandler;
		#endregion

        bool m_InInit;

		/// <summary>
		/// Taken from the caller in the first constructor and forced to true in the second.
		/// </summary>
		private bool m_IsNewJob;

		private AlertPropertiesControl m_ViewAlertCtl;
        DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo m_hInfo;
        PL.JobStep.JobStep m_tempStep;

        private DevExpress.XtraTreeList.TreeList treeHistory;
        private System.Windows.Forms.ImageList ilstHis;
        private StepForJob m_curStepObj = null;

        object m_OperShowSender = null;

		private System.Windows.Forms.PictureBox pictureBox1;
		private DevExpress.XtraEditors.TextEdit txtName;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox pictureBox4;
		private System.Windows.Forms.PictureBox pictureBox5;
		int m_NewJobStepNum = 0;
		private System.Windows.Forms.PictureBox pictureBox6;
		/// <summary>
		/// Copied from ChangeJobMode in both constructors.
		/// </summary>
		private bool m_ChangeMode;
		private string m_oldJobName;
		private ScheduleForJob m_CurrentSchedule;
		
		private Thread m_SaveThread;
		private DialogResult m_DR;
		private System.Windows.Forms.PictureBox pictureBox7;
		private System.Windows.Forms.PictureBox pictureBox8;
		private System.Windows.Forms.PictureBox pictureBox9;

        private bool m_SaveAndRead = false;
        private bool m_Refreshing;
		private System.Windows.Forms.Label splitter;
        private System.Windows.Forms.Label lblJobStatus;
        private System.Windows.Forms.Label lblNotifications;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblOtherActions;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label splitter1;
		private System.Windows.Forms.Label lblDefineJob;

		#region moved events
		private SelectPageEventHandler m_SelectPageHandler;
		private Control activeControl;

		private SelectPageEventHandler m_DisablePageHandler;

		#region For save
		/// <summary>
		/// Like the page-select and disable handlers above, these fields hold delegates that other
		/// code attaches; this file only declares them.
		/// </summary>
		private SelectPageEventHandler m_EnablePageHandler;
		private EventHandler m_RenameFormHandler;
		private EventHandler m_WantToQuitHandler;
		private ButtonStatusEventHandler m_ButtonStatusHandler;
		#endregion

		private SomeActionHandler m_SomeActionHandler;
		#endregion						
	}
}
