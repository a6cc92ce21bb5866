// Stand-in for DevExpress XtraEditors.Controls: only the members this project's code uses.
using System;
using System.Collections;
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, DropDown }
    public enum CheckStyles { Standard, Radio, Style14 }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum BorderStyles { NoBorder, UltraFlat }
    public enum ExceptionMode { NoAction }
    public enum PictureSizeMode { Clip }

    public class EditorButton
    {
        public EditorButton() { }
        /// <summary>
        /// The kind is ignored in this stub, so every button is the same. The real EditorButton
        /// takes the kind as its Kind and draws the glyph for it.
        /// </summary>
        public EditorButton(ButtonPredefines kind) { }
    }

    public class EditorButtonCollection : List<EditorButton> { }

    // Items of a combo box: any objects, shown by ToString().
    public class ComboBoxItemCollection : CollectionBase
    {
        internal event EventHandler Changed;

        public object this[int index] { get { return List[index]; } set { List[index] = value; } }
        public int Add(object item) { return List.Add(item); }
        public void AddRange(object[] items) { foreach (object o in items) List.Add(o); }
        public int IndexOf(object item) { return List.IndexOf(item); }

        void OnChanged() { if (Changed != null) Changed(this, EventArgs.Empty); }
        protected override void OnClearComplete() { OnChanged(); }
        protected override void OnInsertComplete(int index, object value) { OnChanged(); }
        protected override void OnRemoveComplete(int index, object value) { OnChanged(); }
        protected override void OnSetComplete(int index, object oldValue, object newValue) { OnChanged(); }
    }

    public class ImageListBoxItem
    {
        public ImageListBoxItem(object value, int imageIndex) { Value = value; ImageIndex = imageIndex; }
        public object Value { get; private set; }
        public int ImageIndex { get; private set; }
        public override string ToString() { return Value == null ? string.Empty : Value.ToString(); }
    }

    public class SpinEventArgs : EventArgs
    {
        internal SpinEventArgs(bool isSpinUp) { IsSpinUp = isSpinUp; }
        public bool IsSpinUp { get; private set; }
    }

    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public ExceptionMode ExceptionMode { get; set; }
    }

    public delegate void InvalidValueExceptionEventHandler(object sender, InvalidValueExceptionEventArgs e);
}
