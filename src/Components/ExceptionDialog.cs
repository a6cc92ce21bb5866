/*
 * A dialog that shows a short error message in a read-only rich text box and keeps the full text
 * in a memo that sits below a separator. The memo is revealed when the details button is pressed.
 * Each constructor runs the designer setup first, then MyInitialize replaces the positions and
 * sizes and sets localized texts, and only after that are the message and caption filled in. The
 * details button's Tag records whether the memo is hidden or shown.
 */
using System;
using System.Drawing; 
using System.ComponentModel; 
using System.Windows.Forms; 
using System.Drawing.Drawing2D;
using DevExpress.XtraEditors;

namespace Quest.DBAdmin.MsSql.SqlNsJM.UI.Components
{
	public class ExceptionDialog : System.Windows.Forms.Form
	{
		private DevExpress.XtraEditors.SimpleButton btn;
		private DevExpress.XtraEditors.MemoEdit memo;
		private System.Windows.Forms.GroupBox gb;
		private System.Windows.Forms.Label occur;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.RichTextBox message;
		private System.ComponentModel.Container components = null;

		public ExceptionDialog(string Message, string Caption, string Details)
		{
			InitializeComponent();
			MyInitialize();
			memo.Text=Details;
			message.Text=Message.Replace("\n\n","\n");
			Text=Caption;
		}

		public ExceptionDialog(string Message, string Caption)
		{
			InitializeComponent();
			MyInitialize();
			// A bare \n not preceded by \r becomes \r\n, so the memo shows real line breaks and
			// the later collapse sees one form: "a\n\nb" becomes "a\r\n\r\nb" in the memo and
			// "a\r\nb" in the message box.
			Message=new System.Text.RegularExpressions.Regex(@"(?<!\r)\n").Replace(Message,"\r\n");

			memo.Text=Message;
			// Leading bracketed prefixes are cut one at a time while the text starts with '[', so
			// "[x][y] failed" becomes " failed"; the loop stops when no ']' remains. Only the
			// short message loses them, because the memo was already filled.
			while (Message.IndexOf("[")==0)
			{
				if(Message.IndexOf("]")>-1)
				{
					Message=Message.Remove(Message.IndexOf("["),Message.IndexOf("]")-Message.IndexOf("[")+1);
				}
				else break;
			}
			message.Text=Message.Replace("\r\n\r\n","\r\n");
			Text=Caption;
		}

		private void MyInitialize()
		{
			// A client height of 120 ends just below the buttons, so the memo placed at y 120
			// stays out of view until btn_Click adds 110.
			ClientSize = new Size(500, 120);

			memo.Location=new Point(10,120);
			memo.Size=new Size(480,100);
			memo.Properties.ReadOnly=true;

			btnClose.Location = new Point(416, 89);
			btnClose.Text = Settings.Resource.Utils.GetResString("btnClose");

			btn.Location = new Point(332, 89);
			btn.Text = Settings.Resource.Utils.GetResString("btnDetails")+" >>";



			occur.Location=new Point(52,6);
			occur.Size = new Size(380,12);
			message.Location=new Point(62,20);
			message.Size = new Size(428,54);

			gb.Location=new Point(10,78);
			gb.Size = new Size(480,3);

			occur.Text = Settings.Resource.Utils.GetResString("msgException");
		}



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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExceptionDialog));
            this.btn = new DevExpress.XtraEditors.SimpleButton();
            this.memo = new DevExpress.XtraEditors.MemoEdit();
            this.gb = new System.Windows.Forms.GroupBox();
            this.occur = new System.Windows.Forms.Label();
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.message = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.memo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btn
            // 
            this.btn.Location = new System.Drawing.Point(232, 76);
            this.btn.Name = "btn";
            this.btn.Size = new System.Drawing.Size(76, 23);
            this.btn.TabIndex = 2;
            this.btn.Tag = "^";
            this.btn.Text = "*Details";
            this.btn.Click += new System.EventHandler(this.btn_Click);
            // 
            // memo
            // 
            this.memo.EditValue = "";
            this.memo.Location = new System.Drawing.Point(10, 108);
            this.memo.Name = "memo";
            this.memo.Size = new System.Drawing.Size(378, 50);
            this.memo.TabIndex = 1;
            this.memo.TabStop = false;
            // 
            // gb
            // 
            this.gb.Location = new System.Drawing.Point(44, 64);
            this.gb.Name = "gb";
            this.gb.Size = new System.Drawing.Size(92, 2);
            this.gb.TabIndex = 3;
            this.gb.TabStop = false;
            // 
            // occur
            // 
            this.occur.AutoSize = true;
            this.occur.Location = new System.Drawing.Point(8, 8);
            this.occur.Name = "occur";
            this.occur.Size = new System.Drawing.Size(35, 13);
            this.occur.TabIndex = 4;
            this.occur.Text = "label1";
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(312, 76);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(76, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Tag = "^";
            this.btnClose.Text = "*Close";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(10, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // message
            // 
            this.message.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.message.Location = new System.Drawing.Point(188, 16);
            this.message.Name = "message";
            this.message.ReadOnly = true;
            this.message.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.message.Size = new System.Drawing.Size(152, 56);
            this.message.TabIndex = 6;
            this.message.Text = "";
            // 
            // ExceptionDialog
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(394, 168);
            this.Controls.Add(this.message);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.occur);
            this.Controls.Add(this.gb);
            this.Controls.Add(this.memo);
            this.Controls.Add(this.btn);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExceptionDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ExceptionDialog";
            ((System.ComponentModel.ISupportInitialize)(this.memo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
		/// <summary>
		/// Reads and writes the label above the message, not the window title, which the
		/// constructors set from their Caption argument.
		/// </summary>
		public string Caption
		{
			get{ return occur.Text;}
			set{occur.Text=value;}
		}

		private void btn_Click(object sender, System.EventArgs e)
		{
			// Tag "^" means the details are hidden: growing by 110 shows the 100-pixel memo at y
			// 120 with a margin, and "v" shrinks the dialog back.
			if (btn.Tag.ToString() == "^")
			{
				Height += 110;
				btn.Tag = "v";
				btn.Text = Settings.Resource.Utils.GetResString("btnDetails")+" <<";
			}
			else
			{
				Height -= 110;
				btn.Tag = "^";
				btn.Text = Settings.Resource.Utils.GetResString("btnDetails")+" >>";
			}
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

	
	}
}
