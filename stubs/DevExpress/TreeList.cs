// Stand-in for DevExpress XtraTreeList: only the members this project's code uses.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; }
    }

    /// <summary>
    /// None of these settings is applied to the underlying TreeView. Root lines, expand buttons and
    /// column headers look the same whatever they are set to.
    /// </summary>
    public class TreeListOptionsView
    {
        public bool ShowButtons { get; set; }
        public bool ShowColumns { get; set; }
        public bool ShowFocusedFrame { get; set; }
        public bool ShowRoot { get; set; }
        public bool ShowHorzLines { get; set; }
        public bool ShowVertLines { get; set; }
        public bool AutoWidth { get; set; }
    }

    // A TreeView whose nodes hold one value per column; a node shows the texts of its visible
    // columns in VisibleIndex order.
    public class TreeList : TreeView, ISupportInitialize
    {
        readonly Dictionary<int, TreeListNode> byId = new Dictionary<int, TreeListNode>();

        public TreeList() { HideSelection = false; }

        public List<TreeListColumn> Columns { get; } = new List<TreeListColumn>();
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public TreeListOptionsMenu OptionsMenu { get; } = new TreeListOptionsMenu();
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        /// <summary>
        /// Only an ImageList is kept. Any other value, such as an image collection the real
        /// property accepts, leaves the tree with no images.
        /// </summary>
        public object SelectImageList { get { return ImageList; } set { ImageList = value as ImageList; } }

        public event FocusedNodeChangedEventHandler FocusedNodeChanged;
        /// <summary>
        /// This event is never raised in this stub. The real tree list raises it while drawing each
        /// node's expand button.
        /// </summary>
        public event CustomDrawNodeButtonEventHandler CustomDrawNodeButton;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        /// <summary>
        /// The stateImageIndex argument is ignored here. The real tree list shows it as the node's
        /// state image.
        /// </summary>
        public TreeListNode AppendNode(object nodeData, int parentNodeId, int imageIndex, int selectImageIndex, int stateImageIndex)
        {
            if (Nodes.Count == 0) byId.Clear();
            TreeListNode node = new TreeListNode(byId.Count) { ImageIndex = imageIndex, SelectedImageIndex = selectImageIndex };
            TreeListNode parent;
            if (byId.TryGetValue(parentNodeId, out parent)) parent.Nodes.Add(node);
            else Nodes.Add(node);
            byId.Add(node.Id, node);
            object[] values = nodeData as object[];
            if (values != null) for (int i = 0; i < values.Length; i++) node.SetValue(i, values[i]);
            return node;
        }

        protected override void OnAfterSelect(TreeViewEventArgs e)
        {
            base.OnAfterSelect(e);
            if (FocusedNodeChanged != null) FocusedNodeChanged(this, new FocusedNodeChangedEventArgs(e.Node as TreeListNode));
        }
    }

    public class FocusedNodeChangedEventArgs : EventArgs
    {
        internal FocusedNodeChangedEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public delegate void FocusedNodeChangedEventHandler(object sender, FocusedNodeChangedEventArgs e);

    public class CustomDrawNodeButtonEventArgs : EventArgs
    {
        internal CustomDrawNodeButtonEventArgs() { }
        public TreeListNode Node { get; private set; }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public bool Expanded { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void CustomDrawNodeButtonEventHandler(object sender, CustomDrawNodeButtonEventArgs e);
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        readonly Dictionary<int, object> values = new Dictionary<int, object>();

        internal TreeListNode(int id) { Id = id; }

        public int Id { get; private set; }
        public TreeList TreeList { get { return TreeView as TreeList; } }

        // The index is the column's position in TreeList.Columns.
        public void SetValue(int columnIndex, object value)
        {
            values[columnIndex] = value;
            TreeList tree = TreeList;
            if (tree == null) return;
            Text = string.Join("  |  ", tree.Columns
                .Where(c => c.VisibleIndex >= 0 && !(c.ColumnEdit is RepositoryItemPictureEdit))
                .OrderBy(c => c.VisibleIndex)
                .Select(c => Convert.ToString(GetValue(tree.Columns.IndexOf(c)))));
        }

        public object GetValue(int columnIndex)
        {
            object value;
            return values.TryGetValue(columnIndex, out value) ? value : null;
        }
    }
}

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListOptionsColumn
    {
        public bool ReadOnly { get; set; }
        public bool AllowSize { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    public class TreeListColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public TreeListOptionsColumn OptionsColumn { get; } = new TreeListOptionsColumn();
    }
}
