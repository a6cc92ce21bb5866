namespace Quest.DBAdmin.MsSql.SqlNsJM.UI
{
    public partial class JobControl
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JobControl));
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.lblDefineJob = new System.Windows.Forms.Label();
            this.lblJobStatus = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.txtName = new DevExpress.XtraEditors.TextEdit();
            this.chbEnabled = new DevExpress.XtraEditors.CheckEdit();
            this.lblLastEx = new System.Windows.Forms.Label();
            this.lblLastMod = new System.Windows.Forms.Label();
            this.lblCreated = new System.Windows.Forms.Label();
            this.lblSourse = new System.Windows.Forms.Label();
            this.lblDiscr = new System.Windows.Forms.Label();
            this.lblCategory = new System.Windows.Forms.Label();
            this.lblOwner = new System.Windows.Forms.Label();
            this.lblName = new System.Windows.Forms.Label();
            this.memDiscr = new DevExpress.XtraEditors.MemoEdit();
            this.cbxCategory = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxOwner = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtLastEx = new DevExpress.XtraEditors.TextEdit();
            this.txtLastMod = new DevExpress.XtraEditors.TextEdit();
            this.txtCreated = new DevExpress.XtraEditors.TextEdit();
            this.txtSourse = new DevExpress.XtraEditors.TextEdit();
            this.btnGenShow = new DevExpress.XtraEditors.SimpleButton();
            this.splitter = new System.Windows.Forms.Label();
            this.pnlSteps = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnDownS = new DevExpress.XtraEditors.SimpleButton();
            this.btnUPS = new DevExpress.XtraEditors.SimpleButton();
            this.grdSteps = new DevExpress.XtraGrid.GridControl();
            this.grvSteps = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.cbxStartS = new DevExpress.XtraEditors.ComboBoxEdit();
            this.btnEditStep = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteStep = new DevExpress.XtraEditors.SimpleButton();
            this.btnInsertStep = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewStep = new DevExpress.XtraEditors.SimpleButton();
            this.lblStartS = new System.Windows.Forms.Label();
            this.lblMoveS = new System.Windows.Forms.Label();
            this.lblJobSepL = new System.Windows.Forms.Label();
            this.pnlSchedule = new System.Windows.Forms.Panel();
            this.grdSch = new DevExpress.XtraGrid.GridControl();
            this.grvSch = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.lblSchMain = new System.Windows.Forms.Label();
            this.btnPickSch = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditSch = new DevExpress.XtraEditors.SimpleButton();
            this.btnDeleteSch = new DevExpress.XtraEditors.SimpleButton();
            this.btnNewSch = new DevExpress.XtraEditors.SimpleButton();
            this.pnlAlerts = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.lblAlertMain = new System.Windows.Forms.Label();
            this.grdAlerts = new DevExpress.XtraGrid.GridControl();
            this.grvAlerts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.btnAlertAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnAlertEdit = new DevExpress.XtraEditors.SimpleButton();
            this.btnAlertDelete = new DevExpress.XtraEditors.SimpleButton();
            this.pnlActions = new System.Windows.Forms.Panel();
            this.lblOtherActions = new System.Windows.Forms.Label();
            this.lblNotifications = new System.Windows.Forms.Label();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.btnNetShow = new DevExpress.XtraEditors.SimpleButton();
            this.btnPageShow = new DevExpress.XtraEditors.SimpleButton();
            this.btnEMailShow = new DevExpress.XtraEditors.SimpleButton();
            this.cbxDelJobAct = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxLogAct = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxNetAct = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxPageAct = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxMailAct = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxNet = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxPage = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbxMail = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chbPage = new DevExpress.XtraEditors.CheckEdit();
            this.chbNet = new DevExpress.XtraEditors.CheckEdit();
            this.chbLog = new DevExpress.XtraEditors.CheckEdit();
            this.chDelJob = new DevExpress.XtraEditors.CheckEdit();
            this.chbEmail = new DevExpress.XtraEditors.CheckEdit();
            this.lblActionsMain = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.pnlHistory = new System.Windows.Forms.Panel();
            this.lblDetails = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.splitter1 = new System.Windows.Forms.Label();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.treeHistory = new DevExpress.XtraTreeList.TreeList();
            this.btnHisRead = new DevExpress.XtraEditors.SimpleButton();
            this.txtNotification = new DevExpress.XtraEditors.TextEdit();
            this.lblNotific = new System.Windows.Forms.Label();
            this.memHistory = new DevExpress.XtraEditors.MemoEdit();
            this.gbxHistory = new System.Windows.Forms.GroupBox();
            this.txtJobName = new DevExpress.XtraEditors.TextEdit();
            this.lblJobName = new System.Windows.Forms.Label();
            this.lblViewJobHistory = new System.Windows.Forms.Label();
            this.JobImList = new System.Windows.Forms.ImageList(this.components);
            this.ilstHis = new System.Windows.Forms.ImageList(this.components);
            this.pnlGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbEnabled.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memDiscr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCategory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOwner.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastEx.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastMod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCreated.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSourse.Properties)).BeginInit();
            this.pnlSteps.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvSteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxStartS.Properties)).BeginInit();
            this.pnlSchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdSch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvSch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.pnlAlerts.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAlerts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvAlerts)).BeginInit();
            this.pnlActions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDelJobAct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLogAct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNetAct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPageAct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMailAct.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMail.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbPage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbNet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbLog.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chDelJob.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbEmail.Properties)).BeginInit();
            this.pnlHistory.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeHistory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNotification.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.memHistory.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtJobName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.lblDefineJob);
            this.pnlGeneral.Controls.Add(this.lblJobStatus);
            this.pnlGeneral.Controls.Add(this.pictureBox2);
            this.pnlGeneral.Controls.Add(this.txtName);
            this.pnlGeneral.Controls.Add(this.chbEnabled);
            this.pnlGeneral.Controls.Add(this.lblLastEx);
            this.pnlGeneral.Controls.Add(this.lblLastMod);
            this.pnlGeneral.Controls.Add(this.lblCreated);
            this.pnlGeneral.Controls.Add(this.lblSourse);
            this.pnlGeneral.Controls.Add(this.lblDiscr);
            this.pnlGeneral.Controls.Add(this.lblCategory);
            this.pnlGeneral.Controls.Add(this.lblOwner);
            this.pnlGeneral.Controls.Add(this.lblName);
            this.pnlGeneral.Controls.Add(this.memDiscr);
            this.pnlGeneral.Controls.Add(this.cbxCategory);
            this.pnlGeneral.Controls.Add(this.cbxOwner);
            this.pnlGeneral.Controls.Add(this.txtLastEx);
            this.pnlGeneral.Controls.Add(this.txtLastMod);
            this.pnlGeneral.Controls.Add(this.txtCreated);
            this.pnlGeneral.Controls.Add(this.txtSourse);
            this.pnlGeneral.Controls.Add(this.btnGenShow);
            this.pnlGeneral.Controls.Add(this.splitter);
            this.pnlGeneral.Location = new System.Drawing.Point(16, 16);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(661, 637);
            this.pnlGeneral.TabIndex = 0;
            this.pnlGeneral.Enter += new System.EventHandler(this.pnlGeneral_Enter);
            this.pnlGeneral.EnabledChanged += new System.EventHandler(this.pnlGeneral_EnabledChanged);
            // 
            // lblDefineJob
            // 
            this.lblDefineJob.AutoSize = true;
            this.lblDefineJob.Location = new System.Drawing.Point(50, 20);
            this.lblDefineJob.Name = "lblDefineJob";
            this.lblDefineJob.Size = new System.Drawing.Size(35, 13);
            this.lblDefineJob.TabIndex = 24;
            this.lblDefineJob.Tag = "localizable";
            this.lblDefineJob.Text = "label4";
            // 
            // lblJobStatus
            // 
            this.lblJobStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblJobStatus.AutoSize = true;
            this.lblJobStatus.Location = new System.Drawing.Point(10, 443);
            this.lblJobStatus.Name = "lblJobStatus";
            this.lblJobStatus.Size = new System.Drawing.Size(35, 13);
            this.lblJobStatus.TabIndex = 22;
            this.lblJobStatus.Tag = "localizable";
            this.lblJobStatus.Text = "label1";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(10, 10);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(32, 32);
            this.pictureBox2.TabIndex = 21;
            this.pictureBox2.TabStop = false;
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.EditValue = "";
            this.txtName.Location = new System.Drawing.Point(136, 50);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(517, 20);
            this.txtName.TabIndex = 3;
            this.txtName.Tag = "";
            // 
            // chbEnabled
            // 
            this.chbEnabled.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chbEnabled.Location = new System.Drawing.Point(10, 469);
            this.chbEnabled.Name = "chbEnabled";
            this.chbEnabled.Size = new System.Drawing.Size(110, 18);
            this.chbEnabled.TabIndex = 11;
            this.chbEnabled.Tag = "localizable";
            // 
            // lblLastEx
            // 
            this.lblLastEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLastEx.Location = new System.Drawing.Point(10, 597);
            this.lblLastEx.Name = "lblLastEx";
            this.lblLastEx.Size = new System.Drawing.Size(110, 20);
            this.lblLastEx.TabIndex = 18;
            this.lblLastEx.Tag = "localizable";
            this.lblLastEx.Text = "*Last executed:";
            this.lblLastEx.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLastMod
            // 
            this.lblLastMod.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblLastMod.Location = new System.Drawing.Point(10, 565);
            this.lblLastMod.Name = "lblLastMod";
            this.lblLastMod.Size = new System.Drawing.Size(110, 20);
            this.lblLastMod.TabIndex = 16;
            this.lblLastMod.Tag = "localizable";
            this.lblLastMod.Text = "*Last Modified:";
            this.lblLastMod.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCreated
            // 
            this.lblCreated.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblCreated.Location = new System.Drawing.Point(10, 533);
            this.lblCreated.Name = "lblCreated";
            this.lblCreated.Size = new System.Drawing.Size(110, 20);
            this.lblCreated.TabIndex = 14;
            this.lblCreated.Tag = "localizable";
            this.lblCreated.Text = "*Created:";
            this.lblCreated.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSourse
            // 
            this.lblSourse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSourse.Location = new System.Drawing.Point(10, 501);
            this.lblSourse.Name = "lblSourse";
            this.lblSourse.Size = new System.Drawing.Size(110, 21);
            this.lblSourse.TabIndex = 12;
            this.lblSourse.Tag = "localizable";
            this.lblSourse.Text = "*Sourse:";
            this.lblSourse.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDiscr
            // 
            this.lblDiscr.Location = new System.Drawing.Point(10, 146);
            this.lblDiscr.Name = "lblDiscr";
            this.lblDiscr.Size = new System.Drawing.Size(110, 23);
            this.lblDiscr.TabIndex = 9;
            this.lblDiscr.Tag = "localizable";
            this.lblDiscr.Text = "*Discription:";
            // 
            // lblCategory
            // 
            this.lblCategory.Location = new System.Drawing.Point(10, 114);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new System.Drawing.Size(110, 20);
            this.lblCategory.TabIndex = 6;
            this.lblCategory.Tag = "localizable";
            this.lblCategory.Text = "*Category:";
            this.lblCategory.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblOwner
            // 
            this.lblOwner.Location = new System.Drawing.Point(10, 82);
            this.lblOwner.Name = "lblOwner";
            this.lblOwner.Size = new System.Drawing.Size(110, 20);
            this.lblOwner.TabIndex = 4;
            this.lblOwner.Tag = "localizable";
            this.lblOwner.Text = "*Owner:";
            this.lblOwner.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(10, 50);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(121, 20);
            this.lblName.TabIndex = 2;
            this.lblName.Tag = "localizable";
            this.lblName.Text = "*Name:";
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // memDiscr
            // 
            this.memDiscr.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.memDiscr.EditValue = "";
            this.memDiscr.Location = new System.Drawing.Point(136, 146);
            this.memDiscr.Name = "memDiscr";
            this.memDiscr.Size = new System.Drawing.Size(517, 288);
            this.memDiscr.TabIndex = 10;
            // 
            // cbxCategory
            // 
            this.cbxCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxCategory.EditValue = "";
            this.cbxCategory.Location = new System.Drawing.Point(136, 114);
            this.cbxCategory.Name = "cbxCategory";
            this.cbxCategory.Size = new System.Drawing.Size(477, 20);
            this.cbxCategory.TabIndex = 7;
            // 
            // cbxOwner
            // 
            this.cbxOwner.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxOwner.EditValue = "";
            this.cbxOwner.Location = new System.Drawing.Point(136, 82);
            this.cbxOwner.Name = "cbxOwner";
            this.cbxOwner.Size = new System.Drawing.Size(517, 20);
            this.cbxOwner.TabIndex = 5;
            // 
            // txtLastEx
            // 
            this.txtLastEx.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLastEx.EditValue = "";
            this.txtLastEx.Location = new System.Drawing.Point(136, 597);
            this.txtLastEx.Name = "txtLastEx";
            this.txtLastEx.Size = new System.Drawing.Size(517, 20);
            this.txtLastEx.TabIndex = 19;
            // 
            // txtLastMod
            // 
            this.txtLastMod.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLastMod.EditValue = "";
            this.txtLastMod.Location = new System.Drawing.Point(136, 565);
            this.txtLastMod.Name = "txtLastMod";
            this.txtLastMod.Size = new System.Drawing.Size(517, 20);
            this.txtLastMod.TabIndex = 17;
            // 
            // txtCreated
            // 
            this.txtCreated.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCreated.EditValue = "";
            this.txtCreated.Location = new System.Drawing.Point(136, 533);
            this.txtCreated.Name = "txtCreated";
            this.txtCreated.Size = new System.Drawing.Size(517, 20);
            this.txtCreated.TabIndex = 15;
            // 
            // txtSourse
            // 
            this.txtSourse.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSourse.EditValue = "";
            this.txtSourse.Location = new System.Drawing.Point(136, 501);
            this.txtSourse.Name = "txtSourse";
            this.txtSourse.Size = new System.Drawing.Size(517, 20);
            this.txtSourse.TabIndex = 13;
            // 
            // btnGenShow
            // 
            this.btnGenShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenShow.Location = new System.Drawing.Point(618, 114);
            this.btnGenShow.Name = "btnGenShow";
            this.btnGenShow.ShowToolTips = false;
            this.btnGenShow.Size = new System.Drawing.Size(32, 21);
            this.btnGenShow.TabIndex = 8;
            this.btnGenShow.Tag = "localizable";
            this.btnGenShow.Text = "*...";
            this.btnGenShow.Click += new System.EventHandler(this.btnGenShow_Click);
            // 
            // splitter
            // 
            this.splitter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter.Location = new System.Drawing.Point(22, 449);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(631, 2);
            this.splitter.TabIndex = 23;
            this.splitter.Text = "label2";
            // 
            // pnlSteps
            // 
            this.pnlSteps.Controls.Add(this.pictureBox1);
            this.pnlSteps.Controls.Add(this.btnDownS);
            this.pnlSteps.Controls.Add(this.btnUPS);
            this.pnlSteps.Controls.Add(this.grdSteps);
            this.pnlSteps.Controls.Add(this.cbxStartS);
            this.pnlSteps.Controls.Add(this.btnEditStep);
            this.pnlSteps.Controls.Add(this.btnDeleteStep);
            this.pnlSteps.Controls.Add(this.btnInsertStep);
            this.pnlSteps.Controls.Add(this.btnNewStep);
            this.pnlSteps.Controls.Add(this.lblStartS);
            this.pnlSteps.Controls.Add(this.lblMoveS);
            this.pnlSteps.Controls.Add(this.lblJobSepL);
            this.pnlSteps.Location = new System.Drawing.Point(56, 40);
            this.pnlSteps.Name = "pnlSteps";
            this.pnlSteps.Size = new System.Drawing.Size(544, 456);
            this.pnlSteps.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(10, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // 
            // btnDownS
            // 
            this.btnDownS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDownS.Image = ((System.Drawing.Image)(resources.GetObject("btnDownS.Image")));
            this.btnDownS.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnDownS.Location = new System.Drawing.Point(39, 373);
            this.btnDownS.Name = "btnDownS";
            this.btnDownS.Size = new System.Drawing.Size(25, 25);
            this.btnDownS.TabIndex = 4;
            this.btnDownS.Tag = "";
            this.btnDownS.Click += new System.EventHandler(this.btnDownS_Click);
            // 
            // btnUPS
            // 
            this.btnUPS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUPS.Image = ((System.Drawing.Image)(resources.GetObject("btnUPS.Image")));
            this.btnUPS.Location = new System.Drawing.Point(11, 373);
            this.btnUPS.Name = "btnUPS";
            this.btnUPS.Size = new System.Drawing.Size(25, 25);
            this.btnUPS.TabIndex = 3;
            this.btnUPS.Tag = "";
            this.btnUPS.Click += new System.EventHandler(this.btnUPS_Click);
            // 
            // grdSteps
            // 
            this.grdSteps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdSteps.EmbeddedNavigator.Name = "";
            this.grdSteps.Location = new System.Drawing.Point(10, 56);
            this.grdSteps.MainView = this.grvSteps;
            this.grdSteps.Name = "grdSteps";
            this.grdSteps.Size = new System.Drawing.Size(526, 288);
            this.grdSteps.TabIndex = 1;
            this.grdSteps.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grvSteps});
            this.grdSteps.DoubleClick += new System.EventHandler(this.grdSteps_DoubleClick);
            // 
            // grvSteps
            // 
            this.grvSteps.GridControl = this.grdSteps;
            this.grvSteps.Name = "grvSteps";
            // 
            // cbxStartS
            // 
            this.cbxStartS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxStartS.EditValue = "";
            this.cbxStartS.Location = new System.Drawing.Point(220, 376);
            this.cbxStartS.Name = "cbxStartS";
            this.cbxStartS.Size = new System.Drawing.Size(316, 20);
            this.cbxStartS.TabIndex = 6;
            this.cbxStartS.SelectedIndexChanged += new System.EventHandler(this.cbxStartS_SelectedIndexChanged);
            // 
            // btnEditStep
            // 
            this.btnEditStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEditStep.Location = new System.Drawing.Point(232, 416);
            this.btnEditStep.Name = "btnEditStep";
            this.btnEditStep.Size = new System.Drawing.Size(104, 23);
            this.btnEditStep.TabIndex = 9;
            this.btnEditStep.Tag = "localizable";
            this.btnEditStep.Text = "*Edit";
            this.btnEditStep.Click += new System.EventHandler(this.btnEditStep_Click);
            // 
            // btnDeleteStep
            // 
            this.btnDeleteStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteStep.Location = new System.Drawing.Point(344, 416);
            this.btnDeleteStep.Name = "btnDeleteStep";
            this.btnDeleteStep.Size = new System.Drawing.Size(104, 23);
            this.btnDeleteStep.TabIndex = 10;
            this.btnDeleteStep.Tag = "localizable";
            this.btnDeleteStep.Text = "*Delete";
            this.btnDeleteStep.Click += new System.EventHandler(this.btnDeleteStep_Click);
            // 
            // btnInsertStep
            // 
            this.btnInsertStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnInsertStep.Location = new System.Drawing.Point(120, 416);
            this.btnInsertStep.Name = "btnInsertStep";
            this.btnInsertStep.Size = new System.Drawing.Size(104, 23);
            this.btnInsertStep.TabIndex = 8;
            this.btnInsertStep.Tag = "localizable";
            this.btnInsertStep.Text = "*Add before...";
            this.btnInsertStep.Click += new System.EventHandler(this.btnInsertStep_Click);
            // 
            // btnNewStep
            // 
            this.btnNewStep.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewStep.Location = new System.Drawing.Point(8, 416);
            this.btnNewStep.Name = "btnNewStep";
            this.btnNewStep.Size = new System.Drawing.Size(104, 23);
            this.btnNewStep.TabIndex = 7;
            this.btnNewStep.Tag = "localizable";
            this.btnNewStep.Text = "*New";
            this.btnNewStep.Click += new System.EventHandler(this.btnNewStep_Click);
            // 
            // lblStartS
            // 
            this.lblStartS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblStartS.Location = new System.Drawing.Point(216, 350);
            this.lblStartS.Name = "lblStartS";
            this.lblStartS.Size = new System.Drawing.Size(312, 20);
            this.lblStartS.TabIndex = 5;
            this.lblStartS.Tag = "localizable";
            this.lblStartS.Text = "*Start Step";
            // 
            // lblMoveS
            // 
            this.lblMoveS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMoveS.Location = new System.Drawing.Point(8, 349);
            this.lblMoveS.Name = "lblMoveS";
            this.lblMoveS.Size = new System.Drawing.Size(192, 20);
            this.lblMoveS.TabIndex = 2;
            this.lblMoveS.Tag = "localizable";
            this.lblMoveS.Text = "*Move Step";
            // 
            // lblJobSepL
            // 
            this.lblJobSepL.Location = new System.Drawing.Point(64, 10);
            this.lblJobSepL.Name = "lblJobSepL";
            this.lblJobSepL.Size = new System.Drawing.Size(464, 23);
            this.lblJobSepL.TabIndex = 0;
            this.lblJobSepL.Tag = "localizable";
            this.lblJobSepL.Text = "*Job Step List";
            // 
            // pnlSchedule
            // 
            this.pnlSchedule.Controls.Add(this.grdSch);
            this.pnlSchedule.Controls.Add(this.pictureBox5);
            this.pnlSchedule.Controls.Add(this.lblSchMain);
            this.pnlSchedule.Controls.Add(this.btnPickSch);
            this.pnlSchedule.Controls.Add(this.btnEditSch);
            this.pnlSchedule.Controls.Add(this.btnDeleteSch);
            this.pnlSchedule.Controls.Add(this.btnNewSch);
            this.pnlSchedule.Location = new System.Drawing.Point(112, 192);
            this.pnlSchedule.Name = "pnlSchedule";
            this.pnlSchedule.Size = new System.Drawing.Size(504, 352);
            this.pnlSchedule.TabIndex = 0;
            // 
            // grdSch
            // 
            this.grdSch.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdSch.EmbeddedNavigator.Name = "";
            this.grdSch.Location = new System.Drawing.Point(10, 40);
            this.grdSch.MainView = this.grvSch;
            this.grdSch.Name = "grdSch";
            this.grdSch.Size = new System.Drawing.Size(486, 248);
            this.grdSch.TabIndex = 1;
            this.grdSch.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grvSch});
            this.grdSch.DoubleClick += new System.EventHandler(this.grdSch_DoubleClick);
            // 
            // grvSch
            // 
            this.grvSch.GridControl = this.grdSch;
            this.grvSch.Name = "grvSch";
            // 
            // pictureBox5
            // 
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(10, 10);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.TabIndex = 18;
            this.pictureBox5.TabStop = false;
            // 
            // lblSchMain
            // 
            this.lblSchMain.Location = new System.Drawing.Point(50, 20);
            this.lblSchMain.Name = "lblSchMain";
            this.lblSchMain.Size = new System.Drawing.Size(478, 23);
            this.lblSchMain.TabIndex = 0;
            this.lblSchMain.Tag = "localizable";
            this.lblSchMain.Text = "*Schedule list:";
            // 
            // btnPickSch
            // 
            this.btnPickSch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnPickSch.Location = new System.Drawing.Point(88, 304);
            this.btnPickSch.Name = "btnPickSch";
            this.btnPickSch.Size = new System.Drawing.Size(75, 23);
            this.btnPickSch.TabIndex = 3;
            this.btnPickSch.Tag = "localizable";
            this.btnPickSch.Text = "*Pick";
            // 
            // btnEditSch
            // 
            this.btnEditSch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEditSch.Location = new System.Drawing.Point(168, 304);
            this.btnEditSch.Name = "btnEditSch";
            this.btnEditSch.Size = new System.Drawing.Size(75, 23);
            this.btnEditSch.TabIndex = 4;
            this.btnEditSch.Tag = "localizable";
            this.btnEditSch.Text = "*Edit";
            this.btnEditSch.Click += new System.EventHandler(this.btnEditSch_Click);
            // 
            // btnDeleteSch
            // 
            this.btnDeleteSch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteSch.Location = new System.Drawing.Point(248, 304);
            this.btnDeleteSch.Name = "btnDeleteSch";
            this.btnDeleteSch.Size = new System.Drawing.Size(75, 23);
            this.btnDeleteSch.TabIndex = 5;
            this.btnDeleteSch.Tag = "localizable";
            this.btnDeleteSch.Text = "*Delete";
            this.btnDeleteSch.Click += new System.EventHandler(this.btnDeleteSch_Click);
            // 
            // btnNewSch
            // 
            this.btnNewSch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnNewSch.Location = new System.Drawing.Point(10, 304);
            this.btnNewSch.Name = "btnNewSch";
            this.btnNewSch.Size = new System.Drawing.Size(75, 23);
            this.btnNewSch.TabIndex = 2;
            this.btnNewSch.Tag = "localizable";
            this.btnNewSch.Text = "*New";
            this.btnNewSch.Click += new System.EventHandler(this.btnNewSch_Click);
            // 
            // pnlAlerts
            // 
            this.pnlAlerts.Controls.Add(this.pictureBox4);
            this.pnlAlerts.Controls.Add(this.lblAlertMain);
            this.pnlAlerts.Controls.Add(this.grdAlerts);
            this.pnlAlerts.Controls.Add(this.btnAlertAdd);
            this.pnlAlerts.Controls.Add(this.btnAlertEdit);
            this.pnlAlerts.Controls.Add(this.btnAlertDelete);
            this.pnlAlerts.Location = new System.Drawing.Point(232, 184);
            this.pnlAlerts.Name = "pnlAlerts";
            this.pnlAlerts.Size = new System.Drawing.Size(552, 440);
            this.pnlAlerts.TabIndex = 3;
            // 
            // pictureBox4
            // 
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(10, 10);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(32, 32);
            this.pictureBox4.TabIndex = 18;
            this.pictureBox4.TabStop = false;
            // 
            // lblAlertMain
            // 
            this.lblAlertMain.Location = new System.Drawing.Point(50, 20);
            this.lblAlertMain.Name = "lblAlertMain";
            this.lblAlertMain.Size = new System.Drawing.Size(496, 23);
            this.lblAlertMain.TabIndex = 0;
            this.lblAlertMain.Tag = "localizable";
            this.lblAlertMain.Text = "*Alerts list:";
            // 
            // grdAlerts
            // 
            this.grdAlerts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdAlerts.EmbeddedNavigator.Name = "";
            this.grdAlerts.Location = new System.Drawing.Point(10, 40);
            this.grdAlerts.MainView = this.grvAlerts;
            this.grdAlerts.Name = "grdAlerts";
            this.grdAlerts.Size = new System.Drawing.Size(528, 352);
            this.grdAlerts.TabIndex = 1;
            this.grdAlerts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.grvAlerts});
            this.grdAlerts.DoubleClick += new System.EventHandler(this.grdAlerts_DoubleClick);
            // 
            // grvAlerts
            // 
            this.grvAlerts.GridControl = this.grdAlerts;
            this.grvAlerts.Name = "grvAlerts";
            // 
            // btnAlertAdd
            // 
            this.btnAlertAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAlertAdd.Location = new System.Drawing.Point(10, 408);
            this.btnAlertAdd.Name = "btnAlertAdd";
            this.btnAlertAdd.Size = new System.Drawing.Size(75, 23);
            this.btnAlertAdd.TabIndex = 2;
            this.btnAlertAdd.Tag = "localizable";
            this.btnAlertAdd.Text = "*Add";
            this.btnAlertAdd.Click += new System.EventHandler(this.btnAlertAdd_Click);
            // 
            // btnAlertEdit
            // 
            this.btnAlertEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAlertEdit.Location = new System.Drawing.Point(88, 408);
            this.btnAlertEdit.Name = "btnAlertEdit";
            this.btnAlertEdit.Size = new System.Drawing.Size(75, 23);
            this.btnAlertEdit.TabIndex = 3;
            this.btnAlertEdit.Tag = "localizable";
            this.btnAlertEdit.Text = "*Edit";
            this.btnAlertEdit.Click += new System.EventHandler(this.btnAlertEdit_Click);
            // 
            // btnAlertDelete
            // 
            this.btnAlertDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAlertDelete.Location = new System.Drawing.Point(168, 408);
            this.btnAlertDelete.Name = "btnAlertDelete";
            this.btnAlertDelete.Size = new System.Drawing.Size(75, 23);
            this.btnAlertDelete.TabIndex = 4;
            this.btnAlertDelete.Tag = "localizable";
            this.btnAlertDelete.Text = "*Delete";
            this.btnAlertDelete.Click += new System.EventHandler(this.btnAlertDelete_Click);
            // 
            // pnlActions
            // 
            this.pnlActions.Controls.Add(this.lblOtherActions);
            this.pnlActions.Controls.Add(this.lblNotifications);
            this.pnlActions.Controls.Add(this.pictureBox9);
            this.pnlActions.Controls.Add(this.pictureBox8);
            this.pnlActions.Controls.Add(this.pictureBox7);
            this.pnlActions.Controls.Add(this.pictureBox3);
            this.pnlActions.Controls.Add(this.btnNetShow);
            this.pnlActions.Controls.Add(this.btnPageShow);
            this.pnlActions.Controls.Add(this.btnEMailShow);
            this.pnlActions.Controls.Add(this.cbxDelJobAct);
            this.pnlActions.Controls.Add(this.cbxLogAct);
            this.pnlActions.Controls.Add(this.cbxNetAct);
            this.pnlActions.Controls.Add(this.cbxPageAct);
            this.pnlActions.Controls.Add(this.cbxMailAct);
            this.pnlActions.Controls.Add(this.cbxNet);
            this.pnlActions.Controls.Add(this.cbxPage);
            this.pnlActions.Controls.Add(this.cbxMail);
            this.pnlActions.Controls.Add(this.chbPage);
            this.pnlActions.Controls.Add(this.chbNet);
            this.pnlActions.Controls.Add(this.chbLog);
            this.pnlActions.Controls.Add(this.chDelJob);
            this.pnlActions.Controls.Add(this.chbEmail);
            this.pnlActions.Controls.Add(this.lblActionsMain);
            this.pnlActions.Controls.Add(this.label1);
            this.pnlActions.Controls.Add(this.label2);
            this.pnlActions.Location = new System.Drawing.Point(144, 144);
            this.pnlActions.Name = "pnlActions";
            this.pnlActions.Size = new System.Drawing.Size(536, 440);
            this.pnlActions.TabIndex = 4;
            // 
            // lblOtherActions
            // 
            this.lblOtherActions.AutoSize = true;
            this.lblOtherActions.Location = new System.Drawing.Point(10, 262);
            this.lblOtherActions.Name = "lblOtherActions";
            this.lblOtherActions.Size = new System.Drawing.Size(78, 13);
            this.lblOtherActions.TabIndex = 23;
            this.lblOtherActions.Tag = "localizable";
            this.lblOtherActions.Text = "lblOtherActions";
            // 
            // lblNotifications
            // 
            this.lblNotifications.AutoSize = true;
            this.lblNotifications.Location = new System.Drawing.Point(10, 56);
            this.lblNotifications.Name = "lblNotifications";
            this.lblNotifications.Size = new System.Drawing.Size(75, 13);
            this.lblNotifications.TabIndex = 21;
            this.lblNotifications.Tag = "localizable";
            this.lblNotifications.Text = "lblNotifications";
            // 
            // pictureBox9
            // 
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(29, 230);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(16, 20);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox9.TabIndex = 20;
            this.pictureBox9.TabStop = false;
            // 
            // pictureBox8
            // 
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(29, 170);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(16, 21);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox8.TabIndex = 19;
            this.pictureBox8.TabStop = false;
            // 
            // pictureBox7
            // 
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(29, 110);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(16, 21);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox7.TabIndex = 18;
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(10, 10);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(32, 32);
            this.pictureBox3.TabIndex = 17;
            this.pictureBox3.TabStop = false;
            // 
            // btnNetShow
            // 
            this.btnNetShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNetShow.Enabled = false;
            this.btnNetShow.Location = new System.Drawing.Point(312, 170);
            this.btnNetShow.Name = "btnNetShow";
            this.btnNetShow.Size = new System.Drawing.Size(32, 21);
            this.btnNetShow.TabIndex = 6;
            this.btnNetShow.Tag = "localizable";
            this.btnNetShow.Text = "*...";
            this.btnNetShow.Click += new System.EventHandler(this.btnEMailShow_Click);
            // 
            // btnPageShow
            // 
            this.btnPageShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPageShow.Enabled = false;
            this.btnPageShow.Location = new System.Drawing.Point(312, 230);
            this.btnPageShow.Name = "btnPageShow";
            this.btnPageShow.Size = new System.Drawing.Size(32, 21);
            this.btnPageShow.TabIndex = 10;
            this.btnPageShow.Tag = "localizable";
            this.btnPageShow.Text = "*...";
            this.btnPageShow.Click += new System.EventHandler(this.btnEMailShow_Click);
            // 
            // btnEMailShow
            // 
            this.btnEMailShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEMailShow.Enabled = false;
            this.btnEMailShow.Location = new System.Drawing.Point(312, 110);
            this.btnEMailShow.Name = "btnEMailShow";
            this.btnEMailShow.Size = new System.Drawing.Size(32, 21);
            this.btnEMailShow.TabIndex = 2;
            this.btnEMailShow.Tag = "localizable";
            this.btnEMailShow.Text = "*...";
            this.btnEMailShow.Click += new System.EventHandler(this.btnEMailShow_Click);
            // 
            // cbxDelJobAct
            // 
            this.cbxDelJobAct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxDelJobAct.EditValue = "";
            this.cbxDelJobAct.Location = new System.Drawing.Point(356, 320);
            this.cbxDelJobAct.Name = "cbxDelJobAct";
            this.cbxDelJobAct.Size = new System.Drawing.Size(170, 20);
            this.cbxDelJobAct.TabIndex = 15;
            // 
            // cbxLogAct
            // 
            this.cbxLogAct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxLogAct.EditValue = "";
            this.cbxLogAct.Location = new System.Drawing.Point(355, 288);
            this.cbxLogAct.Name = "cbxLogAct";
            this.cbxLogAct.Size = new System.Drawing.Size(170, 20);
            this.cbxLogAct.TabIndex = 13;
            // 
            // cbxNetAct
            // 
            this.cbxNetAct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxNetAct.EditValue = "";
            this.cbxNetAct.Location = new System.Drawing.Point(355, 170);
            this.cbxNetAct.Name = "cbxNetAct";
            this.cbxNetAct.Size = new System.Drawing.Size(170, 20);
            this.cbxNetAct.TabIndex = 7;
            // 
            // cbxPageAct
            // 
            this.cbxPageAct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPageAct.EditValue = "";
            this.cbxPageAct.Location = new System.Drawing.Point(355, 230);
            this.cbxPageAct.Name = "cbxPageAct";
            this.cbxPageAct.Size = new System.Drawing.Size(170, 20);
            this.cbxPageAct.TabIndex = 11;
            // 
            // cbxMailAct
            // 
            this.cbxMailAct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMailAct.EditValue = "";
            this.cbxMailAct.Location = new System.Drawing.Point(355, 110);
            this.cbxMailAct.Name = "cbxMailAct";
            this.cbxMailAct.Size = new System.Drawing.Size(170, 20);
            this.cbxMailAct.TabIndex = 3;
            // 
            // cbxNet
            // 
            this.cbxNet.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxNet.EditValue = "";
            this.cbxNet.Location = new System.Drawing.Point(56, 170);
            this.cbxNet.Name = "cbxNet";
            this.cbxNet.Size = new System.Drawing.Size(246, 20);
            this.cbxNet.TabIndex = 5;
            this.cbxNet.SelectedIndexChanged += new System.EventHandler(this.cbxNet_SelectedIndexChanged);
            // 
            // cbxPage
            // 
            this.cbxPage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxPage.EditValue = "";
            this.cbxPage.Location = new System.Drawing.Point(56, 230);
            this.cbxPage.Name = "cbxPage";
            this.cbxPage.Size = new System.Drawing.Size(246, 20);
            this.cbxPage.TabIndex = 9;
            this.cbxPage.SelectedIndexChanged += new System.EventHandler(this.cbxPage_SelectedIndexChanged);
            // 
            // cbxMail
            // 
            this.cbxMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbxMail.EditValue = "";
            this.cbxMail.Location = new System.Drawing.Point(56, 110);
            this.cbxMail.Name = "cbxMail";
            this.cbxMail.Size = new System.Drawing.Size(246, 20);
            this.cbxMail.TabIndex = 1;
            this.cbxMail.SelectedIndexChanged += new System.EventHandler(this.cbxMail_SelectedIndexChanged);
            // 
            // chbPage
            // 
            this.chbPage.Location = new System.Drawing.Point(10, 202);
            this.chbPage.Name = "chbPage";
            this.chbPage.Size = new System.Drawing.Size(512, 18);
            this.chbPage.TabIndex = 8;
            this.chbPage.Tag = "localizable";
            this.chbPage.CheckedChanged += new System.EventHandler(this.chbPage_CheckedChanged);
            // 
            // chbNet
            // 
            this.chbNet.Location = new System.Drawing.Point(8, 142);
            this.chbNet.Name = "chbNet";
            this.chbNet.Size = new System.Drawing.Size(517, 18);
            this.chbNet.TabIndex = 4;
            this.chbNet.Tag = "localizable";
            this.chbNet.CheckedChanged += new System.EventHandler(this.chbNet_CheckedChanged);
            // 
            // chbLog
            // 
            this.chbLog.Location = new System.Drawing.Point(10, 288);
            this.chbLog.Name = "chbLog";
            this.chbLog.Size = new System.Drawing.Size(328, 18);
            this.chbLog.TabIndex = 12;
            this.chbLog.Tag = "localizable";
            this.chbLog.CheckedChanged += new System.EventHandler(this.chbLog_CheckedChanged);
            // 
            // chDelJob
            // 
            this.chDelJob.Location = new System.Drawing.Point(10, 320);
            this.chDelJob.Name = "chDelJob";
            this.chDelJob.Size = new System.Drawing.Size(328, 18);
            this.chDelJob.TabIndex = 14;
            this.chDelJob.Tag = "localizable";
            this.chDelJob.CheckedChanged += new System.EventHandler(this.chDelJob_CheckedChanged);
            // 
            // chbEmail
            // 
            this.chbEmail.Location = new System.Drawing.Point(8, 82);
            this.chbEmail.Name = "chbEmail";
            this.chbEmail.Size = new System.Drawing.Size(514, 18);
            this.chbEmail.TabIndex = 0;
            this.chbEmail.Tag = "localizable";
            this.chbEmail.CheckedChanged += new System.EventHandler(this.chbEmail_CheckedChanged);
            // 
            // lblActionsMain
            // 
            this.lblActionsMain.Location = new System.Drawing.Point(50, 20);
            this.lblActionsMain.Name = "lblActionsMain";
            this.lblActionsMain.Size = new System.Drawing.Size(456, 23);
            this.lblActionsMain.TabIndex = 16;
            this.lblActionsMain.Tag = "localizable";
            this.lblActionsMain.Text = "**Actions to perform";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Location = new System.Drawing.Point(12, 62);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(513, 2);
            this.label1.TabIndex = 22;
            this.label1.Text = "label1";
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label2.Location = new System.Drawing.Point(18, 268);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(507, 2);
            this.label2.TabIndex = 24;
            this.label2.Text = "label2";
            // 
            // pnlHistory
            // 
            this.pnlHistory.Controls.Add(this.lblDetails);
            this.pnlHistory.Controls.Add(this.label3);
            this.pnlHistory.Controls.Add(this.splitter1);
            this.pnlHistory.Controls.Add(this.pictureBox6);
            this.pnlHistory.Controls.Add(this.treeHistory);
            this.pnlHistory.Controls.Add(this.btnHisRead);
            this.pnlHistory.Controls.Add(this.txtNotification);
            this.pnlHistory.Controls.Add(this.lblNotific);
            this.pnlHistory.Controls.Add(this.memHistory);
            this.pnlHistory.Controls.Add(this.gbxHistory);
            this.pnlHistory.Controls.Add(this.txtJobName);
            this.pnlHistory.Controls.Add(this.lblJobName);
            this.pnlHistory.Controls.Add(this.lblViewJobHistory);
            this.pnlHistory.Location = new System.Drawing.Point(242, 3);
            this.pnlHistory.Name = "pnlHistory";
            this.pnlHistory.Size = new System.Drawing.Size(662, 572);
            this.pnlHistory.TabIndex = 5;
            this.pnlHistory.EnabledChanged += new System.EventHandler(this.pnlHistory_EnabledChanged);
            // 
            // lblDetails
            // 
            this.lblDetails.AutoSize = true;
            this.lblDetails.Location = new System.Drawing.Point(10, 121);
            this.lblDetails.Name = "lblDetails";
            this.lblDetails.Size = new System.Drawing.Size(35, 13);
            this.lblDetails.TabIndex = 7;
            this.lblDetails.Tag = "localizable";
            this.lblDetails.Text = "label1";
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label3.Location = new System.Drawing.Point(19, 127);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(635, 2);
            this.label3.TabIndex = 21;
            this.label3.Text = "label3";
            // 
            // splitter1
            // 
            this.splitter1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitter1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter1.Location = new System.Drawing.Point(10, 50);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(644, 2);
            this.splitter1.TabIndex = 20;
            this.splitter1.Text = "label3";
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(10, 10);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(32, 32);
            this.pictureBox6.TabIndex = 19;
            this.pictureBox6.TabStop = false;
            // 
            // treeHistory
            // 
            this.treeHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.treeHistory.Appearance.GroupButton.BackColor = System.Drawing.SystemColors.Control;
            this.treeHistory.Appearance.GroupButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.treeHistory.Appearance.GroupButton.Options.UseBackColor = true;
            this.treeHistory.Appearance.GroupButton.Options.UseForeColor = true;
            this.treeHistory.Appearance.VertLine.Options.UseTextOptions = true;
            this.treeHistory.Appearance.VertLine.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.treeHistory.Location = new System.Drawing.Point(8, 144);
            this.treeHistory.Name = "treeHistory";
            this.treeHistory.Size = new System.Drawing.Size(646, 217);
            this.treeHistory.TabIndex = 8;
            this.treeHistory.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.treeHistory_FocusedNodeChanged);
            // 
            // btnHisRead
            // 
            this.btnHisRead.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnHisRead.Location = new System.Drawing.Point(579, 92);
            this.btnHisRead.Name = "btnHisRead";
            this.btnHisRead.Size = new System.Drawing.Size(75, 23);
            this.btnHisRead.TabIndex = 0;
            this.btnHisRead.Tag = "localizable";
            this.btnHisRead.Text = "simpleButton1";
            this.btnHisRead.Click += new System.EventHandler(this.btnHisRead_Click);
            // 
            // txtNotification
            // 
            this.txtNotification.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNotification.EditValue = "";
            this.txtNotification.Location = new System.Drawing.Point(146, 377);
            this.txtNotification.Name = "txtNotification";
            this.txtNotification.Size = new System.Drawing.Size(508, 20);
            this.txtNotification.TabIndex = 10;
            // 
            // lblNotific
            // 
            this.lblNotific.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblNotific.Location = new System.Drawing.Point(16, 377);
            this.lblNotific.Name = "lblNotific";
            this.lblNotific.Size = new System.Drawing.Size(124, 20);
            this.lblNotific.TabIndex = 9;
            this.lblNotific.Tag = "localizable";
            this.lblNotific.Text = "**Person notified:";
            this.lblNotific.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // memHistory
            // 
            this.memHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.memHistory.EditValue = "";
            this.memHistory.Location = new System.Drawing.Point(10, 403);
            this.memHistory.Name = "memHistory";
            this.memHistory.Size = new System.Drawing.Size(644, 154);
            this.memHistory.TabIndex = 11;
            // 
            // gbxHistory
            // 
            this.gbxHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxHistory.Location = new System.Drawing.Point(10, 369);
            this.gbxHistory.Name = "gbxHistory";
            this.gbxHistory.Size = new System.Drawing.Size(630, 2);
            this.gbxHistory.TabIndex = 15;
            this.gbxHistory.TabStop = false;
            // 
            // txtJobName
            // 
            this.txtJobName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtJobName.EditValue = "";
            this.txtJobName.Location = new System.Drawing.Point(158, 61);
            this.txtJobName.Name = "txtJobName";
            this.txtJobName.Size = new System.Drawing.Size(496, 20);
            this.txtJobName.TabIndex = 6;
            // 
            // lblJobName
            // 
            this.lblJobName.Location = new System.Drawing.Point(10, 61);
            this.lblJobName.Name = "lblJobName";
            this.lblJobName.Size = new System.Drawing.Size(143, 20);
            this.lblJobName.TabIndex = 5;
            this.lblJobName.Tag = "localizable";
            this.lblJobName.Text = "label3";
            this.lblJobName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblViewJobHistory
            // 
            this.lblViewJobHistory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblViewJobHistory.Location = new System.Drawing.Point(50, 20);
            this.lblViewJobHistory.Name = "lblViewJobHistory";
            this.lblViewJobHistory.Size = new System.Drawing.Size(579, 22);
            this.lblViewJobHistory.TabIndex = 1;
            this.lblViewJobHistory.Tag = "localizable";
            this.lblViewJobHistory.Text = "label1";
            // 
            // JobImList
            // 
            this.JobImList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("JobImList.ImageStream")));
            this.JobImList.TransparentColor = System.Drawing.Color.Transparent;
            this.JobImList.Images.SetKeyName(0, "");
            this.JobImList.Images.SetKeyName(1, "");
            this.JobImList.Images.SetKeyName(2, "");
            this.JobImList.Images.SetKeyName(3, "");
            this.JobImList.Images.SetKeyName(4, "ok2.ico");
            // 
            // ilstHis
            // 
            this.ilstHis.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilstHis.ImageStream")));
            this.ilstHis.TransparentColor = System.Drawing.Color.Transparent;
            this.ilstHis.Images.SetKeyName(0, "");
            this.ilstHis.Images.SetKeyName(1, "");
            this.ilstHis.Images.SetKeyName(2, "");
            this.ilstHis.Images.SetKeyName(3, "");
            this.ilstHis.Images.SetKeyName(4, "");
            this.ilstHis.Images.SetKeyName(5, "");
            this.ilstHis.Images.SetKeyName(6, "");
            this.ilstHis.Images.SetKeyName(7, "");
            // 
            // JobControl
            // 
            this.Controls.Add(this.pnlGeneral);
            this.Controls.Add(this.pnlHistory);
            this.Controls.Add(this.pnlActions);
            this.Controls.Add(this.pnlSchedule);
            this.Controls.Add(this.pnlSteps);
            this.Controls.Add(this.pnlAlerts);
            this.Name = "JobControl";
            this.Size = new System.Drawing.Size(936, 736);
            this.pnlGeneral.ResumeLayout(false);
            this.pnlGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbEnabled.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memDiscr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxCategory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxOwner.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastEx.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLastMod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCreated.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSourse.Properties)).EndInit();
            this.pnlSteps.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvSteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxStartS.Properties)).EndInit();
            this.pnlSchedule.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdSch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvSch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.pnlAlerts.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdAlerts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grvAlerts)).EndInit();
            this.pnlActions.ResumeLayout(false);
            this.pnlActions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDelJobAct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxLogAct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNetAct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPageAct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMailAct.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxNet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxMail.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbPage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbNet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbLog.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chDelJob.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chbEmail.Properties)).EndInit();
            this.pnlHistory.ResumeLayout(false);
            this.pnlHistory.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeHistory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNotification.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.memHistory.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtJobName.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
