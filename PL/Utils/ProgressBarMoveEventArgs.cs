using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	public delegate void ProgressBarMoveHandler(ProgressBarMoveEventArgs e);

	/// <summary>
	/// Progress of a worker-thread operation, in percent.
	/// </summary>
	public class ProgressBarMoveEventArgs : EventArgs
	{
		private int m_curPos;

		public ProgressBarMoveEventArgs(int curPos)
		{
			m_curPos = curPos;
		}

		public int CurPos
		{
			get { return m_curPos; }
		}
	}
}
