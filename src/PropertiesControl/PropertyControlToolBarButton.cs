/*
 * A toolbar button identified by a ToolBarButtons value, which raises Clicked when OnClicked is
 * called.
 */
using System;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl
{
	public class PropertyControlToolBarButton
	{
		private ToolBarButtons			m_ButtonType;

		public ToolBarButtons ButtonType
		{
			get{ return m_ButtonType; }
		}

		public event EventHandler Clicked;
		/// <summary>
		/// Passes the caller's sender and arguments through unchanged; nothing happens when Clicked
		/// has no subscribers.
		/// </summary>
		public void OnClicked(object sender, EventArgs e) {if (Clicked!=null) Clicked(sender, e);}

		public PropertyControlToolBarButton(ToolBarButtons Type)
		{
			m_ButtonType = Type;
		}
	}
}
