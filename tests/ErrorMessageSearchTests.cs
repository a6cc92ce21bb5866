/*
 * Drives frmSearchErrorMessage, its edit form and ErrorMessageSearchPL against the sysmessages
 * table of the StandIn server's catalog. Sample() provides 50001 in us_english and 8134 in three
 * languages, and the constructor adds three user rows. Find fills every filter as a user would,
 * typing the number key by key, then calls btnFind_Click, and Shown reads the grid back as "error
 * language". Windows the form opens are answered by a Modals callback that fills, confirms or
 * cancels them, after which the tests compare the grid with the rows stored in sysmessages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// The error message search dialog and its edit form, driven as a user does, on the stand-in.
	/// </summary>
	public class ErrorMessageSearchTests : IDisposable
	{
		private readonly StandIn m_s = new StandIn().Sample();
		private readonly SqlConnection m_con;

		public ErrorMessageSearchTests()
		{
			m_con = m_s.Connection();
			DataTable m = Messages;
			// Columns run message_id, language_id, severity, is_event_logged, text: 50002 and
			// 50003 both contain "quota" in different case, and 50001 gains a logged French (1036)
			// row beside its us_english one.
			m.Rows.Add(50002, 1033, 20, 0, "Disk quota exceeded on %s");
			m.Rows.Add(50003, 1033, 10, 0, "Quota reached");
			m.Rows.Add(50001, 1036, 16, 1, "La sauvegarde de %s a échoué.");
		}

		public void Dispose()
		{
			m_s.Dispose();
		}

		private DataTable Messages
		{
			get { return m_s.Server.Catalog.Tables["sysmessages"]; }
		}

		private DataRow[] Stored(int number)
		{
			// Rows are ordered by language_id, so for 50001 [0] is the us_english (1033) row and
			// [1] the French one.
			return Messages.Select("message_id = " + number, "language_id");
		}

		private static SqlException Refused(Action a, int number)
		{
			SqlException e = Assert.Throws<SqlException>(a);
			// Only SqlException.Number is compared, not the message text.
			Assert.Equal(number, e.Number);
			return e;
		}

		private static frmSearchErrorMessage Open(frmSearchErrorMessage form)
		{
			form.Show();
			Ui.Pump(100);
			return form;
		}

		private static GridView View(frmSearchErrorMessage form)
		{
			return Ui.Get<GridView>(form, "viewResults");
		}

		/// <summary>The rows the grid shows, in its order, as "error language".</summary>
		private static string[] Shown(frmSearchErrorMessage form)
		{
			GridView view = View(form);
			// Rows are taken by handle from 0 to RowCount - 1, which follows the grid's current
			// sort.
			return Enumerable.Range(0, view.GridControl.RowCount).Select(i => view.GetDataRow(i))
				.Select(r => r["error"] + " " + r["message_language_name"]).ToArray();
		}

		private static string Total(frmSearchErrorMessage form)
		{
			return Ui.Get<Label>(form, "lblTotal").Text;
		}

		private static void Find(frmSearchErrorMessage form, string text = "", string number = "", int[] severities = null, bool logged = false, bool user = false)
		{
			Ui.Get<Control>(form, "edContains").Text = text;
			// Controls[0] is the editor's inner TextBox; it is cleared before each key is typed.
			Control box = Ui.Get<Control>(form, "edErrorNum").Controls[0];
			box.Text = "";
			foreach (char key in number)
			{
				// A key typed into the number field: the field's KeyPress handler may refuse it.
				KeyPressEventArgs e = new KeyPressEventArgs(key);
				Ui.Call(box, "OnKeyPress", e);
				// Only a key the handler leaves unhandled is inserted at the caret through
				// SelectedText, as real typing would; "8134." thus leaves "8134".
				if (!e.Handled)
				{
					((TextBox)box).SelectedText = key.ToString();
				}
			}
			ListBox list = Ui.Get<ListBox>(form, "listSeverity");
			list.ClearSelected();
			foreach (int s in severities ?? new int[0])
			{
				// The list index is used as the severity itself, with 26 items in the list.
				list.SetSelected(s, true);
			}
			Ui.Get<CheckEdit>(form, "checkLogged").Checked = logged;
			Ui.Get<CheckEdit>(form, "checkUser").Checked = user;
			Ui.Call(form, "btnFind_Click");
		}

		/// <summary>Focuses the grid row of a message, as a click on it does.</summary>
		private static void Focus(frmSearchErrorMessage form, string row)
		{
			// IndexOf gives -1 for a row that isn't shown, which focuses no row.
			View(form).FocusedRowHandle = Array.IndexOf(Shown(form), row);
		}

		private static bool Enabled(Form form, string button)
		{
			return Ui.Get<Control>(form, button).Enabled;
		}

		[Fact]
		public void TheCaptionNamesTheServerAndFindFiltersByTextNumberSeveritiesLoggedAndUserDefined()
		{
			m_s.Server.ServerName = "AGENTHOST";
			using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con)))
			{
				Assert.Equal("Search Error Messages. Server - AGENTHOST (9.00.5000.00)", form.Text);
				Assert.Equal(26, Ui.Get<ListBox>(form, "listSeverity").Items.Count);
				Assert.Equal("Messages found: 0", Total(form));

				Find(form, "QUOTA");
				Assert.Equal(new[] { "50002 us_english", "50003 us_english" }, Shown(form));
				Assert.Equal("Messages found: 2", Total(form));
				// A '.' typed after the number is refused, so the number still filters.
				Find(form, number: "8134.");
				Assert.Equal("8134", Ui.Get<Control>(form, "edErrorNum").Text);
				Assert.Equal(new[] { "8134 Deutsch", "8134 Français", "8134 us_english" }, Shown(form));
				// 8134 is a system message, so Delete stays disabled while it is focused.
				Assert.False(Enabled(form, "btnDelete"));
				Find(form, severities: new[] { 10, 20 }, user: true);
				Assert.Equal(new[] { "50002 us_english", "50003 us_english" }, Shown(form));
				Find(form, logged: true, user: true);
				Assert.Equal(new[] { "50001 Français", "50001 us_english", "50002 us_english" }, Shown(form));
				Assert.True(Enabled(form, "btnEdit") && Enabled(form, "btnDelete"));
				// The text and number filters must both match, and "quota" isn't in 50001, so
				// nothing is found and Edit is disabled.
				Find(form, "quota", "50001");
				Assert.Empty(Shown(form));
				Assert.Equal("Messages found: 0", Total(form));
				Assert.False(Enabled(form, "btnEdit"));
			}
		}

		/// <summary>
		/// Fills the edit form and presses OK; a new message takes the numbers in turn while the
		/// server refuses them (their errors are acknowledged). Records the texts of the windows and
		/// the severity, language and logged flag the edit form showed.
		/// </summary>
		private static Modals Editing(int severity, string language, string text, bool logged, params int[] numbers)
		{
			// Each OK takes the next number; once the queue is empty, OK is pressed again with the
			// form's current values.
			Queue<int> left = new Queue<int>(numbers);
			ErrorMessageEditForm edit = null;
			Modals m = null;
			Action ok = () =>
			{
				if (left.Count > 0)
				{
					Ui.Get<SpinEdit>(edit, "spinNumber").Value = left.Dequeue();
					Ui.Get<ComboBoxEdit>(edit, "comboLanguage").Text = language;
				}
				Ui.Call(edit, "btnOK_Click");
			};
			return m = new Modals(f =>
			{
				if (f is ErrorMessageEditForm)
				{
					edit = (ErrorMessageEditForm)f;
					// The severity, language and logged flag are recorded before they are
					// overwritten, as "severity | language | logged".
					m.Texts.Add(Ui.Get<Control>(edit, "comboSeverity").Text + " | " + Ui.Get<Control>(edit, "comboLanguage").Text + " | " + edit.Logged);
					// The combo starts at severity 1, so severity 20 is index 19.
					Ui.Get<ComboBoxEdit>(edit, "comboSeverity").SelectedIndex = severity - 1;
					Ui.Get<Control>(edit, "memoText").Text = text;
					Ui.Get<CheckEdit>(edit, "checkLoggedMessage").Checked = logged;
				}
				else
				{
					// Any other window is an error box, acknowledged with OK while the edit form
					// stays open.
					f.DialogResult = DialogResult.OK;
				}
				// BeginInvoke queues ok on the edit form's thread, so it runs once the callback
				// has returned; after an acknowledged refusal the still-open edit form retries
				// with the next number.
				edit.BeginInvoke(ok);
			});
		}

		[Fact]
		public void ANewMessageIsStoredOnTheServerAndShownWithItsLoggedState()
		{
			using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con)))
			{
				Find(form, user: true);
				using (Modals m = Editing(20, "us_english", "Archive %s is missing.", false, 50001, 60000))
				{
					Ui.Call(form, "btnNew_Click");
					Assert.StartsWith("New Message. Server - " + m_s.Server.ServerName + " (9.00.5000.00): ", m.Texts[0]);
					// Texts are, in order, the edit form's own text, the recorded defaults
					// (severity 016, us_english, not logged) and the refusal of 50001.
					Assert.Equal("016 - General error that the user can correct | us_english | False", m.Texts[1]);
					Assert.Contains("You must specify 'REPLACE' to overwrite an existing message.", m.Texts[2]);
					Assert.Equal(3, m.Texts.Count);
				}
				// 50001 was refused, so its stored text is unchanged and 60000 is the number
				// stored instead.
				Assert.Equal("Nightly backup failed for database %s.", Stored(50001)[0]["text"]);
				DataRow stored = Stored(60000).Single();
				Assert.Equal(new object[] { 1033, 20, 0, "Archive %s is missing." }, new[] { stored["language_id"], stored["severity"], stored["is_event_logged"], stored["text"] });
				Assert.Contains("60000 us_english", Shown(form));
				Focus(form, "60000 us_english");
				DataRow row = View(form).GetDataRow(View(form).FocusedRowHandle);
				Assert.True((bool)row["logged"]);
				// Five rows: 50001 twice, 50002, 50003 and 60000.
				Assert.Equal("Messages found: 5", Total(form));
			}
		}

		[Fact]
		public void AnEditedMessageIsStoredAndShownInEveryLanguageRow()
		{
			using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con, 50001)))
			{
				Focus(form, "50001 us_english");
				// No numbers and a null language, so OK is pressed once with the number and
				// language the form opened with.
				using (Modals m = Editing(17, null, "Backup of %s failed.", false))
				{
					Ui.Call(form, "btnEdit_Click");
					Assert.Equal("Edit Message. Server - " + m_s.Server.ServerName + " (9.00.5000.00): Error number: | 50001 | Severity: | Language: | Message text: | Nightly backup failed for database %s.", m.Texts[0]);
					Assert.Equal("016 - General error that the user can correct | us_english | True", m.Texts[1]);
				}
				// Severity and logged flag are changed in both language rows of 50001, but the
				// text only in the us_english row.
				Assert.Equal(new object[] { 17, 17 }, Stored(50001).Select(r => r["severity"]));
				Assert.Equal(new object[] { 0, 0 }, Stored(50001).Select(r => r["is_event_logged"]));
				Assert.Equal("Backup of %s failed.", Stored(50001)[0]["text"]);
				GridView view = View(form);
				// The French row comes first in the grid and keeps its text.
				Assert.Equal(new[] { "17 False La sauvegarde de %s a échoué.", "17 False Backup of %s failed." },
					Enumerable.Range(0, 2).Select(i => view.GetDataRow(i)).Select(r => r["severity"] + " " + r["logged"] + " " + r["description"]));
			}
		}

		[Fact]
		public void AnEditedSystemMessageKeepsItsNumberAndTheServerRefusesIt()
		{
			using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con)))
			{
				Find(form, number: "8134");
				Focus(form, "8134 us_english");
				Form edit = null;
				using (Modals m = new Modals(f =>
				{
					// The first window is the edit form, left on 8134 with only its text changed;
					// the second is the server's refusal.
					if (edit == null)
					{
						edit = f;
						Ui.Get<Control>(edit, "memoText").Text = "Changed.";
						edit.BeginInvoke((Action)(() => Ui.Call(edit, "btnOK_Click")));
					}
					else
					{
						// The server's refusal is acknowledged, then the edit form cancelled.
						f.DialogResult = DialogResult.OK;
						edit.DialogResult = DialogResult.Cancel;
					}
				}))
				{
					Ui.Call(form, "btnEdit_Click");
					Assert.Equal(2, m.Texts.Count);
					Assert.EndsWith("User-defined error messages must have an ID greater than 50000.", m.Texts[1]);
				}
				Assert.Equal("Nightly backup failed for database %s.", Stored(50001)[0]["text"]);
				// Stored(8134)[1], the second row by language_id, still has its text.
				Assert.Equal("Divide by zero error encountered.", Stored(8134)[1]["text"]);
			}
		}

		[Fact]
		public void AUserMessageIsDeletedFromServerAndGridUnlessTheServerRefuses()
		{
			using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con, 50001)))
			{
				Focus(form, "50001 us_english");
				using (Modals m = new Modals(DialogResult.OK))
				{
					Ui.Call(form, "btnDelete_Click");
					Ui.WaitFor(() => m.Texts.Count == 1);
					// The us_english row is refused while its French version still exists.
					Assert.Contains("All localized versions of this message must be dropped", m.All);
				}
				Assert.Equal(2, Stored(50001).Length);
				Assert.Equal(2, Shown(form).Length);
				Focus(form, "50001 Français");
				// With the French row gone first, the delete goes through without any window.
				Ui.Call(form, "btnDelete_Click");
				Assert.Equal(new[] { 1033 }, Stored(50001).Select(r => (int)r["language_id"]));
				Assert.Equal(new[] { "50001 us_english" }, Shown(form));
				Assert.Equal("Messages found: 1", Total(form));
			}
		}

		[Fact]
		public void AMessagePickedWithOKGoesBackToTheAlertDialog()
		{
			AlertPropertiesControl alert = new AlertPropertiesControl(m_con, "Backup failed", false, false);
			using (SqlNSADOForm host = new SqlNSADOForm(alert))
			{
				host.Show();
				Ui.Pump(200);
				frmSearchErrorMessage search = null;
				using (Modals m = new Modals(f =>
				{
					search = (frmSearchErrorMessage)f;
					Assert.Equal(new[] { "50001 Français", "50001 us_english" }, Shown(search));
					Find(search, number: "8134");
					Focus(search, "8134 us_english");
					Ui.Get<Button>(search, "btnOK").PerformClick();
				}))
				{
					Ui.Call(alert, "btnSelectErrorNumber_Click");
				}
				Assert.Equal(DialogResult.OK, search.DialogResult);
				Assert.Equal(8134, search.SelectedMessageNumber);
				Assert.Equal("Divide by zero error encountered.", search.SelectedMessageText);
				Assert.False(search.SelectedMessageLogged);
				// The picked number is copied into the alert's editErrorNumber field.
				Assert.Equal("8134", Ui.Get<Control>(alert, "editErrorNumber").Text);
			}
		}

		[Fact]
		public void HelpAsksTheHostForTheSearchAndEditTopicsUnlessTurnedOff()
		{
			List<HelpTopics> asked = new List<HelpTopics>();
			SendHelpRequestHandler listen = (sender, topic) => asked.Add(topic);
			HelpFile.HelpRequest += listen;
			try
			{
				// The dialogs run twice, help on then off; the edit form's help button follows the
				// same static flag.
				foreach (bool on in new[] { true, false })
				{
					frmSearchErrorMessage.ShowHelp = on;
					using (frmSearchErrorMessage form = Open(new frmSearchErrorMessage(m_con)))
					using (Modals m = new Modals(f =>
					{
						Assert.Equal(on, Enabled(f, "buttonHelp"));
						Ui.Get<Button>(f, "buttonHelp").PerformClick();
						Ui.Call(f, "OnHelpRequested", new HelpEventArgs(Point.Empty));
						f.DialogResult = DialogResult.Cancel;
					}))
					{
						Assert.Equal(on, Enabled(form, "buttonHelp"));
						Ui.Get<Button>(form, "buttonHelp").PerformClick();
						Ui.Call(form, "OnHelpRequested", new HelpEventArgs(Point.Empty));
						Ui.Call(form, "btnNew_Click");
						// Only the edit form was opened, and it was cancelled at once.
						Assert.Single(m.Texts);
					}
				}
				// Only the pass with help on raises requests: two from the search form, two from
				// the edit form.
				Assert.Equal(new[] { HelpTopics.ErrorMessage_Search, HelpTopics.ErrorMessage_Search, HelpTopics.ErrorMessage_Edit, HelpTopics.ErrorMessage_Edit }, asked.ToArray());
			}
			finally
			{
				HelpFile.HelpRequest -= listen;
				frmSearchErrorMessage.ShowHelp = true;
			}
		}

		[Fact]
		public void SystemMessagesAndMessagesOutOfSqlServerRulesAreRefused()
		{
			ErrorMessageSearchPL pl = new ErrorMessageSearchPL(m_con);
			int before = Messages.Rows.Count;
			// 50000 is refused with the same number as system message 8134: user numbers must be
			// above 50000.
			Refused(() => pl.AddMessage(50000, 16, "x", "us_english", false), 15040);
			Refused(() => pl.ReplaceMessage(8134, 16, "x", "us_english"), 15040);
			Refused(() => pl.DeleteMessage(8134, "us_english"), 15178);
			// Severity 26 is refused with its own number.
			Refused(() => pl.AddMessage(60001, 26, "x", "us_english", false), 15041);
			// A Deutsch row can't come before a us_english row exists, and an unknown language is
			// refused separately.
			Refused(() => pl.AddMessage(60001, 16, "x", "Deutsch", false), 15279);
			Refused(() => pl.AddMessage(60001, 16, "x", "Klingon", false), 15033);
			pl.AddMessage(60001, 16, "x", "us_english", false);
			// Once a us_english row exists, a Deutsch copy with a different severity (10 against
			// 16) is refused.
			Refused(() => pl.AddMessage(60001, 10, "y", "Deutsch", false), 15304);
			Refused(() => pl.SetMessageLogged(60002, true), 15179);
			// Of all these calls, only the us_english 60001 added a row.
			Assert.Equal(before + 1, Messages.Rows.Count);
			Assert.Equal("Divide by zero error encountered.", Stored(8134)[1]["text"]);
		}
	}
}
