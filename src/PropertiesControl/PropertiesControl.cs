/*
 * Hosts a properties dialog body: a page list on the left, a panel on the right that shows one
 * page container at a time, a toolbar, OK/Cancel buttons and a progress area with a stop button
 * and a time estimate. Callers register containers with AddPage, keyed by the page name shown in
 * the list. Picking a list item raises the cancellable BeforePageChanged, then swaps that name's
 * container into `page` and raises AfterPageChanged. Long work runs between StartProcess or
 * StartBackgroundProcess, Progress updates, and StopProcess or StopBackgroundProcess. While
 * m_process is true, list selection changes are reverted. Button clicks become public events for
 * the host to handle.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Diagnostics;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using Quest.JobManagement.Events;

using Settings = Quest.DBAdmin.MsSql.SqlNsJM.PL.Settings;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl
{
	/// <summary>
	/// Summary description for PropertiesControl.
	/// </summary>
	public class PropertiesControl : UserControl
	{
		private ToolBar toolBar1;
		private Splitter splitter1;
		private Panel page;
		private ToolBarButton tbbtnRefresh;
		private ToolBarButton tbbtnScript;
		private ToolBarButton tbbtnShedule;
		/// <summary>
		/// Created in MyInitialize, not by the designer. They appear on the toolbar only when
		/// SetButtonsOrder adds them.
		/// </summary>
		private ToolBarButton tbbtnFilter;
		private ToolBarButton tbbtnSearch;
		private ImageList ilToolBar;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Its items carry the page names. The same names are the keys of m_pages.
		/// </summary>
		internal DevExpress.XtraEditors.ImageListBoxControl listView;
		internal System.Windows.Forms.Panel panel1;
		internal Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedLabel lblSelectPage;
		internal Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedLabel lblProgress;
		private ImageList il;
		private ColumnHeader columnHeader1;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		public DevExpress.XtraEditors.SimpleButton btnCancel;
		public DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.ProgressBarControl progress;
		private Label lblProgressCaption;
		private DevExpress.XtraEditors.SimpleButton btnStop;
		private Label lblEstimate;
		private PictureBox pbError;
        private System.Windows.Forms.ContextMenu scriptMenu;
        private System.Windows.Forms.MenuItem miToFile;
        private System.Windows.Forms.MenuItem miToClipboard;
        private ImageList ilScriptMenu;
		private System.Windows.Forms.LinkLabel linkView;

		/// <summary>
		/// Text of the Yes/No confirmation shown by btnStop_Click. Both StartProcess overloads
		/// overwrite it with the resource text.
		/// </summary>
		private string m_stopText = string.Empty;
		/// <summary>
		/// Hashtable with pages
		/// Key - name of page, Value - container for this page
		/// </summary>
		private Hashtable	m_pages;
		/// <summary>
		/// Estimation between switching forms
		/// </summary>
		private TimeSpan m_est;
		/// <summary>
		/// Is process(tabs are disabled) in action
		/// </summary>
		private bool	m_process;
		/// <summary>
		/// Start process time - needs for estimation
		/// </summary>
		private DateTime m_start;
		/// <summary>
		/// Current item for PropertiesControl to display
		/// </summary>
		private DevExpress.XtraEditors.Controls.ImageListBoxItem m_curr;
		/// <summary>
		/// Buttons available for use. It needs for dynamic set properties
		/// for buttons depending on status as "in progress"
		/// </summary>
		private ToolBarButtons	m_butStat;
		/// <summary>
		/// List of disabled items
		/// </summary>
		private ArrayList		m_disItems;
		/// <summary>
		/// If refresh failed then we need return old state of component
		/// because datarefresh will be called as partial if disabled.
		/// </summary>
		private bool			m_wasenabled;
		/// <summary>
		/// Dialog result
		/// </summary>
		private DialogResult	dialogResult = DialogResult.Cancel;
		/// <summary>
		/// Index of m_curr. It is reported to BeforePageChanged handlers as the page being left.
		/// </summary>
		private int				oldindex;
		/// <summary>
		/// Lets the confirmation branch of btnStop_Click run even while canStoped is false.
		/// </summary>
		private bool			m_procesStopButton;

		/// <summary>
		/// The flag shows if we process backround processing (Stop will be not warning)
		/// </summary>
		private bool m_BackgroundMode;
		
		/// <summary>
		/// If flag is set Ready state will be set in Background process end
		/// </summary>
		private bool m_ChangeLabelToReady = true;

        /// <summary>
        /// Caches the colour state last applied by switchProgress, so the bar colours are only
        /// rewritten when the state flips.
        /// </summary>
        private bool ProgressState;
		/// <summary>
		/// Shows pages widgent
		/// </summary>
		private bool m_ShowPages = true;

        /// <summary>
        /// Cleared only while OKButtonClicked handlers run. During that time the background stop
        /// path is skipped, and a foreground stop needs m_procesStopButton.
        /// </summary>
        private bool canStoped = true;

		/// <summary>
		/// Basic consructor - it creates standard widgets
		/// </summary>
		public PropertiesControl()
		{
            CommonInit();
		}

        /// <summary>
        /// Order matters. InitializeComponent creates the controls that MyInitialize edits.
        /// MyInitialize creates the "localizable" labels before Localize walks the control tree.
        /// </summary>
        private void CommonInit()
        {
            InitializeComponent();
            this.MyInitialize();
            this.Localize();
            m_pages = new Hashtable();
            // Forcing the cache to true makes the next switchProgress(false) actually paint the
            // bar grey. The earlier call inside MyInitialize ran while the cache still held its
            // default false, so it changed nothing.
            ProgressState = true;
            switchProgress(false);
            progress.Enabled = false;
        }

        public PropertiesControl(bool ShowPages)
        {
            // Must be assigned before CommonInit, because MyInitialize reads it to decide whether
            // the page list is kept.
            m_ShowPages = ShowPages;
            CommonInit();
        }
        /// <summary>
		/// Additional initialization of widgets
		/// </summary>
		private void MyInitialize()
		{
			// Their text is set here because Localize only visits buttons that are already on the
			// toolbar.
			tbbtnFilter = new ToolBarButton();
			tbbtnFilter.ImageIndex = 5;
			tbbtnFilter.Text = Settings.Resource.PropertiesControl.GetResString("tbbtnFilter");
			tbbtnSearch = new ToolBarButton();
			tbbtnSearch.ImageIndex = 4;
			tbbtnSearch.Text = Settings.Resource.PropertiesControl.GetResString("tbbtnSearch");

			m_disItems = new ArrayList();
			pbError.Visible = false;
			
			// With pages, the list stretches and gets custom drawing for disabled items, and a
			// header label is added. Without pages, the list is only detached from panel1. Later
			// code still sets its Enabled and BackColor.
			if (m_ShowPages)
			{
                listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
				this.listView.DrawItem += new DevExpress.XtraEditors.ListBoxDrawItemEventHandler(this.listView_DrawItem);
				#region initialize lblSelectPage
				lblSelectPage = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedLabel();
				lblSelectPage.Width = 288;
				lblSelectPage.BackColor = SystemColors.InactiveBorder;
				lblSelectPage.BackColor2 = SystemColors.Window;
				lblSelectPage.ForeColor = SystemColors.ControlDarkDark;
				lblSelectPage.Font = new Font("Microsoft Sans Serif",9,FontStyle.Bold);
				lblSelectPage.Tag = "localizable";
				lblSelectPage.Name = "lblSelectPage";
                lblSelectPage.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				panel1.Controls.Add(lblSelectPage);
				#endregion
			}
			else
			{
				panel1.Controls.Remove(listView);
			}
			#region initialize lblProgress
			lblProgress = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedLabel();
			lblProgress.Width = 288;
			lblProgress.BackColor = SystemColors.InactiveBorder;
			lblProgress.BackColor2 = SystemColors.Window;
			lblProgress.ForeColor = SystemColors.ControlDarkDark;
			lblProgress.Font = new Font("Microsoft Sans Serif",9,FontStyle.Bold);
			lblProgress.Tag = "localizable";
			// Places the progress header 94 pixels above the bottom of panel1. That is 351 with
			// the designer height of 445.
			lblProgress.Top = this.panel1.Height - 94; 
			lblProgress.Name = "lblProgress";
            lblProgress.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			panel1.Controls.Add(lblProgress);
			#endregion
			#region Resize things
            // The list fills the space from its own top down to lblProgress. With the designer
            // values that is 351 - 22 = 329 pixels.
            listView.Height = lblProgress.Top - listView.Top;
            listView.Width = panel1.ClientRectangle.Width;
            listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

			this.btnStop.ButtonStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
			this.btnStop.BackColor = System.Drawing.SystemColors.Window;
            progress.Properties.Appearance.Options.UseBackColor = true;
			this.progress.Properties.Appearance.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.progress.Properties.AppearanceDisabled.BackColor = System.Drawing.SystemColors.InactiveBorder;
			this.progress.Properties.AppearanceDisabled.BackColor = System.Drawing.SystemColors.InactiveBorder;
			#endregion
            switchProgress(false);
            this.lblEstimate.Visible = false;
			#region Event's Hooking
            // Both menu items share one handler, which tells them apart by sender.
            this.miToClipboard.Click += new System.EventHandler(this.miTo_Click);
            this.miToFile.Click += new System.EventHandler(this.miTo_Click);
			#endregion Event's Hooking
			// The default item is drawn bold by mi_DrawItem and mi_MeasureItem. It is also the
			// action used when the main part of the Script button is clicked.
			miToClipboard.DefaultItem = true;
			// Help has no button in the ButtonStatus setter. It is only kept in m_butStat, so a
			// later restore carries it along.
			ButtonStatus = ToolBarButtons.Refresh | ToolBarButtons.Script | ToolBarButtons.Help;

			// The designer marks both items OwnerDraw, so these handlers supply all of their size
			// and painting.
			this.miToClipboard.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.mi_DrawItem);
            this.miToClipboard.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.mi_MeasureItem);
            this.miToFile.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.mi_DrawItem);
            this.miToFile.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.mi_MeasureItem);
		}

		/// <summary>
		/// Lolcalize static text of widgets
		/// </summary>
		/// <param name="ctl"></param>
		private void LocalizeRec(Control ctl)
		{
			// Any control whose Tag text contains "localizable" gets its Text from the resource
			// keyed by its Name. Recursion reaches controls nested in panels, such as the labels
			// added to panel1.
			if(ctl.Tag != null && ctl.Tag.ToString().IndexOf("localizable") != -1)
				ctl.Text = Settings.Resource.PropertiesControl.GetResString(ctl.Name);
			foreach(Control c in ctl.Controls)
			{
				LocalizeRec(c);
			}
		}
		
		/// <summary>
		/// Localize all subcontrols
		/// </summary>
		private void Localize()
		{
			this.LocalizeRec(this);
			foreach(ToolBarButton b in toolBar1.Buttons)
			{
				// The resource key is the button's Tag text, so every button on the toolbar at
				// this point needs a Tag. After SetButtonsOrder the Tags hold
				// PropertyControlToolBarButton objects instead of strings.
				b.Text = Settings.Resource.PropertiesControl.GetResString(b.Tag.ToString());
				b.ToolTipText = b.Text;
			}
            foreach (MenuItem mi in scriptMenu.MenuItems)
            {
                // The key is the item's current Text, such as "miToFile". A second pass would look
                // up the already translated text.
                mi.Text = Settings.Resource.PropertiesControl.GetResString(mi.Text);
            }
		}
		/// <summary>
		/// Image list of items in listView
		/// </summary>
		public ImageList Images
		{
			get
			{
				// Yields null when the list's image list is not a WinForms ImageList, because of
				// the `as` cast.
				return this.listView.ImageList as ImageList;
			}
			set
			{
				if(this.listView != null)
					this.listView.ImageList = value;
			}
		}

		/// <summary>
		/// Server Name
		/// </summary>
		public string ServerName
		{
			get
			{
				// Always returns an empty string. The setter discards its value.
				return "";
			}
			set
			{
			}
		}

		/// <summary>
		/// Text under progress
		/// </summary>
		public string ProgressCaption
		{
			get
			{
				return this.lblProgressCaption.Text;
			}
			set
			{
				this.lblProgressCaption.Text = value;
				this.lblProgressCaption.Invalidate();
			}
		}
		
		/// <summary>
		/// Current progress
		/// </summary>
		public int Progress
		{
			get
			{
				return this.progress.Position;
			}
			set
			{
				// Equal values are ignored entirely, so setting the same position twice neither
				// recomputes the estimate nor recolours the bar.
				if(value != progress.Position)
				{
					if(value > 0 && m_process)
					{
						// Remaining time is elapsed × (100 / percent − 1). For example, 30 s
						// elapsed at 25 gives 30 × (4 − 1) = 90 s left. Zero is skipped to avoid
						// dividing by it, and nothing is estimated outside a process.
						long ticks = DateTime.Now.Ticks - m_start.Ticks;
						Estimation = new TimeSpan((long)(ticks * (100f/value - 1)));
					}
					this.progress.Position = value;
					// Positions 1 to 99 colour the bar green. 0 and 100 or more turn it grey.
					switchProgress(value > 0 && value < 100);
					this.progress.Invalidate();
				}					
			}
		}
		/// <summary>
		/// Estimate time of job to execute
		/// </summary>
		public TimeSpan Estimation
		{
			get
			{
				return m_est;
			}
			set
			{
				m_est = value;
				// The label shows the resource prefix followed by the wait text that
				// DateTimeFormat builds from the span.
				this.lblEstimate.Text = Settings.Resource.PropertiesControl.GetResString("lblEstimate") + " " + DateTimeFormat.DateTimeToWaitString(m_est);
			}
		}

		
		/// <summary>
		/// Set question to stop process
		/// </summary>
		public string StopQuestion
		{
			get
			{
				return m_stopText;
			}
			set
			{
				m_stopText = value;
			}
		}

		/// <summary>
		/// ButtonStatus of ToolBar
		/// </summary>
		public ToolBarButtons ButtonStatus
		{
			get
			{
				// Built from the buttons' Enabled flags, not from m_butStat. Help therefore never
				// appears here, and Schedule is not reported separately.
				ToolBarButtons status = ToolBarButtons.None;
				if(tbbtnRefresh.Enabled)
					status |= ToolBarButtons.Refresh;
				if(tbbtnScript.Enabled)
					status |= ToolBarButtons.Script;
				if(tbbtnSearch.Enabled)
					status |= ToolBarButtons.Search;
				if(tbbtnFilter.Enabled)
					status |= ToolBarButtons.Filter;
				return status;
			}
			set
			{
				// m_butStat keeps the requested flags, including Help, so toolBar1_ButtonClick can
				// restore them after a failed refresh.
				m_butStat						= value;
				tbbtnRefresh.Enabled			= (value & ToolBarButtons.Refresh) == ToolBarButtons.Refresh;
				tbbtnScript.Enabled				= (value & ToolBarButtons.Script) == ToolBarButtons.Script;
				// Schedule has no flag of its own. It follows Script.
				tbbtnShedule.Enabled			= tbbtnScript.Enabled;
				tbbtnSearch.Enabled				= (value & ToolBarButtons.Search) == ToolBarButtons.Search;
				tbbtnFilter.Enabled				= (value & ToolBarButtons.Filter) == ToolBarButtons.Filter;
			}
		}

		/// <summary>
		/// returns is does in progress
		/// </summary>
		public bool IsProcessInAction
		{
			get
			{
				return m_process;
			}
		}
        /// <summary>
        /// Gets or sets if Processing can be stoped with Stop Button.
        /// If set to false it will be processed as Success at the end of processing.
        /// </summary>
        public bool ProcesStopButton
        {
            get
            {
                return m_procesStopButton;
            }
            set
            {
                m_procesStopButton = value;
            }
        }
        public DialogResult DialogResult
        {
            get
            {
                return dialogResult;
            }
        }
        #region "Start Process"
        /// <summary>
		/// Begin spoecified process
		/// </summary>
		/// <param name="Caption">Progress label</param>
		/// <param name="TimeEstimation">Time Estimation</param>
		public void StartProcess(string Caption, bool CanBeStoped, TimeSpan TimeEstimation)
		{
			// Locks the dialog for foreground work: list greyed and disabled, page, toolbar, OK
			// and Cancel off, and a wait cursor. m_start is the zero point for the estimate in the
			// Progress setter.
			this.Cursor = Cursors.WaitCursor;
			this.listView.Enabled = false;
			this.listView.BackColor = SystemColors.InactiveBorder;
			m_start = DateTime.Now;
			m_process = true;
			lblEstimate.Visible = true;
			switchProgress(true);
			this.ProgressCaption = Caption;
			// Goes through the Progress setter. If the bar was not already at 0, its
			// switchProgress(false) greys the bar again until a positive value arrives. If it was
			// at 0, the green from the line above stays.
			this.Progress = 0;
            // Foreground mode: stopping asks for confirmation, and entering the list or page later
            // resets the caption to Ready.
            if (CanBeStoped)
                ShowStop(false);
            else
                HideStop();
			btnOK.Enabled = false;
			btnCancel.Enabled = false;		
			Estimation = TimeEstimation;
			// The resource text marks line breaks as "<BR>". They become newlines for the
			// MessageBox in btnStop_Click.
			StopQuestion = Settings.Resource.PropertiesControl.GetResString("msgStopWarning").Replace("<BR>","\n");
			this.progress.Visible = true;
			this.pbError.Visible = false;
			this.page.Enabled = false;
			this.toolBar1.Enabled = false;
		}
		/// <summary>
		/// Begin spoecified process
		/// </summary>
		/// <param name="Caption">Progress label</param>
		/// <param name="TimeEstimation">Time Estimation</param>
		/// <param name="BeginProgress">Begin progress position</param>
		public void StartProcess(string Caption, bool CanBeStoped, TimeSpan TimeEstimation, int BeginProgress)
		{
			this.Cursor = Cursors.WaitCursor;
			this.listView.Enabled = false;
			this.listView.BackColor = SystemColors.InactiveBorder;
			m_start = DateTime.Now;
			m_process = true;
			lblEstimate.Visible = true;
			switchProgress(true);
			this.ProgressCaption = Caption;
			// Writes the bar directly instead of through Progress, so no estimate is computed and
			// the bar stays green from switchProgress(true).
			this.progress.Position = BeginProgress;
            if (CanBeStoped)
                ShowStop(false);
            else
                HideStop();
			btnOK.Enabled = false;
			btnCancel.Enabled = false;		
			Estimation = TimeEstimation;
			StopQuestion = Settings.Resource.PropertiesControl.GetResString("msgStopWarning").Replace("<BR>","\n");
			this.progress.Visible = true;
			this.pbError.Visible = false;
			this.page.Enabled = false;
			this.toolBar1.Enabled = false;
		}

		/// <summary>
		/// Begin spoecified process
		/// </summary>
		/// <param name="Caption">Progress label</param>
		/// <param name="TimeEstimation">Time Estimation</param>
		/// <param name="BeginProgress">Begin progress position</param>
		public void StartBackgroundProcess(string Caption, bool CanBeStoped, TimeSpan TimeEstimation, int BeginProgress)
		{
			// Leaves the list, page, toolbar, OK/Cancel and cursor usable, and keeps the current
			// StopQuestion. m_process is still set, so list selection changes are reverted until
			// the process stops.
			m_start = DateTime.Now;
			m_process = true;
			lblEstimate.Visible = true;
			switchProgress(true);
			this.ProgressCaption = Caption;
			this.progress.Position = BeginProgress;
            // Background mode: Stop aborts at once without a question. m_ChangeLabelToReady also
            // becomes false and stays so until the next ShowStop, so focusing the list or page
            // keeps the final caption.
            if (CanBeStoped)
                ShowStop(true);
            else
                HideStop();
			Estimation = TimeEstimation;
			this.progress.Visible = true;
			this.pbError.Visible = false;
		}
        #endregion
        #region "Stop Process"
        /// <summary>
		/// End of spoecified process
		/// </summary>
		/// <param name="isSuccess">Is success</param>
		public void StopProcess(bool isSuccess)
		{
			StopProcess(isSuccess, false);
		}
		/// <summary>
		/// End of spoecified process
		/// </summary>
		/// <param name="isSuccess">Is success</param>
		public void StopBackgroundProcess(string Caption, bool isSuccess, bool isAbort)
		{
			HideStop();
			m_process = false;
			switchProgress(false);
            // Caption priority: an abort wins, then an empty or null caption maps to Ready or
            // Error by isSuccess, and otherwise the given caption is shown.
            if (isAbort)
                this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblAbort");
            else if (Caption == null || Caption == string.Empty)
                this.ProgressCaption = isSuccess ? Settings.Resource.PropertiesControl.GetResString("lblReady") : Settings.Resource.PropertiesControl.GetResString("lblError");
            else
                this.ProgressCaption = Caption;
			// m_process is already false here, so this only moves the bar to 100 and greys it,
			// without a new estimate.
			this.Progress = 100;
            if (!isSuccess)
            {
                // On failure the bar is replaced by the error icon. When called from a worker
                // thread, Show is queued to the UI thread through BeginInvoke.
                this.progress.Visible = false;
                // to prevent cross tread error message
                // (full reason http://social.msdn.microsoft.com/forums/en-US/winforms/thread/36a00c45-6b62-459b-8f11-a6c3802ed855/)
                if (pbError.InvokeRequired == true)
                    BeginInvoke(new MethodInvoker(this.pbError.Show));
                else this.pbError.Show();
                this.pbError.Focus();
            }
			this.lblEstimate.Visible = false;
		}
		/// <summary>
		/// End of spoecified process
		/// </summary>
		/// <param name="isSuccess">Is success</param>
		/// <param name="isAbort">Is process aborted by user</param>
		public void StopProcess(bool isSuccess, bool isAbort)
		{
			// Undoes the lock that StartProcess applies. HideStop also detaches the Stop handler.
			HideStop();
			this.listView.Enabled = true;
			this.listView.BackColor = SystemColors.Window;
			m_process = false;
			switchProgress(false);
			this.ProgressCaption = isSuccess ? Settings.Resource.PropertiesControl.GetResString("lblReady") : Settings.Resource.PropertiesControl.GetResString("lblError");
			// An abort overrides the Ready/Error caption chosen just above.
			if (isAbort)
				this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblAbort");
			this.Progress = 100;
			if (!isSuccess)
			{
                this.progress.Visible = false;
                // to prevent cross tread error message
                // (full reason http://social.msdn.microsoft.com/forums/en-US/winforms/thread/36a00c45-6b62-459b-8f11-a6c3802ed855/)
                if (pbError.InvokeRequired == true)
                    BeginInvoke(new MethodInvoker(this.pbError.Show));
                else this.pbError.Show();
                this.pbError.Focus();
			}
			this.lblEstimate.Visible = false;
			btnOK.Enabled = true;
			btnCancel.Enabled = true;
			page.Enabled = true;
			this.Cursor = Cursors.Default;
			this.toolBar1.Enabled = true;
		}
		#endregion
        #region Pages
        /// <summary>
		/// Add new page to property control
		/// </summary>
		/// <param name="Name">Name</param>
		/// <param name="Container">Container</param>
		public void AddPage(string Name, Control Container)
		{
			// Every page added this way uses image 0. Hashtable.Add throws on a duplicate name, so
			// names must be unique.
			DevExpress.XtraEditors.Controls.ImageListBoxItem item = new DevExpress.XtraEditors.Controls.ImageListBoxItem(Name, 0);
			listView.Items.Add(item);
			m_pages.Add(Name,Container);
			// A container is shown at once only if it already has child controls. That happens for
			// the first page, or for any page added while nothing is selected. Once the first
			// branch has selected item 0, the second branch is skipped.
			if(m_pages.Count == 1 && Container.Controls.Count > 0)
			{
				page.Controls.Clear();
				page.Controls.Add((Control)m_pages[Name]);
				listView.SelectedItem = listView.Items[0];
                // AfterPageChanged handlers receive null event args from this call.
                OnAfterPageChanged(null);
			}
			if(listView.SelectedIndex == -1 && Container.Controls.Count > 0)
			{
				page.Controls.Clear();
				page.Controls.Add((Control)m_pages[Name]);
				listView.SelectedItem = item;
                OnAfterPageChanged(null);
			}
		}
		/// <summary>
		/// Same as the overload above, but with the list icon taken from ImageIndex.
		/// </summary>
		public void AddPage(string Name, Control Container, int ImageIndex)
		{
			DevExpress.XtraEditors.Controls.ImageListBoxItem item = new DevExpress.XtraEditors.Controls.ImageListBoxItem(Name, ImageIndex);
			listView.Items.Add(item);
			m_pages.Add(Name,Container);
			if(m_pages.Count == 1 && Container.Controls.Count > 0)
			{
				page.Controls.Clear();
				page.Controls.Add((Control)m_pages[Name]);
				listView.SelectedItem = listView.Items[0];
                OnAfterPageChanged(null);
			}
			if(listView.SelectedIndex == -1 && Container.Controls.Count > 0)
			{
				page.Controls.Clear();
				page.Controls.Add((Control)m_pages[Name]);
				listView.SelectedItem = item;
                OnAfterPageChanged(null);
			}
		}
		/// <summary>
		/// Reset page's container
		/// </summary>
		/// <param name="Number">Page number</param>
		/// <param name="Container">Container</param>
		public void ResetPage(int Number, Control Container)
		{
			// Replaces the container stored under that item's name. The panel keeps showing the
			// old control until that page is selected again.
			m_pages[listView.Items[Number].ToString()] = Container;
		}
		
		/// <summary>
		/// Select page by number
		/// </summary>
		/// <param name="Number">Number</param>
		public void SelectPage(int Number)
		{
			// This goes through listView_SelectedIndexChanged, so the change can still be
			// cancelled or reverted.
			listView.SelectedIndex = Number;
		}
		/// <summary>
		/// Shuold select specified page, buy DevExpress update dosn't support this method
		/// </summary>
		/// <param name="Caption"></param>
		public void SelectPage(string Caption)
		{
		}
        #endregion
        #region "Enable / Disable Page"
        /// <summary>
		/// Enable page by number
		/// </summary>
		/// <param name="Number">Page number</param>
		public void EnablePage(int Number)
		{
			// Removing the item from m_disItems and repainting lets listView_DrawItem fall back to
			// normal drawing for it.
			if(m_disItems.Contains(listView.Items[Number]))
				m_disItems.Remove(listView.Items[Number]);
			this.listView.Invalidate();
		}
		/// <summary>
		/// Enable page by specifyed caption
		/// </summary>
		/// <param name="Caption">Caption</param>
		public void EnablePage(string Caption)
		{
			foreach(DevExpress.XtraEditors.Controls.ImageListBoxItem item in listView.Items)
			{
				// Case-insensitive match. Every item with that caption is affected, not just the
				// first.
				if(item.ToString().ToUpper() == Caption.ToUpper())
				{
					if(m_disItems.Contains(item))
					{
						m_disItems.Remove(item);
					}
				}
			}
			this.listView.Invalidate();
		}

		/// <summary>
		/// Disable page by number
		/// </summary>
		/// <param name="Number">Page number</param>
		public void DisablePage(int Number)
		{
			// Disabled items can still be clicked. OnBeforePageChanged cancels the change, and the
			// selection handler reselects m_curr.
			if(!m_disItems.Contains(listView.Items[Number]))
				m_disItems.Add(listView.Items[Number]);
			this.listView.Invalidate();
		}
		/// <summary>
		/// Disable page by specifyed caption
		/// </summary>
		/// <param name="Caption">Caption</param>
		public void DisablePage(string Caption)
		{
			foreach(DevExpress.XtraEditors.Controls.ImageListBoxItem item in listView.Items)
			{
				if(item.ToString().ToUpper() == Caption.ToUpper())
				{
					if(!m_disItems.Contains(item))
					{
						m_disItems.Add(item);
					}
				}
			}
			this.listView.Invalidate();
		}
        #endregion
		/// <summary>
		/// Switch progress bar reflect to specified state
		/// </summary>
		/// <param name="enable">Enable prpgress graf</param>
        private void switchProgress(bool enable)
        {
            // Only a change of state rewrites both gradient colours. Start and end use the same
            // colour, so the bar is drawn as a flat fill.
            if (ProgressState != enable)
            {
                this.progress.Properties.StartColor = enable ? Color.ForestGreen : SystemColors.ControlDark;
                this.progress.Properties.EndColor = enable ? Color.ForestGreen : SystemColors.ControlDark;
                ProgressState = enable;
            }
        }

		/// <summary>
		/// Select specified item
		/// </summary>
		/// <param name="li"></param>
		private void selectItem(DevExpress.XtraEditors.Controls.ImageListBoxItem li)
		{
			// Reassigning the selection re-enters listView_SelectedIndexChanged. Because it
			// selects m_curr, that call finds no change and stops.
			listView.SelectedItem = li;
		}

		/// <summary>
		/// Show stop button
		/// </summary>
		/// <param name="BackgroundMode"></param>
		private void ShowStop(bool BackgroundMode)
		{
			// The mode chooses the branch in btnStop_Click. Background stops skip the question and
			// leave the caption alone on later focus.
			m_BackgroundMode = BackgroundMode;
			m_ChangeLabelToReady = !BackgroundMode;
			// Removing before adding keeps exactly one subscription, however often ShowStop is
			// called.
			btnStop.Click -= new System.EventHandler(this.btnStop_Click);
			btnStop.Click += new System.EventHandler(this.btnStop_Click);
			btnStop.Enabled = true;
			// Restores the designer position inside panel1. HideStop moves the button to x = 332,
			// beyond panel1's designer width of 188.
			btnStop.Location = new Point(132,btnStop.Location.Y);
			btnStop.Visible = true;
		}
		/// <summary>
		/// Hide stop button
		/// </summary>
		private void HideStop()
		{
			btnStop.Enabled = false;
			btnStop.Location = new Point(332,btnStop.Location.Y);
			btnStop.Visible = false;
			// Without this, a hidden button would still run btnStop_Click on any Click raised
			// later.
			btnStop.Click -= new System.EventHandler(this.btnStop_Click);
		}

		#region Events' subscription

		#region RefreshButtonClicked event definition
		/// <summary>
		/// Main event handler for refresh button clicked event
		/// </summary>
		public event System.EventHandler RefreshButtonClicked;

		/// <summary>
		/// raises event of clicking refresh toolbar button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnRefreshButtonClicked(System.EventArgs e) 
		{
			if(RefreshButtonClicked != null)
				RefreshButtonClicked(this, e);
		}
		#endregion

		#region HelpButtonClicked event definition
		/// <summary>
		/// Main event handler for help button
		/// </summary>
		public event System.EventHandler HelpButtonClicked;

		/// <summary>
		/// raises event of clicking help toolbar button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnHelpButtonClicked(System.EventArgs e) 
		{
			if(HelpButtonClicked != null)
				HelpButtonClicked(this, e);
		}
		#endregion

		#region ScheduleButtonClicked event defenition

		/// <summary>
		/// Main event handler of schedule button action
		/// </summary>
		public event System.EventHandler ScheduleButtonClicked;

		/// <summary>
		/// raises event of clicking schedule toolbar button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnScheduleButtonClicked(System.EventArgs e) 
		{
			if(ScheduleButtonClicked != null)
				ScheduleButtonClicked(this, e);
		}
		#endregion


		#region OKButtonClicked event defenition

		/// <summary>
		/// Main event handler of OK button action
		/// </summary>
		public event System.EventHandler OKButtonClicked;

		/// <summary>
		/// raises event of clicking OK button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnOKButtonClicked(System.EventArgs e) 
		{
			// Stop is limited while OK handlers run; see btnStop_Click. If a handler throws, the
			// reset to true below does not run.
			if(OKButtonClicked != null)
            {
                canStoped = false;
                OKButtonClicked(this, e);
                canStoped = true;
            }
		}
		#endregion

		#region CancelButtonClicked event defenition

		/// <summary>
		/// Main event handler of Cancel button action
		/// </summary>
		public event System.EventHandler CancelButtonClicked;

		/// <summary>
		/// raises event of clicking Cancel button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnCancelButtonClicked(System.EventArgs e) 
		{
			if(CancelButtonClicked != null)
				CancelButtonClicked(this, e);
		}
		#endregion

		#region StopClicked event defenition

		/// <summary>
		/// Main event handler of Stop button action
		/// </summary>
		public event System.EventHandler StopButtonClicked;

		/// <summary>
		/// raises event of clicking Stop button 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnStopClicked(System.EventArgs e) 
		{
			if(StopButtonClicked != null)
				StopButtonClicked(this, e);
		}
		#endregion

		#region Page changing events defenitions
		/// <summary>
		/// before changing event
		/// </summary>
		public event PageChagesHandler BeforePageChanged;
		/// <summary>
		/// raise BeforePageChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnBeforePageChanged(PageChangesEventArgs e)
		{
			// The list has already moved to the new item when this runs. A disabled target cancels
			// the change before any host handler sees it.
			if(listView.SelectedItem != null && m_disItems.Contains(listView.SelectedItem))
			{
				e.Cancel = true;
				return;
			}
			if(this.BeforePageChanged != null)
				this.BeforePageChanged(this,e);
		}


		/// <summary>
		/// after changing one
		/// </summary>
		public event System.EventHandler AfterPageChanged;
		/// <summary>
		/// raise AfterPageChanged
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnAfterPageChanged(System.EventArgs e)
		{
			if(this.AfterPageChanged != null)
				this.AfterPageChanged(this,e);
		}

		#endregion

		#region ResumeProcess event definition

		/// <summary>
		/// Main event handler for ResumeProcess Event.
		/// </summary>
		public event System.EventHandler ResumeProcess;

		/// <summary>
		/// raises event when process is resumed 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnResumeProcess(System.EventArgs e) 
		{
			if(ResumeProcess != null)
				ResumeProcess(this, e);
		}

		#endregion

		#region SuspendProcess event definition

		/// <summary>
		/// Main event handler for SuspendProcess Event.
		/// </summary>
		public event System.EventHandler SuspendProcess;

		/// <summary>
		/// raises event when stop button is pressed 
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnSuspendProcess(System.EventArgs e) 
		{
			if(SuspendProcess != null)
				SuspendProcess(this, e);
		}

        #endregion

        #region ScriptChanged event definition

		/// <summary>
		/// Main event handler for ScriptChanged Event.
		/// </summary>
		public event ScriptHandler ScriptChanges;

		protected virtual void OnScriptChanges(ScriptEventArgs e) 
		{
			if(ScriptChanges != null)
				ScriptChanges(this, e);
		}

		#endregion

		#region OpenConnectionPropertiesClicked event definition

		/// <summary>
		/// Main event handler of link action. If one clicked then is happen...
		/// </summary>
		public event System.EventHandler OpenConnectionPropertiesClicked;

		/// <summary>
		/// raises event of clicking server label
		/// </summary>
		/// <param name="e">event arguments object</param>
		protected virtual void OnOpenConnectionPropertiesClicked(System.EventArgs e) 
		{
			if(OpenConnectionPropertiesClicked != null)
				OpenConnectionPropertiesClicked(this, e);
		}
		#endregion

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropertiesControl));
			this.panel1 = new System.Windows.Forms.Panel();
			this.pbError = new System.Windows.Forms.PictureBox();
			this.btnStop = new DevExpress.XtraEditors.SimpleButton();
			this.progress = new DevExpress.XtraEditors.ProgressBarControl();
			this.listView = new DevExpress.XtraEditors.ImageListBoxControl();
			this.il = new System.Windows.Forms.ImageList(this.components);
			this.lblProgressCaption = new System.Windows.Forms.Label();
			this.lblEstimate = new System.Windows.Forms.Label();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbbtnRefresh = new System.Windows.Forms.ToolBarButton();
			this.tbbtnScript = new System.Windows.Forms.ToolBarButton();
			this.tbbtnShedule = new System.Windows.Forms.ToolBarButton();
            this.scriptMenu = new System.Windows.Forms.ContextMenu();
            this.miToFile = new System.Windows.Forms.MenuItem();
            this.miToClipboard = new System.Windows.Forms.MenuItem();
            this.ilToolBar = new System.Windows.Forms.ImageList(this.components);
			this.page = new System.Windows.Forms.Panel();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.ilScriptMenu = new System.Windows.Forms.ImageList(this.components);
			this.linkView = new System.Windows.Forms.LinkLabel();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbError)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listView)).BeginInit();
			this.page.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.panel1.BackColor = System.Drawing.SystemColors.Window;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panel1.Controls.Add(this.pbError);
			this.panel1.Controls.Add(this.btnStop);
			this.panel1.Controls.Add(this.progress);
			this.panel1.Controls.Add(this.listView);
			this.panel1.Controls.Add(this.lblProgressCaption);
			this.panel1.Controls.Add(this.lblEstimate);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(188, 445);
			this.panel1.TabIndex = 3;
			// 
			// pbError
			// 
			this.pbError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.pbError.Image = ((System.Drawing.Image)(resources.GetObject("pbError.Image")));
			this.pbError.Location = new System.Drawing.Point(8, 384);
			this.pbError.Name = "pbError";
			this.pbError.Size = new System.Drawing.Size(32, 32);
			this.pbError.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pbError.TabIndex = 8;
			this.pbError.TabStop = false;
			this.pbError.Visible = false;
			// 
			// btnStop
			// 
			this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnStop.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.btnStop.Location = new System.Drawing.Point(132, 420);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(48, 20);
			this.btnStop.TabIndex = 7;
			this.btnStop.Tag = "localizable";
			this.btnStop.Text = "*Stop";
			this.btnStop.Visible = false;
			// 
			// progress
			// 
			this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.progress.EditValue = 100;
			this.progress.Location = new System.Drawing.Point(4, 400);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(176, 16);
			this.progress.TabIndex = 6;
			// 
			// listView
			// 
			this.listView.ImageList = this.il;
			this.listView.ItemHeight = 18;
			this.listView.Location = new System.Drawing.Point(0, 22);
            this.listView.Name = "listView";
			this.listView.Size = new System.Drawing.Size(184, 254);
			this.listView.TabIndex = 1;
            this.listView.Enter += new System.EventHandler(this.listView_Enter);
            this.listView.SelectedIndexChanged += new System.EventHandler(this.listView_SelectedIndexChanged);

			//
			// il
			//
			this.il.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il.ImageStream")));
			this.il.TransparentColor = System.Drawing.Color.Transparent;
			this.il.Images.SetKeyName(0, "");
			// 
			// lblProgressCaption
			// 
			this.lblProgressCaption.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblProgressCaption.Location = new System.Drawing.Point(4, 376);
			this.lblProgressCaption.Name = "lblProgressCaption";
			this.lblProgressCaption.Size = new System.Drawing.Size(180, 24);
			this.lblProgressCaption.TabIndex = 3;
			this.lblProgressCaption.Text = "Ready";
			this.lblProgressCaption.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblEstimate
			// 
			this.lblEstimate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lblEstimate.Location = new System.Drawing.Point(4, 416);
			this.lblEstimate.Name = "lblEstimate";
			this.lblEstimate.Size = new System.Drawing.Size(124, 28);
			this.lblEstimate.TabIndex = 1;
			this.lblEstimate.Tag = "localizable";
			this.lblEstimate.Text = "Estimating:";
			this.lblEstimate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			//columnHeader1
			//
			this.columnHeader1.Width = 100;
			// 
			// toolBar1
			// 
			this.toolBar1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right));
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.tbbtnRefresh,
																						this.tbbtnScript,
																						this.tbbtnShedule});
			this.toolBar1.ButtonSize = new System.Drawing.Size(70, 22);
			this.toolBar1.Divider = false;
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.ilToolBar;
			this.toolBar1.Location = new System.Drawing.Point(198, 2);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(394, 26);
			this.toolBar1.TabIndex = 5;
			this.toolBar1.TabStop = true;
			this.toolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbbtnRefresh
			// 
			this.tbbtnRefresh.ImageIndex = 0;
			this.tbbtnRefresh.Name = "tbbtnRefresh";
			this.tbbtnRefresh.Tag = "tbbtnRefresh";
			this.tbbtnRefresh.Text = "*Refresh";
			// 
			// tbbtnScript
			// 
			this.tbbtnScript.DropDownMenu = this.scriptMenu;
			this.tbbtnScript.ImageIndex = 2;
			this.tbbtnScript.Name = "tbbtnScript";
			this.tbbtnScript.Style = System.Windows.Forms.ToolBarButtonStyle.DropDownButton;
			this.tbbtnScript.Tag = "tbbtnScript";
			this.tbbtnScript.Text = "*Script";
			// 
			// tbbtnShedule
			// 
			this.tbbtnShedule.ImageIndex = 3;
			this.tbbtnShedule.Name = "tbbtnShedule";
			this.tbbtnShedule.Tag = "tbbtnShedule";
			this.tbbtnShedule.Text = "*Schedule";
            //
            // scriptMenu
            //
            this.scriptMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                       this.miToFile,
                                                                                       this.miToClipboard});
            //
            // miToFile
            //
            this.miToFile.Index = 0;
            this.miToFile.OwnerDraw = true;
            this.miToFile.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftF;
            this.miToFile.Text = "miToFile";
            //
            // miToClipboard
            //
            this.miToClipboard.Index = 1;
            this.miToClipboard.OwnerDraw = true;
            this.miToClipboard.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftC;
            this.miToClipboard.Text = "miToClipboard";
			// 
			// ilToolBar
			// 
			this.ilToolBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilToolBar.ImageStream")));
			this.ilToolBar.TransparentColor = System.Drawing.Color.Transparent;
			this.ilToolBar.Images.SetKeyName(0, "");
			this.ilToolBar.Images.SetKeyName(1, "");
			this.ilToolBar.Images.SetKeyName(2, "");
			this.ilToolBar.Images.SetKeyName(3, "");
			this.ilToolBar.Images.SetKeyName(4, "");
			this.ilToolBar.Images.SetKeyName(5, "");
			// 
			// page
			// 
			this.page.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.page.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.page.Controls.Add(this.splitter1);
			this.page.Location = new System.Drawing.Point(188, 25);
			this.page.Name = "page";
			this.page.Size = new System.Drawing.Size(412, 420);
			this.page.TabIndex = 0;
			this.page.Enter += new System.EventHandler(this.page_Enter);
			// 
			// splitter1
			// 
			this.splitter1.Location = new System.Drawing.Point(0, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 418);
			this.splitter1.TabIndex = 0;
			this.splitter1.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Location = new System.Drawing.Point(188, -1);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(414, 3);
			this.groupBox1.TabIndex = 4;
			this.groupBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox2.Location = new System.Drawing.Point(599, -5);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(2, 35);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(508, 453);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Tag = "localizable";
			this.btnCancel.Text = "*Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(424, 453);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 23);
			this.btnOK.TabIndex = 1;
			this.btnOK.Tag = "localizable";
			this.btnOK.Text = "*OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// ilScriptMenu
			// 
			this.ilScriptMenu.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilScriptMenu.ImageStream")));
			this.ilScriptMenu.TransparentColor = System.Drawing.Color.Magenta;
			this.ilScriptMenu.Images.SetKeyName(0, "");
			this.ilScriptMenu.Images.SetKeyName(1, "");
			this.ilScriptMenu.Images.SetKeyName(2, "");
			// 
			// linkView
			// 
			this.linkView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.linkView.Location = new System.Drawing.Point(4, 457);
			this.linkView.Name = "linkView";
			this.linkView.Size = new System.Drawing.Size(180, 16);
			this.linkView.TabIndex = 6;
			this.linkView.TabStop = true;
			this.linkView.Tag = "localizable";
			this.linkView.Text = "*Connection";
			this.linkView.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkView_LinkClicked);
			// 
			// PropertiesControl
			// 
			this.Controls.Add(this.groupBox1);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.page);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.linkView);
			this.Name = "PropertiesControl";
			this.Size = new System.Drawing.Size(600, 476);
			this.Load += new System.EventHandler(this.PropertiesControl_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbError)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progress.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listView)).EndInit();
			this.page.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Control Load event handler
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments object</param>
		private void PropertiesControl_Load(object sender, EventArgs e)
		{
			// Detaches the bar from shared styling so the colours set in switchProgress and
			// MyInitialize are the ones drawn.
			this.progress.StyleController = null;
			this.progress.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
			this.progress.Properties.LookAndFeel.UseWindowsXPTheme = false;
			this.progress.Properties.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
			// Controls[0] is the splitter from the designer, or the shown page container, because
			// showing a page clears `page` first.
			page.Controls[0].Focus();
            // The designer sizes the toolbar at 26 pixels high. Any extra height is split by
            // moving it up half the excess, for example 30 → up 2.
            int dif = this.toolBar1.Height - 26;
            if (dif > 0)
                toolBar1.Top -= dif / 2;
		}

		#region utils
		/// <summary>
		/// Selection of ItemSelected is changed. Here we change page etc.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments object</param>
		private void listView_SelectedIndexChanged(object sender, EventArgs e)
		{
            // During a process, any selection change is undone by reselecting the current page.
            if (!m_process)
            {
                if (listView.SelectedItem != null)
                {
                    if (m_curr != listView.SelectedItem)
                    {
                        // On the very first selection there is no previous page, so the chosen
                        // item is reported as both the old and the wanted page.
                        if (m_curr == null)
                        {
                            m_curr = (DevExpress.XtraEditors.Controls.ImageListBoxItem)listView.SelectedItem;
                            oldindex = listView.SelectedIndex;
                        }
                        PageChangesEventArgs cea = new PageChangesEventArgs(false, m_curr.Value.ToString());
                        cea.PageNumber = oldindex;
                        cea.WantedPageCaption = ((DevExpress.XtraEditors.Controls.ImageListBoxItem)listView.SelectedItem).Value.ToString();
                        cea.WantedPageNumber = listView.SelectedIndex;
                        OnBeforePageChanged(cea);
                        // Only an uncancelled change updates m_curr and oldindex and swaps the
                        // shown container. A cancelled one reselects m_curr.
                        if (!cea.Cancel)
                        {
                            m_curr = (DevExpress.XtraEditors.Controls.ImageListBoxItem)listView.SelectedItem;
                            oldindex = listView.SelectedIndex;
                            page.SuspendLayout();
                            page.Controls.Clear();
                            // The container is found by the item's Value text, which is the name
                            // given to AddPage.
                            page.Controls.Add((Control)m_pages[((DevExpress.XtraEditors.Controls.ImageListBoxItem)listView.SelectedItem).Value.ToString()]);
                            page.Enabled = true;
                            page.ResumeLayout();
                            OnAfterPageChanged(null);
                        }
                        else
                        {
                            selectItem(m_curr);
                        }
                    }
                }
                else
                {
                    // An emptied selection still asks the host. Cancelling restores m_curr.
                    // Otherwise the last container stays shown.
                    PageChangesEventArgs cea = new PageChangesEventArgs(false, "");
                    OnBeforePageChanged(cea);
                    if (cea.Cancel)
                    {
                        selectItem(m_curr);
                    }
                }
            }
            else
            {
                selectItem(m_curr);
            }
		}

		/// <summary>
		/// Button on toolbar is clicked. Event is redirected to handled functions.
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Eveny argumnets object</param>
		private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			if(e.Button == tbbtnRefresh)
			{
				// Stays false if any RefreshButtonClicked handler throws. An exception with an
				// empty message is swallowed without a box.
				bool enabled = false;
				this.Cursor = Cursors.WaitCursor;
				try
				{
					OnRefreshButtonClicked(new System.EventArgs());
					this.Refresh();
					this.Invalidate();
					enabled = true;
				}
				catch(Exception exc)
				{					
					if(exc.Message != string.Empty)
					{
						// The box title is the parent's caption up to the first " -".
						MsgBox.ShowException(exc.Message, this.Parent.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0]);
					}
				}
				// A failed refresh locks the dialog down to a retry. The page, OK button and list
				// are disabled, and only Refresh and Help remain. A successful refresh restores
				// the ButtonStatus set before the failure, which m_butStat keeps.
				this.page.Enabled = enabled;
				this.btnOK.Enabled = enabled;
				if (!enabled)
				{
					// The ButtonStatus setter overwrites m_butStat, so the requested flags are
					// saved first and put back after the lockdown.
					ToolBarButtons asked = m_butStat;
					ButtonStatus = ToolBarButtons.Refresh | ToolBarButtons.Help;
					m_butStat = asked;
				}
				else
					ButtonStatus = m_butStat;
				listView.Enabled = enabled;
				listView.BackColor = enabled ? SystemColors.Window : SystemColors.InactiveBorder;
				this.Cursor = Cursors.Arrow;
			}
			if(e.Button == tbbtnScript)
			{
				// Clicking the main part of the drop-down button scripts to the clipboard. The
				// arrow opens the menu with both choices.
				miTo_Click(miToClipboard, null);
			}
			if(e.Button == tbbtnShedule)
			{
				OnScheduleButtonClicked(new System.EventArgs());
			}
			// After SetButtonsOrder, the built-in buttons carry such Tags too. Refresh and Script
			// then run both their built-in action above and the descriptor's OnClicked.
			if (e.Button.Tag is PropertyControlToolBarButton)
			{
				PropertyControlToolBarButton pctbb = (PropertyControlToolBarButton) e.Button.Tag;
				pctbb.OnClicked(this, new EventArgs());
			}
		}

		/// <summary>
		/// Link view is clicked. Do what...
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">Event arguments object</param>
		private void linkView_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			OnOpenConnectionPropertiesClicked(EventArgs.Empty);
		}

		/// <summary>
		/// Strandard cancel button is clicked
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			OnCancelButtonClicked(new System.EventArgs());
		}

		/// <summary>
		/// Standard OK button is clicked
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// If an OK handler started a process, the wait cursor is left for StopProcess to
			// reset.
			this.Cursor = Cursors.WaitCursor;
			OnOKButtonClicked(new System.EventArgs());
			if (!m_process)
				this.Cursor = Cursors.Default;
			this.Focus();
		}

        /// <summary>
        /// Stop button is clicked. Background processes stop at once, other processes ask for confirmation.
        /// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnStop_Click(object sender, System.EventArgs e)
		{
            // Background stop: the handler is detached first so a second click cannot re-enter.
            // StopBackgroundProcess runs as an aborted failure, so the error icon shows, and
            // StopButtonClicked is raised last.
            if (canStoped && m_BackgroundMode)
            {
                this.btnStop.Click -= new System.EventHandler(this.btnStop_Click);
                StopBackgroundProcess(string.Empty,false,true);
                this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblAbort");
                OnStopClicked(new System.EventArgs());
            }
            else if (m_procesStopButton || canStoped)
            {

                // SuspendProcess is raised with null args before the question, so the host can
                // pause while it is on screen.
                OnSuspendProcess(null);
                this.btnStop.Click -= new System.EventHandler(this.btnStop_Click);
                // The title is the form caption up to " -", then cut at the first dot. For
                // example, "A.B - C" gives "A". This requires ParentForm to be non-null.
                string dialogText = this.ParentForm.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0];
                if (dialogText.Contains("."))
                    dialogText = dialogText.Substring(0, dialogText.IndexOf('.'));
                DialogResult result = MessageBox.Show(m_stopText, dialogText, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if(result == DialogResult.Yes)
                {
                    // StopProcess(false) shows the error icon and Error caption. The caption is
                    // then replaced by the abort text before StopButtonClicked is raised.
                    StopProcess(false);
                    this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblAbort");
                    OnStopClicked(new System.EventArgs());
                }
                else
                {
                    // On "No", the host is told to resume, and the handler detached above is
                    // attached again, exactly once.
                    OnResumeProcess(null);
                    this.btnStop.Click -= new System.EventHandler(this.btnStop_Click);
                    this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
                }
            }
		}

		/// <summary>
		/// Page widget entered
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void page_Enter(object sender, System.EventArgs e)
		{
			// Once no process runs, entering the page clears the error icon and, outside
			// background mode, puts the caption back to Ready.
			if(!this.m_process)
			{
				this.pbError.Visible = false;
				this.progress.Visible = true;
				if (this.m_ChangeLabelToReady)
					this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblReady");
			}
		}

		/// <summary>
		/// listView widegit entereds
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void listView_Enter(object sender, System.EventArgs e)
		{
			// Same reset as page_Enter, triggered by focusing the page list.
			if(!this.m_process)
			{
				this.pbError.Visible = false;
				this.progress.Visible = true;
				if (this.m_ChangeLabelToReady)
					this.ProgressCaption = Settings.Resource.PropertiesControl.GetResString("lblReady");
			}
		}

		/// <summary>
		/// Script clicked
		/// </summary>
		/// <param name="sender">Sender</param>
		/// <param name="e">EventArgs</param>
		private void miTo_Click(object sender, System.EventArgs e)
		{
			// A sender that is neither menu item leaves the args null.
			ScriptEventArgs cea = null;
			if(sender == miToClipboard)
			{
				cea = new ScriptEventArgs(ScriptAction.ToClipboard);
			}
			if(sender == miToFile)
			{
				cea = new ScriptEventArgs(ScriptAction.ToFile);
			}
			OnScriptChanges(cea);
		}

        private void mi_DrawItem(object sender, DrawItemEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            // The menu item's index doubles as the image index, so the item order must match the
            // order of images in ilScriptMenu.
            Image im = ilScriptMenu.Images[e.Index];
            Font font = SystemInformation.MenuFont;

            if (mi.DefaultItem)
            {
                // A bold copy is made for the default item and disposed at the end. The plain menu
                // font is never disposed here.
                font = new Font(font, FontStyle.Bold);
            }

            Brush textBrush;
            if ((e.State & DrawItemState.Selected) > 0)
            {
                e.Graphics.FillRectangle(SystemBrushes.Highlight, e.Bounds);
                textBrush = new SolidBrush(SystemColors.HighlightText);
            }
            else
            {
                e.Graphics.FillRectangle(SystemBrushes.Menu, e.Bounds);
                textBrush = new SolidBrush(SystemColors.MenuText);
            }

            e.Graphics.DrawImage(im, e.Bounds.Left + 2, e.Bounds.Top + (e.Bounds.Height - im.Height) / 2);
            StringFormat strFmt = new StringFormat();
            strFmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            // Centres the text vertically with integer division. For example, a height of 18 and a
            // font height of 13 gives an offset of 2.
            int textHeight = (e.Bounds.Height - font.Height) / 2;
            // Text starts 22 pixels in, after the icon drawn at +2. HotkeyPrefix.Show underlines
            // the & mnemonic.
            e.Graphics.DrawString(mi.Text, font, textBrush, 22 + e.Bounds.Left, textHeight + e.Bounds.Top, strFmt);

            if (mi.ShowShortcut && mi.Shortcut != Shortcut.None)
            {
                String shortcutText = System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)mi.Shortcut);
                int textWidth = (int)e.Graphics.MeasureString(shortcutText, font, Int32.MaxValue, strFmt).Width;
                // The shortcut is right-aligned with a 24-pixel gap to the item's right edge.
                e.Graphics.DrawString(shortcutText, font, textBrush, e.Bounds.Right - textWidth - 24, textHeight + e.Bounds.Top, strFmt);
            }
            textBrush.Dispose();
            strFmt.Dispose();
            if (mi.DefaultItem)
                font.Dispose();
        }

        private void mi_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MenuItem mi = (MenuItem)sender;
            Font font = SystemInformation.MenuFont;

            if (mi.DefaultItem)
            {
                font = new Font(font, FontStyle.Bold);
            }

            string str = mi.Text;

            if (mi.ShowShortcut && mi.Shortcut != Shortcut.None)
            {
                str += " " + System.ComponentModel.TypeDescriptor.GetConverter(typeof(Keys)).ConvertToString((Keys)mi.Shortcut);
            }

            StringFormat strFmt = new StringFormat();
            strFmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            // The extra 46 pixels cover the 22-pixel text offset and the 24-pixel right gap used
            // in mi_DrawItem. The measured string includes the shortcut and a separating space.
            e.ItemWidth = (int)e.Graphics.MeasureString(str, font, Int32.MaxValue, strFmt).Width + 46;
            strFmt.Dispose();
            if (mi.DefaultItem)
                font.Dispose();
            // Row height follows the menu icon size plus 2 pixels.
            e.ItemHeight = ilScriptMenu.ImageSize.Height + 2;
        }
		#endregion utils

        private void listView_DrawItem(object sender, DevExpress.XtraEditors.ListBoxDrawItemEventArgs e)
        {
            // Only items in m_disItems are custom drawn. All other items keep DevExpress default
            // drawing. Matching is by text, so items that share a caption all look disabled.
            foreach (DevExpress.XtraEditors.Controls.ImageListBoxItem item in m_disItems)
            {
                if (item.Value.ToString() == e.Item.ToString())
                {
                    DevExpress.XtraEditors.ImageListBoxControl lst = sender as DevExpress.XtraEditors.ImageListBoxControl;
                    // An enabled list draws the normal icon. A disabled list draws a greyed icon.
                    // In both cases the caption is drawn in the light ControlLight colour.
                    if (lst.Enabled)
                    {
                        e.Graphics.DrawImage((lst.ImageList as System.Windows.Forms.ImageList).Images[item.ImageIndex], e.Bounds.Left + 2, e.Bounds.Top + 1);
                        e.Graphics.DrawString(e.Item.ToString(), e.Appearance.Font, System.Drawing.SystemBrushes.ControlLight, e.Bounds.Left +(lst.ImageList as System.Windows.Forms.ImageList).Images[item.ImageIndex].Width +4, e.Bounds.Top +1);
                    }
                    else
                    {
                        System.Windows.Forms.ControlPaint.DrawImageDisabled(e.Graphics, (lst.ImageList as System.Windows.Forms.ImageList).Images[item.ImageIndex], e.Bounds.Left + 2, e.Bounds.Top + 2, System.Drawing.SystemColors.InactiveBorder);
                        e.Graphics.DrawString(e.Item.ToString(), e.Appearance.Font, System.Drawing.SystemBrushes.ControlLight, e.Bounds.Left + (lst.ImageList as System.Windows.Forms.ImageList).Images[item.ImageIndex].Width + 4, e.Bounds.Top + 1);
                    }
                    // Marks the item as drawn so the default painting is skipped, and stops after
                    // the first match.
                    e.Handled = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Rebuilds the toolbar in the given order. Schedule and any unlisted type are not in the
        /// switch, so they drop off the toolbar. Each added button's Tag becomes its descriptor,
        /// which toolBar1_ButtonClick calls on click and Localize would then use as its key.
        /// </summary>
        internal void SetButtonsOrder(PropertyControlToolBarButton[] propertyControlToolBarButtons)
        {
            toolBar1.Buttons.Clear();
            foreach (PropertyControlToolBarButton pctbb in propertyControlToolBarButtons)
            {
                switch (pctbb.ButtonType)
                {
                    case ToolBarButtons.Refresh: toolBar1.Buttons.Add(tbbtnRefresh);
                        tbbtnRefresh.Tag = pctbb;
                        break;
                    case ToolBarButtons.Script: toolBar1.Buttons.Add(tbbtnScript);
                        tbbtnScript.Tag = pctbb;
                        break;
                    case ToolBarButtons.Filter: toolBar1.Buttons.Add(tbbtnFilter);
                        tbbtnFilter.Tag = pctbb;
                        break;
                    case ToolBarButtons.Search: toolBar1.Buttons.Add(tbbtnSearch);
                        tbbtnSearch.Tag = pctbb;
                        break;
                }
            }
        }
    }
}
