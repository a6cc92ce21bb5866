/*
 * Declares a callback that is passed the new Size after a resize.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components
{
	using System.Drawing;

	public delegate void SizeChangedDelegate(Size sz);
}
