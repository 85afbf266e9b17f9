namespace NetUpdate
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.fbTargetDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.fbSourceDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.dgFiles = new System.Windows.Forms.DataGridView();
            this.colSelected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colPatchVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDescription = new System.Windows.Forms.DataGridViewImageColumn();
            this.colFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colShortPath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSourceVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTargetVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSourceDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTargetDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.pbStatus = new System.Windows.Forms.ProgressBar();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSelectAll = new System.Windows.Forms.ToolStripButton();
            this.btnRemoveAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnDescriptions = new System.Windows.Forms.ToolStripButton();
            this.bntOnlineUsers = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnActions = new System.Windows.Forms.ToolStripDropDownButton();
            this.chkSSO = new System.Windows.Forms.ToolStripMenuItem();
            this.chkRegKontrol = new System.Windows.Forms.ToolStripMenuItem();
            this.chkDbUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.chkWINGS = new System.Windows.Forms.ToolStripMenuItem();
            this.chkKullSer = new System.Windows.Forms.ToolStripMenuItem();
            this.chkNotification = new System.Windows.Forms.ToolStripMenuItem();
            this.chkEnt = new System.Windows.Forms.ToolStripMenuItem();
            this.ChkAgentServis = new System.Windows.Forms.ToolStripMenuItem();
            this.ChkRestServis = new System.Windows.Forms.ToolStripMenuItem();
            this.ChkHealthCheckServis = new System.Windows.Forms.ToolStripMenuItem();
            this.btnUpdate = new System.Windows.Forms.ToolStripButton();
            this.ssBottom = new System.Windows.Forms.StatusStrip();
            this.lblInfo = new System.Windows.Forms.ToolStripStatusLabel();
            this.bw = new System.ComponentModel.BackgroundWorker();
            this.lblWait = new System.Windows.Forms.Label();
            this.bwSaveLastUpdateInformation = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.dgFiles)).BeginInit();
            this.tsMenu.SuspendLayout();
            this.ssBottom.SuspendLayout();
            this.SuspendLayout();
            // 
            // fbTargetDialog
            // 
            this.fbTargetDialog.Description = "Hedef Dizin Seçimi";
            this.fbTargetDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.fbTargetDialog.ShowNewFolderButton = false;
            // 
            // fbSourceDialog
            // 
            this.fbSourceDialog.Description = "Kaynak Dizin Seçimi";
            this.fbSourceDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            this.fbSourceDialog.ShowNewFolderButton = false;
            // 
            // dgFiles
            // 
            this.dgFiles.AllowUserToAddRows = false;
            this.dgFiles.AllowUserToDeleteRows = false;
            this.dgFiles.AllowUserToResizeRows = false;
            this.dgFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dgFiles.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgFiles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgFiles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colSelected,
            this.colStatus,
            this.colPatchVersion,
            this.colDescription,
            this.colFileName,
            this.colShortPath,
            this.colSourceVersion,
            this.colTargetVersion,
            this.colSourceDate,
            this.colTargetDate});
            this.dgFiles.Location = new System.Drawing.Point(0, 67);
            this.dgFiles.MultiSelect = false;
            this.dgFiles.Name = "dgFiles";
            this.dgFiles.RowHeadersVisible = false;
            this.dgFiles.RowHeadersWidth = 62;
            this.dgFiles.Size = new System.Drawing.Size(937, 543);
            this.dgFiles.TabIndex = 8;
            this.dgFiles.Visible = false;
            this.dgFiles.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgFiles_CellContentClick);
            this.dgFiles.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgFiles_CellFormatting);
            this.dgFiles.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgFiles_DataBindingComplete);
            // 
            // colSelected
            // 
            this.colSelected.DataPropertyName = "Selected";
            this.colSelected.HeaderText = "Seçim";
            this.colSelected.MinimumWidth = 8;
            this.colSelected.Name = "colSelected";
            this.colSelected.Width = 43;
            // 
            // colStatus
            // 
            this.colStatus.DataPropertyName = "Status";
            this.colStatus.HeaderText = "Durum";
            this.colStatus.MinimumWidth = 8;
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.Width = 80;
            // 
            // colPatchVersion
            // 
            this.colPatchVersion.DataPropertyName = "PatchVersion";
            this.colPatchVersion.HeaderText = "Sürüm";
            this.colPatchVersion.MinimumWidth = 8;
            this.colPatchVersion.Name = "colPatchVersion";
            this.colPatchVersion.Width = 55;
            // 
            // colDescription
            // 
            this.colDescription.HeaderText = "Farklar";
            this.colDescription.MinimumWidth = 8;
            this.colDescription.Name = "colDescription";
            this.colDescription.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.colDescription.Width = 45;
            // 
            // colFileName
            // 
            this.colFileName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colFileName.DataPropertyName = "FileName";
            this.colFileName.HeaderText = "Dosya Adı";
            this.colFileName.MinimumWidth = 8;
            this.colFileName.Name = "colFileName";
            this.colFileName.ReadOnly = true;
            // 
            // colShortPath
            // 
            this.colShortPath.DataPropertyName = "ShortPath";
            this.colShortPath.HeaderText = "Dizin";
            this.colShortPath.MinimumWidth = 8;
            this.colShortPath.Name = "colShortPath";
            this.colShortPath.ReadOnly = true;
            this.colShortPath.Width = 120;
            // 
            // colSourceVersion
            // 
            this.colSourceVersion.DataPropertyName = "SourceVersion";
            this.colSourceVersion.HeaderText = "Kaynak Ver.";
            this.colSourceVersion.MinimumWidth = 8;
            this.colSourceVersion.Name = "colSourceVersion";
            this.colSourceVersion.ReadOnly = true;
            this.colSourceVersion.Width = 90;
            // 
            // colTargetVersion
            // 
            this.colTargetVersion.DataPropertyName = "TargetVersion";
            this.colTargetVersion.HeaderText = "Hedef Ver.";
            this.colTargetVersion.MinimumWidth = 8;
            this.colTargetVersion.Name = "colTargetVersion";
            this.colTargetVersion.ReadOnly = true;
            this.colTargetVersion.Width = 90;
            // 
            // colSourceDate
            // 
            this.colSourceDate.DataPropertyName = "SourceDate";
            this.colSourceDate.HeaderText = "Kaynak Tarih";
            this.colSourceDate.MinimumWidth = 8;
            this.colSourceDate.Name = "colSourceDate";
            this.colSourceDate.ReadOnly = true;
            this.colSourceDate.Width = 150;
            // 
            // colTargetDate
            // 
            this.colTargetDate.DataPropertyName = "TargetDate";
            this.colTargetDate.HeaderText = "Hedef Tarih";
            this.colTargetDate.MinimumWidth = 8;
            this.colTargetDate.Name = "colTargetDate";
            this.colTargetDate.ReadOnly = true;
            this.colTargetDate.Width = 150;
            // 
            // pbStatus
            // 
            this.pbStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pbStatus.Location = new System.Drawing.Point(0, 610);
            this.pbStatus.Name = "pbStatus";
            this.pbStatus.Size = new System.Drawing.Size(937, 5);
            this.pbStatus.Step = 1;
            this.pbStatus.TabIndex = 14;
            // 
            // tsMenu
            // 
            this.tsMenu.AutoSize = false;
            this.tsMenu.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMenu.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnRefresh,
            this.toolStripSeparator1,
            this.btnSelectAll,
            this.btnRemoveAll,
            this.toolStripSeparator2,
            this.btnDescriptions,
            this.bntOnlineUsers,
            this.toolStripSeparator3,
            this.btnActions,
            this.btnUpdate});
            this.tsMenu.Location = new System.Drawing.Point(0, 0);
            this.tsMenu.Name = "tsMenu";
            this.tsMenu.Padding = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.tsMenu.Size = new System.Drawing.Size(937, 64);
            this.tsMenu.TabIndex = 16;
            this.tsMenu.Text = "toolStrip1";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = global::NetUpdate.Properties.Resources._1018_BaseNF_32x32;
            this.btnRefresh.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Padding = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.btnRefresh.Size = new System.Drawing.Size(52, 63);
            this.btnRefresh.Text = "Yenile";
            this.btnRefresh.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnRefresh.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 64);
            // 
            // btnSelectAll
            // 
            this.btnSelectAll.Image = global::NetUpdate.Properties.Resources._1022_32x32;
            this.btnSelectAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSelectAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSelectAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.btnSelectAll.Name = "btnSelectAll";
            this.btnSelectAll.Size = new System.Drawing.Size(77, 63);
            this.btnSelectAll.Text = "Tümünü Seç";
            this.btnSelectAll.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSelectAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnSelectAll.Click += new System.EventHandler(this.btnSelectAll_Click);
            // 
            // btnRemoveAll
            // 
            this.btnRemoveAll.Image = global::NetUpdate.Properties.Resources._1023_32x32;
            this.btnRemoveAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnRemoveAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRemoveAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.btnRemoveAll.Name = "btnRemoveAll";
            this.btnRemoveAll.Size = new System.Drawing.Size(89, 63);
            this.btnRemoveAll.Text = "Tümünü Kaldır";
            this.btnRemoveAll.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnRemoveAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnRemoveAll.Click += new System.EventHandler(this.btnRemoveAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 64);
            // 
            // btnDescriptions
            // 
            this.btnDescriptions.Enabled = false;
            this.btnDescriptions.Image = global::NetUpdate.Properties.Resources._1009_BaseNF_32x32;
            this.btnDescriptions.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnDescriptions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDescriptions.Name = "btnDescriptions";
            this.btnDescriptions.Size = new System.Drawing.Size(104, 61);
            this.btnDescriptions.Text = "Ürün Fark Bilgileri";
            this.btnDescriptions.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnDescriptions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnDescriptions.Click += new System.EventHandler(this.btnDescriptions_Click);
            // 
            // bntOnlineUsers
            // 
            this.bntOnlineUsers.Image = global::NetUpdate.Properties.Resources._0241_32x32;
            this.bntOnlineUsers.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.bntOnlineUsers.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bntOnlineUsers.Name = "bntOnlineUsers";
            this.bntOnlineUsers.Size = new System.Drawing.Size(97, 61);
            this.bntOnlineUsers.Text = "Aktif Kullanıcılar";
            this.bntOnlineUsers.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.bntOnlineUsers.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.bntOnlineUsers.Click += new System.EventHandler(this.bntOnlineUsers_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 64);
            // 
            // btnActions
            // 
            this.btnActions.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chkSSO,
            this.chkRegKontrol,
            this.chkDbUpdate,
            this.chkWINGS,
            this.chkKullSer,
            this.chkNotification,
            this.chkEnt,
            this.ChkAgentServis,
            this.ChkRestServis,
            this.ChkHealthCheckServis});
            this.btnActions.Image = ((System.Drawing.Image)(resources.GetObject("btnActions.Image")));
            this.btnActions.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnActions.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnActions.Name = "btnActions";
            this.btnActions.Size = new System.Drawing.Size(124, 61);
            this.btnActions.Text = "Güncelleme Sonrası";
            this.btnActions.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnActions.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // chkSSO
            // 
            this.chkSSO.CheckOnClick = true;
            this.chkSSO.Name = "chkSSO";
            this.chkSSO.Size = new System.Drawing.Size(190, 22);
            this.chkSSO.Text = "SSO Kurulumu";
            this.chkSSO.Visible = false;
            // 
            // chkRegKontrol
            // 
            this.chkRegKontrol.CheckOnClick = true;
            this.chkRegKontrol.Name = "chkRegKontrol";
            this.chkRegKontrol.Size = new System.Drawing.Size(190, 22);
            this.chkRegKontrol.Text = "RegKontrol";
            this.chkRegKontrol.Visible = false;
            // 
            // chkDbUpdate
            // 
            this.chkDbUpdate.CheckOnClick = true;
            this.chkDbUpdate.Name = "chkDbUpdate";
            this.chkDbUpdate.Size = new System.Drawing.Size(190, 22);
            this.chkDbUpdate.Text = "DbUpdate";
            this.chkDbUpdate.Visible = false;
            // 
            // chkWINGS
            // 
            this.chkWINGS.CheckOnClick = true;
            this.chkWINGS.Name = "chkWINGS";
            this.chkWINGS.Size = new System.Drawing.Size(190, 22);
            this.chkWINGS.Text = "WINGS";
            this.chkWINGS.Visible = false;
            // 
            // chkKullSer
            // 
            this.chkKullSer.CheckOnClick = true;
            this.chkKullSer.Name = "chkKullSer";
            this.chkKullSer.Size = new System.Drawing.Size(190, 22);
            this.chkKullSer.Text = "Kullanıcı Servisi";
            this.chkKullSer.Visible = false;
            // 
            // chkNotification
            // 
            this.chkNotification.CheckOnClick = true;
            this.chkNotification.Name = "chkNotification";
            this.chkNotification.Size = new System.Drawing.Size(190, 22);
            this.chkNotification.Text = "Bildirim Servisi";
            this.chkNotification.Visible = false;
            // 
            // chkEnt
            // 
            this.chkEnt.CheckOnClick = true;
            this.chkEnt.Name = "chkEnt";
            this.chkEnt.Size = new System.Drawing.Size(190, 22);
            this.chkEnt.Text = "Entegratör Servisi";
            this.chkEnt.Visible = false;
            // 
            // ChkAgentServis
            // 
            this.ChkAgentServis.CheckOnClick = true;
            this.ChkAgentServis.Name = "ChkAgentServis";
            this.ChkAgentServis.Size = new System.Drawing.Size(190, 22);
            this.ChkAgentServis.Text = "Agent Servisi";
            this.ChkAgentServis.Visible = false;
            // 
            // ChkRestServis
            // 
            this.ChkRestServis.CheckOnClick = true;
            this.ChkRestServis.Name = "ChkRestServis";
            this.ChkRestServis.Size = new System.Drawing.Size(190, 22);
            this.ChkRestServis.Text = "NetOpenX Rest Servisi";
            this.ChkRestServis.Visible = false;
            // 
            // ChkHealthCheckServis
            // 
            this.ChkHealthCheckServis.CheckOnClick = true;
            this.ChkHealthCheckServis.Name = "ChkHealthCheckServis";
            this.ChkHealthCheckServis.Size = new System.Drawing.Size(190, 22);
            this.ChkHealthCheckServis.Text = "HealthChecker Servisi";
            this.ChkHealthCheckServis.Visible = false;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Image = global::NetUpdate.Properties.Resources._1007_BaseNF_32x32;
            this.btnUpdate.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Padding = new System.Windows.Forms.Padding(5);
            this.btnUpdate.Size = new System.Drawing.Size(67, 63);
            this.btnUpdate.Text = "Güncelle";
            this.btnUpdate.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnUpdate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // ssBottom
            // 
            this.ssBottom.ImageScalingSize = new System.Drawing.Size(24, 24);
            this.ssBottom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblInfo});
            this.ssBottom.Location = new System.Drawing.Point(0, 615);
            this.ssBottom.Name = "ssBottom";
            this.ssBottom.Size = new System.Drawing.Size(937, 22);
            this.ssBottom.TabIndex = 17;
            this.ssBottom.Text = "statusStrip1";
            // 
            // lblInfo
            // 
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(0, 17);
            // 
            // bw
            // 
            this.bw.WorkerReportsProgress = true;
            this.bw.WorkerSupportsCancellation = true;
            this.bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_DoWork);
            this.bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_RunWorkerCompleted);
            // 
            // lblWait
            // 
            this.lblWait.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblWait.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(162)));
            this.lblWait.ForeColor = System.Drawing.SystemColors.InactiveCaption;
            this.lblWait.Location = new System.Drawing.Point(12, 289);
            this.lblWait.Name = "lblWait";
            this.lblWait.Size = new System.Drawing.Size(913, 35);
            this.lblWait.TabIndex = 18;
            this.lblWait.Text = "Dosya listesi hazırlanıyor...";
            this.lblWait.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // bwSaveLastUpdateInformation
            // 
            this.bwSaveLastUpdateInformation.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwSaveLastUpdateInformation_DoWork);
            this.bwSaveLastUpdateInformation.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwSaveLastUpdateInformation_RunWorkerCompleted);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(937, 637);
            this.Controls.Add(this.dgFiles);
            this.Controls.Add(this.lblWait);
            this.Controls.Add(this.pbStatus);
            this.Controls.Add(this.ssBottom);
            this.Controls.Add(this.tsMenu);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(875, 548);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dorlevel Güncelleme Aracı";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgFiles)).EndInit();
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.ssBottom.ResumeLayout(false);
            this.ssBottom.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.FolderBrowserDialog fbTargetDialog;
        private System.Windows.Forms.FolderBrowserDialog fbSourceDialog;
        private System.Windows.Forms.DataGridView dgFiles;
        private System.Windows.Forms.ProgressBar pbStatus;
        private System.Windows.Forms.ToolStrip tsMenu;
        private System.Windows.Forms.ToolStripButton btnUpdate;
        private System.Windows.Forms.StatusStrip ssBottom;
        private System.Windows.Forms.ToolStripStatusLabel lblInfo;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnSelectAll;
        private System.Windows.Forms.ToolStripButton btnRemoveAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripDropDownButton btnActions;
        private System.Windows.Forms.ToolStripMenuItem chkSSO;
        private System.Windows.Forms.ToolStripMenuItem chkRegKontrol;
        private System.Windows.Forms.ToolStripMenuItem chkDbUpdate;
        private System.ComponentModel.BackgroundWorker bw;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colSelected;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPatchVersion;
        private System.Windows.Forms.DataGridViewImageColumn colDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colShortPath;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSourceVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTargetVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSourceDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTargetDate;
        private System.Windows.Forms.ToolStripButton btnDescriptions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton bntOnlineUsers;
        private System.Windows.Forms.ToolStripMenuItem chkWINGS;
        private System.Windows.Forms.ToolStripMenuItem chkKullSer;
        private System.Windows.Forms.ToolStripMenuItem chkNotification;
        private System.Windows.Forms.ToolStripMenuItem chkEnt;
        private System.Windows.Forms.ToolStripMenuItem ChkAgentServis;
        private System.Windows.Forms.Label lblWait;
        private System.Windows.Forms.ToolStripMenuItem ChkRestServis;
        private System.Windows.Forms.ToolStripMenuItem ChkHealthCheckServis;
        private System.ComponentModel.BackgroundWorker bwSaveLastUpdateInformation;
    }
}
