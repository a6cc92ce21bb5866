/*
 * Edits one SQL Server alert inside a paged properties host. The General, Response and Options
 * panels, plus History for an existing alert, are handed to the host as pages. MyInit builds the
 * editors and creates the alert model, FirstDataLoad copies the model into the editors, and
 * SetNewPropertiesInAlert copies the editors back into it. OK validates the input, then runs the
 * model's ApplyingChanges on a worker thread. The model's success and error events are marshalled
 * to the UI thread, where they raise SomeActionHappened and WantToQuit. Nested operator and job
 * dialogs report their actions back, and those reports update the operator grid and the job list
 * in place.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.AlertProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	/// <summary>
	/// Every constructor calls InitializeComponent before MyInit, because MyInit moves, resizes and
	/// fills the controls that InitializeComponent creates.
	/// </summary>
	public class AlertPropertiesControl : UserControl, IPageAbleADOControl
	{
		private Panel pnlGeneral;
		private Label lblName;
		private Label lblType;
		private CheckEdit cbEnabled;
		private Label lblDescription;
		private TextEdit edName;
		private ComboBoxEdit comboType;
		private Label lblDatabaseName;
		private ComboBoxEdit comboSelectDatabase;
		private Panel pnlGeneralEventAlert;
		private Label lblRaiseCond;
		private Label gbSplit;
		
		private CheckEdit cbErrorNumber;
		private CheckEdit cbSeverity;
		private SimpleButton btnSelectErrorNumber;
		private CheckEdit cbMessageContains;
		private ComboBoxEdit comboSeverity;
		
		private TextEdit editMessageContains;
		private Label lblPerformanceCondition;
		private Panel pnlPerformanceCondition;
		private Label lblObject;
		private Label lblCounter;
		private ComboBoxEdit comboObject;
		private ComboBoxEdit comboCounter;
		private ComboBoxEdit comboInstance;
		private Label gbSplit2;
		private Label lblAlertIf;
		private ComboBoxEdit comboAlertIfCounter;
		private Label lblValue;
		private Label lblInstance;
		private Label lblMessageText;
		private CheckEdit checkExecuteJob;
		private ComboBoxEdit comboExecuteJob;
		private SimpleButton btnNewJob;
		private SimpleButton btnViewJob;
		private CheckEdit checkNotifyOperators;
		private DevExpress.XtraGrid.GridControl gridOperators;
		private DevExpress.XtraGrid.Views.Grid.GridView viewOperators;
		private SimpleButton btnNewOperator;
		private SimpleButton btnViewOperator;
		private Panel pnlResponse;
		private Label lblOperatorList;
		private Panel pnlOptions;
		private CheckEdit checkAlertInEMail;
		private CheckEdit checkAlertInNet;
		private CheckEdit checkAlertInPager;
		private MemoEdit memoAdditionalMessage;
		private Label lblDateOfLastAlert;
		private Label lblDateOfLastResponse;
		private Label lblNumberOfOccurrences;
		private Panel pnlHistory;
		private Label lblOccurenceNumberValue;
		private Label lblAlertResponseValue;
		private Label lblAlertDateValue;
		private GroupBox gbIncludeAlertIn;
		private SimpleButton btnResetCounter;
		private Label gbAdditionalNotification;
		private Label gbDelayBetweenResponces;
		private Label lblDelay;
		private Label lblMinutes;
		private Label lblAlertHistory;
		private Label lblSeconds;
		/// <summary>
		/// One check-box repository item shared by the Email, NetAddress and Pager grid columns, so
		/// enabling or disabling it turns editing on or off in all three columns at once.
		/// </summary>
		private RepositoryItemCheckEdit m_repOperatorCheck = new RepositoryItemCheckEdit();
		
		/// <summary>
		/// Index of the page the host is switching to, set by BeforePageChangedHandler. It stays -1
		/// until the first page change, and until then VisiblePage and HelpTopic fall through to
		/// the History panel and topic.
		/// </summary>
		private int CurrentPage = -1;
		/// <summary>
		/// Numeric editors created in code rather than in InitializeComponent; MyInit sizes them
		/// and adds them to the event and performance panels.
		/// </summary>
		private TextEditNumberAdvanced editErrorNumber = new TextEditNumberAdvanced();
		private TextEditNumberAdvanced editValue = new TextEditNumberAdvanced();
		/// <summary>
		/// Minutes and seconds spinners for the delay between responses; MyInit adds them to the
		/// Options panel on one row.
		/// </summary>
		private SpinAdvanced spinDelayMinutes = new SpinAdvanced();
		private SpinAdvanced spinDelaySeconds = new SpinAdvanced();
		/// <summary>
		/// Worker thread that runs the model's ApplyingChanges. It is assigned only when
		/// ApplyChanges finds something to save, and StopHandler, SuspendProcessHandler and
		/// ResumeProcessHandler act on it.
		/// </summary>
		private Thread applyThread;		
		/// <summary>
		/// Pages handed to the host: three for a new alert, four including History for an existing
		/// one.
		/// </summary>
		private PropertiesControlPage[] m_pages;
		private SqlConnection con;
		/// <summary>
		/// The alert model that every editor is loaded from and saved to; MyInit creates it and the
		/// reload methods refill it in place.
		/// </summary>
		private PL.AlertProperties.AlertProperties m_Alert;
		/// <summary>
		/// Full window caption built in FirstDataLoad; m_captionEnd holds the server name and
		/// version suffix.
		/// </summary>
		private string m_Caption;
		private string m_captionEnd;
		/// <summary>
		/// Trimmed name passed in for a new alert; it is written back into the model after each
		/// reload of a new alert.
		/// </summary>
		private string m_NameForNewlyCreatedAlert = string.Empty;
		/// <summary>
		/// Caption for message boxes: the new or existing alert caption without the alert name or
		/// server suffix.
		/// </summary>
		private string subWindowCaption;
		/// <summary>
		/// True only for the job-bound constructor; the job check box, combo and buttons are then
		/// locked, and SetNewPropertiesInAlert always stores m_jobname.
		/// </summary>
		private bool DisableJobChange = false;
		private string m_jobname;
		/// <summary>
		/// Set by each constructor before MyInit reads it; it decides the page count, the history
		/// labels and the event reported after a save.
		/// </summary>
		private bool NewAlert;
		/// <summary>
		/// Argument of the last ApplyChanges call; when it is true, the success handler leaves the
		/// progress indicator running.
		/// </summary>
		private bool m_ChangingAlert = false;
		private int comboSelectAlertCurrentIndex = -1;
		private bool m_ShowAlertsCombo = false;
		private OperatorPropertiesControl m_ViewOPCtl;
		private JobControl m_Jobcontrol;
		/// <summary>
		/// Alert name as loaded from the server; RefreshAlert reloads by it, and the success
		/// handler uses it as the baseline for the rename check.
		/// </summary>
		private string m_InitialName = string.Empty;
		/// <summary>
		/// Set once the user answers the message-logging question, so repeated OK clicks within one
		/// load do not ask again; FirstDataLoad clears it.
		/// </summary>
		private bool m_MessageLoggedUserMakeSelection = false;
		/// <summary>
		/// Major server version read in FirstDataLoad; version 9 narrows which error numbers
		/// trigger the logging question.
		/// </summary>
		private int m_ServerVersion;
		/// <summary>
		/// Filled by m_Jobcontrol_SomeActionHappened while a job dialog is open and read by
		/// UpdateJobCombo after it closes: whether anything changed, whether the change was a
		/// create (true) or a rename (false), and the new and old job names.
		/// </summary>
		private bool m_SomeActionHappened = false;
		private bool m_AddOrUpdate = false;
		private string m_NewName;
		private string m_OldName;
		/// <summary>
		/// Makes AfterPageChangedHandler move focus to the name box only on the first page change.
		/// </summary>
		private bool FirstAfterPageChangedHandler = true;
		/// <summary>
		/// Only the base dispose runs; the connection passed in is not closed here, so it stays
		/// owned by the caller.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.pnlGeneral = new System.Windows.Forms.Panel();
			this.pnlGeneralEventAlert = new System.Windows.Forms.Panel();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblMessageText = new System.Windows.Forms.Label();
			this.cbMessageContains = new DevExpress.XtraEditors.CheckEdit();
			this.btnSelectErrorNumber = new DevExpress.XtraEditors.SimpleButton();
			this.cbSeverity = new DevExpress.XtraEditors.CheckEdit();
			this.cbErrorNumber = new DevExpress.XtraEditors.CheckEdit();
			this.lblRaiseCond = new System.Windows.Forms.Label();
			this.comboSelectDatabase = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboSeverity = new DevExpress.XtraEditors.ComboBoxEdit();
			this.editMessageContains = new DevExpress.XtraEditors.TextEdit();
			this.lblDatabaseName = new System.Windows.Forms.Label();
			this.gbSplit = new System.Windows.Forms.Label();
			this.pnlPerformanceCondition = new System.Windows.Forms.Panel();
			this.lblValue = new System.Windows.Forms.Label();
			this.comboAlertIfCounter = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblAlertIf = new System.Windows.Forms.Label();
			this.comboInstance = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboCounter = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboObject = new DevExpress.XtraEditors.ComboBoxEdit();
			this.lblInstance = new System.Windows.Forms.Label();
			this.lblCounter = new System.Windows.Forms.Label();
			this.lblObject = new System.Windows.Forms.Label();
			this.gbSplit2 = new System.Windows.Forms.Label();
			this.lblPerformanceCondition = new System.Windows.Forms.Label();
			this.comboType = new DevExpress.XtraEditors.ComboBoxEdit();
			this.cbEnabled = new DevExpress.XtraEditors.CheckEdit();
			this.edName = new DevExpress.XtraEditors.TextEdit();
			this.lblType = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.pnlResponse = new System.Windows.Forms.Panel();
			this.lblOperatorList = new System.Windows.Forms.Label();
			this.btnViewOperator = new DevExpress.XtraEditors.SimpleButton();
			this.btnNewOperator = new DevExpress.XtraEditors.SimpleButton();
			this.gridOperators = new DevExpress.XtraGrid.GridControl();
			this.viewOperators = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.checkNotifyOperators = new DevExpress.XtraEditors.CheckEdit();
			this.btnViewJob = new DevExpress.XtraEditors.SimpleButton();
			this.btnNewJob = new DevExpress.XtraEditors.SimpleButton();
			this.comboExecuteJob = new DevExpress.XtraEditors.ComboBoxEdit();
			this.checkExecuteJob = new DevExpress.XtraEditors.CheckEdit();
			this.pnlOptions = new System.Windows.Forms.Panel();
			this.lblSeconds = new System.Windows.Forms.Label();
			this.lblMinutes = new System.Windows.Forms.Label();
			this.lblDelay = new System.Windows.Forms.Label();
			this.gbDelayBetweenResponces = new System.Windows.Forms.Label();
			this.gbAdditionalNotification = new System.Windows.Forms.Label();
			this.gbIncludeAlertIn = new System.Windows.Forms.GroupBox();
			this.checkAlertInPager = new DevExpress.XtraEditors.CheckEdit();
			this.checkAlertInNet = new DevExpress.XtraEditors.CheckEdit();
			this.checkAlertInEMail = new DevExpress.XtraEditors.CheckEdit();
			this.memoAdditionalMessage = new DevExpress.XtraEditors.MemoEdit();
			this.pnlHistory = new System.Windows.Forms.Panel();
			this.lblAlertHistory = new System.Windows.Forms.Label();
			this.btnResetCounter = new DevExpress.XtraEditors.SimpleButton();
			this.lblOccurenceNumberValue = new System.Windows.Forms.Label();
			this.lblAlertResponseValue = new System.Windows.Forms.Label();
			this.lblAlertDateValue = new System.Windows.Forms.Label();
			this.lblNumberOfOccurrences = new System.Windows.Forms.Label();
			this.lblDateOfLastResponse = new System.Windows.Forms.Label();
			this.lblDateOfLastAlert = new System.Windows.Forms.Label();
			this.pnlGeneral.SuspendLayout();
			this.pnlGeneralEventAlert.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbMessageContains.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSeverity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbErrorNumber.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSelectDatabase.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSeverity.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.editMessageContains.Properties)).BeginInit();
			this.pnlPerformanceCondition.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.comboAlertIfCounter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboInstance.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboCounter.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboObject.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEnabled.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edName.Properties)).BeginInit();
			this.pnlResponse.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridOperators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewOperators)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNotifyOperators.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.comboExecuteJob.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkExecuteJob.Properties)).BeginInit();
			this.pnlOptions.SuspendLayout();
			this.gbIncludeAlertIn.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInPager.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInNet.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInEMail.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.memoAdditionalMessage.Properties)).BeginInit();
			this.pnlHistory.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlGeneral
			// 
			this.pnlGeneral.Controls.Add(this.pnlGeneralEventAlert);
			this.pnlGeneral.Controls.Add(this.pnlPerformanceCondition);
			this.pnlGeneral.Controls.Add(this.comboType);
			this.pnlGeneral.Controls.Add(this.cbEnabled);
			this.pnlGeneral.Controls.Add(this.edName);
			this.pnlGeneral.Controls.Add(this.lblType);
			this.pnlGeneral.Controls.Add(this.lblName);
			this.pnlGeneral.Location = new System.Drawing.Point(8, 8);
			this.pnlGeneral.Name = "pnlGeneral";
			this.pnlGeneral.Size = new System.Drawing.Size(360, 640);
			this.pnlGeneral.TabIndex = 11;
			// 
			// pnlGeneralEventAlert
			// 
			this.pnlGeneralEventAlert.Controls.Add(this.lblDescription);
			this.pnlGeneralEventAlert.Controls.Add(this.lblMessageText);
			this.pnlGeneralEventAlert.Controls.Add(this.cbMessageContains);
			this.pnlGeneralEventAlert.Controls.Add(this.btnSelectErrorNumber);
			this.pnlGeneralEventAlert.Controls.Add(this.cbSeverity);
			this.pnlGeneralEventAlert.Controls.Add(this.cbErrorNumber);
			this.pnlGeneralEventAlert.Controls.Add(this.lblRaiseCond);
			this.pnlGeneralEventAlert.Controls.Add(this.comboSelectDatabase);
			this.pnlGeneralEventAlert.Controls.Add(this.comboSeverity);
			this.pnlGeneralEventAlert.Controls.Add(this.editMessageContains);
			this.pnlGeneralEventAlert.Controls.Add(this.lblDatabaseName);
			this.pnlGeneralEventAlert.Controls.Add(this.gbSplit);
			this.pnlGeneralEventAlert.Location = new System.Drawing.Point(10, 442);
			this.pnlGeneralEventAlert.Name = "pnlGeneralEventAlert";
			this.pnlGeneralEventAlert.Size = new System.Drawing.Size(344, 182);
			this.pnlGeneralEventAlert.TabIndex = 12;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoSize = true;
			this.lblDescription.Location = new System.Drawing.Point(0, 0);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(116, 13);
			this.lblDescription.TabIndex = 0;
			this.lblDescription.Tag = "Localizable";
			this.lblDescription.Text = "*Event alert description";
			// 
			// lblMessageText
			// 
			this.lblMessageText.Location = new System.Drawing.Point(20, 152);
			this.lblMessageText.Name = "lblMessageText";
			this.lblMessageText.Size = new System.Drawing.Size(96, 23);
			this.lblMessageText.TabIndex = 11;
			this.lblMessageText.Tag = "Localizable";
			this.lblMessageText.Text = "uuMessage text";
			// 
			// cbMessageContains
			// 
			this.cbMessageContains.Location = new System.Drawing.Point(0, 128);
			this.cbMessageContains.Name = "cbMessageContains";
			this.cbMessageContains.Size = new System.Drawing.Size(376, 19);
			this.cbMessageContains.TabIndex = 10;
			this.cbMessageContains.Tag = "Localizable";
			this.cbMessageContains.CheckedChanged += new System.EventHandler(this.cbMessageContains_CheckedChanged);
			// 
			// btnSelectErrorNumber
			// 
			this.btnSelectErrorNumber.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSelectErrorNumber.Location = new System.Drawing.Point(302, 72);
			this.btnSelectErrorNumber.Name = "btnSelectErrorNumber";
			this.btnSelectErrorNumber.Size = new System.Drawing.Size(32, 23);
			this.btnSelectErrorNumber.TabIndex = 7;
			this.btnSelectErrorNumber.Text = "...";
			this.btnSelectErrorNumber.Click += new System.EventHandler(this.btnSelectErrorNumber_Click);
			// 
			// cbSeverity
			// 
			this.cbSeverity.Location = new System.Drawing.Point(20, 100);
			this.cbSeverity.Name = "cbSeverity";
			this.cbSeverity.Size = new System.Drawing.Size(96, 19);
			this.cbSeverity.TabIndex = 8;
			this.cbSeverity.TabStop = false;
			this.cbSeverity.Tag = "Localizable";
			// 
			// cbErrorNumber
			// 
			this.cbErrorNumber.EditValue = true;
			this.cbErrorNumber.Location = new System.Drawing.Point(20, 72);
			this.cbErrorNumber.Name = "cbErrorNumber";
			this.cbErrorNumber.Size = new System.Drawing.Size(96, 19);
			this.cbErrorNumber.TabIndex = 5;
			this.cbErrorNumber.Tag = "Localizable";
			this.cbErrorNumber.CheckedChanged += new System.EventHandler(this.cbErrorNumber_CheckedChanged);
			// 
			// lblRaiseCond
			// 
			this.lblRaiseCond.Location = new System.Drawing.Point(0, 56);
			this.lblRaiseCond.Name = "lblRaiseCond";
			this.lblRaiseCond.Size = new System.Drawing.Size(200, 16);
			this.lblRaiseCond.TabIndex = 4;
			this.lblRaiseCond.Tag = "Localizable";
			this.lblRaiseCond.Text = "*lblRaiseCond";
			// 
			// comboSelectDatabase
			// 
			this.comboSelectDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboSelectDatabase.EditValue = "";
			this.comboSelectDatabase.Location = new System.Drawing.Point(122, 24);
			this.comboSelectDatabase.Name = "comboSelectDatabase";
			this.comboSelectDatabase.Size = new System.Drawing.Size(200, 20);
			this.comboSelectDatabase.TabIndex = 3;
			// 
			// comboSeverity
			// 
			this.comboSeverity.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboSeverity.Location = new System.Drawing.Point(122, 100);
			this.comboSeverity.Name = "comboSeverity";
			this.comboSeverity.Size = new System.Drawing.Size(212, 20);
			this.comboSeverity.TabIndex = 9;
			// 
			// editMessageContains
			// 
			this.editMessageContains.Location = new System.Drawing.Point(120, 152);
			this.editMessageContains.Name = "editMessageContains";
			this.editMessageContains.Size = new System.Drawing.Size(256, 20);
			this.editMessageContains.TabIndex = 0;
			// 
			// lblDatabaseName
			// 
			this.lblDatabaseName.Location = new System.Drawing.Point(0, 24);
			this.lblDatabaseName.Name = "lblDatabaseName";
			this.lblDatabaseName.Size = new System.Drawing.Size(120, 23);
			this.lblDatabaseName.TabIndex = 2;
			this.lblDatabaseName.Tag = "Localizable";
			this.lblDatabaseName.Text = "*Database Name:";
			// 
			// gbSplit
			// 
			this.gbSplit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbSplit.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gbSplit.Location = new System.Drawing.Point(168, 8);
			this.gbSplit.Name = "gbSplit";
			this.gbSplit.Size = new System.Drawing.Size(154, 2);
			this.gbSplit.TabIndex = 1;
			this.gbSplit.Text = "label1";
			// 
			// pnlPerformanceCondition
			// 
			this.pnlPerformanceCondition.Controls.Add(this.lblValue);
			this.pnlPerformanceCondition.Controls.Add(this.comboAlertIfCounter);
			this.pnlPerformanceCondition.Controls.Add(this.lblAlertIf);
			this.pnlPerformanceCondition.Controls.Add(this.comboInstance);
			this.pnlPerformanceCondition.Controls.Add(this.comboCounter);
			this.pnlPerformanceCondition.Controls.Add(this.comboObject);
			this.pnlPerformanceCondition.Controls.Add(this.lblInstance);
			this.pnlPerformanceCondition.Controls.Add(this.lblCounter);
			this.pnlPerformanceCondition.Controls.Add(this.lblObject);
			this.pnlPerformanceCondition.Controls.Add(this.gbSplit2);
			this.pnlPerformanceCondition.Controls.Add(this.lblPerformanceCondition);
			this.pnlPerformanceCondition.Location = new System.Drawing.Point(6, 206);
			this.pnlPerformanceCondition.Name = "pnlPerformanceCondition";
			this.pnlPerformanceCondition.Size = new System.Drawing.Size(344, 228);
			this.pnlPerformanceCondition.TabIndex = 35;
			this.pnlPerformanceCondition.Visible = false;
			// 
			// lblValue
			// 
			this.lblValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblValue.Location = new System.Drawing.Point(182, 108);
			this.lblValue.Name = "lblValue";
			this.lblValue.Size = new System.Drawing.Size(68, 23);
			this.lblValue.TabIndex = 10;
			this.lblValue.Tag = "Localizable";
			this.lblValue.Text = "label2";
			// 
			// comboAlertIfCounter
			// 
			this.comboAlertIfCounter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboAlertIfCounter.EditValue = "";
			this.comboAlertIfCounter.Location = new System.Drawing.Point(122, 108);
			this.comboAlertIfCounter.Name = "comboAlertIfCounter";
			this.comboAlertIfCounter.Size = new System.Drawing.Size(52, 20);
			this.comboAlertIfCounter.TabIndex = 9;
			// 
			// lblAlertIf
			// 
			this.lblAlertIf.Location = new System.Drawing.Point(10, 108);
			this.lblAlertIf.Name = "lblAlertIf";
			this.lblAlertIf.Size = new System.Drawing.Size(100, 23);
			this.lblAlertIf.TabIndex = 8;
			this.lblAlertIf.Tag = "Localizable";
			this.lblAlertIf.Text = "**Alert if counter:";
			// 
			// comboInstance
			// 
			this.comboInstance.EditValue = "";
			this.comboInstance.Location = new System.Drawing.Point(122, 80);
			this.comboInstance.Name = "comboInstance";
			this.comboInstance.Size = new System.Drawing.Size(62, 20);
			this.comboInstance.TabIndex = 7;
			// 
			// comboCounter
			// 
			this.comboCounter.EditValue = "";
			this.comboCounter.Location = new System.Drawing.Point(122, 52);
			this.comboCounter.Name = "comboCounter";
			this.comboCounter.Size = new System.Drawing.Size(46, 20);
			this.comboCounter.TabIndex = 5;
			this.comboCounter.SelectedIndexChanged += new System.EventHandler(this.comboCounter_SelectedIndexChanged);
			// 
			// comboObject
			// 
			this.comboObject.EditValue = "";
			this.comboObject.Location = new System.Drawing.Point(122, 24);
			this.comboObject.Name = "comboObject";
			this.comboObject.Size = new System.Drawing.Size(46, 20);
			this.comboObject.TabIndex = 3;
			this.comboObject.SelectedIndexChanged += new System.EventHandler(this.comboObject_SelectedIndexChanged);
			// 
			// lblInstance
			// 
			this.lblInstance.Location = new System.Drawing.Point(10, 80);
			this.lblInstance.Name = "lblInstance";
			this.lblInstance.Size = new System.Drawing.Size(100, 16);
			this.lblInstance.TabIndex = 6;
			this.lblInstance.Tag = "Localizable";
			this.lblInstance.Text = "label1";
			// 
			// lblCounter
			// 
			this.lblCounter.Location = new System.Drawing.Point(10, 52);
			this.lblCounter.Name = "lblCounter";
			this.lblCounter.Size = new System.Drawing.Size(104, 16);
			this.lblCounter.TabIndex = 4;
			this.lblCounter.Tag = "Localizable";
			this.lblCounter.Text = "*Counter:";
			// 
			// lblObject
			// 
			this.lblObject.Location = new System.Drawing.Point(10, 24);
			this.lblObject.Name = "lblObject";
			this.lblObject.Size = new System.Drawing.Size(106, 16);
			this.lblObject.TabIndex = 2;
			this.lblObject.Tag = "Localizable";
			this.lblObject.Text = "Obj:";
			// 
			// gbSplit2
			// 
			this.gbSplit2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.gbSplit2.Location = new System.Drawing.Point(232, 8);
			this.gbSplit2.Name = "gbSplit2";
			this.gbSplit2.Size = new System.Drawing.Size(200, 2);
			this.gbSplit2.TabIndex = 1;
			this.gbSplit2.Text = "label1";
			// 
			// lblPerformanceCondition
			// 
			this.lblPerformanceCondition.Location = new System.Drawing.Point(0, 0);
			this.lblPerformanceCondition.Name = "lblPerformanceCondition";
			this.lblPerformanceCondition.Size = new System.Drawing.Size(216, 23);
			this.lblPerformanceCondition.TabIndex = 0;
			this.lblPerformanceCondition.Tag = "Localizable";
			this.lblPerformanceCondition.Text = "*Performance condition alert definition";
			// 
			// comboType
			// 
			this.comboType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.comboType.EditValue = "";
			this.comboType.Location = new System.Drawing.Point(132, 34);
			this.comboType.Name = "comboType";
			this.comboType.Size = new System.Drawing.Size(218, 20);
			this.comboType.TabIndex = 7;
			// 
			// cbEnabled
			// 
			this.cbEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cbEnabled.Location = new System.Drawing.Point(260, 10);
			this.cbEnabled.Name = "cbEnabled";
			this.cbEnabled.Size = new System.Drawing.Size(90, 19);
			this.cbEnabled.TabIndex = 5;
			this.cbEnabled.Tag = "Localizable";
			// 
			// edName
			// 
			this.edName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.edName.EditValue = "";
			this.edName.Location = new System.Drawing.Point(132, 10);
			this.edName.Name = "edName";
			this.edName.Size = new System.Drawing.Size(122, 20);
			this.edName.TabIndex = 4;
			// 
			// lblType
			// 
			this.lblType.Location = new System.Drawing.Point(10, 34);
			this.lblType.Name = "lblType";
			this.lblType.Size = new System.Drawing.Size(110, 18);
			this.lblType.TabIndex = 6;
			this.lblType.Tag = "Localizable";
			this.lblType.Text = "*Type:";
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(10, 10);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(112, 19);
			this.lblName.TabIndex = 3;
			this.lblName.Tag = "Localizable";
			this.lblName.Text = "*Name";
			// 
			// pnlResponse
			// 
			this.pnlResponse.Controls.Add(this.lblOperatorList);
			this.pnlResponse.Controls.Add(this.btnViewOperator);
			this.pnlResponse.Controls.Add(this.btnNewOperator);
			this.pnlResponse.Controls.Add(this.gridOperators);
			this.pnlResponse.Controls.Add(this.checkNotifyOperators);
			this.pnlResponse.Controls.Add(this.btnViewJob);
			this.pnlResponse.Controls.Add(this.btnNewJob);
			this.pnlResponse.Controls.Add(this.comboExecuteJob);
			this.pnlResponse.Controls.Add(this.checkExecuteJob);
			this.pnlResponse.Location = new System.Drawing.Point(408, 10);
			this.pnlResponse.Name = "pnlResponse";
			this.pnlResponse.Size = new System.Drawing.Size(328, 360);
			this.pnlResponse.TabIndex = 0;
			this.pnlResponse.EnabledChanged += new System.EventHandler(this.pnlResponse_EnabledChanged);
			// 
			// lblOperatorList
			// 
			this.lblOperatorList.Location = new System.Drawing.Point(30, 124);
			this.lblOperatorList.Name = "lblOperatorList";
			this.lblOperatorList.Size = new System.Drawing.Size(294, 18);
			this.lblOperatorList.TabIndex = 5;
			this.lblOperatorList.Tag = "Localizable";
			this.lblOperatorList.Text = "label1";
			// 
			// btnViewOperator
			// 
			this.btnViewOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnViewOperator.Location = new System.Drawing.Point(138, 324);
			this.btnViewOperator.Name = "btnViewOperator";
			this.btnViewOperator.Size = new System.Drawing.Size(100, 23);
			this.btnViewOperator.TabIndex = 8;
			this.btnViewOperator.Tag = "Localizable";
			this.btnViewOperator.Text = "btnViewOperator";
			this.btnViewOperator.Click += new System.EventHandler(this.btnViewOperator_Click);
			// 
			// btnNewOperator
			// 
			this.btnNewOperator.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnNewOperator.Location = new System.Drawing.Point(30, 324);
			this.btnNewOperator.Name = "btnNewOperator";
			this.btnNewOperator.Size = new System.Drawing.Size(100, 23);
			this.btnNewOperator.TabIndex = 7;
			this.btnNewOperator.Tag = "Localizable";
			this.btnNewOperator.Text = "btnNewOperator";
			this.btnNewOperator.Click += new System.EventHandler(this.btnNewOperator_Click);
			// 
			// gridOperators
			// 
			// 
			// gridOperators.EmbeddedNavigator
			// 
			this.gridOperators.EmbeddedNavigator.Name = "";
			this.gridOperators.Location = new System.Drawing.Point(30, 148);
			this.gridOperators.MainView = this.viewOperators;
			this.gridOperators.Name = "gridOperators";
			this.gridOperators.Size = new System.Drawing.Size(300, 162);
			this.gridOperators.TabIndex = 6;
			this.gridOperators.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewOperators});
			this.gridOperators.DoubleClick += new System.EventHandler(this.gridOperators_DoubleClick);
			// 
			// viewOperators
			// 
			this.viewOperators.GridControl = this.gridOperators;
			this.viewOperators.Name = "viewOperators";
			// 
			// checkNotifyOperators
			// 
			this.checkNotifyOperators.Location = new System.Drawing.Point(10, 100);
			this.checkNotifyOperators.Name = "checkNotifyOperators";
			this.checkNotifyOperators.Size = new System.Drawing.Size(306, 19);
			this.checkNotifyOperators.TabIndex = 4;
			this.checkNotifyOperators.Tag = "Localizable";
			this.checkNotifyOperators.CheckedChanged += new System.EventHandler(this.checkNotifyOperators_CheckedChanged);
			// 
			// btnViewJob
			// 
			this.btnViewJob.Location = new System.Drawing.Point(138, 63);
			this.btnViewJob.Name = "btnViewJob";
			this.btnViewJob.Size = new System.Drawing.Size(100, 23);
			this.btnViewJob.TabIndex = 3;
			this.btnViewJob.Tag = "Localizable";
			this.btnViewJob.Text = "*View job";
			this.btnViewJob.Click += new System.EventHandler(this.btnViewJob_Click);
			// 
			// btnNewJob
			// 
			this.btnNewJob.Location = new System.Drawing.Point(30, 63);
			this.btnNewJob.Name = "btnNewJob";
			this.btnNewJob.Size = new System.Drawing.Size(100, 23);
			this.btnNewJob.TabIndex = 2;
			this.btnNewJob.Tag = "Localizable";
			this.btnNewJob.Text = "*New job...";
			this.btnNewJob.Click += new System.EventHandler(this.btnNewJob_Click);
			// 
			// comboExecuteJob
			// 
			this.comboExecuteJob.EditValue = "";
			this.comboExecuteJob.Location = new System.Drawing.Point(30, 34);
			this.comboExecuteJob.Name = "comboExecuteJob";
			this.comboExecuteJob.Size = new System.Drawing.Size(266, 20);
			this.comboExecuteJob.TabIndex = 1;
			// 
			// checkExecuteJob
			// 
			this.checkExecuteJob.Location = new System.Drawing.Point(10, 10);
			this.checkExecuteJob.Name = "checkExecuteJob";
			this.checkExecuteJob.Size = new System.Drawing.Size(288, 19);
			this.checkExecuteJob.TabIndex = 0;
			this.checkExecuteJob.Tag = "Localizable";
			// 
			// pnlOptions
			// 
			this.pnlOptions.Controls.Add(this.lblSeconds);
			this.pnlOptions.Controls.Add(this.lblMinutes);
			this.pnlOptions.Controls.Add(this.lblDelay);
			this.pnlOptions.Controls.Add(this.gbDelayBetweenResponces);
			this.pnlOptions.Controls.Add(this.gbAdditionalNotification);
			this.pnlOptions.Controls.Add(this.gbIncludeAlertIn);
			this.pnlOptions.Controls.Add(this.memoAdditionalMessage);
			this.pnlOptions.Location = new System.Drawing.Point(392, 376);
			this.pnlOptions.Name = "pnlOptions";
			this.pnlOptions.Size = new System.Drawing.Size(344, 384);
			this.pnlOptions.TabIndex = 0;
			// 
			// lblSeconds
			// 
			this.lblSeconds.Location = new System.Drawing.Point(240, 280);
			this.lblSeconds.Name = "lblSeconds";
			this.lblSeconds.Size = new System.Drawing.Size(101, 16);
			this.lblSeconds.TabIndex = 15;
			this.lblSeconds.Tag = "Localizable";
			this.lblSeconds.Text = "label2";
			this.lblSeconds.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblMinutes
			// 
			this.lblMinutes.Location = new System.Drawing.Point(208, 248);
			this.lblMinutes.Name = "lblMinutes";
			this.lblMinutes.Size = new System.Drawing.Size(64, 16);
			this.lblMinutes.TabIndex = 14;
			this.lblMinutes.Tag = "Localizable";
			this.lblMinutes.Text = "label1";
			this.lblMinutes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDelay
			// 
			this.lblDelay.Location = new System.Drawing.Point(10, 224);
			this.lblDelay.Name = "lblDelay";
			this.lblDelay.Size = new System.Drawing.Size(100, 18);
			this.lblDelay.TabIndex = 3;
			this.lblDelay.Tag = "Localizable";
			this.lblDelay.Text = "label1";
			// 
			// gbDelayBetweenResponces
			// 
			this.gbDelayBetweenResponces.Location = new System.Drawing.Point(30, 248);
			this.gbDelayBetweenResponces.Name = "gbDelayBetweenResponces";
			this.gbDelayBetweenResponces.Size = new System.Drawing.Size(162, 35);
			this.gbDelayBetweenResponces.TabIndex = 4;
			this.gbDelayBetweenResponces.Tag = "Localizable";
			this.gbDelayBetweenResponces.Text = "gbDelayBetweenResponces";
			// 
			// gbAdditionalNotification
			// 
			this.gbAdditionalNotification.Location = new System.Drawing.Point(10, 112);
			this.gbAdditionalNotification.Name = "gbAdditionalNotification";
			this.gbAdditionalNotification.Size = new System.Drawing.Size(318, 18);
			this.gbAdditionalNotification.TabIndex = 1;
			this.gbAdditionalNotification.Tag = "Localizable";
			this.gbAdditionalNotification.Text = "label1";
			// 
			// gbIncludeAlertIn
			// 
			this.gbIncludeAlertIn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbIncludeAlertIn.Controls.Add(this.checkAlertInPager);
			this.gbIncludeAlertIn.Controls.Add(this.checkAlertInNet);
			this.gbIncludeAlertIn.Controls.Add(this.checkAlertInEMail);
			this.gbIncludeAlertIn.Location = new System.Drawing.Point(10, 10);
			this.gbIncludeAlertIn.Name = "gbIncludeAlertIn";
			this.gbIncludeAlertIn.Size = new System.Drawing.Size(318, 96);
			this.gbIncludeAlertIn.TabIndex = 0;
			this.gbIncludeAlertIn.TabStop = false;
			this.gbIncludeAlertIn.Tag = "Localizable";
			this.gbIncludeAlertIn.Text = "gbIncludeAlertIn";
			// 
			// checkAlertInPager
			// 
			this.checkAlertInPager.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkAlertInPager.Location = new System.Drawing.Point(20, 68);
			this.checkAlertInPager.Name = "checkAlertInPager";
			this.checkAlertInPager.Size = new System.Drawing.Size(278, 19);
			this.checkAlertInPager.TabIndex = 2;
			this.checkAlertInPager.Tag = "Localizable";
			// 
			// checkAlertInNet
			// 
			this.checkAlertInNet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkAlertInNet.Location = new System.Drawing.Point(20, 44);
			this.checkAlertInNet.Name = "checkAlertInNet";
			this.checkAlertInNet.Size = new System.Drawing.Size(278, 19);
			this.checkAlertInNet.TabIndex = 1;
			this.checkAlertInNet.Tag = "Localizable";
			// 
			// checkAlertInEMail
			// 
			this.checkAlertInEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.checkAlertInEMail.Location = new System.Drawing.Point(20, 20);
			this.checkAlertInEMail.Name = "checkAlertInEMail";
			this.checkAlertInEMail.Size = new System.Drawing.Size(278, 19);
			this.checkAlertInEMail.TabIndex = 0;
			this.checkAlertInEMail.Tag = "Localizable";
			// 
			// memoAdditionalMessage
			// 
			this.memoAdditionalMessage.EditValue = "";
			this.memoAdditionalMessage.Location = new System.Drawing.Point(30, 136);
			this.memoAdditionalMessage.Name = "memoAdditionalMessage";
			this.memoAdditionalMessage.Size = new System.Drawing.Size(288, 80);
			this.memoAdditionalMessage.TabIndex = 2;
			// 
			// pnlHistory
			// 
			this.pnlHistory.Controls.Add(this.lblAlertHistory);
			this.pnlHistory.Controls.Add(this.btnResetCounter);
			this.pnlHistory.Controls.Add(this.lblOccurenceNumberValue);
			this.pnlHistory.Controls.Add(this.lblAlertResponseValue);
			this.pnlHistory.Controls.Add(this.lblAlertDateValue);
			this.pnlHistory.Controls.Add(this.lblNumberOfOccurrences);
			this.pnlHistory.Controls.Add(this.lblDateOfLastResponse);
			this.pnlHistory.Controls.Add(this.lblDateOfLastAlert);
			this.pnlHistory.Location = new System.Drawing.Point(376, 211);
			this.pnlHistory.Name = "pnlHistory";
			this.pnlHistory.Size = new System.Drawing.Size(368, 407);
			this.pnlHistory.TabIndex = 14;
			// 
			// lblAlertHistory
			// 
			this.lblAlertHistory.AutoSize = true;
			this.lblAlertHistory.Location = new System.Drawing.Point(10, 10);
			this.lblAlertHistory.Name = "lblAlertHistory";
			this.lblAlertHistory.Size = new System.Drawing.Size(35, 13);
			this.lblAlertHistory.TabIndex = 9;
			this.lblAlertHistory.Tag = "Localizable";
			this.lblAlertHistory.Text = "label1";
			// 
			// btnResetCounter
			// 
			this.btnResetCounter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnResetCounter.Location = new System.Drawing.Point(280, 124);
			this.btnResetCounter.Name = "btnResetCounter";
			this.btnResetCounter.Size = new System.Drawing.Size(76, 23);
			this.btnResetCounter.TabIndex = 8;
			this.btnResetCounter.Tag = "Localizable";
			this.btnResetCounter.Text = "simpleButton1";
			this.btnResetCounter.Click += new System.EventHandler(this.btnResetCounter_Click);
			// 
			// lblOccurenceNumberValue
			// 
			this.lblOccurenceNumberValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblOccurenceNumberValue.Location = new System.Drawing.Point(180, 98);
			this.lblOccurenceNumberValue.Name = "lblOccurenceNumberValue";
			this.lblOccurenceNumberValue.Size = new System.Drawing.Size(180, 19);
			this.lblOccurenceNumberValue.TabIndex = 5;
			this.lblOccurenceNumberValue.Text = "label7";
			// 
			// lblAlertResponseValue
			// 
			this.lblAlertResponseValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAlertResponseValue.Location = new System.Drawing.Point(180, 70);
			this.lblAlertResponseValue.Name = "lblAlertResponseValue";
			this.lblAlertResponseValue.Size = new System.Drawing.Size(172, 23);
			this.lblAlertResponseValue.TabIndex = 4;
			this.lblAlertResponseValue.Text = "label6";
			// 
			// lblAlertDateValue
			// 
			this.lblAlertDateValue.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblAlertDateValue.Location = new System.Drawing.Point(180, 42);
			this.lblAlertDateValue.Name = "lblAlertDateValue";
			this.lblAlertDateValue.Size = new System.Drawing.Size(180, 19);
			this.lblAlertDateValue.TabIndex = 3;
			this.lblAlertDateValue.Text = "label5";
			// 
			// lblNumberOfOccurrences
			// 
			this.lblNumberOfOccurrences.Location = new System.Drawing.Point(10, 98);
			this.lblNumberOfOccurrences.Name = "lblNumberOfOccurrences";
			this.lblNumberOfOccurrences.Size = new System.Drawing.Size(158, 23);
			this.lblNumberOfOccurrences.TabIndex = 2;
			this.lblNumberOfOccurrences.Tag = "Localizable";
			this.lblNumberOfOccurrences.Text = "lblNumberOfOccurrences";
			// 
			// lblDateOfLastResponse
			// 
			this.lblDateOfLastResponse.Location = new System.Drawing.Point(10, 70);
			this.lblDateOfLastResponse.Name = "lblDateOfLastResponse";
			this.lblDateOfLastResponse.Size = new System.Drawing.Size(158, 23);
			this.lblDateOfLastResponse.TabIndex = 1;
			this.lblDateOfLastResponse.Tag = "Localizable";
			this.lblDateOfLastResponse.Text = "label3";
			// 
			// lblDateOfLastAlert
			// 
			this.lblDateOfLastAlert.Location = new System.Drawing.Point(10, 42);
			this.lblDateOfLastAlert.Name = "lblDateOfLastAlert";
			this.lblDateOfLastAlert.Size = new System.Drawing.Size(158, 19);
			this.lblDateOfLastAlert.TabIndex = 0;
			this.lblDateOfLastAlert.Tag = "Localizable";
			this.lblDateOfLastAlert.Text = "lblDateOfLastAlert";
			// 
			// AlertPropertiesControl
			// 
			this.Controls.Add(this.pnlResponse);
			this.Controls.Add(this.pnlHistory);
			this.Controls.Add(this.pnlGeneral);
			this.Controls.Add(this.pnlOptions);
			this.Name = "AlertPropertiesControl";
			this.Size = new System.Drawing.Size(744, 760);
			this.pnlGeneral.ResumeLayout(false);
			this.pnlGeneralEventAlert.ResumeLayout(false);
			this.pnlGeneralEventAlert.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.cbMessageContains.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbSeverity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbErrorNumber.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSelectDatabase.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboSeverity.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.editMessageContains.Properties)).EndInit();
			this.pnlPerformanceCondition.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.comboAlertIfCounter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboInstance.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboCounter.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboObject.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboType.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cbEnabled.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edName.Properties)).EndInit();
			this.pnlResponse.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridOperators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewOperators)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkNotifyOperators.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.comboExecuteJob.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkExecuteJob.Properties)).EndInit();
			this.pnlOptions.ResumeLayout(false);
			this.gbIncludeAlertIn.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInPager.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInNet.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkAlertInEMail.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.memoAdditionalMessage.Properties)).EndInit();
			this.pnlHistory.ResumeLayout(false);
			this.pnlHistory.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Opens an alert by name, or a new alert when IsNewAlert is true; MyInit forces the alert
		/// combo off for a new alert.
		/// </summary>
		public AlertPropertiesControl(SqlConnection con, string AlertName, bool IsNewAlert, bool ShowAlertCombo)
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			NewAlert = IsNewAlert;
			MyInit(con, true, AlertName, -1, ShowAlertCombo);
		}

		/// <summary>
		/// Opens an existing alert by its ID.
		/// </summary>
		public AlertPropertiesControl(SqlConnection con, int ID, bool ShowAlertCombo)
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			NewAlert = false;
			MyInit(con, false, string.Empty, ID, ShowAlertCombo);
		}

		/// <summary>
		/// Job-bound variant: the alert always runs JobName and no alert combo is shown. The ID is
		/// used only when the alert already exists.
		/// </summary>
		public AlertPropertiesControl(SqlConnection con, int ID, bool IsNewAlert, string JobName)
		{
			//This call is required by the Windows.Forms Designer.
			InitializeComponent();
			NewAlert = IsNewAlert;
			m_jobname = JobName;
			DisableJobChange = true;
			// With a fixed job the alert is tied to m_jobname. DisableJobChange locks the job
			// controls, and SetNewPropertiesInAlert sets JobName to m_jobname.
			if (IsNewAlert)
			{
				MyInit(con, true, string.Empty, -1, false);
			}
			else
			{
				MyInit(con, false, string.Empty, ID, false);
			}
			
		}

		/// <summary>
		/// Builds the pages, lays out and fills the static editors, creates the model, then loads
		/// the data, localizes the panels and subscribes to the model's apply events. The order
		/// matters: FirstDataLoad needs m_Alert and the grid columns, and the layout maths needs
		/// each panel docked first.
		/// </summary>
		private void MyInit(SqlConnection connection, bool LoadByName, string AlertName, int ID, bool ShowAlertCombo)
		{
			#region MakeLog
			// Logs the component opening; CancelHandler and OnWantToQuit write the matching close
			// entry.
			Settings.LoggerWriteOpenComponentString(Settings.AlertPropertiesUnitName);
			WriteLog(GetMessage("MyInit"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);
			#endregion

			con= connection;

			// A new alert never shows the alert combo, whatever the caller asked.
			if (NewAlert)
			{
				ShowAlertCombo= false;
			}
			m_ShowAlertsCombo= ShowAlertCombo;

			if (NewAlert)
			{
				m_pages= new PropertiesControlPage[3];
			}
			else
			{
				m_pages= new PropertiesControlPage[4];
			}

			// The three panels leave this control so the host can place them as pages.
			this.Controls.Remove(pnlGeneral);
			this.Controls.Remove(pnlResponse);
			this.Controls.Remove(pnlOptions);

			m_pages[0]= new PropertiesControlPage(Settings.Resource.AlertProperties.GetResString("TabGeneral"),pnlGeneral);
			m_pages[1]= new PropertiesControlPage(Settings.Resource.AlertProperties.GetResString("TabResponse"),pnlResponse);
			m_pages[2]= new PropertiesControlPage(Settings.Resource.AlertProperties.GetResString("TabOptions"),pnlOptions);

			if (!NewAlert)
			{
				// History exists only for an alert that has already been saved.
				m_pages[3]= new PropertiesControlPage(Settings.Resource.AlertProperties.GetResString("TabHistory"),pnlHistory);
			}

			// Each panel fills its page; child widths below are computed from the panel sizes at
			// this point and are then held by anchors.
			pnlGeneral.Dock= DockStyle.Fill;

			// comboType has exactly two items, Event at index 0 and Performance at index 1, and
			// every type check in this control compares SelectedIndex with these two values.
			StyleFormatter.AddButtonsToComboBox(this.comboType);
			comboType.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			comboType.Properties.AutoComplete= true;
			comboType.Properties.Items.AddRange(new String[]{Settings.Resource.AlertProperties.GetResString("typeEvent"),
																Settings.Resource.AlertProperties.GetResString("typePerformance")});

			AddButtonsToComboBox(comboSelectDatabase);
			comboSelectDatabase.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			comboSelectDatabase.Properties.AutoComplete= true;			

			AddButtonsToComboBox(comboSeverity);
			comboSeverity.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			comboSeverity.Properties.AutoComplete= true;
			comboSeverity.Enabled= false;

			// The event panel sits at y 65, below the name and type rows, and fills the rest of
			// the General panel; comboType_SelectedIndexChanged repeats this layout for whichever
			// panel it shows.
			pnlGeneralEventAlert.Location= new Point(10,65);
			pnlGeneralEventAlert.Width= pnlGeneral.ClientRectangle.Width - 10;
			pnlGeneralEventAlert.Height= pnlGeneral.ClientRectangle.Height - pnlGeneralEventAlert.Location.Y;
			pnlGeneralEventAlert.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;


			
			gbSplit.Width= pnlGeneralEventAlert.Width - gbSplit.Left - 10;
			gbSplit.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			
			comboSelectDatabase.Width= pnlGeneralEventAlert.Width - comboSelectDatabase.Left - 10;
			editMessageContains.Enabled = false;
			editMessageContains.Width= pnlGeneralEventAlert.Width - editMessageContains.Left - 10;
			editMessageContains.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			// Both check boxes are radio buttons in group 1, so checking one unchecks the other;
			// error number starts checked.
			cbSeverity.Properties.CheckStyle= DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			cbSeverity.Properties.RadioGroupIndex= 1;

			cbErrorNumber.Properties.CheckStyle= DevExpress.XtraEditors.Controls.CheckStyles.Radio;
			cbErrorNumber.Properties.RadioGroupIndex= 1;
			cbErrorNumber.Checked = true;

			editErrorNumber.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;			
			editErrorNumber.EditValue= "";
			editErrorNumber.Location= new Point(122, 72);
			editErrorNumber.Name = "editErrorNumber";
			editErrorNumber.Size= new Size(172, 21);
			editErrorNumber.TabIndex= 6;
			pnlGeneralEventAlert.Controls.Add(editErrorNumber);

			// Severity items run from 1 to 25 with a three-digit prefix. For example, i = 7 gives
			// "007 - " followed by the resource text for sev7. The item index is the severity
			// minus one, which FirstDataLoad and SetNewPropertiesInAlert both rely on.
			comboSeverity.Properties.Items.Clear();
			int i;
			for(i=1; i<26;i++)
			{
				comboSeverity.Properties.Items.Add(
					string.Format("{0:d3} - {1}", i, Settings.Resource.ErrorMessagesSearch.GetResString("sev"+i.ToString())));				
			}

			//-----------

			gbSplit2.Width= pnlPerformanceCondition.Width - gbSplit2.Left - 10;
			gbSplit2.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;


			// Object, counter and instance are drop-downs filled from the performance name table;
			// each one reaches to 10 px from the panel's right edge.
			AddButtonsToComboBox(comboObject);
			comboObject.Width= pnlPerformanceCondition.Width - comboObject.Left -10;
			comboObject.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboObject.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

			AddButtonsToComboBox(comboCounter);
			comboCounter.Width= pnlPerformanceCondition.Width - comboCounter.Left - 10;
			comboCounter.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboCounter.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;

			AddButtonsToComboBox(comboInstance);
			comboInstance.Width= pnlPerformanceCondition.Width - comboInstance.Left - 10;
			comboInstance.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboInstance.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;



			// Comparison choices in a fixed order: index 0 below, 1 equal, 2 above. The
			// performance condition maps them to <, = and >.
			AddButtonsToComboBox(comboAlertIfCounter);
			comboAlertIfCounter.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			comboAlertIfCounter.Properties.AutoComplete= true;
			comboAlertIfCounter.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			comboAlertIfCounter.Properties.Items.Clear();
			comboAlertIfCounter.Properties.Items.Add(Settings.Resource.AlertProperties.GetResString("comboPerformanceBelow"));
			comboAlertIfCounter.Properties.Items.Add(Settings.Resource.AlertProperties.GetResString("comboPerformanceEqual"));
			comboAlertIfCounter.Properties.Items.Add(Settings.Resource.AlertProperties.GetResString("comboPerformanceAbove"));
			

			pnlPerformanceCondition.Controls.Add(this.editValue);
			editValue.EditValue= "";

			editValue.Location= new Point(254, 108);
			editValue.Name = "editValue";
			editValue.Size= new Size(64, 21);
			editValue.TabIndex= 11;
			editValue.Anchor= AnchorStyles.Top | AnchorStyles.Right;
			// Allows negative thresholds; ApplyChanges still requires the text to parse as an int.
			editValue.MinValue= int.MinValue;
			editValue.Left = pnlPerformanceCondition.Width - editValue.Width - 10;

			// When the General panel itself is enabled or disabled, the enable states driven by
			// its check boxes are applied again.
			this.pnlGeneral.EnabledChanged += new EventHandler(pnlGeneral_EnabledChanged);

			// -------
			pnlResponse.Dock= DockStyle.Fill;

			// With a fixed job, the job controls are locked and the check box handler is not
			// wired, so nothing can enable them again.
			if (DisableJobChange)
			{
				comboExecuteJob.Enabled= false; 
				comboExecuteJob.Text= m_jobname;
				checkExecuteJob.Checked= true;
				checkExecuteJob.Enabled= false;
				btnNewJob.Enabled= false;
				btnViewJob.Enabled= false;
			}
			else
			{
				AddButtonsToComboBox(comboExecuteJob);
				checkExecuteJob.CheckedChanged += new EventHandler(checkExecuteJob_CheckedChanged);
			}

			comboExecuteJob.Properties.TextEditStyle= DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
			comboExecuteJob.Properties.AutoComplete= true;
			// Starts disabled in both modes; in free mode the checkExecuteJob handler call below
			// enables it to match the check box.
			comboExecuteJob.Enabled= false;
			comboExecuteJob.Width= pnlResponse.Width - comboExecuteJob.Left - 10;
			comboExecuteJob.Anchor= AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

			// Operator buttons sit 10 px above the panel bottom, and the grid fills the space
			// above them with an 8 px gap.
			btnNewOperator.Top= pnlResponse.Height - btnNewOperator.Height -10;		
			btnNewOperator.Anchor= AnchorStyles.Left | AnchorStyles.Bottom;
			btnViewOperator.Top= btnNewOperator.Top;
			btnViewOperator.Anchor= AnchorStyles.Left | AnchorStyles.Bottom;
			gridOperators.Height= btnNewOperator.Top - gridOperators.Top-8;
			gridOperators.Width= pnlResponse.Width - gridOperators.Left - 10;
			gridOperators.Anchor= AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top | AnchorStyles.Bottom;

			StyleFormatter.FormatXtraGrig(ref gridOperators);

			// Applies the initial enable states. The operator call runs before m_Alert exists,
			// which that handler's null check allows for.
			checkExecuteJob_CheckedChanged(this, new EventArgs());
			checkNotifyOperators_CheckedChanged(this, new EventArgs());
			

			// -------- 
			pnlOptions.Dock= DockStyle.Fill;

			// The options are stacked top to bottom: the include-in group, the notification label
			// 8 px below it, the message memo, the delay label, then the spinner row at val.
			gbIncludeAlertIn.Width= pnlOptions.Width - gbIncludeAlertIn.Left - 10;			
			gbAdditionalNotification.Width= pnlOptions.Width - gbAdditionalNotification.Left - 10;
			gbAdditionalNotification.Top= gbIncludeAlertIn.Top + gbIncludeAlertIn.Height + 8;
			
			memoAdditionalMessage.Top= gbAdditionalNotification.Top + gbAdditionalNotification.Height + 2;			
			memoAdditionalMessage.Width= memoAdditionalMessage.Parent.ClientSize.Width - memoAdditionalMessage.Left - 10;
			memoAdditionalMessage.Anchor= AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

			lblDelay.Top= memoAdditionalMessage.Top + memoAdditionalMessage.Height  + 8;
			lblDelay.Width= pnlOptions.Width - gbDelayBetweenResponces.Left - 10;
			
			
			// Top of the delay row, 2 px below the delay label.
			int val= lblDelay.Top + lblDelay.Height +2;

			//---------
			// Delay for responses

			spinDelayMinutes.EditValue= 0;
			spinDelayMinutes.Properties.MinValue= 0;
			// Minutes range from 0 to 720 and cover the hour and minute parts of the delay; 720
			// minutes is saved as hour 12, minute 0.
			spinDelayMinutes.Properties.MaxValue= 720;
			spinDelayMinutes.Location= new Point(200, val);
			spinDelayMinutes.Name= "spinDelayMinutes";
			spinDelayMinutes.Properties.UseCtrlIncrement= false;
			spinDelayMinutes.Size= new Size(43, 21);
			spinDelayMinutes.TabIndex= 5;
			spinDelayMinutes.Properties.ValidateOnEnterKey= true;
			spinDelayMinutes.Properties.MinValue= 0;
				

			pnlOptions.Controls.Add(this.spinDelayMinutes);
			lblMinutes.AutoSize = false;
			lblMinutes.TabIndex = 6;
			//---------
			lblSeconds.AutoSize = false;			
			spinDelaySeconds.EditValue= 0;
			spinDelaySeconds.Properties.MinValue= 0;
			// Seconds wrap between 59 and 0 in loop mode, and the two loop handlers carry each
			// wrap into the minutes spinner.
			spinDelaySeconds.Properties.MaxValue= 59;
			spinDelaySeconds.Location= new Point(270 + spinDelayMinutes.Width, val);
			spinDelaySeconds.Name= "spinDelayMinutes";
			spinDelaySeconds.Properties.UseCtrlIncrement= false;
			spinDelaySeconds.Size= new Size(43, 21);
			spinDelaySeconds.TabIndex= 7;
			spinDelaySeconds.Properties.ValidateOnEnterKey= true;
			spinDelaySeconds.Properties.MinValue= 0;

			spinDelaySeconds.LoopMode= true;
				
			spinDelaySeconds.LoopMaxToMin +=new SpinAdvanced.LoopHandler(spinDelaySeconds_LoopMaxToMin);			
			spinDelaySeconds.LoopMinToMax +=new SpinAdvanced.LoopHandler(spinDelaySeconds_LoopMinToMax);
 

			pnlOptions.Controls.Add(this.spinDelaySeconds);

			// Centres the unit labels on the spinner row: top = spinner top + (spinner height -
			// label height) / 2. For example, 21 and 16 give an offset of 2 with integer division.
			val= spinDelayMinutes.Top + (spinDelayMinutes.Height - lblSeconds.Height) /2;			
			lblSeconds.TabIndex = 8;
			lblSeconds.Location= new Point(spinDelaySeconds.Left + spinDelaySeconds.Width + 5, val);

			//---------
			lblMinutes.Location= new Point(spinDelayMinutes.Left + spinDelayMinutes.Width + 5, val);
			gbDelayBetweenResponces.Top= val;



			//---------
			pnlHistory.Dock= DockStyle.Fill;
			// alert
			btnResetCounter.Width= btnResetCounter.Parent.ClientRectangle.Width - btnResetCounter.Left - 10;




			#region add gridOperatory

			// The Name column is display-only; the three flag columns after it are editable check
			// boxes bound by field name to SendAlertTo properties.
			DevExpress.XtraGrid.Columns.GridColumn col1= new DevExpress.XtraGrid.Columns.GridColumn();
			col1.Caption= Settings.Resource.AlertProperties.GetResString("viewOperName");
			col1.Width= 200;
			col1.VisibleIndex= 0;
			col1.FieldName= "Name";
			col1.OptionsColumn.ReadOnly= true;
			col1.OptionsColumn.AllowFocus= false;
			col1.OptionsColumn.AllowEdit= false;
			col1.OptionsColumn.AllowSize= true;
			col1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;

			viewOperators.Columns.Add(col1);

			DevExpress.XtraGrid.Columns.GridColumn col2= new DevExpress.XtraGrid.Columns.GridColumn();
			col2.Caption= Settings.Resource.AlertProperties.GetResString("viewOperEMail");
			col2.ColumnEdit= m_repOperatorCheck;
			col2.Name= "Email";
			col2.Width= 100;
			col2.VisibleIndex= 1;
			col2.FieldName= "Email";
			col2.OptionsColumn.AllowFocus= true;
			col2.OptionsColumn.AllowSize= true;
			col2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;

			viewOperators.Columns.Add(col2);

			DevExpress.XtraGrid.Columns.GridColumn col3= new DevExpress.XtraGrid.Columns.GridColumn();
			col3.Caption= Settings.Resource.AlertProperties.GetResString("viewOperNet");
			col3.ColumnEdit= m_repOperatorCheck;
			col3.Width= 100;
			col3.VisibleIndex= 2;				
			col3.FieldName= "NetAddress";
			col3.Name= "NetAddress";							
			col3.OptionsColumn.AllowFocus= true;
			col3.OptionsColumn.AllowSize= true;
			col3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			viewOperators.Columns.Add(col3);

			DevExpress.XtraGrid.Columns.GridColumn col4= new DevExpress.XtraGrid.Columns.GridColumn();
			col4.Caption= Settings.Resource.AlertProperties.GetResString("viewOperPager");
			col4.ColumnEdit= m_repOperatorCheck;
			col4.Width= 100;
			col4.VisibleIndex= 3;
			col4.FieldName= "Pager";
			col4.Name= "Pager";
			col4.OptionsColumn.AllowFocus= true;
			col4.OptionsColumn.AllowSize= true;
			col4.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
			viewOperators.Columns.Add(col4);

			// Check-box edits are applied to the row object as each value changes, before the cell
			// commits.
			viewOperators.CellValueChanging +=new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(viewOperators_CellValueChanging);
			#endregion

			// An existing alert loads by name or by ID; a new alert is created through the same
			// constructor with an empty name.
			if (!NewAlert)
			{
				#region CreatingObject
				if (LoadByName)
				{
					m_Alert= new PL.AlertProperties.AlertProperties(con, AlertName, m_ShowAlertsCombo);
				}
				else
				{
					m_Alert= new PL.AlertProperties.AlertProperties(con, ID, m_ShowAlertsCombo);
				}
				#endregion
			}
			else
			{
				#region CreatingObject
				m_Alert= new PL.AlertProperties.AlertProperties(con, string.Empty, m_ShowAlertsCombo);
				#endregion
			}
			// Taken before a new alert's name is overwritten, so it holds the model's name exactly
			// as loaded.
			m_InitialName= m_Alert.Name;

			// A new alert takes the trimmed name passed to the constructor.
			if (NewAlert)
			{
				m_NameForNewlyCreatedAlert= AlertName.Trim();
				m_Alert.Name= m_NameForNewlyCreatedAlert;
			}

			#region DataLoad
			// Must run after m_Alert and the grid columns exist.
			FirstDataLoad();
			#endregion

			// Only controls tagged Localizable get resource texts. Editors carry no such tag, so
			// the values FirstDataLoad put in them are kept, and check boxes only get their
			// captions.
			LocalizeRec(this.pnlGeneral);
			LocalizeRec(this.pnlResponse);
			LocalizeRec(this.pnlOptions);
			LocalizeRec(this.pnlHistory);

			// ==================

			m_Alert.OnApplyError += new ApplyHandler(m_Alert_OnApplyError);
			m_Alert.OnApplySuccessful += new ApplyHandler(m_Alert_OnApplySuccessful);
			m_Alert.OnUpdateProgress +=new ProgressBarMoveHandler(m_Alert_OnUpdateProgress);

			// Limits the name to 128 characters and the extra message to 512.
			edName.Properties.MaxLength= 128;
			memoAdditionalMessage.Properties.MaxLength= 512;
					

			edName.Focus();
		}		

		/// <summary>
		/// Copies the model into every editor and rebuilds the caption. It runs at start and after
		/// each reload, so each list is cleared before it is filled. The comboType handler is
		/// detached first and attached again at the end, so repeated loads keep a single
		/// subscription; one explicit call then shows the right panel.
		/// </summary>
		private void FirstDataLoad()
		{
			comboType.SelectedIndexChanged -= new System.EventHandler(this.comboType_SelectedIndexChanged);

			WriteLog(GetMessage("SettingState"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);

			// A fresh load asks the message-logging question again on the next OK.
			m_MessageLoggedUserMakeSelection= false;

			this.edName.Text= m_Alert.Name;
			cbEnabled.Checked= m_Alert.Enabled;
			// Index 0 is the all-databases entry; a null DatabaseName selects it, and
			// SetNewPropertiesInAlert maps index 0 back to null.
			comboSelectDatabase.Properties.Items.Clear();
			comboSelectDatabase.Properties.Items.Add(Settings.Resource.AlertProperties.GetResString("AllDatabases"));
			foreach (string tmp in m_Alert.DatabaseNames)
			{
				comboSelectDatabase.Properties.Items.Add(tmp);
			}
			if (m_Alert.DatabaseName != null)
			{
				// For a name that is not in the list, IndexOf returns -1, and that value is
				// assigned as is.
				comboSelectDatabase.SelectedIndex = comboSelectDatabase.Properties.Items.IndexOf(m_Alert.DatabaseName);
			}
			else
			{
				comboSelectDatabase.SelectedIndex= 0;
			}
			

			//----------------
			int j;
			// A non-zero message ID means the alert is raised by error number; otherwise severity
			// is chosen. The explicit handler call then syncs the enable states.
			if (m_Alert.MessageID != 0)
			{
				cbErrorNumber.Checked = true;
				editErrorNumber.Text= m_Alert.MessageID.ToString();
			}
			else
			{
				editErrorNumber.Text= string.Empty;
				cbSeverity.Checked = true;
			}
			cbErrorNumber_CheckedChanged(this, new EventArgs());
			//--

			if (m_Alert.Severity > 0)
			{
				// Severity 1 to 25 maps to index 0 to 24; with no severity, index 9 (severity 10)
				// is preselected.
				comboSeverity.SelectedIndex= m_Alert.Severity - 1;
			}
			else
			{
				comboSeverity.SelectedIndex= 9;
			}
			
			// The keyword check box follows whether the model has a keyword; a null keyword leaves
			// the text box empty.
			cbMessageContains.Checked = (m_Alert.EventDescriptionKeyword!= null) ? true : false;
			if (m_Alert.EventDescriptionKeyword!= null)
			{
				editMessageContains.Text = m_Alert.EventDescriptionKeyword;
			}
			else
			{
				editMessageContains.Text = string.Empty;
			}


			string condition= m_Alert.PerformanceCondition;
			if (m_Alert.PerformanceCondition != null)
			{
				// A performance condition marks a performance alert (index 1); without one the
				// alert is an event alert (index 0).
				comboType.SelectedIndex = 1;
			}
			else
			{
				comboType.SelectedIndex = 0;
			}

			string strName= string.Empty;
			comboObject.Properties.Items.Clear();
			// Adds object names, skipping a name only when it equals the previous row's name, so
			// the row order of the table decides de-duplication.
			foreach(DataRow row in m_Alert.PerformanceNames.Rows)
			{
				string tmpName= ((string)row["object_name"]).Trim();
				if (strName != tmpName)
				{
					strName = tmpName;
					comboObject.Properties.Items.Add(strName);
				}
			}

			// Parses the stored condition object|counter|instance|op|value. For "A|B|C|>|100", the
			// first '|' at 1 gives object A, and searches from 2 find 3 (counter B), 5 (instance
			// C) and 7 (op >); the rest after 8 is the value 100. strIndex carries each found
			// position into the next block and stays -1 when the object list is empty or there is
			// no separator, which skips every later step.
			int strIndex= -1;
			if (comboObject.Properties.Items.Count > 0)
			{
				comboObject.SelectedIndex= 0;

				if (condition != null)
				{
					strIndex= condition.IndexOf("|");

					if (strIndex > 0)
					{						
						j= this.comboObject.Properties.Items.IndexOf(condition.Substring(0, strIndex));
						if (j >= 0)
						{
							comboObject.SelectedIndex= j;							
						}
					}
				}
			}
			// Rebuilds the counters even when setting SelectedIndex left the index unchanged and
			// raised no event; selecting a counter then refreshes the instances through
			// comboCounter's handler.
			comboObject_SelectedIndexChanged(this, new EventArgs());

			if (strIndex != -1)
			{
				int strLeft= strIndex + 1;
				strIndex = condition.IndexOf("|", strLeft);
				if (strIndex > 0)
				{
					// The counter is matched only among the counters just listed for the chosen
					// object; a missing name keeps the first counter selected.
					j= this.comboCounter.Properties.Items.IndexOf(condition.Substring(strLeft, strIndex - strLeft));
					if (j >= 0)
					{
						comboCounter.SelectedIndex= j;
					}
				}
			}
			 
			if (strIndex != -1)
			{
				int strLeft= strIndex + 1;
				strIndex = condition.IndexOf("|", strLeft);
				if (strIndex > 0)
				{
					// Instance lists exclude empty names, so an empty instance segment finds
					// nothing and keeps the default selection.
					j= this.comboInstance.Properties.Items.IndexOf(condition.Substring(strLeft, strIndex - strLeft));
					if (j >= 0)
					{
						comboInstance.SelectedIndex= j;
					}
				}
			}

			// Defaults to below when the operator segment is missing or is not one of <, = and >.
			comboAlertIfCounter.SelectedIndex= 0;
			if (strIndex != -1)
			{
				int strLeft= strIndex + 1;
				strIndex = condition.IndexOf("|", strLeft);
				if (strIndex > 0)
				{
					string tmpStr= condition.Substring(strLeft, strIndex - strLeft);
					if (tmpStr == "<")
					{
						comboAlertIfCounter.SelectedIndex= 0;
					}
					else if (tmpStr == "=")
					{
						comboAlertIfCounter.SelectedIndex= 1;
					}
					else if (tmpStr == ">")
					{
						comboAlertIfCounter.SelectedIndex= 2;
					}
				}
			}

			if (strIndex != -1)
			{
				int strLeft= strIndex + 1;
				// The value is everything after the fourth separator, including any further '|'.
				editValue.Text= condition.Substring(strLeft, condition.Length - strLeft);
			}

			

			#region operators
			try
			{
				// The same list object is refreshed rather than assigned again; any exception from
				// binding is swallowed.
				if (gridOperators.DataSource == m_Alert.OperatorNotify)
				{
					gridOperators.RefreshDataSource();
				}
				else
				{
					gridOperators.DataSource = m_Alert.OperatorNotify;
				}
			}
			catch 
			{}
			// FIX for DevEx
			if (m_Alert.OperatorNotify.Count > 0)
			{
				// Focuses the first operator row so btnViewOperator has a row to open.
				viewOperators.FocusedRowHandle = 0;
			}
			#endregion

			// In job-bound mode the job combo keeps m_jobname and is not refilled.
			if (!DisableJobChange)
			{
				comboExecuteJob.Properties.Items.Clear();
				foreach (string jobName in m_Alert.JobList)
				{
					comboExecuteJob.Properties.Items.Add(jobName);
				}
			

				if (m_Alert.JobName != null)
				{
					// A job name that is not in the list unchecks Execute job and logs a warning;
					// saving then stores no job unless the user checks it again.
					int itemIndex= this.comboExecuteJob.Properties.Items.IndexOf(m_Alert.JobName);
					if (itemIndex != -1)
					{
						comboExecuteJob.SelectedIndex= itemIndex;
						checkExecuteJob.Checked= true;
					}
					else
					{
						checkExecuteJob.Checked= false;
						WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("JobNameSetButNotExistedInCollection") + " " + m_Alert.JobName, Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
					}
				}
				else
				{
					checkExecuteJob.Checked= false;
					if (comboExecuteJob.Properties.Items.Count > 0)
					{
						comboExecuteJob.SelectedIndex= 0;
					}
				}
			}

			// Notify Operators starts checked when IsSmthExist is true for any operator row.
			bool SomethingWasSelected= false;
			foreach(SendAlertTo row in m_Alert.OperatorNotify)
			{
				if (row.IsSmthExist())
				{
					SomethingWasSelected= true;
				}
			}
			checkNotifyOperators.Checked= SomethingWasSelected;

			

			// The delay is held as a time of day; for example, 02:05:30 shows as 125 minutes and
			// 30 seconds.
			spinDelayMinutes.Value= m_Alert.DelayBetweenResponses.Hour * 60 + m_Alert.DelayBetweenResponses.Minute;
			spinDelaySeconds.Value= m_Alert.DelayBetweenResponses.Second;

			// Each check box shows one bit of the include-description flags.
			Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType tmpIncl = m_Alert.IncludeEventDescription;
			checkAlertInEMail.Checked = ((tmpIncl & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Email) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Email);
			checkAlertInNet.Checked = ((tmpIncl & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.NetSend) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.NetSend);
			checkAlertInPager.Checked = ((tmpIncl & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Pager) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Pager);
				
			if (m_Alert.NotificationMessage != null)
			{
				memoAdditionalMessage.Text = m_Alert.NotificationMessage;
			}
			else
			{
				memoAdditionalMessage.Text = string.Empty;
			}      
      
			if (!NewAlert)
			{
				// Dates before Settings.AlertMinDate are shown as never occurred or never
				// responded.
				if (m_Alert.LastOccurrenceDate < Settings.AlertMinDate)
				{
					lblAlertDateValue.Text = Settings.Resource.AlertProperties.GetResString("NeverOccured");
				}
				else
				{
					lblAlertDateValue.Text= DateTimeFormat.DateTimeToString(m_Alert.LastOccurrenceDate, Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.Detailed);
				}

				if (m_Alert.LastResponseDate < Settings.AlertMinDate)
				{
					lblAlertResponseValue.Text= Settings.Resource.AlertProperties.GetResString("NeverResponded");
				}
				else
				{
					lblAlertResponseValue.Text= DateTimeFormat.DateTimeToString(m_Alert.LastResponseDate, Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.Detailed);;
				}
			
				string strTmp= m_Alert.OccurrenceCount.ToString();
				// The reset date is added only when it is later than the minimum date, giving text
				// such as "7 (Since ...)".
				if (m_Alert.CountResetDate > Settings.AlertMinDate)
				{
					strTmp += " (" + Settings.Resource.AlertProperties.GetResString("Since") + " " + DateTimeFormat.DateTimeToString(m_Alert.CountResetDate, Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.Detailed) + ")";
				}
				lblOccurenceNumberValue.Text = strTmp;
			}
			// Caption
			string strCaption;
			if (NewAlert)
			{
				strCaption= Settings.Resource.AlertProperties.GetResString("frmCaptionNewAlert");
			}
			else
			{
				strCaption= Settings.Resource.AlertProperties.GetResString("frmCaptionExistingAlert");
			}
			subWindowCaption = strCaption;

			if (!NewAlert)
			{
				strCaption += " - " + m_Alert.Name;
			}


			// Queries the server name and version on each load; m_ServerVersion feeds the logging
			// rule in ApplyChanges.
			ShareProperties share= new ShareProperties(con);
			m_ServerVersion= share.MajorVersion;
			// For an existing alert the caption reads: existing-alert text, " - ", the alert name,
			// then ". ", the server text, " - ", the server name and the product version in
			// parentheses.
			m_captionEnd= ". " + Settings.Resource.AlertProperties.GetResString("frmCaptionServer") + " - " + share.ServerName + " (" + share.ProductVersion + ")";
			strCaption+= m_captionEnd;

			m_Caption= strCaption;			

			// Shows the panel for the loaded type once, then attaches the handler again for the
			// user's own changes.
			comboType_SelectedIndexChanged(this, new EventArgs());
			comboType.SelectedIndexChanged += new System.EventHandler(this.comboType_SelectedIndexChanged);
		}

		/// <summary>
		/// Copies editor values into m_Alert without validating them; ApplyChanges and
		/// GenerateScript check the input around this call. Fields of the type that is not selected
		/// are reset, so an event alert carries no performance condition, and a performance alert
		/// carries no message, severity, keyword or database.
		/// </summary>
		private void SetNewPropertiesInAlert()
		{			
			WriteLog(GetMessage("UpdatingProperties"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);

			m_Alert.Name= this.edName.Text.Trim();
			m_Alert.Enabled= cbEnabled.Checked;
			
			if (comboType.SelectedIndex == 0)
			{
				if (cbErrorNumber.Checked)
				{
					try
					{
						// Text that cannot be parsed becomes 0 here; both callers reject that case
						// before saving or scripting.
						m_Alert.MessageID= Int32.Parse(editErrorNumber.Text.Trim());
					}
					catch
					{
						m_Alert.MessageID= 0;
					}
					m_Alert.Severity= 0;
				}
				else
				{
					m_Alert.MessageID= 0;
					// Turns the index back into a severity: index 9 gives 10.
					m_Alert.Severity= comboSeverity.SelectedIndex + 1;					
				}
				m_Alert.PerformanceCondition = null;

				// A checked box with empty text stores no keyword.
				if ((this.cbMessageContains.Checked) && (this.editMessageContains.Text != string.Empty))
				{
					m_Alert.EventDescriptionKeyword = editMessageContains.Text;
				}
				else
				{
					m_Alert.EventDescriptionKeyword = null;
				}

				if (comboSelectDatabase.SelectedIndex == 0)
				{
					m_Alert.DatabaseName = null;
				}
				else
				{     
					m_Alert.DatabaseName = comboSelectDatabase.Text;
				}
				
			}
			else if (comboType.SelectedIndex == 1)
			{
				m_Alert.MessageID = 0;
				m_Alert.Severity = 0;

				// Builds object|counter|instance|op|value, the format FirstDataLoad parses. For
				// example, object A, counter B, no instance, equal and 50 give "A|B||=|50". Empty
				// value text stores no condition at all.
				if (editValue.Text.Trim() != string.Empty)
				{
					string strPC = this.comboObject.Text + "|" + this.comboCounter.Text + "|" + this.comboInstance.Text + "|";
					if (comboAlertIfCounter.SelectedIndex == 0)
					{
						strPC+= "<";
					}
					else if (comboAlertIfCounter.SelectedIndex == 1)
					{
						strPC+= "=";
					}
					else if (comboAlertIfCounter.SelectedIndex == 2)
					{
						strPC += ">";
				
					}
					strPC = strPC + "|" + editValue.Text.Trim();

					m_Alert.PerformanceCondition = strPC;
				}
				else
				{
					m_Alert.PerformanceCondition = null;
				}

				m_Alert.EventDescriptionKeyword = null;
				m_Alert.DatabaseName = null;
			}

			// When the job is fixed, JobName is that job.
			if (!DisableJobChange)
			{
				// A checked box with an empty job list stores no job.
				if (checkExecuteJob.Checked)
				{
					if (comboExecuteJob.Properties.Items.Count > 0)
					{
						m_Alert.JobName = comboExecuteJob.Text;
					}
					else
					{
						m_Alert.JobName = null;
					}
				}
				else
				{
					m_Alert.JobName = null;
				}
			}
			else
			{
				m_Alert.JobName = m_jobname;
			}

			
			// Operator Properties
			if (!checkNotifyOperators.Checked)
			{				
				// Turning Notify Operators off clears all three flags on every row, so the model
				// sees every notification removed.
				foreach(SendAlertTo row in m_Alert.OperatorNotify)
				{
					row.Email=false;
					row.Pager=false;
					row.NetAddress=false;						
				}
			}

			// The flags start from Dont and gain one bit for each checked box.
			Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType tmp = Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Dont;
			if (checkAlertInEMail.Checked)
			{
				tmp = tmp | Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Email;
			}

			if (checkAlertInNet.Checked)
			{
				tmp = tmp | Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.NetSend;
			}
			if (checkAlertInPager.Checked)
			{
				tmp = tmp | Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Pager;
			}
			m_Alert.IncludeEventDescription = tmp;

			// Splits the minutes into hour and minute: 125 gives hour 2 and minute 5, and 720
			// gives 12 and 0. Today's date only carries the time; FirstDataLoad reads back just
			// the time parts.
			int hour= (int)spinDelayMinutes.Value / 60;
			int minutes = (int)spinDelayMinutes.Value % 60;
			int seconds = (int)(this.spinDelaySeconds.Value);
			m_Alert.DelayBetweenResponses= new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day,
				hour, minutes, seconds);

			// Whitespace-only text stores null; otherwise the untrimmed text is stored.
			if (memoAdditionalMessage.Text.Trim() == string.Empty)
			{
				m_Alert.NotificationMessage = null;
			}
			else
			{
				m_Alert.NotificationMessage = memoAdditionalMessage.Text;
			}
		}

		/// <summary>
		/// Validates the name and the fields of the selected type, asks about message logging when
		/// needed, copies the values into the model, then either finishes at once or starts the
		/// background save. Every failed check returns before SetNewPropertiesInAlert, so the model
		/// is left untouched.
		/// </summary>
		private void ApplyChanges(bool ChangingAlert)
		{
			WriteLog(GetMessage("ApplyChanges"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);

			m_ChangingAlert= ChangingAlert;
			//------------------
			if (edName.Text.Trim() == string.Empty)
			{
				// Switches the host to the General page before focusing the name box and reporting
				// the error.
				if (ChangeSelectedPage != null) ChangeSelectedPage(new SelectPageEventArgs(0));
				edName.Focus();

				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop));
				MsgBox.ShowError(this.VisiblePage, Settings.Resource.AlertProperties.GetResString("EnterName"), subWindowCaption);
				WriteLog(Settings.Resource.AlertProperties.GetResString("EnterName"), Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
				edName.Focus();
				return;
			}
			//
			if (comboType.SelectedIndex == 0)
			{
				if (cbErrorNumber.Checked)
				{
					int ErrorNumber= -1;
					bool ErrorNumbererror= false;

					// Empty text and text that int.Parse rejects both count as a missing error
					// number.
					if (editErrorNumber.Text.Trim() == string.Empty)
					{
						ErrorNumbererror= true;
					}

					try
					{
						ErrorNumber= int.Parse(editErrorNumber.Text.Trim());
					}
					catch
					{
						ErrorNumbererror= true;
					}

					if (ErrorNumbererror)
					{
						MsgBox.ShowError(VisiblePage, Settings.Resource.AlertProperties.GetResString("ErrorNumberNotSpecified"), subWindowCaption);
						return;
					}

					try
					{
						// IsSelectedMessageLogged is queried on every OK, but the question is
						// asked only while no answer has been given in this load.
						bool LogStatus= m_Alert.IsSelectedMessageLogged(ErrorNumber);

						if (!m_MessageLoggedUserMakeSelection)
						{
							// On version 9, only numbers from 50001 up are checked; on any other
							// version every number is. For example, version 9 with 50000 skips the
							// question, while another version with 50000 asks it.
							if ((m_ServerVersion !=9) || ((m_ServerVersion ==9) && (ErrorNumber >= 50001)))
							{
								if (LogStatus == false)
								{
									string tmpStr = string.Format(Settings.Resource.AlertProperties.GetResString("ErrorMessageIsNotLogged"), 
										ErrorNumber.ToString(), 														
										edName.Text.Trim());

									DialogResult result= MsgBox.ShowQuestionYesNoCancel(VisiblePage, 											
										tmpStr,
										subWindowCaption);

									// Cancel stops the save; Yes or No is stored in
									// MakeMessageLogged and remembered for this load.
									if (result == DialogResult.Cancel)
									{
										ErrorNumbererror= true;
										return;
									}
									else if (result == DialogResult.Yes)
									{
										m_Alert.MakeMessageLogged= true;
									}
									else
									{
										m_Alert.MakeMessageLogged= false;
									}
									m_MessageLoggedUserMakeSelection= true;
								}
							}
						}
					}
					catch (PLException ex)
					{
						// Model errors are logged, then shown as an exception or as a plain error
						// depending on their CriticalException flag.
						WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
						if (ex.CriticalException)
						{
							MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
						}
						else
						{
							MsgBox.ShowError(VisiblePage, ex.Message, subWindowCaption);
						}
						return;
					}
					catch (Exception ex)
					{
						WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
						MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
						return;
					}
				}
			}
			else if (comboType.SelectedIndex == 1)
			{
				
				try
				{
					// A performance alert needs a threshold that parses as an int.
					int.Parse(this.editValue.Text);
				}
				catch
				{
					MsgBox.ShowError(VisiblePage, Settings.Resource.AlertProperties.GetResString("PerfomanceValueNotSpecified"), subWindowCaption);
					return;
				}
			}
			SetNewPropertiesInAlert();

			// With no field changes and no logging request, the success handler is called with
			// Nothing, which closes the window without a save.
			if (!(m_Alert.IsChangesWereMade() || m_Alert.MakeMessageLogged))
			{
				WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("NoChangesMade"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);
				m_Alert_OnApplySuccessful(new ApplyResult(CurrentThreadOperation.Nothing));
			}
			else
			{
				try
				{
					// ApplyingChanges runs off the UI thread and reports back through
					// OnApplyError, OnApplySuccessful and OnUpdateProgress.
					applyThread= new Thread(new ThreadStart(m_Alert.ApplyingChanges));				
					applyThread.Name= "ApplyingChanges";
				
					applyThread.Start();
				
				
					// Starts the host's progress display with a 10-second span, at position 10.
					ProgressEventArgs ag= new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgSave"), !NewAlert, new TimeSpan(0,0,10));					
					ag.Progress= 10;					
					SendProgressEvent(ag);
				}
				catch (Exception ex)
				{
					SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
					MsgBox.ShowException(this.VisiblePage, ex.Message, subWindowCaption);
					WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
				}
			}
		}

		/// <summary>
		/// Reloads the model by the given name and shows it again; unlike RefreshAlert, it reports
		/// errors itself instead of rethrowing them.
		/// </summary>
		private void ReLoadAlert(string AlertName)
		{
			WriteLog(GetMessage("LoadingAlert") + AlertName, Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);

			try
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgRead"), false, new TimeSpan(0,0,0,10)));

				m_Alert.ReloadAlert(AlertName);

				// The reloaded name becomes the new baseline for the rename check.
				m_InitialName= m_Alert.Name;

				if (NewAlert)
				{
					if (m_NameForNewlyCreatedAlert != string.Empty)
					{
						m_Alert.Name= m_NameForNewlyCreatedAlert;
					}
				}

				FirstDataLoad();
				// Lets the host pick up the rebuilt caption.
				RenameForm(this, new EventArgs());
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
			}
			catch (Exception ex)
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// Reloads by the name the alert was loaded with, so unsaved edits are discarded. Errors
		/// stop the progress display and are rethrown to the host.
		/// </summary>
		private void RefreshAlert()
		{
			WriteLog(GetMessage("RefreshingAlert"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);

			try
			{
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgRefresh"), false, new TimeSpan(0,0,0,10)));

				m_Alert.ReloadAlert(m_InitialName);
				m_InitialName= m_Alert.Name;

				//----
				if (NewAlert)
				{
					if (m_NameForNewlyCreatedAlert != string.Empty)
					{
						m_Alert.Name= m_NameForNewlyCreatedAlert;
					}
				}

				FirstDataLoad();
				RenameForm(this, new EventArgs());
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
			}
			catch (Exception ex)
			{
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
				throw ex;				
			}
		}

		/// <summary>
		/// Called from the worker thread; VisiblePage is used to marshal the call onto the UI
		/// thread.
		/// </summary>
		private void m_Alert_OnApplyError(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyResult arg)
		{
			if (this.VisiblePage.InvokeRequired)
			{
				this.VisiblePage.Invoke(new Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyHandler(m_Alert_OnApplyError_InMainThread), new object[] {arg});
			}
			else
			{
				m_Alert_OnApplyError_InMainThread(arg);
			}

		}
		private void m_Alert_OnApplyError_InMainThread(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyResult arg)
		{
			
			// An aborted apply is only logged; otherwise the progress display stops as failed and
			// the message is shown.
			if (!arg.Aborted)
			{
				ProgressEventArgs ag= new ProgressEventArgs(ProcessAction.Stop);				
				ag.StopSuccess= false;
				
				SendProgressEvent(ag);

				if (arg.ShowException)
				{
					MsgBox.ShowException(VisiblePage, Settings.SaveExceptionString, subWindowCaption, arg.Message);
				}
				else
				{
					MsgBox.ShowError(VisiblePage, arg.Message, subWindowCaption);
				}
			}			
			WriteLog(arg.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);
		}

		/// <summary>
		/// Also called directly on the UI thread by ApplyChanges when nothing changed.
		/// </summary>
		private void m_Alert_OnApplySuccessful(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyResult arg)
		{
			if (this.VisiblePage.InvokeRequired)
			{
				this.VisiblePage.Invoke(new Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyHandler(m_Alert_OnApplySuccessful_InMainThread), new object[] {arg});
			}
			else
			{
				m_Alert_OnApplySuccessful_InMainThread(arg);
			}
		}
		private void m_Alert_OnApplySuccessful_InMainThread(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ApplyResult arg)
		{
			// OKHandler passes false, so a save started by OK always stops the progress display
			// here.
			if (arg.Operation == CurrentThreadOperation.Updating)
			{
				if (!m_ChangingAlert)
				{
					ProgressEventArgs ag= new ProgressEventArgs(ProcessAction.Stop);				
					ag.StopSuccess= true;
					SendProgressEvent(ag);
				}
			}

			
			{
				if (arg.Operation == CurrentThreadOperation.Updating)
				{
					if (NewAlert)
					{
						// A new alert reports Create with the model's name and ID.
						OnSomeActionHappened(this, new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Create, Quest.JobManagement.Events.SQLServerObjects.Alert, m_Alert.Name, m_Alert.ID));
					}
					else
					{
						ActionEventArgs args;
						// A name different from the one loaded reports a Rename carrying the old
						// name. Otherwise the change is reported as a Modify.
						if (m_InitialName != m_Alert.Name)
						{
							args= new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Rename, Quest.JobManagement.Events.SQLServerObjects.Alert, m_Alert.Name, m_Alert.ID);
							args.OldName= m_InitialName;
						}
						else
						{
							args= new ActionEventArgs(Quest.JobManagement.Events.SQLServerObjectAction.Modify, Quest.JobManagement.Events.SQLServerObjects.Alert, m_Alert.Name, m_Alert.ID);
						}

						OnSomeActionHappened(this, args);
					}
				}
			}

			// Both a completed save and a save with nothing to do ask the host to close the
			// window.
			if (	(arg.Operation == CurrentThreadOperation.Updating) ||
					(arg.Operation == CurrentThreadOperation.Nothing) 	)
			{
				OnWantToQuit(new EventArgs());
			}

		}

		/// <summary>
		/// Forwards the worker's progress positions to the host.
		/// </summary>
		private void m_Alert_OnUpdateProgress(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ProgressBarMoveEventArgs e)
		{
			SendProgressEvent(new ProgressEventArgs(ProcessAction.SetProgress, e.CurPos));
		}

		private string GetMessage(string key)
		{
			return Settings.Resource.AlertPropertiesLog.GetResString(key);
		}

		private void WriteLog(string message, Quest.DBAdmin.Common.Sys.SeverityLevels level)
		{
			Settings.Logger.Write(message, level, Settings.AlertPropertiesUnitName);
		}

		/// <summary>
		/// Replaces any buttons with a single drop-down arrow.
		/// </summary>
		private void AddButtonsToComboBox(ComboBoxEdit ComboEditor)
		{
			ComboEditor.Properties.Buttons.Clear();
			ComboEditor.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
		}

		private void SendProgressEvent(ProgressEventArgs ag)
		{
			OnProcessWork(ag);
		}

		public string Caption
		{
			get
			{
				return m_Caption;
			}
		}

		public PropertiesControlPage[] Pages
		{
			get
			{
				return m_pages;
			}
		}		

		/// <summary>
		/// This control supplies no extra control panel.
		/// </summary>
		public Panel ControlPanel
		{
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Page 3 and the initial -1 both map to the History topic.
		/// </summary>
		public HelpTopics HelpTopic
		{
			get
			{
				if (this.CurrentPage == 0)
				{
					return HelpTopics.AlertProperties_General;
				}
				else if (this.CurrentPage == 1)
				{
					return HelpTopics.AlertProperties_Response;
				}
				else if (this.CurrentPage == 2)
				{
					return HelpTopics.AlertProperties_Options;
				}
				else 
				{
					return HelpTopics.AlertProperties_History;
				}
			}
		}

		/// <summary>
		/// Parent for message boxes and target for Invoke; before the first page change, -1 returns
		/// pnlHistory.
		/// </summary>
		private Panel VisiblePage
		{
			get
			{
				if (CurrentPage == 0)
				{
					return this.pnlGeneral;
				}
				else if (CurrentPage == 1)
				{
					return this.pnlResponse;
				}
				else if (CurrentPage == 2)
				{
					return this.pnlOptions;
				}
				else
				{
					return this.pnlHistory;
				}
			}
		}
		
		/// <summary>
		/// Reads from the model, so after SetNewPropertiesInAlert it returns the edited, trimmed
		/// name.
		/// </summary>
		public string AlertName
		{
			get
			{
				return m_Alert.Name;
			}
		}

		public bool AlertEnabled
		{
			get
			{
				return m_Alert.Enabled;
			}
		}

		/// <summary>
		/// Returns the display text of the type combo, not its index.
		/// </summary>
		public string AlertType
		{
			get
			{
				return this.comboType.Text;
			}
		}

		public int AlertID
		{
			get
			{
				return m_Alert.ID;
			}
		}

		public SqlConnection Connection
		{
			get
			{
				return con;
			}
		}



		/// <summary>
		/// by this event page change will be handled
		/// </summary>
		public event SelectPageEventHandler ChangeSelectedPage;

		/// <summary>
		/// by this event nect page is set
		/// </summary>
		public event SelectPageEventHandler DisablePage;

		/// <summary>
		/// by this event nect page is set
		/// </summary>
		public event SelectPageEventHandler EnablePage;

		/// <summary>
		/// Gets is help avaible for current configulrations.
		/// </summary>
		public bool IsHelpAvailable
		{
			// Help availability comes from a static switch shared by every instance.
			get
			{
				return ShowHelp;
			}			
		}

		public event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;

		/// <summary>
		/// by this event form will be renamed
		/// </summary>
		public event EventHandler RenameForm;

		/// <summary>
		/// Public way to raise RenameForm; the internal reloads raise the event directly.
		/// </summary>
		public void OnRenameForm(EventArgs e)
		{
			if (RenameForm != null)
			{
				RenameForm(this, e);
			}
		}

		public event ProcessEventHandler ProcessWork;

		/// <summary>
		/// ProcessWork carries start, progress and stop notices to the host.
		/// </summary>
		private void OnProcessWork(ProgressEventArgs e)
		{
			if (this.ProcessWork != null)
			{
				ProcessWork(e);
			}
		}

		// Stop must stop long operation
		public void StopHandler(object sender, EventArgs e)
		{
			WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("ThreadStopped"), Quest.DBAdmin.Common.Sys.SeverityLevels.Warning);

			// A suspended thread is resumed before Abort so that the abort can be delivered; one
			// blocked in a server call is only SuspendRequested.
			if ((applyThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
			{
				applyThread.Resume();
			}

			// Abort ends ApplyingChanges on the worker; if the model then reports an error flagged
			// Aborted, m_Alert_OnApplyError_InMainThread only logs it.
			applyThread.Abort();
			MsgBox.ShowThreadAbortedWarning(VisiblePage, subWindowCaption);
			
		}
        
		/// <summary>
		/// by this function will be handled click to OK button
		/// </summary>
		public void OKHandler(object sender, EventArgs e)
		{
			// OK saves without keeping the progress display running, so a successful save closes
			// the window.
			WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("ButtonOKclick"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);
			ApplyChanges(false);			
		}
		/// <summary>
		/// by this function will be handled click to Cansel button
		/// </summary>
		public void CancelHandler(object sender, EventArgs e)
		{
			// Cancel only writes the close log entry; nothing is saved.
			Settings.LoggerWriteCloseComponentString(Settings.AlertPropertiesUnitName);
		}
        

		/// <summary>
		/// Function must refresh data
		/// </summary>
		public void RefreshHandler(object sender, EventArgs e)
		{
			RefreshAlert();
		}

		
		/// <summary>
		/// this function must begin the process
		/// </summary>
		public void ResumeProcessHandler(object sender, EventArgs e)
		{
			// Continues the worker thread paused by SuspendProcessHandler.
			this.applyThread.Resume();
		}

		/// <summary>
		///  this function must block process
		/// </summary>
		public void SuspendProcessHandler(object sender, EventArgs e)
		{
			// Pauses the worker thread running the save; StopHandler resumes a suspended thread
			// before aborting it.
			this.applyThread.Suspend();
		}

		/// <summary>
		/// this function must handle situation when page tab is selected
		/// </summary>
		public void BeforePageChangedHandler(object sender, PageChangesEventArgs e)
		{
			// Records the target page before the switch, which VisiblePage and HelpTopic read.
			CurrentPage= e.WantedPageNumber;
		}

		/// <summary>
		/// Refresh and Script are always offered; Help only when ShowHelp is on.
		/// </summary>
		public ToolBarButtons GetButtonStatus()
		{
			if (ShowHelp)
			{
				return ToolBarButtons.Refresh | ToolBarButtons.Script | ToolBarButtons.Help;
			}
			else
			{
				return ToolBarButtons.Refresh | ToolBarButtons.Script;
			}
		}

		public void AfterPageChangedHandler(object sender, EventArgs e)
		{
			// The first page change puts focus in the name box; later changes leave focus alone.
			if (FirstAfterPageChangedHandler)
			{
				pnlGeneral.Focus();
				edName.Focus();
				FirstAfterPageChangedHandler = false;
			}
		}

		
		/// <summary>
		/// Function must return string script 
		/// </summary>
		public string GenerateScript(bool SilentMode)
		{
			// Copies the editor values into the model first, then applies the same checks as
			// ApplyChanges and returns the model's script. Any failure stops the progress display,
			// shows the message unless SilentMode is set, and returns an empty string. Because the
			// copy comes first, edited values reach the model even when a check fails.
			WriteLog(GetMessage("GeneratingScript"), Quest.DBAdmin.Common.Sys.SeverityLevels.Debug);
			string str= null;
			SetNewPropertiesInAlert();

			ProgressEventArgs ag= new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgScript"), false, new TimeSpan(0,0,1));			
			SendProgressEvent(ag);
			try
			{
				if (comboType.SelectedIndex == 0)
				{
					if (cbErrorNumber.Checked)
					{
						bool ErrorNumbererror= false;
						if (editErrorNumber.Text.Trim() == string.Empty)
						{
							ErrorNumbererror= true;
						}
						try
						{
							Int32.Parse(editErrorNumber.Text.Trim());
						}
						catch
						{
							ErrorNumbererror= true;
						}
						if (ErrorNumbererror)
						{
							// The number that SetNewPropertiesInAlert stored as 0 is rejected
							// here, before any script is generated.
							throw new PLException(Settings.Resource.AlertProperties.GetResString("ErrorNumberNotSpecified"), false);
						}
					}
				}
				else if (comboType.SelectedIndex == 1)
				{
					try
					{
						int.Parse(this.editValue.Text);
					}
					catch
					{
						throw new PLException(Settings.Resource.AlertProperties.GetResString("PerfomanceValueNotSpecified"), false);
					}
				}

				str = m_Alert.GenerateScript();

				ag.Action = ProcessAction.Stop;
				ag.StopSuccess= true;
				SendProgressEvent(ag);
			}
			catch (Exception ex)
			{
				ag.Action = ProcessAction.Stop;
				ag.StopSuccess= false;
				SendProgressEvent(ag);
				if (!SilentMode)
				{
					MsgBox.ShowError(VisiblePage, ex.Message, subWindowCaption);
				}
				return string.Empty;
			}
			return str;
		}



		/// <summary>
		/// The enable states of the dependent editors come from the check boxes, so they are
		/// derived again whenever the General panel's own state changes.
		/// </summary>
		private void pnlGeneral_EnabledChanged(object sender, EventArgs e)
		{
			cbErrorNumber_CheckedChanged(this, new EventArgs());
			cbMessageContains_CheckedChanged(this, new EventArgs());
		}

		#region ================= Form work functions =============================
		/// <summary>
		/// Raises the page events only when the host has subscribed.
		/// </summary>
		private void OnDisablePage(SelectPageEventArgs e)
		{    
			if (DisablePage != null)
			{
				DisablePage(e);
			}
		}
     
		private void OnEnablePage(SelectPageEventArgs e)
		{        
			if (this.EnablePage != null)
			{
				EnablePage(e);
			}
		}
		#endregion

		/// <summary>
		/// Enabling the panel again restores the states the check boxes dictate; disabling it also
		/// turns off grid editing through the shared repository item.
		/// </summary>
		private void pnlResponse_EnabledChanged(object sender, EventArgs e)
		{
			if (pnlResponse.Enabled)
			{
				checkNotifyOperators_CheckedChanged(this, new EventArgs());
				checkExecuteJob_CheckedChanged(this, new EventArgs());
			}
			else
			{
				StyleFormatter.Disable(gridOperators);				
				this.m_repOperatorCheck.Enabled = false;
			}
		}


		private void OnSomeActionHappened(object sender, ActionEventArgs e)
		{
			if (SomeActionHappened != null)
			{
				SomeActionHappened(sender, e);
			}
		}
		
		/// <summary>
		/// not used.
		/// </summary>
		public void ChangeDatabase(object sender, string NewDatabase)
		{
		}

		public event EventHandler WantToQuit;
		/// <summary>
		/// Writes the close log entry only when a host listens, then asks that host to close this
		/// control.
		/// </summary>
		protected void OnWantToQuit(EventArgs e)
		{
			if (WantToQuit != null)
			{
				Settings.LoggerWriteCloseComponentString(Settings.AlertPropertiesUnitName);
				WantToQuit(this, e);
			}
		}

		/// <summary>
		/// Shared by every instance of this control.
		/// </summary>
		private static bool showHelp= true;
		public static bool ShowHelp
		{
			get 
			{
				return showHelp;
			}
			set 
			{
				showHelp= value;
			}
		}

		/// <summary>
		/// Shows the event panel for index 0 or the performance panel for index 1 at the same
		/// place, and hides the other. Any other index is logged and hides both panels.
		/// </summary>
		private void comboType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Panel tmpPanel= null;

			if (this.comboType.SelectedIndex == 0)
			{
				tmpPanel= pnlGeneralEventAlert;
			}
			else if (this.comboType.SelectedIndex == 1)
			{
				tmpPanel= pnlPerformanceCondition;
			}

			if (!((this.comboType.SelectedIndex == 0) ||
				(this.comboType.SelectedIndex == 1)))
			{
				WriteLog(GetMessage("UnknownPanelIndex") + " " + this.comboType.SelectedIndex.ToString(), Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
			}

			if (tmpPanel != null)
			{
				tmpPanel.Location = new Point(10,65);
				tmpPanel.Width= pnlGeneral.ClientRectangle.Width - 10;
				// The height uses the event panel's top, which both panels share at 65 once
				// placed.
				tmpPanel.Height= pnlGeneral.ClientRectangle.Height - pnlGeneralEventAlert.Location.Y;
				tmpPanel.Anchor= AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				tmpPanel.Visible= true;
			}

			if (pnlGeneralEventAlert != tmpPanel)
			{
				pnlGeneralEventAlert.Visible= false;
			}

			if (pnlPerformanceCondition != tmpPanel)
			{
				this.pnlPerformanceCondition.Visible= false;
			}
		}

		/// <summary>
		/// Opens the error-message search, preselected with the typed number, or with -1 when the
		/// box is empty or cannot be parsed; a returned 0 leaves the text unchanged.
		/// </summary>
		private void btnSelectErrorNumber_Click(object sender, EventArgs e)
		{			
			int SelectedMessage= -1;
			if (editErrorNumber.Text != string.Empty)
			{
				try
				{
					SelectedMessage= int.Parse(editErrorNumber.Text);
				}
				catch {}
			}

			frmSearchErrorMessage frm= new frmSearchErrorMessage(con, SelectedMessage);
			if (frm.ShowDialog(VisiblePage) == DialogResult.OK)
			{
				if (frm.SelectedMessageNumber !=0)
				{
					editErrorNumber.Text= frm.SelectedMessageNumber.ToString();
				}
			}
		}

		/// <summary>
		/// Error-number mode enables the number box and the search button and disables severity;
		/// severity mode does the reverse.
		/// </summary>
		private void cbErrorNumber_CheckedChanged(object sender, System.EventArgs e)
		{
			editErrorNumber.Enabled=  cbErrorNumber.Checked;
			btnSelectErrorNumber.Enabled = cbErrorNumber.Checked;

			comboSeverity.Enabled= !cbErrorNumber.Checked;
		}

		private void cbMessageContains_CheckedChanged(object sender, System.EventArgs e)
		{
			editMessageContains.Enabled= cbMessageContains.Checked;
		}

		/// <summary>
		/// Skipped in job-bound mode; otherwise View job also needs at least one job in the list.
		/// </summary>
		private void checkExecuteJob_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!DisableJobChange)
			{
				comboExecuteJob.Enabled= checkExecuteJob.Checked;
				btnNewJob.Enabled= checkExecuteJob.Checked;

				btnViewJob.Enabled = checkExecuteJob.Checked && (comboExecuteJob.Properties.Items.Count > 0);
			}
		}

		/// <summary>
		/// Grid editing and New operator follow the check box. View operator also needs at least
		/// one row, and MyInit's first call, made before m_Alert exists, always disables it.
		/// </summary>
		private void checkNotifyOperators_CheckedChanged(object sender, System.EventArgs e)
		{
			if (checkNotifyOperators.Checked)
			{
				m_repOperatorCheck.Enabled = true;				
				StyleFormatter.Enable(gridOperators);
			}
			else
			{
				StyleFormatter.Disable(gridOperators);				
				this.m_repOperatorCheck.Enabled = false;
			}
			btnNewOperator.Enabled= checkNotifyOperators.Checked;

			if ((m_Alert == null) || (m_Alert.OperatorNotify == null))
			{
				btnViewOperator.Enabled = false;
				return;
			}

			if (m_Alert.OperatorNotify.Count == 0)
			{
				btnViewOperator.Enabled= false;
			}
			else
			{
				btnViewOperator.Enabled = checkNotifyOperators.Checked;
			}
		}

		private void viewOperators_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			// Columns are matched by field name, so reordering them does not change which flag a
			// click sets. The name column is read-only.
			if (e.Column.FieldName != "Name")
			{
				// The new flag is written to the row object directly and the grid is refreshed, so
				// the model holds the value before the cell commits.
				SendAlertTo row= (SendAlertTo)viewOperators.GetRow(e.RowHandle);
				bool value= (bool)e.Value;
				viewOperators.BeginUpdate();

				if (e.Column.FieldName == "Email")
				{
					row.Email= value;
				}
				if (e.Column.FieldName == "NetAddress")
				{
					row.NetAddress= value;
				}
				if (e.Column.FieldName == "Pager")
				{
					row.Pager= value;
				}
				viewOperators.EndUpdate();				
				gridOperators.RefreshDataSource();
			}
		}

		/// <summary>
		/// Opens the new-operator dialog modally. While it is open, m_ViewOPCtl is set so
		/// ctl_SomeActionHappened can read the operator's notify flags for this alert; the field is
		/// cleared afterwards.
		/// </summary>
		private void btnNewOperator_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_ViewOPCtl = new OperatorPropertiesControl(con, string.Empty, true, false);

				m_ViewOPCtl.SomeActionHappened +=new Quest.JobManagement.Events.SomeActionHandler(ctl_SomeActionHappened);		
				SqlNSADOForm frm= new SqlNSADOForm(m_ViewOPCtl);
				frm.ShowDialog(pnlGeneral);
				m_ViewOPCtl.SomeActionHappened -= new Quest.JobManagement.Events.SomeActionHandler(ctl_SomeActionHappened);

				m_ViewOPCtl= null;

			}
			catch (Exception ex)
			{
				OnProcessWork(new ProgressEventArgs(ProcessAction.Stop, false));
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
				return;
			}			
		}

		/// <summary>
		/// Opens the focused operator's properties; does nothing when the grid is disabled or
		/// unbound, or when no row is focused (handle int.MinValue).
		/// </summary>
		private void btnViewOperator_Click(object sender, System.EventArgs e)
		{
			try
			{
				if (gridOperators.Enabled)
				{
					if ((gridOperators.DataSource != null) &&
						(viewOperators.FocusedRowHandle != int.MinValue))
					{
						string opName= ((SendAlertTo)viewOperators.GetRow(viewOperators.FocusedRowHandle)).Name;

						m_ViewOPCtl = new OperatorPropertiesControl(con, opName, false, false);

						m_ViewOPCtl.SomeActionHappened +=new Quest.JobManagement.Events.SomeActionHandler(ctl_SomeActionHappened);
					
						SqlNSADOForm frm= new SqlNSADOForm(m_ViewOPCtl);
						frm.ShowDialog(pnlGeneral);
						m_ViewOPCtl.SomeActionHappened -= new Quest.JobManagement.Events.SomeActionHandler(ctl_SomeActionHappened);
						m_ViewOPCtl= null;
					}
				}
			}
			catch (Exception ex)
			{
				OnProcessWork(new ProgressEventArgs(ProcessAction.Stop, false));
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
				return;
			}
		}


		/// <summary>
		/// Applies an operator dialog's action to the grid: Modify or Rename updates the focused
		/// row's name, and any other action adds a new row. The row's initial flags are then read
		/// from the dialog for this alert's loaded name, and the event is passed on to this
		/// control's listeners.
		/// </summary>
		private void ctl_SomeActionHappened(object sender, ActionEventArgs e)
		{
			SendAlertTo item;

			// update item
			if ((e.Action == Quest.JobManagement.Events.SQLServerObjectAction.Modify) ||
				(e.Action == Quest.JobManagement.Events.SQLServerObjectAction.Rename) )
			{
				// Modify and Rename apply to the focused row, because the dialog that raised this
				// event was opened for the focused operator.
				item= (SendAlertTo)viewOperators.GetRow(viewOperators.FocusedRowHandle);
				if (e.Object.Name != e.OldName)
				{
					item.Name= e.Object.Name;
				}
			}
			else
			{ // add item
				item = new SendAlertTo(e.Object.Name);
				m_Alert.OperatorNotify.Add(item);
				// When the first row is added to an empty list, the grid is bound again from null
				// so the row appears; binding errors are ignored.
				if (m_Alert.OperatorNotify.Count == 1)
				{
					try
					{gridOperators.DataSource = null;} catch {}
					try
					{gridOperators.DataSource = m_Alert.OperatorNotify;} catch {}
				}
			}

			// Depends on m_ViewOPCtl, which is set only while an operator dialog is open.
			Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType statuses = m_ViewOPCtl.GetNotifyTypeOfAlert(this.m_InitialName);
			item.InitialEmail= ((statuses & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Email) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Email);
			item.InitialNet = ((statuses & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.NetSend) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.NetSend);
			item.InitialPager= ((statuses & Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Pager) == Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.OperatorNotifyType.Pager);

			gridOperators.RefreshDataSource();
			checkNotifyOperators_CheckedChanged(this, EventArgs.Empty);
			OnSomeActionHappened(sender, e);
		}

		private void gridOperators_DoubleClick(object sender, EventArgs e)
		{
			// Double-clicks outside a data row, which give a negative handle, are ignored.
			DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo info= viewOperators.CalcHitInfo(gridOperators.PointToClient(Control.MousePosition));

			// if double click not on the real node
			if (info.RowHandle < 0)
			{
				return;
			}

			btnViewOperator_Click(sender, e);
		}

		/// <summary>
		/// When seconds wrap from 59 to 0, a minute is added unless the minutes are already at 720;
		/// for example, 4:59 stepped up becomes 5:00.
		/// </summary>
		private void spinDelaySeconds_LoopMaxToMin(EventArgs e)
		{
			if (this.spinDelayMinutes.Value != spinDelayMinutes.Properties.MaxValue)
			{
				spinDelayMinutes.Value++;
			}
		}
    
		/// <summary>
		/// When seconds wrap from 0 to 59, a minute is taken away unless the minutes are 0; for
		/// example, 5:00 stepped down becomes 4:59.
		/// </summary>
		private void spinDelaySeconds_LoopMinToMax(EventArgs e)
		{
			if (this.spinDelayMinutes.Value != 0)
			{
				spinDelayMinutes.Value--;
			}
		}

		/// <summary>
		/// Only sets the ResetCounter flag on the model and shows 0 since now in the label; the
		/// stored count is not read again here.
		/// </summary>
		private void btnResetCounter_Click(object sender, EventArgs e)
		{
			m_Alert.ResetCounter = true;
			lblOccurenceNumberValue.Text= "0 (" + Settings.Resource.AlertProperties.GetResString("Since") + " " + DateTimeFormat.DateTimeToString(DateTime.Now, Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.DateFormat.Detailed) + ")";
		}

		/// <summary>
		/// Lists the distinct counters of the selected object. Quotes in the name are doubled for
		/// the DataTable filter, so a'b becomes a''b. Sorting by counter_name places equal names
		/// next to each other, so the adjacent-duplicate check removes every repeat.
		/// </summary>
		private void comboObject_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string filter= "object_name= '" + this.comboObject.Text.Replace("'", "''") + "'";
			string strName= string.Empty;
			this.comboCounter.Properties.Items.Clear();
			foreach(DataRow row in m_Alert.PerformanceNames.Select(filter, "counter_name"))
			{
				string tmpName= ((string)row["counter_name"]).Trim();
				if (strName != tmpName)
				{
					strName = tmpName;
					this.comboCounter.Properties.Items.Add(strName);
				}
			}			
				
			// Selecting the first counter triggers the instance refresh.
			if (comboCounter.Properties.Items.Count > 0)
			{
				comboCounter.SelectedIndex= 0;
			}
		}

		private void comboCounter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Filters on both object and counter with quotes doubled; rows come back sorted by
			// instance name.
			string expr= "object_name= '" + this.comboObject.Text.Replace("'", "''") + "' AND counter_name = '" + this.comboCounter.Text.Replace("'", "''") + "'";
			this.comboInstance.Properties.Items.Clear();
			foreach(DataRow row in m_Alert.PerformanceNames.Select(expr, "instance_name"))
			{
				string tmpName= ((string)row["instance_name"]).Trim();
				if (tmpName != string.Empty)
				{
					comboInstance.Properties.Items.Add(tmpName);
				}
			}
			// With no non-empty instances, the instance box is cleared and disabled, and the saved
			// condition gets an empty instance segment.
			if (comboInstance.Properties.Items.Count > 0)
			{
				this.comboInstance.Enabled = true;
				comboInstance.SelectedIndex = 0;
			}
			else
			{
				comboInstance.Text = string.Empty;
				comboInstance.Enabled = false;
			}
		}

		/// <summary>
		/// Opens the selected job's properties modally; if the dialog reported a create or a
		/// rename, the job combo is rebuilt afterwards.
		/// </summary>
		private void btnViewJob_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_SomeActionHappened= false;
				if (comboExecuteJob.SelectedIndex >= 0)
				{
					string jobName= comboExecuteJob.Text;

					m_Jobcontrol = new JobControl(con, jobName, false, false);

					m_Jobcontrol.SomeActionHappened +=new Quest.JobManagement.Events.SomeActionHandler(m_Jobcontrol_SomeActionHappened);
					
					SqlNSADOForm frm= new SqlNSADOForm(m_Jobcontrol);
					frm.ShowDialog(pnlGeneral);
					m_Jobcontrol.SomeActionHappened -= new Quest.JobManagement.Events.SomeActionHandler(m_Jobcontrol_SomeActionHappened);
					m_Jobcontrol= null;
				}

				if (m_SomeActionHappened)
				{
					UpdateJobCombo();					
				}
			}
			catch (Exception ex)
			{
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// Records only Rename and Create for UpdateJobCombo; every action is still forwarded to
		/// this control's listeners.
		/// </summary>
		private void m_Jobcontrol_SomeActionHappened(object sender, ActionEventArgs e)
		{
			try
			{
				if (e.Action == Quest.JobManagement.Events.SQLServerObjectAction.Rename)
				{
					m_SomeActionHappened= true;
					m_AddOrUpdate= false;
					m_NewName= e.Object.Name;
					m_OldName= e.OldName;
				}
				else
					if (e.Action == Quest.JobManagement.Events.SQLServerObjectAction.Create)
				{
					m_SomeActionHappened= true;					
					m_AddOrUpdate= true;
					m_NewName= e.Object.Name;
					m_OldName= string.Empty;					
				}

				OnSomeActionHappened(sender, e);
			}
			catch (Exception ex)
			{
				WriteLog(Settings.Resource.AlertPropertiesLog.GetResString("ErrorDuringSendingJobEvent"), Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// Opens an empty job dialog; a created or renamed job is put into the list, and View job
		/// is enabled when the list has items.
		/// </summary>
		private void btnNewJob_Click(object sender, System.EventArgs e)
		{
			try
			{
				m_SomeActionHappened= false;
				m_Jobcontrol = new JobControl(con, string.Empty, false, true);

				m_Jobcontrol.SomeActionHappened +=new Quest.JobManagement.Events.SomeActionHandler(m_Jobcontrol_SomeActionHappened);
				
				SqlNSADOForm frm= new SqlNSADOForm(m_Jobcontrol);
				frm.ShowDialog(pnlGeneral);
				m_Jobcontrol.SomeActionHappened -= new Quest.JobManagement.Events.SomeActionHandler(m_Jobcontrol_SomeActionHappened);
				m_Jobcontrol= null;

				if (m_SomeActionHappened)
				{
					UpdateJobCombo();
					if (comboExecuteJob.Properties.Items.Count > 0)
					{
						this.btnViewJob.Enabled= true;
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog(ex.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error);
				MsgBox.ShowException(VisiblePage, ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// A create adds the new name, sorts the list again and selects the name; a rename replaces
		/// each entry equal to the old name, sorts and selects the new name. The model's job list
		/// is edited in place as well as the combo.
		/// </summary>
		private void UpdateJobCombo()
		{
			if (m_AddOrUpdate)
			{
				this.comboExecuteJob.Properties.BeginUpdate();
				comboExecuteJob.Properties.Items.Clear();
				this.m_Alert.JobList.Add(m_NewName);
				this.m_Alert.JobList.Sort();
				foreach (string jobName in m_Alert.JobList)
				{
					comboExecuteJob.Properties.Items.Add(jobName);
				}
				comboExecuteJob.Properties.EndUpdate();				
				comboExecuteJob.SelectedIndex = this.comboExecuteJob.Properties.Items.IndexOf(m_NewName);
			}
			else
			{
				for(int i=0; i<m_Alert.JobList.Count;i++)
				{
					// Every matching entry is replaced, so all duplicates of the old name take the
					// new one.
					if((string)m_Alert.JobList[i] == m_OldName)
					{
						this.m_Alert.JobList[i]= m_NewName;
					}
				}
				this.m_Alert.JobList.Sort();
				this.comboExecuteJob.Properties.BeginUpdate();
				comboExecuteJob.Properties.Items.Clear();
				foreach (string jobName in m_Alert.JobList)
				{
					comboExecuteJob.Properties.Items.Add(jobName);
				}
				comboExecuteJob.Properties.EndUpdate();				
				comboExecuteJob.SelectedIndex = this.comboExecuteJob.Properties.Items.IndexOf(m_NewName);
			}

		}

		/// <summary>
		/// Walks the control tree depth first. A control whose Tag contains "Localizable" gets its
		/// Text from the resource keyed by its Name; for example, lblName reads the key lblName.
		/// </summary>
		private void LocalizeRec(Control ctl)
		{
			if ((ctl.Tag != null) && (ctl.Tag.ToString().IndexOf("Localizable") != -1 ))
			{
				ctl.Text = Settings.Resource.AlertProperties.GetResString(ctl.Name);
			}

			foreach (Control tmp in ctl.Controls)
			{
				LocalizeRec(tmp);
			}
		}
	}
}
