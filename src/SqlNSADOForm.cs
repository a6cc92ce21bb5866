using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using Quest.DBAdmin.Common.Sys;
using Quest.JobManagement.Events;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.SchedulePropertiesControl;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
	/// <summary>
	/// Form hosting property pages of a page control that works over an ADO connection.
	/// </summary>
	public class SqlNSADOForm : SqlNSFormBase
	{
		/// <summary>
		/// SQL Server ADO connection name for which form was used
		/// </summary>
		private SqlConnection m_con;

		/// <summary>
		/// Default constructor witn SqlConnection object
		/// </summary>
		/// <param name="Control">Page control. Must implement IPageAbleADOControl interface.</param>
		public SqlNSADOForm(IPageAbleADOControl Control):base(Control)
		{
			// The connection must be set on the control before this form is built; its connection
			// string is read here. m_serverName is set before Initialize because forwarded actions
			// are filled from it.
			m_con=Control.Connection;
			m_serverName=ADOHelper.GetServerNameFromConnectionString(m_con.ConnectionString);
			Initialize();
		}

		/// <summary>
		/// Constructor witn SqlConnection object and current database
		/// </summary>
		/// <param name="Control">Page control. Must implement IPageAbleADOControl interface.</param>
		/// <param name="CurrentDatabase">Current database name</param>
		public SqlNSADOForm(IPageAbleADOControl Control,string CurrentDatabase):base(Control,CurrentDatabase)
		{
			m_con=Control.Connection;
			m_serverName=ADOHelper.GetServerNameFromConnectionString(m_con.ConnectionString);
			Initialize();
		}

		/// <summary>
		/// Gets user name of current connection
		/// </summary>
		/// <returns>User name string</returns>
		protected override string GetUserName()
		{
			// Returns an empty string on any failure. The connection is opened and closed on each
			// call.
			string ret=string.Empty;
			try 
			{
				ADOHelper.Connect(m_con);
				ret=ADOHelper.GetUserName(m_con);
				ADOHelper.Disconnect(m_con);
			}
			catch {ADOHelper.Disconnect(m_con);}
			return ret;
		}

		/// <summary>
		/// Open Connection properties panel
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected override void OpenConnectionProperties(object sender,System.EventArgs e)
		{
			//Nothing to do if no connection is set
			if (m_con == null) {return;}
			try
			{
				// The cursor goes back to Arrow even when the dialog fails, since the exception is
				// caught and shown here.
				this.Cursor=Cursors.WaitCursor;
				ConnectionPropertiesForm frm=new ConnectionPropertiesForm(m_con);
				frm.ShowDialog();
				frm.Dispose();
			}
			catch (Exception ex)
			{
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(ex.Message	, this.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0]);
			}
			//Losing waiting cursor
			this.Cursor=Cursors.Arrow;
		}

		/// <summary>
		/// Shows schedule dialog for creating job with current script
		/// </summary>
		protected override void ShowScheduleDialog()
		{
			try
			{
				string script=null;
				//Showing error
				try
				{
					// Same rules as scripting: null shows the no-changes message, and an empty
					// string returns silently.
					script = m_control.GenerateScript(false);	
					if (script == null)
					{
						// The title is cut before the first " -", if any. Example: "Table Properties -
						// dbo.T1" gives "Table Properties".
						Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowInformationOk(this,Settings.Resource.Utils.GetResString("msgNoChanges"), this.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0]);
						return;								
					}
					else if (script == string.Empty) {return;}
				}
				catch (Exception oEx)	
				{
					Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(oEx.Message	, this.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0]);
					return;
				}

				//Creating schedule dlg
				ScheduleBaseControl scheduleDlg = new ScheduleBaseControl(m_con, script);
				//Setup events
				scheduleDlg.SomeActionHappened +=new SomeActionHandler(Control_SomeActionHappened);
				//Showing dialog
				scheduleDlg.ShowDialog(this);
				scheduleDlg.Dispose();
			}
			catch (Exception ex)
			{
				Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.MsgBox.ShowException(ex.Message	, this.Text.Split(new string[] {" -"}, StringSplitOptions.None)[0]);
			}
		}
	}
}
