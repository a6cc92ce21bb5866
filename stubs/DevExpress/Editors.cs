// Stand-in for DevExpress XtraEditors: only the members this project's code uses.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    // An editor is a plain WinForms control (Inner) wrapped with DevExpress's members. Its
    // Properties object is a repository item whose events the editor raises.
    public abstract class BaseEdit : Control
    {
        internal readonly Control Inner;
        readonly RepositoryItem properties;

        internal BaseEdit(Control inner, RepositoryItem properties)
        {
            Inner = inner;
            this.properties = properties;
            SetStyle(ControlStyles.Selectable, false);
            inner.Dock = DockStyle.Fill;
            Controls.Add(inner);
            inner.KeyPress += (s, e) => OnKeyPress(e);
            inner.KeyDown += (s, e) => OnKeyDown(e);
            inner.TextChanged += (s, e) => OnTextChanged(e);
            inner.GotFocus += (s, e) => OnGotFocus(e);
            properties.Changed += OnPropertiesChanged;
            ApplyProperties();
        }

        public RepositoryItem Properties { get { return properties; } }
        /// <summary>
        /// StyleController is only stored: this stub applies none of its border or appearance
        /// settings, unlike DevExpress, which styles the editor from it.
        /// </summary>
        public StyleController StyleController { get; set; }
        public event EventHandler EditValueChanged;

        public abstract object EditValue { get; set; }

        public override string Text
        {
            get { return Inner == null ? base.Text : Inner.Text; }
            set { if (Inner == null) base.Text = value; else Inner.Text = value; }
        }

        public override Color BackColor
        {
            get { return base.BackColor; }
            set { base.BackColor = value; if (Inner != null) Inner.BackColor = value; }
        }

        public new bool TabStop { get { return Inner.TabStop; } set { Inner.TabStop = value; } }
        public new bool Focused { get { return Inner.Focused; } }
        public new bool Focus() { return Inner.Focus(); }

        internal void OnEditValueChanged() { if (EditValueChanged != null) EditValueChanged(this, EventArgs.Empty); }
        internal virtual void ApplyProperties() { }
        void OnPropertiesChanged(object sender, EventArgs e) { ApplyProperties(); }

        // The properties may be a grid column's item that outlives this in-place editor.
        protected override void Dispose(bool disposing)
        {
            if (disposing) properties.Changed -= OnPropertiesChanged;
            base.Dispose(disposing);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (!Inner.Focused) Inner.Focus();
        }

        protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); properties.RaiseKeyPress(this, e); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); properties.RaiseKeyDown(this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); properties.RaiseLeave(this, e); }
        protected override void OnValidating(CancelEventArgs e) { base.OnValidating(e); properties.RaiseValidating(this, e); }
    }

    public class TextEdit : BaseEdit
    {
        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit properties) : base(new TextBox(), properties)
        {
            Inner.TextChanged += (s, e) => OnEditValueChanged();
        }

        internal TextBox Box { get { return (TextBox)Inner; } }
        public new RepositoryItemTextEdit Properties { get { return (RepositoryItemTextEdit)base.Properties; } }
        public int SelectionStart { get { return Box.SelectionStart; } }
        public int SelectionLength { get { return Box.SelectionLength; } }

        public override object EditValue
        {
            get { return Text; }
            // The value is kept only as text: null reads back as an empty string and a number as
            // its string, whereas DevExpress keeps the assigned object itself.
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        internal override void ApplyProperties()
        {
            Box.ReadOnly = Properties.ReadOnly;
            // A MaxLength of 0 or less caps the box at 32767 characters here, while DevExpress
            // treats 0 as no limit.
            Box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
        }
    }

    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Box.Multiline = true;
            Box.AcceptsReturn = true;
            Box.ScrollBars = ScrollBars.Vertical;
        }
    }

    // Keeps any EditValue, in the list or not; the text shows EditValue.ToString() and
    // SelectedIndex is the position of EditValue in Items.
    public class ComboBoxEdit : BaseEdit
    {
        object value;
        bool syncing;

        public ComboBoxEdit() : this(new RepositoryItemComboBox()) { }

        internal ComboBoxEdit(RepositoryItemComboBox properties) : base(new ComboBox(), properties)
        {
            properties.Items.Changed += OnItemsChanged;
            Box.SelectedIndexChanged += (s, e) =>
            {
                if (!syncing && Box.SelectedIndex >= 0) SetValue(Properties.Items[Box.SelectedIndex], false);
            };
            // A pick in the list changes the text before the index: the text of the picked item is that item.
            Box.TextChanged += (s, e) =>
            {
                if (!syncing && Box.Text != TextOf(value))
                    SetValue(Box.SelectedIndex >= 0 && Box.Text == TextOf(Box.SelectedItem) ? Properties.Items[Box.SelectedIndex] : Box.Text, false);
            };
            Box.KeyPress += (s, e) => e.Handled |= Properties.ReadOnly || Properties.TextEditStyle != TextEditStyles.Standard;
            // The editor has the focus while its list is open, as the real one does.
            Box.DropDown += (s, e) => Box.Focus();
            Sync(true);
        }

        ComboBox Box { get { return (ComboBox)Inner; } }
        public new RepositoryItemComboBox Properties { get { return (RepositoryItemComboBox)base.Properties; } }
        public event EventHandler SelectedIndexChanged;
        public event EventHandler SelectedValueChanged;

        public override object EditValue { get { return value; } set { SetValue(value, true); } }

        public int SelectedIndex
        {
            get { return Properties.Items.IndexOf(value); }
            set { if (value >= -1 && value < Properties.Items.Count) EditValue = value < 0 ? null : Properties.Items[value]; }
        }

        public object SelectedItem
        {
            get { int i = SelectedIndex; return i < 0 ? null : Properties.Items[i]; }
        }

        static string TextOf(object o) { return o == null ? string.Empty : o.ToString(); }
        void OnItemsChanged(object sender, EventArgs e) { Sync(true); }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Properties.Items.Changed -= OnItemsChanged;
            base.Dispose(disposing);
        }

        void SetValue(object v, bool updateBox)
        {
            if (Equals(value, v)) return;
            int oldIndex = SelectedIndex;
            value = v;
            if (updateBox) Sync(false);
            OnEditValueChanged();
            if (SelectedIndex != oldIndex)
            {
                if (SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
                if (SelectedValueChanged != null) SelectedValueChanged(this, EventArgs.Empty);
            }
        }

        void Sync(bool items)
        {
            syncing = true;
            if (items)
            {
                Box.Items.Clear();
                foreach (object o in Properties.Items) Box.Items.Add(o);
            }
            int i = SelectedIndex;
            Box.SelectedIndex = i < Box.Items.Count ? i : -1;
            Box.Text = TextOf(value);
            syncing = false;
        }
    }

    // CheckEdits with the same parent and a RadioGroupIndex of 0 or more form a radio group:
    // checking one sets its state, unchecks the others (raising their events), then raises its own.
    public class CheckEdit : BaseEdit
    {
        bool isChecked;

        public CheckEdit() : this(new RepositoryItemCheckEdit()) { }

        internal CheckEdit(RepositoryItemCheckEdit properties) : base(new CheckBox { AutoCheck = false }, properties)
        {
            Inner.Click += (s, e) => { if (!Properties.ReadOnly) Checked = Properties.RadioGroupIndex >= 0 || !Checked; };
        }

        public new RepositoryItemCheckEdit Properties { get { return (RepositoryItemCheckEdit)base.Properties; } }
        public event EventHandler CheckedChanged;
        public event EventHandler CheckStateChanged;

        public override string Text
        {
            get { return Inner == null ? base.Text : Properties.Caption ?? string.Empty; }
            set { if (Inner == null) base.Text = value; else Properties.Caption = value; }
        }

        internal override void ApplyProperties() { Inner.Text = Properties.Caption; }

        public bool Checked
        {
            get { return isChecked; }
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                ((CheckBox)Inner).Checked = value;
                if (value && Properties.RadioGroupIndex >= 0 && Parent != null)
                {
                    foreach (Control c in Parent.Controls)
                    {
                        CheckEdit other = c as CheckEdit;
                        if (other != null && other != this && other.Checked && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                            other.Checked = false;
                    }
                }
                if (CheckedChanged != null) CheckedChanged(this, EventArgs.Empty);
                if (CheckStateChanged != null) CheckStateChanged(this, EventArgs.Empty);
                OnEditValueChanged();
            }
        }

        public override object EditValue
        {
            get { return Checked; }
            set { Checked = value != null && !(value is DBNull) && Convert.ToBoolean(value); }
        }
    }

    public class SpinEdit : BaseEdit
    {
        public SpinEdit() : this(new RepositoryItemSpinEdit()) { }

        internal SpinEdit(RepositoryItemSpinEdit properties) : base(new Spinner(), properties)
        {
            ((Spinner)Inner).Owner = this;
            Box.ValueChanged += (s, e) => OnEditValueChanged();
        }

        NumericUpDown Box { get { return (NumericUpDown)Inner; } }
        // An editor made in code is 100 x 20 until sized; layout code reads that width.
        protected override Size DefaultSize { get { return new Size(100, 20); } }
        public new RepositoryItemSpinEdit Properties { get { return (RepositoryItemSpinEdit)base.Properties; } }
        bool Unlimited { get { return Properties.MinValue == 0 && Properties.MaxValue == 0; } }

        // Out-of-range values are clamped to MinValue..MaxValue (both 0 means no limits). The value
        // is the number the editor shows: typed text is taken before it is read.
        public decimal Value
        {
            get { ((Spinner)Inner).Commit(); return Box.Value; }
            set
            {
                if (!Properties.IsFloatValue) value = Math.Round(value);
                Box.Value = Math.Max(Box.Minimum, Math.Min(Box.Maximum, value));
                ((Spinner)Inner).ShowValue();
            }
        }

        public override object EditValue
        {
            get { return Value; }
            set { Value = value == null || value is DBNull ? 0 : Convert.ToDecimal(value); }
        }

        protected virtual void OnSpin(SpinEventArgs e)
        {
            // Each spin moves by exactly 1 here; DevExpress steps by the repository item's
            // Increment.
            if (!Properties.ReadOnly) Value += e.IsSpinUp ? 1 : -1;
        }

        internal override void ApplyProperties()
        {
            Box.Minimum = Unlimited ? decimal.MinValue : Properties.MinValue;
            Box.Maximum = Unlimited ? decimal.MaxValue : Math.Max(Properties.MinValue, Properties.MaxValue);
            // Two decimals for float values is fixed in this stub; DevExpress formats the shown
            // number from its mask and display settings.
            Box.DecimalPlaces = Properties.IsFloatValue ? 2 : 0;
            Box.ReadOnly = Properties.ReadOnly;
        }

        // Mono's box does not always parse the typed text; Commit does. A click on the arrows
        // focuses the editor, so leaving it validates.
        class Spinner : NumericUpDown
        {
            internal SpinEdit Owner;
            public override void UpButton() { Focus(); Owner.OnSpin(new SpinEventArgs(true)); }
            public override void DownButton() { Focus(); Owner.OnSpin(new SpinEventArgs(false)); }
            internal void ShowValue() { UpdateEditText(); }

            internal void Commit()
            {
                decimal typed;
                if (decimal.TryParse(Text, out typed) && typed != Value) Owner.Value = typed;
            }
        }
    }

    public class TimeEdit : BaseEdit
    {
        public TimeEdit() : this(new RepositoryItemTimeEdit()) { }

        internal TimeEdit(RepositoryItemTimeEdit properties)
            : base(new DateTimePicker { Format = DateTimePickerFormat.Time, ShowUpDown = true }, properties)
        {
            ((DateTimePicker)Inner).ValueChanged += (s, e) => OnEditValueChanged();
        }

        public new RepositoryItemTimeEdit Properties { get { return (RepositoryItemTimeEdit)base.Properties; } }
        public DateTime Time { get { return ((DateTimePicker)Inner).Value; } set { ((DateTimePicker)Inner).Value = PickerRange.Clamp(value); } }

        public override object EditValue
        {
            get { return Time; }
            // A null or DBNull value leaves the time as it was, whereas DevExpress clears the
            // editor.
            set { if (value != null && !(value is DBNull)) Time = Convert.ToDateTime(value); }
        }
    }

    public class DateEdit : BaseEdit
    {
        public DateEdit() : this(new RepositoryItemDateEdit()) { }

        internal DateEdit(RepositoryItemDateEdit properties)
            : base(new DateTimePicker { Format = DateTimePickerFormat.Short }, properties)
        {
            ((DateTimePicker)Inner).ValueChanged += (s, e) => OnEditValueChanged();
        }

        public new RepositoryItemDateEdit Properties { get { return (RepositoryItemDateEdit)base.Properties; } }

        public System.DateTime DateTime
        {
            get { return ((DateTimePicker)Inner).Value; }
            set { ((DateTimePicker)Inner).Value = PickerRange.Clamp(value); }
        }

        public override object EditValue
        {
            get { return DateTime; }
            // As with TimeEdit, null or DBNull keeps the old date; DevExpress shows an empty
            // editor.
            set { if (value != null && !(value is DBNull)) DateTime = Convert.ToDateTime(value); }
        }
    }

    static class PickerRange
    {
        internal static DateTime Clamp(DateTime d)
        {
            // Dates outside the WinForms picker's range are pulled to its ends, which DevExpress's
            // own date editors do not do.
            return d < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime
                : d > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : d;
        }
    }

    public class ProgressBarControl : BaseEdit
    {
        public ProgressBarControl() : base(new ProgressBar(), new RepositoryItemProgressBar()) { }

        public new RepositoryItemProgressBar Properties { get { return (RepositoryItemProgressBar)base.Properties; } }

        public int Position
        {
            get { return ((ProgressBar)Inner).Value; }
            // The bar is fixed at 0 to 100 in this stub; DevExpress clamps to the repository
            // item's Minimum and Maximum.
            set { ((ProgressBar)Inner).Value = Math.Max(0, Math.Min(100, value)); }
        }

        public override object EditValue { get { return Position; } set { Position = Convert.ToInt32(value); } }
    }

    public class BaseButton : Button
    {
        public StyleController StyleController { get; set; }
    }

    public class SimpleButton : BaseButton
    {
        /// <summary>
        /// Both properties are only stored and change nothing drawn here.
        /// </summary>
        public BorderStyles ButtonStyle { get; set; }
        public bool ShowToolTips { get; set; }

        // Mono's button keeps 4 pixels a side and draws no line lower than what is left, so a
        // short button's caption is drawn here.
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Size text = TextRenderer.MeasureText(Text, Font);
            if (ClientSize.Height - 8 < text.Height)
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.NoClipping);
        }
    }

    public class ListBoxControl : ListBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class ListBoxDrawItemEventArgs : EventArgs
    {
        internal ListBoxDrawItemEventArgs(Graphics graphics, Rectangle bounds, object item, AppearanceObject appearance)
        {
            Graphics = graphics;
            Bounds = bounds;
            Item = item;
            Appearance = appearance;
        }

        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public object Item { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    // Items are ImageListBoxItems: an image from ImageList and the text of the item's Value.
    public class ImageListBoxControl : ListBoxControl
    {
        public ImageListBoxControl() { DrawMode = DrawMode.OwnerDrawFixed; }

        public object ImageList { get; set; }
        public new event ListBoxDrawItemEventHandler DrawItem;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= Items.Count) return;
            e.DrawBackground();
            object item = Items[e.Index];
            AppearanceObject appearance = new AppearanceObject { Font = Font, ForeColor = e.ForeColor, BackColor = e.BackColor };
            ListBoxDrawItemEventArgs args = new ListBoxDrawItemEventArgs(e.Graphics, e.Bounds, item, appearance);
            if (DrawItem != null) DrawItem(this, args);
            if (!args.Handled)
            {
                ImageList images = ImageList as ImageList;
                ImageListBoxItem li = item as ImageListBoxItem;
                int x = e.Bounds.Left + 2;
                if (images != null && li != null && li.ImageIndex >= 0 && li.ImageIndex < images.Images.Count)
                {
                    images.Draw(e.Graphics, x, e.Bounds.Top + 1, li.ImageIndex);
                    x += images.ImageSize.Width + 2;
                }
                TextRenderer.DrawText(e.Graphics, Convert.ToString(item), Font, new Point(x, e.Bounds.Top + 1), Enabled ? e.ForeColor : SystemColors.GrayText);
            }
            e.DrawFocusRectangle();
        }
    }

    public class StyleController : Component
    {
        /// <summary>
        /// Neither setting is applied to any control in this stub.
        /// </summary>
        public BorderStyles BorderStyle { get; set; }
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
    }

    // Reads and writes a row's field by name: a DataRowView column or a public property.
    static class RowData
    {
        internal static IList ListOf(object source)
        {
            IListSource ls = source as IListSource;
            return ls != null ? ls.GetList() : source as IList;
        }

        static PropertyDescriptor Find(object row, string field)
        {
            return row == null || string.IsNullOrEmpty(field) ? null : TypeDescriptor.GetProperties(row)[field];
        }

        internal static object Get(object row, string field)
        {
            PropertyDescriptor pd = Find(row, field);
            return pd == null ? null : pd.GetValue(row);
        }

        internal static void Set(object row, string field, object value)
        {
            PropertyDescriptor pd = Find(row, field);
            if (pd == null || pd.IsReadOnly || Equals(pd.GetValue(row), value)) return;
            Type t = Nullable.GetUnderlyingType(pd.PropertyType) ?? pd.PropertyType;
            if (value is string && t != typeof(string)) value = pd.Converter.ConvertFromString((string)value);
            else if (value != null && !t.IsInstanceOfType(value)) value = Convert.ChangeType(value, t);
            pd.SetValue(row, value);
            IEditableObject edit = row as IEditableObject;
            if (edit != null) edit.EndEdit();
        }
    }

    // Shows a repository item's editor over a DataGridView cell and posts its value when it closes.
    class InplaceEditor
    {
        readonly DataGridView grid;
        readonly Action<BaseEdit> post;
        internal BaseEdit Editor;

        internal InplaceEditor(DataGridView grid, Action<BaseEdit> post)
        {
            this.grid = grid;
            this.post = post;
            grid.Scroll += (s, e) => Close();
        }

        internal BaseEdit Open(RepositoryItem item, int row, int column, object value)
        {
            Close();
            BaseEdit editor = item.CreateEditor();
            if (editor == null) return null;
            editor.EditValue = value;
            editor.Bounds = grid.GetCellDisplayRectangle(column, row, false);
            editor.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) grid.Focus(); };
            editor.Leave += (s, e) => grid.BeginInvoke(new MethodInvoker(() => { if (Editor == editor) Close(); }));
            Editor = editor;
            grid.Controls.Add(editor);
            return editor;
        }

        internal void Close()
        {
            BaseEdit editor = Editor;
            if (editor == null) return;
            try { post(editor); }
            catch (Exception) { } // a value the field cannot take is dropped, as on Escape
            Editor = null;
            grid.Controls.Remove(editor);
            editor.Dispose();
            grid.Invalidate();
        }
    }
}
