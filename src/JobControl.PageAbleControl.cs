/*
 * Implements the page-able properties interfaces for the job editor: script generation, OK, Cancel
 * and Refresh handlers, page-change handling that picks a help topic, and custom event accessors
 * that store subscribers in delegate fields. Work is reported through OnProcessWork using the
 * shared ea field, first with Action Start and later with Stop and StopSuccess. Saving runs on
 * m_SaveThread, which the Stop, Suspend and Resume handlers act on while it is alive. A static
 * ShowHelp flag, shared by every instance, decides whether Help is offered.
 */
using System;
using System.ComponentModel;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Threading;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Quest.JobManagement;
using Quest.JobManagement.Events;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Job;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public partial class JobControl : System.Windows.Forms.UserControl, IPageAbleADOControl, IPageAbleControlBase, IDisposable
	{

        #region Push API
        #region GenerarteScript()
        /// <summary>
        /// Returns the script on success, null when the input is valid but nothing needs saving,
        /// and string.Empty when validation fails or an exception is caught; SilentMode only
        /// controls whether the validation message is shown.
        /// </summary>
        public string GenerateScript( bool SilentMode)
        {
            try
            {
                string check = m_CheckErrors();
                if(!SilentMode)
                    m_ShowError(check);
                if(check == null)
                {
                    WriteChangesToPL();
                    if(m_NeedTOSave())
                    {
                        // Kept in the ea field so the catch block can send Stop on the same args
                        // after a failure in GenerateScript.
                        ea = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgScript"),false, new TimeSpan(0, 0, 3));
                        ea.Progress=0;
                        OnProcessWork(ea);	

                        string retValue = m_job.GenerateScript(m_IsNewJob);
                        ea.Action=ProcessAction.Stop;
                        ea.StopSuccess=true;
                        OnProcessWork(ea);			
                        return retValue;
                    }
                    return null;
                }
                else
                    return string.Empty;
            }
            catch(Exception error)
            {
                MsgBox.ShowException(pnlGeneral, error.Message, m_JobUnitName());
                // Marks the running operation as stopped and unsuccessful so the host ends its
                // progress display.
                ea.Action=ProcessAction.Stop;
                ea.StopSuccess=false;
                OnProcessWork(ea);
                return string.Empty;
            }	
        }
        #endregion
        #region GetButtonStatus()
        /// <summary>
        /// Evaluates the state of the command buttons in the button toolbar of the 
        /// main form.
        /// </summary>
        /// <returns>The command buttons to show.</returns>
        public ToolBarButtons GetButtonStatus()
        {
            // Help is added only while ShowHelp is true; for example, with ShowHelp false the
            // result is Refresh | Script.
            return ShowHelp ? ToolBarButtons.Refresh | ToolBarButtons.Script | ToolBarButtons.Help : ToolBarButtons.Refresh | ToolBarButtons.Script; 
        }
        #endregion
        #endregion

        #region Push API

		public PropertiesControlPage[] Pages 
		{
			get 
			{
				return m_pages;
			}
		}

		public string Caption 
		{
			get 
			{
				return m_Caption;
			}
		}		
		/// <summary>
		/// returns The Control's Panel
		/// </summary>
		public Panel ControlPanel
		{
			get 
			{
				return null;		
			}
		}		
		
		public HelpTopics HelpTopic
		{
			get 
			{
				return m_Helptop;
			}
		}
		
		public void OKHandler(object sender, EventArgs e) 
		{
			try 
			{
				string error = null;
				error = m_CheckErrors();
				if(error == null) 
				{
					// A false result from the warning check ends the handler without saving and
					// without raising WantToQuit.
					if( m_Check_Warnings())
					{
						WriteChangesToPL();
						if(m_NeedTOSave()) 
						{
                            ea = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgSave"), true, new TimeSpan(0, 0, 3));
							ea.Progress=0;			
							OnProcessWork(ea);		
							// The save runs on its own thread so this handler returns at once; the
							// Thread is kept in m_SaveThread for StopHandler,
							// SuspendProcessHandler and ResumeProcessHandler.
							m_SaveThread = new Thread(new ThreadStart(m_OKThread));
							m_SaveThread.Start();
						}
						else
						{
							// With nothing to save, the close is logged and WantToQuit is raised
							// here directly.
							Settings.LoggerWriteCloseComponentString(Settings.JobProperties);
							m_WantToQuitHandler(this, new EventArgs());
						}
					}
				}
				else
				{
					m_ShowError(error);
				}			
			}
			catch(Exception error) 
			{
				MsgBox.ShowException(pnlGeneral, error.Message, m_JobUnitName());
			}		
		}
		
		public void CancelHandler(object sender, EventArgs e) 
		{
			Settings.LoggerWriteCloseComponentString(Settings.JobProperties);
		}
		
		public void RefreshHandler(object sender, EventArgs e) 
		{
            ea = new ProgressEventArgs(ProcessAction.Start, Settings.Resource.Utils.GetResString("msgRefresh"), false, new TimeSpan(0, 0, 3));
			ea.Progress=0;			
			ea.Action=ProcessAction.Start;
			OnProcessWork(ea);

			// Set before m_ReadThrad, which is called directly on the calling thread rather than
			// on a new one.
			m_Refreshing = true;
			m_ReadThrad();
		}
		
		public void StopHandler(object sender, EventArgs e) 
		{
			// Once the save thread has finished, IsAlive is false and Stop does nothing.
			if(m_SaveThread.IsAlive) 
			{
				// A suspended thread is resumed first because it cannot be aborted until it runs
				// again; one blocked in a server call is only SuspendRequested. Resume throws on a
				// thread that is not suspended.
				if((m_SaveThread.ThreadState & (ThreadState.Suspended | ThreadState.SuspendRequested)) != 0)
					m_SaveThread.Resume();
				// Abort raises ThreadAbortException on the save thread.
				m_SaveThread.Abort();
			}			
		}
		/// <summary>
		/// Paired with SuspendProcessHandler so the host can pause and continue a running save;
		/// both act only while the thread is alive.
		/// </summary>
		public void ResumeProcessHandler(object sender, EventArgs e)
		{
			if(m_SaveThread.IsAlive) 
			{
				m_SaveThread.Resume();
			}
		}
		public void SuspendProcessHandler(object sender, EventArgs e)
		{			
			if(m_SaveThread.IsAlive) 
			{
				m_SaveThread.Suspend();
			}
		}		
			
		/// event delegate the will be called before the page indicate by the pagenumber.
		public void BeforePageChangedHandler(object sender, PageChangesEventArgs e)
		{
			// Records the wanted page's container as the active control before the help topic is
			// chosen.
			if(e.WantedPageNumber <= Pages.Length)
				activeControl = Pages[e.WantedPageNumber].Container;
			// Cleared on the first page change, so the flag is true only until then.
			if (m_firsTimeLoad) m_firsTimeLoad = false;

			// Maps page index to help topic; an index outside 0 to 5 leaves m_Helptop as it was,
			// and HelpTopic returns that value.
			switch(e.WantedPageNumber)
			{
				case 0: //General
					m_Helptop = Utils.HelpTopics.JobProperties_General;					
					break;
                
                case 1: // Steps
                    m_Helptop = Utils.HelpTopics.JobProperties_Steps;					
                    break;
				case 2:	// Scheduling
                    m_Helptop = Utils.HelpTopics.JobProperties_Schedules;					
					break;
				case 3: // Alerts
                    m_Helptop = Utils.HelpTopics.JobProperties_Alerts;					
					break;
				case 4:
                    m_Helptop = Utils.HelpTopics.JobProperties_Notification;					
					break;
				case 5: // History
                    m_Helptop = Utils.HelpTopics.JobProperties_History;					
					break;
			}
		}

		public void AfterPageChangedHandler(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Delegate called when database has been changed through the ServerTree,
		/// without necessarily going through [Tools->Options]
		/// </summary>
		public void ChangeDatabase(object sender, string NewDatabase)
		{
		}

		/// <summary>
		/// These events are stored in the delegate fields declared in JobControl.cs; WantToQuit uses
		/// m_WantToQuitHandler and ProcessWork uses m_ProgressHandler.
		/// </summary>
		public event SelectPageEventHandler ChangeSelectedPage
		{
			add { m_SelectPageHandler += value; }
			remove { m_SelectPageHandler -= value; }
		}
		public event SelectPageEventHandler DisablePage
		{
			add { m_DisablePageHandler += value; }
			remove { m_DisablePageHandler -= value; }
		}
		public event SelectPageEventHandler EnablePage
		{
			add { m_EnablePageHandler += value; }
			remove { m_EnablePageHandler -= value; }
		}
		public event EventHandler RenameForm
		{
			add { m_RenameFormHandler += value; }
			remove { m_RenameFormHandler -= value; }
		}
		public event EventHandler WantToQuit
		{
			add { m_WantToQuitHandler += value; }
			remove { m_WantToQuitHandler -= value; }
		}
		public event ProcessEventHandler ProcessWork
		{
			add { m_ProgressHandler += value; }
			remove { m_ProgressHandler -= value; }
		}
		public event ButtonStatusEventHandler ChangeButtonStatus
		{
			add { m_ButtonStatusHandler += value; }
			remove { m_ButtonStatusHandler -= value; }
		}
		public event Quest.JobManagement.Events.SomeActionHandler SomeActionHappened
		{
			add { m_SomeActionHandler += value; }
			remove { m_SomeActionHandler -= value; }
		}


		/// <summary>
		/// Raises DisablePage only when a subscriber exists; unlike OnEnablePage it is public, so
		/// callers outside the control can disable a page.
		/// </summary>
		public void OnDisablePage(SelectPageEventArgs e) 
		{
			if (m_DisablePageHandler !=null)
				m_DisablePageHandler(e);
		}
	
		private void OnEnablePage(SelectPageEventArgs e) 
		{
			if (m_EnablePageHandler !=null)
				m_EnablePageHandler(e);
		}



		#endregion

        #region IPageAbleADOControl Members

        public bool IsHelpAvailable
		{
			get { return ShowHelp;}
		}
        #endregion        

        #region IDisposable Members

        /// <summary>
        /// The explicit interface implementation forwards to the control's own Dispose.
        /// </summary>
        void IDisposable.Dispose()
        {
            Dispose();
        }

        #endregion

        #region Extended API
        #region Private declarations
        /// <summary>
        /// Static, so one value applies to every JobControl; GetButtonStatus and IsHelpAvailable
        /// both read it through ShowHelp.
        /// </summary>
        private static bool showHelp = true;
		/// <summary>
		/// Numbers the step actions Edit 0, New 1 and Insert 2.
		/// </summary>
		private enum JobStepActionEnum { Edit =0, New=1, Insert=2}; //the action done with steps
		#endregion
		#region Public methods

		public SqlConnection Connection
		{
			get{return this.con;}
		}
		#endregion
        #region ShowHelp
        public static bool ShowHelp
        {
            get { return showHelp; }
            set { JobControl.showHelp = value; }
        }
        #endregion
        #endregion
    }
}
