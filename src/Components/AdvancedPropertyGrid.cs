/*
 * Turns a vertical grid into a property sheet. Callers create groups with AddGroup, fill them with
 * text, bool, integer, combo or button rows bound to field names, then set DataSource to one
 * object. The object is wrapped in a one-element list so the single-record grid shows its fields.
 * Each added row is stored in a table with its description, and the caption and description appear
 * in the bottom panel when focus moves. Two toolbar toggles drive Categorized, which hides the
 * groups behind one sorted flat category or restores the saved groups, and moving the splitter
 * reports a new minimum height through MinimumSizeChanged.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
	using System.Windows.Forms;

	
	public class AdvancedPropertyGrid : UserControl
    {
		/// <summary>
		/// Raised after the splitter moves, carrying the height the toolbar, splitter and
		/// description panel together need.
		/// </summary>
		public event SizeChangedDelegate MinimumSizeChanged;
		private Panel panelDescription;
		private Label lblDescr;
		private Label lblName;
		private System.Windows.Forms.ImageList il;
		private DevExpress.XtraVerticalGrid.VGridControl vg;
        private Quest.DBAdmin.MsSql.SqlNsJM.UI.Components.AdvancedSplitter splitter1;
		private DevExpress.XtraVerticalGrid.Rows.CategoryRow categoryRow1;
		private DevExpress.XtraVerticalGrid.Rows.EditorRow editorRow1;
		private Panel panel1;
		private Label l;
		private System.Windows.Forms.ToolBarButton tbbAlph;
		private System.Windows.Forms.ToolBarButton tbbCath;
		private System.Windows.Forms.ToolBar toolBar1;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Also releases the pen and brush that the constructor creates for painting the
		/// description panel, which this control owns.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				m_appPen.Dispose();
				m_appBrush.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedPropertyGrid));
            this.panelDescription = new System.Windows.Forms.Panel();
            this.lblDescr = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.l = new System.Windows.Forms.Label();
            this.il = new System.Windows.Forms.ImageList(this.components);
            this.vg = new DevExpress.XtraVerticalGrid.VGridControl();
            this.categoryRow1 = new DevExpress.XtraVerticalGrid.Rows.CategoryRow();
            this.editorRow1 = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.splitter1 = new AdvancedSplitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tbbAlph = new System.Windows.Forms.ToolBarButton();
            this.tbbCath = new System.Windows.Forms.ToolBarButton();
            this.toolBar1 = new System.Windows.Forms.ToolBar();
            this.panelDescription.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vg)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelDescription
            // 
            this.panelDescription.Controls.Add(this.lblDescr);
            this.panelDescription.Controls.Add(this.lblName);
            this.panelDescription.Controls.Add(this.l);
            this.panelDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelDescription.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.panelDescription.Location = new System.Drawing.Point(0, 312);
            this.panelDescription.Name = "panelDescription";
            this.panelDescription.Size = new System.Drawing.Size(340, 72);
            this.panelDescription.TabIndex = 3;
            this.panelDescription.Paint += new System.Windows.Forms.PaintEventHandler(this.panelDescription_Paint);
            // 
            // lblDescr
            // 
            this.lblDescr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDescr.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblDescr.Location = new System.Drawing.Point(8, 20);
            this.lblDescr.Name = "lblDescr";
            this.lblDescr.Size = new System.Drawing.Size(328, 48);
            this.lblDescr.TabIndex = 0;
            this.lblDescr.Text = "*Description";
            // 
            // lblName
            // 
            this.lblName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblName.Location = new System.Drawing.Point(8, 2);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(328, 18);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "*Name";
            // 
            // l
            // 
            this.l.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.l.BackColor = System.Drawing.SystemColors.Control;
            this.l.Location = new System.Drawing.Point(1, 1);
            this.l.Name = "l";
            this.l.Size = new System.Drawing.Size(338, 70);
            this.l.TabIndex = 2;
            // 
            // il
            // 
            this.il.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("il.ImageStream")));
            this.il.TransparentColor = System.Drawing.Color.Transparent;
            this.il.Images.SetKeyName(0, "");
            this.il.Images.SetKeyName(1, "");
            // 
            // vg
            // 
            this.vg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vg.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;
            this.vg.Location = new System.Drawing.Point(0, 0);
            this.vg.Name = "vg";
            this.vg.RecordWidth = 109;
            this.vg.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.categoryRow1});
            this.vg.Size = new System.Drawing.Size(340, 278);
            this.vg.TabIndex = 6;
            this.vg.Leave += new System.EventHandler(this.vg_Leave);
            // 
            // categoryRow1
            // 
            this.categoryRow1.ChildRows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[] {
            this.editorRow1});
            this.categoryRow1.Name = "categoryRow1";
            this.categoryRow1.Properties.Caption = "Property Grid";
            // 
            // editorRow1
            // 
            this.editorRow1.Name = "editorRow1";
            this.editorRow1.Properties.Caption = "This is the Quest Advanced PropertyGrid";
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 305);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(340, 7);
            this.splitter1.TabIndex = 7;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.vg);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(340, 284);
            this.panel1.TabIndex = 8;
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // tbbAlph
            // 
            this.tbbAlph.ImageIndex = 1;
            this.tbbAlph.Name = "tbbAlph";
            this.tbbAlph.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // tbbCath
            // 
            this.tbbCath.ImageIndex = 0;
            this.tbbCath.Name = "tbbCath";
            this.tbbCath.Pushed = true;
            this.tbbCath.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            // 
            // toolBar1
            // 
            this.toolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar1.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.tbbCath,
            this.tbbAlph});
            this.toolBar1.DropDownArrows = true;
            this.toolBar1.ImageList = this.il;
            this.toolBar1.Location = new System.Drawing.Point(0, 0);
            this.toolBar1.Name = "toolBar1";
            this.toolBar1.ShowToolTips = true;
            this.toolBar1.Size = new System.Drawing.Size(340, 28);
            this.toolBar1.TabIndex = 5;
            this.toolBar1.TabStop = true;
            this.toolBar1.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar1_ButtonClick);
            // 
            // AdvancedPropertyGrid
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.toolBar1);
            this.Controls.Add(this.panelDescription);
            this.Name = "AdvancedPropertyGrid";
            this.Size = new System.Drawing.Size(340, 384);
            this.panelDescription.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vg)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
        #region Datamembers
        /// <summary>
        /// Flat alphabetical category, built on the first switch to alphabetical mode and reused
        /// after that.
        /// </summary>
        private DevExpress.XtraVerticalGrid.Rows.BaseRow m_alph;
        /// <summary>
        /// True while groups are shown; it starts true to match tbbCath starting out pushed.
        /// </summary>
        private bool m_categorized = true;

        /// <summary>
        /// Maps each added row object to its description text for the bottom panel.
        /// </summary>
        private System.Collections.Hashtable m_descr;

        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox m_riBoolCombo;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox m_riROBoolCombo;

        private Pen m_appPen;
        private Brush m_appBrush;
        #endregion

		public AdvancedPropertyGrid()
		{
			// InitializeComponent must run first because the steps below configure the controls it
			// creates; clearing Rows then removes the sample category and editor rows it adds.
			InitializeComponent();


			toolBar1.KeyDown+=new KeyEventHandler(toolBar1_KeyDown);
			toolBar1.KeyUp+=new KeyEventHandler(toolBar1_KeyUp);

            vg.Rows.Clear();
			vg.LayoutStyle = DevExpress.XtraVerticalGrid.LayoutViewStyle.SingleRecordView;

			vg.OptionsBehavior.Editable = true;
            vg.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.UltraFlat;
            vg.OptionsView.ShowButtons = true;
            vg.OptionsView.ShowRows = true;
            vg.OptionsView.ShowVertLines = true;
            vg.OptionsView.ShowHorzLines = true;
            vg.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.UltraFlat;
            vg.LookAndFeel.UseDefaultLookAndFeel = false;
            vg.LookAndFeel.UseWindowsXPTheme = false;

            // Both bool combos are registered once on the grid and shared by every bool row; their
            // lists hold the True and False strings and text editing is off, so only those two
            // values can be picked.
            this.m_riBoolCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.m_riBoolCombo.Items.AddRange(new object[] {
            System.Boolean.TrueString,
            System.Boolean.FalseString});
            this.m_riBoolCombo.Name = "BoolComboBox";
            this.m_riBoolCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            vg.RepositoryItems.Add(this.m_riBoolCombo);

            this.m_riROBoolCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.m_riROBoolCombo.Items.AddRange(new object[] {
            System.Boolean.TrueString,
            System.Boolean.FalseString});
            this.m_riROBoolCombo.Name = "ROBoolComboBox";
            this.m_riROBoolCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // With its buttons cleared, the read-only combo shows no drop-down button.
            this.m_riROBoolCombo.Buttons.Clear();
            vg.RepositoryItems.Add(this.m_riROBoolCombo);

            vg.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.vg_InvalidValueException);
            vg.FocusedRowChanged += new DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventHandler(this.vg_FocusedRowChanged);


            this.m_descr = new System.Collections.Hashtable();

            // The pen and brush are made once here and reused on every paint of the description
            // panel; the brush takes the panel's BackColor as it is at this moment.
            this.m_appPen = new Pen(SystemColors.AppWorkspace);
            this.m_appBrush = new SolidBrush(this.panelDescription.BackColor);


            
		}

        /// <summary>
        /// Overloads without a group add the row at the top level; a missing Description defaults
        /// to empty and a missing Enabled to true.
        /// </summary>
        public void AddTextItem(String FieldName, String Caption)
        {
            this.AddTextItem(FieldName, Caption,String.Empty);
        }
        public void AddTextItem(int Group, String FieldName, String Caption)
        {
            this.AddTextItem(Group, FieldName, Caption, String.Empty);
        }
        public void AddTextItem(String FieldName, String Caption, String Description)
        {
            this.addTextItem(this.vg.Rows, FieldName, Caption, Description,true);
        }
        /// <summary>
        /// An int Group indexes the grid's current top-level rows, such as the value AddGroup
        /// returns; a string Group uses the rows collection's string indexer. In alphabetical mode
        /// the top level holds only the flat category.
        /// </summary>
        public void AddTextItem(int Group, String FieldName, String Caption, String Description)
        {
            this.addTextItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, true);
        }
        public void AddTextItem(int Group, String FieldName, String Caption, String Description,bool Enabled)
        {
            this.addTextItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Enabled);
        }
        public void AddTextItem(String Group, String FieldName, String Caption, String Description)
        {
            this.addTextItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description,true);
        }
        public void AddTextItem(String Group, String FieldName, String Caption, String Description, bool Enabled)
        {
            this.addTextItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Enabled);
        }
        public void AddBoolItem(int Group, String FieldName, String Caption, String Description)
        {
            this.addBoolItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description,true);
        }
        public void AddBoolItem(int Group, String FieldName, String Caption, String Description, bool Enabled)
        {
            this.addBoolItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Enabled);
        }
        public void AddIntegerItem(int Group, String FieldName, Int32 Min, Int32 Max, String Caption, String Description)
        {
            this.addIntItem(this.vg.Rows[Group].ChildRows, FieldName, Min,Max, Caption, Description);
        }
        /// <summary>
        /// ReturnRepository only selects this overload and its value is not read; the spin item is
        /// returned so the caller can adjust it further.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit AddIntegerItem(int Group, String FieldName, Int32 Min, Int32 Max, String Caption,String Description,bool ReturnRepository)
        {
            return this.addIntItem(this.vg.Rows[Group].ChildRows, FieldName, Min, Max, Caption, Description);
        }
        public void AddIntegerItem(String Group, String FieldName, Int32 Min, Int32 Max, String Caption, String Description)
        {
            this.addIntItem(this.vg.Rows[Group].ChildRows, FieldName, Min, Max, Caption, Description);
        }
        public void AddComboItem(int Group, String FieldName, String Caption, String Description, Object[] Items)
        {
            this.addComboItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Items, false);
        }
        public void AddComboItem(int Group, String FieldName, String Caption, String Description, Object[] Items, bool EnableTextEditor)
        {
            this.addComboItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Items, EnableTextEditor);
        }
        /// <summary>
        /// Unlike the other row builders, read-only here follows the whole control's Enabled state
        /// at the time of the call. The returned button item lets the caller attach its own button
        /// handling.
        /// </summary>
        public DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit AddButtonItem(int Group, String FieldName, String Caption, String Description)
        {
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit re = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();

            DevExpress.XtraVerticalGrid.Rows.EditorRow er = new DevExpress.XtraVerticalGrid.Rows.EditorRow(FieldName);
            er.Properties.Caption = Caption;
            er.Properties.ReadOnly = !this.Enabled;
            er.OptionsRow.AllowFocus = true;
            er.StyleName = "HAlignNear";
            er.Properties.RowEdit = re;

            this.vg.Rows[Group].ChildRows.Add(er);
            this.m_descr.Add(er, Description);
            return re;
        }
        public DevExpress.XtraEditors.Repository.RepositoryItemComboBox AddEditedComboItem(int Group, String FieldName, String Caption, String Description, Object[] Items)
        {
            return this.addComboItem(this.vg.Rows[Group].ChildRows, FieldName, Caption, Description, Items, false);
        }
        /// <summary>
        /// Returns the index Rows.Add gives the new category, which is the Group value the int
        /// overloads expect; double-clicking the category expands or collapses it.
        /// </summary>
        public int AddGroup(String Caption)
        {
            DevExpress.XtraVerticalGrid.Rows.CategoryRow catrow = new DevExpress.XtraVerticalGrid.Rows.CategoryRow(Caption);
            catrow.OptionsRow.AllowFocus = true;
            catrow.OptionsRow.DblClickExpanding = true;
            return this.vg.Rows.Add(catrow);
        }

        /// <summary>
        /// Refresh runs inside an update block so the grid redraws once.
        /// </summary>
        public void RefreshDataSource()
        {
            vg.BeginUpdate();
            vg.Refresh();
            vg.EndUpdate();
        }
        /// <summary>
        /// Each call must be paired with EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            vg.BeginUpdate();
        }
        public void EndUpdate()
        {
            vg.EndUpdate();
        }

        #region Private methods
        /// <summary>
        /// A read-only bool row gets the combo without a button, and the ReadOnlyRows style
        /// replaces HAlignNear.
        /// </summary>
        private void addBoolItem(DevExpress.XtraVerticalGrid.Rows.VGridRows Group, String FieldName, String Caption, String Description,bool Enabled)
        {
            
            DevExpress.XtraVerticalGrid.Rows.EditorRow bi = new DevExpress.XtraVerticalGrid.Rows.EditorRow(FieldName);
            
            bi.Properties.Caption = Caption;
            bi.OptionsRow.AllowFocus = true;
            bi.StyleName = "HAlignNear";
            if (!Enabled)
            {
                bi.Properties.RowEdit = m_riROBoolCombo;
            }
            else
            {
                bi.Properties.RowEdit = m_riBoolCombo;
            }
            bi.Properties.ReadOnly = !Enabled;
            if (bi.Properties.ReadOnly)
            {
                bi.StyleName = "ReadOnlyRows";
            }
           
            Group.Add(bi);
            // Hashtable.Add throws on a duplicate key, but every row here is a new object, so each
            // row gets its own entry.
            this.m_descr.Add(bi, Description);
        }
        private void addTextItem(DevExpress.XtraVerticalGrid.Rows.VGridRows Group, String FieldName, String Caption, String Description,bool Enabled)
        {
            DevExpress.XtraVerticalGrid.Rows.EditorRow tr = new DevExpress.XtraVerticalGrid.Rows.EditorRow(FieldName);

            tr.Properties.Caption = Caption;
            tr.Properties.ReadOnly = !Enabled;
            tr.OptionsRow.AllowFocus = true;
            // Read-only text rows also draw their value in the system gray text color.
            if (tr.Properties.ReadOnly)
            {
                tr.StyleName = "ReadOnlyRows";
                tr.Appearance.ForeColor = SystemColors.GrayText;
                tr.Appearance.Options.UseForeColor = true;
            }
            else
            {
                tr.StyleName = "HAlignNear";
            }
            tr.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            tr.Appearance.Options.UseTextOptions = true;
            Group.Add(tr);
            this.m_descr.Add(tr, Description);
        }
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit addIntItem(DevExpress.XtraVerticalGrid.Rows.VGridRows Group, String FieldName, Int32 Min, Int32 Max, String Caption, String Description)
        {
            DevExpress.XtraVerticalGrid.Rows.EditorRow ir = new DevExpress.XtraVerticalGrid.Rows.EditorRow(FieldName);
            DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit spin = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();

            // The spin item takes decimal bounds, so Min and Max are converted; IsFloatValue false
            // keeps the value to whole numbers.
            spin.MinValue = Convert.ToDecimal(Min);
            spin.MaxValue = Convert.ToDecimal(Max);
            spin.IsFloatValue = false;
            // Clearing the buttons removes the spin arrows, and the key filter limits typing to
            // digits, minus and backspace.
            spin.Buttons.Clear();
            spin.KeyPress += new KeyPressEventHandler(se_KeyPress);

            ir.Properties.RowEdit = spin;
            ir.Properties.Caption = Caption;
            ir.OptionsRow.AllowFocus = true;
            ir.StyleName = "HAlignNear";
            ir.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            ir.Appearance.Options.UseTextOptions = true;
            Group.Add(ir);
            this.m_descr.Add(ir, Description);
            return spin;
        }
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox addComboItem(DevExpress.XtraVerticalGrid.Rows.VGridRows Group, String FieldName, String Caption, String Description, Object[] Items,bool EnableTextEditor)
        {
            DevExpress.XtraVerticalGrid.Rows.EditorRow ir = new DevExpress.XtraVerticalGrid.Rows.EditorRow(FieldName);
            ir.Properties.Caption = Caption;
            ir.OptionsRow.AllowFocus = true;
            ir.StyleName = "HAlignNear";

            // Each combo row gets its own repository item filled from Items. With EnableTextEditor
            // true the user may type text that is not in the list; otherwise only a listed item
            // can be chosen.
            DevExpress.XtraEditors.Repository.RepositoryItemComboBox combo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            combo.Items.AddRange(Items);
            combo.TextEditStyle = EnableTextEditor?DevExpress.XtraEditors.Controls.TextEditStyles.Standard:DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ir.Properties.RowEdit = combo;

            Group.Add(ir);
            this.m_descr.Add(ir, Description);
            return combo;
        }
        #endregion

        #region Properties
        public Object DataSource
        {
            // Returns the element the setter put into the wrapping list, or null when no source is
            // set; the cast expects the list the setter builds.
            get
            {
                if (this.vg.DataSource == null)
                {
                    return null;
                }
                return ((ArrayList)this.vg.DataSource)[0];
            }
            set
            {
                // Null clears the grid's source and has it retrieve fields again. Any other value
                // is wrapped in a one-element list, since the grid binds to a list and shows its
                // single record.
                if (value == null)
                {
                    this.vg.DataSource = null;
                    vg.RetrieveFields();
                    return;
                }

                ArrayList l = new ArrayList();
                l.Add(value);
				this.vg.DataSource = l;
            }
        }
        public bool Categorized
        {
            get
            {
                return this.m_categorized;
            }
            set
            {
                // Only a real change does any work; assigning the current value does nothing.
                if (this.m_categorized != value)
                {
                    this.m_categorized = value;

                    if (!m_categorized)
                    {
                        // Each row one level below a top-level row is keyed by its caption
                        // followed by its field name, so SortedList orders the rows by caption
                        // first; captions Size and Name come out as Name, Size. The top-level rows
                        // are saved in m_store in their original order and hidden.
                        if (this.m_alph == null)
                        {
                            SortedList l = new SortedList();
                            this.m_store = new ArrayList();
                            foreach (DevExpress.XtraVerticalGrid.Rows.BaseRow btr in this.vg.Rows)
                            {
                                foreach (DevExpress.XtraVerticalGrid.Rows.BaseRow er in btr.ChildRows)
                                {
                                    l.Add(er.Properties.Caption + er.Properties.FieldName, er);
                                }
                                this.m_store.Add(btr);
                                btr.Visible = false;
                            }
                            DevExpress.XtraVerticalGrid.Rows.CategoryRow cr = new DevExpress.XtraVerticalGrid.Rows.CategoryRow(Settings.Resource.Utils.GetResString("pggAlphabetical"));
                            foreach (DevExpress.XtraVerticalGrid.Rows.BaseRow er in l.Values)
                            {
                                cr.ChildRows.Add(er);
                            }

                            this.m_alph = cr;
                        }
                        this.vg.Rows.Clear();
                        this.vg.Rows.Add(this.m_alph);
                        this.m_alph.Visible = true;
                    }
                    else
                    {
                        // Going back to categorized hides the flat category, then re-adds the
                        // saved top-level rows in their original order and makes them visible.
                        this.m_alph.Visible = false;
                        this.vg.Rows.Clear();
                        foreach (DevExpress.XtraVerticalGrid.Rows.BaseRow o in this.m_store)
                        {
                            this.vg.Rows.Add(o);
                            o.Visible = true;
                        }
                    }
                }
            }
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Here b.Pushed is the state after the click toggled it. If the clicked button is now
        /// pushed, or m_click marks a keyboard click, that button becomes the active one and the
        /// other is released. For example, clicking tbbAlph in categorized mode pushes tbbAlph,
        /// releases tbbCath and sets Categorized to false. Clicking the button that is already
        /// active releases it, so the else branch pushes it back and the mode stays the same.
        /// </summary>
        private void toolBar1_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
            Console.WriteLine("{0}","bc");
            ToolBarButton b = e.Button;
            
            if (b.Pushed || m_click)
            {
                if (b == this.tbbAlph)
                {
                    tbbAlph.Pushed = b.Pushed || m_click;
                    tbbCath.Pushed = !(b.Pushed || m_click);
                }
                else
                {
                    tbbAlph.Pushed = !(b.Pushed || m_click);
                    tbbCath.Pushed = b.Pushed || m_click;
                }
				// If switching throws, for example on a duplicate key in the alphabetical sort,
				// the groups hidden so far are shown again, the mode flag is flipped back and both
				// buttons are set to match it.
				try
				{
					// Categorized follows tbbAlph: pushed means alphabetical.
					this.Categorized = !tbbAlph.Pushed;
				}
				catch
				{
					foreach (DevExpress.XtraVerticalGrid.Rows.BaseRow r in this.vg.Rows)
						r.Visible = true;
					this.m_categorized = !(this.m_categorized);
					this.tbbCath.Pushed = this.m_categorized;
					this.tbbAlph.Pushed = !this.m_categorized;
				}
            }
            else
            {
                e.Button.Pushed = true;
            } 

		}
        /// <summary>
        /// The bottom panel shows the focused row's caption and the description stored when the row
        /// was added, or empty text if there is none; a category row instead shows its caption
        /// followed by " group.".
        /// </summary>
        private void vg_FocusedRowChanged(object sender, DevExpress.XtraVerticalGrid.Events.FocusedRowChangedEventArgs e)
        {
            if (e.Row != null)
            {
                this.lblName.Text = e.Row.Properties.Caption;
                this.lblDescr.Text = this.m_descr.Contains(e.Row) ? this.m_descr[e.Row].ToString() : String.Empty;
                if (e.Row is DevExpress.XtraVerticalGrid.Rows.CategoryRow)
                {
                    this.lblDescr.Text = this.lblName.Text + " group.";
                }
            }
        }
        /// <summary>
        /// Setting NoAction makes the grid take no action of its own when an entered value is
        /// invalid.
        /// </summary>
        private void vg_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.NoAction;
        }
        /// <summary>
        /// Fills the panel with the stored brush and draws a one-pixel border. Width and height are
        /// cut by one because DrawRectangle covers width plus one pixels, so a 340 by 72 panel gets
        /// a border from 0,0 to 339,71.
        /// </summary>
        private void panelDescription_Paint(object sender, PaintEventArgs e)
        {
            Control c = (sender as Control);
            e.Graphics.FillRectangle(m_appBrush, 0, 0, c.Width, c.Height);
            e.Graphics.DrawRectangle(m_appPen, 0, 0, c.Width - 1, c.Height - 1);
           
        }
        /// <summary>
        /// The reported minimum keeps the current width and sums the description panel height,
        /// splitter height, splitter MinExtra and toolbar height. With the layout sizes 72, 7 and
        /// 28 that comes to 107 plus MinExtra. The panel is invalidated so its border is redrawn at
        /// the new size.
        /// </summary>
        private void splitter1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (this.MinimumSizeChanged != null)
            {
                this.MinimumSizeChanged(new Size(this.MinimumSize.Width, this.panelDescription.Height + this.splitter1.Height + this.splitter1.MinExtra + this.toolBar1.Height));
            }
            this.panelDescription.Invalidate();
        }

        /// <summary>
        /// True while a key is held down on the toolbar, so a click raised from the keyboard is
        /// treated as pushing the button.
        /// </summary>
        private bool m_click = false;
        /// <summary>
        /// Top-level rows saved in order on the switch to alphabetical mode, used to restore them.
        /// </summary>
        private ArrayList m_store;

        private void toolBar1_KeyDown(object sender, KeyEventArgs e)
        {
            this.m_click = true;

        }
        private void toolBar1_KeyUp(object sender, KeyEventArgs e)
        {
            this.m_click = false;
        }
        /// <summary>
        /// Commits the focused record and then closes the active editor when focus leaves the grid.
        /// </summary>
        private void vg_Leave(object sender, EventArgs e)
        {
            this.vg.UpdateFocusedRecord();
            this.vg.CloseEditor();
        }

        #endregion

        /// <summary>
        /// Marking a key as handled drops it, so only digits, minus and backspace (char 8) pass;
        /// typing 12a lets only 12 reach the spin editor.
        /// </summary>
        private void se_KeyPress(object sender, KeyPressEventArgs e)
        {
            // allow backspace
            e.Handled = !((e.KeyChar >= '0' && e.KeyChar <= '9') || e.KeyChar == '-' || e.KeyChar == (char)8);

        }

        /// <summary>
        /// Repaints the splitter whenever the panel holding the grid resizes.
        /// </summary>
        private void panel1_Resize(object sender, EventArgs e)
        {
            this.splitter1.Invalidate();
        }
	}
}
