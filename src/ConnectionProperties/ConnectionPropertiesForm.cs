/*
 * A resizable form that hosts ConnectionPropertiesControlNUI for an open SqlConnection, wrapping
 * the connection in an ADO-based data object. The control fills the client area inside fixed
 * margins. The form closes when the control asks to quit, uses the control's Close button as its
 * cancel button, and raises its own minimum height whenever the control reports a new minimum
 * size.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Data.SqlClient;

using Quest.DBAdmin.MsSql.SqlNsJM.PL;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties.Resources;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties
{
	public class ConnectionPropertiesForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private ConnectionPropertiesControlNUI m_control;

        public ConnectionPropertiesForm(SqlConnection con)
		{
			InitializeComponent();
			m_control=new ConnectionPropertiesControlNUI(new ConnectionPropertiesADOPL(con));
			m_control.MinimumSizeChanged+= new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.SizeChangedDelegate(m_control_MinimumSizeChanged);
			Init();
		}

		private void m_control_MinimumSizeChanged(Size sz) 
		{
			// Minimum height is the window chrome (Size.Height minus the client height), plus the
			// control's reported minimum, plus 16 for the control's 4-pixel top offset and
			// 12-pixel bottom gap; the width is left as it was.
			MinimumSize=new Size(MinimumSize.Width,Size.Height-ClientRectangle.Size.Height+sz.Height+16);
		}

		private void Init()
		{
			m_control.Location = new Point(10,4);
			// This leaves 10 pixels on each side, 4 above and 12 below. Anchoring on all four
			// sides keeps those margins as the form is resized.
			m_control.Size = new Size(ClientSize.Width-20, ClientSize.Height-16);
			m_control.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			m_control.WantToQuit += new EventHandler(m_control_WantToQuit);
			this.Controls.Add(m_control);
			Icon=IconHelper.GetIcon(m_control.Name);
			CancelButton = m_control.GetCancelButton();
			Text = ProjectStrings.frmText;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionPropertiesForm));
            this.SuspendLayout();
            // 
            // ConnectionPropertiesForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(352, 446);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(228, 268);
            this.Name = "ConnectionPropertiesForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "***Connection Properties";
            this.Resize += new System.EventHandler(this.ConnectionPropertiesForm_Resize);
            this.ResumeLayout(false);

        }
		#endregion

		private void m_control_WantToQuit(object sender, System.EventArgs e)
		{
			Close();
		}

		private void ConnectionPropertiesForm_Resize(object sender, System.EventArgs e)
		{
		
		}
	}
}
