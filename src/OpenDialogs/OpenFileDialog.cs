/*
 * Lets the user pick a file path on the server, from a tree that BrowseHelper fills on demand.
 * Root nodes come from the server's media list, and every real node has a Tag of "disk", "folder"
 * or "file". Disks and folders get a "temp" placeholder child, which their first expand replaces
 * with sub-folders and then the files that match the filter. A node's FullPath, joined with the
 * tree's default backslash separator, is the path passed to BrowseHelper. OK joins the selected
 * folder with the typed name into SelectedPath.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.BrowseHelper;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs
{
	/// <summary>
	/// Chooses a file on the server: its drives, folders and the files that match the filter.
	/// </summary>
	public class OpenFileDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.Label lblFileName;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Label lblFilter;
		private System.Windows.Forms.ComboBox cbFilter;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;

		private BrowseHelper m_brHelper;
		private string m_serverName;
		/// <summary>
		/// Stays empty unless OK completes.
		/// </summary>
		private string m_selectedPath = string.Empty;

		public string SelectedPath
		{
			get {return m_selectedPath;}
		}

		public string Description
		{
			get {return lblDescription.Text;}
			set {lblDescription.Text = value;}
		}

		/// <param name="File">Full path of the file to start at; its folder is opened and its name
		/// shown.</param>
		public OpenFileDialog(System.Data.SqlClient.SqlConnection connection, string File)
		{
			InitializeComponent();
			m_serverName = ADOHelper.GetServerNameFromConnectionString(connection.ConnectionString);
			btnOK.Text = Settings.Resource.Dialogs.GetResString("btnOK");
			btnCancel.Text = Settings.Resource.Dialogs.GetResString("btnCancel");
			lblFileName.Text = Settings.Resource.Dialogs.GetResString("lblFileName");
			lblFilter.Text = Settings.Resource.Dialogs.GetResString("lblFilter");
			this.Text = Settings.Resource.Dialogs.GetResString("frmOpenFileDialog") + " - " + m_serverName;
			m_brHelper = new BrowseHelper(connection);
			foreach (string s in m_brHelper.MediaList)
			{
				AddNode(tree.Nodes, s.Substring(0, s.Length - 1), "disk");
			}
			// For "C:\Data\a.txt" the name becomes "a.txt" and "C:\Data" is opened. A path without
			// a backslash is taken whole as the name, and nothing is opened.
			int slash = File.LastIndexOf(@"\");
			txtFileName.Text = File.Substring(slash + 1);
			if (slash > 0)
			{
				BrowseToFolder(File.Substring(0, slash), tree.Nodes);
			}
		}

		private TreeNode AddNode(TreeNodeCollection nodes, string text, string kind)
		{
			TreeNode tn = nodes.Add(text);
			tn.Tag = kind;
			if (kind != "file")
			{
				// Placeholder child, so the node can be expanded; its content is read on first expand.
				tn.Nodes.Add("temp");
			}
			return tn;
		}

		/// <summary>
		/// Matches the first path segment, case-insensitively, against disk and folder nodes.
		/// Expand fires BeforeExpand, which loads the children before the rest of the path is
		/// sought among them. "C:\Data\Logs" goes to "C:", then "Data", then "Logs". At the first
		/// segment with no match the walk stops, leaving the last match selected.
		/// </summary>
		private void BrowseToFolder(string folder, TreeNodeCollection tnc)
		{
			string t = folder.Substring(0, folder.IndexOf(@"\") > 0 ? folder.IndexOf(@"\") : folder.Length);
			foreach (TreeNode n in tnc)
			{
				if (n.Text.ToUpper() == t.ToUpper() && n.Tag.ToString() != "file")
				{
					n.Expand();
					tree.SelectedNode = n;
					if (t != folder)
					{
						BrowseToFolder(folder.Substring(folder.IndexOf(@"\") + 1), n.Nodes);
					}
					return;
				}
			}
		}

		/// <summary>
		/// Lists a folder's sub-folders, then its files that match the filter.
		/// </summary>
		private void LoadFolder(TreeNode node)
		{
			node.Nodes.Clear();
			foreach (string d in m_brHelper.BrowseFolderForDirs(node.FullPath))
			{
				AddNode(node.Nodes, d, "folder");
			}
			// Turns the wildcard text into an anchored, case-insensitive regex: "*.txt" becomes
			// "^.*\.txt$" and matches "ERR.TXT". An empty filter becomes "^$", which lists no
			// files.
			Regex filter = new Regex("^" + Regex.Escape(cbFilter.Text.Trim()).Replace(@"\*", ".*").Replace(@"\?", ".") + "$", RegexOptions.IgnoreCase);
			foreach (string f in m_brHelper.BrowseFolderForFiles(node.FullPath))
			{
				if (filter.IsMatch(f))
				{
					AddNode(node.Nodes, f, "file");
				}
			}
		}

		private void tree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// AddNode always gives a real node a Tag, so the null Tag tells the placeholder apart
			// from a folder named "temp". A folder that is already loaded is not read again.
			if ((e.Node.Nodes.Count == 1) && (e.Node.Nodes[0].Text == "temp") && (e.Node.Nodes[0].Tag == null))
			{
				try
				{
					LoadFolder(e.Node);
				}
				catch (Exception ex)
				{
					MsgBox.ShowError(this, ex.Message, this.Text);
				}
			}
		}

		private void tree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Selecting a folder leaves the typed name unchanged.
			if (e.Node.Tag.ToString() == "file")
			{
				txtFileName.Text = e.Node.Text;
			}
		}

		private void cbFilter_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Folders already read are read again with the new filter. The folder is selected first:
			// the reload removes a selected file's node, and the tree would select another folder.
			TreeNode folder = tree.SelectedNode;
			if (folder != null && folder.Tag.ToString() == "file")
			{
				folder = folder.Parent;
			}
			if (folder != null && folder.IsExpanded)
			{
				tree.SelectedNode = folder;
				LoadFolder(folder);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			TreeNode folder = tree.SelectedNode;
			if (folder != null && folder.Tag.ToString() == "file")
			{
				folder = folder.Parent;
			}
			string name = txtFileName.Text.Trim();
			// With no folder selected or an empty name, OK does nothing and the dialog stays open.
			// Folder "C:\Data" with name "a.txt" gives "C:\Data\a.txt", while "D:\x.log" has its
			// colon at index 1 and is kept as it is.
			if (folder == null || name.Length == 0)
			{
				return;
			}
			// A name that holds a drive is a full path already.
			m_selectedPath = name.IndexOf(":") > 0 ? name : folder.FullPath + @"\" + name;
			DialogResult = DialogResult.OK;
			Close();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// The filter box starts at "*.*". HideSelection is off, so the selected folder stays
		/// marked while the name box has focus.
		/// </summary>
		private void InitializeComponent()
		{
			this.tree = new System.Windows.Forms.TreeView();
			this.lblDescription = new System.Windows.Forms.Label();
			this.lblFileName = new System.Windows.Forms.Label();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.lblFilter = new System.Windows.Forms.Label();
			this.cbFilter = new System.Windows.Forms.ComboBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblDescription.Location = new System.Drawing.Point(12, 4);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(372, 36);
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tree
			// 
			this.tree.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right;
			this.tree.HideSelection = false;
			this.tree.Location = new System.Drawing.Point(8, 44);
			this.tree.Name = "tree";
			this.tree.Size = new System.Drawing.Size(376, 300);
			this.tree.TabIndex = 0;
			this.tree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeExpand);
			this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
			// 
			// lblFileName
			// 
			this.lblFileName.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblFileName.Location = new System.Drawing.Point(8, 355);
			this.lblFileName.Name = "lblFileName";
			this.lblFileName.Size = new System.Drawing.Size(72, 16);
			// 
			// txtFileName
			// 
			this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.txtFileName.Location = new System.Drawing.Point(84, 352);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(300, 20);
			this.txtFileName.TabIndex = 1;
			// 
			// lblFilter
			// 
			this.lblFilter.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			this.lblFilter.Location = new System.Drawing.Point(8, 381);
			this.lblFilter.Name = "lblFilter";
			this.lblFilter.Size = new System.Drawing.Size(72, 16);
			// 
			// cbFilter
			// 
			this.cbFilter.Anchor = ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right);
			this.cbFilter.Items.AddRange(new object[] {"*.*", "*.txt", "*.log"});
			this.cbFilter.Location = new System.Drawing.Point(84, 378);
			this.cbFilter.Name = "cbFilter";
			this.cbFilter.Size = new System.Drawing.Size(300, 21);
			this.cbFilter.TabIndex = 2;
			this.cbFilter.Text = "*.*";
			this.cbFilter.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(224, 409);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 23);
			this.btnOK.TabIndex = 3;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(308, 409);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 23);
			this.btnCancel.TabIndex = 4;
			// 
			// OpenFileDialog
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 441);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.tree);
			this.Controls.Add(this.lblFileName);
			this.Controls.Add(this.txtFileName);
			this.Controls.Add(this.lblFilter);
			this.Controls.Add(this.cbFilter);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "OpenFileDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}
		#endregion
	}
}
