/*
 * Declares a callback that receives an OperationProgressArgs for each progress report.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
	public delegate void OperationProgress(OperationProgressArgs e);
}
