using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Data.SqlClient;
using System.IO;
using ActiproSoftware.SyntaxEditor;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.ActiPro;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Properties;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	/// <summary>
	/// Base form hosting property pages of a page control.
	/// </summary>
	public abstract class SqlNSFormBase : System.Windows.Forms.Form
	{
		/// <summary>
		/// Shared by every instance. Initialize reads it once, so a new value only becomes the
		/// owner of forms initialized after it is set.
		/// </summary>
		protected static Form modelessDialogsStayOnTopOwner;
		public static Form ModelessDialogsStayOnTopOwner
		{ 
			get {return modelessDialogsStayOnTopOwner ;}
			set {modelessDialogsStayOnTopOwner = value ;}
		}

		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Property control with commenly used buttons and tab control
		/// </summary>
		private PropertiesControl.PropertiesControl m_propControl;  
		/// <summary>
		/// Setup from control implements IPageAbleControlBase. It will be used to present all pages manipulations 
		/// </summary>
		protected IPageAbleControlBase m_control;
		private System.Windows.Forms.ImageList icons;
		/// <summary>
		/// defines if destructor use instruction if closing window
		/// </summary>
		private bool m_closing=true;
		/// <summary>
		/// If true than form will not be closed by click Cancel button. 
		/// It has to be used if form object of this class does not close itself (execute Destroy method) at all
		/// </summary>
		private bool m_enableSelective=true;
		/// <summary>
		/// DialogResult that will be set by New Dialog Result change.
		/// </summary>
		private DialogResult newDialogResult = DialogResult.Cancel;
		/// <summary>
		/// If true, the form is noncloseable and the only available action is to cancel
		/// </summary>
		protected bool m_isSelective;
		private bool m_ignoreProgress;
		private System.Windows.Forms.PictureBox pictureBox1;
		/// <summary>
		/// Current SQL Server instance name for which form was used
		/// </summary>
		protected string m_serverName;
		/// <summary>
		/// Current database name for which form was used
		/// </summary>
		protected string m_databaseName;
		/// <summary>
		/// Database name passed to the constructor
		/// </summary>
		private string m_CurrentDatabase;

		/// <summary>
		/// OpenConnectionProperties will be called on click hand etc Connection Properties button in the designed form
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected abstract void OpenConnectionProperties(object sender,System.EventArgs e);

		/// <summary>
		/// Will be used to get username of current connection
		/// </summary>
		/// <returns>User name</returns>
		protected abstract string GetUserName();

		/// <summary>
		/// Will be called when need show schedule dialog
		/// </summary>
		protected abstract void ShowScheduleDialog();

		/// <summary>
		/// Default constructor with page container object
		/// </summary>
		/// <param name="Control">Page control</param>
		public SqlNSFormBase(IPageAbleControlBase Control)
		{
            // Initialize is not called here. A derived constructor calls it after setting its own
            // fields, such as m_serverName, which handlers wired there read later.
            InitializeComponent();
			m_CurrentDatabase=null;
			m_control=Control;
			m_isSelective=false;
		}

		/// <summary>
		/// Constructor with page container object and current database directly setted
		/// </summary>
		/// <param name="Control">Page control</param>
		/// <param name="CurrentDatabase">Current database name</param>
		public SqlNSFormBase(IPageAbleControlBase Control,string CurrentDatabase)
		{
			InitializeComponent();
			m_CurrentDatabase=CurrentDatabase;
			m_control=Control;
			m_isSelective=false;
		}
		
		/// <summary>
		/// Initializer
		/// </summary>
		protected void Initialize()
		{
			// Run once per form. Each call subscribes every handler again and adds another
			// properties control.
			IPageAbleControlBase Control=m_control;
			string CurrentDatabase=m_CurrentDatabase;
			//adding additional handlers from Control class
			this.Closed += new EventHandler(SqlNSForm_Closed);
			// Attempt to associate db icon with the form.
			// Ignore the situation where the icon cannot be set
			// and allow the code to continue to operate as
			// expected.
			try 
			{
				// The icon is looked up by the page control's type name.
				this.Icon=Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.IconHelper.GetIcon(Control.GetType().Name);
			}
			catch 
			{
			}

			if(modelessDialogsStayOnTopOwner != null)
			{
				this.Owner = modelessDialogsStayOnTopOwner;
			}
			m_databaseName=CurrentDatabase;

			this.MinimumSize=Settings.MinimumSize;
			this.Text=Control.Caption;
            Closing += new CancelEventHandler(SqlNSForm_Closing);

			//
			//m_propControl
			//
			if(Control.ControlPanel != null)
			{
				m_propControl = new PropertiesControl.PropertiesControlWithPanel(Control.ControlPanel);
			}
			else
			{
				m_propControl = new PropertiesControl.PropertiesControl();
			}
            m_propControl.OpenConnectionPropertiesClicked += new EventHandler(OpenConnectionProperties);
			m_propControl.Anchor=(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			m_propControl.Location=new System.Drawing.Point(2,2);
			// Leaves 2 px on each side and 12 px below. With the 692x516 client size set in
			// InitializeComponent, the control is 688x502 at (2,2).
			m_propControl.Size=new System.Drawing.Size(ClientSize.Width-4,ClientSize.Height-14);
			// Multicast handlers run in subscription order. The form's OK handler runs before
			// Control.OKHandler, so the script is logged before the page control applies its
			// changes.
			m_propControl.OKButtonClicked+=new System.EventHandler(m_propControl_OKButtonClicked);
			m_propControl.OKButtonClicked+=new EventHandler(Control.OKHandler);
			// Control.CancelHandler runs before WantToClose. WantToClose clears m_closing, so the
			// Closing handler does not call CancelHandler a second time.
			m_propControl.CancelButtonClicked+=new EventHandler(Control.CancelHandler);
			m_propControl.CancelButtonClicked+=new EventHandler(WantToClose);
			m_propControl.RefreshButtonClicked+=new EventHandler(Control.RefreshHandler);
			m_propControl.RefreshButtonClicked+=new EventHandler(m_propControl_RefreshButtonClicked);
			m_propControl.HelpButtonClicked+=new EventHandler(m_propControl_HelpButtonClicked);
			m_propControl.StopButtonClicked+=new EventHandler(m_propControl_StopButtonClicked);
			m_propControl.StopButtonClicked+=new EventHandler(Control.StopHandler);
			m_propControl.BeforePageChanged+=new PageChagesHandler(Control.BeforePageChangedHandler);
			m_propControl.AfterPageChanged+=new EventHandler(Control.AfterPageChangedHandler);
			m_propControl.ResumeProcess+=new EventHandler(Control.ResumeProcessHandler);
			m_propControl.SuspendProcess+=new EventHandler(Control.SuspendProcessHandler);
			m_propControl.ScriptChanges += new ScriptHandler(m_propControl_ScriptChanges);
			m_propControl.ScheduleButtonClicked += new EventHandler(m_propControl_ScheduleButtonClicked);
			//
			Control.RenameForm+=new EventHandler(Control_RenameForm);
			// May be raised from a worker thread. Unlike WantToClose, it leaves newDialogResult as
			// it is, so an earlier OK still yields DialogResult.OK.
			Control.WantToQuit+=new EventHandler(WantToClose_Thread);
			Control.ProcessWork+=new ProcessEventHandler(Control_ProcessWork);
			Control.ChangeSelectedPage+=new SelectPageEventHandler(Control_ChangeSelectedPage);
			//
			ChangeButtonStatus(Control.GetButtonStatus());
			this.HelpRequested+=new HelpEventHandler(SqlNSForm_HelpRequested);
			Control.EnablePage+=new SelectPageEventHandler(Control_EnablePage);
			Control.DisablePage+=new SelectPageEventHandler(Control_DisablePage);
			Control.SomeActionHappened+=new SomeActionHandler(Control_SomeActionHappened);
			//
			this.AcceptButton=m_propControl.btnOK;
			this.CancelButton=m_propControl.btnCancel;
			// Sets controllers that apply the Depcrecated XP style
			// to Button controls, enhances Multiline TextBox controls
			// and highlights the active TextBox control in certain
			// container controls.
			StyleFormatter.SetStyleControllers(m_propControl);
			// Loop through entire array of defined pages and add each
			// to the main properties control.  Disable the page if
			// specified.
			for(int i=0;i<Control.Pages.Length;i++)
			{
				// Pages are added in array order, so a page number passed to DisablePage or
				// EnablePage is also an index into Control.Pages.
				m_propControl.AddPage(Control.Pages[i].Caption,Control.Pages[i].Container,Control.Pages[i].Imageindex);
				if(Control.Pages[i].Disabled){m_propControl.DisablePage(i);}
				// Sets controllers that apply the Depcrecated XP style
				// to Button controls, enhances Multiline TextBox controls
				// and highlights the active TextBox control in certain
				// container controls.
				StyleFormatter.SetStyleControllers(Control.Pages[i].Container);
			}
			//
			this.Controls.Add(m_propControl);
		}

		private void m_propControl_CancelButtonClicked(object sender, System.EventArgs e)
		{
			newDialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SqlNSFormBase));
			this.icons = new System.Windows.Forms.ImageList(this.components);
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// icons
			// 
			this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icons.ImageStream")));
			this.icons.TransparentColor = System.Drawing.Color.Transparent;
			this.icons.Images.SetKeyName(0, "");
			this.icons.Images.SetKeyName(1, "");
			this.icons.Images.SetKeyName(2, "");
			this.icons.Images.SetKeyName(3, "");
			this.icons.Images.SetKeyName(4, "");
			this.icons.Images.SetKeyName(5, "");
			this.icons.Images.SetKeyName(6, "");
			this.icons.Images.SetKeyName(7, "");
			this.icons.Images.SetKeyName(8, "");
			this.icons.Images.SetKeyName(9, "");
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(676, 500);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(16, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// SqlNSFormBase
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(692, 516);
			this.Controls.Add(this.pictureBox1);
			this.KeyPreview = true;
			this.Name = "SqlNSFormBase";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "SqlNSMainForm";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.SqlNSFormBase_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Event handler of close window button click
		/// </summary>
		/// <param name="sender">Action initiator</param>
		/// <param name="e">Event arguments</param>
		private void WantToClose(object sender,System.EventArgs e)
		{
			// Cancel and a page-control quit both go through WantToClose_Thread; only Cancel
			// forces the Cancel result.
			newDialogResult=DialogResult.Cancel;
			WantToClose_Thread(sender,e);
		}

		/// <summary>
		/// Event handler of close window from other threads
		/// </summary>
		/// <param name="sender">Action initiator</param>
		/// <param name="e">Event arguments</param>
		private void WantToClose_Thread(object sender,System.EventArgs e)
		{
			// Set before marshalling, so the Closing handler skips CancelHandler on this close. If
			// Closing is cancelled because a process is running, m_closing stays false for later
			// close attempts.
			m_closing=false; // settings to don't call form destructor
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				// Invoke blocks the calling thread until the form's thread has run the handler.
				this.Invoke(new EventHandler(WantToClose_Thread),new Object[]{sender,e});
				return;
			}
			this.Close();
		}

		/// <summary>
		/// Called for process activities
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ProcessWork(ProgressEventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				// Synchronous: the worker waits until the progress display is updated.
				this.Invoke(new ProcessEventHandler(Control_ProcessWork_Thread),new Object[]{e});
				return;
			}
			Control_ProcessWork_Thread(e);
		}

		/// <summary>
		/// Called for process activities in the same thread
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ProcessWork_Thread(ProgressEventArgs e)
		{
			// m_ignoreProgress is set while the OK handler generates the logged script, so
			// progress raised by that generation does not drive the display.
			if (!m_ignoreProgress)
			{
				// Determine which process action has been requested
				// and call appropriate methods.
				switch(e.Action)
				{
					case ProcessAction.Start:
						this.m_propControl.StartProcess(e.Caption,e.CanBeStopped,e.Estimation,e.Progress);
						// Only string.Empty keeps the current stop question; a null value is not
						// equal to string.Empty and is passed on.
						if(e.StopQuestion!=string.Empty){this.m_propControl.StopQuestion=e.StopQuestion;}
						break;
					case ProcessAction.Stop:
						this.m_propControl.StopProcess(e.StopSuccess);
						break;
					case ProcessAction.Abort:
						this.m_propControl.StopProcess(e.StopSuccess, true);
						break;
					case ProcessAction.SetProgress:
						if(e.Caption!=string.Empty){this.m_propControl.ProgressCaption=e.Caption;}
						this.m_propControl.Progress=e.Progress;
						break;
					case ProcessAction.StartBackgroundProcess:
						// Background start and stop requests with an empty caption are dropped
						// entirely.
						if(e.Caption!=string.Empty){this.m_propControl.StartBackgroundProcess(e.Caption,e.CanBeStopped,e.Estimation,e.Progress);}
						break;
					case ProcessAction.StopBackgroundProcess:
						if(e.Caption!=string.Empty){this.m_propControl.StopBackgroundProcess(e.Caption,e.StopSuccess,false);}
						break;
				}

				// DoEvents pumps the message queue so the progress repaints during long work on
				// the UI thread. Other events, such as a Stop click, can be handled re-entrantly
				// here.
				m_propControl.Refresh();
				// Allow main thread operations to be serviced.
				Application.DoEvents();
			}
		}

		/// <summary>
		/// Called for change selected page activities
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ChangeSelectedPage(SelectPageEventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				this.Invoke(new SelectPageEventHandler(Control_ChangeSelectedPage_Thread),new Object[]{e});
				return;
			}
			Control_ChangeSelectedPage_Thread(e);
		}

		/// <summary>
		/// Called for change selected page activities in the same thread
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ChangeSelectedPage_Thread(SelectPageEventArgs e)
		{
			SelectPage(e);
		}

		/// <summary>
		/// Called for change button status activities
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ChangeButtonStatus(ButtonStatusEventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				this.Invoke(new ButtonStatusEventHandler(Control_ChangeButtonStatus_Thread),new Object[]{e});
				return;
			}
			Control_ChangeButtonStatus_Thread(e);
		}

		/// <summary>
		/// Called for change button status activities in the same thread
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_ChangeButtonStatus_Thread(ButtonStatusEventArgs e)
		{
			this.m_propControl.ButtonStatus=e.EnabledButtons;
		}

		/// <summary>
		/// Called for enable page activities
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_EnablePage(SelectPageEventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				this.Invoke(new SelectPageEventHandler(Control_EnablePage_Thread),new Object[]{e});
				return;
			}
			Control_EnablePage_Thread(e);
		}

		/// <summary>
		/// Called for enable page activities in the same thread
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_EnablePage_Thread(SelectPageEventArgs e)
		{
			// With no caption, the page is enabled by number and its contents are reset from
			// m_control.Pages. PageNumber must then be a valid index into Pages.
			if(e.PageCaption==null||e.PageCaption==string.Empty)
			{
				this.m_propControl.EnablePage(e.PageNumber);
				this.m_propControl.ResetPage(e.PageNumber,m_control.Pages[e.PageNumber].Container);
			}
			else {this.m_propControl.EnablePage(e.PageCaption);}
		}

		/// <summary>
		/// Called for disable page activities
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_DisablePage(SelectPageEventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				this.Invoke(new SelectPageEventHandler(Control_DisablePage_Thread),new Object[]{e});
				return;
			}
			Control_DisablePage_Thread(e);
		}

		/// <summary>
		/// Called for disable page activities in the same thread
		/// </summary>
		/// <param name="e">Event arguments</param>
		private void Control_DisablePage_Thread(SelectPageEventArgs e)
		{
			// With no caption, the page is disabled by number; no reset is done.
			if(e.PageCaption==null||e.PageCaption==string.Empty)
			{
				this.m_propControl.DisablePage(e.PageNumber);
			}
			else {this.m_propControl.DisablePage(e.PageCaption);}
		}

		/// <summary>
		/// Called wne form should be renamed from control object
		/// </summary>
		/// <param name="sender">Event arguments</param>
		/// <param name="e">Event initiator</param>
		private void Control_RenameForm(object sender, System.EventArgs e)
		{
			//Execute if invoked from another thread
			if(this.InvokeRequired)
			{
				this.Invoke(new EventHandler(Control_RenameForm_Thread),new Object[]{sender, e});
				return;
			}
			Control_RenameForm_Thread(sender,e);
		}
		private void Control_RenameForm_Thread(object sender, System.EventArgs e)
		{
			// The sender must be an IPageAbleControlBase; the cast throws otherwise.
			this.Text=((IPageAbleControlBase)sender).Caption;
		}

		/// <summary>
		/// Help Button event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_HelpButtonClicked(object sender, System.EventArgs e)
		{
			if (m_control.IsHelpAvailable)
			{
				HelpFile.ShowHelp(sender,m_control.HelpTopic);
			}
		}

		/// <summary>
		/// Stop Button event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_StopButtonClicked(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Generate Script Button event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_ScriptChanges(object sender,ScriptEventArgs e)
		{
			string	ReturnedValue = null;
			string strCaption = this.Text;
			// The caption is cut at the first '-' or '.', whichever comes first. A match at index
			// 0 or no match is ignored. Example: "Table Properties - dbo.T1" gives "Table
			// Properties " with its trailing space. With neither character present, the whole text
			// is kept.
			int cap = strCaption.Length ;
			//Removing -,... from caption
			int cap2 = this.Text.IndexOf("-");
			if (cap2 < cap && cap2 > 0)
			{
				cap = this.Text.IndexOf("-");
			}
			cap2 = this.Text.IndexOf(".");
			if (cap2 < cap && cap2 > 0)
			{
				cap = this.Text.IndexOf(".");
			}
			//Setting caption
			try
			{
				strCaption = this.Text.Substring(0, cap);
			}
			catch{}
			//Showing error
			try
			{
					// A null script means no changes and shows a message. An empty string returns
					// silently.
					ReturnedValue = m_control.GenerateScript(false);	
					if (ReturnedValue == null)
					{
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(this,Settings.Resource.Utils.GetResString("msgNoChanges"), strCaption);
						return;								
					}
					else if (ReturnedValue == string.Empty) {return;}
			}
				catch (Exception oEx)	
			{
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(oEx.Message	, strCaption);
				return;
			}
			//Event handling
			e.Script=ReturnedValue;
			switch(e.Action)
			{
				case ScriptAction.ToClipboard:
					//Copy to clipboard
					Clipboard.SetDataObject(ReturnedValue);
					this.OnScriptChanges(e);
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(this,Settings.Resource.Utils.GetResString("msgScriptGenerated"), strCaption);
					break;
				case ScriptAction.ToFile:
					// Setup save as browser window and save to file
					SaveFileDialog fd=new SaveFileDialog();
					fd.Filter="SQL Scripts|*.sql|All Files|*.*";
					fd.CheckFileExists=false;
					if(fd.ShowDialog()==System.Windows.Forms.DialogResult.OK)
					{
						try
						{
							//Writing into file
							using (FileStream fileStream = File.Open(fd.FileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
							using (StreamWriter streamWriter = new StreamWriter(fileStream,Encoding.Unicode))
							{
								streamWriter.Write(ReturnedValue);
							}
						}
						catch (Exception oEx)	
						{
							Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(oEx.Message	, strCaption);
							break;
						}
						// Reached only after a successful write. A cancelled save dialog raises
						// nothing and shows no message.
						this.OnScriptChanges(e);
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(this,Settings.Resource.Utils.GetResString("msgScriptGenerated"), strCaption);
					}
					break;
				//Show in dialog
				case ScriptAction.ToDialog:
				// ToDialog and any unknown action only notify listeners; showing the script is
				// left to them.
				default:
					this.OnScriptChanges(e);
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(this,Settings.Resource.Utils.GetResString("msgScriptGenerated"), strCaption);
					break;
			}
		}

		/// <summary>
		/// Form Closing event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SqlNSForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is refused while a process runs. A close not started by Cancel or
			// WantToQuit, such as the title-bar button, still lets the page control cancel its
			// changes, and closes with Cancel even after an OK the page control refused.
			e.Cancel=m_propControl.IsProcessInAction;
			if(m_closing&&!e.Cancel)
			{
				m_control.CancelHandler(this,new System.EventArgs());
				m_propControl_CancelButtonClicked(this,e);
			}
		}

		/// <summary>
		/// OK Form event handler. If save scripts to log, the script will sended to log file in informative mode. 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_OKButtonClicked(object sender, System.EventArgs e)
		{
			if (Settings.SaveScriptToLog)
			{
				// Keeps the progress display still while the script for the log is generated.
				m_ignoreProgress=true;
				string ResultString=string.Empty;
				//Showing error
				try
				{
					ResultString = m_control.GenerateScript(true);
					if (ResultString != null) //Writing to log file
					{
						Settings.Logger.Write(ResultString, SeverityLevels.Information, "SqlNs Form");
					}
				}
				catch (Exception ex)
				{
					// After a failure, newDialogResult is left unchanged. Control.OKHandler still
					// runs as the next subscriber.
					Settings.Logger.Write(Settings.Resource.Utils.GetResString("msgScriptError") + ": " + ex.Message, SeverityLevels.Warning, "SqlNs Form");
					m_ignoreProgress=false;
					return;
				}
				m_ignoreProgress=false;
			}
			// Applied to DialogResult in the Closed handler.
			newDialogResult=DialogResult.OK;
		}

		/// <summary>
		/// Some action happened event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Control_SomeActionHappened(object sender, ActionEventArgs e)
		{
			OnSomeActionHappened(e);
		}

		/// <summary>
		/// Dialog rsult setting to selective mode
		/// </summary>
		/// <param name="e">Kind of restriction. Can be yes-permit, no-forbinden and allow-switch.</param>
		private void SqlNSForm_ChangeSelectiveStatus(Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.YesNoEventArgs e)
		{
		}

		/// <summary>
		/// Refresh button event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_RefreshButtonClicked(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Schedule button event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_propControl_ScheduleButtonClicked(object sender, System.EventArgs e)
		{
			ShowScheduleDialog();
		}

		/// <summary>
		/// Apply button event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SqlNSForm_ApplyClicked(object sender, System.EventArgs e)
		{
			//Event call 1st OK button handler class and 2nd OK function of the page
			m_propControl_OKButtonClicked(this,null);
			// The form's OK handler runs first, so the script is logged before the page applies
			// it.
			m_control.OKHandler(this,null);	
		}

		/// <summary>
		/// Change database event hendler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="NewDatabase"></param>
		private void SqlNSForm_ChangeDatabase(object sender ,string NewDatabase)
		{
			m_databaseName=NewDatabase;
		}

		/// <summary>
		/// Select page by its settings
		/// </summary>
		/// <param name="e">Event arguments</param>
		public void SelectPage(SelectPageEventArgs e)
		{
			//Selecting page object
			// Set focus of the properties control
			// to the correct page according to the
			// caption properties.
			if(e.PageCaption!=string.Empty){this.m_propControl.SelectPage(e.PageCaption);}
			// int.MinValue means no page number. When both a caption and a number are given, both
			// selections run, and the number, applied last, decides the page.
			if(e.PageNumber!=int.MinValue){this.m_propControl.SelectPage(e.PageNumber);}
		}

		/// <summary>
		/// Hide apply button. Does nothing.
		/// </summary>
		public void HideApply()
		{
		}

		/// <summary>
		/// Change button status on control panel
		/// </summary>
		/// <param name="EnabledButtons"></param>
		public void ChangeButtonStatus(ToolBarButtons EnabledButtons)
		{
			//Change status
			m_propControl.ButtonStatus=EnabledButtons;
		}

		/// <summary>
		/// SelectItem event. Occurs when tree view object selected or for some actions in special stored procedures
		/// </summary>
	    public static event ScriptHandler ScriptChanges;
		/// <summary>
		/// Raises the CustomEvent event.
		/// </summary>
		/// <param name="e">An ScriptEventArgs that contains the event data.</param>
		public void OnScriptChanges(ScriptEventArgs e)
		{
			// Raises the example event, which will invoke the event-handling method
			// that is defined in the related example class.
			if(ScriptChanges!=null)
			{
				//Perform in the same thread
				if(!this.InvokeRequired)
				{
					// Check for a null reference to avoid an exception
					// if there are no registered listeners.
					try
					{
						//Raise the event derived from a class instance.
						ScriptChanges(this,e);
					}
					catch(Exception oEx)
					{
						// Write to the application's event log for 
						// later debugging, for example if a host application 
						// does not correctly implement exception handling.
						Settings.Logger.Write(oEx.Message, SeverityLevels.Warning, "External event handler");
					}
				}
				//Perform in the main thread
				else
				{
					// From another thread the handlers are invoked on the form's thread without
					// the try/catch. A listener's exception reaches the caller through Invoke.
					this.Invoke(ScriptChanges,new Object[]{this,e});
				}
			}
		}

		/// <summary>
		/// SomeActionHappened event. All action occurs in this form by current server and database will sended in this event to external hendlers
		/// </summary>
		public static event SomeActionHandler SomeActionHappened;
		/// <summary>
		/// Raises the Some Action Happened event.
		/// </summary>
		/// <param name="e">An ScriptEventArgs that contains the event data.</param>
		private void OnSomeActionHappened(ActionEventArgs e)
		{
			// Raises the example event, which will invoke the event-handling method
			// that is defined in the related example class.
			if(SomeActionHappened!=null)
			{
				//Fill server name and database name if empty
				if (e.ServerName==null) {e.ServerName=this.m_serverName;}
				// Only null values are filled; an empty string is passed on as given. The static
				// event receives actions from every form instance.
				if (e.DatabaseName==null) {e.DatabaseName=this.m_databaseName;}
				//Perform in the main thread
				if(this.InvokeRequired)
				{
					// Names are filled before marshalling, so they are present on either thread.
					this.Invoke(SomeActionHappened,new Object[]{this,e});
					return;
				}
				// Check for a null reference to avoid an exception
				// if there are no registered listeners.
				try
				{
					//Raise the event derived from a class instance.
					SomeActionHappened(this,e);
				}
				catch(Exception ex)
				{
					// Write to the application's event log for 
					// later debugging, for example if a host application 
					// does not correctly implement exception handling.
					Settings.Logger.Write(ex.Message, SeverityLevels.Warning, "External event handler");
				}
			}
		}

		/// <summary>
		/// HelpRequested form event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="hlpevent"></param>
		private void SqlNSForm_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// F1 opens the same topic as the Help button. Handled stops default help processing.
			m_propControl_HelpButtonClicked(null,null);
			hlpevent.Handled=true;
		}

		/// <summary>
		/// Form closed form event handler
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SqlNSForm_Closed(object sender, EventArgs e)
		{
			// Cancel by default, and OK only after the OK handler completes.
			this.DialogResult=this.newDialogResult;
		}
        
        /// <summary>
        /// KeyPreview is set in InitializeComponent, so these shortcuts reach the form before the
        /// focused control. Alt must not be held.
        /// </summary>
        private void SqlNSFormBase_KeyDown(object sender, KeyEventArgs e)
        {
            //Help: Mono raises HelpRequested on the focused control only, so F1 is taken here
            if (e.KeyCode == Keys.F1 && !e.Alt && !e.Control && !e.Shift)
            {
                this.SqlNSForm_HelpRequested(this, new HelpEventArgs(Point.Empty));
                e.Handled = true;
                return;
            }
            //SQL Script to File
            if (e.KeyCode == Keys.F && !e.Alt && e.Control && e.Shift)
            {
                this.m_propControl_ScriptChanges(this, new ScriptEventArgs(ScriptAction.ToFile));
                e.Handled = true;
                return;
            }
            //SQL Script to Clipboard
            if (e.KeyCode == Keys.C && !e.Alt && e.Control && e.Shift)
            {
                this.m_propControl_ScriptChanges(this, new ScriptEventArgs(ScriptAction.ToClipboard));
                e.Handled = true;
                return;
            }
        }
	}
}
