// Stand-in for DevExpress XtraGrid: only the members this project's code uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid
{
    public class ControlNavigator
    {
        public string Name { get; set; }
    }

    // A DataGridView in virtual mode; its MainView (a GridView) supplies columns and rows.
    public class GridControl : DataGridView
    {
        BaseView mainView;
        object dataSource;

        public GridControl()
        {
            VirtualMode = true;
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = SystemColors.Window;
        }

        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        GridView View { get { return mainView as GridView; } }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                mainView = value;
                if (View != null) View.GridControl = this;
            }
        }

        // A DataTable or DataView, or any IList (ArrayList, array) of objects bound by FieldName.
        public new object DataSource
        {
            get { return dataSource; }
            set
            {
                IBindingList old = RowData.ListOf(dataSource) as IBindingList;
                if (old != null) old.ListChanged -= OnListChanged;
                dataSource = value;
                IBindingList list = RowData.ListOf(value) as IBindingList;
                if (list != null) list.ListChanged += OnListChanged;
                if (View != null) View.LayoutColumns();
            }
        }

        void OnListChanged(object sender, ListChangedEventArgs e) { RefreshDataSource(); }

        public void RefreshDataSource() { if (View != null) View.RefreshRows(); }
        public void BeginUpdate() { if (View != null) View.BeginUpdate(); }
        public void EndUpdate() { if (View != null) View.EndUpdate(); }

        protected override void OnCellValueNeeded(DataGridViewCellValueEventArgs e)
        {
            base.OnCellValueNeeded(e);
            if (View != null) e.Value = View.CellValue(e.RowIndex, e.ColumnIndex);
        }

        protected override void OnCurrentCellChanged(EventArgs e)
        {
            base.OnCurrentCellChanged(e);
            if (View != null && CurrentCell != null) View.Focus(CurrentCell.RowIndex);
        }

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (View != null && e.RowIndex >= 0 && e.ColumnIndex >= 0) View.ShowEditor(e.RowIndex, e.ColumnIndex);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (View != null && e.KeyCode == Keys.F2 && CurrentCell != null) View.ShowEditor(CurrentCell.RowIndex, CurrentCell.ColumnIndex);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (View != null) View.RaiseLostFocus();
        }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool ReadOnly { get; set; }
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public DefaultBoolean AllowSort { get; set; }
    }

    public class GridColumn
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public RepositoryItem ColumnEdit { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        readonly GridView view;
        internal GridColumnCollection(GridView view) { this.view = view; }

        public GridColumn this[string name]
        {
            get { return this.FirstOrDefault(c => c.FieldName == name || c.Name == name); }
        }

        protected override void InsertItem(int index, GridColumn item) { base.InsertItem(index, item); view.LayoutColumns(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); view.LayoutColumns(); }
        protected override void ClearItems() { base.ClearItems(); view.LayoutColumns(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView : Component { }

    public enum ShowFilterPanelMode { Never }
    public enum ShowButtonModeEnum { ShowOnlyInEditor }

    public class CellValueChangedEventArgs : EventArgs
    {
        internal CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }

        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs { }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public class GridHitInfo
    {
        internal GridHitInfo(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    /// <summary>
    /// The option classes from here on are only stored. No code in this stub reads them, so the
    /// grid shows no group panel or filter panel and has no column menus whatever they hold. The
    /// real view changes its panels, menus and navigation by these settings.
    /// </summary>
    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; }
        public bool AllowGroup { get; set; }
        public bool AllowRowSizing { get; set; }
        public bool AllowSort { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; }
        public bool ShowIndicator { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
    }

    public class GridOptionsMenu
    {
        public bool EnableFooterMenu { get; set; }
        public bool EnableColumnMenu { get; set; }
        public bool EnableGroupPanelMenu { get; set; }
    }

    public class GridOptionsNavigation
    {
        public bool UseTabKey { get; set; }
    }

    public class GridOptionsDetail
    {
        public bool EnableMasterViewMode { get; set; }
    }

    // Row handles are positions in the shown (sorted) rows; int.MinValue means no row.
    public class GridView : BaseView, ISupportInitialize
    {
        GridControl grid;
        object[] rows = new object[0];
        int focused = int.MinValue;
        int lockCount;
        InplaceEditor editor;
        int editRow;
        GridColumn editColumn;
        readonly RepositoryItem textItem = new RepositoryItemTextEdit();

        public GridView() { Columns = new GridColumnCollection(this); }

        public string Name { get; set; }
        public GridColumnCollection Columns { get; private set; }
        public ViewAppearances Appearance { get; } = new ViewAppearances();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsNavigation OptionsNavigation { get; } = new GridOptionsNavigation();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        /// <summary>
        /// Stored only. This stub never reads it.
        /// </summary>
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public BaseEdit ActiveEditor { get { return editor == null ? null : editor.Editor; } }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event EventHandler LostFocus;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public GridControl GridControl
        {
            get { return grid; }
            set
            {
                if (grid == value) return;
                grid = value;
                if (grid != null)
                {
                    editor = new InplaceEditor(grid, PostEditor);
                    grid.MainView = this;
                    LayoutColumns();
                }
            }
        }

        public int FocusedRowHandle
        {
            get { return focused; }
            set { if (value >= 0 && value < rows.Length) Focus(value); }
        }

        public GridColumn FocusedColumn
        {
            get { return grid == null || grid.CurrentCell == null ? null : grid.CurrentCell.OwningColumn.Tag as GridColumn; }
        }

        public bool IsLastRow { get { return focused >= 0 && focused == rows.Length - 1; } }
        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        public object GetRow(int rowHandle) { return rowHandle >= 0 && rowHandle < rows.Length ? rows[rowHandle] : null; }

        public DataRow GetDataRow(int rowHandle)
        {
            DataRowView view = GetRow(rowHandle) as DataRowView;
            return view == null ? null : view.Row;
        }

        public int[] GetSelectedRows() { return focused >= 0 ? new[] { focused } : new int[0]; }
        public void MovePrev() { FocusedRowHandle = focused - 1; }
        public void MoveNext() { FocusedRowHandle = focused + 1; }

        public void DeleteRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            IList list = RowData.ListOf(grid == null ? null : grid.DataSource);
            if (row is DataRowView) ((DataRowView)row).Delete();
            else if (row != null && list != null && !list.IsFixedSize) list.Remove(row);
            RefreshRows();
        }

        public GridHitInfo CalcHitInfo(Point pt)
        {
            DataGridView.HitTestInfo hit = grid.HitTest(pt.X, pt.Y);
            return new GridHitInfo(hit.Type == DataGridViewHitTestType.Cell ? hit.RowIndex : int.MinValue);
        }

        public void BeginUpdate() { lockCount++; }

        public void EndUpdate()
        {
            if (lockCount > 0) lockCount--;
            RefreshRows();
        }

        internal void RaiseLostFocus() { if (LostFocus != null) LostFocus(this, EventArgs.Empty); }

        internal void LayoutColumns()
        {
            if (grid == null) return;
            if (editor != null) editor.Close();
            grid.Columns.Clear();
            foreach (GridColumn c in Columns.Where(c => c.VisibleIndex >= 0).OrderBy(c => c.VisibleIndex))
            {
                // Only check and picture items get their own column type. Every other item, a
                // progress bar among them, is shown as plain text, where the real grid draws the
                // item's editor in the cell. A picture column also ignores the item's size mode
                // and alignment.
                DataGridViewColumn dc = c.ColumnEdit is RepositoryItemCheckEdit ? new DataGridViewCheckBoxColumn()
                    : c.ColumnEdit is RepositoryItemPictureEdit ? new DataGridViewImageColumn { DefaultCellStyle = { NullValue = null } }
                    : (DataGridViewColumn)new DataGridViewTextBoxColumn();
                dc.Tag = c;
                dc.HeaderText = c.Caption;
                dc.Width = Math.Max(c.Width, 5);
                // Header clicks never sort here, whatever OptionsCustomization.AllowSort or the
                // column's AllowSort hold. The real grid sorts on a header click when these allow
                // it.
                dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dc.Resizable = c.OptionsColumn.AllowSize && !c.OptionsColumn.FixedWidth ? DataGridViewTriState.True : DataGridViewTriState.False;
                // The format string is applied whatever DisplayFormat.FormatType is. The real grid
                // applies it only when FormatType is not None.
                dc.DefaultCellStyle.Format = c.DisplayFormat.FormatString;
                grid.Columns.Add(dc);
            }
            RefreshRows();
        }

        internal void RefreshRows()
        {
            if (grid == null || lockCount > 0) return;
            IList list = RowData.ListOf(grid.DataSource);
            IEnumerable<object> items = list == null ? new object[0] : list.Cast<object>();
            // Sorting uses only the first column found with Ascending order. The real grid can
            // sort by several columns at once and in descending order too.
            GridColumn sort = Columns.FirstOrDefault(c => c.SortOrder == ColumnSortOrder.Ascending);
            if (sort != null)
                items = items.OrderBy(r => RowData.Get(r, sort.FieldName),
                    Comparer<object>.Create((a, b) => Comparer.Default.Compare(a is DBNull ? null : a, b is DBNull ? null : b)));
            rows = items.ToArray();
            if (grid.ColumnCount > 0 && grid.RowCount != rows.Length) grid.RowCount = rows.Length;
            Focus(rows.Length == 0 ? int.MinValue : Math.Max(0, Math.Min(focused, rows.Length - 1)));
            grid.Invalidate();
        }

        internal void Focus(int rowHandle)
        {
            bool changed = rowHandle != focused;
            focused = rowHandle;
            if (grid != null && rowHandle >= 0 && rowHandle < grid.RowCount && grid.ColumnCount > 0
                && (grid.CurrentCell == null || grid.CurrentCell.RowIndex != rowHandle))
                grid.CurrentCell = grid.Rows[rowHandle].Cells[0];
            if (changed && FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs());
        }

        internal object CellValue(int rowHandle, int column)
        {
            GridColumn c = grid.Columns[column].Tag as GridColumn;
            return c == null ? null : RowData.Get(GetRow(rowHandle), c.FieldName);
        }

        // Opens the column's in-place editor; a check box is toggled at once and posted.
        internal void ShowEditor(int rowHandle, int column)
        {
            GridColumn c = grid.Columns[column].Tag as GridColumn;
            if (c == null || !grid.Enabled || c.OptionsColumn.ReadOnly || !c.OptionsColumn.AllowEdit || !c.OptionsColumn.AllowFocus) return;
            RepositoryItem item = c.ColumnEdit ?? textItem;
            RepositoryItemCheckEdit check = item as RepositoryItemCheckEdit;
            if (check != null && (!check.Enabled || check.ReadOnly)) return;
            editRow = rowHandle;
            editColumn = c;
            BaseEdit ed = editor.Open(item, rowHandle, column, CellValue(rowHandle, column));
            if (ed == null) return;
            ed.EditValueChanged += (s, e) =>
            {
                if (CellValueChanging != null) CellValueChanging(this, new CellValueChangedEventArgs(editRow, editColumn, ed.EditValue));
            };
            if (check != null)
            {
                ((CheckEdit)ed).Checked = !((CheckEdit)ed).Checked;
                editor.Close();
            }
            else ed.Focus();
        }

        void PostEditor(BaseEdit ed)
        {
            RowData.Set(GetRow(editRow), editColumn.FieldName, ed.EditValue);
        }
    }
}
