/*
 * Tests the dialog frame that SqlNSADOForm puts around a page control, using job and operator
 * pages over a connection from m_s. Each test builds and shows a form, then reaches the frame and
 * its private controls and handlers by field or method name through Ui. It then checks the frame's
 * state, the modal texts Modals collected, and the server catalog afterwards. The constructor
 * subscribes to the static ScriptChanges and SomeActionHappened events and collects their
 * arguments in order. Dispose unsubscribes before disposing m_s, so one test's events never land
 * in another test's lists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Quest.JobManagement.Events;
using Xunit;
using PropertiesControl = Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl.PropertiesControl;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// The dialog frame's jobs around a page control, as the host opens it and the user works it.
	/// </summary>
	public class FrameTests : IDisposable
	{
		/// <summary>
		/// Built by Sample(); its catalog holds the operator "DBA Team" and the job "Nightly
		/// backup". The tests expect the operator's sample email to still be there whenever nothing
		/// was saved.
		/// </summary>
		private readonly StandIn m_s = new StandIn().Sample();
		private readonly SqlConnection m_con;
		/// <summary>
		/// Records every ScriptChanges event in the order raised; the scripting test checks both
		/// how many there are and in which order.
		/// </summary>
		private readonly List<ScriptEventArgs> m_scripts = new List<ScriptEventArgs>();
		/// <summary>
		/// Records every SomeActionHappened event; tests expect exactly one after a save and none
		/// after a cancel or a scripting-only run.
		/// </summary>
		private readonly List<ActionEventArgs> m_actions = new List<ActionEventArgs>();

		public FrameTests()
		{
			m_con = m_s.Connection();
			// Both events are static, so the handlers must come off in Dispose; otherwise later
			// test instances would keep feeding these lists.
			SqlNSFormBase.ScriptChanges += OnScript;
			SqlNSFormBase.SomeActionHappened += OnAction;
		}

		public void Dispose()
		{
			SqlNSFormBase.ScriptChanges -= OnScript;
			SqlNSFormBase.SomeActionHappened -= OnAction;
			// Disposed only after unsubscribing, so no late event reaches a list during teardown.
			m_s.Dispose();
		}

		private void OnScript(object sender, ScriptEventArgs e)
		{
			m_scripts.Add(e);
		}

		private void OnAction(object sender, ActionEventArgs e)
		{
			m_actions.Add(e);
		}

		private static PropertiesControl Frame(SqlNSADOForm form)
		{
			// The frame is found by its private field name m_propControl, so renaming that field
			// breaks every test here.
			return Ui.Get<PropertiesControl>(form, "m_propControl");
		}

		/// <summary>The operator dialog as the host opens it, shown modeless.</summary>
		private SqlNSADOForm Operator(out OperatorPropertiesControl op)
		{
			// The "msdb" database name given to the form below is what the OK test expects back as
			// the action's DatabaseName.
			op = new OperatorPropertiesControl(m_con, "DBA Team", false, false);
			SqlNSADOForm form = new SqlNSADOForm(op, "msdb");
			// Shown modeless so the test keeps control of the thread and can drive the dialog
			// itself.
			form.Show();
			Ui.Pump(200);
			return form;
		}

		private string Email()
		{
			// Reads email_address from the first sysoperators row named 'DBA Team'; indexing [0]
			// throws if no such row exists.
			return (string)m_s.Server.Catalog.Tables["sysoperators"].Select("name = 'DBA Team'")[0]["email_address"];
		}

		/// <summary>Answers each modal window: a save dialog gets the file name, any other window OK.</summary>
		private static Modals Answer(string file = null)
		{
			// Only a window whose type has a field named "owner" holding a FileDialog counts as a
			// save dialog; for any other window fd stays null.
			return new Modals(f =>
			{
				// Mono's file dialog is a form whose owner is the dialog: type the name, click Save.
				FileDialog fd = f.GetType().GetField("owner", Ui.All) == null ? null : Ui.Get<object>(f, "owner") as FileDialog;
				if (fd == null)
				{
					// Every non-file window, such as a message box, is closed with OK.
					f.DialogResult = DialogResult.OK;
					return;
				}
				// file defaults to null, so Answer() without a name puts null into the file name
				// box if a save dialog does appear.
				Ui.Get<ComboBox>(fd, "fileNameComboBox").Text = file;
				Ui.Get<Button>(fd, "openSaveButton").PerformClick();
			});
		}

		private static T Field<T>(object owner, string name)
		{
			return Ui.Get<T>(owner, name);
		}

		private static ToolBarButtonClickEventArgs Button(PropertiesControl frame, string name)
		{
			// Wraps the toolbar button found by field name in the event arguments that the frame's
			// toolBar1_ButtonClick handler expects.
			return new ToolBarButtonClickEventArgs(Ui.Get<ToolBarButton>(frame, name));
		}

		[Fact]
		public void PagesSwitchFromTheListAndAPageDisabledByNumberOrCaptionCannotBeEnteredUntilEnabled()
		{
			JobControl job = new JobControl(m_con, "Nightly backup", false, false);
			using (SqlNSADOForm form = new SqlNSADOForm(job))
			{
				form.Show();
				Ui.Pump(200);
				PropertiesControl frame = Frame(form);
				ListBox list = Field<ListBox>(frame, "listView");
				Panel page = Field<Panel>(frame, "page");
				// Selecting index 1 should put page 1's Container into the page panel as its first
				// control and switch the help topic to the steps page.
				list.SelectedIndex = 1;
				Assert.Same(job.Pages[1].Container, page.Controls[0]);
				Assert.Equal(HelpTopics.JobProperties_Steps, job.HelpTopic);
				// After page 2 is disabled by number, selecting it should snap the list back to
				// index 1 and leave page 1 shown.
				job.OnDisablePage(new Quest.DBAdmin.MsSql.SqlNsJM.UI.SelectPageEventArgs(2));
				list.SelectedIndex = 2;
				Assert.Equal(1, list.SelectedIndex);
				Assert.Same(job.Pages[1].Container, page.Controls[0]);
				Assert.Same(StyleFormatter.EditorStyleController, Field<DevExpress.XtraEditors.TextEdit>(job, "txtName").StyleController);
				// Pages are also disabled and enabled by their caption, in any case.
				job.OnDisablePage(new Quest.DBAdmin.MsSql.SqlNsJM.UI.SelectPageEventArgs(job.Pages[3].Caption.ToUpper()));
				list.SelectedIndex = 3;
				Assert.Equal(1, list.SelectedIndex);
				// Enabling by the exact caption makes index 2 selectable again, and its container
				// then replaces page 1's in the panel.
				Ui.Call(job, "OnEnablePage", new Quest.DBAdmin.MsSql.SqlNsJM.UI.SelectPageEventArgs(job.Pages[2].Caption));
				list.SelectedIndex = 2;
				Assert.Equal(2, list.SelectedIndex);
				Assert.Same(job.Pages[2].Container, page.Controls[0]);
			}
		}

		[Fact]
		public void ThePageListHeadingsGradientRunsToItsSecondColorAtTheLaidOutRightEdge()
		{
			using (SqlNSADOForm form = new SqlNSADOForm(new JobControl(m_con, "Nightly backup", false, false)))
			{
				form.Show();
				Ui.Pump(200);
				// The frame sets the heading's colors at a width of 288; the layout then widens it.
				Label heading = Field<Label>(Frame(form), "lblSelectPage");
				using (Bitmap b = new Bitmap(heading.Width, heading.Height))
				{
					// Renders the heading into a bitmap of its current, laid-out size so the
					// pixels can be sampled.
					heading.DrawToBitmap(b, new Rectangle(Point.Empty, heading.Size));
					// Samples the rightmost column, one row down from the top edge.
					Color right = b.GetPixel(heading.Width - 1, 1);
					// The sum of per-channel differences from SystemColors.Window must be at most
					// 12; for example, a pixel off by 4 in each of R, G and B passes. The failure
					// message shows the sampled color.
					Assert.True(Math.Abs(right.R - SystemColors.Window.R) + Math.Abs(right.G - SystemColors.Window.G) + Math.Abs(right.B - SystemColors.Window.B) <= 12, right.ToString());
				}
			}
		}

		[Fact]
		public void AWaitDialogShownAgainReplacesTheFormerAndHideLeavesNoneOpen()
		{
			WaitDialog.ShowWaitDialog();
			// A second call must replace the first dialog, so only one WaitDialogForm may be
			// visible.
			WaitDialog.ShowWaitDialog();
			Assert.Single(Application.OpenForms.OfType<DevExpress.Utils.WaitDialogForm>().Where(f => f.Visible));
			WaitDialog.HideWaitDialog();
			Ui.Pump();
			// After HideWaitDialog no WaitDialogForm may stay visible.
			Assert.Empty(Application.OpenForms.OfType<DevExpress.Utils.WaitDialogForm>().Where(f => f.Visible));
		}

		[Fact]
		public void OkLogsTheScriptSavesAndClosesWithOkAndTellsTheHostTheServerAndDatabase()
		{
			// Settings.Logger.LogFileName is shared by everything, so the former name is kept and
			// put back before the log is read.
			string log = Path.GetTempFileName();
			string old = Settings.Logger.LogFileName;
			Settings.Logger.LogFileName = log;
			OperatorPropertiesControl op;
			using (SqlNSADOForm form = Operator(out op))
			{
				Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
				Ui.Call(Frame(form), "btnOK_Click");
				// The save finishes on another thread; the form hides only once it is done, and
				// the test goes on after that.
				Ui.WaitFor(() => !form.Visible);
				Assert.Equal(DialogResult.OK, form.DialogResult);
			}
			Settings.Logger.LogFileName = old;
			Assert.Equal("team@example.com", Email());
			// The log line holds the source label and the statement separated by a tab.
			Assert.Contains("SqlNs Form\tEXEC msdb.dbo.sp_update_operator", File.ReadAllText(log));
			File.Delete(log);
			// Single() also checks that exactly one action was reported for the save.
			ActionEventArgs a = m_actions.Single();
			Assert.Equal(new[] { "DBA Team", "127.0.0.1," + m_s.Server.Port, "msdb" }, new[] { a.Object.Name, a.ServerName, a.DatabaseName });
		}

		/// <summary>An operator dialog whose script for the log cannot be generated.</summary>
		private class ScriptFails : OperatorPropertiesControl, IPageAbleADOControl
		{
			public ScriptFails(SqlConnection con) : base(con, "DBA Team", false, false)
			{
			}

			public new string GenerateScript(bool SilentMode)
			{
				throw new InvalidOperationException("No script");
			}
		}

		[Fact]
		public void AnOkWhoseScriptForTheLogFailsStillShowsTheSavesProgress()
		{
			OperatorPropertiesControl op = new ScriptFails(m_con);
			using (SqlNSADOForm form = new SqlNSADOForm(op, "msdb"))
			{
				form.Show();
				Ui.Pump(200);
				PropertiesControl frame = Frame(form);
				Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
				// From here the save's worker waits on opening m_con until Release, so the
				// progress state can be checked while the save is still running.
				HeldOpening held = new HeldOpening(m_con);
				Ui.Call(frame, "btnOK_Click");
				// The throwing script generation must not stop the frame from entering its
				// progress state.
				Assert.True(frame.IsProcessInAction);
				Assert.Equal("Saving changes...", frame.ProgressCaption);
				held.Release();
				Ui.WaitFor(() => !form.Visible);
			}
			// The save itself still reaches the server even though no script could be produced for
			// the log.
			Assert.Equal("team@example.com", Email());
		}

		[Fact]
		public void CancelEscAndTheTitleBarCloseLeaveTheServerAndGiveCancel()
		{
			OperatorPropertiesControl op;
			// Three ways of closing, each run on a freshly opened operator dialog: the Cancel
			// handler, the Escape key, and Form.Close.
			foreach (Action<SqlNSADOForm> close in new Action<SqlNSADOForm>[] {
				f => Ui.Call(Frame(f), "btnCancel_Click"),
				f => Ui.Call(f, "ProcessDialogKey", Keys.Escape),
				f => f.Close() })
			{
				using (SqlNSADOForm form = Operator(out op))
				{
					Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
					close(form);
					Ui.Pump();
					Assert.False(form.Visible);
					// Each route must hide the form with DialogResult.Cancel, whatever was typed.
					Assert.Equal(DialogResult.Cancel, form.DialogResult);
				}
			}
			// After an OK the page control refused (no name), the title-bar close still cancels.
			using (SqlNSADOForm form = Operator(out op))
			using (Modals m = Answer())
			{
				// An empty name makes the page refuse the OK; Answer() dismisses the resulting
				// message box with OK.
				Ui.Get<Control>(op, "tbName").Text = "";
				Ui.Call(Frame(form), "btnOK_Click");
				// The refused OK leaves the dialog open, and a later Close must still report
				// Cancel.
				Assert.True(form.Visible);
				form.Close();
				Ui.Pump();
				Assert.Equal(DialogResult.Cancel, form.DialogResult);
			}
			// None of the cancelled dialogs wrote the new email, and none raised an action event.
			Assert.Equal("dba@example.com", Email());
			Assert.Empty(m_actions);
		}

		[Fact]
		public void AFailedRefreshLeavesOnlyRefreshAndASuccessfulOneGivesTheToolbarBack()
		{
			// A one-second connect timeout keeps the failing refresh short once the server is
			// stopped; the last constructor flag is true here only.
			JobControl job = new JobControl(new SqlConnection(m_con.ConnectionString + ";Connect Timeout=1"), string.Empty, false, true);
			using (SqlNSADOForm form = new SqlNSADOForm(job))
			{
				form.Show();
				Ui.Pump(200);
				PropertiesControl frame = Frame(form);
				// The server stops after the page has loaded, so only the refresh fails.
				m_s.Server.Stop();
				using (Modals m = Answer())
				{
					Ui.Call(frame, "toolBar1_ButtonClick", frame, Button(frame, "tbbtnRefresh"));
					// The refresh's error box arrives from the refresh path; the test goes on once
					// Modals has recorded at least one text.
					Ui.WaitFor(() => m.Texts.Count > 0);
				}
				// After the failure only the Refresh flag remains, and Schedule, OK and the page
				// list are all disabled.
				Assert.Equal(ToolBarButtons.Refresh, frame.ButtonStatus);
				Assert.False(Ui.Get<ToolBarButton>(frame, "tbbtnShedule").Enabled);
				Assert.False(frame.btnOK.Enabled);
				Assert.False(Field<Control>(frame, "listView").Enabled);
				// Restarted on the same port, so the existing connection string reaches the server
				// again.
				m_s.Server.Start(m_s.Server.Port);
				Ui.Call(frame, "toolBar1_ButtonClick", frame, Button(frame, "tbbtnRefresh"));
				// A successful refresh brings back Script alongside Refresh and re-enables OK and
				// the page list.
				Assert.Equal(ToolBarButtons.Refresh | ToolBarButtons.Script, frame.ButtonStatus);
				Assert.True(frame.btnOK.Enabled);
				Assert.True(Field<Control>(frame, "listView").Enabled);
			}
		}

		[Fact]
		public void TheScriptGoesToTheClipboardAndToAUnicodeFileByButtonMenuAndKeys()
		{
			// A Guid in "N" form (32 hex digits, no dashes) gives a fresh file name for each run.
			string file = Path.Combine(Path.GetTempPath(), "frame-" + Guid.NewGuid().ToString("N") + ".sql");
			OperatorPropertiesControl op;
			using (SqlNSADOForm form = Operator(out op))
			{
				PropertiesControl frame = Frame(form);
				using (Modals m = Answer())
				{
					// With nothing changed, the Script button only shows a message and raises no
					// ScriptChanges event.
					Ui.Call(frame, "toolBar1_ButtonClick", frame, Button(frame, "tbbtnScript"));
					Assert.Contains("There are no changes to save.", m.All);
				}
				Assert.Empty(m_scripts);
				Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
				using (Modals m = Answer())
				{
					// Three routes to the clipboard in order: the toolbar button, the menu item
					// and Ctrl+Shift+C, which accounts for the three ToClipboard entries checked
					// later.
					Ui.Call(frame, "toolBar1_ButtonClick", frame, Button(frame, "tbbtnScript"));
					Ui.Get<MenuItem>(frame, "miToClipboard").PerformClick();
					Ui.Call(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Shift | Keys.C));
					Assert.Contains("The script has been generated.", m.All);
				}
				string script = m_scripts[0].Script;
				Assert.Contains("EXEC msdb.dbo.sp_update_operator", script);
				Assert.Contains("team@example.com", script);
				// The clipboard holds exactly the text that was reported in the first
				// ScriptChanges event.
				Assert.Equal(script, Clipboard.GetText());
				foreach (Action write in new Action[] {
					() => Ui.Get<MenuItem>(frame, "miToFile").PerformClick(),
					() => Ui.Call(form, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.Shift | Keys.F)) })
				{
					// Answer(file) types the temporary path into the save dialog and clicks Save.
					using (Modals m = Answer(file))
					{
						write();
					}
					byte[] bytes = File.ReadAllBytes(file);
					File.Delete(file);
					// The first two bytes must be FF FE, the UTF-16 little-endian byte order mark;
					// the remaining bytes must decode with Encoding.Unicode to the script.
					Assert.Equal(new byte[] { 0xFF, 0xFE }, bytes.Take(2));
					Assert.Equal(script, System.Text.Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2));
				}
				// Five events in call order: three to the clipboard, then one for the menu item
				// and one for Ctrl+Shift+F to a file.
				Assert.Equal(new[] { ScriptAction.ToClipboard, ScriptAction.ToClipboard, ScriptAction.ToClipboard, ScriptAction.ToFile, ScriptAction.ToFile }, m_scripts.Select(e => e.Action).ToArray());
				Assert.All(m_scripts, e => Assert.Equal(script, e.Script));
			}
			// Scripting alone never writes to the server, so the operator keeps the sample email.
			Assert.Equal("dba@example.com", Email());
		}

		[Fact]
		public void ALongSaveShowsItsProgressLocksTheDialogAndStopAsksThenAborts()
		{
			// The save's worker waits on opening its connection, as on a slow server, until the test lets
			// it go on. Held inside a server call instead, the aborted worker never ends under Mono.
			OperatorPropertiesControl op;
			using (SqlNSADOForm form = Operator(out op))
			{
				PropertiesControl frame = Frame(form);
				Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
				// The worker will wait on opening the connection until Release, which keeps the
				// save running while its progress UI is checked.
				HeldOpening held = new HeldOpening(m_con);
				Ui.Call(frame, "btnOK_Click");
				Assert.True(frame.IsProcessInAction);
				Assert.Equal("Saving changes...", frame.ProgressCaption);
				// The progress bar is expected at position 10 while the worker waits.
				Assert.Equal(10, Field<DevExpress.XtraEditors.ProgressBarControl>(frame, "progress").Position);
				Assert.StartsWith("Estimated time:", Field<Label>(frame, "lblEstimate").Text);
				Assert.True(Field<Control>(frame, "btnStop").Visible);
				// During the save OK, Cancel, the page list and the page itself are all disabled.
				Assert.False(frame.btnOK.Enabled || frame.btnCancel.Enabled || Field<Control>(frame, "listView").Enabled || Field<Control>(frame, "page").Enabled);
				form.Close();
				// Closing the form during a save is ignored; it stays visible.
				Assert.True(form.Visible);
				// Answering No to the confirmation leaves the save running.
				using (Modals m = new Modals(DialogResult.No))
				{
					Ui.Call(frame, "btnStop_Click");
					Assert.Contains("Do you really want to stop the operation?", m.All);
				}
				Assert.True(frame.IsProcessInAction);
				// Yes confirms the stop, and OK dismisses the box that follows it.
				using (Modals m = new Modals(DialogResult.Yes, DialogResult.OK))
				{
					Ui.Call(frame, "btnStop_Click");
					// The worker is released after the Stop, so it goes on into the pending abort
					// and ends.
					held.Release();
					Ui.WaitFor(() => !Field<System.Threading.Thread>(op, "applyThread").IsAlive);
					Ui.Pump(300);
				}
				Assert.False(frame.IsProcessInAction);
				// After the abort the caption reads "Aborted", the controls are enabled again and
				// the dialog stays open for another try.
				Assert.Equal("Aborted", frame.ProgressCaption);
				Assert.True(frame.btnOK.Enabled && Field<Control>(frame, "listView").Enabled && Field<Control>(frame, "page").Enabled);
				Assert.True(form.Visible);
			}
			Assert.Equal("dba@example.com", Email());
		}

		[Fact]
		public void F1AsksTheHostForThePagesHelpTopic()
		{
			// HelpRequest is static, so the handler is removed again after the form has been
			// disposed.
			List<HelpTopics> topics = new List<HelpTopics>();
			SendHelpRequestHandler h = (s, t) => topics.Add(t);
			HelpFile.HelpRequest += h;
			OperatorPropertiesControl op;
			using (SqlNSADOForm form = Operator(out op))
			{
				// Page 1 of the operator dialog is the notifications page; F1 on the list must
				// raise exactly one request, for that page's topic.
				Field<ListBox>(Frame(form), "listView").SelectedIndex = 1;
				Ui.Press(Field<ListBox>(Frame(form), "listView"), Keys.F1);
			}
			HelpFile.HelpRequest -= h;
			Assert.Equal(HelpTopics.OperatorProperties_Notifications, topics.Single());
		}

		[Fact]
		public void TheScriptIsScheduledAsAJobAndTheConnectionPropertiesShowTheConnection()
		{
			OperatorPropertiesControl op;
			using (SqlNSADOForm form = Operator(out op))
			{
				PropertiesControl frame = Frame(form);
				Ui.Get<Control>(op, "tbEmail").Text = "team@example.com";
				using (Modals m = new Modals(f =>
				{
					// Fills the schedule dialog: job name "Apply later" and schedule name "Once".
					// Each is validated by its handler before OK is clicked.
					Ui.Get<Control>(f, "txtJobName").Text = "Apply later";
					Ui.Call(f, "txtJobName_Validated");
					Ui.Get<Control>(f, "txtName").Text = "Once";
					Ui.Call(f, "txtName_Validated");
					Ui.Call(f, "btnOK_Click");
				}))
				{
					// The button's field is named tbbtnShedule, but its text reads "Schedule".
					Assert.Equal("Schedule", Button(frame, "tbbtnShedule").Button.Text);
					Ui.Call(frame, "toolBar1_ButtonClick", frame, Button(frame, "tbbtnShedule"));
				}
				string shown = null;
				using (Modals m = new Modals(f =>
				{
					// Reads the server name that the connection properties dialog shows, through
					// its m_control and m_servProp fields, then closes the dialog with OK.
					shown = Ui.Get<Quest.DBAdmin.MsSql.SqlNsJM.PL.ConnectionPropertiesPLBase>(Ui.Get<object>(f, "m_control"), "m_servProp").ServerName;
					f.DialogResult = DialogResult.OK;
				}))
				{
					LinkLabel link = Field<LinkLabel>(frame, "linkView");
					Assert.Equal("Connection properties", link.Text);
					// Raises the link click for the label's first link, as a mouse click on it
					// would.
					Ui.Call(link, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(link.Links[0]));
				}
				Assert.Equal(m_s.Server.ServerName, shown);
			}
			DataSet c = m_s.Server.Catalog;
			// Exactly one job named 'Apply later' must exist, with one step whose command holds
			// the operator update and exactly one schedule.
			DataRow job = c.Tables["sysjobs"].Select("name = 'Apply later'").Single();
			DataRow step = c.Tables["sysjobsteps"].Select("job_id = '" + job["job_id"] + "'").Single();
			Assert.Contains("EXEC msdb.dbo.sp_update_operator", (string)step["command"]);
			Assert.Single(c.Tables["sysjobschedules"].Select("job_id = '" + job["job_id"] + "'"));
			// Scheduling the script does not run it, so the operator still has the sample email.
			Assert.Equal("dba@example.com", Email());
		}
	}
}
