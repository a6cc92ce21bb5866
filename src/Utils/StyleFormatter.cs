/*
 * Applies shared DevExpress and SyntaxEditor look-and-feel settings to WinForms controls through
 * static helpers. Three style controllers are created on first use and then shared by every
 * editor, button and check box that SetStyleControllers finds in a control tree. The Disable and
 * Enable helpers, along with TreeEnable, swap grid views and tree lists between a greyed palette
 * and the normal window palette. The ReadOnly helpers do the same for single editors. The
 * tree-list hook repaints expand buttons as plus and minus boxes under the 3D style.
 */
namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils
{
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;

	using DevExpress.XtraEditors;
	using DevExpress.XtraEditors.Controls;
	using DevExpress.XtraEditors.Repository;
	using DevExpress.XtraVerticalGrid.Rows;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views.Grid;
	using DevExpress.XtraTreeList;

	public class StyleFormatter
	{
		/// <summary>
		/// Backing field for EditorStyleController; it stays null until that getter first runs.
		/// </summary>
		private static StyleController m_sc;
		private static StyleController m_bsc;
		private static StyleController m_chsc;

		public static StyleController EditorStyleController
		{
			get
			{
				if (m_sc == null)
				{
					m_sc = new StyleController();
				}
				return m_sc;
			}
		}

		public static StyleController ButtonStyleController
		{
			get
			{
				if (m_bsc == null)
				{
					m_bsc = new StyleController();
				}
				return m_bsc;
			}
		}

		/// <summary>
		/// Unlike the other two controllers, this one is configured when it is created: it has no
		/// border and a dark fore colour when disabled.
		/// </summary>
		public static StyleController CheckStyleController
		{
			get
			{
				if (m_chsc == null)
				{
					m_chsc = new StyleController();
					m_chsc.BorderStyle = BorderStyles.NoBorder;
					m_chsc.AppearanceDisabled.ForeColor = SystemColors.ControlDarkDark;
				}
				return m_chsc;
			}
		}

		public static void SyntaxEditorMakeFirstLinesGrey(ActiproSoftware.SyntaxEditor.SyntaxEditor editor, int LinesCount)
		{
			for (int i = 0; i < LinesCount; i++)
			{
				editor.Document.Lines[i].BackColor = Color.LightGray;
			}
		}

		/// <summary>
		/// Configures the editor for SQL with automatic outlining, line numbers and bracket
		/// highlighting. Tab is not accepted as input, so Tab moves focus.
		/// </summary>
		public static void FormatSyntaxEditor(ActiproSoftware.SyntaxEditor.SyntaxEditor editor)
		{
			editor.BracketHighlightingVisible = true;
			editor.LineNumberMarginVisible = true;
			editor.AcceptsTab = false;
			editor.AllowDrop = true;
			editor.Document.Language = ActiPro.SyntaxEditorLanguages.SQLLanguage;
			editor.Document.Outlining.Mode = ActiproSoftware.SyntaxEditor.OutliningMode.Automatic;
			editor.SplitType = ActiproSoftware.SyntaxEditor.SyntaxEditorSplitType.None;
			editor.UnicodeEnabled = true;
		}
		public static void FormatXtraGrig(ref DevExpress.XtraGrid.GridControl grid)
		{
			// The cast requires MainView to be a GridView; any other view type throws
			// InvalidCastException.
			DevExpress.XtraGrid.Views.Grid.GridView view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
			FormatXtraGrigView(view);
			// Setting these after the shared view options keeps the selected row highlighted even
			// when the grid loses focus.
			view.Appearance.HideSelectionRow.BackColor = SystemColors.Highlight;
			view.Appearance.FocusedRow.BackColor2 = SystemColors.Highlight;
		}

		/// <summary>
		/// Turns off filtering, grouping, row sizing, the group and filter panels, the row
		/// indicator and the context menus, so the grid acts as a plain list.
		/// </summary>
		public static void FormatXtraGrigView(DevExpress.XtraGrid.Views.Grid.GridView view)
		{
			view.OptionsCustomization.AllowFilter = false;
			view.OptionsCustomization.AllowGroup = false;
			view.OptionsCustomization.AllowRowSizing = false;
			view.OptionsView.ShowGroupPanel = false;
			view.OptionsView.ShowIndicator = false;
			view.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
			view.OptionsMenu.EnableFooterMenu = false;
			view.OptionsMenu.EnableColumnMenu = false;
			view.OptionsMenu.EnableGroupPanelMenu = false;
			view.OptionsNavigation.UseTabKey = false;
			view.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowOnlyInEditor;
			view.OptionsDetail.EnableMasterViewMode = false;
		}

		public static void FormatTreeList(ref DevExpress.XtraTreeList.TreeList tree)
		{
			tree.OptionsMenu.EnableColumnMenu = false;
		}

		public static void Disable(DevExpress.XtraGrid.GridControl grid)
		{
			// A null grid is ignored.
			if (grid != null)
			{
				grid.Enabled = false;
				// The foreach casts each view to GridView, so every view in the collection must be
				// a GridView.
				foreach (GridView view in grid.ViewCollection)
				{
					Disable(view);
				}
			}
		}

		/// <summary>
		/// Greys backgrounds with InactiveBorder and dims text to ControlDarkDark. The header gets
		/// ControlDark text on a Control background. Enable reverses this.
		/// </summary>
		public static void Disable(DevExpress.XtraGrid.Views.Grid.GridView view)
		{
			if (view != null)
			{
				if (view.Appearance != null)
				{
					view.Appearance.Empty.BackColor = SystemColors.InactiveBorder;
					view.Appearance.FocusedCell.BackColor = SystemColors.InactiveBorder;
					view.Appearance.Row.BackColor = SystemColors.InactiveBorder;
					view.Appearance.HideSelectionRow.BackColor = SystemColors.InactiveBorder;

					view.Appearance.HideSelectionRow.ForeColor = SystemColors.ControlDarkDark;
					view.Appearance.Row.ForeColor = SystemColors.ControlDarkDark;
					view.Appearance.HeaderPanel.ForeColor = SystemColors.ControlDark;

					view.Appearance.HeaderPanel.BackColor = SystemColors.Control;

				}
				
			}
		}
		/// <summary>
		/// Unlike Disable, there is no null check, so the grid must not be null.
		/// </summary>
		public static void Enable(DevExpress.XtraGrid.GridControl grid)
		{
			grid.Enabled = true;
			foreach (GridView view in grid.ViewCollection)
			{
				Enable(view);
			}
		}

		public static void Enable(DevExpress.XtraGrid.Views.Grid.GridView view)
		{
			view.Appearance.Empty.BackColor = SystemColors.Window;
			view.Appearance.Row.BackColor = SystemColors.Window;
			view.Appearance.Row.ForeColor = SystemColors.WindowText;

			// Copying the selected-row colours makes a selection look the same whether or not the
			// view has focus, undoing the grey set by Disable.
			view.Appearance.HideSelectionRow.BackColor = view.Appearance.SelectedRow.BackColor;
			view.Appearance.HideSelectionRow.ForeColor = view.Appearance.SelectedRow.ForeColor;
			view.Appearance.HeaderPanel.ForeColor = SystemColors.ControlText;

			view.Appearance.HeaderPanel.BackColor = SystemColors.Control;

			// Matches the FocusedRow.BackColor2 value that FormatXtraGrig sets.
			view.Appearance.FocusedRow.BackColor2 = SystemColors.Highlight;
			view.Appearance.FocusedCell.BackColor = SystemColors.Window;

			
		}

		public static void SetStyleControllers(Control Container)
		{
			m_SetStyleControllers(Container);
		}

		/// <summary>
		/// Walks the control tree depth-first; the container itself is never styled, only its
		/// descendants.
		/// </summary>
		private static void m_SetStyleControllers(Control Container)
		{
			foreach (Control con in Container.Controls)
			{
				if (con is BaseEdit)
				{
					((BaseEdit)con).StyleController = EditorStyleController;
				}
				if (con is BaseButton)
				{
					((BaseButton)con).StyleController = ButtonStyleController;
				}
				if (con is CheckEdit)
				{
					((CheckEdit)con).StyleController = CheckStyleController;
				}
				if (con is TabControl)
				{
					con.BackColor = SystemColors.InactiveBorder;
				}
				// Recursion happens only for controls that have children.
				if (con.Controls.Count > 0)
				{
					m_SetStyleControllers(con);
				}
			}
		}

		/// <summary>
		/// Switches the editor between a read-only state with an InactiveBorder background and an
		/// editable state with a Window background.
		/// </summary>
		public static void ReadOnly(BaseEdit EditControl, bool ReadOnly)
		{
			EditControl.Properties.ReadOnly = ReadOnly;
			// UseBackColor is on only while read-only, so the grey is applied then; turning it off
			// when editable lets the default appearance return.
			if (ReadOnly)
			{
				EditControl.Properties.ReadOnly = true;
				EditControl.BackColor = SystemColors.InactiveBorder;
				EditControl.Properties.Appearance.Options.UseBackColor = true;
			}
			else
			{
				EditControl.Properties.ReadOnly = false;
				EditControl.BackColor = SystemColors.Window;
				EditControl.Properties.Appearance.Options.UseBackColor = false;
			}
		}

		/// <summary>
		/// Same effect as ReadOnly, applied to a MemoEdit.
		/// </summary>
		public static void MemoReadonly(DevExpress.XtraEditors.MemoEdit MemoControl, bool ReadOnly)
		{
			if (ReadOnly)
			{
				MemoControl.Properties.ReadOnly = true;
				MemoControl.BackColor = SystemColors.InactiveBorder;
				MemoControl.Properties.Appearance.Options.UseBackColor = true;
			}
			else
			{
				MemoControl.Properties.ReadOnly = false;
				MemoControl.BackColor = SystemColors.Window;
				MemoControl.Properties.Appearance.Options.UseBackColor = false;
			}
		}

		/// <summary>
		/// Applies the grid Disable palette when Enabled is false and the Enable palette when it is
		/// true, to a tree list. Focused row and cell colours are left unchanged.
		/// </summary>
		public static void TreeEnable(DevExpress.XtraTreeList.TreeList CurrentTree, bool Enabled)
		{
			if (!Enabled)
			{
				CurrentTree.Appearance.Empty.BackColor = SystemColors.InactiveBorder;
				CurrentTree.Appearance.Row.BackColor = SystemColors.InactiveBorder;
				CurrentTree.Appearance.HideSelectionRow.BackColor = SystemColors.InactiveBorder;

				CurrentTree.Appearance.HideSelectionRow.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
				CurrentTree.Appearance.Row.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
				CurrentTree.Appearance.HeaderPanel.ForeColor = System.Drawing.SystemColors.ControlDark;

				CurrentTree.Appearance.HeaderPanel.BackColor = SystemColors.Control;
			}
			else
			{
				CurrentTree.Appearance.Empty.BackColor = SystemColors.Window;
				CurrentTree.Appearance.Row.BackColor = SystemColors.Window;
				CurrentTree.Appearance.Row.ForeColor = SystemColors.WindowText;
        
				// Matching HideSelectionRow to SelectedRow keeps the selection visible after the
				// tree loses focus.
				CurrentTree.Appearance.HideSelectionRow.BackColor = CurrentTree.Appearance.SelectedRow.BackColor;
				CurrentTree.Appearance.HideSelectionRow.ForeColor = CurrentTree.Appearance.SelectedRow.ForeColor;
				CurrentTree.Appearance.HeaderPanel.ForeColor = SystemColors.ControlText;

				CurrentTree.Appearance.HeaderPanel.BackColor = SystemColors.Control;
			}
		}

		/// <summary>
		/// Buttons comes from RepositoryItemButtonEdit, which ComboBoxEdit properties derive from. It
		/// leaves exactly one drop-down button.
		/// </summary>
		public static void AddButtonsToComboBox(ComboBoxEdit ComboEditor)
		{
			ComboEditor.Properties.Buttons.Clear();
			ComboEditor.Properties.Buttons.Add(new EditorButton(ButtonPredefines.DropDown));
		}
    
		public static void CustomDrawTreeListButtons(DevExpress.XtraTreeList.TreeList tree)
		{
			// Each call adds another subscription, so calling this twice on one tree runs the
			// handler twice for each button.
			tree.CustomDrawNodeButton += new CustomDrawNodeButtonEventHandler(tree_CustomDrawNodeButton);
		}

		private static void tree_CustomDrawNodeButton(object sender, CustomDrawNodeButtonEventArgs e)
		{
			// Only the 3D style is custom-painted; in any other style Handled stays false and
			// DevExpress draws the default button.
			if (e.Node.TreeList.LookAndFeel.ActiveStyle == DevExpress.LookAndFeel.ActiveLookAndFeelStyle.Style3D)
			{
				// Insets the box by one pixel on every side. With 9x9 bounds at (0,0), the fill
				// covers (1,1,7,7), and the outline is drawn at (1,1,6,6) because DrawRectangle
				// paints width+1 pixels.
				int correct = 1;
				e.Graphics.FillRectangle(SystemBrushes.Window, 
					e.Bounds.Left + correct, e.Bounds.Top + correct,
					e.Bounds.Width - correct * 2, e.Bounds.Height - correct * 2);
			
				e.Graphics.DrawRectangle(Pens.Black, 
					e.Bounds.Left + correct, e.Bounds.Top + correct,
					e.Bounds.Width - correct * 2 - 1, e.Bounds.Height - correct * 2 - 1);
			
				// Draws the minus bar at mid-height; with 9x9 bounds it runs along y=4 from x=3 to
				// x=5. The plus bar below runs along x=4 from y=3 to y=5, so both bars share the
				// centre pixel.
				e.Graphics.DrawLine(Pens.Black, e.Bounds.Left + correct + 2, 
					e.Bounds.Top + e.Bounds.Height / 2, 
					e.Bounds.Right - correct - 3, 
					e.Bounds.Top + e.Bounds.Height / 2);

				if (!e.Expanded)
				{
					// Paint a vertical line if the node is closed.
					// (to get a "plus button")
					e.Graphics.DrawLine(Pens.Black, 
						e.Bounds.Left + e.Bounds.Width / 2, 
						e.Bounds.Top + correct + 2,
						e.Bounds.Left + e.Bounds.Width / 2,
						e.Bounds.Bottom - correct - 3);
				}
				// Marking the event handled stops DevExpress from painting its own button over
				// this one.
				e.Handled = true;
			}
		}

	}
}
