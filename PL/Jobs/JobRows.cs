using System;
using System.Drawing;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.ScheduleProperties;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Jobs
{
	/// <summary>
	/// The outcome of a job or step run, as msdb's run_status (Unknown is last_run_outcome 5).
	/// </summary>
	public enum JOBOUTCOME_TYPE
	{
		Failed = 0,
		Succeeded = 1,
		Retry = 2,
		Cancelled = 3,
		InProgress = 4,
		Unknown = 5
	}

	public delegate void ProgBarHandler(ProgBarEventArgs e);

	/// <summary>
	/// Progress of a save or copy, in percent.
	/// </summary>
	public class ProgBarEventArgs : EventArgs
	{
		private int m_curPos;

		public ProgBarEventArgs(int curPos)
		{
			m_curPos = curPos;
		}

		public int CurPos
		{
			get { return m_curPos; }
		}
	}

	/// <summary>
	/// A row of the job dialog's step grid: the step at position Number, shown from its PL step.
	/// </summary>
	public class StepForJob
	{
		private JobStep.JobStep m_step;
		private int m_number;

		/// <summary>The step_id the step has on the server, 0 for a step not saved yet.</summary>
		internal int LoadedId;

		internal StepForJob(JobStep.JobStep step, int number)
		{
			m_step = step;
			Number = number;
		}

		/// <summary>The position in the job, which is also the step's ID.</summary>
		public int Number
		{
			get { return m_number; }
			internal set { m_number = value; m_step.ID = value; }
		}

		public string Name
		{
			get { return m_step.Name; }
		}

		public string Type
		{
			get { return new SubSystemInfo(m_step.Type).ToString(); }
		}

		public string OnSuccess
		{
			get { return ActionText(m_step.OnSuccess, m_step.SuccessStep); }
		}

		public string OnFalture
		{
			get { return ActionText(m_step.OnFail, m_step.FailStep); }
		}

		public Image Picture { get; set; }

		public JobStep.JobStep LinkToStep
		{
			get { return m_step; }
		}

		private static string ActionText(JOBSTEPACTION_TYPE action, int step)
		{
			switch (action)
			{
				case JOBSTEPACTION_TYPE.GoToSpecifiedSuccessHandling:
					return "Quit the job reporting success";
				case JOBSTEPACTION_TYPE.GoToSpecifiedFailureHandling:
					return "Quit the job reporting failure";
				case JOBSTEPACTION_TYPE.GoToJobStep:
					return "Go to step [" + step + "]";
				default:
					return "Go to the next step";
			}
		}
	}

	/// <summary>
	/// A row of the job dialog's schedule grid, shown from its schedule.
	/// </summary>
	public class ScheduleForJob
	{
		public ScheduleADOProperties LinkToSchedule { get; set; }

		public int Id
		{
			get { return LinkToSchedule.JobScheduleID; }
		}

		public string Name
		{
			get { return LinkToSchedule.ScheduleName; }
		}

		public string Enabled
		{
			get { return LinkToSchedule.Enabled ? "Yes" : "No"; }
		}

		public string Discription
		{
			get { return LinkToSchedule.Description(); }
		}
	}

	/// <summary>
	/// A row of the job dialog's alert grid: an alert that runs the job.
	/// </summary>
	public class AlertForJob
	{
		public int Id { get; set; }

		public string Name { get; set; }

		/// <summary>The enabled state as shown ("Yes" or "No").</summary>
		public string Enabled { get; set; }

		public string Type { get; set; }
	}

	/// <summary>
	/// A row of the job history: a run's outcome (Id "0") or one of its steps.
	/// </summary>
	public class HistoryForJob
	{
		public string Id { get; internal set; }

		public string Name { get; internal set; }

		public string RunAt { get; internal set; }

		public string Result { get; internal set; }

		/// <summary>The run's duration as hh:mm:ss.</summary>
		public string DurString { get; internal set; }

		/// <summary>The operators notified, or "".</summary>
		public string Notification { get; internal set; }

		public string Message { get; internal set; }

		public JOBOUTCOME_TYPE Status { get; internal set; }

		/// <summary>Which notifications were sent: e-mail 1, net send 2, pager 4.</summary>
		public int PictureIndex { get; internal set; }

		public Image Picture { get; set; }
	}

	/// <summary>
	/// A cycle of the job's steps: the first step leads to the second and the second back to it.
	/// </summary>
	public class ErrorForJob
	{
		public int FirstStepId { get; internal set; }

		public string FistStepName { get; internal set; }

		public int SecondStepId { get; internal set; }

		public string SecondStepName { get; internal set; }
	}

	/// <summary>
	/// A row of the list of the jobs in a category.
	/// </summary>
	public class JobNameInCategory
	{
		public string Name { get; set; }
	}
}
