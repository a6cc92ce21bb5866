using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils
{
	/// <summary>
	/// A permit, forbid or allow-switch choice.
	/// </summary>
	public class YesNoEventArgs : EventArgs
	{
	}
}
