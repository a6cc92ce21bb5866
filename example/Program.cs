/*
 * Builds one properties dialog or helper form from the command line and shows it modally on the
 * given connection, playing the host's part. Handlers on the static SomeActionHappened,
 * ScriptChanges and HelpRequest events print what the dialogs report. The process returns 2 for a
 * usage error, and 0 once the dialog has closed, whatever its result.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.SchedulePropertiesControl;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement.Events;

namespace Example
{
	/// <summary>
	/// Does the host's part: opens one dialog as a management console would and prints to standard
	/// output what the dialogs tell the host.
	/// </summary>
	static class Program
	{
		const string Usage = "usage: Example <connection string> <kind> [name] [name]\n"
			+ "kinds: job <job> | newjob | step <job> <step> | newstep <job> | operator <operator> | newoperator\n"
			+ "       alert <alert> | newalert | schedule <job> [<schedule>] | errors [<number>] | connection | folder [<path>]";

		/// <summary>
		/// Windows Forms dialogs need the main thread in a single-threaded apartment.
		/// </summary>
		[STAThread]
		static int Main(string[] args)
		{
			// A connection string and a kind are required; the names after them are optional.
			if (args.Length < 2)
			{
				Console.Error.WriteLine(Usage);
				return 2;
			}
			SqlConnection con = new SqlConnection(args[0]);
			// Missing optional names become empty strings rather than null.
			string name = args.Length > 2 ? args[2] : string.Empty;
			string second = args.Length > 3 ? args[3] : string.Empty;
			// The static events are subscribed before any form is constructed, so the handlers are
			// in place from the moment the dialogs are built.
			SqlNSFormBase.SomeActionHappened += OnSomeAction;
			SqlNSFormBase.ScriptChanges += (s, e) => Console.WriteLine("ScriptChanges: {0}\n{1}", e.Action, e.Script);
			HelpFile.HelpRequest += (s, topic) => Console.WriteLine("HelpRequest: " + topic);
			Form form;
			switch (args[1])
			{
				case "job": form = new SqlNSADOForm(new JobControl(con, name, false, false)); break;
				case "newjob": form = new SqlNSADOForm(new JobControl(con, string.Empty, false, true)); break;
				case "step": form = new SqlNSADOForm(new JobStepControl(con, name, second, false, false)); break;
				case "newstep": form = new SqlNSADOForm(new JobStepControl(con, name, string.Empty, true, false)); break;
				case "operator": form = new SqlNSADOForm(new OperatorPropertiesControl(con, name, false, false)); break;
				case "newoperator": form = new SqlNSADOForm(new OperatorPropertiesControl(con, string.Empty, true, false)); break;
				case "alert": form = new SqlNSADOForm(new AlertPropertiesControl(con, name, false, false)); break;
				case "newalert": form = new SqlNSADOForm(new AlertPropertiesControl(con, string.Empty, true, false)); break;
				case "schedule":
					// The schedule form is a Form itself, so it is shown directly rather than
					// wrapped. Its third argument is true exactly when no schedule name was given,
					// and its own instance SomeActionHappened is printed as well.
					ScheduleBaseControl schedule = new ScheduleBaseControl(con, second, second.Length == 0, name, null, false, new string[0]);
					schedule.SomeActionHappened += OnSomeAction;
					schedule.ExecOnExit = true;
					form = schedule;
					break;
				// A given number must parse as an int; "errors 50001" passes 50001 to the second
				// constructor.
				case "errors": form = name.Length == 0 ? new frmSearchErrorMessage(con) : new frmSearchErrorMessage(con, int.Parse(name)); break;
				case "connection": form = new ConnectionPropertiesForm(con); break;
				case "folder": form = new OpenFolderDialog(con, name); break;
				default:
					Console.Error.WriteLine(Usage);
					return 2;
			}
			// A form shown with ShowDialog is not disposed when it closes, so the using block
			// disposes it after the result is printed.
			using (form)
			{
				Console.WriteLine("DialogResult: " + form.ShowDialog());
			}
			return 0;
		}

		static void OnSomeAction(object sender, ActionEventArgs e)
		{
			Console.WriteLine("SomeActionHappened: {0} {1} '{2}' (old name '{3}') on server {4}, database {5}",
				e.Action, e.Object.ObjectType, e.Object.Name, e.OldName, e.ServerName, e.DatabaseName);
		}
	}
}
