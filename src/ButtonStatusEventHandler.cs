/*
 * Declares the callback type for notifications that carry a ButtonStatusEventArgs.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public delegate void ButtonStatusEventHandler(ButtonStatusEventArgs e);
}
