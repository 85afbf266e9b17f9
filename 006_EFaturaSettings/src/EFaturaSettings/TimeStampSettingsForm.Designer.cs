namespace EFaturaSettings
{
    partial class TimeStampSettingsForm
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn4 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn5 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewDecimalColumn gridViewDecimalColumn1 = new Telerik.WinControls.UI.GridViewDecimalColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn6 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn7 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
            this.grdTimeStamp = new Telerik.WinControls.UI.RadGridView();
            this.timeStampDisplayBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.lblCommon = new Telerik.WinControls.UI.RadLabel();
            this.chkCommon = new Telerik.WinControls.UI.RadCheckBox();
            this.ddlIsletme = new Telerik.WinControls.UI.RadDropDownList();
            this.ddlCompany = new Telerik.WinControls.UI.RadDropDownList();
            this.lblIsletme = new Telerik.WinControls.UI.RadLabel();
            this.lblCompany = new Telerik.WinControls.UI.RadLabel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.txtUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblUser = new Telerik.WinControls.UI.RadLabel();
            this.txtServerAddress = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblServerAddress = new Telerik.WinControls.UI.RadLabel();
            this.txtPasword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblPassword = new Telerik.WinControls.UI.RadLabel();
            this.btnDelete = new Telerik.WinControls.UI.RadButton();
            this.btnClear = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdTimeStamp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTimeStamp.MasterTemplate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeStampDisplayBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCommon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCommon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblServerAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grdTimeStamp
            // 
            this.grdTimeStamp.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.grdTimeStamp.Location = new System.Drawing.Point(0, 208);
            // 
            // grdTimeStamp
            // 
            this.grdTimeStamp.MasterTemplate.AllowAddNewRow = false;
            this.grdTimeStamp.MasterTemplate.AllowColumnReorder = false;
            gridViewTextBoxColumn1.FieldName = "Sirket";
            gridViewTextBoxColumn1.HeaderText = "Şirket";
            gridViewTextBoxColumn1.IsAutoGenerated = true;
            gridViewTextBoxColumn1.Name = "Sirket";
            gridViewTextBoxColumn1.Width = 110;
            gridViewTextBoxColumn2.FieldName = "IsletmelerdeOrtak";
            gridViewTextBoxColumn2.HeaderText = "Ortak";
            gridViewTextBoxColumn2.IsAutoGenerated = true;
            gridViewTextBoxColumn2.Name = "IsletmelerdeOrtak";
            gridViewTextBoxColumn3.FieldName = "IsletmeAdi";
            gridViewTextBoxColumn3.HeaderText = "İşletme";
            gridViewTextBoxColumn3.IsAutoGenerated = true;
            gridViewTextBoxColumn3.Name = "IsletmeAdi";
            gridViewTextBoxColumn3.Width = 170;
            gridViewTextBoxColumn4.FieldName = "ServiceUrl";
            gridViewTextBoxColumn4.HeaderText = "Sunucu Adresi";
            gridViewTextBoxColumn4.IsAutoGenerated = true;
            gridViewTextBoxColumn4.Name = "ServiceUrl";
            gridViewTextBoxColumn4.Width = 170;
            gridViewTextBoxColumn5.FieldName = "User";
            gridViewTextBoxColumn5.HeaderText = "Kullanıcı Adı";
            gridViewTextBoxColumn5.IsAutoGenerated = true;
            gridViewTextBoxColumn5.Name = "User";
            gridViewTextBoxColumn5.Width = 90;
            gridViewDecimalColumn1.DataType = typeof(short);
            gridViewDecimalColumn1.FieldName = "Isletme";
            gridViewDecimalColumn1.HeaderText = "Isletme";
            gridViewDecimalColumn1.IsAutoGenerated = true;
            gridViewDecimalColumn1.IsVisible = false;
            gridViewDecimalColumn1.Name = "Isletme";
            gridViewDecimalColumn1.Width = 90;
            gridViewTextBoxColumn6.FieldName = "Password";
            gridViewTextBoxColumn6.HeaderText = "Password";
            gridViewTextBoxColumn6.IsAutoGenerated = true;
            gridViewTextBoxColumn6.IsVisible = false;
            gridViewTextBoxColumn6.Name = "Password";
            gridViewTextBoxColumn7.FieldName = "Id";
            gridViewTextBoxColumn7.HeaderText = "Id";
            gridViewTextBoxColumn7.IsAutoGenerated = true;
            gridViewTextBoxColumn7.IsVisible = false;
            gridViewTextBoxColumn7.Name = "Id";
            this.grdTimeStamp.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3,
            gridViewTextBoxColumn4,
            gridViewTextBoxColumn5,
            gridViewDecimalColumn1,
            gridViewTextBoxColumn6,
            gridViewTextBoxColumn7});
            this.grdTimeStamp.MasterTemplate.DataSource = this.timeStampDisplayBindingSource;
            this.grdTimeStamp.MasterTemplate.EnableFiltering = true;
            this.grdTimeStamp.MasterTemplate.EnableGrouping = false;
            this.grdTimeStamp.MasterTemplate.EnableSorting = false;
            this.grdTimeStamp.MasterTemplate.ShowFilteringRow = false;
            this.grdTimeStamp.Name = "grdTimeStamp";
            this.grdTimeStamp.ReadOnly = true;
            this.grdTimeStamp.ShowGroupPanel = false;
            this.grdTimeStamp.ShowNoDataText = false;
            this.grdTimeStamp.Size = new System.Drawing.Size(607, 172);
            this.grdTimeStamp.TabIndex = 76;
            this.grdTimeStamp.Text = "radGridView1";
            // 
            // timeStampDisplayBindingSource
            // 
            this.timeStampDisplayBindingSource.DataSource = typeof(EFaturaSettings.TimeStampDisplay);
            // 
            // lblCommon
            // 
            this.lblCommon.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCommon.Location = new System.Drawing.Point(12, 90);
            this.lblCommon.Name = "lblCommon";
            this.lblCommon.Size = new System.Drawing.Size(105, 18);
            this.lblCommon.TabIndex = 74;
            this.lblCommon.Text = "İşletmelerde Ortak";
            // 
            // chkCommon
            // 
            this.chkCommon.Location = new System.Drawing.Point(123, 91);
            this.chkCommon.Name = "chkCommon";
            this.chkCommon.Size = new System.Drawing.Size(15, 15);
            this.chkCommon.TabIndex = 4;
            this.chkCommon.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkCommon_ToggleStateChanged);
            // 
            // ddlIsletme
            // 
            this.ddlIsletme.Location = new System.Drawing.Point(123, 141);
            this.ddlIsletme.Name = "ddlIsletme";
            this.ddlIsletme.Size = new System.Drawing.Size(212, 20);
            this.ddlIsletme.TabIndex = 6;
            // 
            // ddlCompany
            // 
            this.ddlCompany.Location = new System.Drawing.Point(123, 115);
            this.ddlCompany.Name = "ddlCompany";
            this.ddlCompany.Size = new System.Drawing.Size(212, 20);
            this.ddlCompany.TabIndex = 5;
            this.ddlCompany.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlCompany_SelectedIndexChanged);
            // 
            // lblIsletme
            // 
            this.lblIsletme.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIsletme.Location = new System.Drawing.Point(12, 143);
            this.lblIsletme.Name = "lblIsletme";
            this.lblIsletme.Size = new System.Drawing.Size(45, 18);
            this.lblIsletme.TabIndex = 75;
            this.lblIsletme.Text = "İşletme";
            // 
            // lblCompany
            // 
            this.lblCompany.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCompany.Location = new System.Drawing.Point(12, 115);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(37, 18);
            this.lblCompany.TabIndex = 73;
            this.lblCompany.Text = "Şirket";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(271, 167);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 22);
            this.btnSave.TabIndex = 7;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(123, 36);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(212, 20);
            this.txtUser.TabIndex = 2;
            // 
            // lblUser
            // 
            this.lblUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblUser.Location = new System.Drawing.Point(12, 38);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(73, 18);
            this.lblUser.TabIndex = 72;
            this.lblUser.Text = "Kullanıcı Adı";
            // 
            // txtServerAddress
            // 
            this.txtServerAddress.Location = new System.Drawing.Point(123, 10);
            this.txtServerAddress.Name = "txtServerAddress";
            this.txtServerAddress.Size = new System.Drawing.Size(212, 20);
            this.txtServerAddress.TabIndex = 1;
            this.txtServerAddress.Text = "http://zd.kamusm.gov.tr";
            // 
            // lblServerAddress
            // 
            this.lblServerAddress.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblServerAddress.Location = new System.Drawing.Point(12, 12);
            this.lblServerAddress.Name = "lblServerAddress";
            this.lblServerAddress.Size = new System.Drawing.Size(82, 18);
            this.lblServerAddress.TabIndex = 71;
            this.lblServerAddress.Text = "Sunucu Adresi";
            // 
            // txtPasword
            // 
            this.txtPasword.Location = new System.Drawing.Point(123, 62);
            this.txtPasword.Name = "txtPasword";
            this.txtPasword.PasswordChar = '*';
            this.txtPasword.Size = new System.Drawing.Size(212, 20);
            this.txtPasword.TabIndex = 3;
            // 
            // lblPassword
            // 
            this.lblPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblPassword.Location = new System.Drawing.Point(12, 64);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(31, 18);
            this.lblPassword.TabIndex = 70;
            this.lblPassword.Text = "Şifre";
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(123, 167);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(64, 22);
            this.btnDelete.TabIndex = 9;
            this.btnDelete.Text = "Sil";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(193, 167);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(72, 22);
            this.btnClear.TabIndex = 8;
            this.btnClear.Text = "Temizle";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // TimeStampSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 380);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.grdTimeStamp);
            this.Controls.Add(this.lblCommon);
            this.Controls.Add(this.chkCommon);
            this.Controls.Add(this.ddlIsletme);
            this.Controls.Add(this.ddlCompany);
            this.Controls.Add(this.lblIsletme);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.txtServerAddress);
            this.Controls.Add(this.lblServerAddress);
            this.Controls.Add(this.txtPasword);
            this.Controls.Add(this.lblPassword);
            this.Name = "TimeStampSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Zaman Damgası Ayarları";
            ((System.ComponentModel.ISupportInitialize)(this.grdTimeStamp.MasterTemplate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdTimeStamp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timeStampDisplayBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCommon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCommon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblServerAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPasword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadLabel lblCommon;
        private Telerik.WinControls.UI.RadCheckBox chkCommon;
        private Telerik.WinControls.UI.RadDropDownList ddlIsletme;
        private Telerik.WinControls.UI.RadDropDownList ddlCompany;
        private Telerik.WinControls.UI.RadLabel lblIsletme;
        private Telerik.WinControls.UI.RadLabel lblCompany;
        private Telerik.WinControls.UI.RadButton btnSave;
        private Telerik.WinControls.UI.RadTextBoxControl txtUser;
        private Telerik.WinControls.UI.RadLabel lblUser;
        private Telerik.WinControls.UI.RadTextBoxControl txtServerAddress;
        private Telerik.WinControls.UI.RadLabel lblServerAddress;
        private Telerik.WinControls.UI.RadTextBoxControl txtPasword;
        private Telerik.WinControls.UI.RadLabel lblPassword;
        private Telerik.WinControls.UI.RadGridView grdTimeStamp;
        private Telerik.WinControls.UI.RadButton btnDelete;
        private Telerik.WinControls.UI.RadButton btnClear;
        private System.Windows.Forms.BindingSource timeStampDisplayBindingSource;
    }
}
