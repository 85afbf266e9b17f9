/*
 * Windows Forms screen for listing, creating, editing and deleting signature registry records
 * (TBLEIMZAREG) that are stored under the fixed computer name "EMUSTSETTINGS" and keyed by company
 * (SIRKET) and operation (ISLETME_KODU). The constructor binds the company list and the existing
 * records, and enables the integrator group when the SSO client's HasModule(123) returns true.
 * Picking a record in ddlSettings copies its company, operation and integrator values into the
 * inputs. Save and delete validate the selection, run the repository call through
 * CreateBackgroundWorker, then reload the record list and reset the inputs. The integrator
 * password is encrypted with NCipherUtility and AesManaged before saving, and decrypted the same
 * way when a record is shown.
 */
using EFaturaContracts;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace EFaturaSettings
{
    /// <summary>
    /// The state this form relies on is the current selection in its three drop-down lists, plus
    /// the Enabled flag of grpIntegrator, which also decides whether integrator values are required
    /// and stored.
    /// </summary>
    public class EMustSettingsForm : NBaseForm
    {
        private RadGroupBox grpCompany;
        private RadLabel lblCompany;
        private RadLabel lblIsletme;

        private RadLabel lblAyarlar;
        /// <summary>
        /// Bound to TBLEIMZAREG records, shown by their Label; its selection drives both filling
        /// the form and deleting.
        /// </summary>
        private RadDropDownList ddlSettings;
        /// <summary>
        /// Rebound to the selected company's operations every time ddlCompany changes selection.
        /// </summary>
        private RadDropDownList ddlIsletme;
        private RadDropDownList ddlCompany;
        private RadButton btnRefresh;
        private RadButton btnDelete;
        private RadButton btnClear;

        private RadGroupBox grpIntegrator;
        private RadTextBoxControl txtIntegratorVersion;
        private RadLabel lblVersion;
        private RadTextBoxControl txtIntegratorUser;
        private RadLabel lblIntegratorUser;
        private RadTextBoxControl txtIntegratorPassword;
        private RadLabel lblIntegratorPassword;
        private RadButton btnSave;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public EMustSettingsForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            // The result of the module check is applied to grpIntegrator only after the lists are
            // loaded.
            bool ssoActive = NWcfClientConnectBase<ISsoServiceImpl, EFaturaSettings.Sso.SsoClient>.Instance().HasModule(123);
            SignatureSettings.GetEImzaRegList();
            // Companies are bound before the records, so that when
            // ddlSettings_SelectedIndexChanged fires during record binding it has company items to
            // match against.
            LoadCompanies();
            GetEMustSettings();
            grpIntegrator.Enabled = ssoActive;
        }

        /// <summary>
        /// Reads all records and rebinds them sorted by Label; called at startup, by Refresh, and
        /// after every successful save or delete.
        /// </summary>
        private void GetEMustSettings()
        {
            var result = SignatureSettings.GetEMustRegList();
            ddlSettings.DisplayMember = "Label";
            ddlSettings.DataSource = result.OrderBy(t => t.Label); //imzalar listelendiği zaman is hatalı siparilendiği için burada kayıtlar sıralanıyor.
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Null when nothing is selected or when the bound item is not a SIRKETLER30; the same
            // holds for the operation on the next line.
            SIRKETLER30 sirket = ddlCompany.SelectedItem == null ? null : ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            TBLISLETMELER isletme = ddlIsletme.SelectedItem == null ? null : ddlIsletme.SelectedItem.DataBoundItem as TBLISLETMELER;

            // All failed checks are gathered into one message, so the user sees every problem at
            // once; any message cancels the save.
            StringBuilder sbError = new StringBuilder();
            if (sirket == null || isletme == null) sbError.Append(Properties.Resources.CompanyAndOperationShouldBeSelected).Append(Environment.NewLine);
            // User and password are required only while the integrator group is enabled; the
            // version is never checked.
            if (grpIntegrator.Enabled && String.IsNullOrEmpty(txtIntegratorUser.Text)) sbError.Append(Properties.Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
            if (grpIntegrator.Enabled && String.IsNullOrEmpty(txtIntegratorPassword.Text)) sbError.Append(Properties.Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);
            if(sbError.Length > 0)
            {
                RadMessageBox.Show(sbError.ToString(), Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // The first delegate builds and saves the record and turns any exception into an Error
            // result; the second receives that result and updates the UI.
            CreateBackgroundWorker(() =>
            {
                EImzaRepository repoEImza = new EImzaRepository();

                // Always written with COMPUTERNAME "EMUSTSETTINGS" and TEST and SEAL_USAGE false;
                // when the integrator group is disabled, all three integrator columns become empty
                // strings.
                TBLEIMZAREG entities = new TBLEIMZAREG()
                {
                     COMPUTERNAME = "EMUSTSETTINGS",
                    SIRKET = sirket.SIRKET,
                    ISLETME_KODU = isletme.ISLETME_KODU,
                    TEST = false,
                    SEAL_USAGE = false,
                    INTEGRATOR_USER = grpIntegrator.Enabled ? txtIntegratorUser.Text : string.Empty,
                    INTEGRATOR_PASSWORD = grpIntegrator.Enabled ? NCipherUtility.Encrypt<AesManaged>(txtIntegratorPassword.Text) : string.Empty,
                    INTEGRATOR_VERSION = grpIntegrator.Enabled ? txtIntegratorVersion.Text : string.Empty
                };
                // Exceptions are caught here so that the callback can report them; the message
                // carries ex.ToString(), including the stack trace.
                try
                {
                    repoEImza.Save(entities);
                    return new EFaturaContracts.Result.BaseResult()
                    {
                         ResultCode = EFaturaContracts.Result.ResultCodes.Success,
                        ResultMessage = Properties.Resources.SettingsSavedSuccesfully
                    };
                }
                catch (Exception ex)
                {
                    return new EFaturaContracts.Result.BaseResult()
                    {
                         ResultCode = EFaturaContracts.Result.ResultCodes.Error,
                        ResultMessage = ex.ToString()
                    };
                }
            }, response =>
            {
                // On error the inputs are left as they are, so the user can correct them and save
                // again.
                if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                {
                    RadMessageBox.Show(Properties.Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage,
                    Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    // The list is reloaded first, so that the new or changed record appears in
                    // ddlSettings before the inputs are reset.
                    GetEMustSettings();
                    ClearInputs(); //yeni bir kayıt eklenirse nesneler tekrar işlenmiş oluyor. db de 2 aynı kayıt oluyor. sonrasında nesneler temizleniyor.

                    RadMessageBox.Show(Properties.Resources.SettingsSavedSuccesfully,
                    Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                }

            }, Properties.Resources.WaitMsgSavingSettings);
        }

        /// <summary>
        /// Companies are shown by their SIRKET value; both the save handler and the record
        /// selection handler cast each item back to SIRKETLER30.
        /// </summary>
        private void LoadCompanies()
        {
            CompanyRepository repoComp = new CompanyRepository();
            var companies = repoComp.GetSirketler30();

            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = companies;
        }

        /// <summary>
        /// Rebinds the operation list for the newly selected company; it runs both on user
        /// selection and when other code sets Selected on a company item.
        /// </summary>
        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null) return;
            SIRKETLER30 item = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            if (item == null) return;

            CompanyRepository repoComp = new CompanyRepository();
            var isletmeler = repoComp.GetIsletmeler(item.SIRKET);

            ddlIsletme.DisplayMember = "DisplayValue";
            // A null or empty result unbinds the list, so that no stale operation stays selected.
            // For example, a company with no operations leaves ddlIsletme empty, and save then
            // fails with the company-and-operation message.
            ddlIsletme.DataSource = isletmeler != null && isletmeler.Any() ? isletmeler : null;
        }

        /// <summary>
        /// Matches the typed text exactly against the loaded companies; when nothing matches, the
        /// index is -1 and the selection is cleared, so save validation rejects it.
        /// </summary>
        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {

            var text = ddlCompany.Text; //db de load edilmiş şirketleri seçilen firmada bul.
            var index = ddlCompany.DropDownListElement.FindStringExact(text); // text li alanın index değerini al
            ddlCompany.SelectedIndex = index; // indexi şiirketde selected alanla eşleştir

        }

        /// <summary>
        /// Same exact-text matching as for companies: a partial or misspelled name clears the
        /// operation selection.
        /// </summary>
        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            var text = ddlIsletme.Text;
            var index = ddlIsletme.DropDownListElement.FindStringExact(text);
            ddlIsletme.SelectedIndex = index;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetEMustSettings();
        }

        /// <summary>
        /// Copies the selected record into the inputs. The company is selected first because that
        /// selection rebinds ddlIsletme, so the operation lookup below searches that company's
        /// operations.
        /// </summary>
        private void ddlSettings_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlSettings.SelectedItem == null) return;
            TBLEIMZAREG item = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            if (item == null) return;

            // If no company matches the record's SIRKET, the current company selection is left
            // unchanged; the same holds for the operation.
            var imzaSirket = ddlCompany.Items.Where(t => ((SIRKETLER30)t.DataBoundItem).SIRKET.Equals(item.SIRKET));
            if (imzaSirket.Any())
            {
                imzaSirket.First().Selected = true;
            }
            var imzaIsletme = ddlIsletme.Items.Where(t => ((TBLISLETMELER)t.DataBoundItem).ISLETME_KODU.Equals(item.ISLETME_KODU));
            if (imzaIsletme.Any())
            {
                imzaIsletme.First().Selected = true;
            }

            txtIntegratorUser.Text = item.INTEGRATOR_USER;
            // An empty stored password is shown as empty without calling Decrypt; otherwise it is
            // decrypted with the same AES helper that save uses to encrypt.
            txtIntegratorPassword.Text = String.IsNullOrEmpty(item.INTEGRATOR_PASSWORD) ? string.Empty : NCipherUtility.Decrypt<AesManaged>(item.INTEGRATOR_PASSWORD);
            txtIntegratorVersion.Text = item.INTEGRATOR_VERSION;
        }

        /// <summary>
        /// Deletes the record selected in ddlSettings after the user confirms.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                RadMessageBox.Show(Properties.Resources.SettingsShouldBeSelectedToContinue,
                Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // The record's Label is placed into the confirmation text through String.Format.
            var seciliAyarlar = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;

            if (RadMessageBox.Show(String.Format(Properties.Resources.ContinueDeletingSettings, seciliAyarlar.Label),
                Properties.Resources.TitleWarning, MessageBoxButtons.OKCancel,
                RadMessageIcon.Exclamation) == DialogResult.OK)
            {
                CreateBackgroundWorker(() => {
                    try
                    {
                        EImzaRepository repoEImza = new EImzaRepository();
                        // Deletes by the same key that save writes: the fixed computer name,
                        // company and operation.
                        repoEImza.Delete("EMUSTSETTINGS", seciliAyarlar.SIRKET, seciliAyarlar.ISLETME_KODU);

                        return new EFaturaContracts.Result.BaseResult()
                        {
                             ResultCode = EFaturaContracts.Result.ResultCodes.Success,
                            ResultMessage = Properties.Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception ex)
                    {
                        return new EFaturaContracts.Result.BaseResult()
                        {
                             ResultCode = EFaturaContracts.Result.ResultCodes.Error,
                            ResultMessage = ex.ToString()
                        };
                    }
                }, response =>
                {
                    // On failure the selection is kept, so the user can retry the delete.
                    if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                    {
                        RadMessageBox.Show(Properties.Resources.ErrorOnDeletingSettings + Environment.NewLine + response.ResultMessage,
                        Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                    else
                    {
                        GetEMustSettings();
                        ClearInputs(); //Ayar silindi ve tekrar doldurulmuş nesneler temizleniyor.

                        RadMessageBox.Show(Properties.Resources.SettingsDeletedSuccessfully,
                        Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                    }

                }, Properties.Resources.WaitMsgSavingSettings);
            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearInputs();
        }

        /// <summary>
        /// Resets the form to a new-entry state. Selecting the first company rebinds the operations
        /// before the first operation is chosen, so a save right after clearing targets the first
        /// company and its first operation.
        /// </summary>
        private void ClearInputs()
        {
            // Index -1 removes the record selection; the text is then emptied so the list shows no
            // label.
            ddlSettings.SelectedIndex = -1;
            ddlSettings.Text = string.Empty;
            if (ddlCompany.Items.Any())
            {
                ddlCompany.Items.ElementAt(0).Selected = true;
            }
            if (ddlIsletme.Items.Any())
            {
                ddlIsletme.Items.ElementAt(0).Selected = true;
            }
            txtIntegratorPassword.Text = string.Empty;
            txtIntegratorUser.Text = string.Empty;
            txtIntegratorVersion.Text = string.Empty;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes designer components only on explicit disposal; the base form then releases
            // its own resources.
            if(disposing && components != null)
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
            // 
            // 
            // 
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
            // 
            // 
            // 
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
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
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
            this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDelete.Location = new System.Drawing.Point(461, 335);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(64, 33);
            this.btnDelete.TabIndex = 31;
            this.btnDelete.Text = "Sil";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(391, 335);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(64, 33);
            this.btnClear.TabIndex = 32;
            this.btnClear.Text = "Temizle";
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // EMustSettingsForm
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
            this.Name = "EMustSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "E-Müstahsil Ayarları";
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
