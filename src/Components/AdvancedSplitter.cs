/*
 * A splitter that draws one image from its own resources, centred horizontally and two pixels
 * below its top edge, and sets its own height on each paint so the bar fits that image.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components
{
	public class AdvancedSplitter : System.Windows.Forms.Splitter
	{
        private System.ComponentModel.Container components = null;

        private System.Drawing.Image splitImage; 
        private System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AdvancedSplitter));
		public AdvancedSplitter()
		{
			InitializeComponent();
		}

        protected override void Dispose( bool disposing )
        {
            if (disposing && components != null)
            {
                components.Dispose();
                splitImage.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.splitImage = (System.Drawing.Image)(this.resources.GetObject("SplitImage"));
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            // Setting Height inside OnPaint keeps the bar as tall as the image plus 4 pixels,
            // leaving 2 above and 2 below the image drawn at y 2.
            Height = splitImage.Height+4;
            e.Graphics.DrawImage(splitImage,this.Width/2-splitImage.Width/2,2);
            base.OnPaint (e);
        }	
	}
}
