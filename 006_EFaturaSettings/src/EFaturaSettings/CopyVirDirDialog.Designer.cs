namespace EFaturaSettings
{
    partial class CopyVirDirDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSchema = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblSchema = new Telerik.WinControls.UI.RadLabel();
            this.txtNewVirDir = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel5 = new Telerik.WinControls.UI.RadLabel();
            this.radLabel4 = new Telerik.WinControls.UI.RadLabel();
            this.cmbWebSites = new Telerik.WinControls.UI.RadDropDownList();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.btnConnection = new Telerik.WinControls.UI.RadButton();
            this.radLabel3 = new Telerik.WinControls.UI.RadLabel();
            this.txtConnectionString = new Telerik.WinControls.UI.RadTextBoxControl();
            this.spnBranchCode = new Telerik.WinControls.UI.RadSpinEditor();
            this.radLabel2 = new Telerik.WinControls.UI.RadLabel();
            this.chkTest = new Telerik.WinControls.UI.RadCheckBox();
            this.radLabel1 = new Telerik.WinControls.UI.RadLabel();
            this.txtReceivePath = new Telerik.WinControls.UI.RadTextBoxControl();
            this.radLabel6 = new Telerik.WinControls.UI.RadLabel();
            this.txtOldSchema = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblOldSchema = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.txtSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewVirDir)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWebSites)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionString)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBranchCode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceivePath)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldSchema)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSchema
            // 
            this.txtSchema.Enabled = false;
            this.txtSchema.Location = new System.Drawing.Point(258, 90);
            this.txtSchema.Name = "txtSchema";
            this.txtSchema.Size = new System.Drawing.Size(147, 20);
            this.txtSchema.TabIndex = 23;
            // 
            // lblSchema
            // 
            this.lblSchema.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblSchema.Location = new System.Drawing.Point(183, 92);
            this.lblSchema.Name = "lblSchema";
            this.lblSchema.Size = new System.Drawing.Size(72, 18);
            this.lblSchema.TabIndex = 22;
            this.lblSchema.Text = "Oracle Şema";
            // 
            // txtNewVirDir
            // 
            this.txtNewVirDir.Location = new System.Drawing.Point(117, 38);
            this.txtNewVirDir.Name = "txtNewVirDir";
            this.txtNewVirDir.Size = new System.Drawing.Size(187, 20);
            this.txtNewVirDir.TabIndex = 21;
            this.txtNewVirDir.Leave += new System.EventHandler(this.txtNewVirDir_Leave);
            // 
            // radLabel5
            // 
            this.radLabel5.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel5.Location = new System.Drawing.Point(3, 40);
            this.radLabel5.Name = "radLabel5";
            this.radLabel5.Size = new System.Drawing.Size(81, 18);
            this.radLabel5.TabIndex = 20;
            this.radLabel5.Text = "Uygulama Adı";
            // 
            // radLabel4
            // 
            this.radLabel4.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel4.Location = new System.Drawing.Point(3, 15);
            this.radLabel4.Name = "radLabel4";
            this.radLabel4.Size = new System.Drawing.Size(98, 18);
            this.radLabel4.TabIndex = 19;
            this.radLabel4.Text = "Hedef Web Sitesi";
            // 
            // cmbWebSites
            // 
            this.cmbWebSites.DropDownStyle = Telerik.WinControls.RadDropDownStyle.DropDownList;
            this.cmbWebSites.Location = new System.Drawing.Point(117, 12);
            this.cmbWebSites.Name = "cmbWebSites";
            this.cmbWebSites.Size = new System.Drawing.Size(187, 20);
            this.cmbWebSites.TabIndex = 18;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(359, 192);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(47, 24);
            this.btnSave.TabIndex = 28;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnConnection
            // 
            this.btnConnection.Location = new System.Drawing.Point(380, 114);
            this.btnConnection.Name = "btnConnection";
            this.btnConnection.Size = new System.Drawing.Size(26, 20);
            this.btnConnection.TabIndex = 16;
            this.btnConnection.Text = "...";
            this.btnConnection.Click += new System.EventHandler(this.btnConnection_Click);
            // 
            // radLabel3
            // 
            this.radLabel3.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel3.Location = new System.Drawing.Point(3, 114);
            this.radLabel3.Name = "radLabel3";
            this.radLabel3.Size = new System.Drawing.Size(61, 18);
            this.radLabel3.TabIndex = 15;
            this.radLabel3.Text = "Veritabanı";
            // 
            // txtConnectionString
            // 
            this.txtConnectionString.Enabled = false;
            this.txtConnectionString.Location = new System.Drawing.Point(70, 114);
            this.txtConnectionString.Name = "txtConnectionString";
            this.txtConnectionString.Size = new System.Drawing.Size(304, 20);
            this.txtConnectionString.TabIndex = 14;
            // 
            // spnBranchCode
            // 
            this.spnBranchCode.Location = new System.Drawing.Point(117, 90);
            this.spnBranchCode.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spnBranchCode.Name = "spnBranchCode";
            this.spnBranchCode.Size = new System.Drawing.Size(60, 20);
            this.spnBranchCode.TabIndex = 13;
            this.spnBranchCode.TabStop = false;
            // 
            // radLabel2
            // 
            this.radLabel2.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel2.Location = new System.Drawing.Point(3, 92);
            this.radLabel2.Name = "radLabel2";
            this.radLabel2.Size = new System.Drawing.Size(64, 18);
            this.radLabel2.TabIndex = 12;
            this.radLabel2.Text = "Şube Kodu";
            // 
            // chkTest
            // 
            this.chkTest.Location = new System.Drawing.Point(117, 67);
            this.chkTest.Name = "chkTest";
            this.chkTest.Size = new System.Drawing.Size(15, 15);
            this.chkTest.TabIndex = 11;
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel1.Location = new System.Drawing.Point(3, 64);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(82, 18);
            this.radLabel1.TabIndex = 10;
            this.radLabel1.Text = "Test Kullanımı";
            // 
            // txtReceivePath
            // 
            this.txtReceivePath.Location = new System.Drawing.Point(185, 166);
            this.txtReceivePath.Name = "txtReceivePath";
            this.txtReceivePath.Size = new System.Drawing.Size(221, 20);
            this.txtReceivePath.TabIndex = 27;
            // 
            // radLabel6
            // 
            this.radLabel6.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel6.Location = new System.Drawing.Point(3, 166);
            this.radLabel6.Name = "radLabel6";
            this.radLabel6.Size = new System.Drawing.Size(176, 18);
            this.radLabel6.TabIndex = 26;
            this.radLabel6.Text = "Gelen Dosyalar Kayıt Lokasyonu";
            // 
            // txtOldSchema
            // 
            this.txtOldSchema.Location = new System.Drawing.Point(104, 140);
            this.txtOldSchema.Name = "txtOldSchema";
            this.txtOldSchema.Size = new System.Drawing.Size(122, 20);
            this.txtOldSchema.TabIndex = 25;
            // 
            // lblOldSchema
            // 
            this.lblOldSchema.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOldSchema.Location = new System.Drawing.Point(3, 140);
            this.lblOldSchema.Name = "lblOldSchema";
            this.lblOldSchema.Size = new System.Drawing.Size(95, 18);
            this.lblOldSchema.TabIndex = 24;
            this.lblOldSchema.Text = "Önceki Yıl Datası";
            // 
            // CopyVirDirDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 221);
            this.Controls.Add(this.txtReceivePath);
            this.Controls.Add(this.radLabel6);
            this.Controls.Add(this.txtOldSchema);
            this.Controls.Add(this.lblOldSchema);
            this.Controls.Add(this.txtSchema);
            this.Controls.Add(this.lblSchema);
            this.Controls.Add(this.txtNewVirDir);
            this.Controls.Add(this.radLabel5);
            this.Controls.Add(this.radLabel4);
            this.Controls.Add(this.cmbWebSites);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnConnection);
            this.Controls.Add(this.radLabel3);
            this.Controls.Add(this.txtConnectionString);
            this.Controls.Add(this.spnBranchCode);
            this.Controls.Add(this.radLabel2);
            this.Controls.Add(this.chkTest);
            this.Controls.Add(this.radLabel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CopyVirDirDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "EFatura Web Servis Uygulaması Kopyalama";
            this.ThemeName = "ControlDefault";
            ((System.ComponentModel.ISupportInitialize)(this.txtSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNewVirDir)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWebSites)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnConnection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConnectionString)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnBranchCode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtReceivePath)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radLabel6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOldSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblOldSchema)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private Telerik.WinControls.UI.RadButton btnSave;
        private Telerik.WinControls.UI.RadButton btnConnection;
        private Telerik.WinControls.UI.RadLabel radLabel3;
        private Telerik.WinControls.UI.RadTextBoxControl txtConnectionString;
        private Telerik.WinControls.UI.RadSpinEditor spnBranchCode;
        private Telerik.WinControls.UI.RadLabel radLabel2;
        private Telerik.WinControls.UI.RadCheckBox chkTest;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadDropDownList cmbWebSites;
        private Telerik.WinControls.UI.RadLabel radLabel4;
        private Telerik.WinControls.UI.RadLabel radLabel5;
        private Telerik.WinControls.UI.RadTextBoxControl txtNewVirDir;
        private Telerik.WinControls.UI.RadTextBoxControl txtSchema;
        private Telerik.WinControls.UI.RadLabel lblSchema;
        private Telerik.WinControls.UI.RadTextBoxControl txtReceivePath;
        private Telerik.WinControls.UI.RadLabel radLabel6;
        private Telerik.WinControls.UI.RadTextBoxControl txtOldSchema;
        private Telerik.WinControls.UI.RadLabel lblOldSchema;
    }
}
