using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.JobStep
{
	/// <summary>
	/// What a step does when it ends, as msdb's on_success_action and on_fail_action.
	/// </summary>
	public enum JOBSTEPACTION_TYPE
	{
		/// <summary>Quit the job reporting success.</summary>
		GoToSpecifiedSuccessHandling = 1,
		/// <summary>Quit the job reporting failure.</summary>
		GoToSpecifiedFailureHandling = 2,
		GoToNextStep = 3,
		GoToJobStep = 4
	}

	/// <summary>
	/// The kind of a subsystem as the step dialog arranges itself for it. Distribution is the
	/// QueueReader subsystem (its page has the queue server and database).
	/// </summary>
	public enum SubSystemType
	{
		TransactSql,
		ActiveX,
		CmdExec,
		Distribution,
		Other
	}

	public enum ActiveXParseResult
	{
		scriptOK,
		scriptSyntaxError,
		cannotLoadEngine
	}

	/// <summary>
	/// The id and name of a step of the job, for the "go to step" lists.
	/// </summary>
	public class JobStepInfo
	{
		private int m_stepID;
		private string m_stepName;

		public JobStepInfo(int stepID, string stepName)
		{
			m_stepID = stepID;
			m_stepName = stepName;
		}

		public int StepID
		{
			get { return m_stepID; }
		}

		public string StepName
		{
			get { return m_stepName; }
		}
	}

	/// <summary>
	/// A SQL Server Agent subsystem; shown in a list by its display name.
	/// </summary>
	public class SubSystemInfo
	{
		private string m_name;

		public SubSystemInfo(string subSystemName)
		{
			m_name = subSystemName;
		}

		/// <summary>The subsystem as msdb names it ("TSQL", "CmdExec", ...).</summary>
		public string SubSystemName
		{
			get { return m_name; }
		}

		public SubSystemType Type
		{
			get
			{
				switch (m_name.ToUpperInvariant())
				{
					case "TSQL":
						return SubSystemType.TransactSql;
					case "ACTIVESCRIPTING":
						return SubSystemType.ActiveX;
					case "CMDEXEC":
						return SubSystemType.CmdExec;
					case "QUEUEREADER":
						return SubSystemType.Distribution;
					default:
						return SubSystemType.Other;
				}
			}
		}

		public override string ToString()
		{
			switch (m_name.ToUpperInvariant())
			{
				case "TSQL":
					return "Transact-SQL script (T-SQL)";
				case "ACTIVESCRIPTING":
					return "ActiveX Script";
				case "CMDEXEC":
					return "Operating system (CmdExec)";
				case "QUEUEREADER":
					return "Replication Queue Reader";
				case "DISTRIBUTION":
					return "Replication Distributor";
				case "SNAPSHOT":
					return "Replication Snapshot";
				case "LOGREADER":
					return "Replication Transaction-Log Reader";
				case "MERGE":
					return "Replication Merge";
				case "ANALYSISQUERY":
					return "Analysis Services Query";
				case "ANALYSISCOMMAND":
					return "Analysis Services Command";
				case "SSIS":
					return "Integration Services Package";
				default:
					return m_name;
			}
		}
	}
}
