/*
 * A form where the user enters a user name and a new password to update every stored password for
 * that user in one step. The save handler first checks that both fields are filled in, then asks
 * for confirmation naming the user. It then passes two delegates to CreateBackgroundWorker. The
 * first strips line breaks from the password, encrypts it and calls the repository update. The
 * second receives the resulting BaseResult and shows either an error or a success message.
 */
using EFaturaContracts;
using EFaturaContracts.Result;
using EFaturaSettings.Properties;
using Dorlevel.EFatura.DataObjects.Repository;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Telerik.WinControls;


namespace EFaturaSettings
{
    public class BatchPasswordChange : NBaseForm
    {
        #region DESIGNER

        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorUser;
        private Telerik.WinControls.UI.RadLabel lblIntegratorUser;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorPassword;
        private Telerik.WinControls.UI.RadLabel lblIntegratorPassword;
        private Telerik.WinControls.UI.RadButton btnSave;
        private System.ComponentModel.IContainer components = null;

        public BatchPasswordChange()
        {

            InitializeComponent();
            SignatureSettings signatureInfo = new SignatureSettings();

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Errors are collected before showing anything, so when both fields are empty the user
            // sees both messages in one dialog.
            StringBuilder sb = new StringBuilder();
            if (string.IsNullOrEmpty(txtIntegratorUser.Text))
                sb.Append(Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
            if (string.IsNullOrEmpty(txtIntegratorPassword.Text))
                sb.Append(Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);
            if (sb.Length > 0)
            {

                RadMessageBox.Show(sb.ToString(), Resources.TitleError, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            // The dialog offers only Yes and No, so any answer other than No continues to the
            // update.
            System.Windows.Forms.DialogResult dialogResult = RadMessageBox.Show(txtIntegratorUser.Text + " " + Resources.BatchPasswordChange, Resources.TitleWarning, System.Windows.Forms.MessageBoxButtons.YesNo, RadMessageIcon.Question);
            if (dialogResult == System.Windows.Forms.DialogResult.No)
                return;


            CreateBackgroundWorker<BaseResult>(() =>
            {
                EImzaRepository repository = new EImzaRepository();
                try
                {
                    // Splitting on CR and LF and joining with an empty string removes pasted line
                    // breaks, e.g. "ab\r\ncd" becomes "abcd" before encryption.
                    repository.UpdateAllPasswords(txtIntegratorUser.Text, NCipherUtility.Encrypt<AesManaged>(string.Join("", txtIntegratorPassword.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))));
                    return new BaseResult { ResultCode = ResultCodes.Success, ResultMessage = Resources.SettingsSavedSuccesfully };
                }
                catch (Exception ex)
                {
                    // Any failure is turned into an Error result carrying the full exception text,
                    // which the completion delegate then displays.
                    return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = ex.ToString() };
                }
            }, response =>
            {
                if (response.ResultCode == ResultCodes.Error)
                {
                    RadMessageBox.Show(Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage, Resources.TitleError, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    RadMessageBox.Show(Resources.SettingsSavedSuccesfully, Resources.TitleInfo, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Info);
                }

            }, Resources.WaitMsgSavingSettings);
        }


        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose and only if it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.txtIntegratorUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorUser = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorPassword = new Telerik.WinControls.UI.RadLabel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // txtIntegratorUser
            // 
            this.txtIntegratorUser.Location = new System.Drawing.Point(111, 12);
            this.txtIntegratorUser.Name = "txtIntegratorUser";
            this.txtIntegratorUser.Size = new System.Drawing.Size(137, 20);
            this.txtIntegratorUser.TabIndex = 37;
            // 
            // lblIntegratorUser
            // 
            this.lblIntegratorUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorUser.Location = new System.Drawing.Point(10, 14);
            this.lblIntegratorUser.Name = "lblIntegratorUser";
            this.lblIntegratorUser.Size = new System.Drawing.Size(73, 18);
            this.lblIntegratorUser.TabIndex = 38;
            this.lblIntegratorUser.Text = "Kullanıcı Adı";
            // 
            // txtIntegratorPassword
            // 
            this.txtIntegratorPassword.Location = new System.Drawing.Point(111, 40);
            this.txtIntegratorPassword.Name = "txtIntegratorPassword";
            this.txtIntegratorPassword.PasswordChar = '*';
            this.txtIntegratorPassword.Size = new System.Drawing.Size(137, 20);
            this.txtIntegratorPassword.TabIndex = 39;
            // 
            // lblIntegratorPassword
            // 
            this.lblIntegratorPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorPassword.Location = new System.Drawing.Point(10, 42);
            this.lblIntegratorPassword.Name = "lblIntegratorPassword";
            this.lblIntegratorPassword.Size = new System.Drawing.Size(57, 18);
            this.lblIntegratorPassword.TabIndex = 36;
            this.lblIntegratorPassword.Text = "Yeni Şifre";
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(184, 66);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 24);
            this.btnSave.TabIndex = 40;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // BatchPasswordChange
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(270, 106);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtIntegratorUser);
            this.Controls.Add(this.lblIntegratorUser);
            this.Controls.Add(this.txtIntegratorPassword);
            this.Controls.Add(this.lblIntegratorPassword);
            this.Name = "BatchPasswordChange";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Toplu Şifre Değişikliği";
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }
}
