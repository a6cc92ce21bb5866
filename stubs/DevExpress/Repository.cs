// Stand-in for DevExpress XtraEditors.Repository: only the members this project's code uses.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    // The settings of an editor. A standalone editor owns one; a grid column's in-place editors
    // share the column's item, and raise its key, leave and validating events.
    public class RepositoryItem : Component, ISupportInitialize
    {
        bool readOnly;
        internal event EventHandler Changed;

        public string Name { get; set; }
        public string AccessibleName { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool ReadOnly { get { return readOnly; } set { readOnly = value; OnChanged(); } }

        public event KeyPressEventHandler KeyPress;
        public event KeyEventHandler KeyDown;
        public event EventHandler Leave;
        public event CancelEventHandler Validating;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        internal void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        internal virtual BaseEdit CreateEditor() { return null; }
        internal void RaiseKeyPress(object sender, KeyPressEventArgs e) { if (KeyPress != null) KeyPress(sender, e); }
        internal void RaiseKeyDown(object sender, KeyEventArgs e) { if (KeyDown != null) KeyDown(sender, e); }
        internal void RaiseLeave(object sender, EventArgs e) { if (Leave != null) Leave(sender, e); }
        internal void RaiseValidating(object sender, CancelEventArgs e) { if (Validating != null) Validating(sender, e); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        int maxLength;
        public int MaxLength { get { return maxLength; } set { maxLength = value; OnChanged(); } }
        internal override BaseEdit CreateEditor() { return new TextEdit(this); }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { textEditStyle = value; OnChanged(); } }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        bool autoComplete = true;
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public bool AutoComplete { get { return autoComplete; } set { autoComplete = value; OnChanged(); } }
        /// <summary>
        /// Both calls do nothing in this stub, so each change still raises Changed at once. The
        /// real repository item holds back change notifications until EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
        internal override BaseEdit CreateEditor() { return new ComboBoxEdit(this); }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal minValue, maxValue;
        bool isFloatValue = true;
        public decimal MinValue { get { return minValue; } set { minValue = value; OnChanged(); } }
        public decimal MaxValue { get { return maxValue; } set { maxValue = value; OnChanged(); } }
        public bool IsFloatValue { get { return isFloatValue; } set { isFloatValue = value; OnChanged(); } }
        public bool UseCtrlIncrement { get; set; }
        public bool ValidateOnEnterKey { get; set; }
        internal override BaseEdit CreateEditor() { return new SpinEdit(this); }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public bool UseCtrlIncrement { get; set; }
        internal override BaseEdit CreateEditor() { return new TimeEdit(this); }
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit VistaTimeProperties { get; } = new RepositoryItemTimeEdit();
        public bool ShowClear { get; set; }
        internal override BaseEdit CreateEditor() { return new DateEdit(this); }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption;
        public string Caption { get { return caption; } set { caption = value; OnChanged(); } }
        public CheckStyles CheckStyle { get; set; }
        public int RadioGroupIndex { get; set; } = -1;
        public bool AllowGrayed { get; set; }
        public bool Enabled { get; set; } = true;
        public Image PictureChecked { get; set; }
        public Image PictureUnchecked { get; set; }
        internal override BaseEdit CreateEditor() { return new CheckEdit(this); }
    }

    /// <summary>
    /// There is no CreateEditor override, so the base gives null. Because of this, ShowEditor opens
    /// no in-place editor for a picture column, while the real picture edit has one.
    /// </summary>
    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }
        public ContentAlignment PictureAlignment { get; set; }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        public Color StartColor { get; set; }
        public Color EndColor { get; set; }
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }
}
