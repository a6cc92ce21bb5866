/*
 * A user control that shows connection and server details in a property grid, grouped into
 * authentication, connection, product and server environment sections, with Close and Help buttons
 * below it. The constructor localizes the buttons, has the supplied data object load its values,
 * builds the grid rows, and then binds the grid to that object. Closing is reported to the host
 * through WantToQuit, and minimum-size changes from the grid are forwarded with room added for the
 * button row.
 */
using Quest.DBAdmin.MsSql.SqlNsJM.UI.Components;
using Quest.DBAdmin.MsSql.SqlNsJM.PL;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.ConnectionProperties
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	

	using DevExpress.XtraEditors;

	public class ConnectionPropertiesControlNUI : System.Windows.Forms.UserControl
	{
		private DevExpress.XtraEditors.SimpleButton btnHelp;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		public Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedPropertyGrid apg;
		private ConnectionPropertiesPLBase m_servProp;

		/// <summary>
		/// The field is static, so one setting covers every instance. It is read only in the
		/// constructor, so changing it later leaves controls that already exist unchanged.
		/// </summary>
		private static bool showHelp = true;
		private SizeChangedDelegate m_MinimumSizeChanged;
		public event SizeChangedDelegate MinimumSizeChanged
		{
			add { m_MinimumSizeChanged+=value; }
			remove { m_MinimumSizeChanged-=value; }
		}	

		public ConnectionPropertiesControlNUI(ConnectionPropertiesPLBase connectionPropertiesPL)
		{
			Settings.LoggerWriteOpenComponentString(Settings.ConnectionPropertiesUnitName);
            InitializeComponent();		

			MyInitialize();
			m_servProp=connectionPropertiesPL;
			connectionPropertiesPL.LoadData();
			// This is subscribed before the rows are built, so any size change the grid raises
			// while it is being filled is passed on to the host.
			apg.MinimumSizeChanged+=new SizeChangedDelegate(apg_MinimumSizeChanged);
			LoadData();
			if (ShowHelp)
			{
				this.HelpRequested	+= new HelpEventHandler(ConnectionPropertiesControl_HelpRequested);
				btnHelp.Enabled = true;
			}
			else 
				btnHelp.Enabled=false;

		}

		private void apg_MinimumSizeChanged(Size sz)
		{
			// The 31 pixels cover the button row under the grid: the grid is 452 high inside a
			// control 483 high.
			sz.Height+=31;
			if (m_MinimumSizeChanged!=null)
				m_MinimumSizeChanged(sz);
		}

		private void MyInitialize()
		{
			btnHelp.Click += new EventHandler(btnHelp_Click);
			Localize();
		}
		public IButtonControl GetCancelButton()
		{
			return btnClose;
		}

		private void InitializeComponent()
        {
			this.btnHelp = new DevExpress.XtraEditors.SimpleButton();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.apg = new Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedPropertyGrid();
			this.SuspendLayout();
			// 
			// btnHelp
			// 
			this.btnHelp.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnHelp.Location = new System.Drawing.Point(266, 460);
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Size = new System.Drawing.Size(76, 23);
			this.btnHelp.TabIndex = 102;
			this.btnHelp.TabStop = false;
			this.btnHelp.Text = "button1";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.btnClose.Location = new System.Drawing.Point(182, 460);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(76, 23);
			this.btnClose.TabIndex = 101;
			this.btnClose.TabStop = false;
			this.btnClose.Text = "button2";
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// apg
			// 
			this.apg.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right;
			this.apg.Categorized = true;
			this.apg.DataSource = null;
			this.apg.Location = new System.Drawing.Point(0, 0);
			this.apg.Name = "apg";
			this.apg.Size = new System.Drawing.Size(350, 452);
			this.apg.TabIndex = 103;
			// 
			// ConnectionPropertiesControlNUI
			// 
			this.Controls.Add(this.apg);
			this.Controls.Add(this.btnClose);
			this.Controls.Add(this.btnHelp);
			this.Name = "ConnectionPropertiesControlNUI";
			this.Size = new System.Drawing.Size(350, 483);
			this.ResumeLayout(false);

		}

		public event EventHandler WantToQuit;

		protected virtual void OnWantToQuit(EventArgs e)
		{
			if (WantToQuit != null)
			{
				WantToQuit(this,e);
				Settings.LoggerWriteCloseComponentString(Settings.ConnectionPropertiesUnitName);
			}
		}

		private void Localize()
		{
			Settings.Logger.Write(Settings.Resource.LogConnectionProperties.GetResString("logLocalize") + " Connection Properties.",Quest.DBAdmin.Common.Sys.SeverityLevels.Information, Settings.ConnectionPropertiesUnitName);
			btnClose.Text = Settings.Resource.ConnectionProperties.GetResString("btnClose");
			btnHelp.Text = Settings.Resource.ConnectionProperties.GetResString("btnHelp");
		}

		private void LoadData()
		{
			apg.BeginUpdate();

			// Each AddGroup returns an id that addRow uses as the parent for the rows of that
			// group.
			int authentificationPropertyGroup = apg.AddGroup(Settings.Resource.ConnectionProperties.GetResString("pggAuthentication"));
			addRow(authentificationPropertyGroup,"AutheticationMode");
			addRow(authentificationPropertyGroup,"UserName");

			int connectionPropertyGroup = apg.AddGroup(Settings.Resource.ConnectionProperties.GetResString("pggConnection"));
			addRow(connectionPropertyGroup,"Database");
			addRow(connectionPropertyGroup,"SPID");
			addRow(connectionPropertyGroup,"NetworkProtocols");
			addRow(connectionPropertyGroup,"NetworkPacketSize");
			addRow(connectionPropertyGroup,"ConnectionTimeout");
			addRow(connectionPropertyGroup,"ExecutionTimeout");
			addRow(connectionPropertyGroup,"Encrypt");

			int productPropertyGroup = apg.AddGroup(Settings.Resource.ConnectionProperties.GetResString("pggProduct"));
			addRow(productPropertyGroup,"ProductName");
			addRow(productPropertyGroup,"ProductVersion");
			addRow(productPropertyGroup,"ServerName");
			addRow(productPropertyGroup,"InstanceName");
			addRow(productPropertyGroup,"Language");
			// A major version above 7 shows the collation row; version 7 or lower shows the code
			// page row instead.
			if(m_servProp.MajorVersion>7)
				addRow(productPropertyGroup,"ServerCollation");
			else
				addRow(productPropertyGroup,"ServerCodePage");

			int serverEnvironmentPropertyGroup = apg.AddGroup(Settings.Resource.ConnectionProperties.GetResString("pggServerEnvironment"));
			addRow(serverEnvironmentPropertyGroup,"ComputerName");
			addRow(serverEnvironmentPropertyGroup,"OperatingSystem");
			addRow(serverEnvironmentPropertyGroup,"Platform");
			addRow(serverEnvironmentPropertyGroup,"PhysicalMemoryMB");
			addRow(serverEnvironmentPropertyGroup,"ProcessorsCount");

			apg.EndUpdate();
			// The grid is bound only after EndUpdate, once every row has been added.
			apg.DataSource=m_servProp;
			Settings.Logger.Write(Settings.Resource.LogConnectionProperties.GetResString("logSuccess") + " ProductName.",Quest.DBAdmin.Common.Sys.SeverityLevels.Information, Settings.ConnectionPropertiesUnitName);
		}

		/// <summary>
		/// Each row's label and description come from the resource keys "lbl"+Name and "dscr"+Name,
		/// with &lt;BR&gt; turned into line breaks; for example, "SPID" reads "lblSPID" and
		/// "dscrSPID". If a row fails, the error is logged and that row is skipped so the others
		/// still load. The method returns 0 in every case.
		/// </summary>
		private int addRow(int Parent, string Name)
		{
			try
			{
				apg.AddTextItem(Parent, Name, Settings.Resource.ConnectionProperties.GetResString("lbl" + Name), Settings.Resource.ConnectionProperties.GetResString("dscr" + Name).Replace("<BR>", "\n"), false);
			}
			catch (Exception e)
			{
				Settings.Logger.Write(e.Message,Quest.DBAdmin.Common.Sys.SeverityLevels.Error, Settings.ConnectionPropertiesUnitName);
			}
			return 0;
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			OnWantToQuit(new EventArgs());
		}

		private void btnHelp_Click(object sender, System.EventArgs e)
		{
			Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpFile.ShowHelp(sender, Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils.HelpTopics.ConnectionProperties);
		}

		private void ConnectionPropertiesControl_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// F1 help goes to the same handler as the Help button, passing null for both the
			// sender and the arguments.
			btnHelp_Click(null, null);
		}

		public static bool ShowHelp
		{
			get
			{
				return showHelp;
			}
			set
			{
				showHelp = value;
			}
		}
	}
}
