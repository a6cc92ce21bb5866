/*
 * Lets the user add a user-defined error message, or change an existing one, through the
 * ErrorMessageSearchPL passed in. The caller constructs the form, sets the properties of an
 * existing message and then calls SetInitialValues. That call fills defaults for a new message,
 * locks number and language for an existing one, and records the logged flag. OK sends one add for
 * a new message. For an existing one it sends a replace, plus a separate logged update only when
 * the flag changed. A failure is shown and the dialog stays open.
 */
using System;
using System.Windows.Forms;

using Quest.DBAdmin.MsSql.SqlNsJM.UI.Utils;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.ErrorMessageSearch
{
	/// <summary>
	/// Adds a user-defined message, or edits the severity, text and log flag of one, on the server.
	/// </summary>
	public class ErrorMessageEditForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label lblErrorNumber;
		private System.Windows.Forms.Label lblSeverity;
		private System.Windows.Forms.Label lblLanguage;
		private System.Windows.Forms.Label lblMessageText;
		private DevExpress.XtraEditors.SpinEdit spinNumber;
		private DevExpress.XtraEditors.ComboBoxEdit comboSeverity;
		private DevExpress.XtraEditors.ComboBoxEdit comboLanguage;
		private DevExpress.XtraEditors.MemoEdit memoText;
		private DevExpress.XtraEditors.CheckEdit checkLoggedMessage;
		private DevExpress.XtraEditors.SimpleButton btnOK;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton buttonHelp;

		private Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearchPL m_Search;
		private string m_captionEnd;
		/// <summary>
		/// Chooses between AddMessage and ReplaceMessage on OK.
		/// </summary>
		private bool m_IsNew;
		/// <summary>
		/// Logged as it stood when SetInitialValues ran; OK compares against it so that
		/// SetMessageLogged is sent only on a change.
		/// </summary>
		private bool m_InitialLogged;

		/// <summary>
		/// Shared by all instances, and read once per form when the help button is enabled.
		/// </summary>
		private static bool showHelp = true;

		public ErrorMessageEditForm(Quest.DBAdmin.MsSql.SqlNsJM.PL.ErrorMessageSearchPL search, string captionEnd)
		{
			InitializeComponent();
			m_Search = search;
			m_captionEnd = captionEnd;
			// Walks every control recursively; each one whose Tag contains "Localizable" takes its
			// text from the resources, keyed by the control's name.
			LocalizeRec(this);
			// Severities 1 to 25, shown as the search dialog shows them: "016 - " and the text.
			for (int i = 1; i <= 25; i++)
			{
				comboSeverity.Properties.Items.Add(string.Format("{0:d3} - {1}", i, Settings.Resource.ErrorMessagesSearch.GetResString("sev" + i.ToString())));
			}
			comboLanguage.Properties.Items.AddRange(m_Search.GetLanguages());
			buttonHelp.Enabled = ShowHelp;
			StyleFormatter.SetStyleControllers(this);
		}

		#region Properties

		/// <summary>
		/// The designer sets MinValue to 50001. Setting 5 lowers the minimum to 5, while setting
		/// 60000 leaves it at 50001; the decimal value is cast back to int on read.
		/// </summary>
		public int ErrorNumber
		{
			get { return (int)spinNumber.Value; }
			// The minimum is lowered for an existing system message, so that it keeps its number.
			set { spinNumber.Properties.MinValue = Math.Min(value, spinNumber.Properties.MinValue); spinNumber.Value = value; }
		}

		public int Severity
		{
			// Item index 0 is severity 1, so severity 16 selects index 15.
			get { return comboSeverity.SelectedIndex + 1; }
			set { comboSeverity.SelectedIndex = value - 1; }
		}

		public string Language
		{
			get { return comboLanguage.Text; }
			set { comboLanguage.Text = value; }
		}

		public bool Logged
		{
			get { return checkLoggedMessage.Checked; }
			set { checkLoggedMessage.Checked = value; }
		}

		public string Message
		{
			get { return memoText.Text; }
			set { memoText.Text = value; }
		}

		/// <summary>
		/// Static, like the search dialog's, which passes its setting on.
		/// </summary>
		public static bool ShowHelp
		{
			get { return showHelp; }
			set { showHelp = value; }
		}

		#endregion

		/// <summary>
		/// A new message starts with number 50001, severity 16, the first language and
		/// the default text; an existing one keeps its number and language.
		/// </summary>
		public void SetInitialValues(bool isNew)
		{
			m_IsNew = isNew;
			if (isNew)
			{
				ErrorNumber = 50001;
				Severity = 16;
				// The language list can be empty, and index 0 is only selected when an item
				// exists.
				if (comboLanguage.Properties.Items.Count > 0)
				{
					comboLanguage.SelectedIndex = 0;
				}
				Message = Settings.Resource.ErrorMessagesSearch.GetResString("NewMessageText");
			}
			spinNumber.Enabled = isNew;
			comboLanguage.Enabled = isNew;
			// Taken after the new defaults are filled. For an existing message the caller must set
			// Logged before this call, or the change test on OK compares against the wrong value.
			m_InitialLogged = Logged;
			this.Text = Settings.Resource.ErrorMessagesSearch.GetResString(isNew ? "frmEditMessageNewCaption" : "frmEditMessageEditCaption") + ". " + m_captionEnd;
		}

		private void LocalizeRec(System.Windows.Forms.Control ctl)
		{
			if (ctl.Tag != null && ctl.Tag.ToString().IndexOf("Localizable") != -1)
			{
				ctl.Text = Settings.Resource.ErrorMessagesSearch.GetResString(ctl.Name);
			}
			foreach (System.Windows.Forms.Control child in ctl.Controls)
			{
				LocalizeRec(child);
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor = Cursors.WaitCursor;
				if (m_IsNew)
				{
					m_Search.AddMessage(ErrorNumber, Severity, Message, Language, Logged);
				}
				else
				{
					// Logged is not part of the replace; it is sent on its own, and only when it
					// differs from the recorded value.
					m_Search.ReplaceMessage(ErrorNumber, Severity, Message, Language);
					if (Logged != m_InitialLogged)
					{
						m_Search.SetMessageLogged(ErrorNumber, Logged);
					}
				}
				// Reached only when every call has succeeded; an exception skips it and leaves the
				// dialog open with the user's input.
				DialogResult = DialogResult.OK;
				Close();
			}
			catch (Exception ex)
			{
				MsgBox.ShowError(this, ex.Message, this.Text);
			}
			finally
			{
				Cursor = Cursors.Default;
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			HelpFile.ShowHelp(sender, HelpTopics.ErrorMessage_Edit);
		}

		private void ErrorMessageEditForm_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			if (ShowHelp)
			{
				HelpFile.ShowHelp(sender, HelpTopics.ErrorMessage_Edit);
			}
			// Handled is set even when help is off, so F1 does not bubble up to the owner.
			hlpevent.Handled = true;
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Only OK and Help have click handlers; Cancel closes the form through its DialogResult,
		/// as the form's CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblErrorNumber = new System.Windows.Forms.Label();
			this.lblSeverity = new System.Windows.Forms.Label();
			this.lblLanguage = new System.Windows.Forms.Label();
			this.lblMessageText = new System.Windows.Forms.Label();
			this.spinNumber = new DevExpress.XtraEditors.SpinEdit();
			this.comboSeverity = new DevExpress.XtraEditors.ComboBoxEdit();
			this.comboLanguage = new DevExpress.XtraEditors.ComboBoxEdit();
			this.memoText = new DevExpress.XtraEditors.MemoEdit();
			this.checkLoggedMessage = new DevExpress.XtraEditors.CheckEdit();
			this.btnOK = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.buttonHelp = new DevExpress.XtraEditors.SimpleButton();
			this.SuspendLayout();
			// 
			// lblErrorNumber
			// 
			this.lblErrorNumber.Location = new System.Drawing.Point(8, 12);
			this.lblErrorNumber.Name = "lblErrorNumber";
			this.lblErrorNumber.Size = new System.Drawing.Size(96, 16);
			this.lblErrorNumber.Tag = "Localizable";
			// 
			// spinNumber
			// 
			this.spinNumber.Location = new System.Drawing.Point(112, 8);
			this.spinNumber.Name = "spinNumber";
			this.spinNumber.Properties.MinValue = new decimal(50001);
			this.spinNumber.Properties.MaxValue = new decimal(2147483647);
			this.spinNumber.Properties.IsFloatValue = false;
			this.spinNumber.Size = new System.Drawing.Size(120, 20);
			this.spinNumber.TabIndex = 0;
			// 
			// lblSeverity
			// 
			this.lblSeverity.Location = new System.Drawing.Point(8, 40);
			this.lblSeverity.Name = "lblSeverity";
			this.lblSeverity.Size = new System.Drawing.Size(96, 16);
			this.lblSeverity.Tag = "Localizable";
			// 
			// comboSeverity
			// 
			this.comboSeverity.Location = new System.Drawing.Point(112, 36);
			this.comboSeverity.Name = "comboSeverity";
			this.comboSeverity.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboSeverity.Size = new System.Drawing.Size(272, 20);
			this.comboSeverity.TabIndex = 1;
			// 
			// lblLanguage
			// 
			this.lblLanguage.Location = new System.Drawing.Point(8, 68);
			this.lblLanguage.Name = "lblLanguage";
			this.lblLanguage.Size = new System.Drawing.Size(96, 16);
			this.lblLanguage.Tag = "Localizable";
			// 
			// comboLanguage
			// 
			this.comboLanguage.Location = new System.Drawing.Point(112, 64);
			this.comboLanguage.Name = "comboLanguage";
			this.comboLanguage.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.comboLanguage.Size = new System.Drawing.Size(272, 20);
			this.comboLanguage.TabIndex = 2;
			// 
			// lblMessageText
			// 
			this.lblMessageText.Location = new System.Drawing.Point(8, 96);
			this.lblMessageText.Name = "lblMessageText";
			this.lblMessageText.Size = new System.Drawing.Size(376, 16);
			this.lblMessageText.Tag = "Localizable";
			// 
			// memoText
			// 
			this.memoText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.memoText.Location = new System.Drawing.Point(8, 116);
			this.memoText.Name = "memoText";
			this.memoText.Size = new System.Drawing.Size(376, 104);
			this.memoText.TabIndex = 3;
			// 
			// checkLoggedMessage
			// 
			this.checkLoggedMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.checkLoggedMessage.Location = new System.Drawing.Point(8, 228);
			this.checkLoggedMessage.Name = "checkLoggedMessage";
			this.checkLoggedMessage.Size = new System.Drawing.Size(376, 19);
			this.checkLoggedMessage.TabIndex = 4;
			this.checkLoggedMessage.Tag = "Localizable";
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(148, 256);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Tag = "Localizable";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(229, 256);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Tag = "Localizable";
			// 
			// buttonHelp
			// 
			this.buttonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonHelp.Location = new System.Drawing.Point(310, 256);
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.Size = new System.Drawing.Size(75, 23);
			this.buttonHelp.TabIndex = 7;
			this.buttonHelp.Tag = "Localizable";
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// ErrorMessageEditForm
			// 
			this.AcceptButton = this.btnOK;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(392, 287);
			this.Controls.Add(this.lblErrorNumber);
			this.Controls.Add(this.spinNumber);
			this.Controls.Add(this.lblSeverity);
			this.Controls.Add(this.comboSeverity);
			this.Controls.Add(this.lblLanguage);
			this.Controls.Add(this.comboLanguage);
			this.Controls.Add(this.lblMessageText);
			this.Controls.Add(this.memoText);
			this.Controls.Add(this.checkLoggedMessage);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.buttonHelp);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(400, 320);
			this.Name = "ErrorMessageEditForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ErrorMessageEditForm_HelpRequested);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
