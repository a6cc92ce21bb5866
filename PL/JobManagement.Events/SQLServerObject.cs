namespace Quest.JobManagement.Events
{
	/// <summary>
	/// Kinds of server objects an action can be done to.
	/// </summary>
	public enum SQLServerObjects
	{
		Job,
		JOB,
		jobstep,
		JOBSCHEDULE,
		Operator,
		Alert
	}

	/// <summary>
	/// What was done to a server object.
	/// </summary>
	public enum SQLServerObjectAction
	{
		Create,
		New,
		Modify,
		Rename
	}

	/// <summary>
	/// A server object: its kind, name and id.
	/// </summary>
	public class SQLServerObject
	{
		private SQLServerObjects m_objectType;
		private string m_name;
		private int m_id;

		public SQLServerObject(SQLServerObjects objectType, string name) : this(objectType, name, 0)
		{
		}

		public SQLServerObject(SQLServerObjects objectType, string name, int id)
		{
			m_objectType = objectType;
			m_name = name;
			m_id = id;
		}

		public SQLServerObjects ObjectType
		{
			get { return m_objectType; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public int ID
		{
			get { return m_id; }
		}
	}
}
