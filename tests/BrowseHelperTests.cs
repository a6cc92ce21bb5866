/*
 * Exercises the server-side folder and file browse dialogs, and the BrowseHelper calls behind
 * them, against a StandIn server whose drives are folders under a fresh temporary directory. The
 * constructor builds drives C and D, with C\Backup\full.bak, and Dispose deletes the whole tree.
 * Helpers drive the TreeView as a user would: keys go through its OnKeyDown, names are typed into
 * the visible label-edit TextBox, and results are read back from disk with Folders. Each dialog is
 * shown and Ui.Pump is called before any control is read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.BrowseHelper;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs;
using Xunit;

namespace Quest.DBAdmin.MsSql.SqlNsJM.Tests
{
	public class BrowseHelperTests : IDisposable
	{
		private readonly StandIn m_s = new StandIn();
		/// <summary>
		/// A GUID in "N" form (32 hex digits, no dashes) gives each test instance its own root, so
		/// runs never share or collide on folders.
		/// </summary>
		private readonly string m_root = Path.Combine(Path.GetTempPath(), "browse-" + Guid.NewGuid().ToString("N"));

		public BrowseHelperTests()
		{
			// Drive letters map to folders under m_root\server: C:\Backup is server\C\Backup,
			// which Local and the assertions rely on.
			m_s.Server.FilesRoot = Path.Combine(m_root, "server");
			// D stays empty; it is there so the tree lists two drives, "C:" and "D:".
			Directory.CreateDirectory(Path.Combine(m_root, "server", "D"));
			Directory.CreateDirectory(Path.Combine(m_root, "server", "C", "Backup"));
			File.WriteAllText(Path.Combine(m_root, "server", "C", "Backup", "full.bak"), "x");
		}

		public void Dispose()
		{
			// The server is disposed before the folder tree it serves is deleted recursively.
			m_s.Dispose();
			Directory.Delete(m_root, true);
		}

		private string Local(string path)
		{
			return Path.Combine(m_root, "server", "C", path);
		}

		private static T Open<T>(T dialog) where T : Form
		{
			dialog.Show();
			Ui.Pump(100);
			return dialog;
		}

		private static string[] Texts(TreeNodeCollection nodes)
		{
			return nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
		}

		private static TreeNode Node(TreeView tree, string path)
		{
			TreeNode node = null;
			foreach (string part in path.Split('\\'))
			{
				// Single fails the test at the first path part that has no node, or more than one,
				// with that text; each level is expanded before its children are searched.
				node = (node == null ? tree.Nodes : node.Nodes).Cast<TreeNode>().Single(n => n.Text == part);
				node.Expand();
			}
			return node;
		}

		/// <summary>A key pressed in the tree.</summary>
		private static void Key(TreeView tree, Keys key)
		{
			Ui.Call(tree, "OnKeyDown", new KeyEventArgs(key));
		}

		/// <summary>Types a name into the label being edited and presses Enter.</summary>
		private static void Type(TreeView tree, string name)
		{
			tree.Controls.OfType<TextBox>().Single(t => t.Visible).Text = name;
			Func<TreeNodeCollection, TreeNode> editing = null;
			// The lambda is declared as null first so it can call itself; it searches depth-first
			// and yields null when no node is in label edit.
			editing = nodes => nodes.Cast<TreeNode>().Select(n => n.IsEditing ? n : editing(n.Nodes)).FirstOrDefault(n => n != null);
			// EndEdit(false) commits rather than cancels, so the typed name goes through the
			// tree's own label-edit handling.
			editing(tree.Nodes).EndEdit(false);
		}

		private string[] Folders(string path)
		{
			// Names are sorted so the assertions don't depend on the order the file system lists
			// folders.
			return Directory.GetDirectories(Local(path)).Select(Path.GetFileName).OrderBy(n => n).ToArray();
		}

		[Fact]
		public void TheFolderDialogOpensAtAFolderCreatesRenamesAndDeletesFoldersAndChoosesOne()
		{
			Directory.CreateDirectory(Local("Backup/Old"));
			using (SqlConnection con = m_s.Connection())
			using (OpenFolderDialog dlg = Open(new OpenFolderDialog(con, @"c:\backup")))
			using (Modals m = new Modals(DialogResult.OK, DialogResult.OK, DialogResult.No, DialogResult.Yes))
			{
				TreeView tree = Ui.Get<TreeView>(dlg, "tree");
				Assert.Equal(new[] { "C:", "D:" }, Texts(tree.Nodes));
				// Opened with lowercase "c:\backup", the dialog still selects the C:\Backup node.
				Assert.Equal(@"C:\Backup", tree.SelectedNode.FullPath);
				Assert.Equal(new[] { "Old" }, Texts(tree.SelectedNode.Nodes));

				// Insert adds "New Folder" under the selection for its name to be typed; a name the
				// server refuses (a file's) takes the new node away again.
				Key(tree, Keys.Insert);
				Type(tree, "full.bak");
				// The four Modals answers line up, in order, with two error boxes and the two
				// delete confirmations; error 183 comes back because a file named full.bak already
				// exists there.
				Assert.Contains("xp_create_subdir() returned error 183", m.Texts[0]);
				Assert.Equal(new[] { "Old" }, Texts(tree.SelectedNode.Nodes));
				Key(tree, Keys.Insert);
				// The surrounding spaces are dropped: the folder is created as "Daily".
				Type(tree, " Daily ");
				Assert.Equal(new[] { "Daily", "Old" }, Folders("Backup"));
				TreeNode daily = Node(tree, @"C:\Backup\Daily");
				tree.SelectedNode = daily;
				Key(tree, Keys.F2);
				// Renaming to "Old", a name already taken, is refused and the node keeps its path.
				Type(tree, "Old");
				Assert.Contains("returned error 183", m.All);
				Assert.Equal(@"C:\Backup\Daily", daily.FullPath);
				Key(tree, Keys.F2);
				Type(tree, "Weekly");
				Assert.Equal(new[] { "Old", "Weekly" }, Folders("Backup"));

				// The first confirmation is answered No, so the folder stays; the second is
				// answered Yes.
				Key(tree, Keys.Delete);
				Assert.Equal(new[] { "Old", "Weekly" }, Folders("Backup"));
				Key(tree, Keys.Delete);
				Assert.Equal(new[] { "Old" }, Folders("Backup"));
				Assert.Equal(new[] { "Old" }, Texts(Node(tree, @"C:\Backup").Nodes));
				Assert.Equal("Browse Folder: Are you sure you want to delete the selected folder?", m.Texts[2]);
				Assert.Equal(4, m.Texts.Count);

				tree.SelectedNode = Node(tree, @"C:\Backup\Old");
				Ui.Call(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.Equal(@"C:\Backup\Old", dlg.SelectedPath);
			}
		}

		[Fact]
		public void TheFileDialogBrowsesTheServersFilesThroughAFilterAndChoosesOne()
		{
			File.WriteAllText(Local("Backup/step.log"), "");
			using (SqlConnection con = m_s.Connection())
			using (UI.OpenDialogs.OpenFileDialog dlg = new UI.OpenDialogs.OpenFileDialog(con, ""))
			{
				// As the job step dialog opens it for an output file not set yet.
				dlg.Description = "Select the output file";
				Open(dlg);
				TreeView tree = Ui.Get<TreeView>(dlg, "tree");
				Assert.Equal(new[] { "C:", "D:" }, Texts(tree.Nodes));
				TreeNode backup = Node(tree, @"C:\Backup");
				Assert.Equal(new[] { "full.bak", "step.log" }, Texts(backup.Nodes));
				tree.SelectedNode = backup;
				Ui.Get<ComboBox>(dlg, "cbFilter").SelectedItem = "*.log";
				Assert.Equal(new[] { "step.log" }, Texts(backup.Nodes));
				tree.SelectedNode = backup.Nodes[0];
				Assert.Equal("step.log", Ui.Get<Control>(dlg, "txtFileName").Text);
				Ui.Call(dlg, "btnOK_Click");
				Assert.Equal(DialogResult.OK, dlg.DialogResult);
				Assert.Equal(@"C:\Backup\step.log", dlg.SelectedPath);
			}
		}

		private static void Refused(Action a, int osError)
		{
			// The trailing comma keeps, for example, error 18 from matching a message that reports
			// 183.
			Assert.Contains("returned error " + osError + ",", Assert.Throws<SqlException>(a).Message);
		}

		[Fact]
		public void PathsOutsideTheDrivesDriveRootsAndUnsafeChangesAreRefused()
		{
			using (SqlConnection con = m_s.Connection())
			{
				BrowseHelper b = new BrowseHelper(con);
				// Climbing above the drive root with ".." is refused and nothing is created beside
				// the server folder.
				Refused(() => b.CreateDir(@"C:\..\..\outside"), 5);
				Assert.False(Directory.Exists(Path.Combine(m_root, "outside")));
				// A drive the server lacks (E:) and a UNC share are refused with different
				// numbers.
				Refused(() => b.BrowseFolderForDirs("E:"), 15);
				Refused(() => b.BrowseFolderForDirs(@"\\server\share"), 123);
				// Drive roots can be neither renamed nor deleted.
				Refused(() => b.RenameDir("C:", "X"), 5);
				Refused(() => b.DeleteDir(@"D:\"), 5);
				// A new name that carries a path part is refused, so a folder can't be moved by
				// renaming.
				Refused(() => b.RenameDir(@"C:\Backup", @"..\Moved"), 123);
				Refused(() => b.RenameDir(@"C:\Missing", "Other"), 3);
				b.CreateDir(@"C:\Other");
				// Error 183 here comes from renaming onto the just-created Other.
				Refused(() => b.RenameDir(@"C:\Backup", "Other"), 183);
				// Backup still holds full.bak, so deleting it is refused and the file survives.
				Refused(() => b.DeleteDir(@"C:\Backup"), 145);
				Assert.True(File.Exists(Local("Backup/full.bak")));
				Assert.True(Directory.Exists(Path.Combine(m_root, "server", "D")));
			}
		}
	}
}
