namespace EFaturaSettings
{
    partial class CopySettingsDialog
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
            this.btnCancel = new Telerik.WinControls.UI.RadButton();
            this.btnCopy = new Telerik.WinControls.UI.RadButton();
            this.ddlIsletme = new Telerik.WinControls.UI.RadDropDownList();
            this.ddlCompany = new Telerik.WinControls.UI.RadDropDownList();
            this.lblCopyIsletme = new Telerik.WinControls.UI.RadLabel();
            this.lblCopyCompany = new Telerik.WinControls.UI.RadLabel();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCopy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(282, 61);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 24);
            this.btnCancel.TabIndex = 17;
            this.btnCancel.Text = "İptal";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(201, 61);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(75, 24);
            this.btnCopy.TabIndex = 16;
            this.btnCopy.Text = "Kopyala";
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // ddlIsletme
            // 
            this.ddlIsletme.Location = new System.Drawing.Point(201, 35);
            this.ddlIsletme.Name = "ddlIsletme";
            this.ddlIsletme.Size = new System.Drawing.Size(139, 20);
            this.ddlIsletme.TabIndex = 3;
            this.ddlIsletme.TextChanged += new System.EventHandler(this.ddlIsletme_TextChanged);
            // 
            // ddlCompany
            // 
            this.ddlCompany.Location = new System.Drawing.Point(201, 11);
            this.ddlCompany.Name = "ddlCompany";
            this.ddlCompany.Size = new System.Drawing.Size(139, 20);
            this.ddlCompany.TabIndex = 2;
            this.ddlCompany.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlCompany_SelectedIndexChanged);
            this.ddlCompany.TextChanged += new System.EventHandler(this.ddlCompany_TextChanged);
            // 
            // lblCopyIsletme
            // 
            this.lblCopyIsletme.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCopyIsletme.Location = new System.Drawing.Point(13, 37);
            this.lblCopyIsletme.Name = "lblCopyIsletme";
            this.lblCopyIsletme.Size = new System.Drawing.Size(182, 18);
            this.lblCopyIsletme.TabIndex = 1;
            this.lblCopyIsletme.Text = "Kopyalamanın Yapılacağı İşletme";
            // 
            // lblCopyCompany
            // 
            this.lblCopyCompany.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblCopyCompany.Location = new System.Drawing.Point(13, 13);
            this.lblCopyCompany.Name = "lblCopyCompany";
            this.lblCopyCompany.Size = new System.Drawing.Size(174, 18);
            this.lblCopyCompany.TabIndex = 0;
            this.lblCopyCompany.Text = "Kopyalamanın Yapılacağı Şirket";
            // 
            // CopySettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 95);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.ddlIsletme);
            this.Controls.Add(this.ddlCompany);
            this.Controls.Add(this.lblCopyIsletme);
            this.Controls.Add(this.lblCopyCompany);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CopySettingsDialog";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Ayarları Kopyala";
            ((System.ComponentModel.ISupportInitialize)(this.btnCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCopy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCopyCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.UI.RadLabel lblCopyCompany;
        private Telerik.WinControls.UI.RadLabel lblCopyIsletme;
        private Telerik.WinControls.UI.RadDropDownList ddlCompany;
        private Telerik.WinControls.UI.RadDropDownList ddlIsletme;
        private Telerik.WinControls.UI.RadButton btnCopy;
        private Telerik.WinControls.UI.RadButton btnCancel;
    }
}
