/*
 * Two DevExpress editors for whole numbers. SpinAdvanced is a spin editor limited to 0 through
 * int.MaxValue that can wrap around at either bound and raise an event when it does.
 * TextEditNumberAdvanced is a text editor that filters keystrokes to digit-related keys and
 * remembers the last in-range digit text it saw. On validation it clamps an out-of-range number to
 * MinValue or MaxValue, or restores that remembered text when the contents do not parse.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components {
    public class SpinAdvanced : SpinEdit {
        private decimal  m_InitialValue = default(decimal);
        bool m_LoopMode = false;
        public SpinAdvanced() : base() {
            this.Properties.MinValue = 0;
            this.Properties.MaxValue = int.MaxValue;
            this.Properties.MaxLength = 10;
            this.Properties.IsFloatValue = false;            
        }
        
       public bool LoopMode {
            get { return m_LoopMode; }
            set { m_LoopMode = value; }
        }
 

        /// <summary>
        /// With LoopMode on, spinning down from MinValue jumps to MaxValue and raises LoopMinToMax,
        /// and spinning up from MaxValue jumps to MinValue and raises LoopMaxToMin. The base spin
        /// is skipped in those two cases. Every other case uses the normal base spin.
        /// </summary>
        protected override void OnSpin(DevExpress.XtraEditors.Controls.SpinEventArgs e) {
            if (m_LoopMode) {
                if (this.Value == Properties.MinValue && e.IsSpinUp == false) {
                    this.Value = Properties.MaxValue;
                    OnLoopMinToMax(new EventArgs());
                } else if (this.Value == Properties.MaxValue && e.IsSpinUp == true) {
                    this.Value = Properties.MinValue;
                    OnLoopMaxToMin(new EventArgs());
                } else {
                    base.OnSpin(e);
                }
            } else {
                base.OnSpin(e);
            }
        }

        public delegate void LoopHandler(EventArgs e);

        private LoopHandler LoopMaxToMinEvent;
        public event LoopHandler LoopMaxToMin {
            add { LoopMaxToMinEvent += value; }
            remove { LoopMaxToMinEvent -= value; }
        }
        private LoopHandler LoopMinToMaxEvent;
        public event LoopHandler LoopMinToMax {
            add { LoopMinToMaxEvent += value; }
            remove { LoopMinToMaxEvent -= value; }
        }

        protected void OnLoopMaxToMin(EventArgs a) {
            if (LoopMaxToMinEvent != null) LoopMaxToMinEvent(a);
        }
        protected void OnLoopMinToMax(EventArgs a) {
            if (LoopMinToMaxEvent != null) LoopMinToMaxEvent(a);
        }

    }

    public class TextEditNumberAdvanced : TextEdit {

        int m_MinValue = 0;
        int m_MaxValue = int.MaxValue;
        string m_InitialValue = "";
        bool m_allowChar = true;

        public int MinValue { get { return m_MinValue; } set { m_MinValue = value; } }
        public int MaxValue { get { return m_MaxValue; } set { m_MaxValue = value; } }
        public bool AllowChar { get { return m_allowChar; } set { m_allowChar = value; } }

        public TextEditNumberAdvanced()
            : base() {
            this.Properties.MaxLength = 10;            
        }

        /// <summary>
        /// Keys other than digits, backspace (8), '.' and escape (27) are marked handled, so the
        /// editor does not insert them.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e) {

            if (e.KeyChar < '0' || e.KeyChar > '9') {
                if (e.KeyChar != 8 && e.KeyChar != '.' && e.KeyChar != 27) {
                    e.Handled = true;
                }
            }

            // When AllowChar is false, any key outside backspace, '.', escape and '-' returns
            // here, so base.OnKeyPress never runs for it, digits included.
            if (!m_allowChar) {
                if (e.KeyChar != 8 && e.KeyChar != '.' && e.KeyChar != 27 && e.KeyChar != '-' && e.KeyChar != 8) {
                    return;
                }
            } else {
                try {
                    if (e.KeyChar >= '0' && e.KeyChar <= '9') {
                        string s;
                        // Builds the text the key would produce. For example, with "12", the caret
                        // at 1 and no selection, '5' gives "152". With "1234" and "23" selected,
                        // '9' gives "194".
                        if (this.SelectionLength == 0)
                            s = this.Text.Insert(this.SelectionStart, e.KeyChar.ToString());
                        else {
                            s = this.Text.Substring(0, this.SelectionStart);
                            s += e.KeyChar.ToString();
                            s += this.Text.Substring(this.SelectionStart + this.SelectionLength);
                        }
                        // The candidate becomes the fallback only if it parses and lies within
                        // MinValue to MaxValue. An overflow such as "9999999999" throws, and the
                        // empty catch leaves the fallback unchanged.
                        int d = int.Parse(s);
                        if (d >= m_MinValue && d <= m_MaxValue)
                            m_InitialValue = s;
                    }
                } catch { }
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Captures the text on entry, so validation can revert to it if no valid digit was typed.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
            m_InitialValue = this.Text;
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Validation never cancels. With MaxValue 100, the text "250" becomes "100". Empty text,
        /// or text that does not parse as a decimal, is replaced by the remembered fallback.
        /// </summary>
        protected override void OnValidating(System.ComponentModel.CancelEventArgs e) {
            bool veredicto = false;
            try {
                decimal d = decimal.Parse(this.Text);
                if (d >= this.MinValue && d <= this.MaxValue) {
                    veredicto = true;
                } else {
                    if (d > this.MaxValue) {
                        this.Text = this.MaxValue.ToString();
                        veredicto = true;
                    } else if (d < this.MinValue) {
                        this.Text = this.MinValue.ToString();
                        veredicto = true;
                    }
                }
            } catch { }
            if (!veredicto) {
                this.Text = m_InitialValue;
            }

            base.OnValidating(e);
        }


    }
}
