namespace EFaturaSettings
{
    partial class NewCertificateForm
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

        private void InitializeComponent()
        {
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.btnRefresh = new Telerik.WinControls.UI.RadButton();
            this.txtPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblPassword = new Telerik.WinControls.UI.RadLabel();
            this.ddlProviderDlls = new Telerik.WinControls.UI.RadDropDownList();
            this.btnSelectFile = new Telerik.WinControls.UI.RadButton();
            this.lblLibraryPath = new Telerik.WinControls.UI.RadLabel();
            this.ddlSlots = new Telerik.WinControls.UI.RadDropDownList();
            this.lblSlot = new Telerik.WinControls.UI.RadLabel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.grpCompany = new Telerik.WinControls.UI.RadGroupBox();
            this.lblSelaUsage = new Telerik.WinControls.UI.RadLabel();
            this.chkSealUsage = new Telerik.WinControls.UI.RadCheckBox();
            this.chkUseLocalComputer = new Telerik.WinControls.UI.RadCheckBox();
            this.txtComputerName = new Telerik.WinControls.UI.RadTextBox();
            this.lblComputerName = new Telerik.WinControls.UI.RadLabel();
            this.chkTest = new Telerik.WinControls.UI.RadCheckBox();
            this.ddlIsletme = new Telerik.WinControls.UI.RadDropDownList();
            this.lblTest = new Telerik.WinControls.UI.RadLabel();
            this.ddlCompany = new Telerik.WinControls.UI.RadDropDownList();
            this.lblIsletme = new Telerik.WinControls.UI.RadLabel();
            this.lblCompany = new Telerik.WinControls.UI.RadLabel();
            this.pgvCertInfo = new Telerik.WinControls.UI.RadPageView();
            this.pgvSealInfo = new Telerik.WinControls.UI.RadPageViewPage();
            this.lblPublicKeys = new Telerik.WinControls.UI.RadLabel();
            this.lstPublicKeys = new Telerik.WinControls.UI.RadListControl();
            this.lblPrivateKeys = new Telerik.WinControls.UI.RadLabel();
            this.lstPrivateKeys = new Telerik.WinControls.UI.RadListControl();
            this.lblCertificates = new Telerik.WinControls.UI.RadLabel();
            this.lstCertificates = new Telerik.WinControls.UI.RadListControl();
            this.pgvIntegratorInfo = new Telerik.WinControls.UI.RadPageViewPage();
            this.txtIntegratorVersion = new Telerik.WinControls.UI.RadTextBoxControl();
            this.txtIntegratorBranch = new Telerik.WinControls.UI.RadTextBoxControl();
            this.txtIntegratorOldData = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblOldData = new Telerik.WinControls.UI.RadLabel();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.lblVersion = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorUser = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorPassword = new Telerik.WinControls.UI.RadLabel();
            this.lnkDetailBranch = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlProviderDlls)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelectFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLibraryPath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSlots)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSlot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).BeginInit();
            this.grpCompany.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSelaUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSealUsage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseLocalComputer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgvCertInfo)).BeginInit();
            this.pgvCertInfo.SuspendLayout();
            this.pgvSealInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblPublicKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstPublicKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrivateKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstPrivateKeys)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCertificates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCertificates)).BeginInit();
            this.pgvIntegratorInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorBranch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorOldData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "*.dll|";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(272, 62);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(62, 20);
            this.btnRefresh.TabIndex = 15;
            this.btnRefresh.Text = "Yenile";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(166, 62);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(100, 20);
            this.txtPassword.TabIndex = 14;
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPassword.Location = new System.Drawing.Point(12, 60);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(31, 18);
            this.lblPassword.TabIndex = 13;
            this.lblPassword.Text = "Şifre";
            // 
            // ddlProviderDlls
            // 
            this.ddlProviderDlls.Location = new System.Drawing.Point(166, 10);
            this.ddlProviderDlls.Name = "ddlProviderDlls";
            this.ddlProviderDlls.Size = new System.Drawing.Size(400, 20);
            this.ddlProviderDlls.TabIndex = 12;
            this.ddlProviderDlls.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlProviderDlls_SelectedIndexChanged);
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(570, 10);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(27, 20);
            this.btnSelectFile.TabIndex = 11;
            this.btnSelectFile.Text = "...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // lblLibraryPath
            // 
            this.lblLibraryPath.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblLibraryPath.Location = new System.Drawing.Point(12, 12);
            this.lblLibraryPath.Name = "lblLibraryPath";
            this.lblLibraryPath.Size = new System.Drawing.Size(147, 18);
            this.lblLibraryPath.TabIndex = 9;
            this.lblLibraryPath.Text = "Mühür Erişim Kütüphanesi";
            // 
            // ddlSlots
            // 
            this.ddlSlots.Location = new System.Drawing.Point(166, 36);
            this.ddlSlots.Name = "ddlSlots";
            this.ddlSlots.Size = new System.Drawing.Size(313, 20);
            this.ddlSlots.TabIndex = 20;
            this.ddlSlots.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlSlots_SelectedIndexChanged);
            // 
            // lblSlot
            // 
            this.lblSlot.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSlot.Location = new System.Drawing.Point(12, 38);
            this.lblSlot.Name = "lblSlot";
            this.lblSlot.Size = new System.Drawing.Size(27, 18);
            this.lblSlot.TabIndex = 19;
            this.lblSlot.Text = "Slot";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSave.Location = new System.Drawing.Point(533, 129);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 33);
            this.btnSave.TabIndex = 22;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // grpCompany
            // 
            this.grpCompany.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.grpCompany.Controls.Add(this.lblSelaUsage);
            this.grpCompany.Controls.Add(this.chkSealUsage);
            this.grpCompany.Controls.Add(this.chkUseLocalComputer);
            this.grpCompany.Controls.Add(this.txtComputerName);
            this.grpCompany.Controls.Add(this.lblComputerName);
            this.grpCompany.Controls.Add(this.chkTest);
            this.grpCompany.Controls.Add(this.ddlIsletme);
            this.grpCompany.Controls.Add(this.lblTest);
            this.grpCompany.Controls.Add(this.ddlCompany);
            this.grpCompany.Controls.Add(this.lblIsletme);
            this.grpCompany.Controls.Add(this.lblCompany);
            this.grpCompany.HeaderText = "Şirket Bilgileri";
            this.grpCompany.Location = new System.Drawing.Point(12, 87);
            this.grpCompany.Name = "grpCompany";
            this.grpCompany.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.grpCompany.Size = new System.Drawing.Size(514, 75);
            this.grpCompany.TabIndex = 21;
            this.grpCompany.Text = "Şirket Bilgileri";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.grpCompany.GetChildAt(0).GetChildAt(0).GetChildAt(1))).ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            ((Telerik.WinControls.UI.GroupBoxHeader)(this.grpCompany.GetChildAt(0).GetChildAt(1))).Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // lblSelaUsage
            // 
            this.lblSelaUsage.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSelaUsage.Location = new System.Drawing.Point(332, 25);
            this.lblSelaUsage.Name = "lblSelaUsage";
            this.lblSelaUsage.Size = new System.Drawing.Size(96, 18);
            this.lblSelaUsage.TabIndex = 33;
            this.lblSelaUsage.Text = "Mühür Kullanımı";
            // 
            // chkSealUsage
            // 
            this.chkSealUsage.Location = new System.Drawing.Point(434, 26);
            this.chkSealUsage.Name = "chkSealUsage";
            this.chkSealUsage.Size = new System.Drawing.Size(15, 15);
            this.chkSealUsage.TabIndex = 34;
            // 
            // chkUseLocalComputer
            // 
            this.chkUseLocalComputer.Location = new System.Drawing.Point(413, 48);
            this.chkUseLocalComputer.Name = "chkUseLocalComputer";
            this.chkUseLocalComputer.Size = new System.Drawing.Size(15, 15);
            this.chkUseLocalComputer.TabIndex = 22;
            this.chkUseLocalComputer.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkUseLocalComputer_ToggleStateChanged);
            // 
            // txtComputerName
            // 
            this.txtComputerName.Enabled = false;
            this.txtComputerName.Location = new System.Drawing.Point(306, 47);
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.Size = new System.Drawing.Size(100, 20);
            this.txtComputerName.TabIndex = 21;
            this.txtComputerName.TabStop = false;
            // 
            // lblComputerName
            // 
            this.lblComputerName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblComputerName.Location = new System.Drawing.Point(218, 49);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(79, 18);
            this.lblComputerName.TabIndex = 20;
            this.lblComputerName.Text = "Bilgisayar Adı";
            // 
            // chkTest
            // 
            this.chkTest.Location = new System.Drawing.Point(306, 26);
            this.chkTest.Name = "chkTest";
            this.chkTest.Size = new System.Drawing.Size(15, 15);
            this.chkTest.TabIndex = 20;
            this.chkTest.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // ddlIsletme
            // 
            this.ddlIsletme.Location = new System.Drawing.Point(48, 49);
            this.ddlIsletme.Name = "ddlIsletme";
            this.ddlIsletme.Size = new System.Drawing.Size(164, 20);
            this.ddlIsletme.TabIndex = 7;
            this.ddlIsletme.TextChanged += new System.EventHandler(this.ddlIsletme_TextChanged);
            // 
            // lblTest
            // 
            this.lblTest.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTest.Location = new System.Drawing.Point(218, 25);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(82, 18);
            this.lblTest.TabIndex = 19;
            this.lblTest.Text = "Test Kullanımı";
            // 
            // ddlCompany
            // 
            this.ddlCompany.Location = new System.Drawing.Point(48, 23);
            this.ddlCompany.Name = "ddlCompany";
            this.ddlCompany.Size = new System.Drawing.Size(164, 20);
            this.ddlCompany.TabIndex = 6;
            this.ddlCompany.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlCompany_SelectedIndexChanged);
            this.ddlCompany.TextChanged += new System.EventHandler(this.ddlCompany_TextChanged);
            // 
            // lblIsletme
            // 
            this.lblIsletme.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIsletme.Location = new System.Drawing.Point(5, 49);
            this.lblIsletme.Name = "lblIsletme";
            this.lblIsletme.Size = new System.Drawing.Size(45, 18);
            this.lblIsletme.TabIndex = 5;
            this.lblIsletme.Text = "İşletme";
            // 
            // lblCompany
            // 
            this.lblCompany.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCompany.Location = new System.Drawing.Point(5, 25);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(37, 18);
            this.lblCompany.TabIndex = 4;
            this.lblCompany.Text = "Şirket";
            // 
            // pgvCertInfo
            // 
            this.pgvCertInfo.Controls.Add(this.pgvSealInfo);
            this.pgvCertInfo.Controls.Add(this.pgvIntegratorInfo);
            this.pgvCertInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pgvCertInfo.Location = new System.Drawing.Point(0, 169);
            this.pgvCertInfo.Name = "pgvCertInfo";
            this.pgvCertInfo.SelectedPage = this.pgvIntegratorInfo;
            this.pgvCertInfo.Size = new System.Drawing.Size(607, 211);
            this.pgvCertInfo.TabIndex = 23;
            this.pgvCertInfo.Text = "radPageView1";
            ((Telerik.WinControls.UI.RadPageViewStripElement)(this.pgvCertInfo.GetChildAt(0))).StripButtons = Telerik.WinControls.UI.StripViewButtons.None;
            // 
            // pgvSealInfo
            // 
            this.pgvSealInfo.Controls.Add(this.lblPublicKeys);
            this.pgvSealInfo.Controls.Add(this.lstPublicKeys);
            this.pgvSealInfo.Controls.Add(this.lblPrivateKeys);
            this.pgvSealInfo.Controls.Add(this.lstPrivateKeys);
            this.pgvSealInfo.Controls.Add(this.lblCertificates);
            this.pgvSealInfo.Controls.Add(this.lstCertificates);
            this.pgvSealInfo.Location = new System.Drawing.Point(10, 37);
            this.pgvSealInfo.Name = "pgvSealInfo";
            this.pgvSealInfo.Size = new System.Drawing.Size(586, 163);
            this.pgvSealInfo.Text = "Cihaz Bilgileri";
            // 
            // lblPublicKeys
            // 
            this.lblPublicKeys.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPublicKeys.Location = new System.Drawing.Point(199, 7);
            this.lblPublicKeys.Name = "lblPublicKeys";
            this.lblPublicKeys.Size = new System.Drawing.Size(127, 18);
            this.lblPublicKeys.TabIndex = 27;
            this.lblPublicKeys.Text = "Genel Anahtar Bilgileri";
            // 
            // lstPublicKeys
            // 
            this.lstPublicKeys.AutoScroll = true;
            this.lstPublicKeys.Location = new System.Drawing.Point(199, 31);
            this.lstPublicKeys.Name = "lstPublicKeys";
            this.lstPublicKeys.Size = new System.Drawing.Size(188, 125);
            this.lstPublicKeys.TabIndex = 26;
            this.lstPublicKeys.Text = "radListControl1";
            // 
            // lblPrivateKeys
            // 
            this.lblPrivateKeys.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPrivateKeys.Location = new System.Drawing.Point(394, 7);
            this.lblPrivateKeys.Name = "lblPrivateKeys";
            this.lblPrivateKeys.Size = new System.Drawing.Size(120, 18);
            this.lblPrivateKeys.TabIndex = 25;
            this.lblPrivateKeys.Text = "Özel Anahtar Bilgileri";
            // 
            // lstPrivateKeys
            // 
            this.lstPrivateKeys.AutoScroll = true;
            this.lstPrivateKeys.Location = new System.Drawing.Point(394, 31);
            this.lstPrivateKeys.Name = "lstPrivateKeys";
            this.lstPrivateKeys.Size = new System.Drawing.Size(188, 125);
            this.lstPrivateKeys.TabIndex = 24;
            this.lstPrivateKeys.Text = "radListControl1";
            // 
            // lblCertificates
            // 
            this.lblCertificates.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCertificates.Location = new System.Drawing.Point(5, 7);
            this.lblCertificates.Name = "lblCertificates";
            this.lblCertificates.Size = new System.Drawing.Size(95, 18);
            this.lblCertificates.TabIndex = 23;
            this.lblCertificates.Text = "Sertifika Bilgileri";
            // 
            // lstCertificates
            // 
            this.lstCertificates.AutoScroll = true;
            this.lstCertificates.Location = new System.Drawing.Point(5, 31);
            this.lstCertificates.Name = "lstCertificates";
            this.lstCertificates.Size = new System.Drawing.Size(188, 125);
            this.lstCertificates.TabIndex = 22;
            this.lstCertificates.Text = "radListControl1";
            // 
            // pgvIntegratorInfo
            // 
            this.pgvIntegratorInfo.Controls.Add(this.lnkDetailBranch);
            this.pgvIntegratorInfo.Controls.Add(this.txtIntegratorVersion);
            this.pgvIntegratorInfo.Controls.Add(this.txtIntegratorBranch);
            this.pgvIntegratorInfo.Controls.Add(this.txtIntegratorOldData);
            this.pgvIntegratorInfo.Controls.Add(this.lblOldData);
            this.pgvIntegratorInfo.Controls.Add(this.radLabel1);
            this.pgvIntegratorInfo.Controls.Add(this.lblVersion);
            this.pgvIntegratorInfo.Controls.Add(this.txtIntegratorUser);
            this.pgvIntegratorInfo.Controls.Add(this.lblIntegratorUser);
            this.pgvIntegratorInfo.Controls.Add(this.txtIntegratorPassword);
            this.pgvIntegratorInfo.Controls.Add(this.lblIntegratorPassword);
            this.pgvIntegratorInfo.Location = new System.Drawing.Point(10, 37);
            this.pgvIntegratorInfo.Name = "pgvIntegratorInfo";
            this.pgvIntegratorInfo.Size = new System.Drawing.Size(586, 163);
            this.pgvIntegratorInfo.Text = "Entegratör Kullanıcı Bilgileri";
            // 
            // txtIntegratorVersion
            // 
            this.txtIntegratorVersion.Location = new System.Drawing.Point(104, 55);
            this.txtIntegratorVersion.Name = "txtIntegratorVersion";
            this.txtIntegratorVersion.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorVersion.TabIndex = 43;
            // 
            // txtIntegratorBranch
            // 
            this.txtIntegratorBranch.Location = new System.Drawing.Point(104, 81);
            this.txtIntegratorBranch.Name = "txtIntegratorBranch";
            this.txtIntegratorBranch.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorBranch.TabIndex = 45;
            this.txtIntegratorBranch.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIntegratorBranch_KeyPress);
            // 
            // txtIntegratorOldData
            // 
            this.txtIntegratorOldData.Location = new System.Drawing.Point(104, 107);
            this.txtIntegratorOldData.Name = "txtIntegratorOldData";
            this.txtIntegratorOldData.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorOldData.TabIndex = 47;
            // 
            // lblOldData
            // 
            this.lblOldData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOldData.Location = new System.Drawing.Point(3, 109);
            this.lblOldData.Name = "lblOldData";
            this.lblOldData.Size = new System.Drawing.Size(95, 18);
            this.lblOldData.TabIndex = 46;
            this.lblOldData.Text = "Önceki Yıl Datası";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel1.Location = new System.Drawing.Point(3, 83);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(33, 18);
            this.radLabel1.TabIndex = 44;
            this.radLabel1.Text = "Şube";
            // 
            // lblVersion
            // 
            this.lblVersion.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblVersion.Location = new System.Drawing.Point(3, 57);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(52, 18);
            this.lblVersion.TabIndex = 42;
            this.lblVersion.Text = "Versiyon";
            // 
            // txtIntegratorUser
            // 
            this.txtIntegratorUser.Location = new System.Drawing.Point(104, 3);
            this.txtIntegratorUser.Name = "txtIntegratorUser";
            this.txtIntegratorUser.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorUser.TabIndex = 40;
            // 
            // lblIntegratorUser
            // 
            this.lblIntegratorUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorUser.Location = new System.Drawing.Point(3, 5);
            this.lblIntegratorUser.Name = "lblIntegratorUser";
            this.lblIntegratorUser.Size = new System.Drawing.Size(73, 18);
            this.lblIntegratorUser.TabIndex = 39;
            this.lblIntegratorUser.Text = "Kullanıcı Adı";
            // 
            // txtIntegratorPassword
            // 
            this.txtIntegratorPassword.Location = new System.Drawing.Point(104, 29);
            this.txtIntegratorPassword.Name = "txtIntegratorPassword";
            this.txtIntegratorPassword.PasswordChar = '*';
            this.txtIntegratorPassword.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorPassword.TabIndex = 41;
            // 
            // lblIntegratorPassword
            // 
            this.lblIntegratorPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorPassword.Location = new System.Drawing.Point(3, 31);
            this.lblIntegratorPassword.Name = "lblIntegratorPassword";
            this.lblIntegratorPassword.Size = new System.Drawing.Size(31, 18);
            this.lblIntegratorPassword.TabIndex = 38;
            this.lblIntegratorPassword.Text = "Şifre";
            // 
            // lnkDetailBranch
            // 
            this.lnkDetailBranch.AutoSize = true;
            this.lnkDetailBranch.Location = new System.Drawing.Point(230, 3);
            this.lnkDetailBranch.Name = "lnkDetailBranch";
            this.lnkDetailBranch.Size = new System.Drawing.Size(139, 13);
            this.lnkDetailBranch.TabIndex = 59;
            this.lnkDetailBranch.TabStop = true;
            this.lnkDetailBranch.Text = "Şube Bazında Detaylandır";
            this.lnkDetailBranch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDetailBranch_LinkClicked);
            // 
            // NewCertificateForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 380);
            this.Controls.Add(this.pgvCertInfo);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpCompany);
            this.Controls.Add(this.ddlSlots);
            this.Controls.Add(this.lblSlot);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.ddlProviderDlls);
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.lblLibraryPath);
            this.Name = "NewCertificateForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Yeni Sertifika Tanımlama";
            this.Load += new System.EventHandler(this.NewCertificateForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlProviderDlls)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelectFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblLibraryPath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSlots)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSlot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).EndInit();
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblSelaUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSealUsage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseLocalComputer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgvCertInfo)).EndInit();
            this.pgvCertInfo.ResumeLayout(false);
            this.pgvSealInfo.ResumeLayout(false);
            this.pgvSealInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lblPublicKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstPublicKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPrivateKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstPrivateKeys)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCertificates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstCertificates)).EndInit();
            this.pgvIntegratorInfo.ResumeLayout(false);
            this.pgvIntegratorInfo.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorBranch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorOldData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private Telerik.WinControls.UI.RadButton btnSelectFile;
        private Telerik.WinControls.UI.RadLabel lblLibraryPath;
        private Telerik.WinControls.UI.RadDropDownList ddlProviderDlls;
        private Telerik.WinControls.UI.RadTextBoxControl txtPassword;
        private Telerik.WinControls.UI.RadLabel lblPassword;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private Telerik.WinControls.UI.RadButton btnRefresh;
        private Telerik.WinControls.UI.RadDropDownList ddlSlots;
        private Telerik.WinControls.UI.RadLabel lblSlot;
        private Telerik.WinControls.UI.RadButton btnSave;
        private Telerik.WinControls.UI.RadGroupBox grpCompany;
        private Telerik.WinControls.UI.RadCheckBox chkTest;
        private Telerik.WinControls.UI.RadDropDownList ddlIsletme;
        private Telerik.WinControls.UI.RadLabel lblTest;
        private Telerik.WinControls.UI.RadDropDownList ddlCompany;
        private Telerik.WinControls.UI.RadLabel lblIsletme;
        private Telerik.WinControls.UI.RadLabel lblCompany;
        private Telerik.WinControls.UI.RadPageView pgvCertInfo;
        private Telerik.WinControls.UI.RadPageViewPage pgvSealInfo;
        private Telerik.WinControls.UI.RadLabel lblPublicKeys;
        private Telerik.WinControls.UI.RadListControl lstPublicKeys;
        private Telerik.WinControls.UI.RadLabel lblPrivateKeys;
        private Telerik.WinControls.UI.RadListControl lstPrivateKeys;
        private Telerik.WinControls.UI.RadLabel lblCertificates;
        private Telerik.WinControls.UI.RadListControl lstCertificates;
        private Telerik.WinControls.UI.RadPageViewPage pgvIntegratorInfo;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorVersion;
        private Telerik.WinControls.UI.RadLabel lblVersion;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorUser;
        private Telerik.WinControls.UI.RadLabel lblIntegratorUser;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorPassword;
        private Telerik.WinControls.UI.RadLabel lblIntegratorPassword;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorBranch;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorOldData;
        private Telerik.WinControls.UI.RadLabel lblOldData;
        private Telerik.WinControls.UI.RadTextBox txtComputerName;
        private Telerik.WinControls.UI.RadLabel lblComputerName;
        private Telerik.WinControls.UI.RadCheckBox chkUseLocalComputer;
        private Telerik.WinControls.UI.RadLabel lblSelaUsage;
        private Telerik.WinControls.UI.RadCheckBox chkSealUsage;
        private System.Windows.Forms.LinkLabel lnkDetailBranch;
    }
}
