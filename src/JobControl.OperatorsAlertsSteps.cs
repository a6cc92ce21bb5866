/*
 * Connects the operator, alert and step sections of the job editor to their modal property dialogs
 * and to the in-memory job object m_job. Each notification checkbox enables its operator combo.
 * Index 0 of a combo, or a show button, opens an OperatorPropertiesControl inside a SqlNSADOForm,
 * and that control's SomeActionHappened event reaches m_ViewOPCtl_SomeActionHappened, which copies
 * created or renamed operators into m_job.OperatorsNames and into all three combos. Alert handlers
 * edit grdAlerts and record changes in m_job.SaveAlerts, keyed by alert name with a true or false
 * flag. Step handlers add, edit, delete and reorder steps and keep the start-step combo and step
 * pictures in line with the grid. The shared field m_OperShowSender is set before an operator
 * dialog opens so that later handlers know which combo to update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Quest.JobManagement.Events;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using DevExpress.XtraGrid.Views.Grid;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public partial class JobControl : UserControl, IPageAbleADOControl, IPageAbleControlBase
    {
        #region METHODS

        #region Operator Rules

        /// <summary>
        /// Turning e-mail notification on enables the operator combo, its action combo and the show
        /// button together and preselects index 1. Turning it off disables all three and clears the
        /// combo text. Index 1 is chosen because selecting index 0 fires
        /// cbxMail_SelectedIndexChanged, which opens the new-operator dialog; if the guard fails,
        /// nothing is preselected.
        /// </summary>
        private void chbEmail_CheckedChanged(object sender, EventArgs e)
        {
            cbxMail.Enabled = chbEmail.Checked;
            cbxMailAct.Enabled = chbEmail.Checked;
            btnEMailShow.Enabled = chbEmail.Checked;
            if (chbEmail.Checked)
            {
                if (cbxMail.Properties.Items.Count > 1) cbxMail.SelectedIndex = 1;
            }
            else
            {
                cbxMail.Text = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as the e-mail checkbox, applied to the net-send operator combo, its action
        /// combo and its show button; index 0 is again avoided when preselecting.
        /// </summary>
        private void chbNet_CheckedChanged(object sender, EventArgs e)
        {
            cbxNet.Enabled = chbNet.Checked;
            cbxNetAct.Enabled = chbNet.Checked;
            btnNetShow.Enabled = chbNet.Checked;
            if (chbNet.Checked)
            {
                if (cbxMail.Properties.Items.Count > 1) cbxNet.SelectedIndex = 1;
            }
            else
            {
                cbxNet.Text = string.Empty;
            }
        }

        /// <summary>
        /// Same pattern as the e-mail checkbox, applied to the pager operator combo, its action
        /// combo and its show button.
        /// </summary>
        private void chbPage_CheckedChanged(object sender, EventArgs e)
        {
            cbxPage.Enabled = chbPage.Checked;
            cbxPageAct.Enabled = chbPage.Checked;
            btnPageShow.Enabled = chbPage.Checked;
            if (chbPage.Checked)
            {
                if (cbxMail.Properties.Items.Count > 1) cbxPage.SelectedIndex = 1;
            }
            else
            {
                cbxPage.Text = string.Empty;
            }
        }

        /// <summary>
        /// The event-log option has no operator to pick, so only its action combo depends on the
        /// checkbox.
        /// </summary>
        private void chbLog_CheckedChanged(object sender, EventArgs e)
        {
            cbxLogAct.Enabled = chbLog.Checked;
        }

        /// <summary>
        /// The delete-job option likewise gates only its action combo.
        /// </summary>
        private void chDelJob_CheckedChanged(object sender, EventArgs e)
        {
            cbxDelJobAct.Enabled = chDelJob.Checked;
        }

        #endregion

        #region Operator

        //Show operators
        private void btnEMailShow_Click(object sender, EventArgs e)
        {
            // The handler compares sender against each of the three show buttons, so it serves
            // whichever of them is wired to it. The sender is stored in m_OperShowSender so that a
            // Create event raised from the dialog later puts the new name into the matching combo.
            try
            {
                m_OperShowSender = sender;
                string oper_name = string.Empty;
                if (sender == btnEMailShow && cbxMail.SelectedIndex >= 0)
                    oper_name = cbxMail.Properties.Items[cbxMail.SelectedIndex].ToString();
                if (sender == btnNetShow && cbxNet.SelectedIndex >= 0)
                    oper_name = cbxNet.Properties.Items[cbxNet.SelectedIndex].ToString();
                if (sender == btnPageShow && cbxPage.SelectedIndex >= 0)
                    oper_name = cbxPage.Properties.Items[cbxPage.SelectedIndex].ToString();
                // When the combo has a selected name, that operator is opened with the third
                // constructor argument false. When the name is empty, the same dialog opens with
                // an empty name and true, which are the values ShowNewOperator passes for creating
                // an operator.
                if (oper_name != null && oper_name != string.Empty)
                {
                    // The wait cursor covers only the building of the control. ShowDialog blocks
                    // until the user closes the dialog, and only then is the cursor restored and
                    // the event handler detached.
                    pnlActions.Cursor = Cursors.WaitCursor;
                    OperatorPropertiesControl operatorPropertiesCtl = new OperatorPropertiesControl(con, oper_name, false, false);
                    operatorPropertiesCtl.SomeActionHappened += new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);
                    SqlNSADOForm dlgOperator = new SqlNSADOForm(operatorPropertiesCtl);
                    dlgOperator.ShowDialog(pnlGeneral);
                    pnlActions.Cursor = Cursors.Default;
                    // Detaching with a fresh delegate instance works because C# delegate equality
                    // compares the target object and the method, not the instance.
                    operatorPropertiesCtl.SomeActionHappened -= new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);
                }
                else
                {
                    pnlActions.Cursor = Cursors.WaitCursor;
                    OperatorPropertiesControl operatorPropertiesCtl = new OperatorPropertiesControl(con, oper_name, true, false);
                    operatorPropertiesCtl.SomeActionHappened += new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);
                    SqlNSADOForm dlgOperator = new SqlNSADOForm(operatorPropertiesCtl);
                    dlgOperator.ShowDialog(pnlGeneral);
                    pnlActions.Cursor = Cursors.Default;
                    operatorPropertiesCtl.SomeActionHappened -= new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);

                }
            }
            catch (Exception ex)
            {
                // An exception skips the cursor reset after ShowDialog, so the catch resets the
                // cursor itself, besides logging the error and showing the message.
                ErrorLog(Settings.JobProperties, ex);
                pnlActions.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlActions, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Show new operator
        /// </summary>
        private void ShowNewOperator()
        {
            // A cleared name with the third argument true opens the operator dialog in creation
            // mode. m_OKOperator is reset beforehand, and m_ViewOPCtl_SomeActionHappened sets it
            // to true when any operator event comes back from the dialog.
            pnlActions.Cursor = Cursors.WaitCursor;
            OperatorPropertiesControl operatorPropertiesCtl = new OperatorPropertiesControl(con, string.Empty, true, false);
            operatorPropertiesCtl.SomeActionHappened += new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);
            m_OKOperator = false;
            SqlNSADOForm dlgOperator = new SqlNSADOForm(operatorPropertiesCtl);
            dlgOperator.ShowDialog(pnlGeneral);
            pnlActions.Cursor = Cursors.Default;
            operatorPropertiesCtl.SomeActionHappened -= new SomeActionHandler(m_ViewOPCtl_SomeActionHappened);
            // If the dialog closed without an operator event, for example on cancel, the combo
            // named by m_OperShowSender is moved off the "new" entry at index 0. It is set to the
            // text of item 1 when m_job.OperatorsNames holds more than one name, and cleared
            // otherwise. Example: the user picks index 0 in cbxNet and cancels; with three job
            // operator names, cbxNet shows its item 1. Any exception in this reset is swallowed,
            // so no error message appears.
            try
            {
                if (!m_OKOperator)
                {
                    if (m_OperShowSender == btnEMailShow)
                    {
                        if (m_job.OperatorsNames.Count > 1) cbxMail.Text = cbxMail.Properties.Items[1].ToString();
                        else cbxMail.Text = string.Empty;
                    }
                    if (m_OperShowSender == btnNetShow)
                    {
                        if (m_job.OperatorsNames.Count > 1) cbxNet.Text = cbxNet.Properties.Items[1].ToString();
                        else cbxNet.Text = string.Empty;
                    }
                    if (m_OperShowSender == btnPageShow)
                    {
                        if (m_job.OperatorsNames.Count > 1) cbxPage.Text = cbxPage.Properties.Items[1].ToString();
                        else cbxPage.Text = string.Empty;
                    }
                }
            }
            catch { }
        }

        //Show new operators
        private void cbxMail_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 in each operator combo acts as a "new operator" entry. Choosing it records
            // this combo's show button as the target and opens the creation dialog through
            // ShowNewOperator.
            if (cbxMail.SelectedIndex == 0)
            {
                m_OperShowSender = btnEMailShow;
                ShowNewOperator();
            }
        }

        /// <summary>
        /// Same as the e-mail combo; the net-send show button becomes the target for the new
        /// operator's name.
        /// </summary>
        private void cbxNet_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxNet.SelectedIndex == 0)
            {
                m_OperShowSender = btnNetShow;
                ShowNewOperator();
            }
        }

        /// <summary>
        /// Same as the e-mail combo; the pager show button becomes the target for the new
        /// operator's name.
        /// </summary>
        private void cbxPage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbxPage.SelectedIndex == 0)
            {
                m_OperShowSender = btnPageShow;
                ShowNewOperator();
            }
        }

        #endregion

        #region OperatorsEvents

        /// <summary>
        /// Only operator events are handled here, and any of them sets m_OKOperator so that
        /// ShowNewOperator keeps the combo as the dialog left it. Names are compared after ToLower,
        /// so the matching ignores case: renaming "Ops" also finds entries stored as "ops" or
        /// "OPS".
        /// </summary>
        private void m_ViewOPCtl_SomeActionHappened(object sender, ActionEventArgs e)
        {
            if (e.Object.ObjectType == SQLServerObjects.Operator)
            {
                m_OKOperator = true;
                if (e.Action == SQLServerObjectAction.Rename)
                {
                    // The first pass renames matching entries in m_job.OperatorsNames. For each
                    // match, any combo whose selected item still shows the old name has that item
                    // replaced and its Text set, so the visible selection follows the rename.
                    for (int i = 0; i < m_job.OperatorsNames.Count; i++)
                    {
                        if (m_job.OperatorsNames[i].ToString().ToLower() == e.OldName.ToLower())
                        {
                            m_job.OperatorsNames[i] = e.Object.Name;
                            if (cbxMail.SelectedIndex >= 0 && cbxMail.Properties.Items[cbxMail.SelectedIndex].ToString().ToLower() == e.OldName.ToLower())
                            {
                                cbxMail.Properties.Items[cbxMail.SelectedIndex] = e.Object.Name;
                                cbxMail.Text = e.Object.Name;
                            };
                            if (cbxNet.SelectedIndex >= 0 && cbxNet.Properties.Items[cbxNet.SelectedIndex].ToString().ToLower() == e.OldName.ToLower())
                            {
                                cbxNet.Properties.Items[cbxNet.SelectedIndex] = e.Object.Name;
                                cbxNet.Text = e.Object.Name;
                            };
                            if (cbxPage.SelectedIndex >= 0 && cbxPage.Properties.Items[cbxPage.SelectedIndex].ToString().ToLower() == e.OldName.ToLower())
                            {
                                cbxPage.Properties.Items[cbxPage.SelectedIndex] = e.Object.Name;
                                cbxPage.Text = e.Object.Name;
                            };
                        };
                    }
                    // The second pass replaces the old name anywhere in the combo item lists, so
                    // combos whose selection is a different operator also list the new name.
                    for (int i = 0; i < cbxMail.Properties.Items.Count; i++)
                    {
                        if (cbxMail.Properties.Items[i].ToString().ToLower() == e.OldName.ToLower())
                            cbxMail.Properties.Items[i] = e.Object.Name;
                        if (cbxNet.Properties.Items[i].ToString().ToLower() == e.OldName.ToLower())
                            cbxNet.Properties.Items[i] = e.Object.Name;
                        if (cbxPage.Properties.Items[i].ToString().ToLower() == e.OldName.ToLower())
                            cbxPage.Properties.Items[i] = e.Object.Name;

                    };
                };
                // On create, the name is appended to the job's list and to all three combos. Only
                // the combo matching m_OperShowSender displays it. When the alert handler forwards
                // the event, it has set m_OperShowSender to null, so the name is added without
                // selecting it in any combo.
                if (e.Action == SQLServerObjectAction.Create)
                {
                    m_job.OperatorsNames.Add(e.Object.Name);
                    cbxMail.Properties.Items.Add(e.Object.Name);
                    cbxNet.Properties.Items.Add(e.Object.Name);
                    cbxPage.Properties.Items.Add(e.Object.Name);
                    if (m_OperShowSender == btnEMailShow)
                        cbxMail.Text = e.Object.Name;
                    if (m_OperShowSender == btnNetShow)
                        cbxNet.Text = e.Object.Name;
                    if (m_OperShowSender == btnPageShow)
                        cbxPage.Text = e.Object.Name;

                }
            }
        }

        #endregion

        #region Alerts

        /// <summary>
        /// Add new alert
        /// </summary>
        private void btnAlertAdd_Click(object sender, EventArgs e)
        {
            // A new alert is requested with id -1 and the third argument true, while edit passes
            // the focused alert's Id and false. The control is kept in the field m_ViewAlertCtl
            // because m_ViewAlertCtl_SomeActionHappened reads AlertName, AlertID, AlertEnabled and
            // AlertType from it after the event fires.
            try
            {
                pnlAlerts.Cursor = Cursors.WaitCursor;
                m_ViewAlertCtl = new AlertPropertiesControl(con, -1, true, m_JobName);
                m_ViewAlertCtl.SomeActionHappened += new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
                SqlNSADOForm dlgAlertProperties = new SqlNSADOForm(m_ViewAlertCtl);
                dlgAlertProperties.ShowDialog(pnlGeneral);
                pnlAlerts.Cursor = Cursors.Default;
                m_ViewAlertCtl.SomeActionHappened -= new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
            }
            catch (Exception ex)
            {
                pnlAlerts.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Edit alert
        /// </summary>
        private void btnAlertEdit_Click(object sender, EventArgs e)
        {
            try
            {
                // Edit needs a non-empty alert list and a focused data row. The row object is cast
                // to AlertForJob, so grdAlerts must be bound to the AlertForJob items of
                // m_job.AlertsArray. The cursor is reset before ShowDialog, so the wait cursor
                // covers only building the control.
                if (m_job.AlertsArray.Count > 0)
                {
                    if (((GridView)grdAlerts.MainView).FocusedRowHandle >= 0)
                    {
                        pnlAlerts.Cursor = Cursors.WaitCursor;
                        AlertForJob curAlert = (AlertForJob)((GridView)grdAlerts.MainView).GetRow(((GridView)grdAlerts.MainView).FocusedRowHandle);
                        m_ViewAlertCtl = new AlertPropertiesControl(con, curAlert.Id, false, m_JobName);
                        m_ViewAlertCtl.SomeActionHappened += new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
                        SqlNSADOForm dlgAlertProperties = new SqlNSADOForm(m_ViewAlertCtl);
                        pnlAlerts.Cursor = Cursors.Default;
                        dlgAlertProperties.ShowDialog(pnlGeneral);
                        m_ViewAlertCtl.SomeActionHappened -= new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
                    }
                }
            }
            catch (Exception ex)
            {
                pnlAlerts.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Delete alert
        /// </summary>
        private void btnAlertDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The focused alert is removed from m_job and the grid is refreshed, then the
                // deletion is recorded in m_job.SaveAlerts.
                if (((GridView)grdAlerts.MainView).FocusedRowHandle >= 0)
                {
                    AlertForJob curAlert = (AlertForJob)((GridView)grdAlerts.MainView).GetRow(((GridView)grdAlerts.MainView).FocusedRowHandle);
                    m_job.RemoveAlert(curAlert);
                    grdAlerts.RefreshDataSource();
                    // An alert whose name is already in SaveAlerts with true (added or renamed by
                    // these handlers) simply loses its entry. Any other alert ends with a single
                    // false entry. Example: create alert "A", so SaveAlerts["A"] is true, then
                    // delete it, and the key disappears. Deleting an untouched alert "B" leaves
                    // SaveAlerts["B"] set to false.
                    if (m_job.SaveAlerts.Count > 0)
                    {
                        if (m_job.SaveAlerts.Contains(curAlert.Name) && (bool)m_job.SaveAlerts[curAlert.Name])
                            m_job.SaveAlerts.Remove(curAlert.Name);
                        else
                        {
                            if (m_job.SaveAlerts.Contains(curAlert.Name)) m_job.SaveAlerts.Remove(curAlert.Name);
                            m_job.SaveAlerts.Add(curAlert.Name, false);

                        }

                    }
                    else m_job.SaveAlerts.Add(curAlert.Name, false);
                }
                // Button states are recomputed even when no row was focused and nothing was
                // deleted.
                m_ChangeButtonStatus();
            }
            catch (Exception ex)
            {
                pnlAlerts.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }

        }

        /// <summary>
        /// Doubleclick on grdAlerts
        /// </summary>
        private void grdAlerts_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                if (m_job.AlertsArray.Count > 0)
                {
                    // The current mouse position is converted to grid coordinates and hit-tested,
                    // so double-clicks on headers or empty space give a negative row handle and
                    // open nothing.
                    m_hInfo = ((GridView)grdAlerts.MainView).CalcHitInfo(grdAlerts.PointToClient(new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y)));
                    int rowHandle = m_hInfo.RowHandle;
                    if (rowHandle >= 0)
                    {
                        pnlAlerts.Cursor = Cursors.WaitCursor;
                        AlertForJob curAlert = (AlertForJob)((GridView)grdAlerts.MainView).GetRow(rowHandle);
                        m_ViewAlertCtl = new AlertPropertiesControl(con, curAlert.Id, false, m_JobName);
                        m_ViewAlertCtl.SomeActionHappened += new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
                        SqlNSADOForm dlgAlertProperties = new SqlNSADOForm(m_ViewAlertCtl);
                        pnlAlerts.Cursor = Cursors.Default;
                        dlgAlertProperties.ShowDialog(pnlGeneral);
                        m_ViewAlertCtl.SomeActionHappened -= new SomeActionHandler(m_ViewAlertCtl_SomeActionHappened);
                    }
                }
            }
            catch (Exception ex)
            {
                pnlAlerts.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        #endregion

        #region AlertEvents

        /// <summary>
        /// Rename and Modify events update the focused grid row from the alert control's
        /// properties. When the old name was tracked in SaveAlerts, its entry is re-keyed under the
        /// new name with true. Create builds a new AlertForJob, appends it and marks it true.
        /// Operator events from the alert dialog are forwarded to the operator handler.
        /// </summary>
        private void m_ViewAlertCtl_SomeActionHappened(object sender, ActionEventArgs e)
        {
            try
            {
                if (e.Object.ObjectType == SQLServerObjects.Alert)
                {
                    AlertForJob curAlert;
                    if (e.Action == SQLServerObjectAction.Rename || e.Action == SQLServerObjectAction.Modify)
                    {
                        if (((GridView)grdAlerts.MainView).FocusedRowHandle >= 0)
                        {
                            curAlert = (AlertForJob)((GridView)grdAlerts.MainView).GetRow(((GridView)grdAlerts.MainView).FocusedRowHandle);
                            if (m_job.SaveAlerts.Contains(curAlert.Name))
                            {
                                m_job.SaveAlerts.Remove(curAlert.Name);
                                m_job.SaveAlerts.Add(m_ViewAlertCtl.AlertName, true);
                            }
                            curAlert.Name = m_ViewAlertCtl.AlertName;
                            // Enabled holds the result of GetResString applied to the boolean's
                            // text ("True" or "False"), not the boolean itself.
                            curAlert.Enabled = GetResString(m_ViewAlertCtl.AlertEnabled.ToString());
                            curAlert.Type = m_ViewAlertCtl.AlertType;
                            grdAlerts.RefreshDataSource();
                        }
                    }
                    if (e.Action == SQLServerObjectAction.Create)
                    {
                        curAlert = new AlertForJob();
                        curAlert.Enabled = GetResString(m_ViewAlertCtl.AlertEnabled.ToString());
                        curAlert.Id = m_ViewAlertCtl.AlertID;
                        curAlert.Name = m_ViewAlertCtl.AlertName;
                        curAlert.Type = m_ViewAlertCtl.AlertType;
                        m_job.AlertsArray.Add(curAlert);
                        // The grid is unbound and then bound again to m_job.AlertsArray so that it
                        // shows the appended item.
                        grdAlerts.DataSource = null;
                        grdAlerts.DataSource = m_job.AlertsArray;
                        // Removing the key first leaves exactly one entry per name, so a
                        // re-created name always ends as true.
                        if (m_job.SaveAlerts.Contains(curAlert.Name)) m_job.SaveAlerts.Remove(curAlert.Name);
                        m_job.SaveAlerts.Add(curAlert.Name, true);
                    }
                    m_ChangeButtonStatus();
                }
                else if (e.Object.ObjectType == SQLServerObjects.Operator)
                {
                    // Clearing m_OperShowSender makes the operator handler add a newly created
                    // operator to the lists without selecting it in any combo.
                    m_OperShowSender = null;
                    m_ViewOPCtl_SomeActionHappened(sender, e);
                }
            }
            catch (Exception ex)
            {
                pnlAlerts.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }
        #endregion

        #region STEPS

        /// <summary>
        /// Add new step
        /// </summary>
        private void btnNewStep_Click(object sender, EventArgs e)
        {
            try
            {
                // The new step is appended after the existing ones: with 3 steps, m_NewJobStepNum
                // becomes 4. The step info is refreshed and extended with that number before being
                // passed as an array to the JobStep constructor. The shared fields
                // m_CurrentStepAction, m_NewJobStepNum and m_tempStep are all set before the
                // dialog opens.
                InformLog("NewSt");
                m_CurrentStepAction = JobStepActionEnum.New;
                m_NewJobStepNum = m_job.StepsArray.Count + 1;
                pnlSteps.Cursor = Cursors.WaitCursor;
                m_job.RefreshStepInfo();
                m_job.AddNewToStepInfo(m_NewJobStepNum);
                // The connection is open only while JobStep is built. The catch disconnects as
                // well, because an exception in the constructor skips the Disconnect that follows
                // it.
                ADOHelper.Connect(con);
                m_tempStep = new PL.JobStep.JobStep(con, m_JobName, m_job.JobId, string.Empty, m_NewJobStepNum, (JobStepInfo[])m_job.JobStepInfo.ToArray(typeof(JobStepInfo)), m_job.Stepdatabases, m_job.RemServers, m_job.SubSys, m_job.UsrList);
                ADOHelper.Disconnect(con);
                JobStepControl steppropertiesCtl = new JobStepControl(con, m_tempStep);
                steppropertiesCtl.SomethingChanged += new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                SqlNSADOForm dlgStepProperties = new SqlNSADOForm(steppropertiesCtl);
                pnlSteps.Cursor = Cursors.Default;
                dlgStepProperties.ShowDialog(pnlGeneral);
                steppropertiesCtl.SomethingChanged -= new JobStepControl.SomethingChangedEventHandler(m_ViewStepCtrl_SomethingChanged);
                // Unlike the operator and alert dialogs, the step dialog is disposed explicitly
                // once its handler is detached.
                dlgStepProperties.Dispose();
            }
            catch (Exception ex)
            {
                ADOHelper.Disconnect(con);
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
                ErrorLog("NewSt", ex);
            }
        }

        /// <summary>
        /// Edit step
        /// </summary>
        private void btnEditStep_Click(object sender, EventArgs e)
        {
            // Editing needs at least one step and a focused data row. The row is stored in
            // m_curStepObj before it is handed to edit_Step.
            if (m_job.StepsArray.Count > 0)
            {
                if (((GridView)grdSteps.MainView).FocusedRowHandle >= 0)
                {
                    m_curStepObj = (StepForJob)((GridView)grdSteps.MainView)
                                                   .GetRow(((GridView)grdSteps.MainView).FocusedRowHandle);
                    edit_Step(m_curStepObj);
                }
            }
        }

        /// <summary>
        /// The start-step list is rebuilt in StepsArray order as "[number]: name", so item index i
        /// matches array position i. Example: steps 1 "Backup" and 2 "Notify" give "[1]: Backup"
        /// and "[2]: Notify". The combo text is then restored from m_job.StartStep.
        /// </summary>
        private void RefreshComboStartStep()
        {
            cbxStartS.Properties.Items.Clear();
            for (int i = 0; i < m_job.StepsArray.Count; i++)
                cbxStartS.Properties.Items.Add(
                    string.Format("[{0}]: {1}", ((StepForJob)m_job.StepsArray[i]).Number,
                                  ((StepForJob)m_job.StepsArray[i]).Name));
            cbxStartS.Text = m_job.StartStep;
        }

        /// <summary>
        /// 1. Delete selected step in grdSteps
        /// 2. refresh begining step
        /// </summary>
        private void btnDeleteStep_Click(object sender, EventArgs e)
        {
            try
            {
                // After a step is removed, SetImagesToSteps runs again and the start-step list is
                // rebuilt, so the pictures and the combo match the remaining steps. Button states
                // are recomputed even when no row was focused.
                if (((GridView)grdSteps.MainView).FocusedRowHandle >= 0)
                {
                    StepForJob curStep = (StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle);
                    m_job.RemoveStep(curStep);
                    SetImagesToSteps();
                    grdSteps.RefreshDataSource();
                    RefreshComboStartStep();
                }
                m_ChangeButtonStatus();
            }
            catch (Exception ex)
            {
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Set the starting step
        /// </summary>
        private void cbxStartS_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only a change made while the combo has focus is applied, so the list rebuilds in
            // RefreshComboStartStep do not overwrite the job's start step. StartStepId is the item
            // index plus one: picking the third item gives 3. The "Start_S" entry in SaveSteps is
            // replaced with that id.
            if (cbxStartS.Focused)
            {
                m_job.StartStep = cbxStartS.Properties.Items[cbxStartS.SelectedIndex].ToString();
                m_job.StartStepId = cbxStartS.SelectedIndex + 1;
                SetImagesToSteps();
                grdSteps.RefreshDataSource();
                if (m_job.SaveSteps.Contains("Start_S")) m_job.SaveSteps.Remove("Start_S");
                m_job.SaveSteps.Add("Start_S", m_job.StartStepId);
            }
        }

        /// <summary>
        ///move selected step up
        /// </summary>
        private void btnUPS_Click(object sender, EventArgs e)
        {
            try
            {
                // A handle above 0 keeps the top row from moving up. The pictures of the two rows
                // are swapped before MoveStep, so each image stays at its grid position rather
                // than moving with the step. MovePrev then puts focus back on the moved step.
                if (((GridView)grdSteps.MainView).FocusedRowHandle > 0)
                {
                    Image SaveImage = ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle)).Picture;
                    ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle)).Picture = ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle - 1)).Picture;
                    ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle - 1)).Picture = SaveImage;

                    m_job.MoveStep((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle),
                                   (StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle - 1));
                    grdSteps.RefreshDataSource();
                    ((GridView)grdSteps.MainView).MovePrev();
                    // m_InInit is raised while the start-step list is rebuilt and the job's
                    // StartStep text is written back, and lowered afterwards.
                    m_InInit = true;
                    RefreshComboStartStep();
                    cbxStartS.Text = m_job.StartStep;
                    m_InInit = false;
                }
            }
            catch (Exception ex)
            {
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Move selected step down
        /// </summary>
        private void btnDownS_Click(object sender, EventArgs e)
        {
            try
            {
                // IsLastRow keeps the bottom row from moving down. Otherwise this is the same
                // sequence as moving up, with the next row (+1) and MoveNext.
                if (!((GridView)grdSteps.MainView).IsLastRow)
                {
                    Image SaveImage = ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle)).Picture;
                    ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle)).Picture = ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle + 1)).Picture;
                    ((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle + 1)).Picture = SaveImage;
                    m_job.MoveStep((StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle),
                                   (StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle + 1));
                    grdSteps.RefreshDataSource();
                    ((GridView)grdSteps.MainView).MoveNext();
                    // m_InInit is raised around the rebuild exactly as in the move-up handler.
                    m_InInit = true;
                    RefreshComboStartStep();
                    cbxStartS.Text = m_job.StartStep;
                    m_InInit = false;
                }
            }
            catch (Exception ex)
            {
                pnlSteps.Cursor = Cursors.Default;
                MsgBox.ShowException(pnlGeneral, ex.Message, m_JobUnitName());
            }
        }

        /// <summary>
        /// Doubleclick on grdSteps
        /// </summary>
        private void grdSteps_DoubleClick(object sender, EventArgs e)
        {
            if (m_job.StepsArray.Count > 0)
            {
                // The hit-test only checks that the double-click landed on a data row. The step
                // that opens is the focused row, which is handed to edit_Step through
                // m_curStepObj.
                m_hInfo = ((GridView)grdSteps.MainView).CalcHitInfo(grdSteps.PointToClient(new System.Drawing.Point(Control.MousePosition.X, Control.MousePosition.Y)));
                if (m_hInfo.RowHandle >= 0)
                {
                    m_curStepObj = (StepForJob)((GridView)grdSteps.MainView).GetRow(((GridView)grdSteps.MainView).FocusedRowHandle);
                    edit_Step(m_curStepObj);
                }
            }
        }

        #endregion

        #endregion
    }
}
