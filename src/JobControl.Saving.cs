/*
 * Moves job edits from the form into the job object, decides whether anything needs saving, and
 * runs the save and the re-read on worker threads while reporting progress to the host.
 * WriteChangesToPL fills the job's SaveGeneral and SaveNotification collections from the controls,
 * and m_NeedTOSave checks those, the other edit collections, the steps and the schedules.
 * m_SaveAndReadThread writes, saves and sets the m_SaveAndRead flag, so that OnProcessWork starts
 * m_ReadThrad to reload the job once a successful Stop is reported; m_OKThread saves and then asks
 * the host to close. Both tell the host whether the job was created, renamed or modified. Progress
 * goes through the shared ea field, and worker threads show messages by storing them in m_err_mes
 * and invoking the m_Show_ helpers through activeControl. The remaining methods validate the job,
 * warn about step cycles, unreachable steps and the last step's actions, and keep buttons, grids
 * and captions matched to the job.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.DBAdmin.Common.Sys;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Job;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement;
using Quest.JobManagement.Events;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public partial class JobControl:UserControl,IPageAbleADOControl
	{
		/// <summary>
		/// Returns true when anything differs from what was loaded: the owner text against
		/// OldOwner, any non-empty pending collection (general, alerts, notification, steps,
		/// schedule), any step whose linked properties report changes, or any schedule that is new,
		/// renamed or changed. Each check only sets the flag, so a hit does not skip the later
		/// checks; only the two loops break early.
		/// </summary>
		private bool m_NeedTOSave()
		{
			bool res = false;
			// WriteChangesToPL writes the owner directly and puts no owner key in SaveGeneral, so
			// this comparison is how an owner-only change is detected.
			if(this.cbxOwner.Text!=this.m_job.OldOwner)
			{
				res = true;
			}
			if(m_job.SaveGeneral.Count>0)
			{
				res = true;
			}
			if(m_job.SaveAlerts.Count>0)
			{
				res = true;
			}
			if(m_job.SaveNotification.Count>0)
			{
				res = true;
			}
			if(m_job.SaveSteps.Count>0)
			{
				res = true;
			}
			for(int i=0;i<m_job.StepsArray.Count;i++)
			{
				StepForJob step = (StepForJob)m_job.StepsArray[i];
				if(step.LinkToStep.IsChangesWereMade())
				{
					res = true;
					break;
				}
			}
			if(m_job.SaveSchedule.Count>0)
			{
				res =true;
			}
			for(int i=0;i<m_job.ScheduleArray.Count;i++)
			{
				ScheduleForJob schedule = (ScheduleForJob)m_job.ScheduleArray[i];
				ScheduleADOProperties scheduleProperties =  schedule.LinkToSchedule;
				if(scheduleProperties.IsNameChanged||scheduleProperties.IsNewSchedule||scheduleProperties.IsChanged)
				{
					res = true;
					break;
				}
			}
			return res;
		}

		private void btnGenShow_Click(object sender, System.EventArgs e)
		{
            // Lists the jobs of the category selected in cbxCategory, wraps each name in a
            // JobNameInCategory item and shows them in the modal m_JobInGRForm dialog, owned by
            // the General panel.
            System.Collections.ArrayList jobNames = m_job.GetJobsInCategory(this.cbxCategory.Properties.Items[this.cbxCategory.SelectedIndex].ToString());
			ArrayList jobs = new ArrayList();
			foreach(object jobName in jobNames)
			{
                Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.JobNameInCategory jnic =new Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.JobNameInCategory();
                jnic.Name =jobName.ToString();
                jobs.Add(jnic);
			}
			this.m_JobInGRForm.LoadData(this.cbxCategory.Properties.Items[this.cbxCategory.SelectedIndex].ToString(), jobs);
		    this.m_JobInGRForm.ShowDialog(this.pnlGeneral);
		}

		/// <summary>
		/// Forwards progress to the host. A successful Stop while m_SaveAndRead is set marks the
		/// end of a save, so the flag is cleared and a reload starts on a new thread. Nothing is
		/// forwarded and no reload starts when m_ProgressHandler has no handler.
		/// </summary>
		private void OnProcessWork(ProgressEventArgs e)
		{
			if(m_ProgressHandler!=null)
			{
				m_ProgressHandler(e);
				if(e.Action==ProcessAction.Stop&&e.StopSuccess&&m_SaveAndRead)
				{
					// Clearing the flag first keeps the Stop that m_ReadThrad later reports from
					// starting yet another reload.
					m_SaveAndRead = false;
					// The shared ea is replaced by a Start event for the read; the recursive call
					// below is not a Stop, so it only forwards.
					ea = new ProgressEventArgs(ProcessAction.Start,Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.Resource.Utils.GetResString("msgRead"),false, new System.TimeSpan(0,0,3));
					ea.Progress = 0 ;
					OnProcessWork(ea);
					this.m_SaveThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.m_ReadThrad));
					this.m_SaveThread.Start();
				}
				else if(e.Action==ProcessAction.Stop&&!e.StopSuccess&&m_SaveAndRead)
				{
					// A failed save also ends the save-and-read cycle. For example, a SaveChanges
					// exception in m_SaveAndReadThread arrives here with the flag still set, and
					// clearing it means no reload follows.
					m_SaveAndRead=false;
				}
			}
		}
		private void m_job_ProgressBarMoving(Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.ProgBarEventArgs e)
		{
			// Forwards the job's progress position through the same ea instance that the save and
			// read threads use, switching its Action to SetProgress.
			this.ea.Progress = e.CurPos;
			this.ea.Action = ProcessAction.SetProgress;
			OnProcessWork(ea);
		}

		private void WriteChangesToPL()
		{
			// Both collections are rebuilt from scratch on every call, so repeated saves carry no
			// stale keys; SaveAlerts, SaveSteps and SaveSchedule are not touched here.
			this.m_job.SaveNotification.Clear();
			this.m_job.SaveGeneral.Clear();
			
			this.m_job.Owner = this.cbxOwner.Text;
			// Only fields whose control differs from the loaded value get a key: E for chbEnabled,
			// D for memDiscr, N for txtName, C for cbxCategory.
			if(this.chbEnabled.Checked!=this.m_job.Enabled)
			{
				this.m_job.SaveGeneral.Add("E",this.chbEnabled.Checked);
			}
			if(this.memDiscr.Text!=this.m_job.Discr)
			{
				this.m_job.SaveGeneral.Add("D",this.memDiscr.Text);
    		}
			if(this.txtName.Text!=this.m_job.Name)
			{
				this.m_job.SaveGeneral.Add("N",this.txtName.Text);
			}

			if(this.cbxCategory.Text!=this.m_job.Category)
			{
				this.m_job.SaveGeneral.Add("C",this.cbxCategory.Text);
			}

			// For each channel, a checked box records only the operator and action values that
			// changed, and an empty operator combo records nothing. An unchecked box records the
			// operator key with an empty string only when the job currently has a value; for
			// example, unchecking email on a job whose EmailString is set adds EO with an empty
			// string and no EA.
			if(this.chbEmail.Checked)
			{
				if(this.cbxMail.Text!=string.Empty)
				{
					if(this.m_job.EMailOperatorNme!=this.cbxMail.Text)
					{
					   this.m_job.SaveNotification.Add("EO",this.cbxMail.Text);
					}
					if(this.m_job.EmailString!=this.cbxMailAct.Text)
					{
						this.m_job.SaveNotification.Add("EA",this.cbxMailAct.Text);
					}
				}

			}
			else
			{
				if(this.m_job.EmailString!=null)
				{
					this.m_job.SaveNotification.Add("EO",string.Empty);
				}
			}
			if(this.chbPage.Checked)
			{
				if(this.cbxPage.Text!=string.Empty)
				{
					if(this.m_job.PageOperatorName!=this.cbxPage.Text)
					{
						this.m_job.SaveNotification.Add("PO",this.cbxPage.Text);
					}
					if(this.m_job.PageString!=this.cbxPageAct.Text)
					{
						this.m_job.SaveNotification.Add("PA",this.cbxPageAct.Text);
					}
				}
			}
			else
			{
				if(this.m_job.PageString!=null)
				{
					this.m_job.SaveNotification.Add("PO",string.Empty);
				}
			}
			//net
			if(this.chbNet.Checked)
			{
				if(this.cbxNet.Text!=string.Empty)
				{
					if(this.m_job.NetOperatorName!=this.cbxNet.Text)
					{
						this.m_job.SaveNotification.Add("NO",cbxNet.Text);
					}
					if(this.m_job.NetString!=this.cbxNetAct.Text)
					{
						this.m_job.SaveNotification.Add("NA",this.cbxNetAct.Text);
					}
				}
			}
			else
			{
				if(this.m_job.NetString!=null)
				{
					this.m_job.SaveNotification.Add("NO",string.Empty);
				}
			}
			// Log and D have no operator, so only the action text is compared; this D key lives in
			// SaveNotification and is separate from the D key in SaveGeneral.
			if(this.chbLog.Checked)
			{
				if(this.m_job.LogString!=this.cbxLogAct.Text)
				{
					this.m_job.SaveNotification.Add("L",this.cbxLogAct.Text);
				}
			}
			else
			{
				if(this.m_job.LogString!=null)
				{
					this.m_job.SaveNotification.Add("L",string.Empty);
				}
			}
			if(this.chDelJob.Checked)
			{
				if(this.m_job.DelJobString!=this.cbxDelJobAct.Text)
				{
					this.m_job.SaveNotification.Add("D",this.cbxDelJobAct.Text);
				}
			}
			else
			{
				if(this.m_job.DelJobString!=null)
				{
					this.m_job.SaveNotification.Add("D",string.Empty);
				}
			}
		}
		/// <summary>
		/// Builds the caption used for message boxes: the NewJob text for a new job, otherwise the
		/// JobProp text, a dash and the job name, falling back to m_JobName when m_job.Name is null
		/// or empty. For a job named Backup the result is the JobProp text followed by " - Backup".
		/// </summary>
		private string m_JobUnitName()
		{
			if(this.m_IsNewJob)
			{
				return GetResString("NewJob");
			}
			else
			{
				if(m_job.Name!=null&&m_job.Name!=string.Empty)
				{
					return GetResString("JobProp")+" - "+m_job.Name;
				}
				else
				{
					return GetResString("JobProp")+" - "+m_JobName;
				}
			}
		}
		
		/// <summary>
		/// Shows the error for a code from m_CheckErrors, switches the host to the page holding the
		/// problem (0 for the name, 1 for steps) and focuses the control used to fix it; any other
		/// value, including null, does nothing.
		/// </summary>
		private void m_ShowError(string err)
		{
			if(err=="name")
			{
                Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowErrorModal(GetResString("ErrName"),m_JobUnitName());
                m_SelectPageHandler.Invoke(new SelectPageEventArgs(0));
				txtName.Focus();
			}
			if(err=="step")
			{
                Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowErrorModal(GetResString("ErrStep"),m_JobUnitName());
                m_SelectPageHandler.Invoke(new SelectPageEventArgs(1));
				btnNewStep.Focus();
			}
		}
		/// <summary>
		/// Returns "name" when the name is blank after trimming, else "step" when the job has no
		/// steps, else null. Only the first problem is reported: a blank name with zero steps
		/// yields "name".
		/// </summary>
		private string m_CheckErrors()
		{
			string res = null;
			if(this.txtName.Text.Trim()==string.Empty)
			{
				res = "name";
			}

			if(res==null)
			{
				if(m_job.StepsArray.Count==0)
				{
					res = "step";
				}
			}
			return res;
		}

		/// <summary>
		/// Loads the notification checkboxes and combos from the job. For an existing job each
		/// channel is checked exactly when its string is non-null; a new job starts with only the
		/// log box checked.
		/// </summary>
		private void m_Check_Notification()
		{
			if(!m_IsNewJob)
			{
				if(m_job.EmailString!=null)
				{
					this.chbEmail.Checked = true;
					this.cbxMailAct.Text  = m_job.EmailString;
					this.cbxMail.Text     = m_job.EMailOperatorNme;
				}
				else
				{
					this.cbxMail.Text = string.Empty;
					this.chbEmail.Checked = false;
				}
				if(m_job.PageString!=null)
				{
					this.chbPage.Checked = true;
					this.cbxPageAct.Text  = m_job.PageString;
					this.cbxPage.Text     = m_job.PageOperatorName;
				}
				else
				{
					this.cbxPage.Text = string.Empty;
					this.chbPage.Checked = false;
				}
				if(m_job.NetString!=null)
				{
					this.chbNet.Checked = true;
					this.cbxNetAct.Text  = m_job.NetString;
					this.cbxNet.Text     = m_job.NetOperatorName;
				}
				else
				{
					this.cbxNet.Text = string.Empty;
					this.chbNet.Checked = false;
				}
				if(m_job.DelJobString!=null)
				{
					this.chDelJob.Checked = true;
					this.cbxDelJobAct.Text = m_job.DelJobString;

				}
				else
				{
					this.chDelJob.Checked = false;
				}
				if(m_job.LogString!=null)
				{
					this.chbLog.Checked  = true;
					this.cbxLogAct.Text   = m_job.LogString;
				}
				else
				{
					this.chbLog.Checked = false;
				}
			}
			else
			{
				this.chbEmail.Checked = false;
				this.chbNet.Checked = false;
				this.chbPage.Checked = false;
				this.chbLog.Checked = true;
				this.chDelJob.Checked = false;
			}
			// Leaves no pending notification edits after loading, so m_NeedTOSave does not count
			// the load as a change.
			this.m_job.SaveNotification.Clear();
		}
		/// <summary>
		/// Returns true when FindWarnings reports nothing. Otherwise it builds one message from the
		/// cycle list, the unreachable-step table and the checks on the last step's success and
		/// failure actions, then asks the user to confirm; Yes calls SetLastStepTypeQuit and
		/// returns true, and No returns false so the caller can stop.
		/// </summary>
		private bool m_Check_Warnings()
		{
			bool res = m_job.FindWarnings();
			if(!res)
			{
				string mess = string.Empty;
				if(m_job.WarCycles.Count>0)
				{
                    mess = mess + GetResString("War") + " ";
					mess = mess + GetResString("Circ_1") + "\r\n";

					// Each cycle entry is written in both directions: from the first step to the
					// second, and from the second back to the first.
					for(int i=0;i<m_job.WarCycles.Count;i++)
					{
						mess = mess + GetResString("Circ_st")+" '";
						mess = mess +"[" + ((ErrorForJob)m_job.WarCycles[i]).FirstStepId +"] "+ ((ErrorForJob)m_job.WarCycles[i]).FistStepName+"' ";
						mess = mess + GetResString("Circ_to") + " '";
						mess = mess +"[" + ((ErrorForJob)m_job.WarCycles[i]).SecondStepId +"] "+ ((ErrorForJob)m_job.WarCycles[i]).SecondStepName+"', \r\n";
						mess = mess + GetResString("Circ_and")+" '";
						mess = mess +"[" + ((ErrorForJob)m_job.WarCycles[i]).SecondStepId +"] "+ ((ErrorForJob)m_job.WarCycles[i]).SecondStepName+"' \r\n";
						mess = mess + GetResString("Circ_back")+" '";
						mess = mess +"[" + ((ErrorForJob)m_job.WarCycles[i]).FirstStepId +"] "+ ((ErrorForJob)m_job.WarCycles[i]).FistStepName+"'.\r\n";
					}
				}
				if(m_job.WarUnreachSteps.Count>0)
				{
					mess = mess + "\r\n";

					mess = mess + GetResString("War") + " ";
					mess = mess + GetResString("UnReach_1")+"\r\n";
					mess = mess + GetResString("UnReach_2")+"\r\n";

					// Each WarUnreachSteps entry is listed as its key in brackets followed by its
					// value's text.
					foreach(int i in m_job.WarUnreachSteps.Keys)
					{
						mess = mess  +"[" + i +"] "+ m_job.WarUnreachSteps[i].ToString()+"\r\n";
					}
				}
				// The last-step notes are added only when the table has no key equal to the step
				// count; with three steps, a key of 3 suppresses them. When both actions fail
				// there is one combined note, otherwise there is a separate note for each failing
				// action.
				if(!m_job.WarUnreachSteps.Contains(m_job.StepsArray.Count))
				{
					if(!m_job.FailActionLastStepOK()&&!m_job.SuccActionLastStepOK())
					{
						mess = mess + "\r\n";

						mess = mess +GetResString("Note")+" ";
						mess = mess + GetResString("Last_1") +" ";
						mess = mess + GetResString("Last_Succ")+"\n\r";
						mess = mess + GetResString("Last_and")+" ";
						mess = mess + GetResString("Last_Fail")+", ";
						mess = mess + GetResString("Last_from") +" \r\n";
					}
					else
					{
						if(!m_job.FailActionLastStepOK())
						{
							mess = mess + "\n\r";

							mess = mess + GetResString("Note")+" ";
							mess = mess + GetResString("Last_1") +" ";
							mess = mess + GetResString("Last_Fail")+", \r\n";
							mess = mess + GetResString("Last_from") +" \r\n";
						}
						if(!m_job.SuccActionLastStepOK())
						{
							mess = mess + "\n\r";

							mess = mess + GetResString("Note")+" ";
							mess = mess + GetResString("Last_1") +" ";
							mess = mess + GetResString("Last_Succ")+", \r\n";
							mess = mess + GetResString("Last_from") +" \r\n";
						}
					}
				}
				mess = mess+"\n\r";
				mess = mess +this.GetResString("RUSure");
				if(MsgBox.ShowQuestionYesNo(mess,m_JobUnitName())==DialogResult.Yes)
				{
					m_job.SetLastStepTypeQuit();
					return true;
				}
				else
				{
					return false;
				}
			}
			return res;
		}
		/// <summary>
		/// Saves only when m_NeedTOSave finds changes, then reports Create, Rename or Modify to the
		/// host and raises m_WantToQuitHandler. It does not call WriteChangesToPL, so the edit
		/// collections must already hold the form's changes. m_SaveAndRead is not set, so the Stop
		/// it reports ends progress without a reload; when nothing changed, no Stop is reported
		/// here.
		/// </summary>
		private void m_OKThread()
		{
			try
			{
				if(m_NeedTOSave())
				{
					m_job.SaveChanges(con,m_IsNewJob);
					ea.Action = ProcessAction.Stop;
					ea.StopSuccess = true;
					OnProcessWork(ea);				
				}
                Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.LoggerWriteCloseComponentString(Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.JobUnitName);
				// The host gets Create for a new job, Rename with the old name when the name
				// changed, and Modify otherwise. m_WantToQuitHandler is raised only after that event.
				if(!m_IsNewJob)
				{
					if(m_oldJobName!=txtName.Text)
					{
						ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Rename, SQLServerObjects.Job, txtName.Text);
						e.OldName = m_oldJobName;
						m_SomeActionHandler(this,e);
					}
					else
					{
						ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Modify, SQLServerObjects.Job, txtName.Text);
						m_SomeActionHandler(this,e);
					}
				}
				else
				{
					ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Create, SQLServerObjects.Job, txtName.Text);
					m_SomeActionHandler(this,e);
				}
                Settings.LoggerWriteCloseComponentString(Settings.JobProperties);
				m_WantToQuitHandler(this,new System.EventArgs());
			}
			catch(ThreadAbortException er)
			{
				// An abort is reported as Abort rather than Stop, and its message is shown on the
				// UI thread through activeControl when this runs on a worker.
				ea.Action = ProcessAction.Abort;
				ea.StopSuccess = false;
				ea.StopQuestion = er.Message;
				OnProcessWork(ea);
                m_err_mes = Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.Resource.Utils.GetResString("msgAborted");
				if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_Info_thread));
				}
				else
				{
					m_Show_Info_thread();
				}
        	}
			catch(Exception er)
			{
				// Any other failure reports an unsuccessful Stop and shows the exception text; the
				// quit handler is skipped, so the form stays open.
				ea.Action = ProcessAction.Stop;
				ea.StopSuccess = false;
				OnProcessWork(ea);
				this.m_err_mes = er.Message;
			if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_ER_from_tread));
				}
				else
				{
					m_Show_ER_from_tread();
				}
			}
		}
		/// <summary>
		/// Reloads the job after a save and refreshes buttons and caption. The read sets the caption
		/// (a new job keeps its New Job caption); the form takes it after Stop has been reported.
		/// The reload after a save starts on its own thread and is handed to the UI thread, since
		/// the read fills the controls.
		/// </summary>
		private void m_ReadThrad()
		{
			// On a worker thread the method re-enters itself on the UI thread and the worker
			// returns, so everything below runs on the UI thread and the later InvokeRequired
			// checks take the direct branch.
			if(this.activeControl.InvokeRequired)
			{
				this.activeControl.Invoke(new ThreadStart(m_ReadThrad));
				return;
			}
			try
			{
				if(m_IsNewJob)
				{
					PLReadNewJobProperties();
				}
				else
				{
					this.PLReadProperties();
				}
				m_ChangeButtonStatus();
				// m_SaveAndRead was cleared before this read began, so this Stop only ends
				// progress and does not start another reload.
				ea.Action = ProcessAction.Stop;
				ea.StopSuccess = true;
				OnProcessWork(ea);
				m_RenameFormHandler(this,new System.EventArgs());
				if(m_job.Chsteps_names!=string.Empty)
				{
					this.m_err_mes = GetResString("msgChSTDB1")+m_job.Chsteps_names+" "+GetResString("msgChSTDB2")+"\r\n"+GetResString("msgChSTDB3");
					if(this.activeControl.InvokeRequired)
					{
						this.activeControl.Invoke(new ThreadStart(m_Show_Info_thread));
					}
					else
					{
						m_Show_Info_thread();
					}
				}
				// Reached only when the read succeeded; on failure m_Refreshing keeps its value.
				this.m_Refreshing = false;
			}
			catch(ThreadAbortException er)
			{
				ea.Action = ProcessAction.Abort;
				ea.StopSuccess = false;
				ea.StopQuestion = er.Message;
				OnProcessWork(ea);
                m_err_mes = Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.Resource.Utils.GetResString("msgAborted");
				if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_Info_thread));
				}
				else
				{
					m_Show_Info_thread();
				}
			}
			catch(Exception er)
			{
				 ea.Action = ProcessAction.Stop;
				ea.StopSuccess = false;
				OnProcessWork(ea);
				// During a refresh the failure is rethrown to the caller with its original stack,
				// after the Stop has been reported, instead of being shown here.
				if(this.m_Refreshing)
				{
					throw;
				}
				this.m_err_mes = er.Message;
				if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_ER_from_tread));
				}
				else
				{
					m_Show_ER_from_tread();
				}
				m_InInit = true;
				m_InInit = false;
			}
		}

		/// <summary>
		/// Writes the controls into the job, saves if anything changed, reports Stop and then tells
		/// the host what happened to the job. Setting m_SaveAndRead before SaveChanges is what
		/// makes the Stop below start m_ReadThrad in OnProcessWork; when nothing needs saving the
		/// flag stays false and the Stop only ends progress.
		/// </summary>
		private void m_SaveAndReadThread()
		{
			
			try
			{
				WriteChangesToPL();
				if(m_NeedTOSave())
				{
					this.m_SaveAndRead = true;
					m_job.SaveChanges(con,m_IsNewJob);
				}
				// Reported even when nothing was saved, so the host's progress display closes
				// after every normal run of this method.
				ea.Action = ProcessAction.Stop;
				ea.StopSuccess = true;
				OnProcessWork(ea);
				// The host gets Create for a new job, Rename with the old name when the name
				// changed, and Modify otherwise, as after OK.
				if(m_IsNewJob)
				{
					ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Create, SQLServerObjects.Job, txtName.Text);
					m_SomeActionHandler(this,e);
				}
				else if(m_oldJobName!=txtName.Text)
				{
					ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Rename, SQLServerObjects.Job, txtName.Text);
					e.OldName = m_oldJobName;
					m_SomeActionHandler(this,e);
				}
				else
				{
					ActionEventArgs e = new ActionEventArgs(SQLServerObjectAction.Modify, SQLServerObjects.Job, txtName.Text);
					m_SomeActionHandler(this,e);
				}
		    }
			catch(ThreadAbortException er)
			{
				ea.Action = ProcessAction.Abort;
				ea.StopSuccess = false;
				ea.StopQuestion = er.Message;
				OnProcessWork(ea);
                m_err_mes = Quest.DBAdmin.MsSql.SqlNsJM.UI.Settings.Resource.Utils.GetResString("msgAborted");
				if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_Info_thread));
				}
				else
				{
					m_Show_Info_thread();
				}

			}
			catch(Exception er)
			{
				// If SaveChanges threw, m_SaveAndRead is still set; this unsuccessful Stop makes
				// OnProcessWork clear it, so no reload follows the failure.
				ea.Action = ProcessAction.Stop;
				ea.StopSuccess = false;
				OnProcessWork(ea);
				this.m_err_mes = er.Message;
				if(this.activeControl.InvokeRequired)
				{
					this.activeControl.Invoke(new ThreadStart(m_Show_ER_from_tread));
				}
				else
				{
					m_Show_ER_from_tread();
				}
			}
		}

		/// <summary>
		/// Mirrors the History panel's enabled state onto the styling of treeHistory.
		/// </summary>
		private void pnlHistory_EnabledChanged(object sender, System.EventArgs e)
		{
			StyleFormatter.TreeEnable(treeHistory,pnlHistory.Enabled);
		}

		/// <summary>
		/// Step buttons and cbxStartS need at least one step, schedule edit and delete need a
		/// schedule, and alert edit and delete need an alert; with zero items they are disabled.
		/// Buttons for adding items are not touched here.
		/// </summary>
		private void m_ChangeButtonStatus()
		{
			if(m_job.StepsArray.Count<1)
			{
				this.btnInsertStep.Enabled = false;
				this.btnEditStep.Enabled = false;
				this.btnDeleteStep.Enabled = false;
				this.btnUPS.Enabled = false;
              	this.btnDownS.Enabled = false;
				this.cbxStartS.Enabled = false;
			}
			else
			{
				this.btnInsertStep.Enabled = true;
				this.btnEditStep.Enabled = true;
				this.btnDeleteStep.Enabled = true;
				this.btnUPS.Enabled = true;
				this.btnDownS.Enabled = true;
				this.cbxStartS.Enabled = true;
			}
			if(m_job.ScheduleArray.Count<1)
			{
				this.btnEditSch.Enabled = false;
				this.btnDeleteSch.Enabled = false;
			}
			else
			{
				this.btnEditSch.Enabled = true;
				this.btnDeleteSch.Enabled = true;
			}
			if(m_job.AlertsArray.Count<1)
			{
				this.btnAlertEdit.Enabled = false;
				this.btnAlertDelete.Enabled = false;
			}
			else
			{
				this.btnAlertEdit.Enabled = true;
				this.btnAlertDelete.Enabled = true;
			}
		}

		/// <summary>
		/// Keeps the alerts, schedules and steps grids styled to match whether the General panel is
		/// enabled.
		/// </summary>
		private void pnlGeneral_EnabledChanged(object sender, System.EventArgs e)
		{
			if(this.pnlGeneral.Enabled)
			{
				StyleFormatter.Enable(this.grdAlerts);
				StyleFormatter.Enable(this.grdSch);
				StyleFormatter.Enable(this.grdSteps);
			}
			else
			{
				StyleFormatter.Disable(this.grdAlerts);
				StyleFormatter.Disable(this.grdSch);
				StyleFormatter.Disable(this.grdSteps);
			}
		}

		/// <summary>
		/// Warns once about the steps named in Chsteps_names when the General panel is entered. The
		/// first-time flag is cleared only when a warning is shown, so with no names the check
		/// repeats on later entries.
		/// </summary>
		private void pnlGeneral_Enter(object sender, System.EventArgs e)
		{
			if(m_firstTimeEnter)
			{
				if(m_job.Chsteps_names!=string.Empty)
				{
					m_firstTimeEnter = false;
					string mess = GetResString("msgChSTDB1")+m_job.Chsteps_names+" "+GetResString("msgChSTDB2")+"\r\n"+GetResString("msgChSTDB3");
                    MsgBox.WarningOk(this.pnlGeneral,mess,this.m_JobUnitName());
                }
			}
		
		}
		
		/// <summary>
		/// These helpers show m_err_mes with the job caption over activeControl; worker threads set
		/// m_err_mes first and invoke them through activeControl so that the dialog opens on the UI
		/// thread.
		/// </summary>
		private void m_Show_ER_from_tread()
		{
			MsgBox.ShowException(activeControl,m_err_mes,m_JobUnitName());
		}
		private void m_Show_Info_thread()
		{
			 MsgBox.ShowInformationOk(activeControl,m_err_mes,this.m_JobUnitName());
		}
		private void m_Show_War_from_thread()
		{
			MsgBox.WarningOk(this.activeControl,m_err_mes,this.m_JobUnitName());
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The designer components are released only on explicit disposal; the base class
			// disposal runs in both cases.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

	}
}
