using System;

namespace Quest.JobManagement.Events
{
	public delegate void ScriptHandler(object sender, ScriptEventArgs e);

	/// <summary>
	/// Where a generated script went.
	/// </summary>
	public enum ScriptAction
	{
		ToClipboard,
		ToFile,
		ToDialog,
		Execute
	}

	/// <summary>
	/// Carries a generated script and what was done with it.
	/// </summary>
	public class ScriptEventArgs : EventArgs
	{
		private ScriptAction m_action;
		private string m_script;

		public ScriptEventArgs(ScriptAction action)
		{
			m_action = action;
		}

		public ScriptAction Action
		{
			get { return m_action; }
		}

		public string Script
		{
			get { return m_script; }
			set { m_script = value; }
		}
	}
}
