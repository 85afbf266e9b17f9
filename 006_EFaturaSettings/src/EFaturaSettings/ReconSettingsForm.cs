/*
 * Keeps e-reconciliation integrator credentials as TBLEIMZAREG rows, keyed by the fixed computer
 * name "ERECONCILIATIONSETTINGS", a company and a business unit. On construction the form binds
 * companies and the rows from SignatureSettings.GetReconRegList to drop-downs. Choosing a company
 * rebinds its business units. Choosing a saved row selects its company and unit and fills the user
 * and decrypted password. Save and delete run through CreateBackgroundWorker, which takes a work
 * delegate returning a BaseResult, a completion delegate that reports it, and a wait message; on
 * success the list is reloaded and the inputs cleared. Passwords are encrypted with NCipherUtility
 * over AesManaged before storage and decrypted for display.
 */
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using Telerik.WinControls.UI.Data;
using EFaturaSettings.Properties;
using System.Text;

namespace EFaturaSettings
{
    /// <summary>
    /// Settings form built on NBaseForm, whose CreateBackgroundWorker drives the save and delete
    /// operations.
    /// </summary>
    public class ReconSettingsForm : NBaseForm
    {
        private RadGroupBox grpCompany;
        /// <summary>
        /// Its data source is replaced on every company selection, so its items always belong to
        /// the currently selected company.
        /// </summary>
        private RadDropDownList ddlIsletme;
        private RadDropDownList ddlCompany;
        private RadLabel lblIsletme;
        private RadLabel lblCompany;
        private RadGroupBox grpIntegrator;
        private RadTextBoxControl txtIntegratorVersion;
        private RadLabel lblVersion;
        private RadTextBoxControl txtIntegratorUser;
        private RadLabel lblIntegratorUser;
        private RadTextBoxControl txtIntegratorPassword;

        private RadLabel lblIntegratorPassword;
        private RadButton btnSave;
        private RadButton btnRefresh;
        private RadLabel lblAyarlar;
        private RadDropDownList ddlSettings;
        private RadButton btnDelete;
        private RadButton btnClear;
        /// <summary>
        /// Designer container, disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ReconSettingsForm()
        {
            InitializeComponent();

            Text = "E-Mutabakat Ayarları";
            // The version field stays hidden, and Save always writes an empty INTEGRATOR_VERSION.
            lblVersion.Visible = false;
            txtIntegratorVersion.Visible = false;
            SignatureSettings.GetEImzaRegList();
            // Companies are bound before the settings list because
            // ddlSettings_SelectedIndexChanged searches ddlCompany.Items; if binding the settings
            // raises that handler, the companies must already be present.
            LoadCompanies();
            GetReconSettings();
            // btnSave_Click stores the typed user and the encrypted password only while this group
            // is enabled; otherwise it stores empty strings.
            grpIntegrator.Enabled = true;
        }

        /// <summary>
        /// Rebinds the saved-settings list sorted by Label; it is called at startup, on refresh and
        /// after each successful save or delete.
        /// </summary>
        private void GetReconSettings()
        {
            List<TBLEIMZAREG> eImzaDSList = SignatureSettings.GetReconRegList();
            ddlSettings.DisplayMember = "Label";
            ddlSettings.DataSource = eImzaDSList.OrderBy(t => t.Label);
        }

        /// <summary>
        /// kaydet butonuna tıklandığında
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The "as" cast yields null when nothing is selected or the bound item is of another
            // type; both cases are caught by the check below.
            var sirket = ddlCompany.SelectedItem == null ? null : ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            var isletme = ddlIsletme.SelectedItem == null ? null : ddlIsletme.SelectedItem.DataBoundItem as TBLISLETMELER;

            // Messages accumulate so the user sees every missing field in one dialog, e.g. no
            // company plus an empty password gives two lines.
            var errorMessageBuilder = new StringBuilder();
            if (sirket == null || isletme == null)
                errorMessageBuilder.Append(Resources.CompanyAndOperationShouldBeSelected).Append(Environment.NewLine);

