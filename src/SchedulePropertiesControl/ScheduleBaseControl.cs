/*
 * Edits one schedule object (ScheduleADOProperties) in a modal form and reports the result through
 * events. A private constructor builds and lays out the controls first. Each public constructor
 * then creates or receives the schedule object, attaches the change handlers and calls LoadData to
 * copy the object into the controls. While the user edits, handlers write control values back into
 * the shared object and refresh the description memo. The m_LoadingData flag stops several of
 * those write-backs while LoadData is filling the controls. OK validates with PreventSavingError,
 * then executes or saves the object and raises SomeActionHappened and ScriptChanges; Cancel rolls
 * the object back when the form closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;

using DevExpress.XtraEditors;

using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;

using ProjectStrings = Quest.DBAdmin.MsSql.SqlNsJM.UI.Schedule.Resources.ProjectStrings;
using Quest.JobManagement;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.SchedulePropertiesControl
{
  /// <summary>
  /// Dialog for editing the properties of a job schedule.
  /// </summary>
  public class ScheduleBaseControl : Form, ISqlNsWindow
  //------------------------------------------------------------
  {
    #region Constants

    /// <summary>
    /// Left offset in pixels for the name-row labels and for the group box and label on the empty
    /// panel.
    /// </summary>
    private const int mc_Indent = 10;

    #endregion

    #region Fields

    /// <summary>
    /// True only while LoadData runs. Handlers that check it skip copying control values into the
    /// schedule object, so half-loaded controls can't overwrite values not yet shown. Only some
    /// handlers check it: the time, date, end-date radio and enabled handlers write back
    /// regardless.
    /// </summary>
    bool m_LoadingData;
    private SimpleButton btnOK;
    private SimpleButton btnCancel;
    private GroupBox gbOccurs;
    private SimpleButton btnHelp;
    private CheckEdit rbWeekly;
    private CheckEdit rbMonthly;
    private CheckEdit rbDaily;
    private Panel panelM;
    private ComboBoxEdit cboMWeekNum;
    private Label lblMMonth2;
    private Label lblMofEvery2;
    private Label lblMMonth;
    private Label lblMofEvery;
    private CheckEdit rbMThe;
    private CheckEdit rbMDay;
    private Panel panelD;
    private Label lblDdays;
    private Label lblDEvery;
    private Panel panelW;
    private CheckEdit chkWSa;
    private CheckEdit chkWT;
    private CheckEdit chkWSu;
    private CheckEdit chkWF;
    private CheckEdit chkWW;
    private CheckEdit chkWTh;
    private CheckEdit chkWM;
    private Label lblWweeks_on;
    private Label lblWEvery;
    private GroupBox gbFrequency;
    private SpinAdvanced spnDDaySpin;
    private SpinAdvanced spnWWeekSpin;
    private SpinAdvanced spnMDay;
    private SpinAdvanced spnMMonthDay;
    private SpinAdvanced spnMMonthThe;
    private SpinAdvanced spnOccursEvery;
    private ComboBoxEdit cboMWeekDays;
    private GroupBox gbDailyFreq;
    private CheckEdit rbOccursEvery;
    private CheckEdit rbOccursOnceAt;
    private TimeEdit tedOccursOnceAt;
    private ComboBoxEdit cboOccursEvery;
    private Label lblStartingAt;
    private Label lblEndingAt;
    private TimeEdit tedStartAt;
    private TimeEdit tedEndAt;
    private ComboBoxEdit cboScheduleType;
    private Label lblScheduleType;
    private Label lblName;
    private TextEdit txtName;
    private Panel panelNames;
    private Label lblJobName;
    private TextEdit txtJobName;
    private GroupBox gbDuration;
    private Label lblDurStartDate;
    private CheckEdit rbDurNoEndDate;
    private CheckEdit rbDurEndDate;
    private Panel panelRecurring;
    private Panel panelOneTime;
    private GroupBox gbOneTimeOccur;
    private Label lblOneOnDate;
    private DateEdit dedOneOnDate;
    private Label lblOneAtTime;
    private TimeEdit tedOneAtTime;
    private DateEdit dedDurEndDate;
    private DateEdit dedDurStartDate;
    private Panel panelDescr;
    private GroupBox gbDescription;
    private MemoEdit memDesc;
    private CheckEdit chkEnabled;
    //------------------------------------------------------------
    /// <summary>
    /// Property PLObject
    /// </summary>
    /// <returns></returns>
    public ScheduleADOProperties PLObject
    {
      // Returns the same instance the handlers change as the user edits, so callers see the edited
      // values after the dialog closes.
      get { return m_plScheduleProperties; }
    }
    /// <summary>
    /// ExecOnExit
    /// </summary>
    //------------------------------------------------------------
    public bool ExecOnExit
    {
      // When true, OK runs the object's ExecuteScript. When false, OK calls SaveUIState and raises
      // ScriptChanges with the generated script instead.
      get;
      set;
      //--------
    }
    //---------
    /// <summary>
    /// ShowJobNameInCaption
    /// </summary>
    //------------------------------------------------------------
    public bool ShowJobNameInCaption
    {
      get
      {
        return showJobNameInCaption;
        //--------
      }
      set
      {
        // UpdateCaption runs only on a real change. It can run before a schedule object is
        // assigned; its catch then leaves the window caption empty.
        if (showJobNameInCaption != value) 
        {
          showJobNameInCaption = value;
          UpdateCaption();
          //--------
        }
        //--------
      }
      //---------
    }
    /// <summary>
    /// Schedule properties edited by the dialog.
    /// </summary>
    protected ScheduleADOProperties m_plScheduleProperties;

    /// <summary>
    /// The empty panel, group box and label are shown instead of the recurring and one-time panels
    /// for the auto-start and idle schedule types.
    /// </summary>
    private Label lblEmpty;
    private Panel panelEmpty;
    private GroupBox gbEmpty;

    /// <summary>
    /// Only together with IsNewSchedule does this make OK report a New action instead of Rename or
    /// Modify.
    /// </summary>
    bool m_isNewForJob = false;
    /// <summary>
    /// Set once by the private constructor. It is true through the SQL-command constructor, and
    /// through the xml constructor when isNew is true. When true, MyInitialize shows the job name
    /// row and hides the enabled check box.
    /// </summary>
    private bool WithJobName;
    /// <summary>
    /// Server name parsed from the connection string. OnSomeActionHappened puts it into events that
    /// carry no server name.
    /// </summary>
    protected string serverName;
    /// <summary>
    /// May stay null for the object and xml constructors when the schedule has no connection.
    /// ShareProperties then returns null and the caption omits the server part.
    /// </summary>
    private SqlConnection con;
    /// <summary>
    /// Starts as the opposite of WithJobName, because the private constructor overwrites it. The
    /// job name is left out of the caption when the job name row is already on screen.
    /// </summary>
    private bool showJobNameInCaption = true;
    #endregion

    #region Constructors
    /// <summary>
    /// Editing the given schedule's properties
    /// </summary>
    //------------------------------------------------------------
    public ScheduleBaseControl(ScheduleADOProperties schedule, bool isNew)
        : this(false)
    //------------------------------------------------------------
    {
        // The flag is stored before anything else. SetDefaults runs on the passed object before
        // its connection is read. Handlers are attached before LoadData, so the control changes
        // made by LoadData reach them while m_LoadingData is set.
        m_isNewForJob = isNew;
        m_plScheduleProperties = schedule;
        m_plScheduleProperties.SetDefaults();
        con = schedule.Connection;
        if (con != null)
            serverName = ADOHelper.GetServerNameFromConnectionString(con.ConnectionString);
        SetEventHandlers();
        LoadData();
    }

    /// <summary>
    /// Caption for message boxes. UpdateCaption sets it to the new-schedule or job-schedule text
    /// without the schedule name or server part. It stays empty until UpdateCaption first runs.
    /// </summary>
    private string m_MsgBoxCaption = "";
    /// <summary>
    /// Minimal size of window.
    /// </summary>
    private Size minSize = new Size(592 + SystemInformation.FrameBorderSize.Width * 2,
      466 + SystemInformation.CaptionHeight + SystemInformation.FrameBorderSize.Height * 2);
    //------------------------------------------------------------
    private ScheduleBaseControl(bool WithJobName)
    //------------------------------------------------------------
    {
      // The controls are built and laid out here, before a public constructor assigns
      // m_plScheduleProperties. For that reason MyInitialize must not touch the schedule object,
      // and no handler that reads it is attached yet.
      Settings.LoggerWriteOpenComponentString(Settings.SchedulePropertiesUnitName);
      this.WithJobName = WithJobName;
      // =====
      showJobNameInCaption = !WithJobName;
      // This creates the designer controls, so it must come before MyInitialize, which positions
      // and replaces several of them.
      ScheduleControlPreConstructor();
      // =====
      MyInitialize();
      // =====
    }

    //------------------------------------------------------------
    /// <param name="connection">Connection to SQL server.</param>
    public ScheduleBaseControl(SqlConnection connection)
    //------------------------------------------------------------
        : this(false)
    {
        // =====
        con = connection;
        // The connection must not be null, because its ConnectionString is read here. This
        // constructor alone attaches no handlers and leaves the schedule object unset; the other
        // connection constructors chain to it and supply both.
        serverName = ADOHelper.GetServerNameFromConnectionString(con.ConnectionString);
        // =====
    }
    //---------
    /// <summary>
    /// Editing exsisted schedule's properties 
    /// </summary>
    /// <param name="connection">Connection to SQL server</param>
    /// <param name="JobScheduleName">Name of Schedule</param>
    /// <param name="isNewSchedule">Whether schedule is new or not</param>
    /// <param name="JobName">Name of Job in case shedule is of Job (not given for Maintenance Plans)</param>
    /// <param name="JobID">Job ID to support different jobs with the same name</param>
    /// <param name="NeedConnection">Open connection (close otherwise)</param>
    /// <param name="ExistedSchedulesNames">Used to check duplication of new schedule's name</param>
    //------------------------------------------------------------
    public ScheduleBaseControl(SqlConnection connection, string JobScheduleName, bool isNewSchedule,
      string JobName, string JobID, bool NeedConnection, 
      string[] ExistedSchedulesNames
      )
      : this(connection)
    //------------------------------------------------------------
    {
      // Loads the schedule by name. The existing names are passed on for the duplicate-name and
      // duplicate-description checks in PreventSavingError.
      m_isNewForJob = isNewSchedule;
      m_plScheduleProperties = new ScheduleADOProperties(con, JobScheduleName,
        isNewSchedule, JobName, JobID, NeedConnection,
        ExistedSchedulesNames);
      SetEventHandlers();
      LoadData();
    }
    //----------
    /// <summary>
    /// Editing exsisted schedule's properties 
    /// </summary>
    /// <param name="connection">Connection to SQL server</param>
    /// <param name="ScheduleID">Id of Schedule</param>
    /// <param name="isNewSchedule">Whether schedule is new or not</param>
    /// <param name="JobName">Name of Job in case shedule is of Job (not given for Maintenance Plans)</param>
    /// <param name="JobID">Job ID to support different jobs with the same name</param>
    /// <param name="NeedConnection">Open connection (close otherwise)</param>
    /// <param name="ExistedSchedulesNames">Used to check duplication of new schedule's name</param>
    //------------------------------------------------------------
    public ScheduleBaseControl(SqlConnection connection, int ScheduleID,
      bool isNewSchedule, string JobName, string JobID, bool NeedConnection, 
      string[] ExistedSchedulesNames)
      : this(connection)
    //----------
    {
      // Same as the name-based constructor, but the schedule is looked up by its numeric ID.
      m_isNewForJob = isNewSchedule;
      m_plScheduleProperties = new ScheduleADOProperties(con, ScheduleID,
        isNewSchedule, JobName, JobID, NeedConnection, ExistedSchedulesNames);
      SetEventHandlers();
      LoadData();
    }
    //----------
    /// <summary>
    /// Creating new schedule's properties 
    /// </summary>
    /// <param name="connection">Connection to SQL server</param>
    /// <param name="SQLCommand">Command for schedule's job</param>
    //------------------------------------------------------------
    public ScheduleBaseControl(SqlConnection connection, string SQLCommand)
      : this(true)
    //------------------------------------------------------------
    {
      // Chains to this(true), so the job name row is shown, the enabled check box is hidden and
      // the caption omits the job. The connection is set here because this constructor doesn't go
      // through the connection constructor; the schedule object needs it on the next line.
      con = connection;
      m_plScheduleProperties = new ScheduleADOProperties(con, SQLCommand);
      // =====
      serverName = ADOHelper.GetServerNameFromConnectionString(con.ConnectionString);
      SetEventHandlers();
      LoadData();
      // =====
    }
    //----------
    /// <summary>
    /// Creating schedule's properties from xml
    /// </summary>
    /// <param name="xmlSchedule">Schedule in xml-format</param>
    /// <param name="isNew">If new creates defaults values</param>
    //------------------------------------------------------------
    public ScheduleBaseControl(string xmlSchedule, bool isNew)
        : this(isNew)
    //------------------------------------------------------------
    {
        // =====
        ScheduleADOProperties pl = ScheduleADOProperties.FromXml(xmlSchedule);
        // =====
        con = pl.Connection;
        // isNew was passed to the private constructor as WithJobName, so a new xml schedule gets
        // the job name row. The connection comes from the deserialized object and may be null.
        m_plScheduleProperties = pl;
        if (con != null)
            serverName = ADOHelper.GetServerNameFromConnectionString(con.ConnectionString);
        SetEventHandlers();
        LoadData();
        // =====
    }
    // для получения SS.
    private ShareProperties shareProperties;
    /// <summary>
    /// Property ShareProperties
    /// </summary>
    /// <returns></returns>
    protected ShareProperties ShareProperties
    {
      // Created on first read and cached; UpdateCaption is the usual first reader. Without a
      // connection it returns null and nothing is cached.
      get
      {
        if (con == null) return null;
        if (shareProperties == null)
        {
          shareProperties = new ShareProperties(con);
        }
        return shareProperties;
      }
    }
    /// <summary>
    /// Builds the window caption from the prefix, then " - name" for existing schedules, then ". ",
    /// then the optional job text and the server text. Example for an existing schedule S on job J:
    /// prefix " - S. " + job text for J + " " + server name and version. Any exception empties the
    /// caption.
    /// </summary>
    private void UpdateCaption()
    {
      // =====
      string src;
      try
      {
        if (m_plScheduleProperties.IsNewSchedule)
        {
          src = ProjectStrings.captNewSchedule;
          // Only the prefix goes into the message-box caption; the schedule name and server part
          // added below stay out of it.
          m_MsgBoxCaption = src;
        }
        else
        {
          src = ProjectStrings.captJobSchedule;
          m_MsgBoxCaption = src;
          src += " - " + m_plScheduleProperties.ScheduleName;
        }
        // Appended in both branches, so a new schedule's caption is the prefix followed by ". ".
        src += ". ";
        if (showJobNameInCaption)
        {
          src += string.Format(ProjectStrings.captJob,
            m_plScheduleProperties.JobName);
          src += " ";
        }
        ShareProperties sp = ShareProperties;
        if (sp != null)
        {
          src += ProjectStrings.cptServer + " - " + sp.ServerName + " ("
            + sp.ProductVersion + ")";
        }
      }
      catch
      {
        src = string.Empty;
      }
      this.Text = src;
      // =====
    }
    /// <summary>
    /// Instead of method InitializeComponent() of VS,
    /// must be called by the inherited controls.
    /// </summary>
    //------------------------------------------------------------
    public void ScheduleControlPreConstructor()
    //------------------------------------------------------------
    {
      // =====
      InitializeComponent();
      // =====
      this.Size = minSize;
      // The form opens at its minimum size, so it can be enlarged but not shrunk below the
      // starting size.
      this.MinimumSize = minSize;
      // =====
      this.StartPosition = FormStartPosition.CenterScreen;
      // =====
    }
    /// <summary>
    /// Moved here from constructor.
    /// </summary>
    //------------------------------------------------------------
    protected void SetEventHandlers()
    //------------------------------------------------------------
    {
      // =====
      txtName.Validated += new EventHandler(txtName_Validated);
      // Must run after MyInitialize, because MyInitialize replaces the spin fields with new
      // SpinAdvanced instances. It also sets the first radio and combo values, and those must not
      // reach the handlers before a schedule object exists.
      txtJobName.Validated += new EventHandler(txtJobName_Validated);
      // has to be loaded in any case.
      cboScheduleType.SelectedIndexChanged += new EventHandler(this.cboScheduleType_SelectedIndexChanged);
      cboOccursEvery.SelectedIndexChanged += new EventHandler(Combo_SelectedIndexChanged);
      cboMWeekDays.SelectedIndexChanged += new EventHandler(Combo_SelectedIndexChanged);
      cboMWeekNum.SelectedIndexChanged += new EventHandler(Combo_SelectedIndexChanged);
      // Only rbDurEndDate is subscribed. The handler's else branch covers the no-end-date choice,
      // which is reached when this radio becomes unchecked.
      rbDurEndDate.CheckedChanged += new EventHandler(rbDurationEndDate_CheckedChanged);
      // The three Occurs radios share one handler. It reads which radio is checked rather than the
      // sender, so it gives the same result whichever radio raised the event.
      rbMonthly.CheckedChanged += new EventHandler(rbOccurs_CheckedChanged);
      rbWeekly.CheckedChanged += new EventHandler(rbOccurs_CheckedChanged);
      rbDaily.CheckedChanged += new EventHandler(rbOccurs_CheckedChanged);
      // Only rbMDay is subscribed; the relative-day mode is handled by the else branch when rbMDay
      // is unchecked.
      rbMDay.CheckedChanged += new EventHandler(rbMonthlyOccurs_CheckedChanged);
      // Only rbOccursOnceAt is subscribed; the "occurs every" mode is handled by the else branch
      // when it is unchecked.
      rbOccursOnceAt.CheckedChanged += new EventHandler(rbDaylyFrequency_CheckedChanged);
      chkEnabled.CheckedChanged += new EventHandler(chkEnabled_CheckedChanged);
      dedDurEndDate.EditValueChanged += new EventHandler(dedDurEndDate_EditValueChanged);
      // The one-time date goes through DateEdit_Validated on both validation and value change. The
      // duration dates have their own EditValueChanged handlers.
      dedOneOnDate.Validated += new EventHandler(DateEdit_Validated);
      dedOneOnDate.EditValueChanged += new EventHandler(DateEdit_Validated);
      dedDurStartDate.EditValueChanged += new EventHandler(dedDurStartDate_EditValueChanged);
      // The four time editors share one handler that picks the schedule property by the editor's
      // Name.
      tedEndAt.EditValueChanged += new EventHandler(TimeEdit_Validated);
      tedOccursOnceAt.EditValueChanged += new EventHandler(TimeEdit_Validated);
      tedOneAtTime.EditValueChanged += new EventHandler(TimeEdit_Validated);
      tedStartAt.EditValueChanged += new EventHandler(TimeEdit_Validated);
      dedDurEndDate.EditValueChanged += new EventHandler(dedDurEndDate_EditValueChanged);
      // =====
      spnDDaySpin.TextChanged += new EventHandler(Spin_TextChanged);
      spnMDay.TextChanged += new EventHandler(Spin_TextChanged);
      spnMMonthDay.TextChanged += new EventHandler(Spin_TextChanged);
      spnMMonthThe.TextChanged += new EventHandler(Spin_TextChanged);
      spnOccursEvery.TextChanged += new EventHandler(Spin_TextChanged);
      spnWWeekSpin.TextChanged += new EventHandler(Spin_TextChanged);
      spnDDaySpin.Validated += new EventHandler(SpinValidated);
      spnMDay.Validated += new EventHandler(SpinValidated);
      spnMMonthDay.Validated += new EventHandler(SpinValidated);
      spnMMonthThe.Validated += new EventHandler(SpinValidated);
      spnOccursEvery.Validated += new EventHandler(SpinValidated);
      spnWWeekSpin.Validated += new EventHandler(SpinValidated);
      // =====
      chkWF.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWM.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWSa.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWSu.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWT.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWTh.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
      chkWW.CheckStateChanged += new EventHandler(Validate_Weekdays_Checkboxes);
    }
    #endregion

    #region Methods

    //------------------------------------------------------------
    private void MyInitialize()
    //------------------------------------------------------------
    {
      // =====
      // installing style controllers to buttons and memo
      StyleFormatter.SetStyleControllers(this);
      // =====
      Localize(this);
      // =====
      panelDescr.Visible = false;
      // The description panel starts hidden. The empty, one-time and recurring panels start
      // visible and are settled later: the one-time panel is hidden once laid out, and LoadData's
      // type selection decides the rest.
      panelEmpty.Visible = true;
      panelOneTime.Visible = true;
      panelRecurring.Visible = true;
      // =====
      string[] s = new string[]{
        ProjectStrings.itmComboStartAuto, ProjectStrings.itmComboIDle,
         ProjectStrings.itmComboRecurring, ProjectStrings.itmComboOneTime
      };
      cboScheduleType.Properties.Items.Clear();
      // The item order fixes the index meaning used by LoadData and
      // cboScheduleType_SelectedIndexChanged: 0 auto start, 1 idle, 2 recurring, 3 one time.
      cboScheduleType.Properties.Items.AddRange(s);
      cboScheduleType.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // =====
      s = new string[] { ProjectStrings.itmThe1, ProjectStrings.itmThe2, ProjectStrings.itmThe3, 
         ProjectStrings.itmThe4, ProjectStrings.itmTheLast 
      };
      cboMWeekNum.Properties.Items.Clear();
      // Indexes 0 to 4 map to FrequencyRelativeInterval 1, 2, 4, 8 and 16 in
      // Combo_SelectedIndexChanged; LoadData maps them back.
      cboMWeekNum.Properties.Items.AddRange(s);
      // =====
      s = new string[] { ProjectStrings.itemTimeUnitHours, 
         ProjectStrings.itemTimeUnitMinutes 
      };
      cboOccursEvery.Properties.Items.Clear();
      // Index 0 means hours and 1 means minutes. The sub-day unit and the spin's maximum follow
      // this index.
      cboOccursEvery.Properties.Items.AddRange(s);
      // =====
      s = new string[] { ProjectStrings.itmWDSunday, ProjectStrings.itmWDMonday,
         ProjectStrings.itmWDTuesday, ProjectStrings.itmWDWednesday,
         ProjectStrings.itmWDThursday, ProjectStrings.itmWDFriday,
         ProjectStrings.itmWDSaturday, ProjectStrings.itmWDDay,
         ProjectStrings.itmWDWeekDay, ProjectStrings.itmWDWeekendDay
      };
      cboMWeekDays.Properties.Items.Clear();
      // Index i maps to a FrequencyInterval of i + 1 for relative monthly schedules. For example,
      // the eighth item (index 7) stores 8 and the last item (index 9) stores 10.
      cboMWeekDays.Properties.Items.AddRange(s);
      // =====
      // In other forms MaxLength value is set in NameControl's descendent.
      txtName.Properties.MaxLength = 128;
      txtJobName.Properties.MaxLength = 128;
      // =====
      // Removing the standard dropdown button, and adding a new one, because Version 11.1
      // supports more than 1 button.
      cboScheduleType.Properties.Buttons.Clear();
      cboScheduleType.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      // =====
      lblName.Left = mc_Indent;
      lblScheduleType.Left = mc_Indent;
      lblJobName.Left = mc_Indent;
      // Without a job name row, the name and type rows move up and the enabled check box sits
      // right of the type combo. With the designer sizes (panel right 616, combo left 144, check
      // box width 75), the combo is 616 − 144 − 15 − 75 = 382 wide and the check box starts at
      // 531.
      if (!WithJobName)
      {
        lblJobName.Visible = false;
        txtJobName.Visible = false;
        chkEnabled.Visible = true;
        txtName.Top = panelNames.Top + 10;
        lblName.Top = txtName.Top;
        cboScheduleType.Top = txtName.Bottom + 5;
        lblScheduleType.Top = cboScheduleType.Top;
        cboScheduleType.Width = panelNames.Right - cboScheduleType.Left - 15 - chkEnabled.Width;
        chkEnabled.Location = new Point(cboScheduleType.Right + 5, cboScheduleType.Top);
        chkEnabled.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      }
      else
      {
        // With a job name row, the rows stack as job name, schedule name and type, 5 pixels apart.
        // The enabled check box is hidden, so the type combo runs to 10 pixels from the panel
        // edge.
        lblJobName.Visible = true;
        txtJobName.Visible = true;
        chkEnabled.Visible = false;
        txtJobName.Top = panelNames.Top + 10;
        lblJobName.Top = txtJobName.Top;
        txtName.Top = txtJobName.Bottom + 5;
        lblName.Top = txtName.Top;
        cboScheduleType.Top = txtName.Bottom + 5;
        lblScheduleType.Top = cboScheduleType.Top;
        cboScheduleType.Width = panelNames.Right - cboScheduleType.Left - 10;
      }
      // =====
      txtJobName.Width = panelNames.Right - txtName.Left - 10;
      txtJobName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      txtName.Width = panelNames.Right - txtName.Left - 10;
      txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      cboScheduleType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      // =====
      panelNames.Height = lblScheduleType.Bottom + 5;
      panelNames.Location = new Point(0, 0);
      panelNames.Width = this.ClientSize.Width;
      panelNames.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      // =====
      panelD.Top = panelW.Top = panelM.Top = gbOccurs.Top;
      panelD.Left = panelW.Left = panelM.Left = gbOccurs.Right + 10;
      panelD.Dock = panelW.Dock = panelM.Dock = DockStyle.Fill;
      // =====
      rbDaily.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbWeekly.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbMonthly.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      // A shared RadioGroupIndex makes these CheckEdits mutually exclusive. Groups 1 to 4 keep the
      // Occurs, monthly-mode, daily-frequency and duration radios independent of each other.
      rbDaily.Properties.RadioGroupIndex = 1;
      rbWeekly.Properties.RadioGroupIndex = 1;
      rbMonthly.Properties.RadioGroupIndex = 1;
      // =====
      // Daily
      // =====
      lblDEvery.Location = new Point(5, 5);
      lblDdays.Top = lblDEvery.Top;
      // =====
      spnDDaySpin = new SpinAdvanced();
      spnDDaySpin.Name = "spnDDaySpin";
      spnDDaySpin.Properties.MaxValue = 366;
      spnDDaySpin.Properties.MinValue = 1;
      spnDDaySpin.Left = lblDEvery.Right + 5;
      spnDDaySpin.Top = lblDEvery.Top - 1;
      spnDDaySpin.Height = lblDEvery.Height;
      // Fills the gap between the "every" and "days" labels, less 10 pixels.
      spnDDaySpin.Width = lblDdays.Left - lblDEvery.Right - 10;
      spnDDaySpin.TabIndex = 1;
      panelD.Controls.Add(spnDDaySpin);
      
      // =====
      // Weekly
      // =====
      const int buttonWidth = 80;
      // Siting some controls.
      lblWEvery.Location = lblDEvery.Location;
      lblWEvery.TextAlign = ContentAlignment.MiddleLeft;
      lblWweeks_on.Location = lblDdays.Location;
      lblWweeks_on.TextAlign = ContentAlignment.MiddleLeft;
      // =====
      spnWWeekSpin = new SpinAdvanced();
      spnWWeekSpin.Name = "spnWWeekSpin";
      // The weekly recurrence is limited to 1 through 52 weeks.
      spnWWeekSpin.Properties.MaxValue = 52;
      spnWWeekSpin.Properties.MinValue = 1;
      spnWWeekSpin.Left = lblWEvery.Right + 5;
      spnWWeekSpin.Top = lblWEvery.Top - 1;
      spnWWeekSpin.Height = lblWEvery.Height;
      spnWWeekSpin.Width = lblWweeks_on.Left - lblWEvery.Right - 10;
      spnWWeekSpin.TabIndex = 1;
      spnWWeekSpin.Properties.AccessibleName = "spinWeeklyWeekNumber";
      panelW.Controls.Add(spnWWeekSpin);
      // Adjusting widths.
      chkWM.Width = chkWT.Width = chkWW.Width = chkWTh.Width = chkWF.Width
        = chkWSa.Width = chkWSu.Width = buttonWidth;
      chkWW.Width += 5;
      // Locating checkboxes.
      chkWM.Location = new Point(lblWEvery.Left, lblWEvery.Bottom + 5);
      chkWT.Location = new Point(chkWM.Right + 5, chkWM.Top);
      chkWW.Location = new Point(chkWT.Right + 5, chkWM.Top);
      chkWTh.Location = new Point(chkWW.Right + 5, chkWM.Top);
      chkWF.Location = new Point(chkWTh.Right + 5, chkWM.Top);
      chkWSa.Location = new Point(lblWEvery.Left, chkWM.Bottom + 5);
      chkWSu.Location = new Point(chkWSa.Right + 5, chkWSa.Top);
      // =====
      // Monthly
      // =====
      rbMDay.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbMThe.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbMDay.Properties.RadioGroupIndex = 2;
      rbMThe.Properties.RadioGroupIndex = 2;
      // =====
      spnMDay = new SpinAdvanced();
      // Adjusting widths.
      rbMDay.Width = rbMThe.Width;
      lblMofEvery.Location = new Point(rbMDay.Right + 60 + 10, rbMDay.Top);
      rbMThe.Location = new Point(rbMDay.Left, rbMDay.Bottom + 10);
      cboMWeekNum.Location = new Point(rbMThe.Right + 5, rbMThe.Top);
      cboMWeekNum.Width = buttonWidth - 10;
      cboMWeekNum.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      cboMWeekDays.Location = new Point(cboMWeekNum.Right + 5, rbMThe.Top);
      cboMWeekDays.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      cboMWeekDays.Width = buttonWidth + 20;
      // =====
      lblMofEvery2.Location = new Point(cboMWeekDays.Width + cboMWeekDays.Left + 5, rbMThe.Top);
      lblMMonth2.Location = new Point(lblMofEvery2.Right + spnMDay.Width + 10, rbMThe.Top);
      lblMMonth.Location = new Point(lblMofEvery2.Left, rbMDay.Top);
      
      
      // =====
      cboMWeekNum.Properties.Buttons.Clear();
      cboMWeekNum.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      // =====
      cboMWeekDays.Properties.Buttons.Clear();
      cboMWeekDays.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      // =====
      spnMDay.Name = "spnMDay";
      // Day of month, 1 through 31. It is written to FrequencyInterval when the day-of-month mode
      // is active.
      spnMDay.Properties.MaxValue = 31;
      spnMDay.Properties.MinValue = 1;
      spnMDay.Left = rbMDay.Right + 5;
      spnMDay.Top = rbMDay.Top;
      spnMDay.Height = rbMDay.Height;
      spnMDay.Width = 60;
      spnMDay.TabIndex = 1;
      panelM.Controls.Add(spnMDay);

      spnMMonthDay = new SpinAdvanced();
      spnMMonthDay.Name = "spnMMonthDay";
      // Month count for the day-of-month mode, 1 through 12. Its width runs to the right edge of
      // cboMWeekDays.
      spnMMonthDay.Properties.MaxValue = 12;
      spnMMonthDay.Properties.MinValue = 1;
      spnMMonthDay.Left = lblMofEvery.Right + 5;
      spnMMonthDay.Top = lblMofEvery.Top;
      spnMMonthDay.Height = lblMofEvery.Height;
      // Width = right edge of cboMWeekDays minus the spin's left, so this spin lines up with the
      // combo row below.
      spnMMonthDay.Width = cboMWeekDays.Left + cboMWeekDays.Width - spnMMonthDay.Left;
      spnMMonthDay.TabIndex = 3;
      panelM.Controls.Add(spnMMonthDay);
      
      spnMMonthThe = new SpinAdvanced();
      spnMMonthThe.Name = "spnMMonthThe";
      // Month count for the relative mode, 1 through 12. It writes the same
      // FrequencyRecurrenceFactor as spnMMonthDay.
      spnMMonthThe.Properties.MaxValue = 12;
      spnMMonthThe.Properties.MinValue = 1;
      spnMMonthThe.Left = lblMofEvery2.Right + 5;
      spnMMonthThe.Top = lblMofEvery2.Top;
      spnMMonthThe.Height = lblMofEvery2.Height;
      spnMMonthThe.Width = 100;
      spnMMonthThe.TabIndex = 8;
      panelM.Controls.Add(spnMMonthThe);
     
      // =====
      // select first values
      rbMDay.Checked = true;
      rbDaily.Checked = true;
      // =====
      // Setting the time buttons.
      tedOccursOnceAt.Properties.Buttons.Clear();
      // The editor's buttons are replaced with a single default EditorButton. The same is done for
      // the other time editors below.
      tedOccursOnceAt.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
      tedStartAt.Properties.Buttons.Clear();
      tedEndAt.Properties.Buttons.Clear();
      tedStartAt.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
      tedEndAt.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
      cboOccursEvery.Properties.Buttons.Clear();
      cboOccursEvery.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(
      DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      // =====
      rbOccursOnceAt.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbOccursEvery.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbOccursOnceAt.Properties.RadioGroupIndex = 3;
      rbOccursEvery.Properties.RadioGroupIndex = 3;
      // =====
      spnOccursEvery = new SpinAdvanced();
      spnOccursEvery.Name = "spnOccursEvery";
      // Starts at the hour limit of 24. cboOccursEvery_SelectedValueChanged switches it between 24
      // and 60 when the unit changes.
      spnOccursEvery.Properties.MaxValue = 24;
      spnOccursEvery.Properties.MinValue = 1;
      spnOccursEvery.Left = tedOccursOnceAt.Left;
      spnOccursEvery.Top = rbOccursEvery.Top + 1;
      spnOccursEvery.Height = rbOccursEvery.Height;
      spnOccursEvery.TabIndex = 3;
      spnOccursEvery.Value = 1;
      spnOccursEvery.Width = 50;
      gbDailyFreq.Controls.Add(spnOccursEvery);
      // =====
      cboOccursEvery.Left = spnOccursEvery.Right + 5;
      cboOccursEvery.Top = spnOccursEvery.Top;
      // =====
      lblStartingAt.Location = new Point(cboOccursEvery.Right+5, spnOccursEvery.Top);
      lblEndingAt.Location = new Point(lblStartingAt.Left, lblStartingAt.Bottom+5);
      // =====
      tedStartAt.Location = new Point(lblStartingAt.Right+5, lblStartingAt.Top);
      tedEndAt.Location = new Point(lblEndingAt.Right+5, lblEndingAt.Top);
      // Once-at is the starting sub-day mode. The enabled states set further down match this
      // choice.
      rbOccursOnceAt.Checked = true;  
      // =====
      rbDurEndDate.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbDurNoEndDate.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
      rbDurEndDate.Properties.RadioGroupIndex = 4;
      rbDurNoEndDate.Properties.RadioGroupIndex = 4;
      // =====
      dedDurStartDate.Properties.Buttons.Clear();
      dedDurStartDate.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      dedDurEndDate.Properties.Buttons.Clear();
      dedDurEndDate.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      // =====
      lblDurStartDate.Location = new Point(10, 20);
      dedDurStartDate.Location = new Point(lblDurStartDate.Right + 5, lblDurStartDate.Top);
      rbDurEndDate.Location = new Point(dedDurStartDate.Right + 5, lblDurStartDate.Top);
      rbDurNoEndDate.Location = new Point(rbDurEndDate.Left, rbDurEndDate.Bottom + 5);
      dedDurEndDate.Location = new Point(rbDurEndDate.Right + 5, lblDurStartDate.Top);
      // An end date is the starting duration choice; LoadData switches to no end date when the
      // schedule's end date is the maximum date.
      rbDurEndDate.Checked = true;
      // =====
      // Panel Recurring
      // =====
      panelRecurring.Width = this.ClientSize.Width;
      // Occures Group Box
      gbOccurs.Location = new Point(10, 5);
      // The Occurs box is sized to end 10 pixels below its last radio. The frequency box takes the
      // same height and the remaining width.
      gbOccurs.Size = new Size(gbOccurs.Width, rbMonthly.Bottom + 10);
      // Frequency Group Box
      gbFrequency.Location = new Point(gbOccurs.Right + 10, gbOccurs.Top);
      gbFrequency.Size = new Size(panelRecurring.Width - 20 - gbOccurs.Right, gbOccurs.Height);
      // Daily Frequency Group Box
      gbDailyFreq.Location = new Point(10, gbOccurs.Bottom + 5);
      // The daily-frequency and duration boxes span the panel width less 20 pixels. Each is sized
      // to end 10 pixels below its lowest control.
      gbDailyFreq.Size = new Size(panelRecurring.Width - 20, tedEndAt.Bottom + 10);
      // Duration Group Box
      gbDuration.Location = new Point(10, gbDailyFreq.Bottom + 5);
      gbDuration.Size = new Size(panelRecurring.Width - 20, rbDurNoEndDate.Bottom + 10);
      // Antchors
      gbFrequency.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      gbDailyFreq.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      gbDuration.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      // Initial controls settings
      spnMDay.Enabled = true;
      spnMMonthDay.Enabled = true;
      spnMMonthThe.Enabled = false;
      cboMWeekNum.Enabled = false;
      cboMWeekDays.Enabled = false;

      lblMofEvery.Enabled = true;
      lblMMonth.Enabled = true;
      lblMMonth2.Enabled = false;
      lblMofEvery2.Enabled = false;

      tedOccursOnceAt.Enabled = true;
      cboOccursEvery.Enabled = false;
      tedStartAt.Enabled = false;
      tedEndAt.Enabled = false;
      lblStartingAt.Enabled = false;
      lblEndingAt.Enabled = false;
      spnOccursEvery.Enabled = false;
      
      // =====
      panelRecurring.Location = new Point(0, panelNames.Bottom);
      // The recurring panel sits under the names panel and ends 5 pixels below the duration box.
      panelRecurring.Height = gbDuration.Bottom + 5;
      panelRecurring.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      // =====
      // Panel One Time
      // =====
      panelOneTime.Width = this.ClientSize.Width;
      // =====
      dedOneOnDate.Properties.Buttons.Clear();
      dedOneOnDate.Properties.Buttons.Add(
        new DevExpress.XtraEditors.Controls.EditorButton(
        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo));
      tedOneAtTime.Properties.Buttons.Clear();
      tedOneAtTime.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton());
      // =====
      lblOneOnDate.Location = new Point(gbOneTimeOccur.Location.X + 5, gbOneTimeOccur.Location.Y + 5);
      dedOneOnDate.Location = new Point(lblOneOnDate.Right + 5, lblOneOnDate.Top);
      lblOneAtTime.Location = new Point(dedOneOnDate.Right + 5, lblOneOnDate.Top);
      tedOneAtTime.Location = new Point(lblOneAtTime.Right + 5, lblOneOnDate.Top);
      // =====
      gbOneTimeOccur.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;

      // The one-time group box takes the Occurs box's position, so both schedule layouts start at
      // the same spot.
      gbOneTimeOccur.Location = gbOccurs.Location;
      gbOneTimeOccur.Size = new Size(panelOneTime.Width - 20, dedOneOnDate.Bottom + 10);
      // =====
      panelOneTime.Location = new Point(0, panelNames.Bottom);
      panelOneTime.Height = gbOneTimeOccur.Bottom + 5;
      panelOneTime.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
      // =====
      // Panel Description
      // =====
      panelDescr.Width = this.ClientSize.Width;
      // =====
      gbDescription.Location = new Point(10, 0);
      gbDescription.Size = new Size(panelDescr.Width - 20, panelDescr.Height);
      gbDescription.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
      // =====
      memDesc.Location = new Point(gbDescription.Location.X, gbDescription.Location.Y + 20);
      memDesc.Size = new Size(gbDescription.Size.Width - 20, gbDescription.Size.Height - 30);
      memDesc.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
      // installing style controller to description
      StyleFormatter.MemoReadonly(memDesc, true);
      // =====
      panelDescr.Location = new Point(0, panelRecurring.Bottom+5);
      // The description panel fills the client area from its top down to 43 pixels above the
      // bottom. cboScheduleType_SelectedIndexChanged applies the same 43-pixel offset when it
      // moves the panel.
      panelDescr.Height = this.ClientSize.Height - 43 - panelDescr.Top;
      panelDescr.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
      // =====
      // Panel Empty
      // =====
      panelEmpty.Location = new Point(0, panelNames.Bottom);
      panelEmpty.Size = new Size(this.ClientSize.Width,
        this.ClientSize.Height - 43 - panelEmpty.Top);
      panelEmpty.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
      // =====
      gbEmpty.Location = new Point(mc_Indent, 5);
      gbEmpty.Size = new Size(panelEmpty.Width - 20, panelEmpty.Height - 10);
      gbEmpty.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom | AnchorStyles.Top;
      // =====
      lblEmpty.Location = new System.Drawing.Point(mc_Indent, panelEmpty.Height / 2 - lblEmpty.Height / 2);
      lblEmpty.TextAlign = ContentAlignment.MiddleCenter;
      lblEmpty.Width = gbEmpty.Width - 20;
      // =====
      panelOneTime.Visible = false;
      // =====
      dedDurEndDate.Properties.ShowClear = false;
      dedDurStartDate.Properties.ShowClear = false;
      dedOneOnDate.Properties.ShowClear = false;
      // The date editors have no clear button and no text entry, so a date can only be picked from
      // the popup.
      dedDurEndDate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      dedDurStartDate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      dedOneOnDate.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // =====
      cboScheduleType.SelectedIndex = 0;
      cboMWeekNum.SelectedIndex = 0;
      cboOccursEvery.SelectedIndex = 0;
      cboMWeekDays.SelectedIndex = 0;
      // The end-date editor starts at now. LoadData only overwrites it when the schedule has a
      // real end date, so a no-end-date schedule shows now if the user switches to an end date.
      dedDurEndDate.DateTime = DateTime.Now;
      // =====
      btnHelp.Left = ClientSize.Width - btnHelp.Width - 18;
      btnHelp.Top = ClientSize.Height - btnHelp.Height - 12;
      btnOK.Top = btnCancel.Top = btnHelp.Top;
      btnCancel.Left = btnHelp.Left - btnCancel.Width - 8;
      btnOK.Left = btnCancel.Left - btnOK.Width - 8;
      // Auto-scaling to the font scales these positions after the Resize it raises has set them,
      // so they are set again once the form is loaded.
      Load += new EventHandler(ScheduleControl_Resize);
      HelpRequested += new HelpEventHandler(SqlNSForm_HelpRequested);
      // ShowHelp is static, so it is read once here; later changes to it don't re-enable the
      // button on an open form.
      btnHelp.Enabled = ShowHelp;
      // =====
    }
    /// <summary>
    /// Loads data into controls.
    /// </summary>
    //------------------------------------------------------------
    public void LoadData()
    //------------------------------------------------------------
    {
      // =====
      UpdateCaption(); // May have changed after new object is passed to dialog.
      // UpdateCaption runs before the flag is set. From here until the flag is cleared, guarded
      // handlers ignore the control changes below.
      m_LoadingData = true;
      // =====
      txtJobName.Text = m_plScheduleProperties.JobName;
      txtName.Text = m_plScheduleProperties.ScheduleName;
      // =====
      switch (m_plScheduleProperties.FrequencyType)
      {
        // Selecting index 3 runs the type handler when the index changes. With the flag set, the
        // handler skips its start date swap, so the one-time date and time set next are the stored
        // ones.
        case ScheduleFrequencyType.OneTime:
          cboScheduleType.SelectedIndex = 3;
          // =====
          dedOneOnDate.DateTime = m_plScheduleProperties.ActiveStartDate;
          tedOneAtTime.Time = m_plScheduleProperties.ActiveStartTimeOfDay;

          break;
        // rbDaily may already be checked from MyInitialize, in which case no CheckedChanged fires.
        // The explicit call below shows the daily panel and sets the frequency type. The loading
        // flag keeps it from overwriting FrequencyInterval with the spin.
        case ScheduleFrequencyType.Daily:
          cboScheduleType.SelectedIndex = 2;
          rbDaily.Checked = true;

          spnDDaySpin.Value = m_plScheduleProperties.FrequencyInterval;
          rbOccurs_CheckedChanged(rbDaily, new EventArgs());
          break;
        // FrequencyRecurrenceFactor is the week count. FrequencyInterval is a weekday bitmask,
        // Sunday 0x1 through Saturday 0x40. For example, 34 (0x22) checks Monday (0x2) and Friday
        // (0x20). The checkbox handler skips its recompute during loading.
        case ScheduleFrequencyType.Weekly:
          cboScheduleType.SelectedIndex = 2;
          rbWeekly.Checked = true;

          spnWWeekSpin.Value = m_plScheduleProperties.FrequencyRecurrenceFactor;
          
          chkWSu.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x1) == 0x1);
          chkWM.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x2) == 0x2);
          chkWT.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x4) == 0x4);
          chkWW.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x8) == 0x8);
          chkWTh.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x10) == 0x10);
          chkWF.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x20) == 0x20);
          chkWSa.Checked = ((m_plScheduleProperties.FrequencyInterval & 0x40) == 0x40);

          break;
        // In day-of-month mode, FrequencyInterval is the day and FrequencyRecurrenceFactor is the
        // month count.
        case ScheduleFrequencyType.Monthly:
          cboScheduleType.SelectedIndex = 2;
          rbMonthly.Checked = true;
          rbMDay.Checked = true;

          spnMDay.Value = m_plScheduleProperties.FrequencyInterval;
          spnMMonthDay.Value = m_plScheduleProperties.FrequencyRecurrenceFactor;

          break;
        // FrequencyRelativeInterval 1, 2, 4, 8 or 16 selects week-number items 0 to 4.
        // FrequencyInterval 1 to 10 selects day items 0 to 9. Other values leave the combos where
        // they were, index 0 after MyInitialize.
        case ScheduleFrequencyType.MonthlyRelative:
          cboScheduleType.SelectedIndex = 2;
          rbMonthly.Checked = true;
          rbMThe.Checked = true;

          spnMMonthThe.Value = m_plScheduleProperties.FrequencyRecurrenceFactor;

          // Weeks
          if (m_plScheduleProperties.FrequencyRelativeInterval == 1) cboMWeekNum.SelectedIndex = 0;
          if (m_plScheduleProperties.FrequencyRelativeInterval == 2) cboMWeekNum.SelectedIndex = 1;
          if (m_plScheduleProperties.FrequencyRelativeInterval == 4) cboMWeekNum.SelectedIndex = 2;
          if (m_plScheduleProperties.FrequencyRelativeInterval == 8) cboMWeekNum.SelectedIndex = 3;
          if (m_plScheduleProperties.FrequencyRelativeInterval == 16) cboMWeekNum.SelectedIndex = 4;
          // On Days
          if (m_plScheduleProperties.FrequencyInterval == 1) cboMWeekDays.SelectedIndex = 0;
          if (m_plScheduleProperties.FrequencyInterval == 2) cboMWeekDays.SelectedIndex = 1;
          if (m_plScheduleProperties.FrequencyInterval == 3) cboMWeekDays.SelectedIndex = 2;
          if (m_plScheduleProperties.FrequencyInterval == 4) cboMWeekDays.SelectedIndex = 3;
          if (m_plScheduleProperties.FrequencyInterval == 5) cboMWeekDays.SelectedIndex = 4;
          if (m_plScheduleProperties.FrequencyInterval == 6) cboMWeekDays.SelectedIndex = 5;
          if (m_plScheduleProperties.FrequencyInterval == 7) cboMWeekDays.SelectedIndex = 6;
          if (m_plScheduleProperties.FrequencyInterval == 8) cboMWeekDays.SelectedIndex = 7;
          if (m_plScheduleProperties.FrequencyInterval == 9) cboMWeekDays.SelectedIndex = 8;
          if (m_plScheduleProperties.FrequencyInterval == 10) cboMWeekDays.SelectedIndex = 9;

          break;
        // Index 0 is usually already selected from MyInitialize, so no change event would fire.
        // The direct call shows the empty panel and sets the frequency type.
        case ScheduleFrequencyType.AutoStart:
          cboScheduleType.SelectedIndex = 0;

          cboScheduleType_SelectedIndexChanged(this, EventArgs.Empty);

          break;
        // Index 1 differs from the starting index 0, so the change event runs the type handler and
        // shows the empty panel.
        case ScheduleFrequencyType.OnIdle:
          cboScheduleType.SelectedIndex = 1;
          break;
      }
      // =====
      switch (m_plScheduleProperties.FrequencySubDay)
      {
        // The radio and unit combo are set while loading, so their handlers change only the
        // enabled states and don't write the sub-day values back.
        case ScheduleFrequencySubDay.OneTime:
          rbOccursOnceAt.Checked = true;
          break;
        case ScheduleFrequencySubDay.Minute:
          rbOccursEvery.Checked = true;
          cboOccursEvery.SelectedIndex = 1;
          break;
        case ScheduleFrequencySubDay.Hour:
          rbOccursEvery.Checked = true;
          cboOccursEvery.SelectedIndex = 0;
          break;
      }
      // =====
      spnOccursEvery.Value = m_plScheduleProperties.FrequencySubDayInterval == 0 ? 1
        : m_plScheduleProperties.FrequencySubDayInterval;
      // =====
      tedOccursOnceAt.Time = m_plScheduleProperties.ActiveStartTimeOfDay;
      tedStartAt.Time = m_plScheduleProperties.ActiveStartTimeOfDay;
      tedEndAt.Time = m_plScheduleProperties.ActiveEndTimeOfDay;
      // =====
      dedDurStartDate.DateTime = m_plScheduleProperties.ActiveStartDate;

      // An end date on the maximum date's day means no end date; rbDurationEndDate_CheckedChanged
      // stores DateTime.MaxValue for that choice. Only the date part is compared.
      if (m_plScheduleProperties.ActiveEndDate.Date == DateTime.MaxValue.Date)
      {
        rbDurNoEndDate.Checked = true;
      }
      else
      {
        dedDurEndDate.DateTime = m_plScheduleProperties.ActiveEndDate;
        rbDurEndDate.Checked = true;
      }
      // =====
      chkEnabled.Checked = m_plScheduleProperties.Enabled;
      // From here on, guarded handlers copy control changes into the schedule object again.
      m_LoadingData = false;  // indicate no more loading values
      // =====
    }

    string GetFromResource(string key)
    {
      // The resource key is the control's Name. Localize relies on this for controls tagged
      // "localizable".
      return Settings.Resource.ScheduleProperties.GetResString(key);
    }
    
    /// <summary>
    /// Method Localize
    /// Resource loading. Take them with Tag equal  "localizable", call setText method from InitLanguage.
    /// </summary>
    /// <param name="ctl"></param>
    private void Localize(Control ctl)
    {
      // =====
      if (ctl.GetType() == typeof(Label) && ctl != lblEmpty)
      {
        // The exact type test leaves Label subclasses alone. Plain labels other than lblEmpty get
        // a fixed height of 19 and left-middle alignment before the recursion into child controls.
        ctl.Height = 19;
        ((Label)ctl).TextAlign = ContentAlignment.MiddleLeft;
      }
      // =====
      if (ctl.Tag != null && ctl.Tag.ToString().IndexOf("localizable") != -1)
        ctl.Text = GetFromResource(ctl.Name);
      // =====
      foreach (Control c in ctl.Controls) Localize(c);
      // =====
    }
    /// <summary>
    /// Initialize control
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScheduleBaseControl));
      this.btnOK = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
      this.gbFrequency = new System.Windows.Forms.GroupBox();
      this.panelM = new System.Windows.Forms.Panel();
      this.cboMWeekDays = new DevExpress.XtraEditors.ComboBoxEdit();
      this.cboMWeekNum = new DevExpress.XtraEditors.ComboBoxEdit();
      this.lblMMonth2 = new System.Windows.Forms.Label();
      this.lblMofEvery2 = new System.Windows.Forms.Label();
      this.lblMMonth = new System.Windows.Forms.Label();
      this.lblMofEvery = new System.Windows.Forms.Label();
      this.rbMThe = new DevExpress.XtraEditors.CheckEdit();
      this.rbMDay = new DevExpress.XtraEditors.CheckEdit();
      this.panelD = new System.Windows.Forms.Panel();
      this.lblDdays = new System.Windows.Forms.Label();
      this.lblDEvery = new System.Windows.Forms.Label();
      this.panelW = new System.Windows.Forms.Panel();
      this.chkWSa = new DevExpress.XtraEditors.CheckEdit();
      this.chkWT = new DevExpress.XtraEditors.CheckEdit();
      this.chkWSu = new DevExpress.XtraEditors.CheckEdit();
      this.chkWF = new DevExpress.XtraEditors.CheckEdit();
      this.chkWW = new DevExpress.XtraEditors.CheckEdit();
      this.chkWTh = new DevExpress.XtraEditors.CheckEdit();
      this.chkWM = new DevExpress.XtraEditors.CheckEdit();
      this.lblWweeks_on = new System.Windows.Forms.Label();
      this.lblWEvery = new System.Windows.Forms.Label();
      this.gbOccurs = new System.Windows.Forms.GroupBox();
      this.rbWeekly = new DevExpress.XtraEditors.CheckEdit();
      this.rbMonthly = new DevExpress.XtraEditors.CheckEdit();
      this.rbDaily = new DevExpress.XtraEditors.CheckEdit();
      this.gbDailyFreq = new System.Windows.Forms.GroupBox();
      this.tedEndAt = new DevExpress.XtraEditors.TimeEdit();
      this.tedStartAt = new DevExpress.XtraEditors.TimeEdit();
      this.lblEndingAt = new System.Windows.Forms.Label();
      this.lblStartingAt = new System.Windows.Forms.Label();
      this.cboOccursEvery = new DevExpress.XtraEditors.ComboBoxEdit();
      this.tedOccursOnceAt = new DevExpress.XtraEditors.TimeEdit();
      this.rbOccursEvery = new DevExpress.XtraEditors.CheckEdit();
      this.rbOccursOnceAt = new DevExpress.XtraEditors.CheckEdit();
      this.panelNames = new System.Windows.Forms.Panel();
      this.chkEnabled = new DevExpress.XtraEditors.CheckEdit();
      this.lblJobName = new System.Windows.Forms.Label();
      this.txtJobName = new DevExpress.XtraEditors.TextEdit();
      this.cboScheduleType = new DevExpress.XtraEditors.ComboBoxEdit();
      this.lblScheduleType = new System.Windows.Forms.Label();
      this.lblName = new System.Windows.Forms.Label();
      this.txtName = new DevExpress.XtraEditors.TextEdit();
      this.gbDuration = new System.Windows.Forms.GroupBox();
      this.dedDurStartDate = new DevExpress.XtraEditors.DateEdit();
      this.dedDurEndDate = new DevExpress.XtraEditors.DateEdit();
      this.rbDurNoEndDate = new DevExpress.XtraEditors.CheckEdit();
      this.rbDurEndDate = new DevExpress.XtraEditors.CheckEdit();
      this.lblDurStartDate = new System.Windows.Forms.Label();
      this.panelRecurring = new System.Windows.Forms.Panel();
      this.panelOneTime = new System.Windows.Forms.Panel();
      this.gbOneTimeOccur = new System.Windows.Forms.GroupBox();
      this.tedOneAtTime = new DevExpress.XtraEditors.TimeEdit();
      this.lblOneAtTime = new System.Windows.Forms.Label();
      this.dedOneOnDate = new DevExpress.XtraEditors.DateEdit();
      this.lblOneOnDate = new System.Windows.Forms.Label();
      this.panelDescr = new System.Windows.Forms.Panel();
      this.gbDescription = new System.Windows.Forms.GroupBox();
      this.memDesc = new DevExpress.XtraEditors.MemoEdit();
      this.panelEmpty = new System.Windows.Forms.Panel();
      this.gbEmpty = new System.Windows.Forms.GroupBox();
      this.lblEmpty = new System.Windows.Forms.Label();
      this.gbFrequency.SuspendLayout();
      this.panelM.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cboMWeekDays.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboMWeekNum.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMThe.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMDay.Properties)).BeginInit();
      this.panelD.SuspendLayout();
      this.panelW.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkWSa.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWT.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWSu.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWF.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWW.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWTh.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWM.Properties)).BeginInit();
      this.gbOccurs.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.rbWeekly.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMonthly.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDaily.Properties)).BeginInit();
      this.gbDailyFreq.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tedEndAt.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tedStartAt.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboOccursEvery.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tedOccursOnceAt.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOccursEvery.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOccursOnceAt.Properties)).BeginInit();
      this.panelNames.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtJobName.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboScheduleType.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
      this.gbDuration.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurStartDate.Properties.VistaTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurStartDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurEndDate.Properties.VistaTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurEndDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDurNoEndDate.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDurEndDate.Properties)).BeginInit();
      this.panelRecurring.SuspendLayout();
      this.panelOneTime.SuspendLayout();
      this.gbOneTimeOccur.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.tedOneAtTime.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedOneOnDate.Properties.VistaTimeProperties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedOneOnDate.Properties)).BeginInit();
      this.panelDescr.SuspendLayout();
      this.gbDescription.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.memDesc.Properties)).BeginInit();
      this.panelEmpty.SuspendLayout();
      this.gbEmpty.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Location = new System.Drawing.Point(328, 432);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(80, 24);
      this.btnOK.TabIndex = 3;
      this.btnOK.Tag = "localizable";
      this.btnOK.Text = "*OK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(416, 432);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(80, 24);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Tag = "localizable";
      this.btnCancel.Text = "*Cancel";
      // 
      // btnHelp
      // 
      this.btnHelp.Location = new System.Drawing.Point(504, 432);
      this.btnHelp.Name = "btnHelp";
      this.btnHelp.Size = new System.Drawing.Size(80, 24);
      this.btnHelp.TabIndex = 5;
      this.btnHelp.Tag = "localizable";
      this.btnHelp.Text = "*Help";
      this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
      // 
      // gbFrequency
      // 
      this.gbFrequency.Controls.Add(this.panelM);
      this.gbFrequency.Controls.Add(this.panelD);
      this.gbFrequency.Controls.Add(this.panelW);
      this.gbFrequency.Location = new System.Drawing.Point(120, 16);
      this.gbFrequency.Name = "gbFrequency";
      this.gbFrequency.Size = new System.Drawing.Size(480, 112);
      this.gbFrequency.TabIndex = 1;
      this.gbFrequency.TabStop = false;
      this.gbFrequency.Tag = "localizable";
      this.gbFrequency.Text = "*frequency";
      // 
      // panelM
      // 
      this.panelM.Controls.Add(this.cboMWeekDays);
      this.panelM.Controls.Add(this.cboMWeekNum);
      this.panelM.Controls.Add(this.lblMMonth2);
      this.panelM.Controls.Add(this.lblMofEvery2);
      this.panelM.Controls.Add(this.lblMMonth);
      this.panelM.Controls.Add(this.lblMofEvery);
      this.panelM.Controls.Add(this.rbMThe);
      this.panelM.Controls.Add(this.rbMDay);
      this.panelM.Location = new System.Drawing.Point(211, 59);
      this.panelM.Name = "panelM";
      this.panelM.Size = new System.Drawing.Size(408, 88);
      this.panelM.TabIndex = 0;
      // 
      // cboMWeekDays
      // 
      this.cboMWeekDays.EditValue = "";
      this.cboMWeekDays.Location = new System.Drawing.Point(128, 40);
      this.cboMWeekDays.Name = "cboMWeekDays";
      this.cboMWeekDays.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.cboMWeekDays.Size = new System.Drawing.Size(80, 20);
      this.cboMWeekDays.TabIndex = 6;
      // 
      // cboMWeekNum
      // 
      this.cboMWeekNum.EditValue = "";
      this.cboMWeekNum.Location = new System.Drawing.Point(64, 40);
      this.cboMWeekNum.Name = "cboMWeekNum";
      this.cboMWeekNum.Size = new System.Drawing.Size(56, 20);
      this.cboMWeekNum.TabIndex = 5;
      // 
      // lblMMonth2
      // 
      this.lblMMonth2.Location = new System.Drawing.Point(328, 40);
      this.lblMMonth2.Name = "lblMMonth2";
      this.lblMMonth2.Size = new System.Drawing.Size(56, 16);
      this.lblMMonth2.TabIndex = 9;
      this.lblMMonth2.Tag = "localizable";
      this.lblMMonth2.Text = "*month(s)";
      // 
      // lblMofEvery2
      // 
      this.lblMofEvery2.Location = new System.Drawing.Point(216, 40);
      this.lblMofEvery2.Name = "lblMofEvery2";
      this.lblMofEvery2.Size = new System.Drawing.Size(56, 16);
      this.lblMofEvery2.TabIndex = 7;
      this.lblMofEvery2.Tag = "localizable";
      this.lblMofEvery2.Text = "*of every";
      // 
      // lblMMonth
      // 
      this.lblMMonth.Location = new System.Drawing.Point(248, 8);
      this.lblMMonth.Name = "lblMMonth";
      this.lblMMonth.Size = new System.Drawing.Size(56, 23);
      this.lblMMonth.TabIndex = 4;
      this.lblMMonth.Tag = "localizable";
      this.lblMMonth.Text = "*month(s)";
      // 
      // lblMofEvery
      // 
      this.lblMofEvery.Location = new System.Drawing.Point(136, 8);
      this.lblMofEvery.Name = "lblMofEvery";
      this.lblMofEvery.Size = new System.Drawing.Size(56, 16);
      this.lblMofEvery.TabIndex = 2;
      this.lblMofEvery.Tag = "localizable";
      this.lblMofEvery.Text = "*of every";
      // 
      // rbMThe
      // 
      this.rbMThe.Location = new System.Drawing.Point(8, 40);
      this.rbMThe.Name = "rbMThe";
      this.rbMThe.Size = new System.Drawing.Size(48, 19);
      this.rbMThe.TabIndex = 1;
      this.rbMThe.Tag = "localizable";
      // 
      // rbMDay
      // 
      this.rbMDay.Location = new System.Drawing.Point(16, 8);
      this.rbMDay.Name = "rbMDay";
      this.rbMDay.Size = new System.Drawing.Size(48, 19);
      this.rbMDay.TabIndex = 0;
      this.rbMDay.Tag = "localizable";
      // 
      // panelD
      // 
      this.panelD.Controls.Add(this.lblDdays);
      this.panelD.Controls.Add(this.lblDEvery);
      this.panelD.Location = new System.Drawing.Point(338, 43);
      this.panelD.Name = "panelD";
      this.panelD.Size = new System.Drawing.Size(416, 88);
      this.panelD.TabIndex = 12;
      // 
      // lblDdays
      // 
      this.lblDdays.Location = new System.Drawing.Point(128, 8);
      this.lblDdays.Name = "lblDdays";
      this.lblDdays.Size = new System.Drawing.Size(39, 19);
      this.lblDdays.TabIndex = 2;
      this.lblDdays.Tag = "localizable";
      this.lblDdays.Text = "*day(s)";
      this.lblDdays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblDEvery
      // 
      this.lblDEvery.Location = new System.Drawing.Point(16, 8);
      this.lblDEvery.Name = "lblDEvery";
      this.lblDEvery.Size = new System.Drawing.Size(50, 19);
      this.lblDEvery.TabIndex = 0;
      this.lblDEvery.Tag = "localizable";
      this.lblDEvery.Text = "*Every";
      this.lblDEvery.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelW
      // 
      this.panelW.Controls.Add(this.chkWSa);
      this.panelW.Controls.Add(this.chkWT);
      this.panelW.Controls.Add(this.chkWSu);
      this.panelW.Controls.Add(this.chkWF);
      this.panelW.Controls.Add(this.chkWW);
      this.panelW.Controls.Add(this.chkWTh);
      this.panelW.Controls.Add(this.chkWM);
      this.panelW.Controls.Add(this.lblWweeks_on);
      this.panelW.Controls.Add(this.lblWEvery);
      this.panelW.Location = new System.Drawing.Point(419, 18);
      this.panelW.Name = "panelW";
      this.panelW.Size = new System.Drawing.Size(416, 88);
      this.panelW.TabIndex = 13;
      // 
      // chkWSa
      // 
      this.chkWSa.Location = new System.Drawing.Point(16, 56);
      this.chkWSa.Name = "chkWSa";
      this.chkWSa.Size = new System.Drawing.Size(48, 19);
      this.chkWSa.TabIndex = 8;
      this.chkWSa.Tag = "localizable";
      // 
      // chkWT
      // 
      this.chkWT.Location = new System.Drawing.Point(72, 32);
      this.chkWT.Name = "chkWT";
      this.chkWT.Size = new System.Drawing.Size(48, 19);
      this.chkWT.TabIndex = 4;
      this.chkWT.Tag = "localizable";
      // 
      // chkWSu
      // 
      this.chkWSu.Location = new System.Drawing.Point(72, 56);
      this.chkWSu.Name = "chkWSu";
      this.chkWSu.Size = new System.Drawing.Size(48, 19);
      this.chkWSu.TabIndex = 9;
      this.chkWSu.Tag = "localizable";
      // 
      // chkWF
      // 
      this.chkWF.Location = new System.Drawing.Point(256, 32);
      this.chkWF.Name = "chkWF";
      this.chkWF.Size = new System.Drawing.Size(48, 19);
      this.chkWF.TabIndex = 7;
      this.chkWF.Tag = "localizable";
      // 
      // chkWW
      // 
      this.chkWW.Location = new System.Drawing.Point(136, 32);
      this.chkWW.Name = "chkWW";
      this.chkWW.Size = new System.Drawing.Size(48, 19);
      this.chkWW.TabIndex = 5;
      this.chkWW.Tag = "localizable";
      // 
      // chkWTh
      // 
      this.chkWTh.Location = new System.Drawing.Point(200, 32);
      this.chkWTh.Name = "chkWTh";
      this.chkWTh.Size = new System.Drawing.Size(48, 19);
      this.chkWTh.TabIndex = 6;
      this.chkWTh.Tag = "localizable";
      // 
      // chkWM
      // 
      this.chkWM.Location = new System.Drawing.Point(16, 32);
      this.chkWM.Name = "chkWM";
      this.chkWM.Size = new System.Drawing.Size(48, 19);
      this.chkWM.TabIndex = 3;
      this.chkWM.Tag = "localizable";
      // 
      // lblWweeks_on
      // 
      this.lblWweeks_on.Location = new System.Drawing.Point(128, 8);
      this.lblWweeks_on.Name = "lblWweeks_on";
      this.lblWweeks_on.Size = new System.Drawing.Size(72, 16);
      this.lblWweeks_on.TabIndex = 2;
      this.lblWweeks_on.Tag = "localizable";
      this.lblWweeks_on.Text = "*week(s) on:";
      // 
      // lblWEvery
      // 
      this.lblWEvery.Location = new System.Drawing.Point(16, 8);
      this.lblWEvery.Name = "lblWEvery";
      this.lblWEvery.Size = new System.Drawing.Size(50, 19);
      this.lblWEvery.TabIndex = 0;
      this.lblWEvery.Tag = "localizable";
      this.lblWEvery.Text = "*Every";
      // 
      // gbOccurs
      // 
      this.gbOccurs.Controls.Add(this.rbWeekly);
      this.gbOccurs.Controls.Add(this.rbMonthly);
      this.gbOccurs.Controls.Add(this.rbDaily);
      this.gbOccurs.Location = new System.Drawing.Point(16, 16);
      this.gbOccurs.Name = "gbOccurs";
      this.gbOccurs.Size = new System.Drawing.Size(96, 96);
      this.gbOccurs.TabIndex = 0;
      this.gbOccurs.TabStop = false;
      this.gbOccurs.Tag = "localizable";
      this.gbOccurs.Text = "*Occurs";
      // 
      // rbWeekly
      // 
      this.rbWeekly.Location = new System.Drawing.Point(8, 40);
      this.rbWeekly.Name = "rbWeekly";
      this.rbWeekly.Size = new System.Drawing.Size(82, 19);
      this.rbWeekly.TabIndex = 1;
      this.rbWeekly.Tag = "localizable";
      // 
      // rbMonthly
      // 
      this.rbMonthly.Location = new System.Drawing.Point(8, 64);
      this.rbMonthly.Name = "rbMonthly";
      this.rbMonthly.Size = new System.Drawing.Size(82, 19);
      this.rbMonthly.TabIndex = 2;
      this.rbMonthly.Tag = "localizable";
      // 
      // rbDaily
      // 
      this.rbDaily.Location = new System.Drawing.Point(8, 16);
      this.rbDaily.Name = "rbDaily";
      this.rbDaily.Size = new System.Drawing.Size(82, 19);
      this.rbDaily.TabIndex = 0;
      this.rbDaily.Tag = "localizable";
      // 
      // gbDailyFreq
      // 
      this.gbDailyFreq.Controls.Add(this.tedEndAt);
      this.gbDailyFreq.Controls.Add(this.tedStartAt);
      this.gbDailyFreq.Controls.Add(this.lblEndingAt);
      this.gbDailyFreq.Controls.Add(this.lblStartingAt);
      this.gbDailyFreq.Controls.Add(this.cboOccursEvery);
      this.gbDailyFreq.Controls.Add(this.tedOccursOnceAt);
      this.gbDailyFreq.Controls.Add(this.rbOccursEvery);
      this.gbDailyFreq.Controls.Add(this.rbOccursOnceAt);
      this.gbDailyFreq.Location = new System.Drawing.Point(16, 120);
      this.gbDailyFreq.Name = "gbDailyFreq";
      this.gbDailyFreq.Size = new System.Drawing.Size(584, 96);
      this.gbDailyFreq.TabIndex = 2;
      this.gbDailyFreq.TabStop = false;
      this.gbDailyFreq.Tag = "localizable";
      this.gbDailyFreq.Text = "*gbDailyFreq";
      // 
      // tedEndAt
      // 
      this.tedEndAt.EditValue = new System.DateTime(2005, 1, 21, 0, 0, 0, 0);
      this.tedEndAt.Location = new System.Drawing.Point(400, 64);
      this.tedEndAt.Name = "tedEndAt";
      this.tedEndAt.Properties.AccessibleName = "editDailyFinishAt";
      this.tedEndAt.Size = new System.Drawing.Size(96, 20);
      this.tedEndAt.TabIndex = 8;
      // 
      // tedStartAt
      // 
      this.tedStartAt.EditValue = new System.DateTime(2005, 1, 21, 0, 0, 0, 0);
      this.tedStartAt.Location = new System.Drawing.Point(400, 40);
      this.tedStartAt.Name = "tedStartAt";
      this.tedStartAt.Properties.AccessibleName = "editDailyStartAt";
      this.tedStartAt.Size = new System.Drawing.Size(96, 20);
      this.tedStartAt.TabIndex = 6;
      // 
      // lblEndingAt
      // 
      this.lblEndingAt.Location = new System.Drawing.Point(272, 64);
      this.lblEndingAt.Name = "lblEndingAt";
      this.lblEndingAt.Size = new System.Drawing.Size(122, 19);
      this.lblEndingAt.TabIndex = 7;
      this.lblEndingAt.Tag = "localizable";
      this.lblEndingAt.Text = "label1";
      this.lblEndingAt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // lblStartingAt
      // 
      this.lblStartingAt.Location = new System.Drawing.Point(272, 40);
      this.lblStartingAt.Name = "lblStartingAt";
      this.lblStartingAt.Size = new System.Drawing.Size(122, 19);
      this.lblStartingAt.TabIndex = 5;
      this.lblStartingAt.Tag = "localizable";
      this.lblStartingAt.Text = "label1";
      this.lblStartingAt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // cboOccursEvery
      // 
      this.cboOccursEvery.EditValue = "";
      this.cboOccursEvery.Location = new System.Drawing.Point(184, 40);
      this.cboOccursEvery.Name = "cboOccursEvery";
      this.cboOccursEvery.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      this.cboOccursEvery.Size = new System.Drawing.Size(80, 20);
      this.cboOccursEvery.TabIndex = 4;
      this.cboOccursEvery.SelectedValueChanged += new System.EventHandler(this.cboOccursEvery_SelectedValueChanged);
      // 
      // tedOccursOnceAt
      // 
      this.tedOccursOnceAt.EditValue = new System.DateTime(2005, 1, 21, 0, 0, 0, 0);
      this.tedOccursOnceAt.Location = new System.Drawing.Point(120, 16);
      this.tedOccursOnceAt.Name = "tedOccursOnceAt";
      this.tedOccursOnceAt.Properties.AccessibleName = "editDailyOccursAt";
      this.tedOccursOnceAt.Size = new System.Drawing.Size(96, 20);
      this.tedOccursOnceAt.TabIndex = 2;
      // 
      // rbOccursEvery
      // 
      this.rbOccursEvery.Location = new System.Drawing.Point(8, 40);
      this.rbOccursEvery.Name = "rbOccursEvery";
      this.rbOccursEvery.Size = new System.Drawing.Size(112, 19);
      this.rbOccursEvery.TabIndex = 1;
      this.rbOccursEvery.Tag = "localizable";
      // 
      // rbOccursOnceAt
      // 
      this.rbOccursOnceAt.Location = new System.Drawing.Point(8, 16);
      this.rbOccursOnceAt.Name = "rbOccursOnceAt";
      this.rbOccursOnceAt.Size = new System.Drawing.Size(112, 19);
      this.rbOccursOnceAt.TabIndex = 0;
      this.rbOccursOnceAt.Tag = "localizable";
      // 
      // panelNames
      // 
      this.panelNames.Controls.Add(this.chkEnabled);
      this.panelNames.Controls.Add(this.lblJobName);
      this.panelNames.Controls.Add(this.txtJobName);
      this.panelNames.Controls.Add(this.cboScheduleType);
      this.panelNames.Controls.Add(this.lblScheduleType);
      this.panelNames.Controls.Add(this.lblName);
      this.panelNames.Controls.Add(this.txtName);
      this.panelNames.Location = new System.Drawing.Point(0, 0);
      this.panelNames.Name = "panelNames";
      this.panelNames.Size = new System.Drawing.Size(616, 96);
      this.panelNames.TabIndex = 0;
      // 
      // chkEnabled
      // 
      this.chkEnabled.Location = new System.Drawing.Point(520, 64);
      this.chkEnabled.Name = "chkEnabled";
      this.chkEnabled.Size = new System.Drawing.Size(75, 19);
      this.chkEnabled.TabIndex = 6;
      this.chkEnabled.Tag = "localizable";
      // 
      // lblJobName
      // 
      this.lblJobName.Location = new System.Drawing.Point(24, 16);
      this.lblJobName.Name = "lblJobName";
      this.lblJobName.Size = new System.Drawing.Size(120, 23);
      this.lblJobName.TabIndex = 0;
      this.lblJobName.Tag = "localizable";
      this.lblJobName.Text = "label1";
      // 
      // txtJobName
      // 
      this.txtJobName.EditValue = "";
      this.txtJobName.Location = new System.Drawing.Point(144, 16);
      this.txtJobName.Name = "txtJobName";
      this.txtJobName.Size = new System.Drawing.Size(424, 20);
      this.txtJobName.TabIndex = 1;
      // 
      // cboScheduleType
      // 
      this.cboScheduleType.EditValue = "";
      this.cboScheduleType.Location = new System.Drawing.Point(144, 64);
      this.cboScheduleType.Name = "cboScheduleType";
      this.cboScheduleType.Size = new System.Drawing.Size(360, 20);
      this.cboScheduleType.TabIndex = 5;
      // 
      // lblScheduleType
      // 
      this.lblScheduleType.Location = new System.Drawing.Point(24, 64);
      this.lblScheduleType.Name = "lblScheduleType";
      this.lblScheduleType.Size = new System.Drawing.Size(120, 23);
      this.lblScheduleType.TabIndex = 4;
      this.lblScheduleType.Tag = "localizable";
      this.lblScheduleType.Text = "label1";
      // 
      // lblName
      // 
      this.lblName.Location = new System.Drawing.Point(24, 40);
      this.lblName.Name = "lblName";
      this.lblName.Size = new System.Drawing.Size(120, 23);
      this.lblName.TabIndex = 2;
      this.lblName.Tag = "localizable";
      this.lblName.Text = "label1";
      // 
      // txtName
      // 
      this.txtName.EditValue = "";
      this.txtName.Location = new System.Drawing.Point(144, 40);
      this.txtName.Name = "txtName";
      this.txtName.Properties.AccessibleName = "txtScheduleName";
      this.txtName.Size = new System.Drawing.Size(424, 20);
      this.txtName.TabIndex = 3;
      // 
      // gbDuration
      // 
      this.gbDuration.Controls.Add(this.dedDurStartDate);
      this.gbDuration.Controls.Add(this.dedDurEndDate);
      this.gbDuration.Controls.Add(this.rbDurNoEndDate);
      this.gbDuration.Controls.Add(this.rbDurEndDate);
      this.gbDuration.Controls.Add(this.lblDurStartDate);
      this.gbDuration.Location = new System.Drawing.Point(16, 224);
      this.gbDuration.Name = "gbDuration";
      this.gbDuration.Size = new System.Drawing.Size(584, 80);
      this.gbDuration.TabIndex = 3;
      this.gbDuration.TabStop = false;
      this.gbDuration.Tag = "localizable";
      this.gbDuration.Text = "*Duration";
      // 
      // dedDurStartDate
      // 
      this.dedDurStartDate.EditValue = new System.DateTime(2005, 1, 25, 0, 0, 0, 0);
      this.dedDurStartDate.Location = new System.Drawing.Point(120, 24);
      this.dedDurStartDate.Name = "dedDurStartDate";
      this.dedDurStartDate.Properties.AccessibleName = "editDurationStartDate";
      this.dedDurStartDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.dedDurStartDate.Size = new System.Drawing.Size(104, 20);
      this.dedDurStartDate.TabIndex = 1;
      // 
      // dedDurEndDate
      // 
      this.dedDurEndDate.EditValue = new System.DateTime(2005, 1, 25, 0, 0, 0, 0);
      this.dedDurEndDate.Location = new System.Drawing.Point(376, 24);
      this.dedDurEndDate.Name = "dedDurEndDate";
      this.dedDurEndDate.Properties.AccessibleName = "editDurationFinishDate";
      this.dedDurEndDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.dedDurEndDate.Size = new System.Drawing.Size(104, 20);
      this.dedDurEndDate.TabIndex = 4;
      // 
      // rbDurNoEndDate
      // 
      this.rbDurNoEndDate.Location = new System.Drawing.Point(236, 47);
      this.rbDurNoEndDate.Name = "rbDurNoEndDate";
      this.rbDurNoEndDate.Size = new System.Drawing.Size(112, 19);
      this.rbDurNoEndDate.TabIndex = 3;
      this.rbDurNoEndDate.Tag = "localizable";
      // 
      // rbDurEndDate
      // 
      this.rbDurEndDate.Location = new System.Drawing.Point(236, 23);
      this.rbDurEndDate.Name = "rbDurEndDate";
      this.rbDurEndDate.Size = new System.Drawing.Size(112, 19);
      this.rbDurEndDate.TabIndex = 2;
      this.rbDurEndDate.Tag = "localizable";
      // 
      // lblDurStartDate
      // 
      this.lblDurStartDate.Location = new System.Drawing.Point(16, 24);
      this.lblDurStartDate.Name = "lblDurStartDate";
      this.lblDurStartDate.Size = new System.Drawing.Size(56, 16);
      this.lblDurStartDate.TabIndex = 0;
      this.lblDurStartDate.Tag = "localizable";
      this.lblDurStartDate.Text = "*of every";
      this.lblDurStartDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelRecurring
      // 
      this.panelRecurring.Controls.Add(this.gbDuration);
      this.panelRecurring.Controls.Add(this.gbFrequency);
      this.panelRecurring.Controls.Add(this.gbOccurs);
      this.panelRecurring.Controls.Add(this.gbDailyFreq);
      this.panelRecurring.Location = new System.Drawing.Point(0, 96);
      this.panelRecurring.Name = "panelRecurring";
      this.panelRecurring.Size = new System.Drawing.Size(616, 320);
      this.panelRecurring.TabIndex = 1;
      // 
      // panelOneTime
      // 
      this.panelOneTime.Controls.Add(this.gbOneTimeOccur);
      this.panelOneTime.Location = new System.Drawing.Point(88, 120);
      this.panelOneTime.Name = "panelOneTime";
      this.panelOneTime.Size = new System.Drawing.Size(616, 320);
      this.panelOneTime.TabIndex = 15;
      // 
      // gbOneTimeOccur
      // 
      this.gbOneTimeOccur.Controls.Add(this.tedOneAtTime);
      this.gbOneTimeOccur.Controls.Add(this.lblOneAtTime);
      this.gbOneTimeOccur.Controls.Add(this.dedOneOnDate);
      this.gbOneTimeOccur.Controls.Add(this.lblOneOnDate);
      this.gbOneTimeOccur.Location = new System.Drawing.Point(16, 16);
      this.gbOneTimeOccur.Name = "gbOneTimeOccur";
      this.gbOneTimeOccur.Size = new System.Drawing.Size(552, 88);
      this.gbOneTimeOccur.TabIndex = 9;
      this.gbOneTimeOccur.TabStop = false;
      this.gbOneTimeOccur.Tag = "localizable";
      this.gbOneTimeOccur.Text = "*Occurs";
      // 
      // tedOneAtTime
      // 
      this.tedOneAtTime.EditValue = new System.DateTime(2005, 1, 21, 0, 0, 0, 0);
      this.tedOneAtTime.Location = new System.Drawing.Point(264, 32);
      this.tedOneAtTime.Name = "tedOneAtTime";
      this.tedOneAtTime.Size = new System.Drawing.Size(96, 20);
      this.tedOneAtTime.TabIndex = 3;
      // 
      // lblOneAtTime
      // 
      this.lblOneAtTime.Location = new System.Drawing.Point(192, 32);
      this.lblOneAtTime.Name = "lblOneAtTime";
      this.lblOneAtTime.Size = new System.Drawing.Size(56, 16);
      this.lblOneAtTime.TabIndex = 2;
      this.lblOneAtTime.Tag = "localizable";
      this.lblOneAtTime.Text = "*of every";
      this.lblOneAtTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // dedOneOnDate
      // 
      this.dedOneOnDate.EditValue = new System.DateTime(2005, 1, 24, 0, 0, 0, 0);
      this.dedOneOnDate.Location = new System.Drawing.Point(80, 32);
      this.dedOneOnDate.Name = "dedOneOnDate";
      this.dedOneOnDate.Properties.VistaTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.dedOneOnDate.Size = new System.Drawing.Size(96, 20);
      this.dedOneOnDate.TabIndex = 1;
      // 
      // lblOneOnDate
      // 
      this.lblOneOnDate.Location = new System.Drawing.Point(16, 32);
      this.lblOneOnDate.Name = "lblOneOnDate";
      this.lblOneOnDate.Size = new System.Drawing.Size(56, 16);
      this.lblOneOnDate.TabIndex = 0;
      this.lblOneOnDate.Tag = "localizable";
      this.lblOneOnDate.Text = "*of every";
      this.lblOneOnDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // panelDescr
      // 
      this.panelDescr.Controls.Add(this.gbDescription);
      this.panelDescr.Location = new System.Drawing.Point(26, 475);
      this.panelDescr.Name = "panelDescr";
      this.panelDescr.Size = new System.Drawing.Size(584, 189);
      this.panelDescr.TabIndex = 16;
      // 
      // gbDescription
      // 
      this.gbDescription.Controls.Add(this.memDesc);
      this.gbDescription.Location = new System.Drawing.Point(16, 16);
      this.gbDescription.Name = "gbDescription";
      this.gbDescription.Size = new System.Drawing.Size(560, 112);
      this.gbDescription.TabIndex = 0;
      this.gbDescription.TabStop = false;
      this.gbDescription.Tag = "localizable";
      this.gbDescription.Text = "*Description";
      // 
      // memDesc
      // 
      this.memDesc.EditValue = "";
      this.memDesc.Location = new System.Drawing.Point(16, 24);
      this.memDesc.Name = "memDesc";
      this.memDesc.Size = new System.Drawing.Size(528, 56);
      this.memDesc.TabIndex = 0;
      // 
      // panelEmpty
      // 
      this.panelEmpty.Controls.Add(this.gbEmpty);
      this.panelEmpty.Location = new System.Drawing.Point(96, 448);
      this.panelEmpty.Name = "panelEmpty";
      this.panelEmpty.Size = new System.Drawing.Size(200, 64);
      this.panelEmpty.TabIndex = 17;
      // 
      // gbEmpty
      // 
      this.gbEmpty.Controls.Add(this.lblEmpty);
      this.gbEmpty.Location = new System.Drawing.Point(8, 8);
      this.gbEmpty.Name = "gbEmpty";
      this.gbEmpty.Size = new System.Drawing.Size(184, 48);
      this.gbEmpty.TabIndex = 0;
      this.gbEmpty.TabStop = false;
      this.gbEmpty.Tag = "localizable";
      this.gbEmpty.Text = "groupBox1";
      // 
      // lblEmpty
      // 
      this.lblEmpty.Location = new System.Drawing.Point(64, 16);
      this.lblEmpty.Name = "lblEmpty";
      this.lblEmpty.Size = new System.Drawing.Size(56, 16);
      this.lblEmpty.TabIndex = 17;
      this.lblEmpty.Tag = "localizable";
      this.lblEmpty.Text = "*of every";
      this.lblEmpty.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
      // 
      // ScheduleBaseControl
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(728, 534);
      this.Controls.Add(this.panelDescr);
      this.Controls.Add(this.panelRecurring);
      this.Controls.Add(this.panelEmpty);
      this.Controls.Add(this.panelOneTime);
      this.Controls.Add(this.panelNames);
      this.Controls.Add(this.btnHelp);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "ScheduleBaseControl";
      this.Tag = "";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ScheduleBaseControl_FormClosing);
      this.Resize += new System.EventHandler(this.ScheduleControl_Resize);
      this.gbFrequency.ResumeLayout(false);
      this.panelM.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.cboMWeekDays.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboMWeekNum.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMThe.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMDay.Properties)).EndInit();
      this.panelD.ResumeLayout(false);
      this.panelW.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkWSa.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWT.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWSu.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWF.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWW.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWTh.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkWM.Properties)).EndInit();
      this.gbOccurs.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.rbWeekly.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbMonthly.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDaily.Properties)).EndInit();
      this.gbDailyFreq.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tedEndAt.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tedStartAt.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboOccursEvery.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tedOccursOnceAt.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOccursEvery.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbOccursOnceAt.Properties)).EndInit();
      this.panelNames.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkEnabled.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtJobName.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cboScheduleType.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
      this.gbDuration.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.dedDurStartDate.Properties.VistaTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurStartDate.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurEndDate.Properties.VistaTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedDurEndDate.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDurNoEndDate.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.rbDurEndDate.Properties)).EndInit();
      this.panelRecurring.ResumeLayout(false);
      this.panelOneTime.ResumeLayout(false);
      this.gbOneTimeOccur.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.tedOneAtTime.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedOneOnDate.Properties.VistaTimeProperties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dedOneOnDate.Properties)).EndInit();
      this.panelDescr.ResumeLayout(false);
      this.gbDescription.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.memDesc.Properties)).EndInit();
      this.panelEmpty.ResumeLayout(false);
      this.gbEmpty.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    /// <summary>
    /// prevent error
    /// </summary>
    protected bool PreventSavingError()
    {
      // Returns true when the dialog must stay open. The checks run in order, and the first
      // failure shows its message, usually focuses the field and returns. Reaching the end returns
      // false.
      bool errorOccured = false;
      // =====
      if (txtName.Text.Trim().Length == 0)
      {
        // A name made only of spaces counts as empty, because it is trimmed first.
        MsgBox.ShowErrorModal(ProjectStrings.errSetName, m_MsgBoxCaption);
        txtName.Focus();
        return true;
      }
      // =====
      if (m_plScheduleProperties.CheckExistedScheduleName())
      {
        // The check runs on the object's ScheduleName, which txtName_Validated updates from the
        // text box.
        MsgBox.ShowErrorModal(ProjectStrings.errAlreadyExist, m_MsgBoxCaption);
        txtName.Focus();
        return true;
      }
      // checking for duplication of new schedule's description
      int duplicateDescriptionIndex = m_plScheduleProperties.CheckExistedScheduleDescription(DescriptionUI());
      // The description built from the current controls is compared with those of existing
      // schedules. The returned index picks the clashing schedule's name from
      // ExistedSchedulesNames for the message; a negative index means no clash.
      if (duplicateDescriptionIndex >= 0)
      {
        string message =
          string.Format(ProjectStrings.errAlreadyExistDesc,
          m_plScheduleProperties.ExistedSchedulesNames[duplicateDescriptionIndex]);
        MsgBox.ShowErrorModal(message, m_MsgBoxCaption);
        return true;
      }
      // =====
      if (!m_plScheduleProperties.IsJobSchedule && txtJobName.Text.Trim() == string.Empty)
      {
        // A job name is required only for schedules that aren't job schedules, which is where the
        // job name row is used.
        MsgBox.ShowErrorModal(ProjectStrings.errSetJobName, m_MsgBoxCaption);
        txtJobName.Focus();
        return true;
      }
      // =====
      if (rbWeekly.Checked && cboScheduleType.SelectedIndex == 2)
      {
        // Checked only for recurring weekly schedules. The loop scans the weekly panel for
        // CheckEdits named with the chkW prefix and needs at least one checked.
        bool selected = false;
        foreach (Control c in panelW.Controls)
        {
          if (c.GetType() == typeof(CheckEdit) && 
              c.Name.Substring(0, 4) == "chkW" &&
              ((CheckEdit)c).Checked
              )
          {
            selected = true;
          }
        }

        if (!selected)
        {
          MsgBox.ShowErrorModal(ProjectStrings.errSelectOne, m_MsgBoxCaption);
          chkWM.Focus();
          return true;
        }
      }

      // The date checks apply only when the end-date editor is enabled, which means the end-date
      // radio is chosen, and the type is a recurring one.
      if (dedDurEndDate.Enabled && 
        m_plScheduleProperties.FrequencyType != ScheduleFrequencyType.AutoStart &&
        m_plScheduleProperties.FrequencyType != ScheduleFrequencyType.OneTime &&
        m_plScheduleProperties.FrequencyType != ScheduleFrequencyType.OnIdle
        )
      {
        // An end date earlier than the start date is rejected outright; only the date parts are
        // compared.
        if (dedDurEndDate.DateTime.Date < dedDurStartDate.DateTime.Date)
        {
          MsgBox.ShowErrorModal(ProjectStrings.errBadStartDate, m_MsgBoxCaption);
          dedDurStartDate.Focus();
          return true;
        }
        // An end date before today's midnight asks a question. Yes keeps the dialog open on the
        // end date; No lets saving go on with the past end date.
        if (dedDurEndDate.DateTime.Date < new DateTime(DateTime.Now.Year, DateTime.Now.Month,DateTime.Now.Day,0,0,0,0))
        {
          DialogResult res =
            MsgBox.ShowQuestionYesNo(ProjectStrings.errqstDateAlrPassed, m_MsgBoxCaption);
          if (res == DialogResult.Yes)
          {
            dedDurEndDate.Focus();
            return true;
          }
        }
      }
      // =====
      return errorOccured;
    }

    /// <summary>
    /// Generates text description.
    /// </summary>
    /// <returns></returns>
    public string DescriptionUI()
    {
      // =====
      string descr = "Occurs ";
      // =====
      switch (m_plScheduleProperties.FrequencyType)
      {
        // The type comes from the schedule object but most values come from the controls.
        // Auto-start, idle and one-time schedules return early, so they never get the sub-day text
        // added at the end.
        case ScheduleFrequencyType.AutoStart:
          return ProjectStrings.Auto;
        case ScheduleFrequencyType.OnIdle:
          return ProjectStrings.Idle;
        case ScheduleFrequencyType.OneTime:
          descr += ProjectStrings.don;
          // One-time text is the date of dedOneOnDate and the time of tedOneAtTime, both formatted
          // by DateTimeFormat.
          descr += DateTimeFormat.DateTimeToString(dedOneOnDate.DateTime, DateFormat.DateJM);
          descr += ProjectStrings.dat;
          descr += DateTimeFormat.DateTimeToString(tedOneAtTime.Time, DateFormat.TimeJM);
          // =====
          return descr;
        // Day-of-month text uses the month-count spin followed by the day spin.
        case ScheduleFrequencyType.Monthly:
          descr += ProjectStrings.devery;
          descr += spnMMonthDay.Value;
          descr += ProjectStrings.dmonths;

          descr += ProjectStrings.don_day;
          descr += spnMDay.Value;
          descr += ProjectStrings.dof_that_month;

          break;
        case ScheduleFrequencyType.Weekly:
          descr += ProjectStrings.devery;
          descr += spnWWeekSpin.Value;
          descr += ProjectStrings.dweeks;

          // Weekdays come from the object's bitmask, not the check boxes. A mask of 34 (0x22)
          // lists Monday and then Friday.
          ArrayList arrDays = new ArrayList();
          if ((m_plScheduleProperties.FrequencyInterval & 0x1) == 0x1)
            arrDays.Add(ProjectStrings.dSunday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x2) == 0x2)
            arrDays.Add(ProjectStrings.dMonday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x4) == 0x4)
            arrDays.Add(ProjectStrings.dTuesday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x8) == 0x8)
            arrDays.Add(ProjectStrings.dWednesday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x10) == 0x10)
            arrDays.Add(ProjectStrings.dThursday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x20) == 0x20)
            arrDays.Add(ProjectStrings.dFriday);
          if ((m_plScheduleProperties.FrequencyInterval & 0x40) == 0x40)
            arrDays.Add(ProjectStrings.dSaturday);

          // With days present, the last character of the "on" text is removed, and the days are
          // joined with commas without a trailing one. With no days, three characters are removed
          // instead.
          descr += ProjectStrings.don;
          if (arrDays.Count > 0)
          {
            descr = descr.Remove(descr.Length - 1, 1); // извлечение двоеточия
            foreach (string day in arrDays)
            {
              descr += day + ",";
            }
            descr = descr.Remove(descr.Length - 1, 1); // извлечение запятой
          }
          else
          {
            descr = descr.Remove(descr.Length - 3, 3); // извлечение "on " (т.е. нет ни одного дня недели)
          }
          break;
        case ScheduleFrequencyType.Daily:
          descr += ProjectStrings.devery;
          descr += spnDDaySpin.Value;
          descr += ProjectStrings.ddays;
          break;
        case ScheduleFrequencyType.MonthlyRelative:
          descr += ProjectStrings.devery;
          descr += spnMMonthThe.Value;
          descr += ProjectStrings.dmonths;
          descr += ProjectStrings.don_the;

          // The week number comes from the object's power-of-two code: 1, 2, 4, 8 or 16. An
          // unknown code adds nothing.
          switch (m_plScheduleProperties.FrequencyRelativeInterval)
          {
            case 1:
              descr += ProjectStrings.d1st;
              break;
            case 2:
              descr += ProjectStrings.d2nd;
              break;
            case 4:
              descr += ProjectStrings.d3rd;
              break;
            case 8:
              descr += ProjectStrings.d4th;
              break;
            case 16:
              descr += ProjectStrings.dLast;
              break;
          }

          // The day item comes from the object's FrequencyInterval, 1 through 10 in combo order.
          // An unknown value adds nothing.
          switch (m_plScheduleProperties.FrequencyInterval)
          {
            case 1:
              descr += ProjectStrings.dSunday;
              break;
            case 2:
              descr += ProjectStrings.dMonday;
              break;
            case 3:
              descr += ProjectStrings.dTuesday;
              break;
            case 4:
              descr += ProjectStrings.dWednesday;
              break;
            case 5:
              descr += ProjectStrings.dThursday;
              break;
            case 6:
              descr += ProjectStrings.dFriday;
              break;
            case 7:
              descr += ProjectStrings.dSaturday;
              break;
            case 8:
              descr += ProjectStrings.dDay;
              break;
            case 9:
              descr += ProjectStrings.dWeekDay;
              break;
            case 10:
              descr += ProjectStrings.dWeekEndDay;
              break;
          }
          descr += ProjectStrings.dof_that_month;

          break;
      }
      // =====
      switch (m_plScheduleProperties.FrequencySubDay)
      {
        // The sub-day suffix uses TimeOfDay from the time editors. Hour and minute modes add the
        // interval, the unit and the start and end times.
        case ScheduleFrequencySubDay.OneTime:
          descr += ProjectStrings.d_at + tedOccursOnceAt.Time.TimeOfDay;
          break;
        case ScheduleFrequencySubDay.Minute:
          descr += ProjectStrings.d_every + " " + spnOccursEvery.Value + ProjectStrings.dminutes +
            ProjectStrings.dbetween + tedStartAt.Time.TimeOfDay + ProjectStrings.dand + tedEndAt.Time.TimeOfDay;
          break;
        case ScheduleFrequencySubDay.Hour:
          descr += ProjectStrings.d_every + " " + spnOccursEvery.Value + ProjectStrings.dhours +
            ProjectStrings.dbetween + tedStartAt.Time.TimeOfDay + ProjectStrings.dand + tedEndAt.Time.TimeOfDay;
          break;
      }
      // =====
      return descr;
      // =====
    }

    /// <summary>
    /// Generates script. Calls PLObject method.
    /// </summary>
    /// <param name="SilentMode">not used anymore - parameter for some form</param>
    /// <returns></returns>
    public string GenerateScript(bool SilentMode)
    {
      // =====
      return m_plScheduleProperties.GenerateScript(true);
      // =====
    }
    /// <summary>
    /// Returns the schedule object's own description. DescriptionUI instead reads the controls; the
    /// handlers show this one in the memo, while the spin TextChanged and the duplicate check use
    /// DescriptionUI.
    /// </summary>
    public string Description()
    {
      // =====
      return m_plScheduleProperties.Description();
      // =====
    }

    /// <summary>
    /// Generates xml. Calls PLObject method.
    /// </summary>
    /// <returns></returns>
    public string SchedulerXml()
    {
      // =====
      return m_plScheduleProperties.ToXml();
      // =====
    }
    /// <summary>
    /// Disables name field.
    /// </summary>
    public bool NameDisabled
    {
      // Disabling the name only stops the user from typing; the name is still saved and checked.
      get { return !txtName.Enabled; }
      set { txtName.Enabled = !value; }
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// (Virtual) Click on OK button.
    /// </summary>
    //------------------------------------------------------------
    protected virtual void btnOK_Click(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      try
      {
        // Nothing is saved unless validation passes. DialogResult is set only at the end of the
        // try, so a thrown exception shows a message and leaves the dialog open.
        if (!PreventSavingError())
        {
          this.Cursor = Cursors.WaitCursor;
          // ExecOnExit chooses between running the script now and only saving the UI state for the
          // caller to run later.
          if (ExecOnExit)
          {
            m_plScheduleProperties.ExecuteScript();
          }
          else
          {
            m_plScheduleProperties.SaveUIState();
          }
          // OnChanges
          if (m_plScheduleProperties.IsJobSchedule)
          {
            // An unchanged job schedule raises no action event but still closes with OK.
            if (m_plScheduleProperties.IsChanged)
            {
                ActionEventArgs ea;
              // A New action is raised only when the schedule is new and the dialog was opened
              // with isNew set to true. A new schedule without that flag is reported as Rename or
              // Modify.
              if (m_plScheduleProperties.IsNewSchedule && m_isNewForJob)
              {
                  ea = new ActionEventArgs(
                SQLServerObjectAction.New,
                new SQLServerObject(SQLServerObjects.JOBSCHEDULE, m_plScheduleProperties.ScheduleName));
              }
              else if (m_plScheduleProperties.IsNameChanged)
              {
                  // A rename carries the old name, so listeners can find the schedule under its
                  // previous name.
                  ea = new ActionEventArgs(
                    SQLServerObjectAction.Rename,
                    new SQLServerObject(SQLServerObjects.JOBSCHEDULE, m_plScheduleProperties.ScheduleName
                    , m_plScheduleProperties.JobScheduleID));
                  ea.OldName = m_plScheduleProperties.OldScheduleName;
              }
              else
              {
                  ea = new ActionEventArgs(
                SQLServerObjectAction.Modify,
                new SQLServerObject(SQLServerObjects.JOBSCHEDULE, m_plScheduleProperties.ScheduleName
                , m_plScheduleProperties.JobScheduleID));
              }
              OnSomeActionHappened(ea);
            }
          }
          else // is Schedule of Re-org job
          {
            // Schedules that aren't job schedules are executed here and reported as a new job
            // under the job name, even when ExecOnExit already ran the script.
            m_plScheduleProperties.ExecuteSchedule();
            OnSomeActionHappened(new ActionEventArgs(
              SQLServerObjectAction.New,
              new SQLServerObject(SQLServerObjects.JOB, m_plScheduleProperties.JobName)));
          }
          // Logged only on a successful OK; a cancel logs in the FormClosing handler instead.
          Settings.LoggerWriteCloseComponentString(Settings.SchedulePropertiesUnitName);

          if (!ExecOnExit)
          {
            // The script is generated again here for listeners that run it themselves, because the
            // dialog didn't execute it.
            ScriptEventArgs se = new ScriptEventArgs(ScriptAction.Execute);
            se.Script = m_plScheduleProperties.GenerateScript(true);
            OnScriptChanges(se);
          }
          // Setting OK closes the modal form. FormClosing skips its rollback because the result
          // isn't Cancel.
          DialogResult = DialogResult.OK;    
        }
      }
      catch (Exception ex)
      {
        MsgBox.ShowException(ex.Message, m_MsgBoxCaption, ex.Message);
      }
      finally
      {
        // Restores the cursor whether saving succeeded, failed or was stopped by validation.
        this.Cursor = Cursors.Default;
      }

      // =====
    }
    /// <summary>
    /// Click on Help button.
    /// </summary>
    //------------------------------------------------------------
    private void btnHelp_Click(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      HelpFile.ShowHelp(sender, HelpTopics.ScheduleProperties);
      // =====
    }

    //------------------------------------------------------------
    private void SqlNSForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    //------------------------------------------------------------
    {
      // =====
      if (ShowHelp)
        btnHelp_Click(null, null);
      // The help request is marked handled even when help is off, so F1 goes no further than this
      // form.
      hlpevent.Handled = true;
      // =====
    }

    //------------------------------------------------------------
    private void ScheduleControl_Resize(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      // Moving buttons.
      // =====
      btnHelp.Left = ClientSize.Width - btnHelp.Width - 18;
      // Same button formulas as MyInitialize. They run on every resize and once on Load, after
      // auto-scaling has moved the buttons.
      btnHelp.Top = ClientSize.Height - btnHelp.Height - 12;
      btnOK.Top = btnCancel.Top = btnHelp.Top;
      btnCancel.Left = btnHelp.Left - btnCancel.Width - 8;
      btnOK.Left = btnCancel.Left - btnOK.Width - 8;
      // =====
      lblEmpty.Width = gbEmpty.Width - 20;
      lblEmpty.Top = panelEmpty.Height / 2 - lblEmpty.Height / 2;
      // =====
    }

    //------------------------------------------------------------
    private void rbOccurs_CheckedChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      string grText = string.Empty;
      // =====
      if (rbDaily.Checked)
      {
        // Daily mode shows only the daily panel. Outside loading, it copies the day spin into
        // FrequencyInterval, since that field holds a weekday mask or a day in the other modes.
        m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Daily;

        panelD.Visible = true;
        panelW.Visible = false;
        panelM.Visible = false;
        // During LoadData the loaded interval is kept rather than replaced by the spin value.
        if (!m_LoadingData) m_plScheduleProperties.FrequencyInterval = (int)spnDDaySpin.Value;
        grText = ProjectStrings.rbDaily;
      }

      if (rbWeekly.Checked)
      {
        m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Weekly;

        panelD.Visible = false;
        panelW.Visible = true;
        panelM.Visible = false;
        if (!m_LoadingData) m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spnWWeekSpin.Value;
        // Rebuilds the weekday mask from the boxes when switching to weekly, because
        // FrequencyInterval may still hold the daily or monthly value. This is skipped during
        // loading.
        Validate_Weekdays_Checkboxes(this, new EventArgs());
        grText = ProjectStrings.rbWeekly;
      }

      if (rbMonthly.Checked)
      {
        // Monthly mode picks the plain or relative type from the monthly radios. In plain mode,
        // outside loading, both spins are copied into the object.
        if (rbMDay.Checked)
        {
          m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Monthly;
          if (!m_LoadingData)
          {
            m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spnMMonthDay.Value;
            m_plScheduleProperties.FrequencyInterval = (int)spnMDay.Value;
          }
        }
        else
        {
          // In relative mode the month count is copied here, and both combos are re-applied,
          // since the day code shares FrequencyInterval with the other modes.
          m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.MonthlyRelative;
          if (!m_LoadingData)
            m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spnMMonthThe.Value;
          Combo_SelectedIndexChanged(cboMWeekDays, new EventArgs());
          Combo_SelectedIndexChanged(cboMWeekNum, new EventArgs());
        }

        panelD.Visible = false;
        panelW.Visible = false;
        panelM.Visible = true;
        grText = ProjectStrings.rbMonthly;
      }

      // The radio caption is reused as the group title with its ampersand mnemonic markers
      // removed.
      gbFrequency.Text = grText.Replace("&", "");
      // The memo shows the object's description, so it reflects only values already written to the
      // object.
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    //------------------------------------------------------------
    private void rbMonthlyOccurs_CheckedChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      if (rbMDay.Checked)
      {
        // Day-of-month mode enables the day and month spins and disables the relative controls.
        // Calling SpinValidated pushes the two spin values into the object; outside loading that
        // replaces the relative day code.
        m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Monthly;

        spnMDay.Enabled = true;
        spnMMonthDay.Enabled = true;
        spnMMonthThe.Enabled = false;
        cboMWeekNum.Enabled = false;
        cboMWeekDays.Enabled = false;

        lblMofEvery.Enabled = true;
        lblMMonth.Enabled = true;
        lblMMonth2.Enabled = false;
        lblMofEvery2.Enabled = false;

        // These direct calls copy both spin values into the object, because switching modes
        // doesn't validate the spins. They do nothing while loading.
        SpinValidated(spnMDay, new EventArgs());
        SpinValidated(spnMMonthDay, new EventArgs());
      }
      else
      {
        // Relative mode enables the week-number and weekday combos and their month spin.
        // Re-applying the combos restores the relative codes in FrequencyInterval and
        // FrequencyRelativeInterval.
        m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.MonthlyRelative;

        spnMDay.Enabled = false;
        spnMMonthDay.Enabled = false;
        spnMMonthThe.Enabled = true;
        cboMWeekNum.Enabled = true;
        cboMWeekDays.Enabled = true;

        lblMofEvery.Enabled = false;
        lblMMonth.Enabled = false;
        lblMMonth2.Enabled = true;
        lblMofEvery2.Enabled = true;

        SpinValidated(spnMMonthThe, new EventArgs());
        Combo_SelectedIndexChanged(cboMWeekDays, new EventArgs());
        Combo_SelectedIndexChanged(cboMWeekNum, new EventArgs());
      }

      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    //------------------------------------------------------------
    private void rbDaylyFrequency_CheckedChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      if (rbOccursOnceAt.Checked)
      {
        // Once-at mode stores the start time from the once-at editor, because that is the editor
        // in use. Outside loading, the every-mode start time is replaced.
        if (!m_LoadingData) m_plScheduleProperties.FrequencySubDay = ScheduleFrequencySubDay.OneTime;
        // The start time is the one of the editor that now shows.
        if (!m_LoadingData) m_plScheduleProperties.ActiveStartTimeOfDay = tedOccursOnceAt.Time;
        // Once-at mode enables only its time editor; the interval spin, unit combo and start/end
        // editors are disabled.
        tedOccursOnceAt.Enabled = true;
        cboOccursEvery.Enabled = false;
        tedStartAt.Enabled = false;
        tedEndAt.Enabled = false;
        lblStartingAt.Enabled = false;
        lblEndingAt.Enabled = false;
        spnOccursEvery.Enabled = false;
      }
      else
      {
        if (!m_LoadingData)
        {
          // Outside loading, the unit comes from the combo: index 0 is hours, otherwise minutes.
          // The start time and the interval spin value are copied from the every-mode controls.
          if (cboOccursEvery.SelectedIndex == 0)
          {
            m_plScheduleProperties.FrequencySubDay = ScheduleFrequencySubDay.Hour;
          }
          else
          {
            m_plScheduleProperties.FrequencySubDay = ScheduleFrequencySubDay.Minute;
          }
          m_plScheduleProperties.ActiveStartTimeOfDay = tedStartAt.Time;
          m_plScheduleProperties.FrequencySubDayInterval = (int)spnOccursEvery.Value;
        }
        tedOccursOnceAt.Enabled = false;
        cboOccursEvery.Enabled = true;
        tedStartAt.Enabled = true;
        tedEndAt.Enabled = true;
        lblStartingAt.Enabled = true;
        lblEndingAt.Enabled = true;
        spnOccursEvery.Enabled = true;
      }
      // Runs in both modes and during loading, so the memo matches the object after LoadData sets
      // the radio.
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    /// <summary>
    /// Runs to validate corresponding PL field and update description.
    /// </summary>
    private void Combo_SelectedIndexChanged(object sender, EventArgs e)
    {
      // =====
      ComboBoxEdit cmb = (ComboBoxEdit)sender;
      // =====
      if (!m_LoadingData)
      {
        // Dispatches by the control Name given in InitializeComponent. During loading nothing is
        // written and the memo isn't refreshed.
        switch(cmb.Name)
        {
          case "cboOccursEvery":
            // Index 0 means hours; any other index means minutes.
            if (cboOccursEvery.SelectedIndex == 0)
              m_plScheduleProperties.FrequencySubDay = ScheduleFrequencySubDay.Hour;
            else
              m_plScheduleProperties.FrequencySubDay = ScheduleFrequencySubDay.Minute;
            break;
          case "cboMWeekDays":
            // Item index i stores i + 1. For example, index 0 stores 1 and index 9 stores 10,
            // matching the reverse mapping in LoadData.
            switch (cboMWeekDays.SelectedIndex)
            {
              case 0:
                m_plScheduleProperties.FrequencyInterval = 1;
                break;
              case 1:
                m_plScheduleProperties.FrequencyInterval = 2;
                break;
              case 2:
                m_plScheduleProperties.FrequencyInterval = 3;
                break;
              case 3:
                m_plScheduleProperties.FrequencyInterval = 4;
                break;
              case 4:
                m_plScheduleProperties.FrequencyInterval = 5;
                break;
              case 5:
                m_plScheduleProperties.FrequencyInterval = 6;
                break;
              case 6:
                m_plScheduleProperties.FrequencyInterval = 7;
                break;
              case 7:
                m_plScheduleProperties.FrequencyInterval = 8;
                break;
              case 8:
                m_plScheduleProperties.FrequencyInterval = 9;
                break;
              case 9:
                m_plScheduleProperties.FrequencyInterval = 10;
                break;
            }
            break;
          case "cboMWeekNum":
            // Item index i stores 2 to the power i, from 1 for the first item to 16 for the last
            // item.
            switch (cboMWeekNum.SelectedIndex)
            {
              case 0:
                m_plScheduleProperties.FrequencyRelativeInterval = 1;
                break;
              case 1:
                m_plScheduleProperties.FrequencyRelativeInterval = 2;
                break;
              case 2:
                m_plScheduleProperties.FrequencyRelativeInterval = 4;
                break;
              case 3:
                m_plScheduleProperties.FrequencyRelativeInterval = 8;
                break;
              case 4:
                m_plScheduleProperties.FrequencyRelativeInterval = 16;
                break;
            }
            break;
        }
        memDesc.Text = m_plScheduleProperties.Description();
      }
      // =====
    }
    //------------------------------------------------------------
    private void TimeEdit_Validated(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      TimeEdit ted = (TimeEdit)sender;

      // There is no loading guard. The three start-time editors write the same
      // ActiveStartTimeOfDay, so the last one changed wins.
      switch (ted.Name)
      {
        case "tedEndAt":
          m_plScheduleProperties.ActiveEndTimeOfDay = ted.Time;
          break;
        case "tedOccursOnceAt":
          m_plScheduleProperties.ActiveStartTimeOfDay = ted.Time;
          break;
        case "tedOneAtTime":
          m_plScheduleProperties.ActiveStartTimeOfDay = ted.Time;
          break;
        case "tedStartAt":
          m_plScheduleProperties.ActiveStartTimeOfDay = ted.Time;
          break;
      }
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    //------------------------------------------------------------
    private void DateEdit_Validated(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      DateEdit ded = (DateEdit)sender;

      // Dispatches by editor Name. The start-date cases for the duration date and the one-time
      // date write the same ActiveStartDate.
      switch (ded.Name)
      {
        case "dedDurStartDate":
          m_plScheduleProperties.ActiveStartDate = ded.DateTime;
          break;
        case "dedDurEndDate":
          m_plScheduleProperties.ActiveEndDate = ded.DateTime;
          break;
        case "dedOneOnDate":
          m_plScheduleProperties.ActiveStartDate = ded.DateTime;
          break;
      }
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    //------------------------------------------------------------
    private void rbDurationEndDate_CheckedChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      if (rbDurEndDate.Checked)
      {
        // With an end date, the current editor date becomes the end date and the editor is
        // enabled. That enabled state is what turns on the date checks in PreventSavingError.
        m_plScheduleProperties.ActiveEndDate = dedDurEndDate.DateTime;
        dedDurEndDate.Enabled = true;
      }
      else
      {
        // No end date is stored as DateTime.MaxValue, which LoadData recognises by its date part.
        // The editor is disabled, which also skips the date checks when saving.
        m_plScheduleProperties.ActiveEndDate = DateTime.MaxValue;
        dedDurEndDate.Enabled = false;
      }
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    private void cboScheduleType_SelectedIndexChanged(object sender, EventArgs e)
    {
      // =====
      switch (cboScheduleType.SelectedIndex)
      {
        // Auto-start and idle schedules show only the empty panel and no description panel.
        case 0:
          m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.AutoStart;
          panelOneTime.Visible = false;
          panelDescr.Visible = false;
          panelRecurring.Visible = false;
          panelEmpty.Visible = true;
          break;
        case 1:
          m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.OnIdle;
          panelOneTime.Visible = false;
          panelDescr.Visible = false;
          panelRecurring.Visible = false;
          panelEmpty.Visible = true;
          break;
        case 2:
          // The recurring type follows the radios. Only the daily branch sets panel visibility
          // here; the other panels keep whatever the Occurs handler last set.
          if (rbDaily.Checked)
          {
            m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Daily;
            panelW.Visible = false;
            panelM.Visible = false;
            panelD.Visible = true;
          }
          else if (rbWeekly.Checked)
          {
            m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Weekly;
          }
          else if (rbMonthly.Checked & rbMDay.Checked)
          {
            m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.Monthly;
          }
          else
          {
            m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.MonthlyRelative;
          }
          panelRecurring.Visible = true;
          panelDescr.Visible = true;
          // The description panel is placed directly under the recurring panel, and its height is
          // recomputed below.
          panelDescr.Top = panelRecurring.Bottom;
          panelOneTime.Visible = false;
          panelEmpty.Visible = false;
          // Start dates and times are swapped, not shared. Leaving one-time mode saves the active
          // values as the one-time ones and restores the recurring ones, and case 3 does the
          // reverse. Switching one-time, recurring, one-time therefore gives back the first
          // one-time date and time.
          if (!m_LoadingData)
          {
            m_plScheduleProperties.OneTimeStartDate = m_plScheduleProperties.ActiveStartDate;
            m_plScheduleProperties.ActiveStartDate = m_plScheduleProperties.RecurringStartDate;
            m_plScheduleProperties.OneTimeStartTime = m_plScheduleProperties.ActiveStartTimeOfDay;
            m_plScheduleProperties.ActiveStartTimeOfDay = m_plScheduleProperties.RecurringStartTime;

            dedDurStartDate.DateTime = m_plScheduleProperties.ActiveStartDate;
            tedStartAt.Time = m_plScheduleProperties.ActiveStartTimeOfDay;

            // A FrequencyInterval of 0 is replaced by the daily spin value.
            if (m_plScheduleProperties.FrequencyInterval == 0)
              m_plScheduleProperties.FrequencyInterval = (int)spnDDaySpin.Value;
          }
          // Fills the client area down to the same 43-pixel offset that MyInitialize uses.
          panelDescr.Height = this.ClientRectangle.Height - 43 - panelDescr.Top;
          break;
        case 3:
          m_plScheduleProperties.FrequencyType = ScheduleFrequencyType.OneTime;
          panelOneTime.Visible = true;
          panelDescr.Visible = true;
          panelDescr.Top = panelOneTime.Bottom;
          panelRecurring.Visible = false;
          panelEmpty.Visible = false;
          // Outside loading, the reverse swap saves the recurring start values and shows the saved
          // one-time ones in the one-time editors.
          if (!m_LoadingData)
          {
            m_plScheduleProperties.RecurringStartDate = m_plScheduleProperties.ActiveStartDate;
            m_plScheduleProperties.ActiveStartDate = m_plScheduleProperties.OneTimeStartDate;
            m_plScheduleProperties.RecurringStartTime = m_plScheduleProperties.ActiveStartTimeOfDay;
            m_plScheduleProperties.ActiveStartTimeOfDay = m_plScheduleProperties.OneTimeStartTime;

            dedOneOnDate.DateTime = m_plScheduleProperties.ActiveStartDate;
            tedOneAtTime.Time = m_plScheduleProperties.ActiveStartTimeOfDay;
          }
          panelDescr.Height = this.ClientRectangle.Height - 43 - panelDescr.Top;
          break;
      }
      // The object's description text is refreshed after every type change, including during
      // loading.
      memDesc.Text = m_plScheduleProperties.Description();
      // =====
    }
    /// <summary>
    /// There is no loading guard, but LoadData sets the box from the object, so the value written
    /// is the same.
    /// </summary>
    private void chkEnabled_CheckedChanged(object sender, EventArgs e)
    {
      // =====
      m_plScheduleProperties.Enabled = chkEnabled.Checked;
      // =====
    }
    /// <summary>
    /// The name is copied on validation, not on each keystroke.
    /// </summary>
    private void txtName_Validated(object sender, EventArgs e)
    {
      // =====
      if (!m_LoadingData)
        m_plScheduleProperties.ScheduleName = txtName.Text;
      // =====
    }
    /// <summary>
    /// The job name is copied on validation, not on each keystroke.
    /// </summary>
    private void txtJobName_Validated(object sender, EventArgs e)
    {
      // =====
      if (!m_LoadingData)
        m_plScheduleProperties.JobName = txtJobName.Text;
      // =====
    }
    /// <summary>
    /// Maps each spin by Name to its field. The daily spin and the day-of-month spin share
    /// FrequencyInterval, and the three month/week spins share FrequencyRecurrenceFactor, so the
    /// active mode's spin must be the last one written.
    /// </summary>
    private void SpinValidated(object sender, EventArgs e)
    {
      // =====
      if (!m_LoadingData)
      {
        SpinAdvanced spn = (SpinAdvanced)sender;
        // =====
        switch (spn.Name)
        {
          case "spnDDaySpin":
            m_plScheduleProperties.FrequencyInterval = (int)spn.Value;
            break;
          case "spnMDay":
            m_plScheduleProperties.FrequencyInterval = (int)spn.Value;
            break;
          case "spnMMonthDay":
            m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spn.Value;
            break;
          case "spnMMonthThe":
            m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spn.Value;
            break;
          case "spnOccursEvery":
            m_plScheduleProperties.FrequencySubDayInterval = (int)spn.Value;
            break;
          case "spnWWeekSpin":
            m_plScheduleProperties.FrequencyRecurrenceFactor = (int)spn.Value;
            break;
        }
        // =====
        memDesc.Text = m_plScheduleProperties.Description();
        // =====
      }
      // =====
    }
    //------------------------------------------------------------
    private void Spin_TextChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      memDesc.Text = DescriptionUI();
      // =====
    }
    //------------------------------------------------------------
    private void Validate_Weekdays_Checkboxes(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // =====
      if (!m_LoadingData)
      {
        // Each checked day adds its bit, from Sunday 1 to Saturday 64. For example, Monday plus
        // Friday gives 2 + 32 = 34, and no checked day gives 0.
        int wdInterval = 0;
        // =====
        if (chkWSu.Checked) wdInterval++;     //0x1
        if (chkWM.Checked) wdInterval +=2;    //0x2
        if (chkWT.Checked) wdInterval+=4;     //0x4
        if (chkWW.Checked) wdInterval += 8;   //0x8
        if (chkWTh.Checked) wdInterval += 16; //0x10
        if (chkWF.Checked) wdInterval += 32;  //0x20
        if (chkWSa.Checked) wdInterval += 64; //0x40
        // =====
        m_plScheduleProperties.FrequencyInterval = wdInterval;
        // Skipped during loading, so LoadData's checkbox changes leave the loaded mask as it is.
        memDesc.Text = m_plScheduleProperties.Description();
        // =====
      }
      // =====
    }
    //----------
    public event SomeActionHandler SomeActionHappened;
    /// <summary>
    /// The event is raised only when someone subscribed. A null or empty server name in the
    /// arguments is filled from this form's server name.
    /// </summary>
    private void OnSomeActionHappened(ActionEventArgs e)
    {
          // =====
          if (SomeActionHappened != null)
          {
              if ((e.ServerName==null)||(e.ServerName == string.Empty)) e.ServerName = serverName;
              SomeActionHappened(this, e);
          }
      }
    
    //----------
    public event ScriptHandler ScriptChanges;
    /// <summary>
    /// When called from another thread, the handlers are invoked on the form's UI thread; otherwise
    /// they are called directly.
    /// </summary>
    public void OnScriptChanges(ScriptEventArgs e)
    {
      // =====
      if (ScriptChanges != null)
      {
        if (InvokeRequired)
          Invoke(ScriptChanges, new object[] { this, e });
        else
          ScriptChanges(this, e);
      }
      // =====
    }
    #endregion

    #region Properties
    /// <summary>
    /// Schows hints or not.
    /// </summary>
    private static bool showHelp = true;
    /// <summary>
    /// Whether help is available.
    /// </summary>
    //------------------------------------------------------------
    public static bool ShowHelp
    //------------------------------------------------------------
    {
      // =====
      get { return showHelp; }
      // Static, so the value is shared by every instance of this form in the process.
      set { showHelp = value; }
      // =====
    }
    
    /// <summary>
    /// Attached in InitializeComponent, so it also runs when MyInitialize sets index 0. Hours cap
    /// the interval spin at 24, minutes at 60.
    /// </summary>
    private void cboOccursEvery_SelectedValueChanged(object sender, EventArgs e)
    {
      // =====
      if (cboOccursEvery.SelectedIndex == 0) // hour
        spnOccursEvery.Properties.MaxValue = 24;
      else
        spnOccursEvery.Properties.MaxValue = 60;
      // =====
    }

    //------------------------------------------------------------
    private void dedDurStartDate_EditValueChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // There is no loading guard, so LoadData writes back the start date it just read.
      m_plScheduleProperties.ActiveStartDate = dedDurStartDate.DateTime;
      memDesc.Text = m_plScheduleProperties.Description();
    }

    //------------------------------------------------------------
    private void dedDurEndDate_EditValueChanged(object sender, EventArgs e)
    //------------------------------------------------------------
    {
      // There is no loading guard. The end date is copied even while the no-end-date radio has the
      // editor disabled.
      m_plScheduleProperties.ActiveEndDate = dedDurEndDate.DateTime;
      memDesc.Text = m_plScheduleProperties.Description();
    }
    #endregion

    // on cancel, restores the schedule's defaults
    private void ScheduleBaseControl_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Cancel, including btnCancel's preset DialogResult, rolls the object back to its defaults
      // and logs the close. An OK close skips this because btnOK_Click already logged it.
      if (DialogResult == DialogResult.Cancel)
      {
        //undo made change, restore the old schedule
        m_plScheduleProperties.RollBackToDefaults();

        Settings.LoggerWriteCloseComponentString(Settings.SchedulePropertiesUnitName);
      }
    }

  }
}
