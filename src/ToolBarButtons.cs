/*
 * A flag set of toolbar buttons; Refresh | Help gives 9.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	using System;

	[Flags]
	public enum ToolBarButtons{None = 0, Refresh = 1, Script = 4, Help = 8, 
							      Filter = 16, Search = 32}
}