            if (string.IsNullOrEmpty(txtIntegratorUser.Text))
                errorMessageBuilder.Append(Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);

            if (string.IsNullOrEmpty(txtIntegratorPassword.Text))
                errorMessageBuilder.Append(Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);

            if (errorMessageBuilder.Length > 0)
            {
                RadMessageBox.Show(errorMessageBuilder.ToString(), Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            CreateBackgroundWorker(() =>
            {
                var repo = new EImzaRepository();
                // The row is identified by the constant computer name plus SIRKET and
                // ISLETME_KODU, the same triple btnDelete_Click passes to Delete; TEST and
                // SEAL_USAGE are always false.
                var team = new TBLEIMZAREG
                {
                    COMPUTERNAME = "ERECONCILIATIONSETTINGS",
                    SIRKET = sirket.SIRKET,
                    ISLETME_KODU = isletme.ISLETME_KODU,
                    TEST = false,
                    SEAL_USAGE = false,
                    INTEGRATOR_USER = grpIntegrator.Enabled ? txtIntegratorUser.Text : string.Empty,
                    INTEGRATOR_PASSWORD = grpIntegrator.Enabled ? NCipherUtility.Encrypt<System.Security.Cryptography.AesManaged>(txtIntegratorPassword.Text) : string.Empty,
                    INTEGRATOR_VERSION = string.Empty
                };
                // Any repository exception becomes an Error result carrying ex.ToString(), which
                // the completion delegate appends to the error dialog.
                try
                {
                    repo.Save(team);
                    return new BaseResult
                    {
                        ResultCode = ResultCodes.Success,
                        ResultMessage = Resources.SettingsSavedSuccesfully
                    };
                }
                catch (Exception ex)
                {
                    return new BaseResult
                    {
                        ResultCode = ResultCodes.Error,
                        ResultMessage = ex.ToString()
                    };
                }
            }, (response) =>
            {
                if (response.ResultCode == ResultCodes.Error)
                {
                    RadMessageBox.Show(Resources.ErrorOnSavingSettings + System.Environment.NewLine + response?.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    // The list is reloaded before ClearInputs so that clearing deselects the
                    // freshly bound list.
                    GetReconSettings();
                    ClearInputs();
                    RadMessageBox.Show(Resources.SettingsSavedSuccesfully, Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                }
            }, Resources.WaitMsgSavingSettings);
        }

        private void LoadCompanies()
        {
            var companyRepository = new CompanyRepository();
            var sirketler = companyRepository.GetSirketler30();

            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = sirketler;
        }

        /// <summary>
        /// Each company change fetches that company's units; a null or empty result sets DataSource
        /// to null so units from the previous company do not remain.
        /// </summary>
        private void ddlCompany_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null)
                return;

            var sirket = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            if (sirket == null)
                return;

            var companyRepository = new CompanyRepository();
            var isletmeler = companyRepository.GetIsletmeler(sirket.SIRKET);
            ddlIsletme.DisplayMember = "DisplayValue";
            ddlIsletme.DataSource = (isletmeler != null && isletmeler.Any()) ? isletmeler : null;
        }

        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {
            string text = ddlCompany.Text;
            int matchingIndex = ddlCompany.DropDownListElement.FindStringExact(text);
            ddlCompany.SelectedIndex = matchingIndex;
        }

        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            string text = ddlIsletme.Text;
            int matchingIndex = ddlIsletme.DropDownListElement.FindStringExact(text);
            ddlIsletme.SelectedIndex = matchingIndex;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetReconSettings();
        }

        /// <summary>
        /// Loads a saved row into the inputs; when no company or unit matches, the previous
        /// selection is kept.
        /// </summary>
        private void ddlSettings_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
                return;

            var settings = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            if (settings == null)
                return;

