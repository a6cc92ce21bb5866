/*
 * Drives the steps, schedules and history tabs of the job editor and fills the form from the job
 * object `m_job`. Inserting or editing a step opens a `JobStepControl` in a modal `SqlNSADOForm`.
 * Its `SomethingChanged` event runs `m_ViewStepCtrl_SomethingChanged`, which merges `m_tempStep`
 * into `m_job` according to `m_CurrentStepAction` and rebuilds the steps grid and the start-step
 * list. Schedule dialogs work the same way through `RefreshSchedulesGrid`, which relies on the
 * caller having set `m_CurrentSchedule` first. History is read on request and shown as a two-level
 * tree. `PLReadProperties` fills the controls for an existing job and `PLReadNewJobProperties`
 * does so for a new one.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Columns;
using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.SchedulePropertiesControl;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public partial class JobControl : UserControl, IPageAbleADOControl
    {

        /// <summary>
        /// Picks the number the new step will take before opening the step dialog. With a focused
        /// row, the new step takes that row's `Number`. With no focused row, it goes after the last
        /// step: three steps and no focus give 4. `m_NewJobStepNum` and `m_CurrentStepAction` must
        /// be set before `ShowDialog`, because the change handler reads them while the dialog is
        /// open.
        /// </summary>
        private void btnInsertStep_Click(object sender, EventArgs e)
        {
            try
            {               
                // A negative handle means no data row is focused, so the step count is used
                // instead.
                if (grvSteps.FocusedRowHandle >= 0)
                {
                    m_NewJobStepNum = ((StepForJob)grvSteps.GetRow(grvSteps.FocusedRowHandle)).Number;
                }
                else
                {
                    m_NewJobStepNum = m_job.StepsArray.Count + 1;
                }
                m_CurrentStepAction = JobStepActionEnum.Insert;
                pnlSteps.Cursor = Cursors.WaitCursor;
                // The step info is refreshed and the new number is added before the array is
                // copied into the `JobStep`, so the array passed at construction already holds the
                // entry for `m_NewJobStepNum`.
                m_job.RefreshStepInfo();
                m_job.AddNewToStepInfo(m_NewJobStepNum);
                // The connection is open only while the `JobStep` is constructed. The catch block
                // disconnects again in case the constructor throws between `Connect` and
                // `Disconnect`.
                ADOHelper.Connect(con);
                m_tempStep = new PL.JobStep.JobStep(con, m_JobName, m_job.JobId, string.Empty, m_NewJobStepNum, (JobStepInfo[])m_job.JobStepInfo.ToArray(typeof(JobStepInfo)), m_job.Stepdatabases, m_job.RemServers, m_job.SubSys,m_job.UsrList);
                ADOHelper.Disconnect(con);
                JobStepControl stepCtrl = new JobStepControl(con, m_tempStep);
                // The handler is attached only for the dialog's lifetime. Removing it afterwards
                // with a new delegate instance works because delegates compare equal by target and
                // method.
                stepCtrl.SomethingChanged += new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                SqlNSADOForm f = new SqlNSADOForm(stepCtrl);
                pnlSteps.Cursor = Cursors.Default;
                // `ShowDialog` blocks until the dialog closes. Any `SomethingChanged` raised
                // meanwhile runs `m_ViewStepCtrl_SomethingChanged` with the state set above.
                f.ShowDialog(this.pnlGeneral);
                stepCtrl.SomethingChanged -= new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                f.Dispose();
            }
            catch (Exception ex)
            {
                // Restores the connection state and the cursor, since the failure may have
                // happened anywhere between `Connect` and the dialog.
                ADOHelper.Disconnect(con);
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        

        /// <summary>
        /// Applies a finished step dialog to the job and refreshes everything that lists steps. The
        /// branches are chosen by `m_CurrentStepAction`, set by `btnInsertStep_Click` or
        /// `edit_Step`. Edit merges in place (`false`, `-1`). `New` and `Insert` merge as an
        /// addition at `m_NewJobStepNum` (`true`).
        /// </summary>
        private void m_ViewStepCtrl_SomethingChanged(EventArgs arg)
        {
            if (m_CurrentStepAction == JobStepActionEnum.Edit)
            {
                // The edit merge is skipped when `m_curStepObj` is null. The `New` and `Insert`
                // branches pass it on whether or not it is null.
                if (m_curStepObj != null)
                {
                    m_job.ChangeStepOptins(m_tempStep, m_curStepObj, false, -1);
                    grdSteps.RefreshDataSource();
                }
            }

            if (m_CurrentStepAction == JobStepActionEnum.New)
            {
                m_job.ChangeStepOptins(m_tempStep, m_curStepObj, true, m_NewJobStepNum);
                // Pictures are assigned before the grid is refreshed, so the added row shows the
                // start-step or normal image straight away.
                SetImagesToSteps();
                // When the list holds exactly one step, the grid is unbound and rebound to
                // `StepsArray`. With more steps, a refresh of the existing binding is used.
                if (m_job.StepsArray.Count == 1)
                {
                    grdSteps.DataSource = null;
                    grdSteps.DataSource = m_job.StepsArray;
                }
                else
                {
                    grdSteps.RefreshDataSource();
                }
            }

            if (m_CurrentStepAction == JobStepActionEnum.Insert)
            {
                m_job.ChangeStepOptins(m_tempStep, m_curStepObj, true, m_NewJobStepNum);
                // Same as the `New` branch: pictures are set first, and the first step triggers a
                // full rebind.
                SetImagesToSteps();
                if (m_job.StepsArray.Count == 1)
                {
                    grdSteps.DataSource = null;
                    grdSteps.DataSource = m_job.StepsArray;               
                }
                else
                {
                    grdSteps.RefreshDataSource();
                } 
            }

            // Rebuilds the start-step choices as "[number]: name". For example, step 2 named Load
            // becomes "[2]: Load". This is the same format `PLReadProperties` uses, and the saved
            // start step is then put back as text.
            cbxStartS.Properties.Items.Clear();
            for (int i = 0; i < m_job.StepsArray.Count; i++)
            {
                cbxStartS.Properties.Items.Add(string.Format("[{0}]: {1}", ((StepForJob)m_job.StepsArray[i]).Number, ((StepForJob)m_job.StepsArray[i]).Name));
            }
            cbxStartS.Text = m_job.StartStep;
            m_ChangeButtonStatus();
        }

        /// <summary>
        /// Edits an existing step through the same dialog and change handler as insert.
        /// `m_tempStep` is the step's own `LinkToStep` object, not a new `JobStep`, and no
        /// connection is opened here. The method does nothing unless a grid row is focused.
        /// </summary>
        private void edit_Step(StepForJob step)
        {
            try
            {
                InformLog("EditSt");
                if (grvSteps.FocusedRowHandle >= 0)
                {
                    m_CurrentStepAction = JobStepActionEnum.Edit;
                    pnlSteps.Cursor = Cursors.WaitCursor;
                    m_tempStep = step.LinkToStep;
                    m_job.RefreshStepInfo();
                    // Replaces the step's `Steps` array with freshly refreshed info, so the dialog
                    // sees the job's current step list.
                    m_tempStep.Steps = (JobStepInfo[])m_job.JobStepInfo.ToArray(typeof(JobStepInfo));
                    JobStepControl stepCtrl = new JobStepControl(con, m_tempStep);
                    stepCtrl.SomethingChanged += new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                    SqlNSADOForm f = new SqlNSADOForm(stepCtrl);
                    pnlSteps.Cursor = Cursors.Default;
                    f.ShowDialog(this.pnlGeneral);
                    stepCtrl.SomethingChanged -= new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                    f.Dispose();
                }
            }
            catch (Exception e)
            {
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(this.pnlGeneral, e.Message, m_JobUnitName());
                ErrorLog("EditSt", e);
            }
        }


        /// <summary>
        /// Creates a schedule, opens it in the schedule dialog, and merges it into the job only
        /// when the dialog returns OK. On cancel, `m_job` is not touched here. The properties
        /// object gets the job's existing schedules and descriptions, so the dialog can check the
        /// new one against them.
        /// </summary>
        private void btnNewSch_Click(object sender, EventArgs e)
        {
            try
            {
                pnlSchedule.Cursor = Cursors.WaitCursor;
                m_CurrentSchedule = new ScheduleForJob();
                ADOHelper.Connect(con);
                // Built while connected; the connection is closed again once the descriptions are
                // attached.
                m_CurrentSchedule.LinkToSchedule = new ScheduleADOProperties(con, null, true, m_JobName, null, false,m_job.CollShedules);
                m_CurrentSchedule.LinkToSchedule.ExistedDescriptions = m_job.CollSchDiscriptions;
                ADOHelper.Disconnect(con);
                ScheduleBaseControl schDlg = new ScheduleBaseControl(m_CurrentSchedule.LinkToSchedule, true);
                pnlSchedule.Cursor = Cursors.Default;
                if (schDlg.ShowDialog(this.pnlGeneral) == DialogResult.OK)
                {
                    RefreshSchedulesGrid();
                }
            }
            catch (Exception ex)
            {
                pnlSchedule.Cursor = Cursors.Default;
                ErrorLog("NewSch", ex);
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Opens the focused schedule for editing. The guard needs both a non-empty schedule list
        /// and a focused data row. When it fails, the cursor reset after the block still restores
        /// the default cursor.
        /// </summary>
        private void btnEditSch_Click(object sender, EventArgs e)
        {
            try
            {
                InformLog("EditSch");
                pnlSchedule.Cursor = Cursors.WaitCursor;
                if ((m_job.ScheduleArray.Count > 0) && grvSch.FocusedRowHandle >= 0)
                {
                    // `m_CurrentSchedule` must point at the edited schedule, because
                    // `RefreshSchedulesGrid` merges whatever it holds.
                    m_CurrentSchedule = (ScheduleForJob)grvSch.GetRow(grvSch.FocusedRowHandle);
                    ScheduleBaseControl schDlg = new ScheduleBaseControl(m_CurrentSchedule.LinkToSchedule, false);
                    pnlSchedule.Cursor = Cursors.Default;
                    if (schDlg.ShowDialog(this.pnlGeneral) == DialogResult.OK)
                    {
                        RefreshSchedulesGrid();
                    }                  
                }
                pnlSchedule.Cursor = Cursors.Default;
            }
            catch (Exception ex)
            {
                ErrorLog("EditSch", ex);
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
                pnlSchedule.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Removes the focused schedule from the job with no confirmation. Button states are
        /// updated even when no row was focused.
        /// </summary>
        private void btnDeleteSch_Click(object sender, EventArgs e)
        {
            try
            {
                if (grvSch.FocusedRowHandle >= 0)
                {
                    ScheduleForJob curSch = ((ScheduleForJob)grvSch.GetRow(grvSch.FocusedRowHandle));
                    m_job.RemoveSchedule(curSch);
                    grdSch.RefreshDataSource();
                }
                m_ChangeButtonStatus();
            }
            catch (Exception ex)
            {
                pnlSchedule.Cursor = Cursors.Default;
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
            }

        }

        /// <summary>
        /// Opens a schedule on double-click only when the mouse is over a data row. The hit test
        /// only gates the action; the schedule opened is taken from the focused row handle.
        /// </summary>
        private void grdSch_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                InformLog("EditSch");
                if (m_job.ScheduleArray.Count > 0)
                {
                    // `MousePosition` is in screen coordinates and is converted to grid client
                    // coordinates before the hit test.
                    m_hInfo = grvSch.CalcHitInfo(grdSch.PointToClient(new Point(MousePosition.X, MousePosition.Y)));
                    if (m_hInfo.RowHandle >= 0)
                    {
                        pnlSchedule.Cursor = Cursors.WaitCursor;
                        m_CurrentSchedule = ((ScheduleForJob)grvSch.GetRow(grvSch.FocusedRowHandle));
                        ScheduleBaseControl schDlg = new ScheduleBaseControl(m_CurrentSchedule.LinkToSchedule, false);
                        pnlSchedule.Cursor = Cursors.Default;
                        if (schDlg.ShowDialog(this.pnlGeneral) == DialogResult.OK)
                        {
                            RefreshSchedulesGrid();
                        }   
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog("EditSch", ex);
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Merges `m_CurrentSchedule` into the job and rebinds the schedules grid. Callers must set
        /// `m_CurrentSchedule` first. Setting `DataSource` to null before rebinding makes the grid
        /// re-read `ScheduleArray` in full, not just refresh the old binding.
        /// </summary>
        private void RefreshSchedulesGrid()
        {
            try
            {
                m_job.ChangeScheduleOptions(m_CurrentSchedule);
                grdSch.DataSource = null;
                grdSch.DataSource = m_job.ScheduleArray;
                m_ChangeButtonStatus();
            }
            catch (Exception ex)
            {
                MsgBox.ShowException(this.pnlGeneral, ex.Message, m_JobUnitName());
            }
            
        }


        /// <summary>
        /// Makes the history memo read-only and enables the tree. It is called only once history
        /// rows exist.
        /// </summary>
        private void EnableHistory()
        {
            StyleFormatter.MemoReadonly(memHistory, true);
            memHistory.Properties.ReadOnly = true;
            StyleFormatter.TreeEnable(treeHistory, true);
        }

        /// <summary>
        /// Gives each history entry the `ilstHis` image at its `PictureIndex`. An index outside the
        /// list throws, which is caught by `btnHisRead_Click`.
        /// </summary>
        private void SetHistoryImages()
        {
            for (int i = 0; i < m_job.HistoryArray.Count; i++)
            {
                ((HistoryForJob)m_job.HistoryArray[i]).Picture = ilstHis.Images[((HistoryForJob)m_job.HistoryArray[i]).PictureIndex];
            }
        }

        /// <summary>
        /// Reads the job history from the server and shows it as a tree. Rows whose `Id` is "0" or
        /// empty become top-level run nodes, and every other row becomes a child of the latest run
        /// before it. For example, Ids "0", "1", "2", "0", "1" give two runs with two and one
        /// children. The memo and notification box start with the first row's values. The cursor
        /// reset after the try block runs on both success and failure.
        /// </summary>
        private void btnHisRead_Click(object sender, EventArgs e)
        {
            pnlHistory.Cursor = Cursors.WaitCursor;
            TreeListNode runNode=null;  
            try
            {
                m_job.ReadJobHistory(con, m_JobName);                
                if (m_job.HistoryArray.Count > 0)
                {
                    EnableHistory();
                    SetHistoryImages();
                    memHistory.Text = ((HistoryForJob)m_job.HistoryArray[0]).Message;
                    txtNotification.Text = ((HistoryForJob)m_job.HistoryArray[0]).Notification;
                    treeHistory.Nodes.Clear();
                    for (int i = 0; i < m_job.HistoryArray.Count; i++)
                    {
                        TreeListNode tempNode;
                        if (((HistoryForJob) m_job.HistoryArray[i]).Id == "0" ||
                            String.IsNullOrEmpty(((HistoryForJob) m_job.HistoryArray[i]).Id))
                        {
                            HistoryForJob curH = (HistoryForJob)m_job.HistoryArray[i];
                            // Maps status to the node image index: Unknown gives 2, Failed gives
                            // 4, and any other status gives 3. The same index is used for the
                            // normal, selected and state images.
                            int pic = curH.Status == JOBOUTCOME_TYPE.Unknown ? 2 : curH.Status == JOBOUTCOME_TYPE.Failed ? 4 : 3;
                            // Parent id -1 puts the run node at the root.
                            runNode = treeHistory.AppendNode("", -1, pic, pic, pic);
                            // Column layout: 0 Id, 1 Name, 2 RunAt, 3 Result, 4 Notification, 5
                            // duration text, 6 Message, 7 picture.
                            // `treeHistory_FocusedNodeChanged` reads columns 6 and 4 back, so
                            // those indices must stay in step with it.
                            runNode.SetValue(0, ((HistoryForJob) m_job.HistoryArray[i]).Id);
                            runNode.SetValue(1, ((HistoryForJob) m_job.HistoryArray[i]).Name);
                            runNode.SetValue(2, ((HistoryForJob) m_job.HistoryArray[i]).RunAt);
                            runNode.SetValue(3, ((HistoryForJob) m_job.HistoryArray[i]).Result);
                            runNode.SetValue(4, ((HistoryForJob) m_job.HistoryArray[i]).Notification);
                            runNode.SetValue(7, ((HistoryForJob) m_job.HistoryArray[i]).Picture);
                            runNode.SetValue(5, ((HistoryForJob) m_job.HistoryArray[i]).DurString);
                            runNode.SetValue(6, ((HistoryForJob) m_job.HistoryArray[i]).Message);
                        }
                        else
                        {
                            HistoryForJob curH1 = (HistoryForJob)m_job.HistoryArray[i];
                            // Child rows use the same status-to-image mapping as run rows.
                            int pic = curH1.Status == JOBOUTCOME_TYPE.Unknown ? 2 : curH1.Status == JOBOUTCOME_TYPE.Failed ? 4 : 3;
                            // The first history row must be a top-level entry (Id "0" or empty),
                            // otherwise runNode is still null here and this throws; each step row
                            // attaches to the most recent top-level run before it.
                            tempNode = treeHistory.AppendNode("", runNode.Id, pic, pic, pic);
                            tempNode.SetValue(0, ((HistoryForJob) m_job.HistoryArray[i]).Id);
                            tempNode.SetValue(1, ((HistoryForJob) m_job.HistoryArray[i]).Name);
                            tempNode.SetValue(2, ((HistoryForJob) m_job.HistoryArray[i]).RunAt);
                            tempNode.SetValue(3, ((HistoryForJob) m_job.HistoryArray[i]).Result);
                            tempNode.SetValue(4, ((HistoryForJob) m_job.HistoryArray[i]).Notification);
                            tempNode.SetValue(7, ((HistoryForJob) m_job.HistoryArray[i]).Picture);
                            tempNode.SetValue(5, ((HistoryForJob) m_job.HistoryArray[i]).DurString);
                            tempNode.SetValue(6, ((HistoryForJob) m_job.HistoryArray[i]).Message);
                        }
                    }
                }
                else
                {
                   // With no history, the tree is not cleared, so any previously loaded rows stay
                   // visible.
                   MsgBox.ShowInformationOk(pnlHistory, Settings.Resource.JobProperties.GetResString("NoHistoryFound"), m_JobUnitName());
                }                
                
            }
            catch (Exception err)
            {
                // Errors are logged and shown to the user. The tree may then be left partly built.
                Settings.Logger.Write(err.Message, Quest.DBAdmin.Common.Sys.SeverityLevels.Error, Settings.JobProperties);
                MsgBox.ShowException(pnlHistory, err.Message, m_JobUnitName());
            }

            pnlHistory.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Shows the focused node's message (column 6) and notification (column 4). The update
        /// happens only while the tree itself has focus and a node is present.
        /// </summary>
        private void treeHistory_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
        {
            if (treeHistory.Focused&&e.Node!=null)
            {
                memHistory.Text=e.Node.GetValue(6).ToString();
                txtNotification.Text = e.Node.GetValue(4).ToString();
            }

        }

        /// <summary>
        /// Loads an existing job's properties from the server and copies them into every tab. When
        /// `ReadJobProperties` returns false, adding alerts and the three notification checkboxes
        /// are disabled. The caption combines the unit name, job name and server name.
        /// </summary>
        private void PLReadProperties()
        {

            bool allowed = m_job.ReadJobProperties(con, m_JobName);
            if (!allowed)
            {
                btnAlertAdd.Enabled = false;
                chbEmail.Enabled = false;
                chbNet.Enabled = false;
                chbPage.Enabled = false;               
            }
            this.m_Caption = Settings.JobUnitName + " - " + m_JobName + ". " + m_job.ServerFullName;
            
            
            m_InInit = true;
            m_InInit = false;
           cbxOwner.Text = m_job.Owner;
           memDiscr.Text = m_job.Discr;
           txtCreated.Text = m_job.Created;
           txtLastMod.Text = m_job.LastMod;
           txtLastEx.Text = m_job.LastEx;
           cbxCategory.Properties.Items.Clear();
           cbxCategory.Properties.Items.AddRange(m_job.Categories);
           cbxCategory.Text = m_job.Category;
           chbEnabled.Checked = m_job.Enabled;
           txtSourse.Text = m_job.Sourse;
           cbxOwner.Properties.Items.Clear();
           // The owner list is refilled after the owner text is set at the top, so the text is put
           // in before the choices exist.
           cbxOwner.Properties.Items.AddRange(m_job.OwnersArray.ToArray());
           txtName.Text = m_job.Name;
           SetImagesToSteps();
           // Pictures are assigned before binding, so the start step's image is present when the
           // grid first draws.
           grdSteps.DataSource = m_job.StepsArray;
           cbxStartS.Properties.Items.Clear();
            int i;
           for (i = 0; i < m_job.StepsArray.Count; i++)
           {
               cbxStartS.Properties.Items.Add(string.Format("[{0}]: {1}",((StepForJob)m_job.StepsArray[i]).Number,((StepForJob)m_job.StepsArray[i]).Name));
           }
           cbxStartS.Text = m_job.StartStep;
           grdSch.DataSource = m_job.ScheduleArray;
           grdAlerts.DataSource = m_job.AlertsArray;

           cbxDelJobAct.Properties.Items.Clear();
           cbxLogAct.Properties.Items.Clear();
           cbxMailAct.Properties.Items.Clear();
           cbxNetAct.Properties.Items.Clear();
           cbxPageAct.Properties.Items.Clear();
           cbxMail.Properties.Items.Clear();
           cbxNet.Properties.Items.Clear();
           cbxPage.Properties.Items.Clear();           
           // All five action combos share the `WhenJob` list. Their fixed default selections
           // (index 0 for job deletion, 1 for the rest) are set before `m_Check_Notification` runs
           // at the end.
           cbxDelJobAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxLogAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxMailAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxNetAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxPageAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxDelJobAct.SelectedIndex = 0;
            cbxLogAct.SelectedIndex = 1;
            cbxMailAct.SelectedIndex = 1;
            cbxNetAct.SelectedIndex = 1;
            cbxPageAct.SelectedIndex = 1;
            // The email, net-send and pager recipient combos all list the same operator names.
            cbxMail.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());
            cbxNet.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());
            cbxPage.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());
            // The job-name box is filled only for an existing job. `m_oldJobName` is recorded in
            // every case.
            if (!m_IsNewJob)
            {
                txtJobName.Text = m_job.Name;
            }
            m_oldJobName = m_job.Name;
            // Clears the history view; history is loaded only when `btnHisRead_Click` runs.
            treeHistory.Nodes.Clear();
            memHistory.Text = "";
            txtNotification.Text = "";
            m_Check_Notification();
        }


        /// <summary>
        /// Sets up the form for a new job using defaults from `ReadNewJobProperties`. The three
        /// grids are disabled while their data sources are unbound and rebound to `m_job`'s lists,
        /// then enabled again. The notification settings to save are cleared, so a new job starts
        /// with none. The permission check runs after `m_Check_Notification`, so these `Enabled =
        /// false` assignments come after it.
        /// </summary>
        private void PLReadNewJobProperties()
        {           
            StyleFormatter.Disable(grdAlerts);
            StyleFormatter.Disable(grdSch);
            StyleFormatter.Disable(grdSteps);
            bool allowed = m_job.ReadNewJobProperties(con);
            this.m_Caption = GetResString("NewJob") + ". " + m_job.ServerFullName;
            cbxStartS.Properties.Items.Clear();
            // A new job has no steps yet, so the start-step list and text are emptied.
            cbxStartS.Text = string.Empty;
            chbLog.Checked = true;
            cbxDelJobAct.Properties.Items.Clear();
            cbxLogAct.Properties.Items.Clear();
            cbxMailAct.Properties.Items.Clear();
            cbxNetAct.Properties.Items.Clear();
            cbxPageAct.Properties.Items.Clear();
            cbxMail.Properties.Items.Clear();
            cbxNet.Properties.Items.Clear();
            cbxPage.Properties.Items.Clear();           
            cbxDelJobAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxLogAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxMailAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxNetAct.Properties.Items.AddRange(m_job.WhenJob);
            cbxPageAct.Properties.Items.AddRange(m_job.WhenJob);
            // Same default selections as in `PLReadProperties`: index 0 for job deletion and 1 for
            // the other actions.
            cbxDelJobAct.SelectedIndex = 0;
            cbxLogAct.SelectedIndex = 1;
            cbxMailAct.SelectedIndex = 1;
            cbxNetAct.SelectedIndex = 1;
            cbxPageAct.SelectedIndex = 1;
            cbxMail.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());
            cbxNet.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());
            cbxPage.Properties.Items.AddRange(m_job.OperatorsNames.ToArray());

            cbxCategory.Properties.Items.Clear();
            cbxCategory.Properties.Items.AddRange(m_job.Categories);
            cbxCategory.Text = m_job.Category;
            cbxOwner.Properties.Items.Clear();
            cbxOwner.Properties.Items.AddRange(m_job.OwnersArray.ToArray());
            cbxOwner.Text = m_job.Owner;
            txtName.Text = string.Empty;
            memDiscr.Text = string.Empty;
            cbxOwner.Text = m_job.Owner;
            memDiscr.Text = m_job.Discr;
            txtCreated.Text = m_job.Created;
            txtLastMod.Text = m_job.LastMod;
            txtLastEx.Text = m_job.LastEx;
            cbxCategory.Properties.Items.Clear();
            cbxCategory.Properties.Items.AddRange(m_job.Categories);
            cbxCategory.Text = m_job.Category;
            chbEnabled.Checked = m_job.Enabled;
            txtSourse.Text = m_job.Sourse;
            cbxOwner.Properties.Items.Clear();
            cbxOwner.Properties.Items.AddRange(m_job.OwnersArray.ToArray());
            txtName.Text = m_job.Name;
            // Each grid is set to null before rebinding, so it re-reads the job's lists instead of
            // keeping an earlier binding.
            grdAlerts.DataSource=null;
            grdSteps.DataSource=null;
            grdSch.DataSource=null;
            grdAlerts.DataSource = m_job.AlertsArray;
            grdSteps.DataSource = m_job.StepsArray;
            grdSch.DataSource=m_job.ScheduleArray;
            // `SaveNotification` is cleared before `m_Check_Notification` runs.
            m_job.SaveNotification.Clear();
            StyleFormatter.Enable(grdAlerts);
            StyleFormatter.Enable(grdSch);
            StyleFormatter.Enable(grdSteps);           
            m_Check_Notification();
            if (!allowed)
            {
                btnAlertAdd.Enabled = false;
                chbEmail.Enabled = false;
                chbNet.Enabled = false;
                chbPage.Enabled = false;
            }
           
        }

      

        /// <summary>
        /// Marks the start step, the one whose `Number` equals `StartStepId`, with `JobImList`
        /// image 1, and every other step with image 0. Callers run this before binding or
        /// refreshing the steps grid. Errors are only logged, so some steps may keep their old
        /// pictures.
        /// </summary>
        private void SetImagesToSteps()
        {
            try
            {
                for (int i = 0; i < m_job.StepsArray.Count; i++)
                {
                    if (((StepForJob)m_job.StepsArray[i]).Number == m_job.StartStepId)
                    {
                        ((StepForJob)m_job.StepsArray[i]).Picture = JobImList.Images[1];
                    }
                    else
                    {
                        ((StepForJob)m_job.StepsArray[i]).Picture = JobImList.Images[0];
                    }
                }
            }
            catch (Exception e)
            {
                ErrorLog("LoadingIm", e);
            }

        }

    }

}
