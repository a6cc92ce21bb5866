using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components {
    /// <summary>
    /// This is a Label that has an option for a gradiant background.
    /// </summary>
    public class AdvancedLabel : System.Windows.Forms.Label {
        private System.Drawing.Color m_bcolor2 = System.Drawing.SystemColors.Control;
        /// <summary>
        /// Only this brush paints the background. It is rebuilt whenever either color or the size
        /// changes, so its gradient covers the client rectangle.
        /// </summary>
        private System.Drawing.Drawing2D.LinearGradientBrush m_brush;

        public System.Drawing.Color BackColor2 {
            get {
                return m_bcolor2;
            }
            set {
                m_bcolor2 = value;
                // The gradient runs horizontally from BackColor on the left to BackColor2 on the
                // right.
                if (m_brush != null) m_brush.Dispose();
                m_brush = new LinearGradientBrush(new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height), this.BackColor, m_bcolor2, LinearGradientMode.Horizontal);
            }
        }

        public AdvancedLabel()
            : base() {
            TextAlign = ContentAlignment.MiddleLeft;
            // Makes sure the brush exists before the first paint; with both colors equal, the
            // background looks plain.
            BackColor2 = this.BackColor;
        }

        protected override void OnResize(System.EventArgs e) {
            // A brush cannot span an empty rectangle, so a label with no area keeps the old one.
            if (ClientSize.Width > 0 && ClientSize.Height > 0) BackColor2 = m_bcolor2;
            base.OnResize(e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && m_brush != null) m_brush.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent) {
            // The base method is not called, so the brush alone paints the background.
            pevent.Graphics.FillRectangle(m_brush, pevent.ClipRectangle.Left, pevent.ClipRectangle.Top, pevent.ClipRectangle.Width, pevent.ClipRectangle.Height);
        }

        public override Color BackColor {
            get {
                return base.BackColor;
            }

            set {
                // The brush is built before the base setter runs, which may repaint the control,
                // so that paint already uses the new color.
                if (m_brush != null) m_brush.Dispose();
                m_brush = new LinearGradientBrush(new Rectangle(ClientRectangle.Left, ClientRectangle.Top, ClientRectangle.Width, ClientRectangle.Height), value, m_bcolor2, LinearGradientMode.Horizontal);
                base.BackColor = value;
            }
        }

    }

}
