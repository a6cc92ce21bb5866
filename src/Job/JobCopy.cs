/*
 * Wraps a JobCopyPL object, re-raising its progress callbacks as OperationProgressArgs through the
 * Progress event and exposing its operator flags, operator names and copy options as pass-through
 * properties. Copy hands the connections, job name and operator names to that object and then
 * caches the script it built in m_Script. The option setters write to the same JobCopyPL instance
 * that Copy runs on.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Quest.JobManagement;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
	public class OperationProgressArgs:EventArgs
	{
		/// <summary>
		/// Set only by the constructor; there is no setter, so the value cannot change after the
		/// event args are created.
		/// </summary>
		private int m_prog;									// Progress value

		/// <summary>
		/// Current progress.
		/// </summary>
		public int Progress
		{
			get
			{
				return m_prog;
			}
		}

		/// <summary>
		/// Creates a new OperationProgressArgs.
		/// </summary>
		/// <param name="ProgressValue">Current progress.</param>
		public OperationProgressArgs(int ProgressValue)
		{
			this.m_prog=ProgressValue;			
		}
	}

	public class JobCopy 
	{
		/// <summary>
		/// Created in the constructor, with its progress callback wired there; every property and
		/// Copy go through this single instance.
		/// </summary>
		private JobCopyPL job;
		/// <summary>
		/// Null until Copy first stores a script; after that it holds the script from the latest
		/// call that produced one.
		/// </summary>
		private string m_Script;		
	
		#region Service Members

		/// <summary>
		/// Copies e.CurPos into new OperationProgressArgs; the null check makes progress a no-op
		/// when nothing subscribes.
		/// </summary>
		private void job_Progress(ProgBarEventArgs e) 
		{
			if(Progress != null)
				Progress (new OperationProgressArgs (e.CurPos));
		}

		# endregion
		
		public event OperationProgress Progress = null;

		public JobCopy()
		{			
			job = new JobCopyPL();
			job.Progress+=new Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs.ProgBarHandler(job_Progress);
		}


		/// <summary>
		/// Either returns true or rethrows whatever job.Copy threw, so callers detect failure
		/// through the exception, not the return value.
		/// </summary>
		public bool Copy (SqlConnection SourceSrv, SqlConnection TargetSrv, 
			string JobName, string operatorMail, string operatorPager, string operatorNetsend)
		{
			try
			{
				job.Copy(SourceSrv,TargetSrv,JobName, operatorMail, operatorPager, operatorNetsend);

				m_Script = job.Script;
				return true;
			}
			catch
			{
				// A failed copy keeps any partial script it produced; an empty one leaves m_Script
				// as it was from an earlier call.
				if (job.Script !=string.Empty)
				{
					m_Script = job.Script;
				}
				throw;
			}
		}
		#region public members
		public string Script
		{
			get
			{
				return m_Script;
			}
		}
		
		public bool MailExists
		{
			get
			{
				return job.MailExists;
			}
		}

		public bool PageExists
		{
			get
			{
				return job.PageExists;
			}
		}
	
		public bool NetSendExists
		{
			get
			{
				return job.NetSendExists;
			}
		}

		public string OperatorForMail
		{
			get
			{
				return job.OperatorForMail;
			}
		}

		public string OperatorForPager
		{
			get
			{
				return job.OperatorForPager;
			}
		}

		public string OperatorForNetsend
		{
			get
			{
				return job.OperatorForNetsend;
			}
		}

		public bool CopyNotification
		{
			get
			{
				return job.CopyNotification;
			}		
			set
			{
				job.CopyNotification = value;
			}
		}

		public bool SetCurrentUserAsJobOwner
		{
			get
			{
				return job.SetCurrentUserAsJobOwner;
			}
			set
			{
				job.SetCurrentUserAsJobOwner = value;
			}
		}

		public bool CopySchedules
		{
			get
			{
				return job.CopySchedules;
			}
			set
			{
				job.CopySchedules=value;
			}
		}

		#endregion
	}
}
