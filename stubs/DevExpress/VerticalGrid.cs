// Stand-in for DevExpress XtraVerticalGrid: only the members this project's code uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Events;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public enum LayoutViewStyle { SingleRecordView }

    public class VGridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }

    public class VGridOptionsView
    {
        public bool ShowButtons { get; set; }
        public bool ShowRows { get; set; }
        public bool ShowVertLines { get; set; }
        public bool ShowHorzLines { get; set; }
    }

    // Shows one record, DataSource[0]: a line per visible row, its caption and the value of the
    // record's FieldName property. Category rows show their caption and then their child rows.
    public class VGridControl : Control, ISupportInitialize
    {
        readonly DataGridView grid = new DataGridView();
        readonly InplaceEditor editor;
        object dataSource;
        int lockCount;
        BaseRow focusedRow, editRow;

        public VGridControl()
        {
            Rows = new VGridRows { Grid = this };
            grid.Dock = DockStyle.Fill;
            grid.ReadOnly = true;
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = false;
            grid.AllowUserToResizeRows = false;
            grid.RowHeadersVisible = false;
            grid.ColumnHeadersVisible = false;
            grid.MultiSelect = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grid.BackgroundColor = SystemColors.Window;
            grid.Columns.Add("Caption", "");
            grid.Columns.Add("Value", "");
            grid.Columns[0].Width = 150;
            grid.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            grid.CellClick += (s, e) => { if (e.RowIndex >= 0 && e.ColumnIndex == 1) ShowEditor(e.RowIndex); };
            grid.CurrentCellChanged += (s, e) => OnCurrentRowChanged();
            editor = new InplaceEditor(grid, Post);
            Controls.Add(grid);
        }

        public VGridRows Rows { get; private set; }
        /// <summary>
        /// LayoutStyle, RecordWidth, BorderStyle, LookAndFeel and OptionsView are stored but never
        /// read in this stub, while the DevExpress grid applies them to its layout and look.
        /// </summary>
        public LayoutViewStyle LayoutStyle { get; set; }
        public int RecordWidth { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event InvalidValueExceptionEventHandler InvalidValueException;

        /// <summary>
        /// These do nothing in this stub, so nothing is held back during initialization, unlike the
        /// DevExpress control, which defers its layout until EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; LayoutRows(); }
        }

        object Record
        {
            get
            {
                IList list = RowData.ListOf(dataSource);
                return list != null && list.Count > 0 ? list[0] : null;
            }
        }

        public void BeginUpdate() { lockCount++; }

        public void EndUpdate()
        {
            if (lockCount > 0) lockCount--;
            LayoutRows();
        }

        public override void Refresh()
        {
            LayoutRows();
            base.Refresh();
        }

        // Replaces the rows by one row per property of the record.
        public void RetrieveFields()
        {
            BeginUpdate();
            Rows.Clear();
            object record = Record;
            if (record != null)
            {
                foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(record))
                {
                    EditorRow row = new EditorRow(pd.Name);
                    row.Properties.Caption = pd.DisplayName;
                    Rows.Add(row);
                }
            }
            EndUpdate();
        }

        public void UpdateFocusedRecord() { if (editor.Editor != null) Post(editor.Editor); }
        public void CloseEditor() { editor.Close(); }

        internal void LayoutRows()
        {
            if (lockCount > 0) return;
            editor.Close();
            grid.Rows.Clear();
            foreach (BaseRow row in Rows) AddRow(row, 0);
        }

        void AddRow(BaseRow row, int level)
        {
            if (!row.Visible) return;
            // Category rows here cannot be collapsed, and their child rows are always listed,
            // unlike DevExpress category rows, which expand and collapse.
            bool category = row is CategoryRow;
            int i = grid.Rows.Add(new string(' ', level * 4) + row.Properties.Caption, category ? null : ValueText(row));
            DataGridViewRow line = grid.Rows[i];
            line.Tag = row;
            if (category)
            {
                line.DefaultCellStyle.BackColor = SystemColors.Control;
                line.DefaultCellStyle.Font = new Font(Font, FontStyle.Bold);
            }
            else if (row.Properties.ReadOnly)
            {
                line.DefaultCellStyle.ForeColor = SystemColors.GrayText;
            }
            foreach (BaseRow child in row.ChildRows) AddRow(child, level + 1);
        }

        string ValueText(BaseRow row)
        {
            return Convert.ToString(RowData.Get(Record, row.Properties.FieldName));
        }

        void ShowEditor(int line)
        {
            BaseRow row = grid.Rows[line].Tag as BaseRow;
            if (row == null || row is CategoryRow || row.Properties.ReadOnly || !OptionsBehavior.Editable || Record == null) return;
            editRow = row;
            // A row without RowEdit gets a text editor here whatever the field's type, while
            // DevExpress picks a default editor from the field's data type.
            BaseEdit ed = editor.Open(row.Properties.RowEdit ?? new RepositoryItemTextEdit(), line, 1, RowData.Get(Record, row.Properties.FieldName));
            if (ed != null) ed.Focus();
        }

        void Post(BaseEdit ed)
        {
            try
            {
                RowData.Set(Record, editRow.Properties.FieldName, ed.EditValue);
            }
            catch (Exception)
            {
                // A failed set here passes empty arguments to the handler, or is dropped silently
                // when there is none, while DevExpress passes the exception and its error text in
                // the arguments.
                if (InvalidValueException != null) InvalidValueException(this, new InvalidValueExceptionEventArgs());
            }
            foreach (DataGridViewRow line in grid.Rows)
                if (line.Tag == editRow) line.Cells[1].Value = ValueText(editRow);
        }

        void OnCurrentRowChanged()
        {
            BaseRow row = grid.CurrentRow == null ? null : grid.CurrentRow.Tag as BaseRow;
            if (row == focusedRow) return;
            focusedRow = row;
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(row));
        }
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class RowProperties
    {
        public string Caption { get; set; }
        public string FieldName { get; set; }
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
    }

    /// <summary>
    /// The grid in this stub never reads AllowFocus or DblClickExpanding, nor a row's Appearance or
    /// StyleName, while DevExpress applies all of them.
    /// </summary>
    public class VGridOptionsRow
    {
        public bool AllowFocus { get; set; }
        public bool DblClickExpanding { get; set; }
    }

    public class BaseRow
    {
        bool visible = true;
        internal VGridRows Parent;

        internal BaseRow() { ChildRows = new VGridRows { Owner = this }; }

        public VGridRows ChildRows { get; private set; }
        public RowProperties Properties { get; } = new RowProperties();
        public VGridOptionsRow OptionsRow { get; } = new VGridOptionsRow();
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public string Name { get; set; }
        public string StyleName { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; if (Parent != null) Parent.Changed(); }
        }
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
        public CategoryRow(string caption) { Properties.Caption = caption; }
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
        public EditorRow(string fieldName) { Properties.FieldName = fieldName; }
    }

    public class VGridRows : CollectionBase
    {
        internal VGridControl Grid;
        internal BaseRow Owner;

        public BaseRow this[int index] { get { return (BaseRow)List[index]; } }

        public BaseRow this[string name]
        {
            get
            {
                foreach (BaseRow row in List) if (row.Name == name || row.Properties.Caption == name) return row;
                return null;
            }
        }

        public int Add(BaseRow row) { return List.Add(row); }
        public void AddRange(BaseRow[] rows) { foreach (BaseRow row in rows) List.Add(row); }

        internal void Changed()
        {
            VGridRows rows = this;
            while (rows.Grid == null && rows.Owner != null && rows.Owner.Parent != null) rows = rows.Owner.Parent;
            if (rows.Grid != null) rows.Grid.LayoutRows();
        }

        protected override void OnInsertComplete(int index, object value) { ((BaseRow)value).Parent = this; Changed(); }
        protected override void OnRemoveComplete(int index, object value) { Changed(); }
        protected override void OnClearComplete() { Changed(); }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    public class FocusedRowChangedEventArgs : EventArgs
    {
        internal FocusedRowChangedEventArgs(BaseRow row) { Row = row; }
        public BaseRow Row { get; private set; }
    }

    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
}
