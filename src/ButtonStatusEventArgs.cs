/*
 * Carries a ToolBarButtons value, set in the constructor and replaceable through EnabledButtons,
 * to handlers of an event.
 */
using System;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	public class ButtonStatusEventArgs : EventArgs
	{
		private ToolBarButtons		m_enabled;

		public ButtonStatusEventArgs(ToolBarButtons AllEnabledButtons)
		{
			m_enabled = AllEnabledButtons;
		}

		public ToolBarButtons EnabledButtons
		{
			get {return m_enabled;}
			set {m_enabled = value;}
		}
	}
}
