/*
 * A modal folder picker for a SQL Server machine: it lists drives and directories through a
 * BrowseHelper built from the given connection, and can create, rename and delete folders there.
 * Drives are loaded at construction. Every drive and folder node gets an untagged "temp" child,
 * which tree_BeforeExpand swaps for the real subfolders the first time the node is expanded. The
 * Tag strings "disk", "folder" and "new" decide which create, delete and rename actions the menu,
 * toolbar and label-edit handlers allow. OK stores the selected node's FullPath in SelectedPath
 * and closes the dialog.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.BrowseHelper;
using Quest.DBAdmin.MsSql.SqlNsJM.PL.Utils;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.OpenDialogs
{
	public class OpenFolderDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TreeView tree;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnOK;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnCreateFolder;
		private System.Windows.Forms.Label lblDescription;
		private System.Windows.Forms.ContextMenu cm;
		private System.Windows.Forms.MenuItem miAdd;
		private System.Windows.Forms.MenuItem miDelete;
		private System.Windows.Forms.MenuItem miRename;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.Windows.Forms.ToolBarButton tbbCreate;
		private System.Windows.Forms.ToolBarButton tbbDelete;
		private System.Windows.Forms.ToolBarButton tbbRename;
		private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ImageList imageList2;

		/// <summary>
		/// Does all the server-side directory work: listing drives and subfolders, and creating,
		/// renaming and deleting folders.
		/// </summary>
		private BrowseHelper	m_brHelper;
		private string	m_serverName;
		private string	m_selectedPath = string.Empty;
		public string SelectedPath
		{
			get {return m_selectedPath;}
		}
		public string Caption
		{
			get
			{
				return this.Text;
			}
			set
			{
				// Appends the server name, so the title reads "value - server".
				this.Text = value + " - " + m_serverName;
			}
		}
		public string Description
		{
			get
			{
				return lblDescription.Text;
			}
			set
			{
				lblDescription.Text = value;
			}
		}

		private System.Windows.Forms.PictureBox pb;
		/// <summary>
		/// Set to false when no drive could be listed; OpenFolderDialog_Load then closes the dialog
		/// with Cancel.
		/// </summary>
		private bool m_successLoad = true;

		public OpenFolderDialog(System.Data.SqlClient.SqlConnection connection, string Folder)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// m_serverName is not assigned yet at this point, so the title built here lacks the
			// server name; OpenFolderDialog_Load rebuilds it.
			Localize();
			tree.ImageList = imageList2;
			tree.ImageIndex = 0;
			tree.SelectedImageIndex = 1;
			m_serverName = ADOHelper.GetServerNameFromConnectionString(connection.ConnectionString);
			m_brHelper = new BrowseHelper(connection);
			LoadMedias();
			if(tree.Nodes.Count > 0)
			{
				// Folder is a backslash path whose first segment matches a drive node's text, e.g.
				// C:\Backup\Daily; an empty string selects the first drive.
				if(Folder != string.Empty)
				{
					BrowseToFolder(Folder, tree.Nodes);
				}
				else
				{
					if(tree.Nodes.Count > 0)
					{
						BrowseToFolder(tree.Nodes[0].Text, tree.Nodes);
					}
				}
			}
			else
			{
				btnOK.Enabled = false;
				// With no drives listed, nothing can be chosen, so OK is disabled and the error is
				// shown before the form appears.
				MsgBox.ShowException(Settings.Resource.Dialogs.GetResString("msgNoPermis"),Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog"));
				m_successLoad = false;
			}
			pb.Visible = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenFolderDialog));
			this.tree = new System.Windows.Forms.TreeView();
			this.cm = new System.Windows.Forms.ContextMenu();
			this.miAdd = new System.Windows.Forms.MenuItem();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miRename = new System.Windows.Forms.MenuItem();
			this.imageList2 = new System.Windows.Forms.ImageList(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCreateFolder = new System.Windows.Forms.Button();
			this.lblDescription = new System.Windows.Forms.Label();
			this.toolBar1 = new System.Windows.Forms.ToolBar();
			this.tbbCreate = new System.Windows.Forms.ToolBarButton();
			this.tbbDelete = new System.Windows.Forms.ToolBarButton();
			this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
			this.tbbRename = new System.Windows.Forms.ToolBarButton();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.pb = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// tree
			// 
			this.tree.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.tree.ContextMenu = this.cm;
			this.tree.ImageList = this.imageList2;
			this.tree.LabelEdit = true;
			this.tree.Location = new System.Drawing.Point(8, 64);
			this.tree.Name = "tree";
			this.tree.Size = new System.Drawing.Size(376, 328);
			this.tree.TabIndex = 0;
			this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
			this.tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDown);
			this.tree.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterExpand);
			this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
			this.tree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tree_AfterLabelEdit);
			this.tree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeExpand);
			this.tree.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tree_BeforeLabelEdit);
			// 
			// cm
			// 
			this.cm.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																			   this.miAdd,
																			   this.miDelete,
																			   this.menuItem1,
																			   this.miRename});
			this.cm.Popup += new System.EventHandler(this.cm_Popup);
			// 
			// miAdd
			// 
			this.miAdd.Index = 0;
			this.miAdd.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
			this.miAdd.Text = "Add";
			this.miAdd.Click += new System.EventHandler(this.miAdd_Click);
			// 
			// miDelete
			// 
			this.miDelete.Index = 1;
			this.miDelete.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
			this.miDelete.Text = "Delete";
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 2;
			this.menuItem1.Text = "-";
			// 
			// miRename
			// 
			this.miRename.Index = 3;
			this.miRename.Shortcut = System.Windows.Forms.Shortcut.CtrlR;
			this.miRename.Text = "Rename";
			this.miRename.Click += new System.EventHandler(this.miRename_Click);
			// 
			// imageList2
			// 
			this.imageList2.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList2.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList2.ImageStream")));
			this.imageList2.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(304, 401);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(76, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnOK.Location = new System.Drawing.Point(220, 401);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(76, 23);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCreateFolder
			// 
			this.btnCreateFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnCreateFolder.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.btnCreateFolder.Location = new System.Drawing.Point(12, 411);
			this.btnCreateFolder.Name = "btnCreateFolder";
			this.btnCreateFolder.Size = new System.Drawing.Size(88, 24);
			this.btnCreateFolder.TabIndex = 2;
			this.btnCreateFolder.Text = "Create folder";
			this.btnCreateFolder.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.btnCreateFolder.Visible = false;
			this.btnCreateFolder.Click += new System.EventHandler(this.btnCreateFolder_Click);
			// 
			// lblDescription
			// 
			this.lblDescription.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right);
			this.lblDescription.Location = new System.Drawing.Point(12, 4);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(372, 36);
			this.lblDescription.TabIndex = 3;
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// toolBar1
			// 
			this.toolBar1.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
			this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.tbbCreate,
																						this.tbbDelete,
																						this.toolBarButton1,
																						this.tbbRename});
			this.toolBar1.ButtonSize = new System.Drawing.Size(16, 16);
			this.toolBar1.Dock = System.Windows.Forms.DockStyle.None;
			this.toolBar1.DropDownArrows = true;
			this.toolBar1.ImageList = this.imageList1;
			this.toolBar1.Location = new System.Drawing.Point(8, 40);
			this.toolBar1.Name = "toolBar1";
			this.toolBar1.ShowToolTips = true;
			this.toolBar1.Size = new System.Drawing.Size(376, 28);
			this.toolBar1.TabIndex = 6;
			this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
			// 
			// tbbCreate
			// 
			this.tbbCreate.ImageIndex = 0;
			this.tbbCreate.ToolTipText = "*Create folder";
			// 
			// tbbDelete
			// 
			this.tbbDelete.ImageIndex = 1;
			this.tbbDelete.ToolTipText = "*Delete folder";
			// 
			// toolBarButton1
			// 
			this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
			// 
			// tbbRename
			// 
			this.tbbRename.ImageIndex = 2;
			this.tbbRename.ToolTipText = "*Rename folder";
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// pb
			// 
			this.pb.Location = new System.Drawing.Point(324, 8);
			this.pb.Name = "pb";
			this.pb.Size = new System.Drawing.Size(56, 50);
			this.pb.TabIndex = 7;
			this.pb.TabStop = false;
			// 
			// OpenFolderDialog
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 441);
			this.Controls.Add(this.pb);
			this.Controls.Add(this.tree);
			this.Controls.Add(this.toolBar1);
			this.Controls.Add(this.lblDescription);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnCreateFolder);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(400, 300);
			this.Name = "OpenFolderDialog";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Browse directory";
			this.Load += new System.EventHandler(this.OpenFolderDialog_Load);
			this.ResumeLayout(false);

		}
		#endregion

		private void Localize()
		{
			btnOK.Text = Settings.Resource.Dialogs.GetResString("btnOK");
			btnCancel.Text = Settings.Resource.Dialogs.GetResString("btnCancel");
			this.Text = Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog") + " - " + m_serverName;
			miAdd.Text = Settings.Resource.Dialogs.GetResString("miAdd");
			miDelete.Text = Settings.Resource.Dialogs.GetResString("miDelete");
			miRename.Text = Settings.Resource.Dialogs.GetResString("miRename");
			tbbCreate.ToolTipText = Settings.Resource.Dialogs.GetResString("miAdd");
			tbbDelete.ToolTipText = Settings.Resource.Dialogs.GetResString("miDelete");
			tbbRename.ToolTipText = Settings.Resource.Dialogs.GetResString("miRename");
		}
		
		/// <summary>
		/// Browse to folder and select its put
		/// </summary>
		/// <param name="folder">Full path to folder</param>
		/// <param name="tnc">Collection where looking in</param>
		private void BrowseToFolder(string folder, TreeNodeCollection tnc)
		{
			// t is the first path segment. For C:\Backup\Daily it is C:, and the call recurses
			// with Backup\Daily, then with Daily, where t equals folder and recursion stops. The
			// comparison ignores case. If a segment is not found, the last matched node stays
			// selected.
			string t = folder.Substring(0 ,folder.IndexOf(@"\")>0?folder.IndexOf(@"\") : folder.Length);
			foreach (TreeNode n in tnc)
			{
				if(n.Text.ToUpper() == t.ToUpper())
				{
					n.Expand();
					// Called directly so n.Nodes holds real subfolders before the next segment is
					// searched; if the expand event already loaded them, the placeholder check
					// makes this call do nothing.
					tree_BeforeExpand(tree, new TreeViewCancelEventArgs(n, false , TreeViewAction.Expand));
					tree.SelectedNode = n;
					if(t != folder)
					{
						BrowseToFolder(folder.Substring(folder.IndexOf(@"\")+1), n.Nodes);
					}
					return;
				}
			}	
		}
		/// <summary>
		/// Handles exception if drive not ready
		/// </summary>
		private void LoadMedias()
		{
			try
			{
				TreeNode tn;
				foreach (string s in m_brHelper.MediaList)
				{
					// Drops the last character of each media entry, so a three-character entry
					// like C:\ becomes C:. The "temp" child gives the drive an expand sign. The
					// empty catch keeps any drives added before a failure.
					tn = new TreeNode(s.Substring(0, s.Length-1), 2, 2);
					tn.Tag = "disk";
					tree.Nodes.Add(tn);
					tn.Nodes.Add("temp");
				}
			}
			catch{}
		}

		private void tree_BeforeExpand(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			if(e.Node == null)
			{
				return;
			}
			// A lone untagged "temp" child means the folder was never listed; a real subfolder
			// named temp is tagged "folder". Later expands keep the nodes already loaded.
			if((e.Node.Nodes.Count == 1) && (e.Node.Nodes[0].Tag == null))
			{
				e.Node.Nodes.Remove(e.Node.Nodes[0]);
				TreeNode tn;
				// FullPath joins node texts with the tree's separator, e.g. C:\Backup, which is
				// the path the helper lists.
				foreach(string d in m_brHelper.BrowseFolderForDirs(e.Node.FullPath))
				{
					tn = new TreeNode(d, 0, 1);
					tn.Tag = "folder";
					e.Node.Nodes.Add(tn);
					tn.Nodes.Add("temp");
				}
			}
		}

		private void tree_AfterExpand(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			
		}

		private void tree_BeforeLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if(e.Node == null)
			{
				return;
			}
			// Root nodes are drives, whose FullPath equals their Text; drives cannot be renamed.
			if(e.Node.FullPath == e.Node.Text)
			{
				e.CancelEdit = true;
			}
			if(e.Node.Tag.ToString() == "file")
			{
				e.CancelEdit = true;
			}
		}

		private void tree_AfterLabelEdit(object sender, System.Windows.Forms.NodeLabelEditEventArgs e)
		{
			if(e.Node == null)
			{
				return;
			}
			// A null Label means the text was not changed. An existing folder then needs no work,
			// but a "new" node must still be created under its default name.
			if( (e.Label == null) && (e.Node.Tag != null && e.Node.Tag.ToString() != "new"))
			{
				return;
			}
			try
			{
				string newName = string.Empty;
				if(e.Label != null )
				{
					newName = e.Label.Trim();
				}
				else
				{
					newName = e.Node.Text;
				}
				if(e.Node.Tag.ToString() == "folder")
				{
					// FullPath still carries the old name here, because the node's Text is only
					// updated below.
					m_brHelper.RenameDir(e.Node.FullPath, newName);
				}
				else if(e.Node.Tag.ToString() == "new")
				{
					m_brHelper.CreateDir(e.Node.Parent.FullPath + @"\" + newName);
				}
				// The node shows the trimmed name the server got, not the label as typed.
				e.CancelEdit = true;
				e.Node.Text = newName;
				if(e.Node.Tag != null && e.Node.Tag.ToString() == "new")
				{
					// Retagging to "folder" makes later edits of this node a rename rather than
					// another create.
					e.Node.Tag = "folder";
					tree.SelectedNode = e.Node;
				}
			}
			catch(Exception ex)
			{
				// The server call failed, so an existing folder keeps its old name, and a "new"
				// node is removed because no directory exists for it.
				e.CancelEdit = true;
				if(e.Node.Tag.ToString() == "new")
				{
					tree.BeginUpdate();
					e.Node.Remove();
					tree.EndUpdate();
				}
				MsgBox.ShowError(this, ex.Message, Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog"));
			}
		}

		private void tree_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				// Selecting the node under the cursor before the context menu opens makes the menu
				// actions apply to that node.
				TreeNode tn = tree.GetNodeAt(e.X, e.Y);
				if(tn != null )
				{
					tree.SelectedNode = tn;
				}
			}
		}

		private void tree_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.F2 && tree.SelectedNode != null)
			{
				tree.SelectedNode.BeginEdit();
			}
			if(e.KeyCode == Keys.Delete)
			{
				// Delete and Insert reuse the menu handlers, which do their own checks on the
				// selected node.
				miDelete_Click(null, null);
			}
			if(e.KeyCode == Keys.Insert)
			{
				miAdd_Click(null, null);
			}
		}

		#region On Buttons Events

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{	
			// Without a selection OK does nothing and the dialog stays open.
			if(tree.SelectedNode != null)
			{
				DialogResult = DialogResult.OK;
				m_selectedPath = tree.SelectedNode.FullPath;
				Close();
			}
		}

		private void btnCreateFolder_Click(object sender, System.EventArgs e)
		{
			if(tree.SelectedNode == null)
			{
				return;
			}
			// The children are loaded first so the name check below compares against the real
			// subfolders, not the placeholder.
			if(!tree.SelectedNode.IsExpanded)
			{
				tree.SelectedNode.Expand();
				tree_BeforeExpand(tree, new TreeViewCancelEventArgs(tree.SelectedNode, false , TreeViewAction.Expand));
			}
			
			string newName = "New Folder";
			string suffix = string.Empty;
			int counter = 0;
			bool found = true;
			// If "New Folder" and "New Folder (1)" exist, the first pass sets the suffix to "
			// (1)", the second to " (2)", and the third finds no match, giving "New Folder (2)".
			// The match is case-sensitive.
			while(found)
			{
				found = false;
				foreach(TreeNode tn in tree.SelectedNode.Nodes)
				{
					if(tn.Text == (newName + suffix))
					{
						counter++;
						suffix = " ("+ counter.ToString() + ")";
						found = true;
						break;
					}
				}
			}
			TreeNode treeNode = tree.SelectedNode.Nodes.Add(newName + suffix);
			if(!tree.SelectedNode.IsExpanded)
			{
				tree.SelectedNode.Expand();
			}
			// The "new" tag makes tree_AfterLabelEdit create the directory when editing ends, even
			// if the default name is kept.
			treeNode.Tag = "new";
			treeNode.BeginEdit();
		}
		#endregion

		private void toolBar1_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			if(e.Button == tbbCreate)
			{
				miAdd_Click(null, null);
				return;
			}
			if(e.Button == tbbDelete)
			{
				miDelete_Click(null, null);
				return;
			}
			if(e.Button == tbbRename)
			{
				miRename_Click(null, null);
				return;
			}
		}

		/// <summary>
		/// A folder enables all three toolbar buttons and a drive enables only Create. Any other
		/// non-null tag disables all three, and a null tag leaves them as they were.
		/// </summary>
		private void tree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			if(tree.SelectedNode == null)
			{
				return;
			}
			if(tree.SelectedNode.Tag != null)
			{
				bool state = tree.SelectedNode.Tag.ToString() == "folder";
				tbbCreate.Enabled = state;
				tbbDelete.Enabled = state;
				tbbRename.Enabled = state;

				switch(tree.SelectedNode.Tag.ToString())
				{
					case "disk":
						tbbCreate.Enabled = true;
						break;
				}
			}
		}

		private void OpenFolderDialog_Load(object sender, System.EventArgs e)
		{
			// Closes at once when the constructor found no drives, so the caller gets Cancel.
			if(!m_successLoad)
			{
				DialogResult = DialogResult.Cancel;
				Close();
			}
			this.Text = Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog") + " - " + m_serverName;
		}

		private void miRename_Click(object sender, System.EventArgs e)
		{
			if(tree.SelectedNode != null)
			{
				tree.SelectedNode.BeginEdit();
			}
		}

		private void miDelete_Click(object sender, System.EventArgs e)
		{
			if(tree.SelectedNode == null)
			{
				return;
			}
			if(tree.SelectedNode.Tag == null)
			{
				return;
			}
			// Only folders can be deleted; drives and unfinished "new" nodes are skipped.
			if(tree.SelectedNode.Tag.ToString() != "folder")
			{
				return;
			}
			if(MessageBox.Show(Settings.Resource.Dialogs.GetResString("msgWantToDelete"), Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
			{
				return;
			}
			try
			{
				// The node is removed only after the server delete succeeds, so a failure leaves
				// the tree unchanged.
				m_brHelper.DeleteDir(tree.SelectedNode.FullPath);
				tree.SelectedNode.Remove();
				
			}
			catch(Exception ex)
			{
				MsgBox.ShowError(this, ex.Message, Settings.Resource.Dialogs.GetResString("frmOpenDirectoryDialog"));
			}
		}

		private void miAdd_Click(object sender, System.EventArgs e)
		{
			if(tree.SelectedNode == null)
			{
				return;
			}
			if(tree.SelectedNode.Tag == null)
			{
				return;
			}
			// Drive, folder and "new" nodes all pass, so a subfolder can be added under a drive.
			if(tree.SelectedNode.Tag.ToString() == "file")
			{
				return;
			}
			btnCreateFolder_Click(null, null);
		}

		private void cm_Popup(object sender, System.EventArgs e)
		{
			if(tree.SelectedNode != null)
			{
				// For a drive node, state is true, so every item is disabled and then Add alone is
				// re-enabled. A folder node keeps all items enabled.
				bool state =	tree.SelectedNode.FullPath == tree.SelectedNode.Text ||
					tree.SelectedNode.Tag.ToString() == "file" ;
				foreach(MenuItem mi in cm.MenuItems)
				{
					mi.Enabled = !state;
				}
				if(tree.SelectedNode.Tag.ToString() != "file")
				{
					miAdd.Enabled = true;
				}
			}
			else
			{
				foreach(MenuItem mi in cm.MenuItems)
				{
					mi.Enabled = false;
				}
			}
		}

	}
}
