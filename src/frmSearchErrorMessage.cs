/*
 * Shows a modal dialog that searches a SQL Server's error messages, lists the matches in a
 * DevExpress grid, and lets the user add, edit or delete messages and pick one to return. The
 * constructor runs InitializeComponent and then MyInit, which builds the grid columns and an empty
 * DataTable with the same schema and can run a first search. Each btnFind_Click replaces m_Errors
 * with a new table from ErrorMessageSearchPL and binds it to the grid. The New, Edit and Delete
 * handlers change the server through that same search object, then patch m_Errors in place so the
 * grid matches without searching again. On OK the first selected row is copied into the Selected*
 * properties for the caller.
 */
using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlClient;

using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

using Quest.DBAdmin.MsSql.SqlNsJM.PL;

using Quest.DBAdmin.Common.Sys;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo; 
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;


namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	/// <summary>
	/// Opening and closing are logged as a pair: MyInit writes the open string, and either the
	/// Closed handler or a failed MyInit writes the close string.
	/// </summary>
	public class frmSearchErrorMessage : System.Windows.Forms.Form
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private System.Windows.Forms.GroupBox gbOptions;
		private System.Windows.Forms.Label lblContains;
		private DevExpress.XtraEditors.TextEdit edContains;
		private DevExpress.XtraEditors.TextEdit edErrorNum;
		private DevExpress.XtraEditors.ListBoxControl listSeverity;
		private DevExpress.XtraGrid.Views.Grid.GridView viewResults;
		private DevExpress.XtraGrid.GridControl gridResults;
		private DevExpress.XtraEditors.SimpleButton btnFind;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private System.Windows.Forms.Label lblSeverity;
		private System.Windows.Forms.Label lblErrorNumber;
		private System.Windows.Forms.Panel pnlMain;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList ilist;
		private DevExpress.XtraEditors.CheckEdit checkLogged;

		private DevExpress.XtraEditors.SimpleButton buttonHelp;
		private DevExpress.XtraEditors.CheckEdit checkUser;
		private System.Windows.Forms.GroupBox gbMessages;
		private DevExpress.XtraEditors.SimpleButton btnNew;
		private DevExpress.XtraEditors.SimpleButton btnEdit;
		private DevExpress.XtraEditors.SimpleButton btnDelete;
		private System.Windows.Forms.Label lblInclude;
		private System.Windows.Forms.Label lblTotal;

		#region Data variables 

		/// <summary>
		/// Table bound to gridResults, keyed by error number plus language. Each search swaps in a
		/// new table, so the key has to be set again after every search. "logged" is what the grid
		/// shows, while "loggedFlag" keeps the user's own setting.
		/// </summary>
		private DataTable			m_Errors;
		private Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearchPL m_Search;
		
		/// <summary>
		/// Used as the title of error boxes. It is set only if MyInit gets as far as the caption
		/// step.
		/// </summary>
		private string subWindowCaption;
		/// <summary>
		/// Passed to ErrorMessageEditForm so its caption names the same server and version.
		/// </summary>
		private string endofFormCaption;
	
		/// <summary>
		/// Changes only when OK is pressed with a row selected. Until then it keeps its default of
		/// 0, or whatever the caller assigned.
		/// </summary>
		private int m_SelectedMessageNumber;
		private string m_SelectedMessageText = string.Empty;

        /// <summary>
        /// One check editor shared by the "logged" column, which draws the two ilist images in
        /// place of a standard check box.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit m_repCheck = new RepositoryItemCheckEdit();

		/// <summary>
		/// Holds the grid's "logged" value from the row picked on OK, so it is also true for
		/// messages above severity 18.
		/// </summary>
		private bool m_Logged;
		#endregion

		#region Init
		/// <summary>
		/// Opens with empty criteria and no search; the -1 tells MyInit to skip the first search.
		/// </summary>
		public frmSearchErrorMessage(SqlConnection connection)
		{
			InitializeComponent();
			MyInit(connection, -1);
		}
		
		/// <summary>
		/// Puts the given number in the error number box and searches for it at once.
		/// </summary>
		public frmSearchErrorMessage(SqlConnection connection, int ErrorNumber)
		{
			InitializeComponent();
			MyInit(connection, ErrorNumber);
		}

		/// <summary>
		/// The search object must exist before btnFind_Click can run, and the table schema must
		/// exist before the grid is bound. Any failure is logged, the component close string is
		/// written, and the exception is rethrown, so the form is never built half-initialised.
		/// </summary>
		private void MyInit(SqlConnection connection, int ErrorNumber)
		{
			Settings.LoggerWriteOpenComponentString(Settings.ErrorMessagesUnitName);

			try
			{
				// Init data
				m_Search = new Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearchPL(connection);

				// Disable control in process of filling Grid
				btnDelete.Enabled = false;
				btnEdit.Enabled = false;
				m_repCheck.Enabled = true;

				//Create Images for Grid
				m_repCheck.AllowGrayed = false;
				// Image 0 is drawn for checked cells and image 1 for unchecked cells.
				m_repCheck.PictureChecked = ilist.Images[0];
				m_repCheck.PictureUnchecked = ilist.Images[1];
				m_repCheck.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Style14;

                DevExpress.XtraGrid.Columns.GridColumn col = new GridColumn();

				// Columns for Grid
				col = new GridColumn();
				col.Caption = Settings.Resource.ErrorMessagesSearch.GetResString("tableCaptionError");
				col.Width = 60;
				col.VisibleIndex = 0;
				// Each FieldName must match a DataTable column name exactly, or the column shows
				// no data.
				col.FieldName = "error";
				col.OptionsColumn.ReadOnly = true;
				col.OptionsColumn.AllowSize = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.True;
				col.Name = "error";
				viewResults.Columns.Add(col);

				col = new GridColumn();
				col.Caption = Settings.Resource.ErrorMessagesSearch.GetResString("tableCaptionSeverity");
				col.Width = 60;
				col.VisibleIndex = 1;
				col.FieldName = "severity";
				col.OptionsColumn.ReadOnly = true;
				col.OptionsColumn.AllowSize = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.True;
				viewResults.Columns.Add(col);

				col = new GridColumn();
				col.Caption = Settings.Resource.ErrorMessagesSearch.GetResString("tableCaptionSeverityLanguage");
				col.Width = 90;
				col.VisibleIndex = 2;
				col.FieldName = "message_language_name";
				col.OptionsColumn.ReadOnly = true;
				col.OptionsColumn.AllowSize = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.True;
				viewResults.Columns.Add(col);

				col = new GridColumn();
				col.Caption = Settings.Resource.ErrorMessagesSearch.GetResString("tableCaptionSeverityLogged");
				col.Width = 70;
				col.ColumnEdit = m_repCheck;
				col.VisibleIndex = 3;
				col.FieldName = "logged";
				col.OptionsColumn.ReadOnly = true;
				col.OptionsColumn.AllowSize = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.True;
				viewResults.Columns.Add(col);

				col = new GridColumn();
				col.Caption = Settings.Resource.ErrorMessagesSearch.GetResString("tableCaptionSeverityDescription");
				col.Width = 300;
				col.VisibleIndex = 4;
				col.FieldName = "description";
				col.OptionsColumn.ReadOnly = true;
				col.OptionsColumn.AllowSize = true;
				col.OptionsColumn.AllowSort = DefaultBoolean.True;
				viewResults.Columns.Add(col);

				// Load localized strings
				LocalizeRec(this);

				// Load different strings from options, registry and etc
				Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ShareProperties share = new Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils.ShareProperties(connection);
				this.subWindowCaption = Settings.Resource.ErrorMessagesSearch.GetResString("frmCaption") + ".";
				this.endofFormCaption = Settings.Resource.ErrorMessagesSearch.GetResString("frmCaptionServer") + " - " + share.ServerName + " (" + share.ProductVersion + ")";
				
				// Unify windows caption
				this.Text = subWindowCaption + " " + endofFormCaption;

				// Showing results already made in process of Constructing Grid
				// Enabling control
				m_repCheck.Enabled = true;

				// Unify look and feel for all forms
				StyleFormatter.SetStyleControllers(this);

				// add style to XtraGrid
				StyleFormatter.FormatXtraGrig(ref gridResults);

				// enable/disable buttons when row selection changes for "Grid"
				viewResults.FocusedRowChanged +=new FocusedRowChangedEventHandler(viewResults_FocusedRowChanged);

				// Swaps the designer's 25 entries for 26 entries covering severities 0 to 25. Item
				// i is formatted with "{0:d3}", so 7 becomes "007 - " followed by the "sev7"
				// resource text. The list index therefore equals the severity, and btnFind_Click
				// passes the selected indices on as severities.
				this.listSeverity.Items.Clear();
				for(int i = 0; i <= 25; i++)
				{
					this.listSeverity.Items.Add(string.Format("{0:d3} - {1}", i,  
						Settings.Resource.ErrorMessagesSearch.GetResString("sev" + i.ToString())));
				}

				this.viewResults.Columns["error"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
			
				// строим схему данных
				m_Errors = new DataTable();
				DataColumn column;
				column = new DataColumn("error", System.Type.GetType("System.Int32"));
				m_Errors.Columns.Add(column);

				column = new DataColumn("severity", System.Type.GetType("System.Int32"));
				m_Errors.Columns.Add(column);

				column = new DataColumn("message_language_name", System.Type.GetType("System.String"));
				m_Errors.Columns.Add(column);

				column = new DataColumn("logged", System.Type.GetType("System.Boolean"));
				m_Errors.Columns.Add(column);
			
				column = new DataColumn("usermessage", System.Type.GetType("System.Boolean"));
				m_Errors.Columns.Add(column);
			
				column = new DataColumn("description", System.Type.GetType("System.String"));
				m_Errors.Columns.Add(column);
			
				column = new DataColumn("loggedFlag", System.Type.GetType("System.Boolean"));
				m_Errors.Columns.Add(column);
			
				DataColumn col_error = m_Errors.Columns["error"];
				DataColumn col_lang = m_Errors.Columns["message_language_name"];
				col_error.AllowDBNull = false;
				// The key on (error, language) is what lets btnEdit_Click call Rows.Find. Adding a
				// row whose pair already exists raises a constraint exception.
				m_Errors.PrimaryKey = new DataColumn[] { col_error, col_lang };
				gridResults.DataSource = m_Errors;
			
				// Show count of elements in Grid
				UpdateTotalErrorCountLabel();

				// -1 means no number was given. Any other value is typed into the box and searched
				// at once, as if Find had been clicked.
				if (ErrorNumber != -1)
				{
					edErrorNum.Text = ErrorNumber.ToString();
					this.btnFind_Click(this, new EventArgs());
				}

				// Enable HELP
				this.HelpRequested += new HelpEventHandler(this.frmSearchErrorMessage_HelpRequested);
				// Reads the static ShowHelp when the form is built, so changing it later does not
				// affect a form that is already open.
				buttonHelp.Enabled = ShowHelp;
			}
			catch(Exception ex)
			{
				WriteLog(GetMessage("ErrorDuringInit"), SeverityLevels.Error);
				Settings.LoggerWriteCloseComponentString(Settings.ErrorMessagesUnitName);
				throw ex;
			}
		}

		/// <summary>
		/// Localize control text if Tag contains Localizable key
		/// </summary>
		/// <param name="ctl">Control to recursive first call this.</param>
		private void LocalizeRec(System.Windows.Forms.Control ctl)
		{
			// A control is translated only if its Tag contains "Localizable", and its resource key
			// is the control's Name. The method then recurses through every child, depth first.
			// Controls with no such Tag, such as listSeverity or lblTotal, keep their designer
			// text.
			if (ctl.Tag != null && ctl.Tag.ToString().IndexOf("Localizable") != -1)
			{
				ctl.Text = Settings.Resource.ErrorMessagesSearch.GetResString(ctl.Name);
			}
			foreach (System.Windows.Forms.Control child in ctl.Controls)
			{
				LocalizeRec(child);
			}
		}

		/// <summary>
		/// Reads the log-message resources, which are separate from the UI strings that LocalizeRec
		/// uses.
		/// </summary>
		private string GetMessage(string key)
		{
			return Settings.Resource.ErrorMessagesSearchLog.GetResString(key);
		}
		private void WriteLog(string message, Quest.DBAdmin.Common.Sys.SeverityLevels level)
		{
			Settings.Logger.Write(message, level, Settings.ErrorMessagesUnitName);
		}

		/// <summary>
		/// Disposing the components container also frees ilist, which was created inside it.
		/// </summary>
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
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSearchErrorMessage));
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.gbOptions = new System.Windows.Forms.GroupBox();
            this.lblInclude = new System.Windows.Forms.Label();
            this.checkUser = new DevExpress.XtraEditors.CheckEdit();
            this.checkLogged = new DevExpress.XtraEditors.CheckEdit();
            this.listSeverity = new DevExpress.XtraEditors.ListBoxControl();
            this.edErrorNum = new DevExpress.XtraEditors.TextEdit();
            this.edContains = new DevExpress.XtraEditors.TextEdit();
            this.lblSeverity = new System.Windows.Forms.Label();
            this.lblErrorNumber = new System.Windows.Forms.Label();
            this.lblContains = new System.Windows.Forms.Label();
            this.gridResults = new DevExpress.XtraGrid.GridControl();
            this.viewResults = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnFind = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.buttonHelp = new DevExpress.XtraEditors.SimpleButton();
            this.gbMessages = new System.Windows.Forms.GroupBox();
            this.lblTotal = new System.Windows.Forms.Label();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            this.btnEdit = new DevExpress.XtraEditors.SimpleButton();
            this.btnNew = new DevExpress.XtraEditors.SimpleButton();
            this.ilist = new System.Windows.Forms.ImageList(this.components);
            this.gbOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogged.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.listSeverity)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edErrorNum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edContains.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewResults)).BeginInit();
            this.pnlMain.SuspendLayout();
            this.gbMessages.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(303, 479);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Tag = "Localizable";
            this.btnOK.Text = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // gbOptions
            // 
            this.gbOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbOptions.Controls.Add(this.lblInclude);
            this.gbOptions.Controls.Add(this.checkUser);
            this.gbOptions.Controls.Add(this.checkLogged);
            this.gbOptions.Controls.Add(this.listSeverity);
            this.gbOptions.Controls.Add(this.edErrorNum);
            this.gbOptions.Controls.Add(this.edContains);
            this.gbOptions.Controls.Add(this.lblSeverity);
            this.gbOptions.Controls.Add(this.lblErrorNumber);
            this.gbOptions.Controls.Add(this.lblContains);
            this.gbOptions.Location = new System.Drawing.Point(10, 10);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(459, 220);
            this.gbOptions.TabIndex = 0;
            this.gbOptions.TabStop = false;
            this.gbOptions.Tag = "Localizable";
            this.gbOptions.Text = "gbOptions";
            // 
            // lblInclude
            // 
            this.lblInclude.AutoSize = true;
            this.lblInclude.Location = new System.Drawing.Point(10, 170);
            this.lblInclude.Name = "lblInclude";
            this.lblInclude.Size = new System.Drawing.Size(35, 13);
            this.lblInclude.TabIndex = 6;
            this.lblInclude.Tag = "Localizable";
            this.lblInclude.Text = "label1";
            // 
            // checkUser
            // 
            this.checkUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkUser.Location = new System.Drawing.Point(144, 192);
            this.checkUser.Name = "checkUser";
            this.checkUser.Size = new System.Drawing.Size(297, 19);
            this.checkUser.TabIndex = 8;
            this.checkUser.TabStop = false;
            this.checkUser.Tag = "Localizable";
            // 
            // checkLogged
            // 
            this.checkLogged.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.checkLogged.Location = new System.Drawing.Point(144, 170);
            this.checkLogged.Name = "checkLogged";
            this.checkLogged.Size = new System.Drawing.Size(297, 19);
            this.checkLogged.TabIndex = 7;
            this.checkLogged.TabStop = false;
            this.checkLogged.Tag = "Localizable";
            // 
            // listSeverity
            // 
            this.listSeverity.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listSeverity.ItemHeight = 15;
            this.listSeverity.Items.AddRange(new object[] {
                                                              "0",
                                                              "1",
                                                              "2",
                                                              "3",
                                                              "4",
                                                              "5",
                                                              "6",
                                                              "7",
                                                              "8",
                                                              "9",
                                                              "10",
                                                              "11",
                                                              "12",
                                                              "13",
                                                              "14",
                                                              "15",
                                                              "16",
                                                              "17",
                                                              "18",
                                                              "19",
                                                              "20",
                                                              "21",
                                                              "22",
                                                              "23",
                                                              "24"});
            this.listSeverity.Location = new System.Drawing.Point(144, 72);
            this.listSeverity.Name = "listSeverity";
            this.listSeverity.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.listSeverity.Size = new System.Drawing.Size(303, 92);
            this.listSeverity.TabIndex = 5;
            // 
            // edErrorNum
            // 
            this.edErrorNum.EditValue = "";
            this.edErrorNum.Location = new System.Drawing.Point(144, 46);
            this.edErrorNum.Name = "edErrorNum";
            this.edErrorNum.Size = new System.Drawing.Size(76, 20);
            this.edErrorNum.TabIndex = 3;
            this.edErrorNum.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edErrorNum_KeyPress);
            // 
            // edContains
            // 
            this.edContains.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.edContains.EditValue = "";
            this.edContains.Location = new System.Drawing.Point(144, 20);
            this.edContains.Name = "edContains";
            this.edContains.Properties.MaxLength = 256;
            this.edContains.Size = new System.Drawing.Size(303, 20);
            this.edContains.TabIndex = 1;
            // 
            // lblSeverity
            // 
            this.lblSeverity.Location = new System.Drawing.Point(10, 72);
            this.lblSeverity.Name = "lblSeverity";
            this.lblSeverity.Size = new System.Drawing.Size(128, 23);
            this.lblSeverity.TabIndex = 4;
            this.lblSeverity.Tag = "Localizable";
            this.lblSeverity.Text = "label3";
            // 
            // lblErrorNumber
            // 
            this.lblErrorNumber.Location = new System.Drawing.Point(10, 46);
            this.lblErrorNumber.Name = "lblErrorNumber";
            this.lblErrorNumber.Size = new System.Drawing.Size(128, 23);
            this.lblErrorNumber.TabIndex = 2;
            this.lblErrorNumber.Tag = "Localizable";
            this.lblErrorNumber.Text = "label2";
            this.lblErrorNumber.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblContains
            // 
            this.lblContains.Location = new System.Drawing.Point(10, 20);
            this.lblContains.Name = "lblContains";
            this.lblContains.Size = new System.Drawing.Size(126, 20);
            this.lblContains.TabIndex = 0;
            this.lblContains.Tag = "Localizable";
            this.lblContains.Text = "*Message text contains:";
            this.lblContains.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // gridResults
            // 
            this.gridResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // gridResults.EmbeddedNavigator
            // 
            this.gridResults.EmbeddedNavigator.Name = "";
            this.gridResults.Location = new System.Drawing.Point(10, 20);
            this.gridResults.MainView = this.viewResults;
            this.gridResults.Name = "gridResults";
            this.gridResults.Size = new System.Drawing.Size(523, 170);
            this.gridResults.TabIndex = 0;
            this.gridResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
                                                                                                       this.viewResults});
            this.gridResults.DoubleClick += new System.EventHandler(this.gridResults_DoubleClick);
            // 
            // viewResults
            // 
            this.viewResults.GridControl = this.gridResults;
            this.viewResults.Name = "viewResults";
            // 
            // btnFind
            // 
            this.btnFind.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFind.Location = new System.Drawing.Point(479, 207);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new System.Drawing.Size(76, 23);
            this.btnFind.TabIndex = 1;
            this.btnFind.Tag = "Localizable";
            this.btnFind.Text = "btnFind";
            this.btnFind.Click += new System.EventHandler(this.btnFind_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(387, 479);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Tag = "Localizable";
            this.btnCancel.Text = "btnCancel";
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.buttonHelp);
            this.pnlMain.Controls.Add(this.gbMessages);
            this.pnlMain.Controls.Add(this.btnCancel);
            this.pnlMain.Controls.Add(this.btnOK);
            this.pnlMain.Controls.Add(this.gbOptions);
            this.pnlMain.Controls.Add(this.btnFind);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(565, 514);
            this.pnlMain.TabIndex = 0;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonHelp.Location = new System.Drawing.Point(471, 479);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new System.Drawing.Size(76, 23);
            this.buttonHelp.TabIndex = 5;
            this.buttonHelp.Tag = "Localizable";
            this.buttonHelp.Text = "buttonHelp";
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // gbMessages
            // 
            this.gbMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.gbMessages.Controls.Add(this.lblTotal);
            this.gbMessages.Controls.Add(this.btnDelete);
            this.gbMessages.Controls.Add(this.btnEdit);
            this.gbMessages.Controls.Add(this.btnNew);
            this.gbMessages.Controls.Add(this.gridResults);
            this.gbMessages.Location = new System.Drawing.Point(10, 236);
            this.gbMessages.Name = "gbMessages";
            this.gbMessages.Size = new System.Drawing.Size(545, 235);
            this.gbMessages.TabIndex = 2;
            this.gbMessages.TabStop = false;
            this.gbMessages.Tag = "Localizable";
            this.gbMessages.Text = "gbMessages";
            // 
            // lblTotal
            // 
            this.lblTotal.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTotal.Location = new System.Drawing.Point(10, 200);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(271, 23);
            this.lblTotal.TabIndex = 1;
            this.lblTotal.Text = "lblTotal";
            this.lblTotal.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Enabled = false;
            this.btnDelete.Location = new System.Drawing.Point(457, 200);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(76, 23);
            this.btnDelete.TabIndex = 4;
            this.btnDelete.Tag = "Localizable";
            this.btnDelete.Text = "btnDelete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEdit.Enabled = false;
            this.btnEdit.Location = new System.Drawing.Point(373, 200);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(76, 23);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Tag = "Localizable";
            this.btnEdit.Text = "btnEdit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNew.Location = new System.Drawing.Point(289, 200);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(76, 23);
            this.btnNew.TabIndex = 2;
            this.btnNew.Tag = "Localizable";
            this.btnNew.Text = "btnNew";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // ilist
            // 
            this.ilist.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilist.ImageStream")));
            this.ilist.TransparentColor = System.Drawing.Color.Transparent;
            this.ilist.Images.SetKeyName(0, "");
            this.ilist.Images.SetKeyName(1, "");
            // 
            // frmSearchErrorMessage
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(565, 514);
            this.Controls.Add(this.pnlMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSearchErrorMessage";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "frmSearchErrorMessage";
            this.Closed += new System.EventHandler(this.frmSearchErrorMessage_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frmSearchErrorMessage_KeyPress);
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkLogged.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.listSeverity)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edErrorNum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edContains.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.viewResults)).EndInit();
            this.pnlMain.ResumeLayout(false);
            this.gbMessages.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion

		#region Properties
		public int SelectedMessageNumber
		{
			get
			{
				return m_SelectedMessageNumber;
			}
			set
			{
				m_SelectedMessageNumber = value;
			}
		}
		public string SelectedMessageText
		{
			get
			{
				return m_SelectedMessageText;
			}
			set
			{
				m_SelectedMessageText = value;
			}
		}

		/// <summary>
		/// Read-only here, because it is filled only from the row picked in btnOK_Click.
		/// </summary>
		public bool SelectedMessageLogged
		{
			get
			{
				return m_Logged;
			}
		}

		#endregion

		#region Support routines
		/// <summary>
		/// Puts the row count into the lblTotal resource format string, and shows 0 when there is
		/// no table.
		/// </summary>
		private void UpdateTotalErrorCountLabel()
		{
			int rowCount = 0;
			if (m_Errors != null)
			{
				rowCount = m_Errors.Rows.Count;
			}
			this.lblTotal.Text = string.Format(Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.Resources.ProjectStrings.lblTotal, rowCount.ToString());
		}
		#endregion

		#region Handlers
		/// <summary>
		/// The dialog result comes from btnOK's DialogResult property. This handler only records
		/// the first selected row and writes a trace entry. If nothing is selected, the earlier
		/// values are kept.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			if (viewResults.SelectedRowsCount > 0) 
			{
				int[] selection = new int[viewResults.SelectedRowsCount];
				// GetSelectedRows returns row handles, and selection[0] is taken as the chosen
				// row.
				viewResults.GetSelectedRows().CopyTo(selection, 0);
				if (selection.Length > 0) 
				{
					DataRow selRow = viewResults.GetDataRow(selection[0]);
					m_SelectedMessageNumber = (int)selRow["error"];
					m_SelectedMessageText = (string)selRow["description"];
					m_Logged = (bool)selRow["logged"];
				}
				else 
				{
					m_SelectedMessageNumber = 0;
					m_SelectedMessageText = string.Empty;
				}
			}

			// The log entry depends on the text, not the number, so a row with an empty
			// description is logged as no selection.
			if (m_SelectedMessageText != string.Empty)
				WriteLog(GetMessage("SelectedMessage") + " " + m_SelectedMessageNumber.ToString(), SeverityLevels.Trace);
			else
				WriteLog(GetMessage("SelectedNoMessage"), SeverityLevels.Trace);
		}
		/// <summary>
		/// Marks as handled any key that is not a digit, backspace or '.'. All other keys pass
		/// through.
		/// </summary>
		private void frmSearchErrorMessage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar < '0' || e.KeyChar > '9')
			{
				if (e.KeyChar != (char)Keys.Back && e.KeyChar != '.')
				{
					e.Handled = true;
				}
			}
		}
	
		/// <summary>
		/// Edit and Delete are disabled while the search runs, and UpdateButtonsState turns them on
		/// again to suit the new focused row. The error number is -1 when the box is empty or does
		/// not parse, for example an overflowing "99999999999". In that case the search uses only
		/// the other criteria.
		/// </summary>
		private void btnFind_Click(object sender, System.EventArgs e)
		{
			WriteLog(GetMessage("SearchingForMessages"), SeverityLevels.Trace);
			try
			{
				btnDelete.Enabled = false;
				btnEdit.Enabled = false;

				// The selected indices are passed on as severity values, which works because item
				// i of listSeverity stands for severity i (see MyInit).
				int[] severitySelection = new int[listSeverity.SelectedIndices.Count];
				listSeverity.SelectedIndices.CopyTo(severitySelection, 0);

				this.Cursor = Cursors.WaitCursor;
				int ErrNumber = -1;
				if (edErrorNum.Text != string.Empty)
				{
					try
					{
						ErrNumber = int.Parse(edErrorNum.Text);
					}
					catch{}
				}

				m_Errors = m_Search.SearchMessages(edContains.Text.Trim(),
					                ErrNumber, severitySelection, checkLogged.Checked, checkUser.Checked);
			
				// Подготавливаем отображенме полученной выборки
				DataColumn col_error = m_Errors.Columns["error"];
				DataColumn col_lang = m_Errors.Columns["message_language_name"];
				// The new table's key is set again here because the old table, with its key, has
				// been replaced.
				col_error.AllowDBNull = false;
				m_Errors.PrimaryKey = new DataColumn[] { col_error, col_lang };
				gridResults.DataSource = m_Errors;

				this.Cursor = Cursors.Default;

				// Показываем количество вернувшихся сообщений
				UpdateTotalErrorCountLabel();

				UpdateButtonsState();
			}
			catch(Exception ex)
			{
				// The cursor is reset here too, because the error path skips the reset in the try
				// block.
				this.Cursor = Cursors.Default;
				WriteLog(GetMessage("ErrorDuringSearching"), SeverityLevels.Error);
				WriteLog(ex.Message, SeverityLevels.Error);
				MsgBox.ShowError(this, ex.Message, subWindowCaption);
			}
		}

		/// <summary>
		/// Rejects a keystroke if the text it would produce does not parse as an int. For example,
		/// "214748364" followed by '8' would give "2147483648", which overflows, so the '8' is
		/// dropped. Backspace is never checked.
		/// </summary>
		private void edErrorNum_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Only digits and backspace get past this check. Every other key is swallowed.
			if (e.KeyChar < '0' || e.KeyChar > '9')
			{
				if (e.KeyChar != (char)Keys.Back)
				{
					e.Handled = true;
					return;
				}
			}
			try
			{
				if (e.KeyChar >= '0' && e.KeyChar <= '9')
				{
					string newText;
					// With no selection the digit is inserted at the caret. With a selection it
					// replaces the selection: text "1234" with start 1, length 2 and key '9'
					// becomes "1" + "9" + "4", which is "194".
					if (edErrorNum.SelectionLength == 0)
					{
						newText = edErrorNum.Text.Insert(edErrorNum.SelectionStart, e.KeyChar.ToString());
					}
					else
					{
						newText = edErrorNum.Text.Substring(0, edErrorNum.SelectionStart);
						newText += e.KeyChar.ToString();
						newText += edErrorNum.Text.Substring(edErrorNum.SelectionStart + edErrorNum.SelectionLength);
					}
					// The parse result is discarded; it is called only so that a bad value throws
					// and the catch below can block the key.
					int.Parse(newText);
				}
			}
			catch
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Writes the close string that matches the open string written in MyInit.
		/// </summary>
		private void frmSearchErrorMessage_Closed(object sender, System.EventArgs e)
		{
			Settings.LoggerWriteCloseComponentString(Settings.ErrorMessagesUnitName);
		}

		private void viewResults_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			UpdateButtonsState();
		}

		/// <summary>
		/// A focused handle of 0 or more is a data row. Any such row can be edited, but only rows
		/// with "usermessage" true can be deleted. With no focused row, both buttons are disabled.
		/// </summary>
		private void UpdateButtonsState()
		{
			if (viewResults.FocusedRowHandle >= 0)
			{
				btnEdit.Enabled = true;
				DataRow curRow = viewResults.GetDataRow(viewResults.FocusedRowHandle);
				if ((bool)curRow["usermessage"])
					btnDelete.Enabled = true;
				else
					btnDelete.Enabled = false;
			}
			else
			{
				btnEdit.Enabled = false;
				btnDelete.Enabled = false;	
			}
		}
		/// <summary>
		/// The row is removed from the grid only after the server delete succeeds. If the delete
		/// fails, the error is shown and the row stays.
		/// </summary>
		private void btnDelete_Click(object sender, System.EventArgs e)
		{
			DataRow curRow = viewResults.GetDataRow(viewResults.FocusedRowHandle);
			try
			{
				m_Search.DeleteMessage((int)curRow["error"], (string)curRow["message_language_name"]);
				viewResults.DeleteRow(viewResults.FocusedRowHandle);
				UpdateTotalErrorCountLabel();
			}
			catch (Exception ex)
			{
				MsgBox.ShowError(this, ex.Message, subWindowCaption);
			}
            
		}

		/// <summary>
		/// On OK, rows already listed with the same number get the new logged values first, then
		/// the new row is added. This keeps every language row of a number in step. The columns are
		/// unlocked for writing and locked again afterwards. Severity 19 with Logged off gives
		/// logged true and loggedFlag false.
		/// </summary>
		private void btnNew_Click(object sender, System.EventArgs e)
		{
			Cursor = Cursors.WaitCursor;

			Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.ErrorMessageEditForm frmEdit =
				new Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.ErrorMessageEditForm(m_Search, endofFormCaption);

			frmEdit.SetInitialValues(true);
			if (DialogResult.OK == frmEdit.ShowDialog())
			{
                viewResults.BeginUpdate();
                foreach (DataColumn col in m_Errors.Columns)
                {
                    col.ReadOnly = false;
                }

				// This runs before the new row is added, so only rows that already existed are
				// changed.
				for (int i = 0; i < m_Errors.Rows.Count; i++)
				{
					if ((int)m_Errors.Rows[i]["error"] == frmEdit.ErrorNumber)
					{
						m_Errors.Rows[i]["logged"]		= frmEdit.Logged || (frmEdit.Severity > 18);
						m_Errors.Rows[i]["loggedFlag"]	= frmEdit.Logged;
					}
				}

                foreach (DataColumn col in m_Errors.Columns)
                {
                    col.ReadOnly = true;
                }

                viewResults.EndUpdate();


				DataRow row					= m_Errors.NewRow();
				row["error"]				= frmEdit.ErrorNumber;
				row["severity"]				= frmEdit.Severity;
				row["message_language_name"]= frmEdit.Language;
				row["logged"]				= frmEdit.Logged || (frmEdit.Severity > 18);
				row["loggedFlag"]			= frmEdit.Logged;
				row["usermessage"]			= true;
				row["description"]			= frmEdit.Message;
				
				m_Errors.Rows.Add(row);

                // RefreshDataSource makes the grid show the row that was just added.
                gridResults.RefreshDataSource();
			}
			frmEdit.Dispose();
			UpdateTotalErrorCountLabel();
			Cursor = Cursors.Default;
		}


		/// <summary>
		/// The form is filled from "loggedFlag" (the user's own setting), not the displayed
		/// "logged". On OK the edited row is found again by the key the form returns. Errors are
		/// shown and logged, and the cursor is always reset.
		/// </summary>
		private void btnEdit_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				DataRow row = viewResults.GetDataRow(viewResults.FocusedRowHandle);
				if (row != null)
				{
					Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.ErrorMessageEditForm frmEdit =
						new Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.ErrorMessageEditForm(m_Search, endofFormCaption);

					frmEdit.ErrorNumber			= (int)row["error"];
					frmEdit.Severity			= (int)row["severity"];
					frmEdit.Language			= (string)row["message_language_name"];
					frmEdit.Logged				= (bool)row["loggedFlag"];
					frmEdit.Message				= (string)row["description"];

					frmEdit.SetInitialValues(false);
					if (DialogResult.OK == frmEdit.ShowDialog())
					{
                        viewResults.BeginUpdate();
						DataRow editRow				= m_Errors.Rows.Find(new object[] { frmEdit.ErrorNumber, frmEdit.Language });

                        foreach(DataColumn col in m_Errors.Columns)
                        {
                            col.ReadOnly = false;
                        }

						editRow["severity"]			= frmEdit.Severity;
						// Severities above 18 always show as logged, whatever the user's flag
						// says.
						editRow["logged"]			= frmEdit.Logged || (frmEdit.Severity > 18);
						editRow["loggedFlag"]		= frmEdit.Logged;
						editRow["usermessage"]		= true;
						editRow["description"]		= frmEdit.Message;

						// Copies the severity and the logged setting to the other language rows of the
						// same number (the server shares them). The edited row itself was set above.
						for(int i = 0; i < m_Errors.Rows.Count; i++)
						{
							if ((int)m_Errors.Rows[i]["error"] == frmEdit.ErrorNumber 
								&& m_Errors.Rows[i] != editRow)
							{
								m_Errors.Rows[i]["severity"]	= frmEdit.Severity;
								m_Errors.Rows[i]["logged"]		= frmEdit.Logged || (frmEdit.Severity > 18);
								m_Errors.Rows[i]["loggedFlag"]	= frmEdit.Logged;
							}
						}

                        foreach (DataColumn col in m_Errors.Columns)
                        {
                            col.ReadOnly = true;
                        }
                        viewResults.EndUpdate();
					}
					frmEdit.Dispose();
					UpdateTotalErrorCountLabel();
				}
			}
			catch(Exception ex)
			{
				MsgBox.ShowError(this, ex.Message, subWindowCaption);
				WriteLog(ex.Message, SeverityLevels.Error);
			}
			Cursor = Cursors.Default;
		}

        private void buttonHelp_Click(object sender, System.EventArgs e)
        {
            HelpFile.ShowHelp(sender, HelpTopics.ErrorMessage_Search);
        }

		/// <summary>
		/// A negative row handle from the hit test means the double-click missed the data rows, for
		/// example on a header or empty space. Such clicks are ignored. Any other double-click acts
		/// like pressing Edit.
		/// </summary>
		private void gridResults_DoubleClick(object sender, System.EventArgs e)
		{
			GridHitInfo info;
			info = viewResults.CalcHitInfo(gridResults.PointToClient(System.Windows.Forms.Control.MousePosition));
			if (info.RowHandle < 0) return;

			btnEdit_Click(sender, e);
		}

		/// <summary>
		/// Static, so every instance shares it. The setter also sets ErrorMessageEditForm.ShowHelp,
		/// so this dialog and the editor it opens agree on help.
		/// </summary>
		public static bool ShowHelp
		{
			get 
			{
				return showHelp;
			}
			set
			{
                Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch.ErrorMessageEditForm.ShowHelp = value;
				showHelp = value;
			}
		}

        /// <summary>
        /// Marks the request handled even when help is off, so F1 goes no further.
        /// </summary>
        private void frmSearchErrorMessage_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (ShowHelp)
            {
                HelpFile.ShowHelp(sender, HelpTopics.ErrorMessage_Search);
            }
            hlpevent.Handled = true;
        }

		/// <summary>
		/// Help is on unless a caller turns it off before the form is built.
		/// </summary>
		private static bool showHelp = true;
		#endregion
	}
}
