/*
 * Builds the job properties editor before it is shown. Six designer panels are detached from this
 * control, docked to fill and wrapped as PropertiesControlPage entries. An existing job gets six
 * pages; a new job gets five, without History. The method then styles and sizes the editors
 * against their panels and builds the columns of the steps, schedules and alerts grids and the
 * history tree. Only after that does it create the JobPropertiesPL in m_job, fill it through
 * PLReadProperties or PLReadNewJobProperties, record the loaded name and refresh the buttons.
 * m_InInit stays true from the start of the setup until the read call returns, and any exception
 * is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using DevExpress.XtraTreeList.Nodes;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;


namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public partial class JobControl : System.Windows.Forms.UserControl, IPageAbleADOControl
    {
        /// <summary>
        /// Uses m_IsNewJob to choose the page set, hidden fields and read path, so that field must
        /// be set before this runs.
        /// </summary>
        private void MyInitialize()
        {
            try
            {
                // Raised before any control is touched and cleared only after PLReadProperties or
                // PLReadNewJobProperties has returned, so the whole UI build and data load run
                // with the flag set.
                m_InInit = true;
                Settings.LoggerWriteOpenComponentString(Settings.JobProperties);
                // The help topic starts on General, which is page 0 in both page arrays.
                m_Helptop = Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics.JobProperties_General;
                // Removing the panels from this control's Controls collection detaches them, so
                // they are reachable only through the page objects built next; Fill docking then
                // lets each panel take the size of whatever hosts its page.
                Controls.Remove(pnlGeneral); Controls.Remove(pnlSteps); Controls.Remove(pnlSchedule);
                Controls.Remove(pnlAlerts); Controls.Remove(pnlActions); Controls.Remove(pnlHistory);
                pnlGeneral.Dock = DockStyle.Fill; pnlSteps.Dock = DockStyle.Fill; pnlSchedule.Dock = DockStyle.Fill;
                pnlAlerts.Dock = DockStyle.Fill; pnlActions.Dock = DockStyle.Fill; pnlHistory.Dock = DockStyle.Fill;
                // A new job's array has length 5 and never wraps pnlHistory, although that panel
                // is still localized and laid out further down.
                if (!m_IsNewJob)
                {
                    m_pages = new PropertiesControlPage[6];
                    m_pages[0] = new PropertiesControlPage(GetResString("pnlGeneral"), pnlGeneral);
                    m_pages[1] = new PropertiesControlPage(GetResString("pnlSteps"), pnlSteps);
                    m_pages[2] = new PropertiesControlPage(GetResString("pnlSchedule"), pnlSchedule);
                    m_pages[3] = new PropertiesControlPage(GetResString("pnlAlerts"), pnlAlerts);
                    m_pages[4] = new PropertiesControlPage(GetResString("pnlActions"), pnlActions);
                    m_pages[5] = new PropertiesControlPage(GetResString("pnlHistory"), pnlHistory);
                }
                else
                {
                    m_pages = new PropertiesControlPage[5];
                    m_pages[0] = new PropertiesControlPage(GetResString("pnlGeneral"), pnlGeneral);
                    m_pages[1] = new PropertiesControlPage(GetResString("pnlSteps"), pnlSteps);
                    m_pages[2] = new PropertiesControlPage(GetResString("pnlSchedule"), pnlSchedule);
                    m_pages[3] = new PropertiesControlPage(GetResString("pnlAlerts"), pnlAlerts);
                    m_pages[4] = new PropertiesControlPage(GetResString("pnlActions"), pnlActions);

                }
                // These helpers take the grids by ref, so they may replace the field, not just
                // restyle it.
                StyleFormatter.FormatXtraGrig(ref grdSteps);
                StyleFormatter.FormatXtraGrig(ref grdSch);
                StyleFormatter.FormatXtraGrig(ref grdAlerts);
                StyleFormatter.CustomDrawTreeListButtons(treeHistory);
                StyleFormatter.AddButtonsToComboBox(cbxCategory);
                StyleFormatter.AddButtonsToComboBox(cbxOwner);
                StyleFormatter.AddButtonsToComboBox(cbxDelJobAct);
                StyleFormatter.AddButtonsToComboBox(cbxLogAct);
                StyleFormatter.AddButtonsToComboBox(cbxMail);
                StyleFormatter.AddButtonsToComboBox(cbxMailAct);
                StyleFormatter.AddButtonsToComboBox(cbxNet);
                StyleFormatter.AddButtonsToComboBox(cbxNetAct);
                StyleFormatter.AddButtonsToComboBox(cbxPage);
                StyleFormatter.AddButtonsToComboBox(cbxPageAct);
                StyleFormatter.AddButtonsToComboBox(cbxStartS);
                // These boxes show values loaded from the job rather than user input, and the job
                // name box is locked here as well.
                StyleFormatter.ReadOnly(txtSourse, true);
                StyleFormatter.ReadOnly(txtCreated, true);
                StyleFormatter.ReadOnly(txtLastMod, true);
                StyleFormatter.ReadOnly(txtLastEx, true);
                StyleFormatter.ReadOnly(txtJobName, true);
                StyleFormatter.ReadOnly(txtNotification, true);
                // The history tree shows expand buttons, root lines and grid lines, takes its node
                // images from JobImList and is then disabled through TreeEnable until it has
                // content to show.
                treeHistory.OptionsView.ShowButtons = true;
                treeHistory.OptionsView.ShowColumns = true;
                treeHistory.OptionsView.ShowFocusedFrame = true;
                treeHistory.OptionsView.ShowRoot = true;
                treeHistory.OptionsView.ShowHorzLines = true;
                treeHistory.OptionsView.ShowVertLines = true;
                treeHistory.OptionsView.AutoWidth = true;
                treeHistory.SelectImageList = JobImList;
                StyleFormatter.TreeEnable(treeHistory, false);
                // All six panels are localized, including pnlHistory even when no History page
                // exists.
                LocalizeRec(pnlActions);
                LocalizeRec(pnlAlerts);
                LocalizeRec(pnlGeneral);
                LocalizeRec(pnlSchedule);
                LocalizeRec(pnlSteps);
                LocalizeRec(pnlHistory);
                // Each grid starts at (10, 50) and is 20 narrower than its panel, leaving 10 on
                // each side.
                grdAlerts.Location = new Point(10, 50);
                grdSteps.Location = new Point(10, 50);
                grdSch.Location = new Point(10, 50);
                // The 43 below the schedule and alert grids is room for the button row at Height -
                // 35. With a 400-high panel, the grid is 400 - 50 - 43 = 307 high and ends at y
                // 357. The 23-high buttons then fill y 365 to 388.
                grdSch.Size = new Size(pnlSchedule.Width - 20, pnlSchedule.Height - grdSch.Location.Y - 43);
                grdAlerts.Size = new Size(pnlAlerts.Width - 20, pnlAlerts.Height - grdAlerts.Location.Y - 43);
                // The steps grid keeps 105 below itself for the move label and buttons and the
                // start-step combo. With a 400-high pnlSteps, the grid is 245 high and ends at
                // 295. lblMoveS then sits at 305, the up/down buttons and cbxStartS at 325, and
                // the button row at 365.
                grdSteps.Size = new Size(pnlSteps.Width - 20, pnlSteps.Height - grdSteps.Location.Y - 105);
                // Width = panel width - 10 - left edge, so each box ends 10 from the panel's right
                // edge; cbxCategory uses 47 instead, leaving 37 more to its right.
                cbxOwner.Size = new Size(pnlGeneral.Width - 10 - cbxOwner.Location.X - 0, cbxOwner.Height);
                cbxCategory.Size = new Size(pnlGeneral.Width - 47 - cbxCategory.Location.X - 0, cbxCategory.Height);
                memDiscr.Size = new Size(pnlGeneral.Width - 10 - memDiscr.Location.X - 0, memDiscr.Height);
                txtSourse.Size = new Size(pnlGeneral.Width - 10 - txtSourse.Location.X - 0, txtSourse.Height);
                txtCreated.Size = new Size(pnlGeneral.Width - 10 - txtCreated.Location.X - 0, txtCreated.Height);
                txtLastMod.Size = new Size(pnlGeneral.Width - 10 - txtLastMod.Location.X - 0, txtLastMod.Height);
                txtLastEx.Size = new Size(pnlGeneral.Width - 10 - txtLastEx.Location.X - 0, txtLastEx.Height);
                lblJobSepL.Location = new Point(50, 20);
                // These positions are all derived from the steps grid's final bottom edge, so they
                // must follow the grid sizing above.
                lblMoveS.Location = new Point(10, grdSteps.Location.Y + grdSteps.Height + 10);
                lblStartS.Location = new Point(220, grdSteps.Location.Y + grdSteps.Height + 10);
                cbxStartS.Location = new Point(220, grdSteps.Location.Y + grdSteps.Height + 30);
                cbxStartS.Size = new Size(pnlSteps.Width - 10 - cbxStartS.Location.X - 0, cbxStartS.Height);
                btnUPS.Location = new Point(10, grdSteps.Location.Y + grdSteps.Height + 30);
                btnDownS.Location = new Point(40, grdSteps.Location.Y + grdSteps.Height + 30);
                // Buttons are 76 wide and step 84 apart, a gap of 8, so a row starting at X 10
                // places buttons at 10, 94, 178 and 262.
                btnNewStep.Location = new Point(10, pnlSteps.Height - 35); btnNewStep.Size = new Size(76, 23);
                btnInsertStep.Location = new Point(btnNewStep.Location.X + 84, pnlSteps.Height - 35); btnInsertStep.Size = new Size(76, 23);
                btnEditStep.Location = new Point(btnInsertStep.Location.X + 84, pnlSteps.Height - 35); btnEditStep.Size = new Size(76, 23);
                btnDeleteStep.Location = new Point(btnEditStep.Location.X + 84, pnlSteps.Height - 35); btnDeleteStep.Size = new Size(76, 23);
                btnNewSch.Location = new Point(10, pnlSchedule.Height - 35); btnNewSch.Size = new Size(76, 23);
                // btnPickSch is hidden and shares X 94 with btnEditSch. Edit and Delete are both
                // positioned from btnNewSch, so the hidden button leaves no gap.
                btnPickSch.Location = new Point(btnNewSch.Location.X + 84, pnlSchedule.Height - 35); btnPickSch.Size = new Size(76, 23); btnPickSch.Visible = false;
                btnEditSch.Location = new Point(btnNewSch.Location.X + 84, pnlSchedule.Height - 35); btnEditSch.Size = new Size(76, 23);
                btnDeleteSch.Location = new Point(btnEditSch.Location.X + 84, pnlSchedule.Height - 35); btnDeleteSch.Size = new Size(76, 23);
                btnAlertAdd.Location = new Point(10, pnlAlerts.Height - 35); btnAlertAdd.Size = new Size(76, 23);
                btnAlertEdit.Location = new Point(btnAlertAdd.Location.X + 84, pnlAlerts.Height - 35); btnAlertEdit.Size = new Size(76, 23);
                btnAlertDelete.Location = new Point(btnAlertEdit.Location.X + 84, pnlAlerts.Height - 35); btnAlertDelete.Size = new Size(76, 23);
                // The history memo, tree and group box all get 10 margins on each side within
                // pnlHistory.
                memHistory.Width = pnlHistory.Width - 20;
                treeHistory.Width = pnlHistory.Width - 20;
                gbxHistory.Width = pnlHistory.Width - 20;
                btnHisRead.Size = new Size(86, 23);
                // Right-aligns the 86-wide read button 10 from the panel edge, so its X is width -
                // 96, and keeps its designer Y. With a 500-wide panel, X is 404.
                btnHisRead.Location = new Point(pnlHistory.Size.Width - 10 - 86, btnHisRead.Location.Y);
                txtNotification.Width = pnlHistory.Width - 10 - txtNotification.Location.X;
                // Steps grid columns. FieldName is what the grid binds to in the row objects, so
                // Number, Name, Type, OnSuccess and OnFalture must match those property names
                // exactly. Every column is read-only and cannot take focus.
                DevExpress.XtraGrid.Columns.GridColumn col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 0;
                col.Caption = GetResString("colStepNum");
                col.FieldName = "Number";
                col.Name = "Number";
                col.Width = 50;
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 1;
                col.Caption = GetResString("colStepName");
                col.FieldName = "Name";
                col.Name = "Name";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 2;
                col.Caption = GetResString("colStepType");
                col.FieldName = "Type";
                col.Name = "Type";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 3;
                col.Caption = GetResString("colStepSucc");
                col.FieldName = "OnSuccess";
                col.Name = "OnSuccess";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 4;
                col.Caption = GetResString("colStepFal");
                col.FieldName = "OnFalture";
                col.Name = "OnFalture";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                // A 16-wide fixed picture column with no caption, bound to a Picture field and
                // rendered through a picture editor.
                RepositoryItemPictureEdit picedit = new RepositoryItemPictureEdit();
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.Caption = ""; col.VisibleIndex = 5; col.FieldName = "Picture";
                col.Name = "Image"; col.Width = 16; col.ColumnEdit = picedit;
                col.OptionsColumn.ReadOnly = true; col.OptionsColumn.FixedWidth = true; col.OptionsColumn.AllowEdit = false; col.OptionsColumn.AllowFocus = false;
                this.grvSteps.Columns.Add(col);
                // Schedule grid columns. They restart VisibleIndex at 0 because they go to grvSch,
                // not grvSteps, and each allows sorting. The Id field is shown under the name ID.
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 0;
                col.Caption = GetResString("colId");
                col.FieldName = "Id";
                col.Name = "ID";
                col.Width = 50;
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvSch.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 1;
                // This caption is read from Job.Resources.ProjectStrings rather than through
                // GetResString.
                col.Caption = Job.Resources.ProjectStrings.colScheduleName;
                col.FieldName = "Name";
                col.Name = "Name";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvSch.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 2;
                col.Caption = GetResString("colEnabled");
                col.FieldName = "Enabled";
                col.Name = "Enabled";
                col.Width = 60;
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvSch.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 3;
                col.Caption = GetResString("colDiscr");
                col.FieldName = "Discription";
                col.Name = "Discription";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvSch.Columns.Add(col);
                // Alert grid columns: Name, Enabled and Type, in that order, all sortable and
                // read-only.
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 0;
                col.Caption = Job.Resources.ProjectStrings.colAlertName;
                col.FieldName = "Name";
                col.Name = "Name";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvAlerts.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 1;
                col.Caption = GetResString("colEnabled");
                col.FieldName = "Enabled";
                col.Name = "Enabled";
                col.Width = 60;
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvAlerts.Columns.Add(col);
                col = new DevExpress.XtraGrid.Columns.GridColumn();
                col.VisibleIndex = 2;
                col.Caption = Job.Resources.ProjectStrings.colAlertType;
                col.FieldName = "Type";
                col.Name = "Type";
                col.OptionsColumn.ReadOnly = true;
                col.OptionsColumn.AllowSize = true;
                col.OptionsColumn.AllowEdit = false;
                col.OptionsColumn.AllowFocus = false;
                col.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
                this.grvAlerts.Columns.Add(col);
                // The tree's columns are cleared and rebuilt one at a time, so their order in the
                // Columns collection is the order added: ID, Name, Run, Res, Not, Dur, Mem, Pic.
                // That differs from the visible order.
                treeHistory.Columns.Clear();
                var treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //1
                treeCo.VisibleIndex = 0; treeCo.Caption = GetResString("colHisID"); treeCo.Name = "ID"; treeCo.Width = 30;
                treeCo.OptionsColumn.ReadOnly = true; treeCo.OptionsColumn.AllowSize = true; treeCo.OptionsColumn.AllowSort = true; 
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //2
                treeCo.VisibleIndex = 1; treeCo.Caption = GetResString("colHisName"); treeCo.Name = "Name";
                treeCo.OptionsColumn.AllowSize = true; treeCo.OptionsColumn.ReadOnly = true;
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //3
                treeCo.VisibleIndex = 2; treeCo.Caption = GetResString("colHisRun"); treeCo.Name = "Run";
                treeCo.OptionsColumn.AllowSize = true;
                treeCo.OptionsColumn.ReadOnly = true;
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //4
                treeCo.VisibleIndex = 3; treeCo.Caption = GetResString("colHisRes"); treeCo.Name = "Res";
                treeCo.OptionsColumn.AllowSize = true; treeCo.OptionsColumn.ReadOnly = true;
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //5
                treeCo.VisibleIndex = -1; treeCo.Caption = GetResString("colHisNot"); treeCo.Name = "Not";
                treeCo.OptionsColumn.AllowSize = true;
                treeCo.OptionsColumn.ReadOnly = true; 
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                //6
                treeCo.VisibleIndex = 5; treeCo.Caption = GetResString("colHisDurat"); treeCo.Name = "Dur";
                treeCo.OptionsColumn.AllowSize = true;
                treeCo.OptionsColumn.ReadOnly = true;
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                //7
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                // Mem has no caption and VisibleIndex -1, so it stays hidden.
                treeCo.VisibleIndex = -1; 
                treeCo.Name = "Mem";
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                //8
                picedit = new RepositoryItemPictureEdit();
                picedit.SizeMode = PictureSizeMode.Clip;
                picedit.PictureAlignment = System.Drawing.ContentAlignment.MiddleCenter;
                treeCo = new DevExpress.XtraTreeList.Columns.TreeListColumn();
                treeCo.ColumnEdit = picedit; 
                treeCo.Caption = GetResString("colHisNot");
                treeCo.VisibleIndex = 4;
                treeCo.Name = "Pic";
                treeCo.OptionsColumn.AllowSize = true;
                treeCo.OptionsColumn.ReadOnly = true;
                treeHistory.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[1] { treeCo });
                // Runs after all eight columns exist, so the formatter sees the full column set.
                StyleFormatter.FormatTreeList(ref treeHistory);
                // HideTextEditor lets the user only pick from the list and not type; cbxOwner
                // alone keeps Standard and accepts typed text.
                cbxCategory.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxDelJobAct.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxLogAct.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxMail.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxMailAct.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxNet.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxNetAct.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxOwner.Properties.TextEditStyle = TextEditStyles.Standard;
                cbxPage.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxPageAct.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                cbxStartS.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                // All eight notification combos start disabled, while category, owner and
                // start-step stay enabled.
                cbxDelJobAct.Enabled = false;
                cbxLogAct.Enabled = false;
                cbxMail.Enabled = false;
                cbxMailAct.Enabled = false;
                cbxNet.Enabled = false;
                cbxNetAct.Enabled = false;
                cbxPage.Enabled = false;
                cbxPageAct.Enabled = false;
                StyleFormatter.MemoReadonly(this.memHistory, true);
                // A new job defaults to enabled and hides the four label and box pairs for source,
                // created, last modified and last executed.
                if (m_IsNewJob)
                {
                    chbEnabled.Checked = true;
                    lblSourse.Visible = false; lblLastEx.Visible = false;
                    lblLastMod.Visible = false; lblCreated.Visible = false;
                    txtCreated.Visible = false;
                    txtLastEx.Visible = false;
                    txtLastMod.Visible = false;
                    txtSourse.Visible = false;
                }
                // Job names typed in txtName are capped at 128 characters.
                txtName.Properties.MaxLength = 128;
                // The job object is created only after the UI is built, so both read paths can
                // fill a prepared form.
                m_job = new Quest.DBAdmin.MsSql.SqlNsJM.PL.JobPropertiesPL();
                if (!m_IsNewJob)
                {
                    PLReadProperties();
                }
                else
                {
                    PLReadNewJobProperties();
                }
                // The progress handler is attached only after the read call returns, so it is not
                // subscribed while the properties are being loaded.
                m_job.ProgressBarMoving += m_job_ProgressBarMoving;
                m_InInit = false;
                // The icon is looked up by this control's Name.
                m_JobInGRForm.Icon = IconHelper.GetIcon(Name);
                // Taken after the read, so it holds the name just loaded, or whatever
                // PLReadNewJobProperties left in m_job.Name for a new job.
                m_oldJobName = m_job.Name;
                m_ChangeButtonStatus();
                
            }
            catch (Exception ex)
            {
                // Logged under the job properties component, then rethrown with a bare throw so
                // the original stack trace is kept for the caller.
                ErrorLog(Settings.JobProperties, ex);
                throw;
            }
        }
    }
}
