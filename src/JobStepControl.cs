/*
 * Shows and edits one job step of a SQL Server job in a control whose General and Advanced panels
 * are handed to a host as pages. The constructors obtain a JobStep object, MyInit lays out and
 * localizes the controls, and FirstDataLoad copies the step's values into them while their change
 * handlers are detached; comboType_SelectedIndexChanged then shows only the fields that fit the
 * chosen subsystem. On OK, ApplyChanges validates the input and SetNewPropertiesInJobStep copies
 * the controls back into the step. The save, SQL syntax check or user-name load then runs on the
 * shared applyThread. The step reports back through events that are marshalled onto the UI thread
 * and end with progress events and, on success, WantToQuit. In JobMode the step belongs to the
 * caller and is changed only in memory, with a snapshot that Cancel and Refresh restore.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement.Events;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using ActiproSoftware.SyntaxEditor;
using System.Data.SqlClient;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	/// <summary>
	/// Implements IPageAbleADOControl, so the host reads Pages, Caption and GetButtonStatus and
	/// calls the OK, Cancel, Refresh, Stop, Suspend and Resume handlers below.
	/// </summary>
	public class JobStepControl : System.Windows.Forms.UserControl, IPageAbleADOControl, System.IDisposable
	{
		/// <summary>
		/// Signature of SomethingChanged, which passes only the EventArgs and no sender.
		/// </summary>
		public delegate void SomethingChangedEventHandler(System.EventArgs arg);
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components;

		#region Windows controls
		#region TabPage General
		/// <summary>
		/// Both panels start as designer children of this control; MyInit removes them and wraps
		/// each in a PropertiesControlPage, so the host displays them as separate pages.
		/// </summary>
		private System.Windows.Forms.Panel pnlAdvanced;
		private DevExpress.XtraEditors.TextEdit editName;
		private System.Windows.Forms.Label lblType;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Panel pnlGeneral;
		private DevExpress.XtraEditors.ComboBoxEdit comboType;
		private DevExpress.XtraEditors.ComboBoxEdit comboDBName;
		private System.Windows.Forms.Label lblAdditionalString;
		private System.Windows.Forms.Label lblCommand;
		/// <summary>
		/// These three check edits form one radio group (RadioGroupIndex 1, set in MyInit) that
		/// picks the ActiveX script language; textOther holds the language name when checkOther is
		/// on.
		/// </summary>
		private DevExpress.XtraEditors.CheckEdit checkVBScript;
		private DevExpress.XtraEditors.CheckEdit checkJScript;
		private DevExpress.XtraEditors.CheckEdit checkOther;
		private DevExpress.XtraEditors.TextEdit textOther;
		private DevExpress.XtraEditors.SimpleButton buttonOpen;
		private DevExpress.XtraEditors.SimpleButton buttonSelectAll;
		private DevExpress.XtraEditors.SimpleButton buttonCopy;
		private DevExpress.XtraEditors.SimpleButton buttonPaste;
		private DevExpress.XtraEditors.SimpleButton buttonParse;
		private System.Windows.Forms.GroupBox gbGeneralProperties;
		private System.Windows.Forms.OpenFileDialog openDialog;
		/// <summary>
		/// Holds the step's command text; its highlighting language follows the subsystem and the
		/// script choice through UpdateSyntaxEditor.
		/// </summary>
		private ActiproSoftware.SyntaxEditor.SyntaxEditor EditorCommand;
		#endregion
		#region TabPage Advanced
		private DevExpress.XtraEditors.ComboBoxEdit comboActionIfSucceed;
		private DevExpress.XtraEditors.ComboBoxEdit comboActionIfFails;
		private System.Windows.Forms.GroupBox gbSuccessFailureFlow;
		private System.Windows.Forms.Label lblOnFailAction;
		private System.Windows.Forms.Label lblOnSuccessAction;
		private System.Windows.Forms.Label lblRetryAttempts;
		private System.Windows.Forms.Label lblRetryInterval;
		/// <summary>
		/// Created by field initializers rather than in InitializeComponent, so MyInit sets their
		/// position, size, limits and parent by hand.
		/// </summary>
		private Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.TextEditNumberAdvanced editErrorCode = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.TextEditNumberAdvanced();
		private Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.SpinAdvanced spinRetryInterval = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.SpinAdvanced();
		private Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.SpinAdvanced spinRetryAttempts = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.SpinAdvanced();
		private GroupBox gbCommandOptions;
		private TextEdit textOutputFilename;
		private Label lblOutputFilename;
		private SimpleButton btnSelectFilename;
		/// <summary>
		/// Overwrite and append form one radio pair, and the checked one decides FileOverWriteMode
		/// when the step is saved.
		/// </summary>
		private CheckEdit checkOutputOverwrite;
		private CheckEdit checkOutputAppend;
		private CheckEdit checkAppendOutputToStepHistory;
		private Label lblRunAsUser;
		private ComboBoxEdit comboUserRun;
		private Label lblNoOptionsAvailable;
		private Label lblQueueReaderServer;
		/// <summary>
		/// A combo box listing the step's RemoteServers; its text decides whether the queue
		/// database is typed into textQueueDatabase or picked from comboDBName.
		/// </summary>
		private ComboBoxEdit textQueueServer;
		private TextEdit textQueueDatabase;
		private Label lblQueueReaderDatabase;
		#endregion
		private Panel pnlMainoptions;
		#endregion
		/// <summary>
		/// True when the control edits a step that does not exist yet; it picks the caption, forces
		/// the step combo off and makes a save report Create instead of Rename or Modify.
		/// </summary>
		private bool NewJobStep;
		/// <summary>
		/// Exactly two pages: index 0 is General and index 1 is Advanced, the same numbers used by
		/// CurrentPage and SelectPageEventArgs.
		/// </summary>
		private PropertiesControlPage[] m_pages;
		/// <summary>
		/// Set to false by the first BeforePageChangedHandler call.
		/// </summary>
		private bool FirstTimeLoad = true;
		/// <summary>
		/// When false, ApplyChanges rejects a name that another step of the same job already uses.
		/// </summary>
		private bool m_ShowJobCombo = false;
		/// <summary>
		/// Lets pnlGeneral_Enter show the database warnings only the first time the General panel
		/// gets focus.
		/// </summary>
		private bool FirstTimeEntered = true;
		private string m_Caption;
		/// <summary>
		/// Page number from the last BeforePageChangedHandler call. It is -1 until then, which
		/// makes VisiblePage return the advanced panel and HelpTopic the additional topic.
		/// </summary>
		private int CurrentPage = -1;
		/// <summary>
		/// Caption suffix built once in MyInit from the server name and product version, and
		/// appended to every caption that FirstDataLoad builds.
		/// </summary>
		private string m_CaptionEnd;
		/// <summary>
		/// Caption without the step name; used as the title of every message box this control
		/// shows.
		/// </summary>
		private string subWindowCaption;
		/// <summary>
		/// Local server name; textQueueServer_TextChanged compares it, ignoring case, to tell a
		/// local queue server from a remote one.
		/// </summary>
		private string m_ServerName;
		/// <summary>
		/// Trimmed name passed in for a new step. ReLoadJobStep and RefreshJobStep copy it back
		/// into the step after each reload when it is not empty.
		/// </summary>
		private string m_NameForNewlyCreatedJobStep = String.Empty;
		/// <summary>
		/// Step name as last loaded; after a save it is compared with the saved name to announce a
		/// Rename, with this as OldName, instead of a Modify.
		/// </summary>
		private string m_InitialName = String.Empty;
		private int comboSelectJobStepCurrentIndex = -1;
		/// <summary>
		/// One field shared by every background job this control starts: saving, syntax checks and
		/// user-name loads. Stop, Suspend and Resume act on whichever thread was started last.
		/// </summary>
		private Thread applyThread;
		/// <summary>
		/// Copied from the ApplyChanges argument; when true, a successful save does not send the
		/// progress Stop event.
		/// </summary>
		private bool m_ChangingJobStep;
		/// <summary>
		/// True only for the constructor that takes an existing JobStep. OK then changes the step
		/// in memory and raises SomethingChanged instead of saving, and Cancel and Refresh restore
		/// the snapshot.
		/// </summary>
		private bool JobMode;
		/// <summary>
		/// True while FirstDataLoad fills the controls, so comboDBName_SelectedIndexChanged_1 does
		/// not start a user-name load for the database that the load itself selects.
		/// </summary>
		private bool DisableSetUserRunAsCombo;
		/// <summary>
		/// Tells the syntax-check result handlers that OK started the check in JobMode, so a good
		/// result ends the edit instead of only showing a message.
		/// </summary>
		private bool m_CheckingSyntaxBeforeSaving = false;
		/// <summary>
		/// Set by FirstDataLoad when the step's run-as user is not in the database's user list;
		/// ShowDatabaseErrorMessages then shows a warning about it.
		/// </summary>
		private bool m_UserDoesNotExistInDatabase;
		private SqlConnection con;
		/// <summary>
		/// Step being edited. A constructor or MyInit fills it, and every later method reads it.
		/// </summary>
		public Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep m_JobStep;
		public event JobStepControl.SomethingChangedEventHandler SomethingChanged;
		/// <summary>
		/// Raised only in JobMode, when the in-memory step has changed and the edit is accepted.
		/// </summary>
		private void OnSomethingChanged(System.EventArgs arg)
		{
			if(SomethingChanged != null)
				SomethingChanged(arg);
		}

		/// <summary>
		/// Loads an existing step by name. For a new step it starts an empty one and keeps Name as
		/// the name the step is meant to get.
		/// </summary>
		public JobStepControl(SqlConnection connection, string JobName, string Name, bool IsNewStep, bool ShowSelectStepCombo)
		{
			InitializeComponent();
			NewJobStep = IsNewStep;
			con = connection;
			JobMode = false;
			// m_JobStep is still null here, so MyInit builds the JobStep from JobName and Name.
			MyInit(connection, JobName, true, Name, -1, ShowSelectStepCombo);
		}

		/// <summary>
		/// Same as the name constructor, but MyInit identifies the step by its ID.
		/// </summary>
		public JobStepControl(SqlConnection connection, string JobName, int ID, bool IsNewStep, bool ShowSelectStepCombo)
		{
			InitializeComponent();
			NewJobStep = IsNewStep;
			con = connection;
			JobMode = false;
			MyInit(connection, JobName, false, null, ID, ShowSelectStepCombo);
		}

		/// <summary>
		/// Wraps a step object owned by the caller and turns on JobMode; an empty step name marks
		/// the step as new.
		/// </summary>
		internal JobStepControl(SqlConnection connection, Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep Step)
		{
			InitializeComponent();
			if (Step.Name == String.Empty)
				NewJobStep = true;
			else
				NewJobStep = false;
			// The snapshot lets Refresh and Cancel undo edits made to this shared step object.
			Step.MakePropertiesSnapShot();
			m_JobStep = Step;
			JobMode = true;
			con = connection;
			// m_JobStep is already set, so MyInit builds no new step and only lays out and loads
			// the controls.
			MyInit(connection, null, true, null, -1, false);
		}

		#region Methods
		/// <summary>
		/// Panel used as owner of message boxes and dialogs and as the UI-thread target for Invoke.
		/// It follows CurrentPage: 0 means General and any other value means Advanced.
		/// </summary>
		private Panel VisiblePage
		{
			get
			{
				if (CurrentPage == 0)
					return this.pnlGeneral;
				else
					return this.pnlAdvanced;
			}
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		void IDisposable.Dispose()
		{
			// Calls the public Component.Dispose, which runs Dispose(true) below.
			Dispose();
		}
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here; this method does not dispose the
			// connection passed in.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
			this.pnlGeneral = new System.Windows.Forms.Panel();
			this.pnlMainoptions = new System.Windows.Forms.Panel();
			this.gbGeneralProperties = new System.Windows.Forms.GroupBox();
			this.EditorCommand = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
			this.checkJScript = new DevExpress.XtraEditors.CheckEdit();
			this.comboDBName = new DevExpress.XtraEditors.ComboBoxEdit();
			this.buttonSelectAll = new DevExpress.XtraEditors.SimpleButton();
			this.buttonParse = new DevExpress.XtraEditors.SimpleButton();
			this.textOther = new DevExpress.XtraEditors.TextEdit();
			this.checkOther = new DevExpress.XtraEditors.CheckEdit();
			this.buttonCopy = new DevExpress.XtraEditors.SimpleButton();
			this.buttonOpen = new DevExpress.XtraEditors.SimpleButton();
			this.checkVBScript = new DevExpress.XtraEditors.CheckEdit();
			this.lblCommand = new System.Windows.Forms.Label();
			this.buttonPaste = new DevExpress.XtraEditors.SimpleButton();
			this.lblAdditionalString = new System.Windows.Forms.Label();
			this.comboType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblType = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.editName = new DevExpress.XtraEditors.TextEdit();
			this.pnlAdvanced = new System.Windows.Forms.Panel();
			this.gbCommandOptions = new System.Windows.Forms.GroupBox();
			this.lblQueueReaderDatabase = new System.Windows.Forms.Label();
			this.textQueueDatabase = new DevExpress.XtraEditors.TextEdit();
			this.textQueueServer = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblQueueReaderServer = new System.Windows.Forms.Label();
			this.lblNoOptionsAvailable = new System.Windows.Forms.Label();
			this.comboUserRun = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblRunAsUser = new System.Windows.Forms.Label();
			this.checkAppendOutputToStepHistory = new DevExpress.XtraEditors.CheckEdit();
			this.checkOutputAppend = new DevExpress.XtraEditors.CheckEdit();
			this.checkOutputOverwrite = new DevExpress.XtraEditors.CheckEdit();
			this.btnSelectFilename = new DevExpress.XtraEditors.SimpleButton();
			this.lblOutputFilename = new System.Windows.Forms.Label();
			this.textOutputFilename = new DevExpress.XtraEditors.TextEdit();
			this.gbSuccessFailureFlow = new System.Windows.Forms.GroupBox();
			this.lblRetryInterval = new System.Windows.Forms.Label();
			this.lblRetryAttempts = new System.Windows.Forms.Label();
			this.lblOnSuccessAction = new System.Windows.Forms.Label();
			this.lblOnFailAction = new System.Windows.Forms.Label();
			this.comboActionIfSucceed = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboActionIfFails = new DevExpress.XtraEditors.ComboBoxEdit();
			this.openDialog = new System.Windows.Forms.OpenFileDialog();
			this.pnlGeneral.SuspendLayout();
			this.pnlMainoptions.SuspendLayout();
			this.gbGeneralProperties.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkJScript.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboDBName.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textOther.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOther.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkVBScript.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editName.Properties)).BeginInit();
			this.pnlAdvanced.SuspendLayout();
			this.gbCommandOptions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.textQueueDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textQueueServer.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboUserRun.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAppendOutputToStepHistory.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOutputAppend.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOutputOverwrite.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textOutputFilename.Properties)).BeginInit();
			this.gbSuccessFailureFlow.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboActionIfSucceed.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboActionIfFails.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlGeneral
			// 
			this.pnlGeneral.Controls.Add(this.pnlMainoptions);
			this.pnlGeneral.Controls.Add(this.comboType);
			this.pnlGeneral.Controls.Add(this.lblType);
			this.pnlGeneral.Controls.Add(this.lblName);
			this.pnlGeneral.Controls.Add(this.editName);
			this.pnlGeneral.Location = new System.Drawing.Point(8, 328);
			this.pnlGeneral.Name = "pnlGeneral";
			this.pnlGeneral.Size = new System.Drawing.Size(544, 416);
			this.pnlGeneral.TabIndex = 0;
			// 
			// pnlMainoptions
			// 
			this.pnlMainoptions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlMainoptions.Controls.Add(this.gbGeneralProperties);
			this.pnlMainoptions.Location = new System.Drawing.Point(0, 72);
			this.pnlMainoptions.Name = "pnlMainoptions";
			this.pnlMainoptions.Size = new System.Drawing.Size(544, 344);
			this.pnlMainoptions.TabIndex = 8;
			// 
			// gbGeneralProperties
			// 
			this.gbGeneralProperties.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gbGeneralProperties.Controls.Add(this.EditorCommand);
			this.gbGeneralProperties.Controls.Add(this.checkJScript);
			this.gbGeneralProperties.Controls.Add(this.comboDBName);
			this.gbGeneralProperties.Controls.Add(this.buttonSelectAll);
			this.gbGeneralProperties.Controls.Add(this.buttonParse);
			this.gbGeneralProperties.Controls.Add(this.textOther);
			this.gbGeneralProperties.Controls.Add(this.checkOther);
			this.gbGeneralProperties.Controls.Add(this.buttonCopy);
			this.gbGeneralProperties.Controls.Add(this.buttonOpen);
			this.gbGeneralProperties.Controls.Add(this.checkVBScript);
			this.gbGeneralProperties.Controls.Add(this.lblCommand);
			this.gbGeneralProperties.Controls.Add(this.buttonPaste);
			this.gbGeneralProperties.Controls.Add(this.lblAdditionalString);
			this.gbGeneralProperties.Location = new System.Drawing.Point(10, 0);
			this.gbGeneralProperties.Name = "gbGeneralProperties";
			this.gbGeneralProperties.Size = new System.Drawing.Size(510, 344);
			this.gbGeneralProperties.TabIndex = 0;
			this.gbGeneralProperties.TabStop = false;
			// 
			// EditorCommand
			// 
			this.EditorCommand.AcceptsTab = false;
			this.EditorCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.EditorCommand.Document = document1;
			this.EditorCommand.Location = new System.Drawing.Point(126, 112);
			this.EditorCommand.Name = "EditorCommand";
			this.EditorCommand.Size = new System.Drawing.Size(210, 232);
			this.EditorCommand.TabIndex = 13;
			// 
			// checkJScript
			// 
			this.checkJScript.Location = new System.Drawing.Point(198, 56);
			this.checkJScript.Name = "checkJScript";
			this.checkJScript.Size = new System.Drawing.Size(64, 19);
			this.checkJScript.TabIndex = 4;
			this.checkJScript.Tag = "Localizable";
			this.checkJScript.CheckedChanged += new System.EventHandler(this.checkJScript_CheckedChanged);
			// 
			// comboDBName
			// 
			this.comboDBName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboDBName.EditValue = "";
			this.comboDBName.Location = new System.Drawing.Point(126, 20);
			this.comboDBName.Name = "comboDBName";
			this.comboDBName.Size = new System.Drawing.Size(242, 20);
			this.comboDBName.TabIndex = 1;
			// 
			// buttonSelectAll
			// 
			this.buttonSelectAll.Location = new System.Drawing.Point(20, 136);
			this.buttonSelectAll.Name = "buttonSelectAll";
			this.buttonSelectAll.Size = new System.Drawing.Size(76, 23);
			this.buttonSelectAll.TabIndex = 8;
			this.buttonSelectAll.Tag = "Localizable";
			this.buttonSelectAll.Text = "buttonSelectAll";
			this.buttonSelectAll.Click += new System.EventHandler(this.buttonSelectAll_Click);
			// 
			// buttonParse
			// 
			this.buttonParse.Location = new System.Drawing.Point(20, 224);
			this.buttonParse.Name = "buttonParse";
			this.buttonParse.Size = new System.Drawing.Size(76, 23);
			this.buttonParse.TabIndex = 11;
			this.buttonParse.Tag = "Localizable";
			this.buttonParse.Text = "buttonParse";
			this.buttonParse.Click += new System.EventHandler(this.buttonParse_Click);
			// 
			// textOther
			// 
			this.textOther.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textOther.EditValue = "";
			this.textOther.Location = new System.Drawing.Point(318, 56);
			this.textOther.Name = "textOther";
			this.textOther.Size = new System.Drawing.Size(174, 20);
			this.textOther.TabIndex = 6;
			// 
			// checkOther
			// 
			this.checkOther.Location = new System.Drawing.Point(262, 56);
			this.checkOther.Name = "checkOther";
			this.checkOther.Size = new System.Drawing.Size(56, 19);
			this.checkOther.TabIndex = 5;
			this.checkOther.Tag = "Localizable";
			this.checkOther.CheckedChanged += new System.EventHandler(this.checkOther_CheckedChanged);
			// 
			// buttonCopy
			// 
			this.buttonCopy.Location = new System.Drawing.Point(20, 160);
			this.buttonCopy.Name = "buttonCopy";
			this.buttonCopy.Size = new System.Drawing.Size(76, 23);
			this.buttonCopy.TabIndex = 9;
			this.buttonCopy.Tag = "Localizable";
			this.buttonCopy.Text = "buttonCopy";
			this.buttonCopy.Click += new System.EventHandler(this.buttonCopy_Click);
			// 
			// buttonOpen
			// 
			this.buttonOpen.Location = new System.Drawing.Point(20, 104);
			this.buttonOpen.Name = "buttonOpen";
			this.buttonOpen.Size = new System.Drawing.Size(76, 23);
			this.buttonOpen.TabIndex = 7;
			this.buttonOpen.Tag = "Localizable";
			this.buttonOpen.Text = "buttonOpen";
			this.buttonOpen.Click += new System.EventHandler(this.buttonOpen_Click);
			// 
			// checkVBScript
			// 
			this.checkVBScript.Location = new System.Drawing.Point(126, 56);
			this.checkVBScript.Name = "checkVBScript";
			this.checkVBScript.Size = new System.Drawing.Size(72, 19);
			this.checkVBScript.TabIndex = 3;
			this.checkVBScript.Tag = "Localizable";
			this.checkVBScript.CheckedChanged += new System.EventHandler(this.checkVBScript_CheckedChanged);
			// 
			// lblCommand
			// 
			this.lblCommand.Location = new System.Drawing.Point(10, 56);
			this.lblCommand.Name = "lblCommand";
			this.lblCommand.Size = new System.Drawing.Size(100, 16);
			this.lblCommand.TabIndex = 2;
			this.lblCommand.Tag = "Localizable";
			this.lblCommand.Text = "label1";
			this.lblCommand.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonPaste
			// 
			this.buttonPaste.Location = new System.Drawing.Point(20, 192);
			this.buttonPaste.Name = "buttonPaste";
			this.buttonPaste.Size = new System.Drawing.Size(76, 23);
			this.buttonPaste.TabIndex = 10;
			this.buttonPaste.Tag = "Localizable";
			this.buttonPaste.Text = "buttonPaste";
			this.buttonPaste.Click += new System.EventHandler(this.buttonPaste_Click);
			// 
			// lblAdditionalString
			// 
			this.lblAdditionalString.Location = new System.Drawing.Point(10, 20);
			this.lblAdditionalString.Name = "lblAdditionalString";
			this.lblAdditionalString.Size = new System.Drawing.Size(94, 23);
			this.lblAdditionalString.TabIndex = 0;
			this.lblAdditionalString.Tag = "";
			this.lblAdditionalString.Text = "sdfProcess exit code of a successful command:";
			this.lblAdditionalString.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboType
			// 
			this.comboType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboType.EditValue = "";
			this.comboType.Location = new System.Drawing.Point(136, 38);
			this.comboType.Name = "comboType";
			this.comboType.Size = new System.Drawing.Size(208, 20);
			this.comboType.TabIndex = 5;
			this.comboType.SelectedIndexChanged += new System.EventHandler(this.comboType_SelectedIndexChanged);
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(10, 38);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(118, 19);
			this.lblType.TabIndex = 4;
			this.lblType.Tag = "Localizable";
			this.lblType.Text = "label2";
			this.lblType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(10, 10);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(120, 20);
			this.lblName.TabIndex = 2;
			this.lblName.Tag = "Localizable";
			this.lblName.Text = "label1";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// editName
			// 
			this.editName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.editName.EditValue = "";
			this.editName.Location = new System.Drawing.Point(136, 10);
			this.editName.Name = "editName";
			this.editName.Size = new System.Drawing.Size(400, 20);
			this.editName.TabIndex = 3;
			// 
			// pnlAdvanced
			// 
			this.pnlAdvanced.Controls.Add(this.gbCommandOptions);
			this.pnlAdvanced.Controls.Add(this.gbSuccessFailureFlow);
			this.pnlAdvanced.Location = new System.Drawing.Point(8, 8);
			this.pnlAdvanced.Name = "pnlAdvanced";
			this.pnlAdvanced.Size = new System.Drawing.Size(592, 312);
			this.pnlAdvanced.TabIndex = 0;
			// 
			// gbCommandOptions
			// 
			this.gbCommandOptions.Controls.Add(this.lblQueueReaderDatabase);
			this.gbCommandOptions.Controls.Add(this.textQueueDatabase);
			this.gbCommandOptions.Controls.Add(this.textQueueServer);
			this.gbCommandOptions.Controls.Add(this.lblQueueReaderServer);
			this.gbCommandOptions.Controls.Add(this.lblNoOptionsAvailable);
			this.gbCommandOptions.Controls.Add(this.comboUserRun);
			this.gbCommandOptions.Controls.Add(this.lblRunAsUser);
			this.gbCommandOptions.Controls.Add(this.checkAppendOutputToStepHistory);
			this.gbCommandOptions.Controls.Add(this.checkOutputAppend);
			this.gbCommandOptions.Controls.Add(this.checkOutputOverwrite);
			this.gbCommandOptions.Controls.Add(this.btnSelectFilename);
			this.gbCommandOptions.Controls.Add(this.lblOutputFilename);
			this.gbCommandOptions.Controls.Add(this.textOutputFilename);
			this.gbCommandOptions.Location = new System.Drawing.Point(10, 120);
			this.gbCommandOptions.Name = "gbCommandOptions";
			this.gbCommandOptions.Size = new System.Drawing.Size(534, 136);
			this.gbCommandOptions.TabIndex = 1;
			this.gbCommandOptions.TabStop = false;
			this.gbCommandOptions.Tag = "";
			this.gbCommandOptions.Text = "groupBox1";
			// 
			// lblQueueReaderDatabase
			// 
			this.lblQueueReaderDatabase.Location = new System.Drawing.Point(328, 104);
			this.lblQueueReaderDatabase.Name = "lblQueueReaderDatabase";
			this.lblQueueReaderDatabase.Size = new System.Drawing.Size(72, 19);
			this.lblQueueReaderDatabase.TabIndex = 12;
			this.lblQueueReaderDatabase.Tag = "Localizable";
			this.lblQueueReaderDatabase.Text = "label2";
			this.lblQueueReaderDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textQueueDatabase
			// 
			this.textQueueDatabase.EditValue = "textQueueDatabase";
			this.textQueueDatabase.Location = new System.Drawing.Point(432, 104);
			this.textQueueDatabase.Name = "textQueueDatabase";
			this.textQueueDatabase.Size = new System.Drawing.Size(80, 20);
			this.textQueueDatabase.TabIndex = 11;
			this.textQueueDatabase.TextChanged += new System.EventHandler(this.textQueueDatabase_TextChanged);
			// 
			// textQueueServer
			// 
			this.textQueueServer.EditValue = "textQueueServer";
			this.textQueueServer.Location = new System.Drawing.Point(432, 80);
			this.textQueueServer.Name = "textQueueServer";
			this.textQueueServer.Size = new System.Drawing.Size(88, 20);
			this.textQueueServer.TabIndex = 10;
			// 
			// lblQueueReaderServer
			// 
			this.lblQueueReaderServer.Location = new System.Drawing.Point(312, 80);
			this.lblQueueReaderServer.Name = "lblQueueReaderServer";
			this.lblQueueReaderServer.Size = new System.Drawing.Size(100, 19);
			this.lblQueueReaderServer.TabIndex = 9;
			this.lblQueueReaderServer.Tag = "Localizable";
			this.lblQueueReaderServer.Text = "label1";
			this.lblQueueReaderServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblNoOptionsAvailable
			// 
			this.lblNoOptionsAvailable.Location = new System.Drawing.Point(352, 48);
			this.lblNoOptionsAvailable.Name = "lblNoOptionsAvailable";
			this.lblNoOptionsAvailable.Size = new System.Drawing.Size(96, 24);
			this.lblNoOptionsAvailable.TabIndex = 8;
			this.lblNoOptionsAvailable.Tag = "Localizable";
			this.lblNoOptionsAvailable.Text = "label1";
			this.lblNoOptionsAvailable.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// comboUserRun
			// 
			this.comboUserRun.EditValue = "";
			this.comboUserRun.Location = new System.Drawing.Point(144, 104);
			this.comboUserRun.Name = "comboUserRun";
			this.comboUserRun.Size = new System.Drawing.Size(144, 20);
			this.comboUserRun.TabIndex = 7;
			// 
			// lblRunAsUser
			// 
			this.lblRunAsUser.Location = new System.Drawing.Point(10, 104);
			this.lblRunAsUser.Name = "lblRunAsUser";
			this.lblRunAsUser.Size = new System.Drawing.Size(126, 24);
			this.lblRunAsUser.TabIndex = 6;
			this.lblRunAsUser.Tag = "Localizable";
			this.lblRunAsUser.Text = "label1";
			this.lblRunAsUser.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// checkAppendOutputToStepHistory
			// 
			this.checkAppendOutputToStepHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.checkAppendOutputToStepHistory.Location = new System.Drawing.Point(10, 76);
			this.checkAppendOutputToStepHistory.Name = "checkAppendOutputToStepHistory";
			this.checkAppendOutputToStepHistory.Size = new System.Drawing.Size(502, 19);
			this.checkAppendOutputToStepHistory.TabIndex = 5;
			this.checkAppendOutputToStepHistory.Tag = "Localizable";
			// 
			// checkOutputAppend
			// 
			this.checkOutputAppend.Location = new System.Drawing.Point(254, 48);
			this.checkOutputAppend.Name = "checkOutputAppend";
			this.checkOutputAppend.Size = new System.Drawing.Size(80, 19);
			this.checkOutputAppend.TabIndex = 4;
			this.checkOutputAppend.Tag = "Localizable";
			// 
			// checkOutputOverwrite
			// 
			this.checkOutputOverwrite.Location = new System.Drawing.Point(144, 48);
			this.checkOutputOverwrite.Name = "checkOutputOverwrite";
			this.checkOutputOverwrite.Properties.Caption = "_____Overwrite";
			this.checkOutputOverwrite.Size = new System.Drawing.Size(110, 19);
			this.checkOutputOverwrite.TabIndex = 3;
			this.checkOutputOverwrite.Tag = "Localizable";
			// 
			// btnSelectFilename
			// 
			this.btnSelectFilename.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectFilename.Location = new System.Drawing.Point(480, 20);
			this.btnSelectFilename.Name = "btnSelectFilename";
			this.btnSelectFilename.Size = new System.Drawing.Size(32, 21);
			this.btnSelectFilename.TabIndex = 2;
			this.btnSelectFilename.Tag = "Localizable";
			this.btnSelectFilename.Text = "AAA";
			this.btnSelectFilename.Click += new System.EventHandler(this.btnSelectFilename_Click);
			// 
			// lblOutputFilename
			// 
			this.lblOutputFilename.Location = new System.Drawing.Point(10, 20);
			this.lblOutputFilename.Name = "lblOutputFilename";
			this.lblOutputFilename.Size = new System.Drawing.Size(126, 16);
			this.lblOutputFilename.TabIndex = 1;
			this.lblOutputFilename.Tag = "Localizable";
			this.lblOutputFilename.Text = "lblOutputFilename";
			this.lblOutputFilename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textOutputFilename
			// 
			this.textOutputFilename.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.textOutputFilename.EditValue = "";
			this.textOutputFilename.Location = new System.Drawing.Point(144, 20);
			this.textOutputFilename.Name = "textOutputFilename";
			this.textOutputFilename.Size = new System.Drawing.Size(48, 20);
			this.textOutputFilename.TabIndex = 0;
			this.textOutputFilename.EditValueChanged += new System.EventHandler(this.textOutputFilename_EditValueChanged);
			// 
			// gbSuccessFailureFlow
			// 
			this.gbSuccessFailureFlow.Controls.Add(this.lblRetryInterval);
			this.gbSuccessFailureFlow.Controls.Add(this.lblRetryAttempts);
			this.gbSuccessFailureFlow.Controls.Add(this.lblOnSuccessAction);
			this.gbSuccessFailureFlow.Controls.Add(this.lblOnFailAction);
			this.gbSuccessFailureFlow.Controls.Add(this.comboActionIfSucceed);
			this.gbSuccessFailureFlow.Controls.Add(this.comboActionIfFails);
			this.gbSuccessFailureFlow.Location = new System.Drawing.Point(10, 10);
			this.gbSuccessFailureFlow.Name = "gbSuccessFailureFlow";
			this.gbSuccessFailureFlow.Size = new System.Drawing.Size(422, 110);
			this.gbSuccessFailureFlow.TabIndex = 0;
			this.gbSuccessFailureFlow.TabStop = false;
			this.gbSuccessFailureFlow.Tag = "Localizable";
			this.gbSuccessFailureFlow.Text = "groupBox1";
			// 
			// lblRetryInterval
			// 
			this.lblRetryInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblRetryInterval.AutoSize = true;
			this.lblRetryInterval.Location = new System.Drawing.Point(182, 48);
			this.lblRetryInterval.Name = "lblRetryInterval";
			this.lblRetryInterval.Size = new System.Drawing.Size(35, 13);
			this.lblRetryInterval.TabIndex = 5;
			this.lblRetryInterval.Tag = "Localizable";
			this.lblRetryInterval.Text = "label1";
			this.lblRetryInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblRetryAttempts
			// 
			this.lblRetryAttempts.Location = new System.Drawing.Point(10, 48);
			this.lblRetryAttempts.Name = "lblRetryAttempts";
			this.lblRetryAttempts.Size = new System.Drawing.Size(132, 16);
			this.lblRetryAttempts.TabIndex = 2;
			this.lblRetryAttempts.Tag = "Localizable";
			this.lblRetryAttempts.Text = "lblRetryAttempts";
			this.lblRetryAttempts.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblOnSuccessAction
			// 
			this.lblOnSuccessAction.Location = new System.Drawing.Point(10, 20);
			this.lblOnSuccessAction.Name = "lblOnSuccessAction";
			this.lblOnSuccessAction.Size = new System.Drawing.Size(132, 20);
			this.lblOnSuccessAction.TabIndex = 0;
			this.lblOnSuccessAction.Tag = "Localizable";
			this.lblOnSuccessAction.Text = "lblOnSuccessAction";
			this.lblOnSuccessAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblOnFailAction
			// 
			this.lblOnFailAction.Location = new System.Drawing.Point(10, 76);
			this.lblOnFailAction.Name = "lblOnFailAction";
			this.lblOnFailAction.Size = new System.Drawing.Size(132, 24);
			this.lblOnFailAction.TabIndex = 2;
			this.lblOnFailAction.Tag = "Localizable";
			this.lblOnFailAction.Text = "lblOnFailAction";
			this.lblOnFailAction.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// comboActionIfSucceed
			// 
			this.comboActionIfSucceed.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboActionIfSucceed.EditValue = "comboActionIfSucceed";
			this.comboActionIfSucceed.Location = new System.Drawing.Point(144, 20);
			this.comboActionIfSucceed.Name = "comboActionIfSucceed";
			this.comboActionIfSucceed.Size = new System.Drawing.Size(262, 20);
			this.comboActionIfSucceed.TabIndex = 1;
			// 
			// comboActionIfFails
			// 
			this.comboActionIfFails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comboActionIfFails.EditValue = "comboActionIfFails";
			this.comboActionIfFails.Location = new System.Drawing.Point(144, 76);
			this.comboActionIfFails.Name = "comboActionIfFails";
			this.comboActionIfFails.Size = new System.Drawing.Size(246, 20);
			this.comboActionIfFails.TabIndex = 1;
			// 
			// JobStepControl
			// 
			this.Controls.Add(this.pnlAdvanced);
			this.Controls.Add(this.pnlGeneral);
			this.Name = "JobStepControl";
			this.Size = new System.Drawing.Size(664, 824);
			this.pnlGeneral.ResumeLayout(false);
			this.pnlMainoptions.ResumeLayout(false);
			this.gbGeneralProperties.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkJScript.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboDBName.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textOther.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOther.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkVBScript.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editName.Properties)).EndInit();
			this.pnlAdvanced.ResumeLayout(false);
			this.gbCommandOptions.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.textQueueDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textQueueServer.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboUserRun.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAppendOutputToStepHistory.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOutputAppend.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkOutputOverwrite.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textOutputFilename.Properties)).EndInit();
			this.gbSuccessFailureFlow.ResumeLayout(false);
			this.gbSuccessFailureFlow.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboActionIfSucceed.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboActionIfFails.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared setup for all constructors, run after InitializeComponent. It localizes the
		/// controls, turns the two panels into pages, lays out the controls, loads or creates the
		/// step, fills the controls and finally subscribes to the step's events.
		/// </summary>
		private void MyInit(SqlConnection conection, string JobName, bool LoadByName, string Name, 
			int ID, bool ShowJobCombo)
		{
			Settings.LoggerWriteOpenComponentString(Settings.JobStepUnitName);
			con = conection;
			if (NewJobStep)
			{
				// A new step has no other steps to switch to, so the step combo is never shown for
				// it, which also keeps the duplicate-name check in ApplyChanges active.
				ShowJobCombo = false;
			}
			m_ShowJobCombo = ShowJobCombo;
			// Runs before the panels are removed and before any control is added in code, so only
			// designer controls tagged Localizable receive resource text.
			LocalizeRec(pnlGeneral);
			LocalizeRec(pnlAdvanced);
			ShareProperties s = new ShareProperties(con);
			m_ServerName = s.ServerName;
			// Built as '. ' + resource text + ' - ' + server + ' (' + version + ')'; for server
			// SRV1 it ends in ' - SRV1 (<version>)'.
			m_CaptionEnd = ". " + Settings.Resource.JobStep.GetResString("frmCaptionServer") 
				+ " - " + m_ServerName + " (" + s.ProductVersion + ")";
			m_pages = new PropertiesControlPage[2];
			// Detached from this control so that the host can place each panel inside its own
			// page.
			this.Controls.Remove(pnlGeneral);
			this.Controls.Remove(pnlAdvanced);
			m_pages[0] = new PropertiesControlPage(Settings.Resource.JobStep.GetResString("TabGeneral"),
				this.pnlGeneral);
			m_pages[1] = new PropertiesControlPage(Settings.Resource.JobStep.GetResString("TabAdvanced"),
				this.pnlAdvanced);
			
			/* <<<FORMATTING>>> 
			 * General tab */

			/* Move and resize main controls */
			pnlGeneral.Dock = DockStyle.Fill;
			// Every 'Parent.ClientRectangle.Width - Left - 10' below stretches a control to 10
			// pixels short of its parent's right edge; for a parent 544 wide and a Left of 136,
			// the width becomes 398.
			editName.Width = editName.Parent.ClientRectangle.Width - editName.Left - 10;
			comboType.Width = comboType.Parent.ClientRectangle.Width - comboType.Left - 10;
			
			/* Database combos */
			comboDBName.Width = comboDBName.Parent.ClientRectangle.Width - comboDBName.Left - 10;
			// Disabling the text editor lets the user only pick items from the combo and not type
			// into it.
			comboType.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(comboType);
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(comboDBName);
			comboDBName.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

			/* Command */
			gbGeneralProperties.Width = gbGeneralProperties.Parent.ClientRectangle.Width - gbGeneralProperties.Left - 10;
			gbGeneralProperties.Height = gbGeneralProperties.Parent.ClientRectangle.Height - gbGeneralProperties.Top - 10;
			textOther.Width = textOther.Parent.ClientRectangle.Width - textOther.Left - 10;

			// Radio style plus one shared RadioGroupIndex makes the three script-language check
			// edits exclusive of each other.
			checkVBScript.Properties.CheckStyle = checkJScript.Properties.CheckStyle = checkOther.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			checkVBScript.Properties.RadioGroupIndex = checkJScript.Properties.RadioGroupIndex = checkOther.Properties.RadioGroupIndex = 1;

			editErrorCode.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			editErrorCode.Location = new System.Drawing.Point(275, 20);
			editErrorCode.Name = "editErrorCode";
			editErrorCode.Size = new System.Drawing.Size(160, 21);
			editErrorCode.TabIndex = 13;
			editErrorCode.MinValue = 0;
			gbGeneralProperties.Controls.Add(editErrorCode);
			editErrorCode.Width = editErrorCode.Parent.Width - editErrorCode.Left - 10;
			// Syncs textOther's enabled state with checkOther once, before any step data is
			// loaded.
			checkOther_CheckedChanged(this, new System.EventArgs());

			/*=====================================================*/
			/* Advanced tab */
			pnlAdvanced.Dock = DockStyle.Fill;
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(comboActionIfFails);
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(comboActionIfSucceed);
			// Both spins take whole numbers from 0 to Int32.MaxValue, which fit the int casts in
			// SetNewPropertiesInJobStep.
			spinRetryAttempts.Properties.MinValue = 0;
			spinRetryAttempts.Properties.MaxValue = Int32.MaxValue;
			spinRetryAttempts.EditValue = 0;
			spinRetryAttempts.Location = new System.Drawing.Point(144, 48);
			spinRetryAttempts.Name = "spinRetryAttempts";
			spinRetryAttempts.Properties.IsFloatValue = false;
			spinRetryAttempts.Properties.UseCtrlIncrement = false; 
			spinRetryAttempts.Properties.ValidateOnEnterKey = true;	
			spinRetryAttempts.Size = new System.Drawing.Size(56, 19);
			gbSuccessFailureFlow.Controls.Add(spinRetryAttempts);

			spinRetryInterval.Properties.MinValue = 0;
			spinRetryInterval.Properties.MaxValue = Int32.MaxValue;
			spinRetryInterval.EditValue = 0;
			spinRetryInterval.Size = new System.Drawing.Size(56, 19);
			spinRetryInterval.Top = 48;
			spinRetryInterval.Left = 90;
			spinRetryInterval.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			spinRetryInterval.Name = "spinRetryAttempts";
			spinRetryInterval.Properties.IsFloatValue = false;
			spinRetryInterval.Properties.UseCtrlIncrement = false; 
			spinRetryInterval.Properties.ValidateOnEnterKey = true;	
			gbSuccessFailureFlow.Controls.Add(spinRetryInterval);

			// Setting positions
			spinRetryInterval.Left = spinRetryInterval.Parent.ClientRectangle.Width - spinRetryInterval.Width-10;
			lblRetryInterval.Left = spinRetryInterval.Left - lblRetryInterval.Width - 5;
			comboActionIfFails.Width = comboActionIfFails.Parent.ClientRectangle.Width - comboActionIfFails.Left - 10;
			comboActionIfSucceed.Width = comboActionIfSucceed.Parent.ClientRectangle.Width - comboActionIfSucceed.Left - 10;

			comboActionIfFails.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			comboActionIfSucceed.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;

			gbSuccessFailureFlow.Width = gbSuccessFailureFlow.Parent.ClientRectangle.Width - gbSuccessFailureFlow.Left - 10;
			gbSuccessFailureFlow.Anchor = ((System.Windows.Forms.AnchorStyles) 
				((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right)));
			// Tab order for the flow group is set by hand because the two spins were added in
			// code.
			lblOnSuccessAction.TabIndex = 0;
			comboActionIfSucceed.TabIndex = 1;
			lblRetryAttempts.TabIndex = 2;
			spinRetryAttempts.TabIndex = 3;
			lblRetryInterval.TabIndex = 4;
			spinRetryInterval.TabIndex = 5;
			lblOnFailAction.TabIndex = 6;
			comboActionIfFails.TabIndex = 7;

			gbCommandOptions.Width = gbCommandOptions.Parent.ClientRectangle.Width - gbCommandOptions.Left - 10;
			gbCommandOptions.Anchor = ((System.Windows.Forms.AnchorStyles) 
				((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left
				| System.Windows.Forms.AnchorStyles.Right))); 
			btnSelectFilename.Left = btnSelectFilename.Parent.ClientRectangle.Width - btnSelectFilename.Width - 10; 
			   
			// The file name box fills the space up to 10 pixels left of the browse button, which
			// was just right-aligned.
			textOutputFilename.Width = btnSelectFilename.Left -textOutputFilename.Left-10;
			
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(comboUserRun);
			checkAppendOutputToStepHistory.Width = checkAppendOutputToStepHistory.Parent.ClientRectangle.Width 
				- checkAppendOutputToStepHistory.Left - 10; 
			// Overwrite is the default until FirstDataLoad reads FileOverWriteMode.
			checkOutputAppend.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			checkOutputOverwrite.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			checkOutputOverwrite.Checked = true;
			checkOutputAppend.Properties.RadioGroupIndex = 1;
			checkOutputOverwrite.Properties.RadioGroupIndex = 1;

			comboUserRun.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right))); 
			comboUserRun.Width = comboUserRun.Parent.ClientRectangle.Width - comboUserRun.Left - 10;
			comboUserRun.Properties.TextEditStyle = TextEditStyles.DisableTextEditor;
			
			// Centres the 'no options' label vertically in the command-options group.
			lblNoOptionsAvailable.Top = (lblNoOptionsAvailable.Parent.ClientRectangle.Height - lblNoOptionsAvailable.Height) / 2;
            lblNoOptionsAvailable.Left = 10;
		    lblNoOptionsAvailable.Width = lblNoOptionsAvailable.Parent.ClientRectangle.Width 
				- lblNoOptionsAvailable.Left -10;
			lblNoOptionsAvailable.Anchor = lblNoOptionsAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
            
			// Queue reader fields sit on rows 32 and 76, with labels at 10 and inputs at 144. They
			// share the group with the output-file controls, and comboType_SelectedIndexChanged
			// shows only one of the two sets.
			lblQueueReaderServer.Top = 32;
			lblQueueReaderServer.Left = 10;
			lblQueueReaderServer.Width = 128;
			textQueueServer.Top = lblQueueReaderServer.Top;
			textQueueServer.Left = 144;
			textQueueServer.Width = textQueueServer.Parent.ClientRectangle.Width - textQueueServer.Left - 10;
			textQueueServer.Anchor = lblNoOptionsAvailable.Anchor = ((System.Windows.Forms.AnchorStyles)
				(((System.Windows.Forms.AnchorStyles.Top
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.StyleFormatter.AddButtonsToComboBox(textQueueServer);
            
			lblQueueReaderDatabase.Top = 76;
			lblQueueReaderDatabase.Left = 10;
			lblQueueReaderDatabase.Width = 128;
			textQueueDatabase.Top = lblQueueReaderDatabase.Top;
			textQueueDatabase.Left = 144;
			textQueueDatabase.Width = textQueueDatabase.Parent.ClientRectangle.Width - textQueueDatabase.Left - 10;
			textQueueDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			textOutputFilename_EditValueChanged(this, new EventArgs());
			
			// Only the two public constructors reach this block; the JobMode constructor has
			// already set m_JobStep.
			if (m_JobStep == null)
			{
				if (NewJobStep)
				{
					// A new step starts with an empty name; the intended name is kept aside, and
					// FirstDataLoad puts it into editName.
					m_JobStep = new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep(con, JobName, String.Empty, true);
					m_NameForNewlyCreatedJobStep = Name.Trim();
				}
				else 
				{
					if (LoadByName)
						m_JobStep = new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep(con, JobName, Name, false);
					else
						m_JobStep = new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep(con, JobName, ID, false);
				}
			}
			
			StyleFormatter.FormatSyntaxEditor(EditorCommand);

			// Fills the controls before the step's events are subscribed below.
			FirstDataLoad();
			
			/* <<<EVENTS>>> */
			m_JobStep.OnUpdateProgress+= new ProgressBarMoveHandler(m_JobStep_OnUpdateProgress);
			// CancelHandler and OnWantToQuit remove these same handlers.
			m_JobStep.OnApplySuccessful += new ApplyHandler(m_JobStep_OnApplySuccessful);
			m_JobStep.OnApplyError += new ApplyHandler(m_JobStep_OnApplyError);
			m_JobStep.OnCheckSyntaxEnd += new ApplyHandler(m_JobStep_OnCheckSyntaxEnd);
			m_JobStep.OnSyntaxCheckError += new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep.SyntaxCheckErrorHandler(m_JobStep_OnSyntaxCheckError);

			/* Truncating string */
			editName.Properties.MaxLength = 128;
			textOutputFilename.Properties.MaxLength = 128;
			textQueueServer.Properties.MaxLength = 128;

			editName.Focus();

			// Attached last, so the first time the General panel gets focus, any warning about a
			// missing database or user is shown.
			pnlGeneral.Enter +=new EventHandler(pnlGeneral_Enter);
			
		}

		/// <summary>
		/// Copies every property of m_JobStep into the controls and rebuilds the caption; it runs
		/// at start, after a reload and on a JobMode refresh. Change handlers are detached first,
		/// so programmatic selections do not write back into the step or start background loads,
		/// and they are attached again at the end.
		/// </summary>
		private void FirstDataLoad()
		{
			WriteLog(GetMessage("FirstDataLoad"), SeverityLevels.Information);
			DisableSetUserRunAsCombo = true;
			m_UserDoesNotExistInDatabase = false;
			// Removing before adding keeps exactly one subscription after repeated loads; on the
			// first load, removing a handler that is not attached does nothing.
			textQueueServer.TextChanged -= new EventHandler(textQueueServer_TextChanged);
			comboDBName.SelectedIndexChanged -= new EventHandler(comboDBName_SelectedIndexChanged_1);
			comboType.SelectedIndexChanged -= new EventHandler(comboType_SelectedIndexChanged);
			
			string s;
			
			if (NewJobStep)
				s = Settings.Resource.JobStep.GetResString("frmCaptionNewStep");
			else
				s = Settings.Resource.JobStep.GetResString("frmCaptionExistingStep");
			subWindowCaption = s;
			// Only an existing step adds its name, so the caption reads '<existing-step text> -
			// Backup' followed by m_CaptionEnd.
			if (NewJobStep == false)
				s = s + " - " + m_JobStep.Name;
			s = s + m_CaptionEnd;
			this.m_Caption = s;
			// Remembered for the rename check after a save.
			m_InitialName = m_JobStep.Name;

			comboDBName.Properties.Items.Clear();
			comboDBName.Properties.Items.AddRange(m_JobStep.Databases);
			
			comboType.Properties.Items.Clear();
			// Matches the step's Type against each subsystem name, ignoring case; with no match
			// ind stays -1 and no subsystem is selected.
			int ind = -1;
			for(int i=0; i<m_JobStep.SubSystems.Count; i++)
			{
				comboType.Properties.Items.Add(m_JobStep.SubSystems[i]);
				if (((SubSystemInfo)m_JobStep.SubSystems[i]).SubSystemName.ToUpper() == m_JobStep.Type.ToUpper())
					ind = i;
			}
			comboType.SelectedIndex = ind;
			// VBScript is the default script language; the ActiveScripting branch below may
			// replace it.
			checkVBScript.Checked = true;
			textQueueDatabase.Text = String.Empty;
			if (NewJobStep)
				editName.Text = m_NameForNewlyCreatedJobStep;
			else
			{
				editName.Text = m_JobStep.Name;
				// These type tests compare exact case, while the queue reader and TSQL tests below
				// compare after ToUpper.
				if (m_JobStep.Type == "CmdExec")
				{
					editErrorCode.Text = m_JobStep.SuccessCode.ToString();
				}
				else if (m_JobStep.Type == "ActiveScripting")
				{
					if (m_JobStep.ScriptType == "VBScript")
						checkVBScript.Checked = true;
					else if (m_JobStep.ScriptType == "JScript")
						checkJScript.Checked = true;
					else 
					{
						// Any script type other than VBScript or JScript, null included, selects
						// Other; for null, textOther is left empty.
						checkOther.Checked = true;
						if (m_JobStep.ScriptType == null)
							textOther.Text = String.Empty;
						else
							textOther.Text = m_JobStep.ScriptType;
					}
				}
				else if (m_JobStep.Type.ToUpper() == "QUEUEREADER")
				{
					if (m_JobStep.DatabaseName != null)
					{
						textQueueDatabase.Text = m_JobStep.DatabaseName;
						comboDBName.Text = m_JobStep.DatabaseName;						
					}
					else
					{
						textQueueDatabase.Text = String.Empty;
						comboDBName.Text = String.Empty;
					}
				}
			}
			if (m_JobStep.Command != null)
				EditorCommand.Text = m_JobStep.Command;
			else 
				EditorCommand.Text = String.Empty;

			// For TSQL steps with a database list, the step's database is selected when it is in
			// the list and 'master' otherwise; if 'master' is missing too, IndexOf returns -1 and
			// no database is selected.
			if ((comboDBName.Properties.Items.Count > 0) && (m_JobStep.Type.ToUpper() == "TSQL"))
			{
				bool selectMaster = true;
				if (m_JobStep.DatabaseName != null)
				{
					int databaseIndex = comboDBName.Properties.Items.IndexOf(m_JobStep.DatabaseName);
					if (databaseIndex >= 0)
					{
						comboDBName.SelectedIndex = databaseIndex;
						selectMaster = false;
					}
				}
				if (selectMaster)
					comboDBName.SelectedIndex = comboDBName.Properties.Items.IndexOf("master");
			}
			
			// Called directly because its handler is detached; it lays out the type-specific
			// fields for the subsystem selected above.
			comboType_SelectedIndexChanged(this, new EventArgs());	
			
			comboActionIfSucceed.Properties.Items.Clear();
			comboActionIfFails.Properties.Items.Clear();
			int i1;
			// Both action combos start with the fixed actions JobFinishAction1 to 3 at indexes 0
			// to 2. Every other step of the job follows, so the current step never appears as a
			// target.
			for (i1=1; i1<=3;i1++)
			{
				string actionText = Settings.Resource.JobStep.GetResString("JobFinishAction"+i1.ToString());
				comboActionIfSucceed.Properties.Items.Add(actionText);
				comboActionIfFails.Properties.Items.Add(actionText);
			}
			for (i1=0; i1<m_JobStep.Steps.Length; i1++)
			{
				if (m_JobStep.Steps[i1].StepID != m_JobStep.ID)
				{
					// Item text is the JobFinishAction4 resource followed by ' [id] name', for
					// example '... [4] Cleanup'.
					string actionText = Settings.Resource.JobStep.GetResString("JobFinishAction4")+" [" 
						+ m_JobStep.Steps[i1].StepID + "] " + m_JobStep.Steps[i1].StepName;
					comboActionIfSucceed.Properties.Items.Add(actionText);
					comboActionIfFails.Properties.Items.Add(actionText);
				}
			}
			
			comboActionIfSucceed.SelectedIndex = 0;
			comboActionIfFails.SelectedIndex = 0;
			// Rebuilds the run-as list: index 0 is the placeholder RunAsUserComboValue, followed
			// by the database users.
			supportSetUserRunAsCombo();
			// Setting database user Name
			if (m_JobStep.DatabaseUserName != null)
			{
				int userIndex = comboUserRun.Properties.Items.IndexOf(m_JobStep.DatabaseUserName);
				// Index 0 is the placeholder, so only a real user at index 1 or above is selected.
				// A name that is not in the list (-1) falls back to the placeholder and sets the
				// flag for a later warning.
				if (userIndex > 0)
					comboUserRun.SelectedIndex = userIndex;
				else
				{
					comboUserRun.SelectedIndex = 0;
					m_UserDoesNotExistInDatabase = true;
				}
			}
			else
				comboUserRun.SelectedIndex = 0;

			// Maps OnSuccess to a combo index. For GoToJobStep, a target ID below the current step
			// sits at 2 + id and one above it at 2 + id - 1, because the current step is skipped.
			// With ID 3 and SuccessStep 5 the index is 6, after three actions and then steps 1, 2,
			// 4 and 5; this holds when the step IDs run 1, 2, 3 in list order.
			switch (m_JobStep.OnSuccess)
			{
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToNextStep:
					comboActionIfSucceed.SelectedIndex = 0;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling:
					comboActionIfSucceed.SelectedIndex = 1;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling:
					comboActionIfSucceed.SelectedIndex = 2;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToJobStep:
					// A target of 0 or below has no list entry, so index 2 is used, as it is for
					// any other action value.
					if (m_JobStep.SuccessStep > 0)
						comboActionIfSucceed.SelectedIndex = 2 + m_JobStep.SuccessStep
							+ ((m_JobStep.ID < m_JobStep.SuccessStep) ? -1 : 0);
					else
						comboActionIfSucceed.SelectedIndex = 2;
					break;
				default:
					comboActionIfSucceed.SelectedIndex = 2;
					break;
			}
			// Same mapping for failure, except that a missing target or an unknown action selects
			// index 1.
			switch (m_JobStep.OnFail)
			{
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToNextStep:
					comboActionIfFails.SelectedIndex = 0;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling:
					comboActionIfFails.SelectedIndex = 1;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling:
					comboActionIfFails.SelectedIndex = 2;
					break;
				case Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToJobStep:
					if (m_JobStep.FailStep > 0)
						comboActionIfFails.SelectedIndex = 2 + m_JobStep.FailStep 
							+ ((m_JobStep.ID < m_JobStep.FailStep) ? -1 : 0);
					else
						comboActionIfFails.SelectedIndex = 1;
					break;
				default:
					comboActionIfFails.SelectedIndex = 1;
					break;
			}
			spinRetryAttempts.Value = m_JobStep.RetryAttempts;
			spinRetryInterval.Value = m_JobStep.RetryInterval;
			checkAppendOutputToStepHistory.Checked = m_JobStep.AppendOutputToStepHistory;
			// Checks one of the radio pair; the radio group clears the other.
			if (m_JobStep.FileOverWriteMode)
				checkOutputOverwrite.Checked = true;
			else
				checkOutputAppend.Checked = true;
			if (m_JobStep.OutputFileName != null)
				textOutputFilename.Text = m_JobStep.OutputFileName;
			else
				textOutputFilename.Text = String.Empty;

			textQueueServer.Properties.Items.Clear();
			// RemoteServers fills the queue-server list, and the step's server name, or an empty
			// string, becomes the text. The handler is then run directly, since it is still
			// detached.
			textQueueServer.Properties.Items.AddRange(m_JobStep.RemoteServers);
			if (m_JobStep.ServerName != null)
				textQueueServer.Text = m_JobStep.ServerName;
			else
				textQueueServer.Text = String.Empty;
			textQueueServer_TextChanged(this, new EventArgs());
			comboType.SelectedIndexChanged += new EventHandler(comboType_SelectedIndexChanged);
			textQueueServer.TextChanged += new EventHandler(textQueueServer_TextChanged);
			comboDBName.SelectedIndexChanged += new EventHandler(comboDBName_SelectedIndexChanged_1);
			// Cleared last, so the comboDBName_SelectedIndexChanged_1 calls made while loading did
			// not start a user-name load.
			DisableSetUserRunAsCombo = false;
		}

		/// <summary>
		/// Rebuilds comboUserRun with the placeholder at index 0 followed by DatabaseUsers. When
		/// the step has no user list, only the placeholder remains and the combo is disabled.
		/// </summary>
		private void supportSetUserRunAsCombo()
		{
			comboUserRun.Properties.Items.Clear();
			comboUserRun.Properties.Items.Add(Settings.Resource.JobStep.GetResString("RunAsUserComboValue"));
			if (m_JobStep.DatabaseUsers != null)
			{
				comboUserRun.Properties.Items.AddRange(m_JobStep.DatabaseUsers);
				comboUserRun.Enabled = true;
			}
			else
			{
				comboUserRun.SelectedIndex = 0;
				comboUserRun.Enabled = false;
			}
		}

		/// <summary>
		/// Log texts come from the JobStepLog resources, while texts shown to the user come from
		/// JobStep.
		/// </summary>
		private string GetMessage(string key)
		{
			return Settings.Resource.JobStepLog.GetResString(key);
		}
		private void WriteLog(string message, SeverityLevels level)
		{
			Settings.Logger.Write(message, level, Settings.JobStepUnitName);
		}
		/// <summary>
		/// All progress reaches the host through ProcessWork; Start, SetProgress and Stop events
		/// frame each background operation.
		/// </summary>
		private void SendProgressEvent(ProgressEventArgs ag)
		{
			OnProcessWork(ag);
		}
		/// <summary>
		/// Walks the control tree depth first. Any control whose Tag contains 'Localizable' gets
		/// the JobStep resource text keyed by its Name; for example, lblName gets resource
		/// 'lblName'.
		/// </summary>
		private void LocalizeRec(Control ctl)
		{
			if ((ctl.Tag != null) && (ctl.Tag.ToString().IndexOf("Localizable") != -1)) 
				ctl.Text = Settings.Resource.JobStep.GetResString(ctl.Name);

			foreach (Control subctl in ctl.Controls)
				LocalizeRec(subctl);
		}
		/// <summary>
		/// Picks the editor language from the selected subsystem: SQL for TransactSql, JScript or
		/// VBScript for ActiveX by the checked option, and no language for Other or any other
		/// subsystem. The language is only assigned when it differs, so repeated calls leave the
		/// document unchanged.
		/// </summary>
		private void UpdateSyntaxEditor()
		{
			
			Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			if (ssi.Type == Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.SubSystemType.TransactSql)
			{
				if (EditorCommand.Document.Language != Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.SQLLanguage)
					EditorCommand.Document.Language = Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.SQLLanguage;
				return ;
			}
			else if (ssi.Type == Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.SubSystemType.ActiveX)
			{
				if (this.checkJScript.Checked)
				{
					if (EditorCommand.Document.Language != Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.JScriptLanguage)
						EditorCommand.Document.Language = Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.JScriptLanguage;
					return;
				}
				else if (this.checkVBScript.Checked)
				{
					if (EditorCommand.Document.Language != Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.VBScriptLanguage)
						EditorCommand.Document.Language = Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro.SyntaxEditorLanguages.VBScriptLanguage;
					
					return;
				}
				else
				{
					EditorCommand.Document.ResetLanguage();
					return;
				}
			}
			else
			{
				EditorCommand.Document.ResetLanguage();	
				return;
			}	
		}
		/// <summary>
		/// Builds the text shown for a SQL syntax error: the SQLSyntaxError resource, a newline,
		/// then the server message with every '[...]' part removed and doubled newlines reduced.
		/// For '[A][B] Incorrect syntax near x', the message part becomes ' Incorrect syntax near
		/// x'. The cleaned message is also logged.
		/// </summary>
		private string SQLAreYouSureMessage(string OriginalErrorMessage)
		{
			string s = Settings.Resource.JobStep.GetResString("SQLSyntaxError") + Environment.NewLine;
			string sqlmes = OriginalErrorMessage;
			// Each pass removes the first '[' through the next ']'; a '[' with no ']' after it
			// ends the loop and stays in the text.
			while (sqlmes.IndexOf("[") > -1)
			{
				if (sqlmes.IndexOf("]", sqlmes.IndexOf("[")) > -1)
				{
					sqlmes = sqlmes.Remove(sqlmes.IndexOf("["), sqlmes.IndexOf("]", sqlmes.IndexOf("["))-sqlmes.IndexOf("[")+1);
				}
				else
					break;
			}
			s+= sqlmes.Replace("\n\n", "\n");
			WriteLog(sqlmes, SeverityLevels.Warning);
			return s;
		}

		/// <summary>
		/// Reloads the step from the server, where an empty StepName means the current step, then
		/// refreshes the controls and caption. Progress events frame the reload, and any error is
		/// shown in a message box instead of being thrown.
		/// </summary>
		private void ReLoadJobStep(string StepName)
		{
			if (StepName == String.Empty)
				WriteLog(GetMessage("RefreshingStep"), SeverityLevels.Information);
			else
				WriteLog(GetMessage("LoadingStep") + " " + StepName, SeverityLevels.Information);
			try
			{
				string s = String.Empty;
					s = Settings.Resource.Utils.GetResString("msgRead");
				// Start event carrying the read message and a 10 second TimeSpan.
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, s, false, new TimeSpan(0,0,0,10)));
				m_JobStep.ReloadJobStep(StepName);
				// A new step keeps the name typed for it across the reload.
				if (NewJobStep && m_NameForNewlyCreatedJobStep != String.Empty)
				{
					m_JobStep.Name = m_NameForNewlyCreatedJobStep;
				}
				FirstDataLoad();
				// Tells the host that the caption may have changed.
				RenameForm.Invoke(this, new EventArgs());
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
				ShowDatabaseErrorMessages();
			}
			catch(Exception ex)
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
				WriteLog(ex.Message, SeverityLevels.Error);
				MsgBox.ShowException(ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// Same reload as ReLoadJobStep for the current step, but a failure is logged, progress is
		/// stopped and the exception goes back to the caller.
		/// </summary>
		private void RefreshJobStep()
		{
			WriteLog(GetMessage("RefreshingStep"), SeverityLevels.Information);
			try
			{
				string s = String.Empty;
				s = Settings.Resource.Utils.GetResString("msgRefresh");
				
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, s, false, new TimeSpan(0,0,0,10)));
				m_JobStep.ReloadJobStep(String.Empty);
				if (NewJobStep && m_NameForNewlyCreatedJobStep != String.Empty)
				{
					m_JobStep.Name = m_NameForNewlyCreatedJobStep;
				}
				FirstDataLoad();
				RenameForm.Invoke(this, new EventArgs());
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
				ShowDatabaseErrorMessages();
			}
			catch(Exception ex)
			{
				WriteLog(ex.Message, SeverityLevels.Error);
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
				throw ex;
			}
		}

		/// <summary>
		/// Copies the controls into m_JobStep, turning text that is empty after trimming into null.
		/// Only the fields of the selected subsystem are written, so values hidden for that type
		/// stay as they were in the step. ApplyChanges and GenerateScript call it.
		/// </summary>
		private void SetNewPropertiesInJobStep()
		{
			WriteLog(GetMessage("UpdatingProperties"), SeverityLevels.Information);
			m_JobStep.Name = editName.Text.Trim();
			string tempstr = EditorCommand.Text.Trim();
			m_JobStep.Command = (tempstr == String.Empty) ? null : tempstr;
			
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			m_JobStep.Type = ssi.SubSystemName;
			
			// TransactSql writes the database, output file, overwrite mode, history append and
			// run-as user; the placeholder at index 0 stores no user (null).
			if (ssi.Type == SubSystemType.TransactSql)
			{
				m_JobStep.DatabaseName = comboDBName.Text;
				tempstr = textOutputFilename.Text.Trim();
				m_JobStep.OutputFileName = (tempstr == String.Empty) ? null : tempstr;
				m_JobStep.FileOverWriteMode = this.checkOutputOverwrite.Checked;
				m_JobStep.AppendOutputToStepHistory = this.checkAppendOutputToStepHistory.Checked;
				if (comboUserRun.SelectedIndex == 0)
					m_JobStep.DatabaseUserName = null;
				else
					m_JobStep.DatabaseUserName = comboUserRun.Text;
			}
			else if (ssi.Type == SubSystemType.ActiveX)
			{
				if (checkVBScript.Checked)
					m_JobStep.ScriptType = "VBScript";
				else if (checkJScript.Checked)
					m_JobStep.ScriptType = "JScript";
				else 
				{
					tempstr = textOther.Text.Trim();
					m_JobStep.ScriptType = (tempstr == String.Empty) ? null : tempstr;
				}
			}
			else if (ssi.Type == SubSystemType.CmdExec)
			{
				// An error code that does not parse as an int, such as '' or 'abc', is saved as 0.
				int ec = 0;
				try
				{
					ec = int.Parse(editErrorCode.Text);
				}
				catch {}
				m_JobStep.SuccessCode = ec;
				tempstr = textOutputFilename.Text.Trim();
				m_JobStep.OutputFileName = (tempstr == String.Empty) ? null : tempstr;
				m_JobStep.FileOverWriteMode = this.checkOutputOverwrite.Checked;
			}
			else if (ssi.Type == SubSystemType.Distribution)
			{
				tempstr = textQueueServer.Text.Trim();
				m_JobStep.ServerName = (tempstr == String.Empty) ? null : tempstr;
				// A remote queue server enables the text box, whose database is used; a local or
				// empty server uses the database combo.
				if (textQueueDatabase.Enabled)
					m_JobStep.DatabaseName = textQueueDatabase.Text.Trim();
				else
					m_JobStep.DatabaseName = comboDBName.Text;
			}

			// Indexes 0 to 2 map to the fixed actions. A higher index is a step, turned back into
			// an ID by the inverse of FirstDataLoad's mapping: with ID 3, index 6 gives 6 - 2 + 1
			// = 5 and index 4 gives 4 - 2 = 2.
			switch(comboActionIfSucceed.SelectedIndex)
			{
				case 0:
					m_JobStep.OnSuccess = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToNextStep;
					break;
				case 1:
					m_JobStep.OnSuccess = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
					break;
				case 2:
					m_JobStep.OnSuccess = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling;
					break;
				default:
					m_JobStep.OnSuccess = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToJobStep;
					m_JobStep.SuccessStep = comboActionIfSucceed.SelectedIndex-2+((m_JobStep.ID>comboActionIfSucceed.SelectedIndex-2)?0:1);
					break;
			}

			// Same index-to-action mapping for the failure action.
			switch (comboActionIfFails.SelectedIndex)
			{
				case 0:
					m_JobStep.OnFail = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToNextStep;
					break;
				case 1:
					m_JobStep.OnFail = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling;
					break;
				case 2:
					m_JobStep.OnFail = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling;
					break;
				default:
					m_JobStep.OnFail = Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JOBSTEPACTION_TYPE.GoToJobStep;
					m_JobStep.FailStep = comboActionIfFails.SelectedIndex-2+((m_JobStep.ID>comboActionIfFails.SelectedIndex-2)?0:1);
					break;
			}
			m_JobStep.RetryAttempts = (int)spinRetryAttempts.Value;
			m_JobStep.RetryInterval = (int)spinRetryInterval.Value;
		}

		/// <summary>
		/// Handles OK. Checks run in this order: empty name, missing queue database for a remote
		/// queue reader, duplicate step name, ActiveX script parse, empty command. Each failed
		/// check shows a message, moves to the page with the field and returns. Then the controls
		/// are copied into the step, which is either kept in memory (JobMode) or saved on a
		/// background thread.
		/// </summary>
		private void ApplyChanges(bool ChangingJobStep)
		{
			WriteLog(GetMessage("ApplyChanges"), SeverityLevels.Information);
			m_ChangingJobStep = ChangingJobStep;
			
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			// check all data
			if (editName.Text.Trim() == String.Empty)
			{
				// Page 0 holds the name field.
				ChangeSelectedPage.Invoke(new SelectPageEventArgs(0));
				editName.Focus();
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop));
				string s = Settings.Resource.JobStep.GetResString("JobStepNameEmpty");
				MsgBox.ShowError(VisiblePage, s, subWindowCaption);
				WriteLog(s, SeverityLevels.Warning);
				editName.Focus();
				return;
			}

			// Checked only while the text box is enabled, which is the case for a remote queue
			// server.
			if (ssi.Type == SubSystemType.Distribution && textQueueDatabase.Text.Trim() == String.Empty && textQueueDatabase.Enabled)
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop));
				ChangeSelectedPage.Invoke(new SelectPageEventArgs(1));
				textQueueDatabase.Focus();
				string s = Settings.Resource.JobStep.GetResString("JobStepDatabaseEmpty");
				MsgBox.ShowError(VisiblePage, s, subWindowCaption);
				WriteLog(s, SeverityLevels.Warning);
				textQueueDatabase.Focus();
				return;
			}

			// Names are compared after trimming and with exact case, and the current step's own ID
			// is skipped.
			if (!m_ShowJobCombo)
			{
				foreach (JobStepInfo jsi in m_JobStep.Steps)
				{
					if (jsi.StepID != m_JobStep.ID && jsi.StepName == editName.Text.Trim())
					{
						ChangeSelectedPage.Invoke(new SelectPageEventArgs(0));
						editName.Focus();
						SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop));
						string s = string.Format(Settings.Resource.JobStep.GetResString("JobStepWithSameNameExists"), jsi.StepName);
						MsgBox.ShowError(VisiblePage, s, subWindowCaption);
						WriteLog(s, SeverityLevels.Warning);
						editName.Focus();
						return;
					}
				}
			}

			// A failed ActiveX parse asks whether to go on; Yes turns off NeedParseSQL, so no
			// syntax check runs for this save.
			if ((ssi.Type == SubSystemType.ActiveX) && m_JobStep.NeedParseSQL)
			{	
				string parseError;
				ActiveXParseResult apr = this.ParseActiveXScript(out parseError);
				if ((apr == ActiveXParseResult.cannotLoadEngine) || (apr == ActiveXParseResult.scriptSyntaxError))
				{
					if (MsgBox.ShowQuestionYesNo(VisiblePage, parseError + System.Environment.NewLine 
						+ Settings.Resource.JobStep.GetResString("AreYouSure"), subWindowCaption) != DialogResult.Yes)
						return;
					m_JobStep.NeedParseSQL = false;
				}
			}

			// An empty command counts as a syntax error while NeedParseSQL is on; Yes accepts it
			// and turns the check off.
			if (EditorCommand.Text.Trim() == String.Empty && m_JobStep.NeedParseSQL)
			{
				if (MsgBox.ShowQuestionYesNo(VisiblePage, 
					Settings.Resource.JobStep.GetResString("SQLSyntaxError") + Environment.NewLine + 
					Settings.Resource.JobStep.GetResString("CommandIsEmpty") + Environment.NewLine +
					Settings.Resource.JobStep.GetResString("AreYouSure") , subWindowCaption) != DialogResult.Yes )
					return;
				m_JobStep.NeedParseSQL = false;
			}

			// A true ChangingJobStep skips copying the controls; OKHandler always passes false.
			if (!ChangingJobStep)	
				SetNewPropertiesInJobStep();
			
			// Set before any check thread starts, since CheckSQLSyntax runs as a ThreadStart with
			// no arguments and can only read its input from the step.
			m_JobStep.CheckSQLSyntaxData = EditorCommand.Text.Trim();

			// JobMode never saves. With changes, it either raises SomethingChanged or first runs a
			// syntax check whose end handler finishes the edit; without changes, it just quits.
			if (this.JobMode)
			{
				if (m_JobStep.IsChangesWereMade())
				{
					if (m_JobStep.NeedParseSQL )
					{
						m_CheckingSyntaxBeforeSaving = true;
						// The method returns after starting the thread; the syntax-check handlers
						// decide whether the edit ends.
						applyThread = new Thread(new ThreadStart(m_JobStep.CheckSQLSyntax));
						applyThread.Start();
						ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Start, 
							Settings.Resource.Utils.GetResString("msgCheckingSyntax"), true, new TimeSpan(0,0,0,5));
						pea.Progress = 10;
						SendProgressEvent(pea);
						return;
					}
					else
						OnSomethingChanged(new System.EventArgs());
				}

				OnWantToQuit(new System.EventArgs());
			}
			else
			{
				// No changes still counts as success: the success handler runs on this thread and
				// closes the control through WantToQuit without sending progress events.
				if (!m_JobStep.IsChangesWereMade())
				{
					WriteLog(GetMessage("NoChangesMade"), SeverityLevels.Information);
					this.m_JobStep_OnApplySuccessful(new ApplyResult(CurrentThreadOperation.NoChangesMade));
				}
				else
				{
					try
					{
						// The save runs on a background thread, and its result comes back through
						// OnApplySuccessful or OnApplyError, both marshalled to the UI thread.
						applyThread = new Thread(new ThreadStart(m_JobStep.ApplyingChanges));
						applyThread.Name = "ApplyingChanges";
						applyThread.Start();
						ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Start, 
							Settings.Resource.Utils.GetResString("msgSave"), true, new TimeSpan(0,0,0,10));
						pea.Progress = 10;
						SendProgressEvent(pea);
					}
					catch(Exception exc)
					{
						// Only errors raised while starting the thread land here; errors during
						// the save arrive through OnApplyError.
						SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(exc.Message, subWindowCaption);
						WriteLog(exc.Message, SeverityLevels.Warning);

					}
				}
			}
		}
		#endregion

		#region IPageAbleControl Members : Events handling

		/// <summary>
		/// The General page (0) has its own help topic; any other CurrentPage value, -1 included,
		/// gives the additional topic.
		/// </summary>
		public Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics HelpTopic
		{
			get
			{
				if (CurrentPage == 0)
					return Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics.JobStepProperties_General;
				else
					return Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics.JobStepProperties_Additional;
			}
		}
		public void OKHandler(object sender, EventArgs e)
		{
			WriteLog(Settings.Resource.JobStepLog.GetResString("ButtonOKclick"), SeverityLevels.Information);
			ApplyChanges(false);
		}

		/// <summary>
		/// Besides the revert, unsubscribes from the step so that it no longer calls back into this
		/// control.
		/// </summary>
		public void CancelHandler(object sender, EventArgs e)
		{
			// In JobMode the step object is the job's own, so edits already copied into it are undone.
			if (JobMode)
				m_JobStep.RevertPropertiesSnapShot();
			m_JobStep.OnUpdateProgress -= new ProgressBarMoveHandler(m_JobStep_OnUpdateProgress);
			m_JobStep.OnApplySuccessful -= new ApplyHandler(m_JobStep_OnApplySuccessful);
			m_JobStep.OnApplyError -= new ApplyHandler(m_JobStep_OnApplyError);
			m_JobStep.OnCheckSyntaxEnd -= new ApplyHandler(m_JobStep_OnCheckSyntaxEnd);
			m_JobStep.OnSyntaxCheckError -= new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep.SyntaxCheckErrorHandler(m_JobStep_OnSyntaxCheckError);
		}

		/// <summary>
		/// JobMode restores the constructor's snapshot and reloads the controls, even if restoring
		/// fails; otherwise the step is reloaded from the server and errors go back to the caller.
		/// </summary>
		public void RefreshHandler(object sender, EventArgs e)
		{
			if (JobMode)
			{
				try
				{
					m_JobStep.RevertPropertiesSnapShot();
				}
				catch (Exception ex)
				{
					MsgBox.ShowException(VisiblePage, Quest.DBAdmin.MsSql.SqlNsJM.UI.JobStep.Resources.ProjectStrings.CannotUpdateDatabases, subWindowCaption, ex.Message);
				}
				
				FirstDataLoad();
			}
			else
				RefreshJobStep();
		}

		public void StopHandler(object sender, EventArgs e)
		{
			WriteLog(Settings.Resource.JobStepLog.GetResString("ThreadStopped"), SeverityLevels.Warning);
			// A stopped check before saving must not end the edit when a later Parse succeeds.
			m_CheckingSyntaxBeforeSaving = false;
			// A suspended thread must be resumed first, because Thread.Abort throws on a thread in
			// the Suspended state; one blocked in a server call is only SuspendRequested.
			if ((applyThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
				applyThread.Resume();
			applyThread.Abort();
			MsgBox.ShowThreadAbortedWarning(VisiblePage, subWindowCaption);
		}

		public void ResumeProcessHandler(object sender, EventArgs e)
		{
			applyThread.Resume();
		}

		public void SuspendProcessHandler(object sender, EventArgs e)
		{
			applyThread.Suspend();
		}

		/// <summary>
		/// Records the page the host is switching to, so that VisiblePage and HelpTopic follow it.
		/// </summary>
		public void BeforePageChangedHandler(object sender, PageChangesEventArgs e)
		{
			this.CurrentPage = e.WantedPageNumber;
			if (FirstTimeLoad == true)
				FirstTimeLoad = false;
		}

		public void AfterPageChangedHandler(object sender, EventArgs e)
		{
		}

		public void ChangeDatabase(object sender, string NewDatabase)
		{
		}

		/// <summary>
		/// Copies the current control values into the step first, so the script includes unsaved
		/// edits; SilentMode only suppresses the error box.
		/// </summary>
		public string GenerateScript(bool SilentMode)
		{
			WriteLog(GetMessage("GeneratingScript"), SeverityLevels.Information);
			string s = null;
			SetNewPropertiesInJobStep();
			ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Start,  
				Settings.Resource.Utils.GetResString("msgScript"), false, new TimeSpan(0,0,0,2));
			SendProgressEvent(pea);
			try
			{
				// Any failure gives an empty script, and the Stop event is marked as failed.
				s = m_JobStep.GenerateScript(true, false, null);
				pea.Action = ProcessAction.Stop;
				pea.StopSuccess = true;
				SendProgressEvent(pea);
			}
			catch (Exception ex)
			{
				pea.Action = ProcessAction.Stop;
				pea.StopSuccess = false;
				SendProgressEvent(pea);
				if (!SilentMode)
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowError(VisiblePage, 
						ex.Message, subWindowCaption);
				return String.Empty;
			}
			return s;
		}
		#endregion

		/// <summary>
		/// The host subscribes to switch pages, for example to show a field that failed validation.
		/// </summary>
		public event SelectPageEventHandler ChangeSelectedPage;
		private void OnChangeSelectedPage(SelectPageEventArgs e)
		{
			if(ChangeSelectedPage != null)
				ChangeSelectedPage(e);
		}
		public event SelectPageEventHandler DisablePage;
		private void OnDisablePage(SelectPageEventArgs e)
		{
			if(DisablePage != null)
				DisablePage(e);
		}
		public event SelectPageEventHandler EnablePage;
		private void OnEnablePage(SelectPageEventArgs e)
		{
			if(EnablePage != null)
				EnablePage(e);
		}
		public event System.EventHandler RenameForm;
		/// <summary>
		/// Raises RenameForm with this control as sender.
		/// </summary>
		public void OnRenameForm(EventArgs e)
		{
			if (RenameForm != null)
				RenameForm(this, e);
		}

		public event System.EventHandler WantToQuit;
		/// <summary>
		/// Detaches all step handlers before asking the host to close the control; the close is
		/// logged only when a listener is attached.
		/// </summary>
		protected void OnWantToQuit(EventArgs e)
		{
			m_JobStep.OnUpdateProgress -= new ProgressBarMoveHandler(m_JobStep_OnUpdateProgress);
			m_JobStep.OnApplySuccessful -= new ApplyHandler(m_JobStep_OnApplySuccessful);
			m_JobStep.OnApplyError -= new ApplyHandler(m_JobStep_OnApplyError);
			m_JobStep.OnCheckSyntaxEnd -= new ApplyHandler(m_JobStep_OnCheckSyntaxEnd);
			m_JobStep.OnSyntaxCheckError -= new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep.JobStep.SyntaxCheckErrorHandler(m_JobStep_OnSyntaxCheckError);
			if (WantToQuit != null)
			{
				Settings.LoggerWriteCloseComponentString(Settings.JobStepUnitName);
				WantToQuit(this, e);
			}
		}

		public event ProcessEventHandler ProcessWork;
		private void OnProcessWork(ProgressEventArgs e)
		{
			if(ProcessWork != null)
				ProcessWork(e);
		}

		/// <summary>
		/// Refresh and Script are always offered; Help is added while the static ShowHelp is true.
		/// </summary>
		public ToolBarButtons GetButtonStatus()
		{
			if (ShowHelp)
				return ToolBarButtons.Refresh | ToolBarButtons.Script | ToolBarButtons.Help;
			else
				return ToolBarButtons.Refresh | ToolBarButtons.Script;
		}

		public event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;
		private void OnSomeActionHappened(object sender, ActionEventArgs e)
		{
			if (this.SomeActionHappened != null)
				SomeActionHappened(sender, e);	
		}

		#region Properties

		public bool IsHelpAvailable
		{
			get
			{
				return JobStepControl.ShowHelp;
			}
		}
		/// <summary>
		/// Static, so one setting applies to every JobStepControl instance.
		/// </summary>
		private static bool showHelp = true;
		public static bool ShowHelp
		{
			get{return showHelp;}
			set{showHelp = value;}
		}

		public PropertiesControlPage[] Pages
		{
			get
			{
				return this.m_pages;
			}
		}
		public string Caption
		{
			get
			{
				return this.m_Caption;
			}
		}
		/// <summary>
		/// No extra control panel is offered to the host.
		/// </summary>
		public System.Windows.Forms.Panel ControlPanel
		{
			get
			{
				return null;
			}
		}

		public SqlConnection Connection
		{
			get
			{
				return con;
			}
		}

		#endregion

		#region JobStep process working events handling: code for other controls

		/// <summary>
		/// Outside JobMode, warns about a missing database. Otherwise, or when the database exists,
		/// it warns about a run-as user not found in the database, naming the user, the database
		/// and the placeholder text selected instead.
		/// </summary>
		private void ShowDatabaseErrorMessages()
		{
			if (!JobMode && m_JobStep.SpecifiedDatabaseNotFound)
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.WarningOk(VisiblePage, 
					Settings.Resource.JobStep.GetResString("errMessageIfDBDeleted"), subWindowCaption);
			else
			{
				if (m_UserDoesNotExistInDatabase)
				{
					string s = string.Format(Settings.Resource.JobStep.GetResString("errMessageIfUserDoesNotExists"), 
						m_JobStep.DatabaseUserName, m_JobStep.DatabaseName, Settings.Resource.JobStep.GetResString("RunAsUserComboValue"));
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.WarningOk(VisiblePage, s, subWindowCaption);
				}
			}
		}			

		#endregion

		#region Databases and type resources

		/// <summary>
		/// Acts only once, on the first time the General panel gets focus, and only while that
		/// panel is visible.
		/// </summary>
		private void pnlGeneral_Enter(object sender, EventArgs e)
		{
			if (this.FirstTimeEntered)
			{
				this.FirstTimeEntered = false;
				if (pnlGeneral.Visible)
					ShowDatabaseErrorMessages();
			}
		}

		#endregion

		/// <summary>
		/// Lays out the General page and the command options for the selected subsystem: every
		/// type-specific control is hidden first, then shown again for the type, with matching tab
		/// indexes. nextTabIndex carries the tab order on through the buttons under the editor. It
		/// also runs the database and queue-server logic for the new type, and FirstDataLoad calls
		/// it directly while its event is detached.
		/// </summary>
		private void comboType_SelectedIndexChanged(object sender, EventArgs e)
		{
			this.comboDBName.Visible = false;
			lblAdditionalString.Visible = false;
			checkVBScript.Visible = false;
			checkOther.Visible = false;
			checkJScript.Visible = false;
			textOther.Visible = false;
			editErrorCode.Visible = false;
			
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			int nextTabIndex = 0;
			// TransactSql and Distribution show the database combo on the row at 20, with the
			// editor starting at 48.
			if (ssi.Type == SubSystemType.TransactSql || ssi.Type == SubSystemType.Distribution)
			{
				lblAdditionalString.Visible = true;
				lblAdditionalString.Width = 100;
				lblAdditionalString.TabIndex = 0;
				lblAdditionalString.Text = Settings.Resource.JobStep.GetResString("lblDatabaseString");
				comboDBName.Top = 20;
				comboDBName.TabIndex = 1;
				comboDBName.Visible = true;
				EditorCommand.Top = 48;
				lblCommand.TabIndex = 2;
				EditorCommand.TabIndex = 3;
				nextTabIndex = 4;
			}
			else if (ssi.Type == SubSystemType.ActiveX)
			{
				lblAdditionalString.Visible = true;
				lblAdditionalString.Width = 100;
				lblAdditionalString.TabIndex = 0;
				lblAdditionalString.Text = Settings.Resource.JobStep.GetResString("lblLanguageString");
				checkVBScript.Top = checkOther.Top = checkJScript.Top = textOther.Top = 20;
				checkVBScript.Visible = checkJScript.Visible = checkOther.Visible = textOther.Visible = true;
				checkVBScript.TabIndex = 1;
				checkJScript.TabIndex = 2;
				checkOther.TabIndex = 3;
				textOther.TabIndex = 4;
				lblCommand.TabIndex = 5;
				EditorCommand.TabIndex = 6;
				nextTabIndex = 7;
				EditorCommand.Top = 48;
			}
			else if (ssi.Type == SubSystemType.CmdExec)
			{
				// CmdExec shows the success exit code field beside a wider label instead of a
				// combo.
				editErrorCode.Visible = true;
				lblAdditionalString.Width = 260;
				lblAdditionalString.Text = Settings.Resource.JobStep.GetResString("lblErrorCode");
				lblAdditionalString.Visible = true;
				lblAdditionalString.TabIndex = 0;
				editErrorCode.TabIndex = 1;
				lblCommand.TabIndex = 2;
				EditorCommand.TabIndex = 3;
				EditorCommand.Top = 48;
				nextTabIndex = 4;
			}
			else
			{
				// Other subsystems have no extra row, so the editor moves up to 20.
				EditorCommand.Top = 20;
				lblCommand.TabIndex = 0;
				EditorCommand.TabIndex = 1;
				nextTabIndex = 2; 
			}

			UpdateSyntaxEditor();

			// After the Top chosen above, the editor fills its group down and to the right,
			// leaving 10 pixels.
			EditorCommand.Width = EditorCommand.Parent.ClientRectangle.Width - EditorCommand.Left -10;
			EditorCommand.Height = EditorCommand.Parent.ClientRectangle.Height - EditorCommand.Top -10;
			lblCommand.Top = EditorCommand.Top;
			// Buttons stack under lblCommand. For TransactSql, with lblCommand at 48 and 16 high,
			// Open sits at 72, Parse at 97, Select all at 126, Copy at 151 and Paste at 176.
			if (ssi.Type == SubSystemType.TransactSql || ssi.Type == SubSystemType.ActiveX)
			{
				// open, paste, copy, parse
				buttonOpen.Visible = true;
				buttonParse.Visible = true;
				buttonOpen.Top = lblCommand.Top + lblCommand.Height + 8;
				buttonOpen.TabIndex = nextTabIndex++;
				buttonParse.Top = buttonOpen.Top + buttonParse.Height + 2;
				buttonParse.TabIndex = nextTabIndex++;
				buttonSelectAll.Top = buttonParse.Top + buttonSelectAll.Height + 6;
			}
			else if (ssi.Type == SubSystemType.CmdExec)
			{
				buttonOpen.Visible = true;
				buttonOpen.TabIndex = nextTabIndex++;
				// Parse is hidden for CmdExec but still takes its tab slot.
				buttonParse.Visible = false;
				buttonParse.TabIndex = nextTabIndex++;
				buttonOpen.Top = lblCommand.Top + lblCommand.Height + 8;
				buttonSelectAll.Top = buttonOpen.Top + buttonSelectAll.Height + 6;
			}
			else
			{
				buttonOpen.Visible = false;
				buttonParse.Visible = false;
				buttonSelectAll.Top = lblCommand.Top + lblCommand.Height + 8;
			}
			buttonSelectAll.TabIndex = nextTabIndex++;
			buttonCopy.TabIndex = nextTabIndex++;
			buttonPaste.TabIndex = nextTabIndex++;

			buttonCopy.Top = buttonSelectAll.Top + buttonCopy.Height + 2;
			buttonPaste.Top = buttonCopy.Top + buttonPaste.Height + 2;

			// Output-file options apply to TransactSql and CmdExec; the run-as user and
			// append-to-history options apply only to TransactSql.
			if (ssi.Type == SubSystemType.TransactSql || ssi.Type == SubSystemType.CmdExec)
			{
				this.lblOutputFilename.Visible = true;
				this.textOutputFilename.Visible = true;
				this.checkOutputOverwrite.Visible = true;
				this.checkOutputAppend.Visible = true;
				this.btnSelectFilename.Visible = true;
				this.lblOutputFilename.TabIndex = 0;
				this.textOutputFilename.TabIndex = 1;
				this.btnSelectFilename.TabIndex = 2;
				this.checkOutputOverwrite.TabIndex = 3;
				this.checkOutputAppend.TabIndex = 4;
				this.checkAppendOutputToStepHistory.Visible = (ssi.Type == SubSystemType.TransactSql);
				this.lblRunAsUser.Visible = (ssi.Type == SubSystemType.TransactSql);
				this.comboUserRun.Visible = (ssi.Type == SubSystemType.TransactSql);
				this.checkAppendOutputToStepHistory.TabIndex = 5;
				this.lblRunAsUser.TabIndex = 6;
				this.comboUserRun.TabIndex = 7;
			}
			else
			{
				this.lblOutputFilename.Visible = false;
				this.textOutputFilename.Visible = false;
				this.checkOutputOverwrite.Visible = false;
				this.checkOutputAppend.Visible = false;
				this.btnSelectFilename.Visible = false;
				this.checkAppendOutputToStepHistory.Visible = false;
				this.lblRunAsUser.Visible = false;
				this.comboUserRun.Visible = false;
			}

			// Distribution re-checks whether the queue server is local or remote. TransactSql
			// selects the first database if none is chosen, which fires comboDBName's handler when
			// it is attached; otherwise it runs that handler directly to refresh the run-as users.
			if (ssi.Type == SubSystemType.Distribution)
				textQueueServer_TextChanged(this, new EventArgs());
			else if (ssi.Type == SubSystemType.TransactSql)
			{
				if (comboDBName.SelectedIndex == -1)
					comboDBName.SelectedIndex = 0;
				else
					comboDBName_SelectedIndexChanged_1(this, new EventArgs());
				comboDBName.Enabled = true;
			}
			textQueueServer.Visible = textQueueDatabase.Visible = lblQueueReaderDatabase.Visible =
				lblQueueReaderServer.Visible = (ssi.Type == SubSystemType.Distribution);
			if (ssi.Type == SubSystemType.Distribution)
			{
				lblQueueReaderServer.TabIndex = 0;
				textQueueServer.TabIndex = 1;
				lblQueueReaderDatabase.TabIndex = 2;
				textQueueDatabase.TabIndex = 3;
			}
			
			// The 'no options' label is shown exactly when none of the three option sets is
			// visible.
			lblNoOptionsAvailable.Visible = (ssi.Type != SubSystemType.TransactSql) 
				&& (ssi.Type != SubSystemType.CmdExec) && (ssi.Type != SubSystemType.Distribution);

			// Places the options group 10 pixels under the flow group and titles it with the
			// subsystem text.
			gbCommandOptions.Top = gbSuccessFailureFlow.Top + gbSuccessFailureFlow.Height + 10;
			gbCommandOptions.Text = comboType.Text;
		}
		
		/// <summary>
		/// Writes the chosen database straight into the step. For TransactSql, outside loading, it
		/// then refreshes the run-as list, either from the names the step already has or by loading
		/// them on applyThread, whose result arrives as UserNamesLoaded. For a local queue reader,
		/// the database text box copies the combo.
		/// </summary>
		private void comboDBName_SelectedIndexChanged_1(object sender, EventArgs e)
		{
			m_JobStep.DatabaseName = comboDBName.Text;
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			if ((ssi.Type == SubSystemType.TransactSql) && !DisableSetUserRunAsCombo)
			{
				// When SetUserNamesIfExists returns true the combo is rebuilt at once; otherwise
				// the names are loaded in the background with a progress display.
				if (m_JobStep.SetUserNamesIfExists())
				{
					supportSetUserRunAsCombo();
					comboUserRun.SelectedIndex = 0;
				}
				else
				{
					applyThread = new Thread(new ThreadStart(m_JobStep.LoadUserNamesForDatabase));
					applyThread.Name = "applyThread";
					applyThread.Start();
					ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Start, 
						Settings.Resource.JobStep.GetResString("LoadingUserNames"), 
						true, new TimeSpan(0,0,0,2));
					pea.Progress = 10;
					SendProgressEvent(pea);
				}
			}
			if ((ssi.Type == SubSystemType.Distribution) && comboDBName.Enabled && textQueueDatabase.Text != comboDBName.Text)
				textQueueDatabase.Text = comboDBName.Text;
		}

		/// <summary>
		/// Called by the step when a syntax check fails. It returns true when the user chooses to
		/// go on despite the error and false otherwise; either way the save-time check is over.
		/// </summary>
		private bool m_JobStep_OnSyntaxCheckError(ApplyResult arg)
		{
			string message = SQLAreYouSureMessage(arg.Message);
			m_CheckingSyntaxBeforeSaving = false;
			if (Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowQuestionYesNo(VisiblePage, message +
				Environment.NewLine +
				Settings.Resource.JobStep.GetResString("AreYouSure"), subWindowCaption) == DialogResult.Yes)
			{
				return true;
			}
			else 
				return false;
		}

		private void checkJScript_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSyntaxEditor();
		}

		private void checkVBScript_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateSyntaxEditor();
		}

		/// <summary>
		/// textOther is editable only while Other is the chosen script language.
		/// </summary>
		private void checkOther_CheckedChanged(object sender, System.EventArgs e)
		{
			textOther.Enabled = checkOther.Checked;
		}

		private void buttonCopy_Click(object sender, System.EventArgs e)
		{
			EditorCommand.SelectedView.CopyToClipboard();
		}

		private void buttonPaste_Click(object sender, System.EventArgs e)
		{
			EditorCommand.SelectedView.PasteFromClipboard();
		}

		private void buttonSelectAll_Click(object sender, System.EventArgs e)
		{
			EditorCommand.SelectedView.Selection.SelectAll();
			EditorCommand.Focus();
		}

		/// <summary>
		/// Loads a file into the command editor, replacing its content. The filter depends on the
		/// position of the selected item in comboType, not on its subsystem: position 0 adds the
		/// SQL filter and 1 the VBS filter. Every filter ends with all files, for example
		/// '&lt;filterSQL&gt;|*.SQL|&lt;filterAll&gt;|*.*'.
		/// </summary>
		private void buttonOpen_Click(object sender, System.EventArgs e)
		{
			// Open
			string s = String.Empty;
			if (comboType.SelectedIndex == 0)
				s = s + Settings.Resource.JobStep.GetResString("filterSQL") + "|*.SQL|";
			else if (comboType.SelectedIndex == 1)
				s = s + Settings.Resource.JobStep.GetResString("filterVBS") + "|*.VBS|";
			s = s + Settings.Resource.JobStep.GetResString("filterAll") + "|*.*";
			openDialog.Filter = s;
			if (openDialog.ShowDialog(VisiblePage) == DialogResult.OK)
			{
				FileInfo fi = new FileInfo(openDialog.FileName);
				if (fi != null)
				{
					StreamReader sr = fi.OpenText();
					if (sr != null)
					{
						EditorCommand.Text = sr.ReadToEnd();
						sr.Close();
					}
				}
			}
		}

		/// <summary>
		/// Checks the command on demand. TransactSql checks run on applyThread and report through
		/// m_JobStep_OnCheckSyntaxEnd, while ActiveX scripts are checked on this thread and
		/// answered at once.
		/// </summary>
		private void buttonParse_Click(object sender, System.EventArgs e)
		{
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			if (EditorCommand.Text.Trim() == String.Empty)
			{
				MsgBox.ShowError(VisiblePage, Settings.Resource.JobStep.GetResString("ParseStringEmpty"), subWindowCaption);
				return;
			}
			if (ssi.Type == SubSystemType.TransactSql)
			{
				WriteLog(GetMessage("ParsingSQL"), SeverityLevels.Information);
				try
				{
					// Command and database are copied into the step before the check, since the
					// check thread can only read its input from the step.
					m_JobStep.CheckSQLSyntaxData = EditorCommand.Text.Trim();
					m_JobStep.Command = EditorCommand.Text.Trim();
					m_JobStep.DatabaseName = comboDBName.Text;
					applyThread = new Thread(new ThreadStart(m_JobStep.CheckSQLSyntax));
					applyThread.Start();
					ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Start, 
						Settings.Resource.Utils.GetResString("msgCheckingSyntax"), true, new TimeSpan(0,0,0,5));
					pea.Progress = 10;
					SendProgressEvent(pea);
				}
				catch(Exception exc)
				{
					SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(exc.Message, subWindowCaption);
					WriteLog(exc.Message, SeverityLevels.Warning);
				}
			}
			else if (ssi.Type == SubSystemType.ActiveX)
			{
				string error;
				ActiveXParseResult pr = ParseActiveXScript(out error);
				if (pr == ActiveXParseResult.scriptOK)
					MsgBox.ShowInformationOk(VisiblePage, Settings.Resource.JobStep.GetResString("ParseSucceed"), subWindowCaption);
				else
					MsgBox.ShowError(VisiblePage, error, subWindowCaption);
			}
		}

		/// <summary>
		/// The language is VBScript, JScript or the trimmed Other text; the step checks the editor
		/// text and returns the result and the error message.
		/// </summary>
		private ActiveXParseResult ParseActiveXScript(out string Error)
		{
			WriteLog(GetMessage("ParsingActiveX"), SeverityLevels.Information);
			string language;
			if (this.checkVBScript.Checked)
				language = "VBScript";
			else if (this.checkJScript.Checked)
				language = "JScript";
			else
				language = textOther.Text.Trim();
			return m_JobStep.CheckActiveXScriptSyntax(language, this.EditorCommand.Text, out Error);
		}

		/// <summary>
		/// Opens the OpenDialogs file dialog on this control's connection, starting from the
		/// current name; OK replaces the name with SelectedPath.
		/// </summary>
		private void btnSelectFilename_Click(object sender, System.EventArgs e)
		{
			Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs.OpenFileDialog dlg = new Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs.OpenFileDialog(this.con, this.textOutputFilename.Text);
			dlg.Description = Settings.Resource.JobStep.GetResString("SelectOutputFileName");
			if (dlg.ShowDialog() == DialogResult.OK)
				this.textOutputFilename.Text = dlg.SelectedPath;
		}

		private void textOutputFilename_EditValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// An empty or local server, compared with m_ServerName ignoring case, takes its database
		/// from comboDBName: the first database is selected if none is, and the text box copies it.
		/// For a remote server, the combo is disabled and shows the typed database name.
		/// </summary>
		private void textQueueServer_TextChanged(object sender, EventArgs e)
		{
			string s = textQueueServer.Text.Trim().ToUpper();
			if (s == String.Empty || s == m_ServerName.ToUpper())
			{
                textQueueDatabase.Enabled = false;
				comboDBName.Enabled = true;
				if (comboDBName.SelectedIndex == -1)
					comboDBName.SelectedIndex = 0;
				if (textQueueDatabase.Text != comboDBName.Text)
					textQueueDatabase.Text = comboDBName.Text;
			}
			else
			{
				textQueueDatabase.Enabled = true;
				comboDBName.Enabled = false;
				comboDBName.Text = textQueueDatabase.Text;			
			}
		}

		/// <summary>
		/// For Distribution, typed database text is copied into the combo; the != tests here and in
		/// the combo handler stop the two from echoing each other.
		/// </summary>
		private void textQueueDatabase_TextChanged(object sender, EventArgs e)
		{
			SubSystemInfo ssi = (SubSystemInfo)comboType.SelectedItem;
			if (ssi.Type == SubSystemType.Distribution 
				&& comboDBName.Text != textQueueDatabase.Text)
				comboDBName.Text = textQueueDatabase.Text;
		}
		#region Job Step Event Handlers
		// OnUpdateProgress
		private void m_JobStep_OnUpdateProgress(ProgressBarMoveEventArgs e)
		{
			// Forwards the step's position as a SetProgress event.
			SendProgressEvent(new ProgressEventArgs(ProcessAction.SetProgress, e.CurPos));
		}

		// OnApplySuccessful
		private void m_JobStep_OnApplySuccessful(ApplyResult arg)
		{
			// The step may raise this from its background thread; Invoke runs the work on the UI
			// thread that owns the panel and waits for it to finish.
			if (VisiblePage.InvokeRequired)
				VisiblePage.Invoke(new ApplyHandler(m_JobStep_OnApplySuccessful_In_Main_Thread), new object[]{arg});
			else
				m_JobStep_OnApplySuccessful_In_Main_Thread(arg);
		}

		/// <summary>
		/// Ends a background operation. UserNamesLoaded refills the run-as list and stops progress.
		/// SaveSucceed stops progress unless ChangingJobStep was set, announces the save and closes
		/// the control, and NoChangesMade closes it as well.
		/// </summary>
		private void m_JobStep_OnApplySuccessful_In_Main_Thread(ApplyResult arg)
		{
			WriteLog("ThreadOperationSuccessful", SeverityLevels.Information);
			if (arg.Operation == CurrentThreadOperation.UserNamesLoaded)
			{
				supportSetUserRunAsCombo();
				comboUserRun.SelectedIndex = 0;
				comboUserRun.SelectedIndex = 0;
                ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Stop);
				pea.StopSuccess = true;
				SendProgressEvent(pea);
			}
			if ((arg.Operation == CurrentThreadOperation.SaveSucceed)	&& (!m_ChangingJobStep))
			{
				ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Stop);
				pea.StopSuccess = true;
				SendProgressEvent(pea);
			}
			// on save succeed fill notify job form
			if (arg.Operation == CurrentThreadOperation.SaveSucceed)
			{
				// New steps are announced as created. Existing ones are announced as renamed, with
				// the old name, or as modified.
				if (this.NewJobStep)
					OnSomeActionHappened(this, new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Create,
						Quest.JobManagement.Events.SQLServerObjects.jobstep, m_JobStep.Name, m_JobStep.ID));
				else
				{
					ActionEventArgs args;
					if (m_InitialName != m_JobStep.Name)
					{
						args = new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Rename,
							Quest.JobManagement.Events.SQLServerObjects.jobstep, m_JobStep.Name, m_JobStep.ID);
						args.OldName = m_InitialName;
					}
					else
						args = new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Modify,
							Quest.JobManagement.Events.SQLServerObjects.jobstep, m_JobStep.Name, m_JobStep.ID);
					OnSomeActionHappened(this, args);
				}
			}
			if ((arg.Operation == CurrentThreadOperation.SaveSucceed) 
				|| (arg.Operation == CurrentThreadOperation.NoChangesMade))
				OnWantToQuit(new EventArgs());
		}

		// OnApplyError
		private void m_JobStep_OnApplyError(ApplyResult arg)
		{
			if (VisiblePage.InvokeRequired)
				VisiblePage.Invoke(new ApplyHandler(m_JobStep_OnApplyError_In_Main_Thread), new object[]{arg});
			else
				m_JobStep_OnApplyError_In_Main_Thread(arg);
		}
		
		/// <summary>
		/// Aborted operations are only logged. For other failures, progress stops and a message is
		/// shown, except for SQLSyntaxBad, which the syntax-check handlers report. A failed
		/// UserNamesLoaded first resets the run-as list to what the step has and then appears as a
		/// warning.
		/// </summary>
		private void m_JobStep_OnApplyError_In_Main_Thread(ApplyResult arg)
		{
			if (arg.Operation == CurrentThreadOperation.UserNamesLoaded)
			{
				supportSetUserRunAsCombo();
				comboUserRun.SelectedIndex = 0;
			}
			// On error 
			if (!arg.Aborted)
			{
				ProgressEventArgs pea = new ProgressEventArgs(ProcessAction.Stop);
				pea.StopSuccess = false;
				SendProgressEvent(pea);
				if (arg.Operation != CurrentThreadOperation.SQLSyntaxBad)
				{
					if (arg.ShowException)
						MsgBox.ShowException(Settings.SaveExceptionString, subWindowCaption, arg.Message);
					else
					{
						if (arg.Operation == CurrentThreadOperation.UserNamesLoaded)
							MsgBox.WarningOk(VisiblePage, arg.Message, subWindowCaption);
						else
							MsgBox.ShowError(VisiblePage, arg.Message, subWindowCaption);
					}
				}
			}
			WriteLog(arg.Message, SeverityLevels.Warning);
		}

		// OnCheckSyntaxEnd
		private void m_JobStep_OnCheckSyntaxEnd(ApplyResult arg)
		{
			if (VisiblePage.InvokeRequired)
				VisiblePage.Invoke(new ApplyHandler(m_JobStep_OnCheckSyntaxEnd_InMainThread), new object[]{arg});
			else
				m_JobStep_OnCheckSyntaxEnd_InMainThread(arg);
		}

		/// <summary>
		/// An empty message means the syntax is fine: a save-time check then ends the edit with
		/// SomethingChanged and WantToQuit, while a Parse check only shows success. On a syntax
		/// error, a save-time check asks whether to keep the step anyway, and Yes turns off
		/// NeedParseSQL and ends the edit. Aborted checks show nothing.
		/// </summary>
		private void m_JobStep_OnCheckSyntaxEnd_InMainThread(ApplyResult arg)
		{
			// on sql syntax ok
			if (arg.Message == String.Empty)
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
				string successMessage = Settings.Resource.JobStep.GetResString("ParseSucceed");
				WriteLog(successMessage, SeverityLevels.Information);
				if (m_CheckingSyntaxBeforeSaving)
				{
					m_CheckingSyntaxBeforeSaving = false;
					OnSomethingChanged(new System.EventArgs());
					OnWantToQuit(new System.EventArgs());
				}
				else
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(VisiblePage, successMessage, subWindowCaption);
			}
			else
			// error in SQL Syntax
			{
				string errorMessage = SQLAreYouSureMessage(arg.Message);
			
				if (!arg.Aborted)
				{
					SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
					if (m_CheckingSyntaxBeforeSaving)
					{
						m_CheckingSyntaxBeforeSaving = false;
						if (Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowQuestionYesNo(VisiblePage, errorMessage +
							Environment.NewLine +
							Settings.Resource.JobStep.GetResString("AreYouSure"), subWindowCaption) == DialogResult.Yes)
						{
							m_JobStep.NeedParseSQL = false;
							OnSomethingChanged(new System.EventArgs());
							OnWantToQuit(new System.EventArgs());
						}
					}
					else
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowError(VisiblePage, errorMessage, subWindowCaption);
				}
			}
		}		

		#endregion 
	}
}
