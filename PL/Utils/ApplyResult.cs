using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// What a worker-thread operation of the business layer was doing.
	/// </summary>
	public enum CurrentThreadOperation
	{
		Nothing,
		Read,
		Save,
		Delete,
		Updating,
		NoChangesMade,
		SaveSucceed,
		SQLSyntaxBad,
		UserNamesLoaded
	}

	public delegate void ApplyHandler(ApplyResult arg);

	/// <summary>
	/// The outcome of a worker-thread operation, handed to the UI by the business layer's events.
	/// </summary>
	public class ApplyResult
	{
		private CurrentThreadOperation m_operation;
		private string m_message = "";
		private bool m_aborted;
		private bool m_showException;
		private Exception m_innerException;

		public ApplyResult(CurrentThreadOperation op)
		{
			m_operation = op;
		}

		public CurrentThreadOperation Operation
		{
			get { return m_operation; }
		}

		public string Message
		{
			get { return m_message; }
			set { m_message = value ?? ""; }
		}

		/// <summary>
		/// The operation was stopped by a thread abort.
		/// </summary>
		public bool Aborted
		{
			get { return m_aborted; }
			set { m_aborted = value; }
		}

		/// <summary>
		/// Show the error with its details rather than as a plain message.
		/// </summary>
		public bool ShowException
		{
			get { return m_showException; }
			set { m_showException = value; }
		}

		public Exception InnerException
		{
			get { return m_innerException; }
			set { m_innerException = value; }
		}
	}
}
