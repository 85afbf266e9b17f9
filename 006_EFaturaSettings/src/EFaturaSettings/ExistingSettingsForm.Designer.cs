namespace EFaturaSettings
{
    partial class ExistingSettingsForm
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
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnValidate = new Telerik.WinControls.UI.RadButton();
            this.btnDelete = new Telerik.WinControls.UI.RadButton();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.lblAyarlar = new Telerik.WinControls.UI.RadLabel();
            this.ddlSettings = new Telerik.WinControls.UI.RadDropDownList();
            this.btnCopy = new Telerik.WinControls.UI.RadButton();
            this.btnRefresh = new Telerik.WinControls.UI.RadButton();
            this.pgvInfo = new Telerik.WinControls.UI.RadPageView();
            this.pgvSeal = new Telerik.WinControls.UI.RadPageViewPage();
            this.lblLibraryPath = new Telerik.WinControls.UI.RadLabel();
            this.spnPrivateKeyId = new Telerik.WinControls.UI.RadSpinEditor();
            this.lblCertificateHandle = new Telerik.WinControls.UI.RadLabel();
            this.spnCertificateId = new Telerik.WinControls.UI.RadSpinEditor();
            this.spnSlotId = new Telerik.WinControls.UI.RadSpinEditor();
            this.lblPrivateKeyHandle = new Telerik.WinControls.UI.RadLabel();
            this.txtPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblTest = new Telerik.WinControls.UI.RadLabel();
            this.lblSlotId = new Telerik.WinControls.UI.RadLabel();
            this.btnSelectFile = new Telerik.WinControls.UI.RadButton();
            this.spnPublicKeyHandle = new Telerik.WinControls.UI.RadSpinEditor();
            this.chkTest = new Telerik.WinControls.UI.RadCheckBox();
            this.txtLibrary = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblPassword = new Telerik.WinControls.UI.RadLabel();
            this.lblPublicKey = new Telerik.WinControls.UI.RadLabel();
            this.pgvIntegrator = new Telerik.WinControls.UI.RadPageViewPage();
            this.lnkDetailBranch = new System.Windows.Forms.LinkLabel();
            this.txtIntegratorOldData = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblOldData = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorBranch = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorVersion = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblVersion = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorUser = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorPassword = new Telerik.WinControls.UI.RadLabel();
            this.lblSelaUsage = new Telerik.WinControls.UI.RadLabel();
            this.chkSealUsage = new Telerik.WinControls.UI.RadCheckBox();
            this.ddlUsageType = new Telerik.WinControls.UI.RadDropDownList();
            this.lblUsageType = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.btnValidate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAyarlar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCopy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgvInfo)).BeginInit();
            this.pgvInfo.SuspendLayout();
            this.pgvSeal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLibraryPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnPrivateKeyId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCertificateHandle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnCertificateId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnSlotId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrivateKeyHandle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSlotId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelectFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnPublicKeyHandle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLibrary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPublicKey)).BeginInit();
            this.pgvIntegrator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorOldData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorBranch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSelaUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSealUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlUsageType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUsageType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "*.dll|";
            // 
            // btnValidate
            // 
            this.btnValidate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnValidate.Location = new System.Drawing.Point(373, 344);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new System.Drawing.Size(73, 24);
            this.btnValidate.TabIndex = 14;
            this.btnValidate.Text = "Kontrol Et";
            this.btnValidate.Click += new System.EventHandler(this.btnValidate_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(531, 344);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(64, 24);
            this.btnDelete.TabIndex = 14;
            this.btnDelete.Text = "Sil";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(303, 344);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 24);
            this.btnSave.TabIndex = 13;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // lblAyarlar
            // 
            this.lblAyarlar.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAyarlar.Location = new System.Drawing.Point(12, 14);
            this.lblAyarlar.Name = "lblAyarlar";
            this.lblAyarlar.Size = new System.Drawing.Size(45, 18);
            this.lblAyarlar.TabIndex = 1;
            this.lblAyarlar.Text = "Ayarlar";
            // 
            // ddlSettings
            // 
            this.ddlSettings.Location = new System.Drawing.Point(94, 12);
            this.ddlSettings.Name = "ddlSettings";
            this.ddlSettings.Size = new System.Drawing.Size(210, 20);
            this.ddlSettings.TabIndex = 0;
            this.ddlSettings.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlSettings_SelectedIndexChanged);
            this.ddlSettings.TextChanged += new System.EventHandler(this.ddlSettings_TextChanged);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCopy.Location = new System.Drawing.Point(452, 344);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(73, 24);
            this.btnCopy.TabIndex = 15;
            this.btnCopy.Text = "Kopyala";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(310, 12);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(62, 20);
            this.btnRefresh.TabIndex = 16;
            this.btnRefresh.Text = "Yenile";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // pgvInfo
            // 
            this.pgvInfo.Controls.Add(this.pgvSeal);
            this.pgvInfo.Controls.Add(this.pgvIntegrator);
            this.pgvInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pgvInfo.Location = new System.Drawing.Point(12, 82);
            this.pgvInfo.Name = "pgvInfo";
            this.pgvInfo.SelectedPage = this.pgvIntegrator;
            this.pgvInfo.Size = new System.Drawing.Size(583, 256);
            this.pgvInfo.TabIndex = 33;
            this.pgvInfo.Text = "Bilgiler";
            ((Telerik.WinControls.UI.RadPageViewStripElement)(this.pgvInfo.GetChildAt(0))).StripButtons = Telerik.WinControls.UI.StripViewButtons.None;
            // 
            // pgvSeal
            // 
            this.pgvSeal.Controls.Add(this.lblLibraryPath);
            this.pgvSeal.Controls.Add(this.spnPrivateKeyId);
            this.pgvSeal.Controls.Add(this.lblCertificateHandle);
            this.pgvSeal.Controls.Add(this.spnCertificateId);
            this.pgvSeal.Controls.Add(this.spnSlotId);
            this.pgvSeal.Controls.Add(this.lblPrivateKeyHandle);
            this.pgvSeal.Controls.Add(this.txtPassword);
            this.pgvSeal.Controls.Add(this.lblTest);
            this.pgvSeal.Controls.Add(this.lblSlotId);
            this.pgvSeal.Controls.Add(this.btnSelectFile);
            this.pgvSeal.Controls.Add(this.spnPublicKeyHandle);
            this.pgvSeal.Controls.Add(this.chkTest);
            this.pgvSeal.Controls.Add(this.txtLibrary);
            this.pgvSeal.Controls.Add(this.lblPassword);
            this.pgvSeal.Controls.Add(this.lblPublicKey);
            this.pgvSeal.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.pgvSeal.Location = new System.Drawing.Point(10, 37);
            this.pgvSeal.Name = "pgvSeal";
            this.pgvSeal.Size = new System.Drawing.Size(562, 208);
            this.pgvSeal.Text = "Mühür Bilgileri";
            // 
            // lblLibraryPath
            // 
            this.lblLibraryPath.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLibraryPath.Location = new System.Drawing.Point(3, 5);
            this.lblLibraryPath.Name = "lblLibraryPath";
            this.lblLibraryPath.Size = new System.Drawing.Size(147, 18);
            this.lblLibraryPath.TabIndex = 25;
            this.lblLibraryPath.Text = "Mühür Erişim Kütüphanesi";
            // 
            // spnPrivateKeyId
            // 
            this.spnPrivateKeyId.Enabled = false;
            this.spnPrivateKeyId.Location = new System.Drawing.Point(155, 128);
            this.spnPrivateKeyId.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.spnPrivateKeyId.Name = "spnPrivateKeyId";
            this.spnPrivateKeyId.Size = new System.Drawing.Size(100, 20);
            this.spnPrivateKeyId.TabIndex = 35;
            this.spnPrivateKeyId.TabStop = false;
            // 
            // lblCertificateHandle
            // 
            this.lblCertificateHandle.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCertificateHandle.Location = new System.Drawing.Point(4, 104);
            this.lblCertificateHandle.Name = "lblCertificateHandle";
            this.lblCertificateHandle.Size = new System.Drawing.Size(64, 18);
            this.lblCertificateHandle.TabIndex = 26;
            this.lblCertificateHandle.Text = "Sertifika Id";
            // 
            // spnCertificateId
            // 
            this.spnCertificateId.Enabled = false;
            this.spnCertificateId.Location = new System.Drawing.Point(156, 102);
            this.spnCertificateId.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.spnCertificateId.Name = "spnCertificateId";
            this.spnCertificateId.Size = new System.Drawing.Size(100, 20);
            this.spnCertificateId.TabIndex = 34;
            this.spnCertificateId.TabStop = false;
            // 
            // spnSlotId
            // 
            this.spnSlotId.Enabled = false;
            this.spnSlotId.Location = new System.Drawing.Point(156, 76);
            this.spnSlotId.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.spnSlotId.Name = "spnSlotId";
            this.spnSlotId.Size = new System.Drawing.Size(100, 20);
            this.spnSlotId.TabIndex = 33;
            this.spnSlotId.TabStop = false;
            // 
            // lblPrivateKeyHandle
            // 
            this.lblPrivateKeyHandle.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPrivateKeyHandle.Location = new System.Drawing.Point(4, 130);
            this.lblPrivateKeyHandle.Name = "lblPrivateKeyHandle";
            this.lblPrivateKeyHandle.Size = new System.Drawing.Size(89, 18);
            this.lblPrivateKeyHandle.TabIndex = 27;
            this.lblPrivateKeyHandle.Text = "Özel Anahtar Id";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(156, 29);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(100, 20);
            this.txtPassword.TabIndex = 32;
            // 
            // lblTest
            // 
            this.lblTest.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTest.Location = new System.Drawing.Point(3, 52);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(82, 18);
            this.lblTest.TabIndex = 36;
            this.lblTest.Text = "Test Kullanımı";
            // 
            // lblSlotId
            // 
            this.lblSlotId.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSlotId.Location = new System.Drawing.Point(3, 78);
            this.lblSlotId.Name = "lblSlotId";
            this.lblSlotId.Size = new System.Drawing.Size(41, 18);
            this.lblSlotId.TabIndex = 28;
            this.lblSlotId.Text = "Slot Id";
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Enabled = false;
            this.btnSelectFile.Location = new System.Drawing.Point(513, 3);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(27, 20);
            this.btnSelectFile.TabIndex = 31;
            this.btnSelectFile.Text = "...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // spnPublicKeyHandle
            // 
            this.spnPublicKeyHandle.Enabled = false;
            this.spnPublicKeyHandle.Location = new System.Drawing.Point(155, 154);
            this.spnPublicKeyHandle.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.spnPublicKeyHandle.Name = "spnPublicKeyHandle";
            this.spnPublicKeyHandle.Size = new System.Drawing.Size(100, 20);
            this.spnPublicKeyHandle.TabIndex = 39;
            this.spnPublicKeyHandle.TabStop = false;
            // 
            // chkTest
            // 
            this.chkTest.Location = new System.Drawing.Point(156, 55);
            this.chkTest.Name = "chkTest";
            this.chkTest.Size = new System.Drawing.Size(15, 15);
            this.chkTest.TabIndex = 37;
            // 
            // txtLibrary
            // 
            this.txtLibrary.Enabled = false;
            this.txtLibrary.Location = new System.Drawing.Point(155, 3);
            this.txtLibrary.Name = "txtLibrary";
            this.txtLibrary.Size = new System.Drawing.Size(352, 20);
            this.txtLibrary.TabIndex = 30;
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPassword.Location = new System.Drawing.Point(4, 31);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(31, 18);
            this.lblPassword.TabIndex = 29;
            this.lblPassword.Text = "Şifre";
            // 
            // lblPublicKey
            // 
            this.lblPublicKey.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPublicKey.Location = new System.Drawing.Point(3, 156);
            this.lblPublicKey.Name = "lblPublicKey";
            this.lblPublicKey.Size = new System.Drawing.Size(96, 18);
            this.lblPublicKey.TabIndex = 38;
            this.lblPublicKey.Text = "Genel Anahtar Id";
            // 
            // pgvIntegrator
            // 
            this.pgvIntegrator.Controls.Add(this.lnkDetailBranch);
            this.pgvIntegrator.Controls.Add(this.txtIntegratorOldData);
            this.pgvIntegrator.Controls.Add(this.lblOldData);
            this.pgvIntegrator.Controls.Add(this.txtIntegratorBranch);
            this.pgvIntegrator.Controls.Add(this.radLabel1);
            this.pgvIntegrator.Controls.Add(this.txtIntegratorVersion);
            this.pgvIntegrator.Controls.Add(this.lblVersion);
            this.pgvIntegrator.Controls.Add(this.txtIntegratorUser);
            this.pgvIntegrator.Controls.Add(this.lblIntegratorUser);
            this.pgvIntegrator.Controls.Add(this.txtIntegratorPassword);
            this.pgvIntegrator.Controls.Add(this.lblIntegratorPassword);
            this.pgvIntegrator.Location = new System.Drawing.Point(10, 37);
            this.pgvIntegrator.Name = "pgvIntegrator";
            this.pgvIntegrator.Size = new System.Drawing.Size(562, 208);
            this.pgvIntegrator.Text = "Entegratör Kullanıcı Bilgileri";
            // 
            // lnkDetailBranch
            // 
            this.lnkDetailBranch.AutoSize = true;
            this.lnkDetailBranch.Location = new System.Drawing.Point(234, 10);
            this.lnkDetailBranch.Name = "lnkDetailBranch";
            this.lnkDetailBranch.Size = new System.Drawing.Size(139, 13);
            this.lnkDetailBranch.TabIndex = 59;
            this.lnkDetailBranch.TabStop = true;
            this.lnkDetailBranch.Text = "Şube Bazında Detaylandır";
            this.lnkDetailBranch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDetailBranch_LinkClicked);
            // 
            // txtIntegratorOldData
            // 
            this.txtIntegratorOldData.Location = new System.Drawing.Point(104, 114);
            this.txtIntegratorOldData.Name = "txtIntegratorOldData";
            this.txtIntegratorOldData.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorOldData.TabIndex = 49;
            // 
            // lblOldData
            // 
            this.lblOldData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOldData.Location = new System.Drawing.Point(3, 116);
            this.lblOldData.Name = "lblOldData";
            this.lblOldData.Size = new System.Drawing.Size(95, 18);
            this.lblOldData.TabIndex = 48;
            this.lblOldData.Text = "Önceki Yıl Datası";
            // 
            // txtIntegratorBranch
            // 
            this.txtIntegratorBranch.Location = new System.Drawing.Point(104, 88);
            this.txtIntegratorBranch.Name = "txtIntegratorBranch";
            this.txtIntegratorBranch.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorBranch.TabIndex = 39;
            this.txtIntegratorBranch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtBranch_KeyPress);
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel1.Location = new System.Drawing.Point(3, 90);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(33, 18);
            this.radLabel1.TabIndex = 38;
            this.radLabel1.Text = "Şube";
            // 
            // txtIntegratorVersion
            // 
            this.txtIntegratorVersion.Location = new System.Drawing.Point(104, 64);
            this.txtIntegratorVersion.Name = "txtIntegratorVersion";
            this.txtIntegratorVersion.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorVersion.TabIndex = 37;
            // 
            // lblVersion
            // 
            this.lblVersion.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblVersion.Location = new System.Drawing.Point(3, 64);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(52, 18);
            this.lblVersion.TabIndex = 36;
            this.lblVersion.Text = "Versiyon";
            // 
            // txtIntegratorUser
            // 
            this.txtIntegratorUser.Location = new System.Drawing.Point(104, 10);
            this.txtIntegratorUser.Name = "txtIntegratorUser";
            this.txtIntegratorUser.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorUser.TabIndex = 34;
            // 
            // lblIntegratorUser
            // 
            this.lblIntegratorUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorUser.Location = new System.Drawing.Point(3, 12);
            this.lblIntegratorUser.Name = "lblIntegratorUser";
            this.lblIntegratorUser.Size = new System.Drawing.Size(73, 18);
            this.lblIntegratorUser.TabIndex = 34;
            this.lblIntegratorUser.Text = "Kullanıcı Adı";
            // 
            // txtIntegratorPassword
            // 
            this.txtIntegratorPassword.Location = new System.Drawing.Point(104, 38);
            this.txtIntegratorPassword.Name = "txtIntegratorPassword";
            this.txtIntegratorPassword.PasswordChar = '*';
            this.txtIntegratorPassword.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorPassword.TabIndex = 35;
            // 
            // lblIntegratorPassword
            // 
            this.lblIntegratorPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorPassword.Location = new System.Drawing.Point(3, 38);
            this.lblIntegratorPassword.Name = "lblIntegratorPassword";
            this.lblIntegratorPassword.Size = new System.Drawing.Size(31, 18);
            this.lblIntegratorPassword.TabIndex = 33;
            this.lblIntegratorPassword.Text = "Şifre";
            // 
            // lblSelaUsage
            // 
            this.lblSelaUsage.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSelaUsage.Location = new System.Drawing.Point(12, 61);
            this.lblSelaUsage.Name = "lblSelaUsage";
            this.lblSelaUsage.Size = new System.Drawing.Size(96, 18);
            this.lblSelaUsage.TabIndex = 31;
            this.lblSelaUsage.Text = "Mühür Kullanımı";
            // 
            // chkSealUsage
            // 
            this.chkSealUsage.Location = new System.Drawing.Point(126, 64);
            this.chkSealUsage.Name = "chkSealUsage";
            this.chkSealUsage.Size = new System.Drawing.Size(15, 15);
            this.chkSealUsage.TabIndex = 32;
            this.chkSealUsage.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkSealUsage_ToggleStateChanged);
            // 
            // ddlUsageType
            // 
            this.ddlUsageType.Location = new System.Drawing.Point(94, 38);
            this.ddlUsageType.Name = "ddlUsageType";
            this.ddlUsageType.Size = new System.Drawing.Size(210, 20);
            this.ddlUsageType.TabIndex = 34;
            // 
            // lblUsageType
            // 
            this.lblUsageType.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUsageType.Location = new System.Drawing.Point(11, 40);
            this.lblUsageType.Name = "lblUsageType";
            this.lblUsageType.Size = new System.Drawing.Size(77, 18);
            this.lblUsageType.TabIndex = 2;
            this.lblUsageType.Text = "Kullanım Yeri";
            // 
            // ExistingSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 380);
            this.Controls.Add(this.lblUsageType);
            this.Controls.Add(this.ddlUsageType);
            this.Controls.Add(this.pgvInfo);
            this.Controls.Add(this.lblSelaUsage);
            this.Controls.Add(this.chkSealUsage);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.lblAyarlar);
            this.Controls.Add(this.ddlSettings);
            this.Name = "ExistingSettingsForm";
            // 
            // 
            // 
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Var Olan Ayarlar";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this.btnValidate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAyarlar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCopy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgvInfo)).EndInit();
            this.pgvInfo.ResumeLayout(false);
            this.pgvSeal.ResumeLayout(false);
            this.pgvSeal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblLibraryPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnPrivateKeyId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCertificateHandle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnCertificateId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnSlotId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrivateKeyHandle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSlotId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelectFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnPublicKeyHandle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtLibrary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPublicKey)).EndInit();
            this.pgvIntegrator.ResumeLayout(false);
            this.pgvIntegrator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorOldData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorBranch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSelaUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSealUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlUsageType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUsageType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Telerik.WinControls.UI.RadDropDownList ddlSettings;
        private Telerik.WinControls.UI.RadLabel lblAyarlar;
        private Telerik.WinControls.UI.RadButton btnSave;
        private Telerik.WinControls.UI.RadButton btnDelete;
        private Telerik.WinControls.UI.RadButton btnValidate;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private Telerik.WinControls.UI.RadButton btnCopy;
        private Telerik.WinControls.UI.RadButton btnRefresh;
        private Telerik.WinControls.UI.RadPageView pgvInfo;
        private Telerik.WinControls.UI.RadPageViewPage pgvSeal;
        private Telerik.WinControls.UI.RadLabel lblLibraryPath;
        private Telerik.WinControls.UI.RadSpinEditor spnPrivateKeyId;
        private Telerik.WinControls.UI.RadLabel lblCertificateHandle;
        private Telerik.WinControls.UI.RadSpinEditor spnCertificateId;
        private Telerik.WinControls.UI.RadSpinEditor spnSlotId;
        private Telerik.WinControls.UI.RadLabel lblPrivateKeyHandle;
        private Telerik.WinControls.UI.RadTextBoxControl txtPassword;
        private Telerik.WinControls.UI.RadLabel lblTest;
        private Telerik.WinControls.UI.RadLabel lblSlotId;
        private Telerik.WinControls.UI.RadButton btnSelectFile;
        private Telerik.WinControls.UI.RadSpinEditor spnPublicKeyHandle;
        private Telerik.WinControls.UI.RadCheckBox chkTest;
        private Telerik.WinControls.UI.RadTextBoxControl txtLibrary;
        private Telerik.WinControls.UI.RadLabel lblPassword;
        private Telerik.WinControls.UI.RadLabel lblPublicKey;
        private Telerik.WinControls.UI.RadPageViewPage pgvIntegrator;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorVersion;
        private Telerik.WinControls.UI.RadLabel lblVersion;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorUser;
        private Telerik.WinControls.UI.RadLabel lblIntegratorUser;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorPassword;
        private Telerik.WinControls.UI.RadLabel lblIntegratorPassword;
        private Telerik.WinControls.UI.RadLabel lblSelaUsage;
        private Telerik.WinControls.UI.RadCheckBox chkSealUsage;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorBranch;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorOldData;
        private Telerik.WinControls.UI.RadLabel lblOldData;
        private System.Windows.Forms.LinkLabel lnkDetailBranch;
        private Telerik.WinControls.UI.RadDropDownList ddlUsageType;
        private Telerik.WinControls.UI.RadLabel lblUsageType;
    }
}
