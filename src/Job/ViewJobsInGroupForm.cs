/*
 * Shows, read-only, the names of the jobs in one category. The caller creates the form, calls
 * LoadData with the category and its rows, and then shows it.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Job
{
	/// <summary>
	/// Lists the jobs of one category.
	/// </summary>
	public class ViewJobsInGroupForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblJobsInCat;
		private DevExpress.XtraGrid.GridControl grdJobs;
		private DevExpress.XtraGrid.Views.Grid.GridView viewJobs;
		private DevExpress.XtraGrid.Columns.GridColumn colJName;
		private DevExpress.XtraEditors.SimpleButton btnClose;

		public ViewJobsInGroupForm()
		{
			InitializeComponent();
			this.Text = Settings.Resource.JobProperties.GetResString("FormViewCap");
			colJName.Caption = Settings.Resource.JobProperties.GetResString("colJName");
			btnClose.Text = Settings.Resource.JobProperties.GetResString("btnClose");
			StyleFormatter.FormatXtraGrig(ref grdJobs);
		}

		/// <param name="categoryName">The category shown in the label.</param>
		/// <param name="jobs">JobNameInCategory rows.</param>
		public void LoadData(string categoryName, ArrayList jobs)
		{
			// The resource text is a format string whose {0} receives the category name.
			lblJobsInCat.Text = string.Format(Settings.Resource.JobProperties.GetResString("lblJobsInCat"), categoryName);
			// The grid binds the list directly, and its one column reads each row's Name property.
			grdJobs.DataSource = jobs;
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.lblJobsInCat = new System.Windows.Forms.Label();
			this.grdJobs = new DevExpress.XtraGrid.GridControl();
			this.viewJobs = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colJName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.grdJobs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.viewJobs)).BeginInit();
			this.SuspendLayout();
			// 
			// lblJobsInCat
			// 
			this.lblJobsInCat.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.lblJobsInCat.Location = new System.Drawing.Point(8, 8);
			this.lblJobsInCat.Name = "lblJobsInCat";
			this.lblJobsInCat.Size = new System.Drawing.Size(336, 16);
			// 
			// grdJobs
			// 
			this.grdJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grdJobs.Location = new System.Drawing.Point(8, 28);
			this.grdJobs.MainView = this.viewJobs;
			this.grdJobs.Name = "grdJobs";
			this.grdJobs.Size = new System.Drawing.Size(336, 240);
			this.grdJobs.TabIndex = 0;
			this.grdJobs.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
			this.viewJobs});
			// 
			// viewJobs
			// 
			this.viewJobs.Columns.Add(this.colJName);
			this.viewJobs.Name = "viewJobs";
			// 
			// colJName
			// 
			this.colJName.FieldName = "Name";
			this.colJName.Name = "colJName";
			this.colJName.OptionsColumn.AllowEdit = false;
			this.colJName.VisibleIndex = 0;
			this.colJName.Width = 310;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point(269, 276);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(75, 23);
			this.btnClose.TabIndex = 1;
			// 
			// ViewJobsInGroupForm
			// 
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size(352, 307);
			this.Controls.Add(this.lblJobsInCat);
			this.Controls.Add(this.grdJobs);
			this.Controls.Add(this.btnClose);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(240, 200);
			this.Name = "ViewJobsInGroupForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			((System.ComponentModel.ISupportInitialize)(this.grdJobs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.viewJobs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion
	}
}
