using System;

namespace Quest.JobManagement.Events
{
	public delegate void SomeActionHandler(object sender, ActionEventArgs e);

	/// <summary>
	/// Tells the host that an action was done to an object on a server, so that it can refresh.
	/// </summary>
	public class ActionEventArgs : EventArgs
	{
		private SQLServerObjectAction m_action;
		private SQLServerObject m_object;
		private string m_oldName;
		private string m_serverName;
		private string m_databaseName;

		public ActionEventArgs(SQLServerObjectAction action, SQLServerObject obj)
		{
			m_action = action;
			m_object = obj;
		}

		public ActionEventArgs(SQLServerObjectAction action, SQLServerObjects objectType, string name)
			: this(action, new SQLServerObject(objectType, name))
		{
		}

		public ActionEventArgs(SQLServerObjectAction action, SQLServerObjects objectType, string name, int id)
			: this(action, new SQLServerObject(objectType, name, id))
		{
		}

		public SQLServerObjectAction Action
		{
			get { return m_action; }
		}

		public SQLServerObject Object
		{
			get { return m_object; }
		}

		/// <summary>
		/// The name before a rename.
		/// </summary>
		public string OldName
		{
			get { return m_oldName; }
			set { m_oldName = value; }
		}

		public string ServerName
		{
			get { return m_serverName; }
			set { m_serverName = value; }
		}

		public string DatabaseName
		{
			get { return m_databaseName; }
			set { m_databaseName = value; }
		}
	}
}