            // The company is selected before the unit search because, if this raises
            // ddlCompany_SelectedIndexChanged, ddlIsletme is rebound to that company's units
            // before the search below.
            var companies = ddlCompany.Items.Where(t => ((SIRKETLER30)t.DataBoundItem).SIRKET.Equals(settings.SIRKET));
            if (companies.Any())
            {
                companies.First().Selected = true;
            }

            var isletmeler = ddlIsletme.Items.Where(t => ((TBLISLETMELER)t.DataBoundItem).ISLETME_KODU.Equals(settings.ISLETME_KODU));
            if (isletmeler.Any())
            {
                isletmeler.First().Selected = true;
            }
            txtIntegratorUser.Text = settings.INTEGRATOR_USER;
            // An empty stored password is shown as empty instead of being passed to Decrypt.
            txtIntegratorPassword.Text = string.IsNullOrEmpty(settings.INTEGRATOR_PASSWORD) ? string.Empty : NCipherUtility.Decrypt<System.Security.Cryptography.AesManaged>(settings.INTEGRATOR_PASSWORD);
        }

        /// <summary>
        /// Deletes the row picked in ddlSettings, keyed by that row's SIRKET and ISLETME_KODU, so
        /// edits to the company or unit drop-downs do not change which row is deleted.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            var settings = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            // Nothing is deleted unless the user confirms with OK; Cancel leaves the row and
            // inputs untouched.
            if ((RadMessageBox.Show(string.Format(Resources.ContinueDeletingSettings, settings.Label), Resources.TitleWarning, MessageBoxButtons.OKCancel, RadMessageIcon.Exclamation) == DialogResult.OK))
            {
                CreateBackgroundWorker(() =>
                {
                    try
                    {
                        var repo = new EImzaRepository();
                        // Uses the same constant computer name that btnSave_Click writes, so only
                        // rows saved by this form share the key.
                        repo.Delete("ERECONCILIATIONSETTINGS", settings.SIRKET, settings.ISLETME_KODU);
                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Success,
                            ResultMessage = Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception ex)
                    {
                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Error,
                            ResultMessage = ex.ToString()
                        };
                    }
                }, (response) =>
                {
                    // On success it follows the same order as save: reload the list, clear the
                    // inputs, then confirm.
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        RadMessageBox.Show(Resources.ErrorOnDeletingSettings + System.Environment.NewLine + response?.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                    else
                    {
                        GetReconSettings();
                        ClearInputs();
                        RadMessageBox.Show(Resources.SettingsDeletedSuccessfully, Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                    }
                }, Resources.WaitMsgSavingSettings);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearInputs();
        }

        /// <summary>
        /// Resets the form to a neutral state after save, delete or the clear button.
        /// </summary>
        private void ClearInputs()
        {
            // Setting the index to -1 deselects the saved row, and clearing Text also removes any
            // text still displayed.
            ddlSettings.SelectedIndex = -1;
            ddlSettings.Text = string.Empty;
            if (ddlCompany.Items.Any())
            {
                // The first company is selected rather than none, so a later Save still has a
                // company; this may rebind ddlIsletme before the unit line below picks its first
                // item.
                ddlCompany.Items.ElementAt(0).Selected = true;
            }
            if (ddlIsletme.Items.Any())
            {
                ddlIsletme.Items.ElementAt(0).Selected = true;
            }

            txtIntegratorPassword.Text = string.Empty;
            txtIntegratorUser.Text = string.Empty;
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, then lets the base form
            // release its own resources.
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
            this.grpCompany = new Telerik.WinControls.UI.RadGroupBox();
            this.ddlIsletme = new Telerik.WinControls.UI.RadDropDownList();
            this.ddlCompany = new Telerik.WinControls.UI.RadDropDownList();
            this.lblIsletme = new Telerik.WinControls.UI.RadLabel();
            this.lblCompany = new Telerik.WinControls.UI.RadLabel();
            this.grpIntegrator = new Telerik.WinControls.UI.RadGroupBox();
            this.txtIntegratorVersion = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblVersion = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorUser = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorUser = new Telerik.WinControls.UI.RadLabel();
            this.txtIntegratorPassword = new Telerik.WinControls.UI.RadTextBoxControl();
            this.lblIntegratorPassword = new Telerik.WinControls.UI.RadLabel();
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            this.btnRefresh = new Telerik.WinControls.UI.RadButton();
            this.lblAyarlar = new Telerik.WinControls.UI.RadLabel();
            this.ddlSettings = new Telerik.WinControls.UI.RadDropDownList();
            this.btnDelete = new Telerik.WinControls.UI.RadButton();
            this.btnClear = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).BeginInit();
            this.grpCompany.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpIntegrator)).BeginInit();
            this.grpIntegrator.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAyarlar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCompany
            // 
            this.grpCompany.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.grpCompany.Controls.Add(this.ddlIsletme);
            this.grpCompany.Controls.Add(this.ddlCompany);
            this.grpCompany.Controls.Add(this.lblIsletme);
            this.grpCompany.Controls.Add(this.lblCompany);
            this.grpCompany.HeaderText = "Şirket Bilgileri";
            this.grpCompany.Location = new System.Drawing.Point(10, 36);
            this.grpCompany.Name = "grpCompany";
            this.grpCompany.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.grpCompany.Size = new System.Drawing.Size(585, 89);
            this.grpCompany.TabIndex = 24;
            this.grpCompany.Text = "Şirket Bilgileri";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.grpCompany.GetChildAt(0).GetChildAt(0).GetChildAt(1))).ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            ((Telerik.WinControls.UI.GroupBoxHeader)(this.grpCompany.GetChildAt(0).GetChildAt(1))).Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // ddlIsletme
            // 
            this.ddlIsletme.Location = new System.Drawing.Point(106, 49);
            this.ddlIsletme.Name = "ddlIsletme";
            this.ddlIsletme.Size = new System.Drawing.Size(164, 20);
            this.ddlIsletme.TabIndex = 7;
            // 
            // ddlCompany
            // 
            this.ddlCompany.Location = new System.Drawing.Point(106, 25);
            this.ddlCompany.Name = "ddlCompany";
            this.ddlCompany.Size = new System.Drawing.Size(164, 20);
            this.ddlCompany.TabIndex = 6;
            this.ddlCompany.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlCompany_SelectedIndexChanged);
            // 
            // lblIsletme
            // 
            this.lblIsletme.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIsletme.Location = new System.Drawing.Point(5, 51);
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
            // grpIntegrator
            // 
            this.grpIntegrator.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
            this.grpIntegrator.Controls.Add(this.txtIntegratorVersion);
            this.grpIntegrator.Controls.Add(this.lblVersion);
            this.grpIntegrator.Controls.Add(this.txtIntegratorUser);
            this.grpIntegrator.Controls.Add(this.lblIntegratorUser);
            this.grpIntegrator.Controls.Add(this.txtIntegratorPassword);
            this.grpIntegrator.Controls.Add(this.lblIntegratorPassword);
            this.grpIntegrator.HeaderText = "Entegratör Bilgileri";
            this.grpIntegrator.Location = new System.Drawing.Point(10, 131);
            this.grpIntegrator.Name = "grpIntegrator";
            this.grpIntegrator.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.grpIntegrator.Size = new System.Drawing.Size(585, 119);
            this.grpIntegrator.TabIndex = 26;
            this.grpIntegrator.Text = "Entegratör Bilgileri";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.grpIntegrator.GetChildAt(0).GetChildAt(0).GetChildAt(1))).ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            ((Telerik.WinControls.UI.GroupBoxHeader)(this.grpIntegrator.GetChildAt(0).GetChildAt(1))).Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // txtIntegratorVersion
            // 
            this.txtIntegratorVersion.Location = new System.Drawing.Point(106, 71);
            this.txtIntegratorVersion.Name = "txtIntegratorVersion";
            this.txtIntegratorVersion.Size = new System.Drawing.Size(164, 20);
            this.txtIntegratorVersion.TabIndex = 53;
            // 
            // lblVersion
            // 
            this.lblVersion.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblVersion.Location = new System.Drawing.Point(5, 73);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(52, 18);
            this.lblVersion.TabIndex = 52;
            this.lblVersion.Text = "Versiyon";
            // 
            // txtIntegratorUser
            // 
            this.txtIntegratorUser.Location = new System.Drawing.Point(106, 19);
            this.txtIntegratorUser.Name = "txtIntegratorUser";
            this.txtIntegratorUser.Size = new System.Drawing.Size(164, 20);
            this.txtIntegratorUser.TabIndex = 50;
            // 
            // lblIntegratorUser
            // 
            this.lblIntegratorUser.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorUser.Location = new System.Drawing.Point(5, 21);
            this.lblIntegratorUser.Name = "lblIntegratorUser";
            this.lblIntegratorUser.Size = new System.Drawing.Size(73, 18);
            this.lblIntegratorUser.TabIndex = 49;
            this.lblIntegratorUser.Text = "Kullanıcı Adı";
            // 
            // txtIntegratorPassword
            // 
            this.txtIntegratorPassword.Location = new System.Drawing.Point(106, 45);
            this.txtIntegratorPassword.Name = "txtIntegratorPassword";
            this.txtIntegratorPassword.PasswordChar = '*';
            this.txtIntegratorPassword.Size = new System.Drawing.Size(164, 20);
            this.txtIntegratorPassword.TabIndex = 51;
            // 
            // lblIntegratorPassword
            // 
            this.lblIntegratorPassword.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblIntegratorPassword.Location = new System.Drawing.Point(5, 47);
            this.lblIntegratorPassword.Name = "lblIntegratorPassword";
            this.lblIntegratorPassword.Size = new System.Drawing.Size(31, 18);
            this.lblIntegratorPassword.TabIndex = 48;
            this.lblIntegratorPassword.Text = "Şifre";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnSave.Location = new System.Drawing.Point(531, 335);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(64, 33);
            this.btnSave.TabIndex = 27;
            this.btnSave.Text = "Kaydet";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(308, 10);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(62, 20);
            this.btnRefresh.TabIndex = 30;
            this.btnRefresh.Text = "Yenile";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lblAyarlar
            // 
            this.lblAyarlar.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblAyarlar.Location = new System.Drawing.Point(12, 12);
            this.lblAyarlar.Name = "lblAyarlar";
            this.lblAyarlar.Size = new System.Drawing.Size(94, 18);
            this.lblAyarlar.TabIndex = 29;
            this.lblAyarlar.Text = "Var Olan Ayarlar";
            // 
            // ddlSettings
            // 
            this.ddlSettings.Location = new System.Drawing.Point(112, 10);
            this.ddlSettings.Name = "ddlSettings";
            this.ddlSettings.Size = new System.Drawing.Size(190, 20);
            this.ddlSettings.TabIndex = 28;
            this.ddlSettings.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.ddlSettings_SelectedIndexChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnDelete.Location = new System.Drawing.Point(461, 335);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(64, 33);
            this.btnDelete.TabIndex = 31;
            this.btnDelete.Text = "Sil";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnClear.Location = new System.Drawing.Point(391, 335);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(64, 33);
            this.btnClear.TabIndex = 32;
            this.btnClear.Text = "Temizle";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // EArchiveSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 380);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.lblAyarlar);
            this.Controls.Add(this.ddlSettings);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpIntegrator);
            this.Controls.Add(this.grpCompany);
            this.Name = "EArchiveSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "E-Arşiv Ayarları";
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).EndInit();
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpIntegrator)).EndInit();
            this.grpIntegrator.ResumeLayout(false);
            this.grpIntegrator.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorUser)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIntegratorPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblAyarlar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnDelete)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnClear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        #endregion

    }



}
