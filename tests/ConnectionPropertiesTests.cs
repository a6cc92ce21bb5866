/*
 * Opens ConnectionPropertiesForm on a connection to the StandIn server and checks what its
 * AdvancedPropertyGrid shows and how its buttons and help behave. The grid is read through its
 * inner DataGridView, each row becoming "caption = value", or a bare caption for a group line.
 * Toolbar clicks and row selections are replayed through the grid's own handlers and CurrentCell.
 * The help test hooks the static HelpFile.HelpRequest event and switches off the static ShowHelp
 * flag, so a finally block restores both for later tests.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	/// <summary>
	/// The connection properties form, opened as the host opens it, on the stand-in.
	/// </summary>
	public class ConnectionPropertiesTests : IDisposable
	{
		private readonly StandIn m_s = new StandIn();

		public void Dispose()
		{
			m_s.Dispose();
		}

		private static ConnectionPropertiesForm Open(SqlConnection con)
		{
			ConnectionPropertiesForm form = new ConnectionPropertiesForm(con);
			form.Show();
			Ui.Pump(100);
			return form;
		}

		private static AdvancedPropertyGrid Grid(ConnectionPropertiesForm form)
		{
			// apg is the property grid on the form's inner control, m_control.
			return Ui.Get<ConnectionPropertiesControlNUI>(form, "m_control").apg;
		}

		/// <summary>The lines the property grid shows: its rows as "caption = value", its groups by caption.</summary>
		private static DataGridView Lines(AdvancedPropertyGrid apg)
		{
			return Ui.Get<DataGridView>(Ui.Get<object>(apg, "vg"), "grid");
		}

		private static string[] Shown(AdvancedPropertyGrid apg)
		{
			return Lines(apg).Rows.Cast<DataGridViewRow>()
				.Select(r => ((string)r.Cells[0].Value).Trim() + (r.Cells[1].Value == null ? "" : " = " + r.Cells[1].Value)).ToArray();
		}

		/// <summary>Clicks a toolbar button of the grid; a toggle button changes its state first.</summary>
		private static void Press(AdvancedPropertyGrid apg, string button)
		{
			ToolBarButton b = Ui.Get<ToolBarButton>(apg, button);
			b.Pushed = !b.Pushed;
			Ui.Call(apg, "toolBar1_ButtonClick", b.Parent, new ToolBarButtonClickEventArgs(b));
		}

		/// <summary>Clicks the line with the caption and returns the name and description shown below the grid.</summary>
		private static string Describe(AdvancedPropertyGrid apg, string caption)
		{
			DataGridView lines = Lines(apg);
			// Single needs the caption to be unique among the lines shown in the current view.
			lines.CurrentCell = lines.Rows.Cast<DataGridViewRow>().Single(r => ((string)r.Cells[0].Value).Trim() == caption).Cells[0];
			return Ui.Get<Label>(apg, "lblName").Text + ": " + Ui.Get<Label>(apg, "lblDescr").Text;
		}

		[Fact]
		public void TheSessionAndServerPropertiesShowInCategoriesAndAlphabeticallyWithDescriptions()
		{
			m_s.Server.ServerName = "AGENTHOST";
			// The catalog and timeout are set so that "Database = msdb" and "Connection timeout =
			// 7" can be checked.
			SqlConnectionStringBuilder cs = new SqlConnectionStringBuilder(m_s.Server.ConnectionString("agent_admin"));
			cs.InitialCatalog = "msdb";
			cs.ConnectTimeout = 7;
			using (SqlConnection con = new SqlConnection(cs.ConnectionString))
			using (ConnectionPropertiesForm form = Open(con))
			{
				Assert.Equal("Connection Properties", form.Text);
				AdvancedPropertyGrid apg = Grid(form);
				string[] categorized = Shown(apg);
				// Values that differ from run to run (SPID, packet size, platform, memory) are cut
				// back to their captions before comparison, and the rest must match exactly, group
				// lines included.
				Assert.Equal(new[]
				{
					"Authentication", "Authentication mode = SQL Server Authentication", "User name = agent_admin",
					"Connection", "Database = msdb", "SPID", "Network protocol = TCP", "Network packet size", "Connection timeout = 7", "Execution timeout = 30", "Encrypted = False",
					"Product", "Product name = Microsoft SQL Server Developer Edition", "Product version = 9.00.5000.00 SP4", "Server name = AGENTHOST", "Instance name = ",
					"Language = us_english", "Server collation = SQL_Latin1_General_CP1_CI_AS",
					"Server environment", "Computer name = " + Environment.MachineName, "Operating system = " + Environment.OSVersion.VersionString, "Platform", "Physical memory (MB)", "Processors = " + Environment.ProcessorCount,
				}, categorized.Select(l => l.StartsWith("SPID") || l.StartsWith("Network packet") || l.StartsWith("Platform") || l.StartsWith("Physical") ? l.Substring(0, l.IndexOf(" = ")) : l));
				// categorized[5] is "SPID = n"; Substring(7) skips the seven characters of "SPID =
				// ".
				Assert.True(int.Parse(categorized[5].Substring(7)) > 50);
				Assert.Equal("Database: The current database of this connection.", Describe(apg, "Database"));
				Assert.Equal("Product: Product group.", Describe(apg, "Product"));

				Press(apg, "tbbAlph");
				// Only value lines contain " = " (even "Instance name = " with its empty value),
				// so the group captions drop out here.
				string[] rows = categorized.Where(l => l.Contains(" = ")).ToArray();
				// The alphabetical view shows a single "Alphabetical" group, then every value line
				// sorted without regard to case.
				Assert.Equal(new[] { "Alphabetical" }.Concat(rows.OrderBy(l => l, StringComparer.OrdinalIgnoreCase)), Shown(apg));
				Assert.Equal("Server collation: The default collation of the server.", Describe(apg, "Server collation"));
				Press(apg, "tbbCath");
				// Switching back restores the categorized lines exactly, in their original order.
				Assert.Equal(categorized, Shown(apg));
			}
		}

		[Fact]
		public void CloseAndEscCloseTheFormAndHelpAsksTheHostForTheTopicUnlessTurnedOff()
		{
			List<HelpTopics> asked = new List<HelpTopics>();
			SendHelpRequestHandler listen = (sender, topic) => asked.Add(topic);
			HelpFile.HelpRequest += listen;
			try
			{
				using (SqlConnection con = m_s.Connection())
				{
					ConnectionPropertiesForm form = Open(con);
					ConnectionPropertiesControlNUI control = Ui.Get<ConnectionPropertiesControlNUI>(form, "m_control");
					// The Help button and F1 (OnHelpRequested) each raise one request for the same
					// topic.
					Ui.Get<Button>(control, "btnHelp").PerformClick();
					Ui.Call(control, "OnHelpRequested", new HelpEventArgs(Point.Empty));
					Assert.Equal(new[] { HelpTopics.ConnectionProperties, HelpTopics.ConnectionProperties }, asked.ToArray());
					Ui.Get<Button>(control, "btnClose").PerformClick();
					// Close disposes the form, so it is opened afresh for the second half.
					Assert.True(form.IsDisposed);

					// ShowHelp is static and read by forms opened after it is set: the button is
					// then disabled and F1 raises nothing, so the count stays at 2.
					ConnectionPropertiesControlNUI.ShowHelp = false;
					form = Open(con);
					control = Ui.Get<ConnectionPropertiesControlNUI>(form, "m_control");
					Assert.False(Ui.Get<Button>(control, "btnHelp").Enabled);
					Ui.Call(control, "OnHelpRequested", new HelpEventArgs(Point.Empty));
					Assert.Equal(2, asked.Count);
					// Escape, through ProcessDialogKey, closes and disposes the form like Close.
					Ui.Call(form, "ProcessDialogKey", Keys.Escape);
					Assert.True(form.IsDisposed);
				}
			}
			finally
			{
				HelpFile.HelpRequest -= listen;
				ConnectionPropertiesControlNUI.ShowHelp = true;
			}
		}
	}
}
