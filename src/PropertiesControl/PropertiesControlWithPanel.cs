/*
 * A properties control that places a caller-supplied panel on the inherited panel1, above that
 * panel's existing controls.
 */
using System.ComponentModel;
using System.Windows.Forms; 
using Quest.DBAdmin.MsSql.SqlNsJM.UI;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl.Resources;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.PropertiesControl
{
	public class PropertiesControlWithPanel : PropertiesControl
	{
		private System.ComponentModel.IContainer components;
		
		public PropertiesControlWithPanel(System.Windows.Forms.Panel AdditionalPanel) : base(false)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Runs after InitializeComponent, when panel1 already holds its controls whose
			// positions set the panel's height.
			MyInitializeComponent(AdditionalPanel);
		}

		/// <summary>
		/// Uses the smallest Top among panel1's children as the height, or panel1's full client
		/// height if it has none; children at Top 120 and 200 give height 120. The four-side anchor
		/// makes the panel resize with panel1.
		/// </summary>
		void MyInitializeComponent(System.Windows.Forms.Panel AdditionalPanel)
		{
			int top = this.panel1.ClientRectangle.Height;
			foreach (Control c in this.panel1.Controls)
			{
				if (c.Top < top)
				{
					top = c.Top;
				}
			}
			this.panel1.Controls.Add( AdditionalPanel );
			AdditionalPanel.Top = 0;
			AdditionalPanel.Left = 0;
			AdditionalPanel.Height = top;
			AdditionalPanel.Width = this.panel1.ClientRectangle.Width;
			AdditionalPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}


		#endregion Component Designer generated code
		
	}
}
