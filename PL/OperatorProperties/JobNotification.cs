namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.OperatorProperties
{
	/// <summary>
	/// When a job notifies: msdb's notify_level values.
	/// </summary>
	public enum JobNotifyLevel
	{
		Never = 0,
		OnSuccess = 1,
		OnFailure = 2,
		Always = 3
	}

	/// <summary>
	/// A job that notifies the operator, with its level on each channel that names the operator.
	/// </summary>
	public class JobNotification
	{
		private string m_name;
		private JobNotifyLevel m_email, m_net, m_pager;

		internal JobNotification(string name, JobNotifyLevel email, JobNotifyLevel net, JobNotifyLevel pager)
		{
			m_name = name;
			m_email = email;
			m_net = net;
			m_pager = pager;
		}

		public string Name
		{
			get { return m_name; }
		}

		public JobNotifyLevel EmailNotifyType
		{
			get { return m_email; }
		}

		public JobNotifyLevel NetNotifyType
		{
			get { return m_net; }
		}

		public JobNotifyLevel PagerNotifyType
		{
			get { return m_pager; }
		}
	}
}
