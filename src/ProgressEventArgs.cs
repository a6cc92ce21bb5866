/*
 * Event data for a long-running action, identified by a ProcessAction value. Each constructor
 * fills Action plus one group of fields: caption, stop option, stop question and time estimate, or
 * a stop result, or a progress value. Every other field keeps its default: an empty string, false,
 * 0 or a zero TimeSpan.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public class ProgressEventArgs : EventArgs
	{
		private ProcessAction		m_act;
		/// <summary>
		/// Starting both texts as empty means handlers read "" rather than null when a constructor
		/// does not set them.
		/// </summary>
		private string				m_capt=string.Empty,
									m_stopText=string.Empty;
		private int					m_progress;

		private bool				m_canBeStopped;
		private bool				m_stopSuccess;

		private TimeSpan			m_est;

		public ProgressEventArgs(ProcessAction Action)
		{
			m_act = Action;
		}

		public ProgressEventArgs(ProcessAction Action, string Caption, bool CanBeStopped)
		{
			m_act = Action;
			m_capt = Caption;
			m_canBeStopped = CanBeStopped;
		}

		public ProgressEventArgs(ProcessAction Action, string Caption, bool CanBeStopped, TimeSpan Estimation)
		{
			m_act = Action;
			m_capt = Caption;
			m_canBeStopped = CanBeStopped;
			m_est = Estimation;
		}

		public ProgressEventArgs(ProcessAction Action, string Caption, bool CanBeStopped, string StopQuestion, TimeSpan Estimation)
		{
			m_act = Action;
			m_capt = Caption;
			m_canBeStopped = CanBeStopped;
			m_est = Estimation;
			m_stopText = StopQuestion;
		}

		/// <summary>
		/// Sets only Action and StopSuccess; Caption and StopQuestion stay empty.
		/// </summary>
		public ProgressEventArgs(ProcessAction Action, bool StopSuccess)
		{
			m_act = Action;
			m_stopSuccess = StopSuccess;
		}

		/// <summary>
		/// Sets only Action and the progress value; CanBeStopped stays false and Estimation stays
		/// zero.
		/// </summary>
		public ProgressEventArgs(ProcessAction Action, int Progress)
		{
			m_act = Action;
			m_progress = Progress;
		}

		public ProcessAction Action
		{
			get {return m_act;}
			set {m_act = value;}
		}
		public string Caption
		{
			get {return m_capt;}
			set {m_capt = value;}
		}

		public string StopQuestion
		{
			get {return m_stopText;}
			set {m_stopText = value;}
		}
		
		public int Progress
		{
			get {return m_progress;}
			set {m_progress = value;}
		}

		public bool CanBeStopped
		{
			get {return m_canBeStopped;}
			set {m_canBeStopped = value;}
		}

		public bool StopSuccess
		{
			get {return m_stopSuccess;}
			set {m_stopSuccess = value;}
		}

		public TimeSpan Estimation
		{
			get {return m_est;}
			set {m_est = value;}
		}
	}
}
