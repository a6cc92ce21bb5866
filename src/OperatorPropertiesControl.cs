/*
 * Edits one operator record held in an OperatorProperties model (name, e-mail, net send and pager
 * addresses, enabled flag, per-day pager schedule and per-alert notification flags) and shows it
 * as General, Notifications and, for existing operators, History pages for a host that drives it
 * through the IPageAbleADOControl handlers. A constructor runs InitializeComponent and then
 * MyInit, which builds the model, grid columns and pages, and FirstDataLoad copies the model into
 * the controls. From then on most edit handlers write straight back into m_operprop, while the day
 * grid's rows live in WorkingDays and are folded into PagerDays only by SaveProperties or the
 * schedule radio handler. OKHandler saves on a background thread, and the model's events come back
 * through Invoke on the visible page, where they raise SomeActionHappened and WantToQuit. The
 * field applyThread is shared by saving and the net send test, and the Stop, Suspend and Resume
 * handlers act on whichever of them was started last.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.OperatorProperties.Resources;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement.Events;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;



namespace Quest.DBAdmin.MsSql.SqlNsJM.UI {
 /// <summary>
 /// Exposes Caption, Pages, HelpTopic and toolbar state to a host, and receives OK, Cancel,
 /// Refresh, Stop, Suspend, Resume and page-change calls from it; results go back through the
 /// ProcessWork, SomeActionHappened, WantToQuit and page events.
 /// </summary>
 public class OperatorPropertiesControl : UserControl, IPageAbleADOControl {
  private Panel pnlGeneral;
  private Label lblSchedule;
  private CheckEdit rbDuringTimes;
  private CheckEdit rbAlwaysActive;
  private Label lblPager;
  private Label lblNetSendAdd;
  private Label lblEmail;
  private Label bevel;
  private Label lblNotificationOptions;
  private Label lblName;
  private TextEdit tbName;
  private TextEdit tbEmail;
  private TextEdit tbNetAddress;
  private TextEdit tbPager;
  private CheckEdit cbEnabled;
  private Panel pnlHistory;
  private Label lblLastEmail;
  private Label lblHistorytab1;
  private Label lblLastPager;
  private Label lblLastNet;
  private Label lblHistorytab3;
  private Label lblHistorytab4;
  private Label lblHistorytab2;
  private GridControl gridDays;
  private SimpleButton btnTestMail;
  private SimpleButton btnTestNetAddress;
  private SimpleButton btnTestPager;
  private SimpleButton btnSelectMail;
  private SimpleButton btnSelectPager;
  private DevExpress.XtraGrid.Views.Grid.GridView gridAlertsView;
  private Label lblAlertList;
  private Panel panel2;
  private Label lblViewNot;
  private CheckEdit rbJobs;
  private CheckEdit rbAlerts;
  private Panel pnlNotifications;
  private RepositoryItemTimeEdit m_repTimeBeginEdit;
  private RepositoryItemTimeEdit m_repTimeFinishEdit;
  private RepositoryItemCheckEdit m_repCheck;
  private GroupBox gbPagerSchedule;
  private GridControl gridAlerts;
  private GridView gridDaysView;
  private DevExpress.XtraGrid.Views.Grid.GridView gridJobsView;
  /// <summary>
  /// Model being edited; text and check handlers write into it as the user types, and
  /// ApplyingChanges, GenerateScript and ReloadOperator all run against this one instance.
  /// </summary>
  private Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties.OperatorProperties m_operprop;
  /// <summary>
  /// Holds the last started background thread, either the save or the net send test; it stays null
  /// until one of them starts.
  /// </summary>
  private Thread applyThread;
  /// <summary>
  /// One row per day bound to gridDays: index 0 is Sunday, 1 to 5 Monday to Friday, 6 Saturday;
  /// sorting is switched off on gridDaysView so a row handle equals the array index.
  /// </summary>
  private DayWorkingPeriod[] WorkingDays = new DayWorkingPeriod[7];
  /// <summary>
  /// Three pages for an existing operator and two for a new one, which has no History page.
  /// </summary>
  private PropertiesControlPage[] m_pages=null;
  private SqlConnection con;
  private NetSend m_NetSend = new NetSend();
  private string m_Caption;
  private string m_captionEnd;
  private string subWindowCaption;
  /// <summary>
  /// Stays -1 until BeforePageChangedHandler runs; 0 means General, 1 Notifications, and every
  /// other value, -1 included, is treated as History by HelpTopic and VisiblePage.
  /// </summary>
  private int CurrentPage=-1;
  /// <summary>
  /// Set on each ApplyChanges call; when true, a successful save does not send the progress Stop
  /// event.
  /// </summary>
  private bool m_ChangingOperator;
  private bool NewOperator;
  /// <summary>
  /// Trimmed name given for a new operator; it is written back into the model after every load or
  /// reload, because loading replaces m_operprop.Name.
  /// </summary>
  private string NameForNewlyCreatedOperator = string.Empty;
  /// <summary>
  /// Name as loaded from the server; after a save it is compared with the current name to choose
  /// between a Rename and a Modify action.
  /// </summary>
  private string m_InitialName;
  /// <summary>
  /// One checkbox editor shared by the E-mail, Net send and Pager columns of the alerts grid, so
  /// enabling or disabling it affects all three at once.
  /// </summary>
  private RepositoryItemCheckEdit m_repAlertCheck = new RepositoryItemCheckEdit();
  /// <summary>
  /// OperatorName is passed to the model as the lookup name; for a new operator it also becomes the
  /// trimmed name the new record will carry.
  /// </summary>
  public OperatorPropertiesControl(SqlConnection connection, string OperatorName, bool IsNewOperator, bool ShowOperatorCombo) {
   // сначала разбираемся с общими компонентами
   InitializeComponent();
   // Must be set before MyInit, which branches on NewOperator for logging, page count, the name
   // override and the caption.
   NewOperator = IsNewOperator;
   MyInit(connection, true, OperatorName, -1, ShowOperatorCombo);
  }

  /// <summary>
  /// Always opens an existing operator, looked up by its numeric ID.
  /// </summary>
  public OperatorPropertiesControl(SqlConnection connection, int OperatorID, bool ShowOperatorCombo) {
   InitializeComponent();
   NewOperator = false;
   MyInit(connection, false, null, OperatorID, ShowOperatorCombo);
  }

  /// <summary>
  /// Designer-style layout; the three panels are placed side by side here, but MyInit later
  /// detaches them, docks them to fill and hands each one to a page, so these locations and sizes
  /// matter only for the controls inside them.
  /// </summary>
  private void InitializeComponent() {
    this.pnlGeneral = new Panel();
    this.gbPagerSchedule = new GroupBox();
    this.rbDuringTimes = new CheckEdit();
    this.rbAlwaysActive = new CheckEdit();
    this.gridDays = new GridControl();
    this.gridDaysView = new GridView();
    this.lblSchedule = new Label();
    this.btnTestMail = new SimpleButton();
    this.lblPager = new Label();
    this.lblNetSendAdd = new Label();
    this.lblEmail = new Label();
    this.bevel = new Label();
    this.lblNotificationOptions = new Label();
    this.lblName = new Label();
    this.tbName = new TextEdit();
    this.tbEmail = new TextEdit();
    this.tbNetAddress = new TextEdit();
    this.tbPager = new TextEdit();
    this.cbEnabled = new CheckEdit();
    this.btnSelectMail = new SimpleButton();
    this.btnSelectPager = new SimpleButton();
    this.btnTestNetAddress = new SimpleButton();
    this.btnTestPager = new SimpleButton();
    this.pnlHistory = new Panel();
    this.lblLastEmail = new Label();
    this.lblHistorytab1 = new Label();
    this.lblLastPager = new Label();
    this.lblLastNet = new Label();
    this.lblHistorytab3 = new Label();
    this.lblHistorytab4 = new Label();
    this.lblHistorytab2 = new Label();
    this.gridAlerts = new GridControl();
    this.gridAlertsView = new DevExpress.XtraGrid.Views.Grid.GridView();
    this.lblAlertList = new Label();
    this.panel2 = new Panel();
    this.lblViewNot = new Label();
    this.rbJobs = new CheckEdit();
    this.rbAlerts = new CheckEdit();
    this.pnlNotifications = new Panel();
    this.pnlGeneral.SuspendLayout();
    this.gbPagerSchedule.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.rbDuringTimes.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.rbAlwaysActive.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridDays)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridDaysView)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbName.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbEmail.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbNetAddress.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbPager.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.cbEnabled.Properties)).BeginInit();
    this.pnlHistory.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridAlertsView)).BeginInit();
    this.panel2.SuspendLayout();
    ((System.ComponentModel.ISupportInitialize)(this.rbJobs.Properties)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.rbAlerts.Properties)).BeginInit();
    this.pnlNotifications.SuspendLayout();
    this.SuspendLayout();
    // 
    // pnlGeneral
    // 
    this.pnlGeneral.Controls.Add(this.gbPagerSchedule);
    this.pnlGeneral.Controls.Add(this.btnTestMail);
    this.pnlGeneral.Controls.Add(this.lblPager);
    this.pnlGeneral.Controls.Add(this.lblNetSendAdd);
    this.pnlGeneral.Controls.Add(this.lblEmail);
    this.pnlGeneral.Controls.Add(this.bevel);
    this.pnlGeneral.Controls.Add(this.lblNotificationOptions);
    this.pnlGeneral.Controls.Add(this.lblName);
    this.pnlGeneral.Controls.Add(this.tbName);
    this.pnlGeneral.Controls.Add(this.tbEmail);
    this.pnlGeneral.Controls.Add(this.tbNetAddress);
    this.pnlGeneral.Controls.Add(this.tbPager);
    this.pnlGeneral.Controls.Add(this.cbEnabled);
    this.pnlGeneral.Controls.Add(this.btnSelectMail);
    this.pnlGeneral.Controls.Add(this.btnSelectPager);
    this.pnlGeneral.Controls.Add(this.btnTestNetAddress);
    this.pnlGeneral.Controls.Add(this.btnTestPager);
    this.pnlGeneral.Location = new System.Drawing.Point(8, 8);
    this.pnlGeneral.Name = "pnlGeneral";
    this.pnlGeneral.Size = new System.Drawing.Size(508, 452);
    this.pnlGeneral.TabIndex = 11;
    // 
    // gbPagerSchedule
    // 
    this.gbPagerSchedule.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
    this.gbPagerSchedule.Controls.Add(this.rbDuringTimes);
    this.gbPagerSchedule.Controls.Add(this.rbAlwaysActive);
    this.gbPagerSchedule.Controls.Add(this.gridDays);
    this.gbPagerSchedule.Controls.Add(this.lblSchedule);
    this.gbPagerSchedule.Location = new System.Drawing.Point(10, 138);
    this.gbPagerSchedule.Name = "gbPagerSchedule";
    this.gbPagerSchedule.Size = new System.Drawing.Size(488, 294);
    this.gbPagerSchedule.TabIndex = 19;
    this.gbPagerSchedule.TabStop = false;
    this.gbPagerSchedule.Tag = "Localizable";
    this.gbPagerSchedule.Text = "*Pager activation schedule:";
    // 
    // rbDuringTimes
    // 
    this.rbDuringTimes.Location = new System.Drawing.Point(10, 38);
    this.rbDuringTimes.Name = "rbDuringTimes";
    this.rbDuringTimes.Size = new System.Drawing.Size(400, 19);
    this.rbDuringTimes.TabIndex = 1;
    this.rbDuringTimes.Tag = "Localizable";
    // 
    // rbAlwaysActive
    // 
    this.rbAlwaysActive.Location = new System.Drawing.Point(10, 18);
    this.rbAlwaysActive.Name = "rbAlwaysActive";
    this.rbAlwaysActive.Size = new System.Drawing.Size(404, 19);
    this.rbAlwaysActive.TabIndex = 0;
    this.rbAlwaysActive.Tag = "Localizable";
    this.rbAlwaysActive.EditValue = true;
    // 
    // gridDays
    // 
    this.gridDays.Anchor = System.Windows.Forms.AnchorStyles.Top|System.Windows.Forms.AnchorStyles.Bottom|System.Windows.Forms.AnchorStyles.Left|System.Windows.Forms.AnchorStyles.Right;
    this.gridDays.EmbeddedNavigator.Name = "";
    this.gridDays.Location = new System.Drawing.Point(10, 76);
    this.gridDays.MainView = this.gridDaysView;
    this.gridDays.Name = "gridDays";
    this.gridDays.Size = new System.Drawing.Size(378, 182);
    this.gridDays.TabIndex = 3;
    this.gridDays.ViewCollection.AddRange(new BaseView[] {
            this.gridDaysView});
    // 
    // gridDaysView
    // 
    this.gridDaysView.GridControl = this.gridDays;
    this.gridDaysView.Name = "gridDaysView";
    this.gridDaysView.OptionsCustomization.AllowSort = false;
    this.gridDaysView.LostFocus += new System.EventHandler(this.gridDaysView_LostFocus);
    // 
    // lblSchedule
    // 
    this.lblSchedule.Location = new System.Drawing.Point(10, 58);
    this.lblSchedule.Name = "lblSchedule";
    this.lblSchedule.Size = new System.Drawing.Size(340, 16);
    this.lblSchedule.TabIndex = 2;
    this.lblSchedule.Tag = "Localizable";
    this.lblSchedule.Text = "*Pager schedule";
    // 
    // btnTestMail
    // 
    this.btnTestMail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnTestMail.Location = new System.Drawing.Point(414, 60);
    this.btnTestMail.Name = "btnTestMail";
    this.btnTestMail.ShowToolTips = false;
    this.btnTestMail.Size = new System.Drawing.Size(84, 23);
    this.btnTestMail.TabIndex = 11;
    this.btnTestMail.Tag = "Localizable";
    this.btnTestMail.Text = "simpleButton1";
    this.btnTestMail.Click += new System.EventHandler(this.btnTestMail_Click);
    // 
    // lblPager
    // 
    this.lblPager.Location = new System.Drawing.Point(10, 108);
    this.lblPager.Name = "lblPager";
    this.lblPager.Size = new System.Drawing.Size(150, 20);
    this.lblPager.TabIndex = 15;
    this.lblPager.Tag = "Localizable";
    this.lblPager.Text = "*Pager e-mail name:";
    // 
    // lblNetSendAdd
    // 
    this.lblNetSendAdd.Location = new System.Drawing.Point(10, 84);
    this.lblNetSendAdd.Name = "lblNetSendAdd";
    this.lblNetSendAdd.Size = new System.Drawing.Size(150, 20);
    this.lblNetSendAdd.TabIndex = 12;
    this.lblNetSendAdd.Tag = "Localizable";
    this.lblNetSendAdd.Text = "*Net send address:";
    // 
    // lblEmail
    // 
    this.lblEmail.Location = new System.Drawing.Point(10, 60);
    this.lblEmail.Name = "lblEmail";
    this.lblEmail.Size = new System.Drawing.Size(150, 20);
    this.lblEmail.TabIndex = 8;
    this.lblEmail.Tag = "Localizable";
    this.lblEmail.Text = "*E-mail name:";
    // 
    // bevel
    // 
    this.bevel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.bevel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    this.bevel.Location = new System.Drawing.Point(128, 44);
    this.bevel.Name = "bevel";
    this.bevel.Size = new System.Drawing.Size(370, 2);
    this.bevel.TabIndex = 7;
    this.bevel.Text = "label1";
    // 
    // lblNotificationOptions
    // 
    this.lblNotificationOptions.Location = new System.Drawing.Point(10, 40);
    this.lblNotificationOptions.Name = "lblNotificationOptions";
    this.lblNotificationOptions.Size = new System.Drawing.Size(108, 16);
    this.lblNotificationOptions.TabIndex = 6;
    this.lblNotificationOptions.Tag = "Localizable";
    this.lblNotificationOptions.Text = "*Notification Options";
    // 
    // lblName
    // 
    this.lblName.Location = new System.Drawing.Point(10, 10);
    this.lblName.Name = "lblName";
    this.lblName.Size = new System.Drawing.Size(112, 19);
    this.lblName.TabIndex = 3;
    this.lblName.Tag = "Localizable";
    this.lblName.Text = "*Operator name:";
    this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
    // 
    // tbName
    // 
    this.tbName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.tbName.EditValue = "";
    this.tbName.Location = new System.Drawing.Point(128, 10);
    this.tbName.Name = "tbName";
    this.tbName.Size = new System.Drawing.Size(238, 20);
    this.tbName.TabIndex = 4;
    this.tbName.TextChanged += new System.EventHandler(this.tbName_TextChanged);
    // 
    // tbEmail
    // 
    this.tbEmail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.tbEmail.EditValue = "";
    this.tbEmail.Location = new System.Drawing.Point(164, 60);
    this.tbEmail.Name = "tbEmail";
    this.tbEmail.Size = new System.Drawing.Size(202, 20);
    this.tbEmail.TabIndex = 9;
    this.tbEmail.TextChanged += new System.EventHandler(this.tbEmail_TextChanged);
    // 
    // tbNetAddress
    // 
    this.tbNetAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.tbNetAddress.EditValue = "";
    this.tbNetAddress.Location = new System.Drawing.Point(164, 84);
    this.tbNetAddress.Name = "tbNetAddress";
    this.tbNetAddress.Size = new System.Drawing.Size(202, 20);
    this.tbNetAddress.TabIndex = 13;
    this.tbNetAddress.TextChanged += new System.EventHandler(this.tbNetAddress_TextChanged);
    // 
    // tbPager
    // 
    this.tbPager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.tbPager.EditValue = "";
    this.tbPager.Location = new System.Drawing.Point(164, 108);
    this.tbPager.Name = "tbPager";
    this.tbPager.Size = new System.Drawing.Size(202, 20);
    this.tbPager.TabIndex = 16;
    // 
    // cbEnabled
    // 
    this.cbEnabled.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.cbEnabled.Location = new System.Drawing.Point(370, 10);
    this.cbEnabled.Name = "cbEnabled";
    this.cbEnabled.Size = new System.Drawing.Size(128, 19);
    this.cbEnabled.TabIndex = 5;
    this.cbEnabled.Tag = "Localizable";
    this.cbEnabled.CheckedChanged += new System.EventHandler(this.cbEnabled_CheckedChanged);
    // 
    // btnSelectMail
    // 
    this.btnSelectMail.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnSelectMail.Location = new System.Drawing.Point(374, 60);
    this.btnSelectMail.Name = "btnSelectMail";
    this.btnSelectMail.Size = new System.Drawing.Size(32, 23);
    this.btnSelectMail.TabIndex = 10;
    this.btnSelectMail.Text = "...";
    this.btnSelectMail.Click += new System.EventHandler(this.btnSelectMail_Click);
    // 
    // btnSelectPager
    // 
    this.btnSelectPager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnSelectPager.Location = new System.Drawing.Point(374, 108);
    this.btnSelectPager.Name = "btnSelectPager";
    this.btnSelectPager.Size = new System.Drawing.Size(32, 23);
    this.btnSelectPager.TabIndex = 17;
    this.btnSelectPager.Text = "...";
    this.btnSelectPager.Click += new System.EventHandler(this.btnSelectPager_Click);
    // 
    // btnTestNetAddress
    // 
    this.btnTestNetAddress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnTestNetAddress.Enabled = false;
    this.btnTestNetAddress.Location = new System.Drawing.Point(414, 84);
    this.btnTestNetAddress.Name = "btnTestNetAddress";
    this.btnTestNetAddress.Size = new System.Drawing.Size(84, 23);
    this.btnTestNetAddress.TabIndex = 14;
    this.btnTestNetAddress.Tag = "Localizable";
    this.btnTestNetAddress.Text = "*Test";
    this.btnTestNetAddress.Click += new System.EventHandler(this.btnTestNetAddress_Click);
    // 
    // btnTestPager
    // 
    this.btnTestPager.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnTestPager.Enabled = false;
    this.btnTestPager.Location = new System.Drawing.Point(414, 108);
    this.btnTestPager.Name = "btnTestPager";
    this.btnTestPager.Size = new System.Drawing.Size(84, 23);
    this.btnTestPager.TabIndex = 18;
    this.btnTestPager.Tag = "Localizable";
    this.btnTestPager.Text = "*Test";
    this.btnTestPager.Click += new System.EventHandler(this.btnTestPager_Click);
    // 
    // pnlHistory
    // 
    this.pnlHistory.Controls.Add(this.lblLastEmail);
    this.pnlHistory.Controls.Add(this.lblHistorytab1);
    this.pnlHistory.Controls.Add(this.lblLastPager);
    this.pnlHistory.Controls.Add(this.lblLastNet);
    this.pnlHistory.Controls.Add(this.lblHistorytab3);
    this.pnlHistory.Controls.Add(this.lblHistorytab4);
    this.pnlHistory.Controls.Add(this.lblHistorytab2);
    this.pnlHistory.Location = new System.Drawing.Point(528, 16);
    this.pnlHistory.Name = "pnlHistory";
    this.pnlHistory.Size = new System.Drawing.Size(456, 424);
    this.pnlHistory.TabIndex = 1;
    // 
    // lblLastEmail
    // 
    this.lblLastEmail.Location = new System.Drawing.Point(128, 32);
    this.lblLastEmail.Name = "lblLastEmail";
    this.lblLastEmail.Size = new System.Drawing.Size(312, 24);
    this.lblLastEmail.TabIndex = 2;
    this.lblLastEmail.Text = "label1";
    // 
    // lblHistorytab1
    // 
    this.lblHistorytab1.Location = new System.Drawing.Point(10, 10);
    this.lblHistorytab1.Name = "lblHistorytab1";
    this.lblHistorytab1.Size = new System.Drawing.Size(200, 23);
    this.lblHistorytab1.TabIndex = 0;
    this.lblHistorytab1.Tag = "Localizable";
    this.lblHistorytab1.Text = "*Most recent notification attempts:";
    // 
    // lblLastPager
    // 
    this.lblLastPager.Location = new System.Drawing.Point(128, 56);
    this.lblLastPager.Name = "lblLastPager";
    this.lblLastPager.Size = new System.Drawing.Size(312, 23);
    this.lblLastPager.TabIndex = 4;
    this.lblLastPager.Text = "label2";
    // 
    // lblLastNet
    // 
    this.lblLastNet.Location = new System.Drawing.Point(128, 80);
    this.lblLastNet.Name = "lblLastNet";
    this.lblLastNet.Size = new System.Drawing.Size(320, 24);
    this.lblLastNet.TabIndex = 6;
    this.lblLastNet.Text = "label3";
    // 
    // lblHistorytab3
    // 
    this.lblHistorytab3.Location = new System.Drawing.Point(30, 56);
    this.lblHistorytab3.Name = "lblHistorytab3";
    this.lblHistorytab3.Size = new System.Drawing.Size(88, 23);
    this.lblHistorytab3.TabIndex = 3;
    this.lblHistorytab3.Tag = "Localizable";
    this.lblHistorytab3.Text = "*By pager:";
    // 
    // lblHistorytab4
    // 
    this.lblHistorytab4.Location = new System.Drawing.Point(30, 80);
    this.lblHistorytab4.Name = "lblHistorytab4";
    this.lblHistorytab4.Size = new System.Drawing.Size(88, 23);
    this.lblHistorytab4.TabIndex = 5;
    this.lblHistorytab4.Tag = "Localizable";
    this.lblHistorytab4.Text = "*By net send:";
    // 
    // lblHistorytab2
    // 
    this.lblHistorytab2.Location = new System.Drawing.Point(30, 32);
    this.lblHistorytab2.Name = "lblHistorytab2";
    this.lblHistorytab2.Size = new System.Drawing.Size(80, 23);
    this.lblHistorytab2.TabIndex = 1;
    this.lblHistorytab2.Tag = "Localizable";
    this.lblHistorytab2.Text = "*By e-mail:";
    // 
    // gridAlerts
    // 
    this.gridAlerts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.gridAlerts.Cursor = System.Windows.Forms.Cursors.Default;
    this.gridAlerts.EmbeddedNavigator.Name = "";
    this.gridAlerts.Location = new System.Drawing.Point(10, 120);
    this.gridAlerts.MainView = this.gridAlertsView;
    this.gridAlerts.Name = "gridAlerts";
    this.gridAlerts.Size = new System.Drawing.Size(484, 238);
    this.gridAlerts.TabIndex = 2;
    this.gridAlerts.ViewCollection.AddRange(new BaseView[] {
            this.gridAlertsView});
    // 
    // gridAlertsView
    // 
    this.gridAlertsView.GridControl = this.gridAlerts;
    this.gridAlertsView.Name = "gridAlertsView";
    // 
    // lblAlertList
    // 
    this.lblAlertList.Location = new System.Drawing.Point(10, 96);
    this.lblAlertList.Name = "lblAlertList";
    this.lblAlertList.Size = new System.Drawing.Size(304, 16);
    this.lblAlertList.TabIndex = 1;
    this.lblAlertList.Tag = "Localizable";
    this.lblAlertList.Text = "*Alert list:";
    // 
    // panel2
    // 
    this.panel2.Controls.Add(this.lblViewNot);
    this.panel2.Controls.Add(this.rbJobs);
    this.panel2.Controls.Add(this.rbAlerts);
    this.panel2.Location = new System.Drawing.Point(10, 10);
    this.panel2.Name = "panel2";
    this.panel2.Size = new System.Drawing.Size(312, 78);
    this.panel2.TabIndex = 0;
    // 
    // lblViewNot
    // 
    this.lblViewNot.Location = new System.Drawing.Point(0, 0);
    this.lblViewNot.Name = "lblViewNot";
    this.lblViewNot.Size = new System.Drawing.Size(288, 23);
    this.lblViewNot.TabIndex = 0;
    this.lblViewNot.Tag = "Localizable";
    this.lblViewNot.Text = "*View notifcations sent to this user by:";
    // 
    // rbJobs
    // 
    this.rbJobs.Location = new System.Drawing.Point(20, 48);
    this.rbJobs.Name = "rbJobs";
    this.rbJobs.Size = new System.Drawing.Size(192, 19);
    this.rbJobs.TabIndex = 2;
    this.rbJobs.Tag = "Localizable";
    // 
    // rbAlerts
    // 
    this.rbAlerts.Location = new System.Drawing.Point(20, 24);
    this.rbAlerts.Name = "rbAlerts";
    this.rbAlerts.Size = new System.Drawing.Size(184, 19);
    this.rbAlerts.TabIndex = 1;
    this.rbAlerts.Tag = "Localizable";
    this.rbAlerts.EditValue = true;
    this.rbAlerts.CheckedChanged += new System.EventHandler(this.rbAlerts_CheckedChanged);
    // 
    // pnlNotifications
    // 
    this.pnlNotifications.Controls.Add(this.gridAlerts);
    this.pnlNotifications.Controls.Add(this.lblAlertList);
    this.pnlNotifications.Controls.Add(this.panel2);
    this.pnlNotifications.Location = new System.Drawing.Point(208, 464);
    this.pnlNotifications.Name = "pnlNotifications";
    this.pnlNotifications.Size = new System.Drawing.Size(504, 368);
    this.pnlNotifications.TabIndex = 2;
    // 
    // OperatorPropertiesControl
    // 
    this.Controls.Add(this.pnlGeneral);
    this.Controls.Add(this.pnlNotifications);
    this.Controls.Add(this.pnlHistory);
    this.Name = "OperatorPropertiesControl";
    this.Size = new System.Drawing.Size(760, 848);
    this.pnlGeneral.ResumeLayout(false);
    this.gbPagerSchedule.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)(this.rbDuringTimes.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.rbAlwaysActive.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridDays)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridDaysView)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbName.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbEmail.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbNetAddress.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.tbPager.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.cbEnabled.Properties)).EndInit();
    this.pnlHistory.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)(this.gridAlerts)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.gridAlertsView)).EndInit();
    this.panel2.ResumeLayout(false);
    ((System.ComponentModel.ISupportInitialize)(this.rbJobs.Properties)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.rbAlerts.Properties)).EndInit();
    this.pnlNotifications.ResumeLayout(false);
    this.ResumeLayout(false);
  }

  #region "Public props"
  /// <summary>
  /// Built in MyInit and rebuilt by FirstDataLoad as the new or existing-operator title, the name
  /// when there is one, and m_captionEnd with the server name and version.
  /// </summary>
  public string Caption {
      get { return m_Caption; }
  }

  public PropertiesControlPage[] Pages {
      get { return m_pages; }
  }

  /// <summary>
  /// This control supplies no extra panel of its own, so this always returns null.
  /// </summary>
  public Panel ControlPanel {
      get { return null; }
  }

  /// <summary>
  /// Maps CurrentPage to a help topic the same way VisiblePage maps it to a panel; -1 and 2 both
  /// give the History topic.
  /// </summary>
  public Utils.HelpTopics HelpTopic {
      get {
          if (CurrentPage == 0)
              return Utils.HelpTopics.OperatorProperties_General;
          if (CurrentPage == 1)
              return Utils.HelpTopics.OperatorProperties_Notifications;
          return Utils.HelpTopics.OperatorProperties_History;
      }
  }

   /// <summary>
   /// Reflects unsaved edits, since tbName_TextChanged writes the trimmed text into the model on
   /// every keystroke.
   /// </summary>
   public string OperatorName {
          get {
              return m_operprop.Name;
          }
   }
  #endregion
#region "UI control events"
  /// <summary>
  /// Writes the new start time into the row and the model; rows 1 to 5 share a single weekday time
  /// in the model, so all weekday rows are kept equal. Example: setting Wednesday (row 3) to 08:00
  /// also sets rows 1, 2, 4 and 5 to 08:00 and WeekdayPagerStartTime to 08:00.
  /// </summary>
  private void UpdateDaysStartTime(System.DateTime dt, int row) {
    WorkingDays[row].StartTime = dt;
    // Row must be 0 to 6; indexing WorkingDays above with anything else throws before the model is
    // changed.
    if (row == 0)
      m_operprop.SundayPagerStartTime = dt;
    else if (row == 6)
      m_operprop.SaturdayPagerStartTime = dt;
    else if (row >= 1 && row <= 5) {
      // Copies the time to every other weekday row so the grid shows the one shared value.
      for (int i = 1; i < 6; i++)
        if (i != row)
          WorkingDays[i].StartTime = dt;
      m_operprop.WeekdayPagerStartTime = dt;
    }
  }

  /// <summary>
  /// Same as UpdateDaysStartTime for the end time: Sunday and Saturday keep their own value, and
  /// any weekday edit is copied to all five weekday rows and to WeekdayPagerEndTime.
  /// </summary>
  private void UpdateDaysFinishTime(System.DateTime dt, int row) {
    WorkingDays[row].EndTime = dt;
    if (row == 0)
      m_operprop.SundayPagerEndTime = dt;
    else if (row == 6)
      m_operprop.SaturdayPagerEndTime = dt;
    else if (row >= 1 && row <= 5) {
      for (int i = 1; i < 6; i++)
        if (i != row)
          WorkingDays[i].EndTime = dt;
      m_operprop.WeekdayPagerEndTime = dt;
    }
  }

  /// <summary>
  /// Runs when the start-time editor loses focus; it takes the editor's value, or the stored time
  /// when no editor is open, and pushes it through UpdateDaysStartTime. Any error is swallowed, so
  /// a failed edit leaves the row as it was.
  /// </summary>
  private void m_repTimeBeginEdit_Leave(object sender, System.EventArgs e) {
    try {
      int CurrentRow = gridDaysView.FocusedRowHandle;
      System.DateTime dt;
      if (gridDaysView.ActiveEditor != null) {
        try {
          // The cast fails when the editor holds something other than a DateTime, such as text.
          dt = (System.DateTime)gridDaysView.ActiveEditor.EditValue;
        } catch {
          // Fallback is midnight today; only the time part is shown, because the columns use the
          // "T" format.
          dt = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
        }
      } else {
        dt = WorkingDays[CurrentRow].StartTime;
      }

      UpdateDaysStartTime(dt, CurrentRow);
      // Hides the editor so the refresh below shows the stored value, including the times copied
      // to the other weekday rows.
      if (gridDaysView.ActiveEditor != null)
        gridDaysView.ActiveEditor.Visible = false;
      gridDays.RefreshDataSource();
    } catch {
    }
  }

  /// <summary>
  /// Mirror of the start-time handler for the end column, but without an outer try and without
  /// hiding the editor.
  /// </summary>
  private void m_repTimeFinishEdit_Leave(object sender, System.EventArgs e)
  {
    int CurrentRow = gridDaysView.FocusedRowHandle;
    System.DateTime dt;
    if (gridDaysView.ActiveEditor != null) {
      try {
        dt = (System.DateTime)gridDaysView.ActiveEditor.EditValue;
      } catch {
        dt = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0);
      }
    } else {
      dt = WorkingDays[CurrentRow].EndTime;
    }

    UpdateDaysFinishTime(dt, CurrentRow);
    gridDays.RefreshDataSource();
  }

  /// <summary>
  /// Covers the case where focus leaves the grid while a time cell is being edited, so the value
  /// still reaches WorkingDays and the model. The column is chosen by the names colBegin and colEnd
  /// set in MyInit; a failed cast lands in the catch, which only refreshes the grid back to the
  /// stored values.
  /// </summary>
  private void gridDaysView_LostFocus(object sender, System.EventArgs e) {
    try {
      int row = gridDaysView.FocusedRowHandle;
      if (gridDaysView.FocusedColumn.Name == "colBegin") {
        System.DateTime dt;
        if (gridDaysView.ActiveEditor != null) {
          dt = (System.DateTime)gridDaysView.ActiveEditor.EditValue;
        } else {
          dt = WorkingDays[row].StartTime;
        }
        UpdateDaysStartTime(dt, row);
        gridDays.RefreshDataSource();
      } else if (gridDaysView.FocusedColumn.Name == "colEnd") {
        System.DateTime dt;
        if (gridDaysView.ActiveEditor != null) {
          dt = (System.DateTime)gridDaysView.ActiveEditor.EditValue;
        } else {
          dt = WorkingDays[row].EndTime;
        }
        UpdateDaysFinishTime(dt, row);
        gridDays.RefreshDataSource();
      }
    } catch {
      gridDays.RefreshDataSource();
    }
  }
  #endregion
#region "initialization"
  /// <summary>
  /// Sets up everything after InitializeComponent, in this order: load the model (errors are logged
  /// and rethrown), build the grid columns and day rows, turn the panels into pages, configure
  /// editors, then FirstDataLoad, captions, localization and the model and net send event
  /// subscriptions. The subscriptions come last, so nothing raised while the model is built reaches
  /// these handlers.
  /// </summary>
  private void MyInit(SqlConnection connection, bool byName, string OperatorName, int OperatorID, bool ShowOperatorCombo) {
    Settings.LoggerWriteOpenComponentString(Settings.OperatorPropertiesUnitName);

    // создаем оператора
    if (NewOperator) {
      // A new operator keeps the requested name and never shows the operator combo.
      NameForNewlyCreatedOperator = OperatorName.Trim();
      ShowOperatorCombo = false;
    }

    // Logs which of the three ways the operator is being opened: new, by name or by ID.
    if (NewOperator) {
      ResourceSet rsl = new ResourceSet(Assembly.GetExecutingAssembly()
  .GetManifestResourceStream(
  Settings.NameOfResourceOperatorPropertiesLog));
      string csl = rsl.GetString("CreatingNewOperator");
      rsl.Dispose();

      string mt = "Quest.DBAdmin.MsSql.SqlNsJM.UI.OperatorProperties.Resources.ProjectStringsLog";
      ResourceManager rm = new ResourceManager(mt, Assembly.GetExecutingAssembly());
      string mshow = rm.GetString("CreatingNewOperator");

      WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("CreatingNewOperator"), SeverityLevels.Information);
    } else if (byName) {
      WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("LoadingInitialData") + " " + OperatorName, SeverityLevels.Information);
    } else {
      WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("LoadingInitialDataByID") + " " + OperatorID, SeverityLevels.Information);
    }

    con = connection;
    try {
      // Both model constructors read from the server through con and may throw; the catch below
      // logs and rethrows, so no control is built for an operator that cannot be read.
      if (byName) {
        m_operprop = new Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties.OperatorProperties(con, OperatorName, ShowOperatorCombo);
      } else {
        m_operprop = new Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties.OperatorProperties(con, OperatorID, ShowOperatorCombo);
      }
      // Captured before any name override so a later rename can be detected.
      m_InitialName = m_operprop.Name;
    } catch (Exception e) {
      string mess = Settings.Resource.OperatorPropertiesLog.GetResString("CannotReadProp");
      // The message names what failed: a new operator adds the new-operator text, a name lookup
      // adds the quoted name, and an ID lookup replaces the whole message with the ID-specific
      // text plus the ID.
      if (NewOperator)
        mess += " " + Settings.Resource.OperatorPropertiesLog.GetResString("NewOperator") + " ";
      else
        if (byName)
          mess += " '" + OperatorName + "' ";
        else {
          mess = Settings.Resource.OperatorPropertiesLog.GetResString("CannotReadPropID");
          mess += " " + OperatorID;
        }
      WriteLog(mess, SeverityLevels.Error);
      WriteLog(e.Message, SeverityLevels.Error);
      // пробрасываем ошибку наверх
      throw e;
    }
    
    m_repAlertCheck.Enabled = true;
    // Alerts grid: a read-only Name column plus three checkbox columns bound by FieldName to the
    // Email, NetAddress and Pager flags of each SendAlertTo row.
    GridColumn col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbAlertName");
    col.Width = 200;
    col.VisibleIndex = 0;
    col.FieldName = "Name";
    col.OptionsColumn.ReadOnly = true;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridAlertsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbAlertEMail");
    col.ColumnEdit = m_repAlertCheck;
    col.Name = "Email";
    col.Width = 100;
    col.VisibleIndex = 1;
    col.FieldName = "Email";
    col.OptionsColumn.ReadOnly = false;
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridAlertsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbAlertNet");
    col.ColumnEdit = m_repAlertCheck;
    col.Width = 100;
    col.VisibleIndex = 2;
    col.FieldName = "NetAddress";
    col.Name = "NetAddress";
    col.OptionsColumn.ReadOnly = false;
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridAlertsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbAlertPager");
    col.ColumnEdit = m_repAlertCheck;
    col.Width = 100;
    col.VisibleIndex = 3;
    col.FieldName =  "Pager";
    col.Name = "Pager";
    col.OptionsColumn.ReadOnly = false;
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridAlertsView.Columns.Add(col);
    // CellValueChanging fires while the checkbox toggles, before the cell value is posted, so the
    // flag reaches the row object at once.
    gridAlertsView.CellValueChanging += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(gridAlertsView_CellValueChanging);

    // инициализация рабочей области просмотра истории работ
    //
    gridJobsView = new DevExpress.XtraGrid.Views.Grid.GridView();
    // The jobs view is built here rather than in InitializeComponent; SetJobOrAlertView swaps it
    // in as gridAlerts.MainView when the Jobs radio is chosen. Every column is read-only and
    // unfocusable.
    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbJobName");
    col.Width = 200;
    col.VisibleIndex = 0;
    col.FieldName = "Name";
    col.OptionsColumn.ReadOnly = true;
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridJobsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbJobEmail");
    col.Width = 100;
    col.VisibleIndex = 1;
    // Job columns show the job's notify-type values for each channel as supplied by
    // JobNotifyArray.
    col.FieldName = "EmailNotifyType";
    col.OptionsColumn.ReadOnly = true;
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridJobsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbJobNet");
    col.Width = 100;
    col.VisibleIndex = 2;
    col.FieldName = "NetNotifyType";
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridJobsView.Columns.Add(col);

    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbJobPager");
    col.Width = 100;
    col.VisibleIndex = 3;
    col.FieldName = "PagerNotifyType";
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSize = true;
    col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
    gridJobsView.Columns.Add(col);
    StyleFormatter.FormatXtraGrigView(gridJobsView);

    // Construction order must follow the day-index convention used by FirstDataLoad,
    // SaveProperties and the time update methods.
    WorkingDays[0] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Sunday"));
    WorkingDays[1] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Monday"));
    WorkingDays[2] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Tuesday"));
    WorkingDays[3] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Wednesday"));
    WorkingDays[4] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Thursday"));
    WorkingDays[5] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Friday"));
    WorkingDays[6] = new DayWorkingPeriod(Settings.Resource.OperatorProperties.GetResString("Saturday"));


    // наконец то отсоединяем наше представление компоненты для тюнинга
    //
    Controls.Remove(pnlGeneral);
    // These panels, with pnlGeneral above, are no longer children of this control; each one is
    // given to a PropertiesControlPage below and docked to fill the page.
    Controls.Remove(pnlNotifications);
    Controls.Remove(pnlHistory);

    // настраиваем положение компонент в панелях
    pnlGeneral.Dock = DockStyle.Fill;
    // Re-enabling the General page re-runs UpdatePagerControls, so the schedule grid's state
    // follows the pager field again.
    pnlGeneral.EnabledChanged += new System.EventHandler(this.pnlGeneral_EnabledChanged);

    pnlNotifications.Dock = DockStyle.Fill;
    pnlNotifications.EnabledChanged += new EventHandler(pnlNotifications_EnabledChanged);

    pnlHistory.Dock = DockStyle.Fill;

    if (!NewOperator) {
      m_pages = new PropertiesControlPage[3];
    } else {
      m_pages = new PropertiesControlPage[2];
    }
    // установка координат "Schedule"
    gbPagerSchedule.Left = 10;
    // Stretches the schedule box to its parent with 10-pixel margins. Example with pnlGeneral's
    // designer size 508×452 and Top 138: width 508−10−10 = 488, height 452−138−10 = 304.
    gbPagerSchedule.Width = gbPagerSchedule.Parent.ClientSize.Width - gbPagerSchedule.Left - 10;
    gbPagerSchedule.Height = gbPagerSchedule.Parent.ClientSize.Height - gbPagerSchedule.Top - 10;

    gridDays.Left = 10;
    // Same stretch inside the box. Example: width 488−10−10 = 468, height 304−76−10 = 218.
    gridDays.Width = gridDays.Parent.ClientSize.Width - gridDays.Left - 10;
    gridDays.Height = gridDays.Parent.ClientSize.Height - gridDays.Top - 10;
    m_pages[0] = new PropertiesControlPage(Settings.Resource.OperatorProperties.GetResString("GeneralTab"), pnlGeneral);
    m_pages[1] = new PropertiesControlPage(Settings.Resource.OperatorProperties.GetResString("NotificationsTab"), pnlNotifications);
    // The History panel is created for every operator but becomes a page only for an existing one.
    if (!NewOperator) {
      m_pages[2] = new PropertiesControlPage(Settings.Resource.OperatorProperties.GetResString("HistoryTab"), pnlHistory);
    }

    // Each pair of CheckEdits is drawn as radio buttons and given a shared RadioGroupIndex, so
    // checking one clears the other in its group.
    rbAlwaysActive.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
    rbAlwaysActive.Properties.RadioGroupIndex = 1;
    rbDuringTimes.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
    rbDuringTimes.Properties.RadioGroupIndex = 1;
    rbAlerts.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
    rbAlerts.Properties.RadioGroupIndex = 1;
    rbJobs.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
    rbJobs.Properties.RadioGroupIndex = 1;

    // Starts on the alerts list; it is set again after loading.
    rbAlerts.Checked = true;
    tbName.Properties.MaxLength = 128;
    tbEmail.Properties.MaxLength = 200;// в AA начинает жаловаться если более 100 символов в EmailAddress
    // ускоряем время - ставим такое ограничение
    tbPager.Properties.MaxLength = 200;
    tbNetAddress.Properties.MaxLength = 200; // в AA начинает жаловаться если более 100 символов в NetAddress 

    // Applies the common grid styling before the day columns are added.
    StyleFormatter.FormatXtraGrig(ref gridDays);

    // Создаем контрол для checkbox
    m_repCheck = new RepositoryItemCheckEdit();
    // The Enabled checkbox starts read-only; UpdatePagerControls makes it editable only when a
    // pager address exists and the schedule option is chosen.
    m_repCheck.Enabled = false;

    // Enabled column bound to DayWorkingPeriod.Enabled; the user edits it here, and it reaches the
    // model's PagerDays only through SaveProperties or rbAlwaysActive_CheckedChanged.
    col = new GridColumn();
    col.Caption = "";
    col.ColumnEdit = m_repCheck;
    col.Width = 30;
    col.VisibleIndex = 0;
    col.FieldName = "Enabled";
    col.Name = "colEnabled";
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    gridDaysView.Columns.Add(col);

    // Day name column, fixed text taken from the resource strings given to each DayWorkingPeriod.
    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbDaysDay");
    col.Width = 70;
    col.VisibleIndex = 1;
    col.FieldName = "Day";
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowFocus = false;
    col.OptionsColumn.AllowSize = true;
    gridDaysView.Columns.Add(col);


    //create time edit control
    m_repTimeBeginEdit = new RepositoryItemTimeEdit();
    // Start-time editor: Leave writes the value back, KeyDown blocks Delete and Backspace, and
    // Validating replaces a non-DateTime value with midnight.
    m_repTimeBeginEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
    m_repTimeBeginEdit.DisplayFormat.FormatString = "T";
    m_repTimeBeginEdit.UseCtrlIncrement = true;
    m_repTimeBeginEdit.Leave += new EventHandler(m_repTimeBeginEdit_Leave);
    m_repTimeBeginEdit.KeyDown += new KeyEventHandler(m_repTimeBeginEdit_KeyDown);
    m_repTimeBeginEdit.Validating +=new System.ComponentModel.CancelEventHandler(m_repTimeBeginEdit_Validating);
    col = new GridColumn();
    col.Caption = Settings.Resource.OperatorProperties.GetResString("gbDaysStart");
    col.Width = 100;
    col.ColumnEdit = m_repTimeBeginEdit;
    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
    col.DisplayFormat.FormatString = "T";
    col.VisibleIndex = 2;
    col.FieldName = "StartTime";
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    // LostFocus identifies the start column by this name, so renaming it breaks the write-back
    // path in gridDaysView_LostFocus.
    col.Name = "colBegin";
    gridDaysView.Columns.Add(col);

    //create time edit control
    m_repTimeFinishEdit = new RepositoryItemTimeEdit();
    m_repTimeFinishEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
    m_repTimeFinishEdit.DisplayFormat.FormatString = "T";
    // The end-time editor reuses the start editor's KeyDown and Validating handlers; only Leave is
    // separate.
    m_repTimeFinishEdit.Leave += new EventHandler(m_repTimeFinishEdit_Leave);
    m_repTimeFinishEdit.KeyDown += new KeyEventHandler(m_repTimeBeginEdit_KeyDown);
    m_repTimeFinishEdit.Validating += new System.ComponentModel.CancelEventHandler(m_repTimeBeginEdit_Validating);
    col = new GridColumn();
    col.Caption = col.Caption = Settings.Resource.OperatorProperties.GetResString("gbDaysEnd");
    col.Width = 100;
    col.ColumnEdit = m_repTimeFinishEdit;
    col.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
    col.DisplayFormat.FormatString = "T";
    col.VisibleIndex = 3;
    col.FieldName = "EndTime";
    col.OptionsColumn.AllowEdit = true;
    col.OptionsColumn.AllowSize = true;
    // LostFocus identifies the end column by this name.
    col.Name = "colEnd";
    gridDaysView.Columns.Add(col);


    // Applied after loading so FirstDataLoad puts the requested name, not the loaded one, into
    // tbName.
    if (NewOperator && NameForNewlyCreatedOperator != string.Empty) {
      m_operprop.Name = NameForNewlyCreatedOperator;
    }
    // инициализируем первую вкладку
    FirstDataLoad();

    //инициализация grid'а уведомлений

    StyleFormatter.FormatXtraGrig(ref gridAlerts);
    rbAlerts.Checked = true;
    gridAlerts.MainView = gridAlertsView;
    // Binds the alert rows straight to the model's list, so flag changes made in the grid land in
    // the same objects ApplyChanges checks.
    gridAlerts.DataSource = m_operprop.sendAlertToArray;

    string cap;
    if (NewOperator) {
      cap = Settings.Resource.OperatorProperties.GetResString("frmCaptionNewOperator");
    } else {
      cap = Settings.Resource.OperatorProperties.GetResString("frmCaptionExistingOperator") + " - " + m_operprop.Name;
    }
    // Reads the server name and product version over the same connection; the caption tail is kept
    // in m_captionEnd so FirstDataLoad can rebuild the caption after a reload.
    Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ShareProperties share = new Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ShareProperties(con);
    m_captionEnd = ". " + Settings.Resource.OperatorProperties.GetResString("frmCaptionServer") + " - " + share.ServerName + " (" + share.ProductVersion + ")";
    cap += m_captionEnd;
    m_Caption = cap;
    // выставляем все надписи на компонентах согласно ресурсов
    LocalizeRec(pnlGeneral);
    LocalizeRec(pnlNotifications);
    LocalizeRec(pnlHistory);

    // подключаем обработчик ошибки синхронизации
    m_operprop.OnApplyError += new ApplyHandler(m_operprop_OnApplyError);

    // подключаем обработчик успешного окончания синхронизации
    m_operprop.OnApplySuccessful += new ApplyHandler(m_operprop_OnApplySuccessful);

    // Progress from the model is forwarded to the host as SetProgress events.
    m_operprop.OnUpdateProgress += new ProgressBarMoveHandler(m_operprop_OnUpdateProgress);

    // подключаем обработчик ошибки синхронизации
    m_NetSend.OnApplyError += new ApplyHandler(m_NetSend_OnApplyError);

    // подключаем обработчик успешного окончания посылки тестового сообщения
    m_NetSend.OnApplySuccessful += new NetSend.NetSendEventHandler(m_NetSend_OnApplySuccessful);
    {
      // Runs after FirstDataLoad so the radio buttons, test button and day grid match the loaded
      // pager address.
      UpdatePagerControls();
      tbName.Focus();
    }
  }

  /// <summary>
  /// Copies the model into the controls; also used after a reload. Both the rbAlwaysActive and
  /// tbPager handlers are detached while values are set so that loading does not write PagerDays or
  /// Pager back into the model, and they are reattached at the end. On the first call neither
  /// handler is attached yet, and removing an unattached delegate does nothing.
  /// </summary>
  void FirstDataLoad() {
    rbAlwaysActive.CheckedChanged -= new EventHandler(this.rbAlwaysActive_CheckedChanged);
    tbPager.TextChanged -= new EventHandler(this.tbPager_TextChanged);
    tbName.Text = m_operprop.Name;

    tbEmail.Text = m_operprop.EMail;
    // Test buttons are enabled only when the address has non-blank text.
    btnTestMail.Enabled = tbEmail.Text.Trim().Length > 0;

    tbNetAddress.Text = m_operprop.NetAddress;
    btnTestNetAddress.Enabled = tbNetAddress.Text.Trim().Length > 0;

    tbPager.Text = m_operprop.Pager;
    cbEnabled.Checked = m_operprop.Enabled;

    // BeginUpdate and EndUpdate wrap the row changes so the grid redraws once.
    gridDays.BeginUpdate();
    // Each day's Enabled is its bit in PagerDays. Example: a PagerDays holding Monday and Friday
    // enables rows 1 and 5 only.
    WorkingDays[0].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Sunday) == PagerWorkingDays.Sunday;
    WorkingDays[0].StartTime = m_operprop.SundayPagerStartTime;
    WorkingDays[0].EndTime = m_operprop.SundayPagerEndTime;
    // All five weekdays get the single weekday start and end time the model keeps.
    for (int i = 1; i <= 5; i++) {
      WorkingDays[i].StartTime = m_operprop.WeekdayPagerStartTime;
      WorkingDays[i].EndTime = m_operprop.WeekdayPagerEndTime;
    }
    WorkingDays[1].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Monday) == PagerWorkingDays.Monday;
    WorkingDays[2].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Tuesday) == PagerWorkingDays.Tuesday;
    WorkingDays[3].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Wednesday) == PagerWorkingDays.Wednesday;
    WorkingDays[4].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Thursday) == PagerWorkingDays.Thursday;
    WorkingDays[5].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Friday) == PagerWorkingDays.Friday;
    WorkingDays[6].Enabled = (m_operprop.PagerDays & PagerWorkingDays.Saturday) == PagerWorkingDays.Saturday;
    WorkingDays[6].StartTime = m_operprop.SaturdayPagerStartTime;
    WorkingDays[6].EndTime = m_operprop.SaturdayPagerEndTime;

    gridDays.DataSource = WorkingDays;
    gridDays.RefreshDataSource();
    gridDays.EndUpdate();

    // Only a PagerDays exactly equal to AlwaysActive selects the always-active option; any day bit
    // selects the schedule.
    if (m_operprop.PagerDays == PagerWorkingDays.AlwaysActive)
      rbAlwaysActive.Checked = true;
    else
      rbDuringTimes.Checked = true;
    rbAlwaysActive.CheckedChanged += new EventHandler(this.rbAlwaysActive_CheckedChanged);
    tbPager.TextChanged += new EventHandler(this.tbPager_TextChanged);

    rbAlerts.Checked = true;
    // History labels are filled only for a named operator; each one shows the last date for a
    // channel if that channel's bit is set in LastWasNotifiedBy, or a never-notified message
    // otherwise.
    if (m_operprop.Name != string.Empty) {
      if ((m_operprop.LastWasNotifiedBy & OperatorNotifyType.Email) == OperatorNotifyType.Email) {
        lblLastEmail.Text = DateTimeFormat.DateTimeToString(m_operprop.LastEmailDate, DateFormat.Long);
      } else {
        lblLastEmail.Text = Settings.Resource.OperatorProperties.GetResString("mesOperatorWasNeverNotifiedByEMail");
      }
      if ((m_operprop.LastWasNotifiedBy & OperatorNotifyType.Pager) == OperatorNotifyType.Pager) {
        lblLastPager.Text = DateTimeFormat.DateTimeToString(m_operprop.LastPagerDate, DateFormat.Long);
      } else {
        lblLastPager.Text = Settings.Resource.OperatorProperties.GetResString("mesOperatorWasNeverNotifiedByPager");
      }
      if ((m_operprop.LastWasNotifiedBy & OperatorNotifyType.NetSend) == OperatorNotifyType.NetSend) {
        lblLastNet.Text = DateTimeFormat.DateTimeToString(m_operprop.LastNetDate, DateFormat.Long);
      } else {
        lblLastNet.Text = Settings.Resource.OperatorProperties.GetResString("mesOperatorWasNeverNotifiedByNet");
      }
    }
    // subWindowCaption keeps the title without the name and is used as the title of every message
    // box this control shows.
    string cap;
    if (m_operprop.Name == string.Empty) {
      cap = Settings.Resource.OperatorProperties.GetResString("frmCaptionNewOperator");
    } else {
      cap = Settings.Resource.OperatorProperties.GetResString("frmCaptionExistingOperator");
    }
    subWindowCaption = cap;
    if (m_operprop.Name != string.Empty) {
      cap += " - " + m_operprop.Name;
    }
    cap += m_captionEnd;
    m_Caption = cap;
  }

  #endregion
  #region "Utility functions and events handler"
  /// <summary>
  /// Checks in order before saving: non-empty name, alerts routed to an empty address, and whether
  /// anything changed; each failed check returns without starting a thread. Otherwise
  /// ApplyingChanges runs on applyThread and reports back through OnApplyError or
  /// OnApplySuccessful.
  /// </summary>
  private void ApplyChanges(bool ChangingOperator) {
    m_ChangingOperator = ChangingOperator;
    // проверка на имена учетных записей в некоторых полях
    if (tbName.Text.Trim() == string.Empty) {
      // Asks the host to switch to the General page so the name field is visible before the error
      // is shown.
      ChangeSelectedPage(new SelectPageEventArgs(0));
      tbName.Focus();
      // завершили процесс
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop));
      MsgBox.ShowError(VisiblePage, Settings.Resource.OperatorProperties.GetResString("EnterName"), subWindowCaption);
      WriteLog(Settings.Resource.OperatorProperties.GetResString("EnterName"), SeverityLevels.Warning);
      tbName.Focus();
      return;
    }

    // Read from the model, which the text handlers keep in step with the fields.
    bool noMail = m_operprop.EMail.Trim() == string.Empty;
    bool noNet = m_operprop.NetAddress.Trim() == string.Empty;
    bool noPager = m_operprop.Pager.Trim() == string.Empty;

    int countFalseAlert = 0;
    bool FindMail = false;
    bool FindNet = false;
    bool FindPager = false;
    // Counts each channel flag set on an alert whose address is empty. Example: two alerts with
    // E-mail set and no e-mail address plus one with Pager set and no pager gives a count of 3,
    // and focus then goes to tbEmail because e-mail is checked before net send and pager.
    foreach (SendAlertTo al in m_operprop.sendAlertToArray) {
      if (al.Email) {
        if (noMail) {
          countFalseAlert++;
          FindMail = true;
        }
      }
      if (al.Pager) {
        if (noPager) {
          countFalseAlert++;
          FindPager = true;
        }
      }
      if (al.NetAddress) {
        if (noNet) {
          countFalseAlert++;
          FindNet = true;
        }
      }
    }
    if (countFalseAlert > 0) {
      string s = string.Format(Settings.Resource.OperatorProperties.GetResString("UnresolvedAlert"), countFalseAlert);
      WriteLog(s, SeverityLevels.Warning);
      // Answering No returns to the General page with focus on the first empty field that caused a
      // warning, and nothing is saved.
      if (MsgBox.ShowQuestionYesNo(VisiblePage, s, subWindowCaption) != DialogResult.Yes) {
        WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("SelectedNo"), SeverityLevels.Warning);
        ChangeSelectedPage(new SelectPageEventArgs(0));
        if (FindMail)
          tbEmail.Focus();
        else if (FindNet)
          tbNetAddress.Focus();
        else if (FindPager)
          tbPager.Focus();
        return;
      } else
        WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("SelectedYes"), SeverityLevels.Warning);

    }

    // With nothing changed, the success handler is called directly as a Save, so the host still
    // gets the Create or Modify action and the quit request as if a save had run.
    if (!m_operprop.IsChangesWereMade()) {
      WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("NoChangesMade"), SeverityLevels.Information);
      m_operprop_OnApplySuccessful(new ApplyResult(CurrentThreadOperation.Save));
      return;
    }

    try {
      // The thread is started before the progress event is sent; any later result arrives only
      // through the model's events.
      applyThread = new Thread(new ThreadStart(m_operprop.ApplyingChanges));
      applyThread.Name = "ApplyingChanges";
      applyThread.Start();
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgSave"), !NewOperator, new TimeSpan(0, 0, 10));
      ag.Progress = 10;
      SendProgressEvent(ag);
    } catch (Exception e) {
      // Reached only when the thread cannot be created or started; progress is stopped as failed
      // and the error is shown and logged.
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
      MsgBox.ShowException(e.Message, subWindowCaption);
      WriteLog(e.Message, SeverityLevels.Error);
    }
  }

  /// <summary>
  /// Returns true only when the dialog reports NoError, leaving the chosen recipients in
  /// Recipients. On an exception it shows and logs the message and returns false with an empty
  /// builder, so the out value is always assigned.
  /// </summary>
  private bool ShowAddressBook(out System.Text.StringBuilder Recipients) {
    try {
      System.Text.StringBuilder errors = null;
      int numErrors = 0;

      // show the addres book dialog
      ErrorMessageCode retValue = AddressBook.AddressBookDialog(ProjectStrings.AddressBookCaption + " " + System.Environment.MachineName, out Recipients, out errors, out numErrors, VisiblePage.Handle.ToInt32());
      if (retValue == ErrorMessageCode.NoError) {
        return true;
      }
      return false;
    } catch (Exception e) {
      MsgBox.ShowError(this.VisiblePage, e.Message, subWindowCaption);
      WriteLog(e.Message, SeverityLevels.Warning);
      Recipients = new System.Text.StringBuilder();
      return false;
    }
  }

  /// <summary>
  /// Every log entry is tagged with the operator-properties unit name.
  /// </summary>
  private void WriteLog(string message, SeverityLevels level) {
    Settings.Logger.Write(message, level, Settings.OperatorPropertiesUnitName);
  }

  /// <summary>
  /// A non-blank pager address enables the schedule radios and the pager test button; the day grid
  /// and its checkbox become editable only when the schedule option is also chosen. Example: pager
  /// "ops" with always-active checked leaves the grid disabled.
  /// </summary>
  private void UpdatePagerControls() {
     bool pagerOperatorNameExists = tbPager.Text.Trim().Length > 0;

    rbAlwaysActive.Enabled = pagerOperatorNameExists;
    rbDuringTimes.Enabled = pagerOperatorNameExists;
    btnTestPager.Enabled = pagerOperatorNameExists;

    if (pagerOperatorNameExists && rbDuringTimes.Checked) {
      m_repCheck.Enabled = true;

      StyleFormatter.Enable(gridDays);
    } else {
      StyleFormatter.Disable(gridDays);
      m_repCheck.Enabled = false;

    }
  }

  /// <summary>
  /// Walks the control tree; a control whose Tag contains "Localizable" gets its Text from the
  /// resource whose key is the control's Name, e.g. lblName reads "lblName". Children are visited
  /// whether or not the parent is tagged.
  /// </summary>
  private void LocalizeRec(Control ctl) {
    if (ctl.Tag != null && ctl.Tag.ToString().IndexOf("Localizable") != -1) {
      ctl.Text = Settings.Resource.OperatorProperties.GetResString(ctl.Name);
    }

    foreach (Control child in ctl.Controls)
      LocalizeRec(child);
  }

  // процедура посылки тестового сообщения
  private void SendTestEmail(string Address,bool mail) {
    // The test message is sent only if the model reports the server agent running and the user
    // confirms; mail and pager differ only in the progress text, since both go through CheckMail
    // on the UI thread.
    if (!m_operprop.IsSQLServerAgentRunning()) {
      MsgBox.ShowError(VisiblePage, Settings.Resource.OperatorProperties.GetResString("JobServerIsNotRunningExc"), subWindowCaption);
      return;
    }

    if (System.Windows.Forms.MessageBox.Show(string.Format(Settings.Resource.OperatorProperties.GetResString("ThisSendMessage"), Address), subWindowCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
      return;

    try {
      string progressText;
      if (mail) {
        progressText = Settings.Resource.OperatorProperties.GetResString("TestingMail");
      } else {
        progressText = Settings.Resource.OperatorProperties.GetResString("TestingPager");
      }
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Start, progressText, true, new TimeSpan(0, 0, 0, 10));
      ag.Progress = 10;
      SendProgressEvent(ag);

      // Lets the progress display paint before CheckMail blocks the UI thread.
      System.Windows.Forms.Application.DoEvents();
      m_operprop.CheckMail(Address.Trim());

      ag = new ProgressEventArgs(ProcessAction.Stop);
      ag.StopSuccess = true;
      SendProgressEvent(ag);

      MsgBox.ShowInformationOk(VisiblePage, Settings.Resource.OperatorProperties.GetResString("MessageSentSuccess"), subWindowCaption);
    } catch (Exception e) {
      WriteLog(e.Message, SeverityLevels.Information);
      // A PLException marked Aborted is only logged; any other error stops progress as failed and
      // is shown.
      if (!(e is PLException) || !(e as PLException).Aborted) {
        ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
        ag.StopSuccess = false;
        SendProgressEvent(ag);
        MsgBox.ShowError(VisiblePage, e.Message, subWindowCaption);
      }
    }
  }

  /// <summary>
  /// A chosen address replaces the pager text, and tbPager_TextChanged then updates the model and
  /// the pager controls.
  /// </summary>
  private void btnSelectPager_Click(object sender, System.EventArgs e) {
    StringBuilder tmp;
    if (this.ShowAddressBook(out tmp))
      tbPager.Text = tmp.ToString();
  }

  /// <summary>
  /// A chosen address replaces the e-mail text; tbEmail_TextChanged copies it to the model.
  /// </summary>
  private void btnSelectMail_Click(object sender, System.EventArgs e) {
    StringBuilder tmp;
    if (this.ShowAddressBook(out tmp))
      tbEmail.Text = tmp.ToString();
  }

  private void btnTestPager_Click(object sender, System.EventArgs e) {
    this.WriteLog(Settings.Resource.OperatorProperties.GetResString("TestingPager"), SeverityLevels.Information);
    SendTestEmail(tbPager.Text, false);
  }

  /// <summary>
  /// Unlike the mail and pager tests, the net send test runs on applyThread, so the Stop, Suspend
  /// and Resume handlers act on it; its outcome arrives through the m_NetSend events.
  /// </summary>
  private void btnTestNetAddress_Click(object sender, System.EventArgs e) {
    if (System.Windows.Forms.MessageBox.Show(string.Format(Settings.Resource.OperatorProperties.GetResString("TestNet"), tbNetAddress.Text), subWindowCaption, MessageBoxButtons.OKCancel, MessageBoxIcon.Information) != DialogResult.OK)
      return;

    try {
      // выставляем состояние прогресса
      this.WriteLog(Settings.Resource.OperatorProperties.GetResString("TestingNet"), SeverityLevels.Information);
      // The address is trimmed before it is handed to the sender.
      m_NetSend.NetSendAddressToTest = tbNetAddress.Text.Trim();
      applyThread = new Thread(new ThreadStart(this.m_NetSend.SendTestNetSend));
      applyThread.Name = "ApplyingChanges";

      applyThread.Start();
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.OperatorProperties.GetResString("TestingNet"), true, new TimeSpan(0, 0, 50));
      ag.Progress = 50;
      SendProgressEvent(ag);
    } catch (Exception ex) {
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
      ag.StopSuccess = false;
      SendProgressEvent(ag);

      this.WriteLog(ex.Message, SeverityLevels.Information);
      MsgBox.ShowError(VisiblePage, ex.Message, subWindowCaption);
    }
  }

  private void btnTestMail_Click(object sender, System.EventArgs e) {
    this.WriteLog(Settings.Resource.OperatorProperties.GetResString("TestingMail"), SeverityLevels.Information);
    SendTestEmail(tbEmail.Text, true);
  }

  /// <summary>
  /// Stores the trimmed name, so leading or trailing spaces never reach the model.
  /// </summary>
  private void tbName_TextChanged(object sender, System.EventArgs e) {
    if (m_operprop.Name != tbName.Text.Trim()) {
      m_operprop.Name = tbName.Text.Trim();
    }
  }

  /// <summary>
  /// Stores the trimmed address and enables the test button only for non-blank text.
  /// </summary>
  private void tbEmail_TextChanged(object sender, System.EventArgs e) {
    if (m_operprop.EMail != tbEmail.Text.Trim()) {
      m_operprop.EMail = tbEmail.Text.Trim();
    }
    if (tbEmail.Text.Trim().Length > 0)
      btnTestMail.Enabled = true;
    else
      btnTestMail.Enabled = false;
  }

  /// <summary>
  /// Same rule as the e-mail field, for the net send address and its test button.
  /// </summary>
  private void tbNetAddress_TextChanged(object sender, System.EventArgs e) {
    if (m_operprop.NetAddress != tbNetAddress.Text.Trim()) {
      m_operprop.NetAddress = tbNetAddress.Text.Trim();
    }
    if (tbNetAddress.Text.Trim().Length > 0)
      btnTestNetAddress.Enabled = true;
    else
      btnTestNetAddress.Enabled = false;
  }

  /// <summary>
  /// The pager text is stored as typed, not trimmed, and the pager controls are updated on every
  /// change.
  /// </summary>
  private void tbPager_TextChanged(object sender, System.EventArgs e) {
    if (m_operprop.Pager != tbPager.Text) {
      m_operprop.Pager = tbPager.Text;
    }
    UpdatePagerControls();
  }

  /// <summary>
  /// Keeps the model's enabled flag in step with the checkbox.
  /// </summary>
  private void cbEnabled_CheckedChanged(object sender, System.EventArgs e) {
    if (m_operprop.Enabled != cbEnabled.Checked) {
      m_operprop.Enabled = cbEnabled.Checked;
    }
  }

  /// <summary>
  /// Fires on both check and uncheck, so it runs whenever the choice moves between the two radios.
  /// It resets PagerDays to AlwaysActive and, when the schedule is chosen, adds one bit per enabled
  /// day. Example: schedule with Monday and Wednesday enabled gives AlwaysActive | Monday |
  /// Wednesday.
  /// </summary>
  private void rbAlwaysActive_CheckedChanged(object sender, System.EventArgs e) {
    UpdatePagerControls();
    m_operprop.PagerDays = PagerWorkingDays.AlwaysActive;
    if (rbDuringTimes.Checked) {
      m_operprop.PagerDays = PagerWorkingDays.AlwaysActive;
      if (WorkingDays[0].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Sunday;
      if (WorkingDays[1].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Monday;
      if (WorkingDays[2].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Tuesday;
      if (WorkingDays[3].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Wednesday;
      if (WorkingDays[4].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Thursday;
      if (WorkingDays[5].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Friday;
      if (WorkingDays[6].Enabled) m_operprop.PagerDays |= PagerWorkingDays.Saturday;
    }
  }

  /// <summary>
  /// Fires when rbAlerts is checked or unchecked; clearing the data source first makes
  /// SetJobOrAlertView take its assign branch.
  /// </summary>
  private void rbAlerts_CheckedChanged(object sender, System.EventArgs e) {
    // подготавливаем ui для задачи и списка оповещений

    gridAlerts.DataSource = null;
    SetJobOrAlertView(rbAlerts.Checked);
  }
  /// <summary>
  /// Switches the shared grid between the editable alerts view and the read-only jobs view and sets
  /// the list label to match.
  /// </summary>
  private void SetJobOrAlertView(bool Alerts) {

    if (Alerts) {
      try {
        lblAlertList.Text = Settings.Resource.OperatorProperties.GetResString("lblAlertList");
        gridAlerts.MainView = gridAlertsView;
        // When the alert list is already bound it is only refreshed and the first row focused;
        // otherwise it is bound.
        if (gridAlerts.DataSource == m_operprop.sendAlertToArray) {
          gridAlerts.RefreshDataSource();
          if (m_operprop.sendAlertToArray.Count > 0) {
            gridAlertsView.FocusedRowHandle = 0;
          }
        } else {
          gridAlerts.DataSource = m_operprop.sendAlertToArray;
        }
      } catch (Exception e) {
        // что-то пошло не так - разматываем все
        WriteLog(e.Message, SeverityLevels.Error);
      }
    } else {
      // The data source is cleared before MainView changes so the old view is not bound to the new
      // list.
      gridAlerts.DataSource = null;
      lblAlertList.Text = Settings.Resource.OperatorProperties.GetResString("lblJobList");
      gridAlerts.MainView = gridJobsView;
      gridAlerts.DataSource = m_operprop.JobNotifyArray;
      if (m_operprop.JobNotifyArray.Count > 0) {
        gridJobsView.FocusedRowHandle = 0;
      }
    }
  }

  private void gridAlertsView_CellValueChanging(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e) {
    // The name column is read-only. The others are matched by field name, so reordering them does
    // not change which flag is set.
    if (e.Column.FieldName != "Name") {
      // e.Value holds the checkbox's new state before the cell is posted, and the matching flag of
      // the row's SendAlertTo is set from it.
      SendAlertTo al = (SendAlertTo)gridAlertsView.GetRow(e.RowHandle);
      bool check = (bool)e.Value;
      gridAlertsView.BeginUpdate();
      if (e.Column.FieldName == "Email") {
        al.Email = check;
      }
      if (e.Column.FieldName == "NetAddress") {
        al.NetAddress = check;
      }
      if (e.Column.FieldName == "Pager") {
        al.Pager = check;
      }
      gridAlertsView.EndUpdate();
      gridAlerts.RefreshDataSource();
    }
  }

  /// <summary>
  /// Stops Delete and Backspace from reaching the time editor so a start or end cell cannot be
  /// emptied.
  /// </summary>
  private void m_repTimeBeginEdit_KeyDown(object sender, KeyEventArgs e) {
    if( e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
    {
      e.Handled = true;
    }
  }

  /// <summary>
  /// When the page is enabled the grid follows the pager rules again; when disabled the grid and
  /// its checkbox are always locked.
  /// </summary>
  private void pnlGeneral_EnabledChanged(object sender, EventArgs e) {

    if (pnlGeneral.Enabled) {
      UpdatePagerControls();
    } else {
      StyleFormatter.Disable(gridDays);
      m_repCheck.Enabled = false;
    }
  }

  /// <summary>
  /// Enabling or disabling the Notifications page also switches the shared alert checkbox editor
  /// and the alerts grid.
  /// </summary>
  private void pnlNotifications_EnabledChanged(object sender, EventArgs e) {
    if (pnlNotifications.Enabled) {
      m_repAlertCheck.Enabled = true;
      StyleFormatter.Enable(gridAlerts);
    } else {
      StyleFormatter.Disable(gridAlerts);
      m_repAlertCheck.Enabled = false;
    }
  }

  /// <summary>
  /// The model raises this on the save thread; Invoke runs the real handler on the UI thread and
  /// blocks the worker until it finishes.
  /// </summary>
  private void m_operprop_OnApplyError(ApplyResult arg) {
    if (VisiblePage.InvokeRequired) {
      VisiblePage.Invoke(new ApplyHandler(m_operprop_OnApplyError_InMainThread), new object[] { arg });
    } else {
      m_operprop_OnApplyError_InMainThread(arg);
    }
  }

  /// <summary>
  /// After a failed save, the Notifications grid is re-bound to the model's lists. Aborted runs are
  /// only logged; others stop progress as failed and show either the full exception or the message.
  /// </summary>
  private void m_operprop_OnApplyError_InMainThread(ApplyResult arg) {
    if (arg.Operation == CurrentThreadOperation.Save) {
      SetJobOrAlertView(this.rbAlerts.Checked);
    }
    if (!arg.Aborted) {
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
      ag.StopSuccess = false;
      SendProgressEvent(ag);
      if (arg.ShowException) {
        MsgBox.ShowException(Settings.SaveExceptionString, subWindowCaption, arg.Message);
      } else {
        MsgBox.ShowError(VisiblePage, arg.Message, subWindowCaption);
      }
    }

    WriteLog(arg.Message, SeverityLevels.Warning);

  }

  // обработка успешного окончания синхронизации
  private void m_operprop_OnApplySuccessful(ApplyResult arg) {
    if (VisiblePage.InvokeRequired) {
      VisiblePage.Invoke(new ApplyHandler(m_operprop_OnApplySuccessful_InMainThread), new object[] { arg });
    } else {
      m_operprop_OnApplySuccessful_InMainThread(arg);
    }
  }

  /// <summary>
  /// Progress is stopped for a Read and for a Save unless m_ChangingOperator is set. A saved new
  /// operator raises Create with its name and ID; a Save or Delete then asks the host to close.
  /// </summary>
  private void m_operprop_OnApplySuccessful_InMainThread(ApplyResult arg) {
    if ((arg.Operation == CurrentThreadOperation.Save && !m_ChangingOperator) || arg.Operation == CurrentThreadOperation.Read) {
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
      ag.StopSuccess = true;
      SendProgressEvent(ag);
    }
    if (arg.Operation == CurrentThreadOperation.Save) {
      if (NewOperator) {
        OnSomeActionHappened(new ActionEventArgs(SQLServerObjectAction.Create, SQLServerObjects.Operator, m_operprop.Name, m_operprop.ID));
      } else {
        ActionEventArgs ag;
        // If the name differs from the one loaded, a Rename action is raised carrying OldName.
        // Otherwise a Modify action is raised. A new operator always raises Create.
        if (m_InitialName != m_operprop.Name) {
          ag = new ActionEventArgs(SQLServerObjectAction.Rename, SQLServerObjects.Operator, m_operprop.Name, m_operprop.ID);
          ag.OldName = m_InitialName;
        } else {
          ag = new ActionEventArgs(SQLServerObjectAction.Modify, SQLServerObjects.Operator, m_operprop.Name, m_operprop.ID);
        }
        OnSomeActionHappened(ag);
      }
    }

    if (arg.Operation == CurrentThreadOperation.Save || arg.Operation == CurrentThreadOperation.Delete) {
      OnWantToQuit(new EventArgs());
    }
  }

  /// <summary>
  /// Unlike the apply handlers, this does not marshal to the UI thread; it forwards on whichever
  /// thread the model raises it.
  /// </summary>
  private void m_operprop_OnUpdateProgress(ProgressBarMoveEventArgs e) {
    SendProgressEvent(new ProgressEventArgs(ProcessAction.SetProgress, e.CurPos));
  }

  // обработка успешного окончания синхронизации
  private void m_NetSend_OnApplySuccessful(EventArgs arg) {
    // Called on the net send thread; Invoke moves the progress Stop onto the UI thread.
    if (VisiblePage.InvokeRequired) {
      VisiblePage.Invoke(new NetSend.NetSendEventHandler(m_NetSend_OnApplySuccessful_InMainThread), new object[] { arg });
    } else {
      m_NetSend_OnApplySuccessful_InMainThread(arg);
    }
  }

  private void m_NetSend_OnApplySuccessful_InMainThread(EventArgs arg) {
    // выставляем состояние прогресса
    ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
    ag.StopSuccess = true;
    SendProgressEvent(ag);
  }

  private void m_NetSend_OnApplyError(ApplyResult arg) {
    if (VisiblePage.InvokeRequired) {
      VisiblePage.Invoke(new ApplyHandler(m_NetSend_OnApplyError_InMainThread), new object[] { arg });
    } else {
      m_NetSend_OnApplyError_InMainThread(arg);
    }
  }

  /// <summary>
  /// A ThreadAbortException from StopHandler is only logged, since StopHandler shows its own
  /// warning; any other error stops progress as failed and is shown.
  /// </summary>
  private void m_NetSend_OnApplyError_InMainThread(ApplyResult arg) {
    WriteLog(arg.Message, SeverityLevels.Warning);
    if (!(arg.InnerException is ThreadAbortException)) {
      // выставляем состояние прогресса
      ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Stop);
      ag.StopSuccess = false;
      SendProgressEvent(ag);

      MsgBox.ShowError(VisiblePage, arg.Message, subWindowCaption);
    }
  }
  #endregion

#region "Specific stuff"
  /// <summary>
  /// Combines the channel flags of every alert with the given name; with no match the result stays
  /// Dont. Example: an alert with E-mail and Pager set gives Email | Pager.
  /// </summary>
  public OperatorNotifyType GetNotifyTypeOfAlert(string AlertName) {
    OperatorNotifyType notifyType = OperatorNotifyType.Dont;
    foreach (SendAlertTo al in m_operprop.sendAlertToArray) {
      if (al.Name == AlertName) {
        if (al.Email)
          notifyType |= OperatorNotifyType.Email;
        if (al.NetAddress)
          notifyType |= OperatorNotifyType.NetSend;
        if (al.Pager)
          notifyType |= OperatorNotifyType.Pager;
      }
    }
    return notifyType;
  }
  #endregion
  /// <summary>
  /// Static, so one setting covers every instance; it controls the Help button and IsHelpAvailable.
  /// </summary>
  private static bool showHelp = true;
  public static bool ShowHelp {
    set {
      showHelp = value;
    }
    get {
      return showHelp;
    }
  }

  /// <summary>
  /// The connection given to the constructor, also used for the model and the server caption.
  /// </summary>
  public SqlConnection Connection { get { return con; } }
  #region "PageAbleADOControl"

  private void SendProgressEvent(ProgressEventArgs ag) {
    OnProcessWork(ag);
  }

  /// <summary>
  /// Owner window for message boxes and the control used for Invoke; any CurrentPage other than 0
  /// or 1 gives the History panel, which exists even when it is not a page.
  /// </summary>
  private Panel VisiblePage {
    get {
      if (CurrentPage == 0)
        return pnlGeneral;
      if (CurrentPage == 1)
        return pnlNotifications;
      return pnlHistory;
    }
  }
  /// <summary>
  /// Only calls the base implementation; the model, connection and threads are not released here.
  /// </summary>
  protected override void Dispose(bool disposing) {
    base.Dispose(disposing);
  }
  public event EventHandler RenameForm;

  /// <summary>
  /// Raises RenameForm for subscribers, if any.
  /// </summary>
  public void OnRenameForm(EventArgs e) {
    if (RenameForm != null) RenameForm(this, e);
  }

  public event ProcessEventHandler ProcessWork;

  /// <summary>
  /// Every progress report from this control goes out through this event.
  /// </summary>
  private void OnProcessWork(ProgressEventArgs e) {
    if (ProcessWork != null) ProcessWork(e);
  }
  #endregion


  #region "PageAble ADO events handler"
  /// <summary>
  /// Aborts whichever thread applyThread holds, save or net send test, and then shows the aborted
  /// warning; the aborted thread's error then arrives through its error handler.
  /// </summary>
  public void StopHandler(object sender, EventArgs e) {
    WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("ThreadStopped"), SeverityLevels.Warning);
    // Abort on a suspended thread throws, so the thread is resumed first; one blocked in a server call
    // is only SuspendRequested. applyThread must already have been started by a save or a net-send test.
    if ((applyThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0) {
      applyThread.Resume();
    }
    applyThread.Abort();
    MsgBox.ShowThreadAbortedWarning(VisiblePage, subWindowCaption);
  }

  /// <summary>
  /// Rebuilds PagerDays from the day grid the same way rbAlwaysActive_CheckedChanged does. It runs
  /// before each save and script because toggling a day's Enabled box does not update the model by
  /// itself.
  /// </summary>
  private void SaveProperties() {
    m_operprop.PagerDays = PagerWorkingDays.AlwaysActive;
    if (rbDuringTimes.Checked) {
      if (WorkingDays[0].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Sunday;
      if (WorkingDays[1].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Monday;
      if (WorkingDays[2].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Tuesday;
      if (WorkingDays[3].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Wednesday;
      if (WorkingDays[4].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Thursday;
      if (WorkingDays[5].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Friday;
      if (WorkingDays[6].Enabled)
        m_operprop.PagerDays |= PagerWorkingDays.Saturday;
    }
  }

  /// <summary>
  /// Folds the day grid into the model and then runs the save checks and the save.
  /// </summary>
  public void OKHandler(object sender, EventArgs e) {
    WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("ButtonOKclick"), SeverityLevels.Information);
    SaveProperties();
    ApplyChanges(false);
  }

  /// <summary>
  /// Only logs; the edits already written into m_operprop are not undone here.
  /// </summary>
  public void CancelHandler(object sender, EventArgs e) {
    WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("CancelBtnClick"), SeverityLevels.Information);
    Settings.LoggerWriteCloseComponentString(Settings.OperatorPropertiesUnitName);
  }
  /// <summary>
  /// Reloads the named operator into this same control, reapplies the new-operator name, refills
  /// the controls and asks the host to retitle the form. Errors are shown and logged, not rethrown.
  /// </summary>
  private void ReLoadOperator(string OperatorName) {
    try {
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgRead"), false, new TimeSpan(0, 0, 0, 10)));
      m_operprop.ReloadOperator(OperatorName);
      m_InitialName = m_operprop.Name;
      if (NewOperator && NameForNewlyCreatedOperator != string.Empty) {
        m_operprop.Name = NameForNewlyCreatedOperator;
      }
      FirstDataLoad();
      SetJobOrAlertView(rbAlerts.Checked);

      RenameForm(this, new EventArgs());
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));
    } catch (Exception e) {
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));
      SetJobOrAlertView(rbAlerts.Checked);

      WriteLog(e.Message, SeverityLevels.Error);
      MsgBox.ShowException(e.Message, subWindowCaption);
    }
  }
  /// <summary>
  /// Same reload path as ReLoadOperator but with an empty name and a refresh message; after
  /// reporting failed progress and re-binding the grid it rethrows the error to the caller.
  /// </summary>
  private void RefreshOperator() {
    try {
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgRefresh"), false, new TimeSpan(0, 0, 0, 10)));
      m_operprop.ReloadOperator(string.Empty);
      m_InitialName = m_operprop.Name;
      if (NewOperator && NameForNewlyCreatedOperator != string.Empty) {
        m_operprop.Name = NameForNewlyCreatedOperator;
      }
      FirstDataLoad();
      SetJobOrAlertView(rbAlerts.Checked);

      RenameForm(this, new EventArgs());
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, true));

      UpdatePagerControls();
    } catch (Exception e) {
      SendProgressEvent(new ProgressEventArgs(ProcessAction.Stop, false));

      SetJobOrAlertView(rbAlerts.Checked);

      throw e;
    }
  }

  public void RefreshHandler(object sender, EventArgs e) {
    RefreshOperator();
  }
  /// <summary>
  /// Acts on the thread last stored in applyThread.
  /// </summary>
  public void ResumeProcessHandler(object sender, EventArgs e) {
    applyThread.Resume();
  }

  /// <summary>
  /// Suspends the same thread; StopHandler resumes a suspended thread before it aborts it.
  /// </summary>
  public void SuspendProcessHandler(object sender, EventArgs e) {
    applyThread.Suspend();
  }
  /// <summary>
  /// CurrentPage is updated before the change, so VisiblePage and HelpTopic report the wanted page
  /// from then on.
  /// </summary>
  public void BeforePageChangedHandler(object sender, PageChangesEventArgs e) {
    CurrentPage = e.WantedPageNumber;
  }

  /// <summary>
  /// Refresh and Script are always offered; Help only while the static ShowHelp is true.
  /// </summary>
  public ToolBarButtons GetButtonStatus() {
    if (ShowHelp)
      return ToolBarButtons.Refresh | ToolBarButtons.Script | ToolBarButtons.Help;
    return ToolBarButtons.Refresh | ToolBarButtons.Script;
  }
  public void AfterPageChangedHandler(object sender, EventArgs e) {
  }
  /// <summary>
  /// Folds the day grid into the model first so the script reflects the current schedule. The same
  /// progress args object is sent twice, first as Start and then changed to Stop.
  /// </summary>
  public string GenerateScript(bool SilentMode) {
    WriteLog(Settings.Resource.OperatorPropertiesLog.GetResString("GeneratingScript"), SeverityLevels.Information);
    string script = null;
    ProgressEventArgs ag = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgScript"), false, new TimeSpan(0, 0, 1));
    SendProgressEvent(ag);
    SaveProperties();
    try {
      script = m_operprop.GenerateScript();
      ag.Action = ProcessAction.Stop;
      ag.StopSuccess = true; SendProgressEvent(ag);
    } catch (Exception ex) {
      ag.Action = ProcessAction.Stop;
      // A script failure reports StopSuccess as false, and returns an empty string instead of
      // throwing.
      ag.StopSuccess = false; SendProgressEvent(ag);
      // In silent mode the error is reported only through the progress event and the empty return
      // value.
      if (!SilentMode)
        MsgBox.ShowError(VisiblePage, ex.Message, subWindowCaption);
      return string.Empty;
    }
    return script;
  }
  //________________________________________________________________________________
  public event SelectPageEventHandler DisablePage;
  /// <summary>
  /// Raises DisablePage for subscribers, if any.
  /// </summary>
  private void OnDisablePage(SelectPageEventArgs e) {
    if (DisablePage != null) DisablePage(e);
  }
  //someone wants to disable current page. return true to grant request
  //________________________________________________________________________________
  public event SelectPageEventHandler EnablePage;
  /// <summary>
  /// Raises EnablePage for subscribers, if any.
  /// </summary>
  private void OnEnablePage(SelectPageEventArgs e) {
    if (EnablePage != null) EnablePage(e);
  }
  //I want to enable page PageNumber
  //________________________________________________________________________________
  public void ChangeDatabase(object sender, string NewDatabase) {
  }
  //________________________________________________________________________________

  public event SelectPageEventHandler ChangeSelectedPage;

  //_______________________________________________________________________________
  public event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened;
  /// <summary>
  /// Raised by the save success handler with the Create, Rename or Modify action for the operator.
  /// </summary>
  private void OnSomeActionHappened(ActionEventArgs e) {
    if (SomeActionHappened != null)
      SomeActionHappened(this, e);
  }
  //_______________________________________________________________________________

  public event EventHandler WantToQuit;
  /// <summary>
  /// With no WantToQuit subscriber nothing happens, not even the close log entry or detaching the
  /// grids.
  /// </summary>
  protected void OnWantToQuit(EventArgs e) {
    if (WantToQuit != null) {
      Settings.LoggerWriteCloseComponentString(Settings.OperatorPropertiesUnitName);
      // отцепляем datasource от грида - возможно будет это причиной проблем колбаской вверх на Form.Closed
      gridAlerts.DataSource = null;
      gridDays.DataSource = null;
      WantToQuit(this, e);
    }
  }
  /// <summary>
  /// Mirrors the static ShowHelp setting.
  /// </summary>
  public bool IsHelpAvailable {
    get { return ShowHelp; }
  }
  #endregion

  /// <summary>
  /// Shared by both time editors: a value that is not a DateTime is replaced by today's midnight
  /// formatted as a time string. e.Cancel is never set, so validation never holds focus in the
  /// cell.
  /// </summary>
  private void m_repTimeBeginEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
    if (gridDaysView.ActiveEditor.EditValue.GetType()!=typeof(System.DateTime))
    {
      gridDaysView.ActiveEditor.EditValue = DateTimeFormat.DateTimeToString(new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, 0, 0, 0),DateFormat.Time);
    }
  }
 }
}
