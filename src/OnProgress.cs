/*
 * Defines the progress actions and the callback that carries a ProgressEventArgs when work starts,
 * stops, advances or aborts.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	using System;

	#region Progress
	public enum ProcessAction { Start, Stop, SetProgress, Abort, StartBackgroundProcess, StopBackgroundProcess }

	public delegate void ProcessEventHandler(ProgressEventArgs e);

	#endregion
}
