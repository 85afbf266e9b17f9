/*
 * Provides a settings form that stores a company and a second selection, computer name, test flag
 * and optional integrator credentials into one TBLEIMZAREG record through EImzaRepository. The
 * constructor binds the company list, turns the integrator group on or off from an SSO client
 * check, and fills the computer name. Picking a company reloads the second dropdown from
 * CompanyRepository. On save, input is validated on the UI thread, then the record is filled and
 * saved inside CreateBackgroundWorker, and the result is shown afterwards. The same _eImzaReg
 * instance is also handed to DetailedBranchSettingsForm, so the branch dialog and the save button
 * work on one shared object.
 */
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace EFaturaSettings
{
    public class NewSettingsForm : NBaseForm
    {
        /// <summary>
        /// Created once per form and reused by every save and by the branch detail dialog, so
        /// values set in that dialog travel with the next save.
        /// </summary>
        private TBLEIMZAREG _eImzaReg;

        private Telerik.WinControls.UI.RadGroupBox grpCompany;
        private Telerik.WinControls.UI.RadCheckBox chkTest;
        private Telerik.WinControls.UI.RadDropDownList ddlIsletme;
        private Telerik.WinControls.UI.RadLabel lblTest;
        private Telerik.WinControls.UI.RadDropDownList ddlCompany;
        private Telerik.WinControls.UI.RadLabel lblIsletme;
        private Telerik.WinControls.UI.RadLabel lblCompany;
        private Telerik.WinControls.UI.RadGroupBox grpIntegrator;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorVersion;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorBranch;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorOldData;
        private Telerik.WinControls.UI.RadLabel lblOldData;
        private Telerik.WinControls.UI.RadLabel radLabel1;
        private Telerik.WinControls.UI.RadLabel lblVersion;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorUser;
        private Telerik.WinControls.UI.RadLabel lblIntegratorUser;
        private Telerik.WinControls.UI.RadTextBoxControl txtIntegratorPassword;
        private Telerik.WinControls.UI.RadLabel lblIntegratorPassword;
        private Telerik.WinControls.UI.RadButton btnSave;
        private Telerik.WinControls.UI.RadCheckBox chkUseLocalComputer;
        private Telerik.WinControls.UI.RadTextBox txtComputerName;
        private Telerik.WinControls.UI.RadLabel lblComputerName;
        private System.Windows.Forms.LinkLabel lnkDetailBranch;
        private System.ComponentModel.IContainer components = null;

        public NewSettingsForm()
        {
            InitializeComponent();
            SignatureSettings.GetEImzaRegList();
            LoadCompanies();
            // When this check is false, the integrator fields are neither validated nor saved;
            // empty strings and a null branch are stored instead.
            this.grpIntegrator.Enabled = Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, EFaturaSettings.Sso.SsoClient>.Instance().HasEfatEIrsLogo();
            SetComputerName();
            _eImzaReg = new TBLEIMZAREG();
        }

        /// <summary>
        /// Always shows the local machine name first; the checkbox that switches to another name is
        /// visible only in a remote session.
        /// </summary>
        private void SetComputerName()
        {
            txtComputerName.Text = Environment.MachineName;
            bool isRemote = EFaturaContracts.Helpers.IsRemoteSession();
            chkUseLocalComputer.Visible = isRemote;
            if (!isRemote) return;
            string remoteComputerName = EFaturaContracts.Helpers.GetComputerName();
            // The checkbox text is set only when the remote name differs from the local one,
            // ignoring case, so that toggling it actually changes the name.
            if (!string.Equals(remoteComputerName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
            {
                chkUseLocalComputer.Text = remoteComputerName;
            }   
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            var sirket = ddlCompany.SelectedItem == null ? null : ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            var isletme = ddlIsletme.SelectedItem == null ? null : ddlIsletme.SelectedItem.DataBoundItem as TBLISLETMELER;

            StringBuilder errorMessage = new StringBuilder();

            // All problems are gathered into one message so the user sees every missing field at
            // once instead of one per click.
            if (sirket == null || isletme == null)
                errorMessage.Append(Properties.Resources.CompanyAndOperationShouldBeSelected).Append(Environment.NewLine);

            if (grpIntegrator.Enabled)
            {
                if (string.IsNullOrEmpty(txtIntegratorUser.Text))
                    errorMessage.Append(Properties.Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);

                if (string.IsNullOrEmpty(txtIntegratorPassword.Text))
                    errorMessage.Append(Properties.Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);

                if (string.IsNullOrEmpty(txtIntegratorVersion.Text))
                    errorMessage.Append(Properties.Resources.IntegratorVersionMustBeSet).Append(Environment.NewLine);

                short branch;
                // An empty branch is allowed and saved as null, but non-empty text must fit a
                // short: "12" passes, while "abc" or "40000" (above 32767) block the save.
                if (!string.IsNullOrEmpty(txtIntegratorBranch.Text) && !short.TryParse(txtIntegratorBranch.Text, out branch))
                    errorMessage.Append(Properties.Resources.BranchNumberIsInvalid).Append(Environment.NewLine);
            }

            if (errorMessage.Length > 0)
            {
                RadMessageBox.Show(errorMessage.ToString(), Properties.Resources.TitleError, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // Gives the conditional at the branch assignment a short? branch, so both sides of
            // that operator share a nullable type.
            short? nullShort = default(short?);
            CreateBackgroundWorker(() =>
            {
                var repo = new EImzaRepository();
                // An empty computer name falls back to the local machine name.
                _eImzaReg.COMPUTERNAME = string.IsNullOrEmpty(txtComputerName.Text) ? Environment.MachineName : txtComputerName.Text;
                _eImzaReg.SIRKET = sirket.SIRKET;
                _eImzaReg.ISLETME_KODU = isletme.ISLETME_KODU;
                _eImzaReg.TEST = chkTest.Checked;

                // This form always stores the flag as false.
                _eImzaReg.SEAL_USAGE = false;

                _eImzaReg.INTEGRATOR_USER = grpIntegrator.Enabled ? txtIntegratorUser.Text : string.Empty;
                // The password is stored only in encrypted form, using AesManaged through
                // NCipherUtility; the plain text is never assigned to the record.
                _eImzaReg.INTEGRATOR_PASSWORD = grpIntegrator.Enabled ? EFaturaContracts.NCipherUtility.Encrypt<System.Security.Cryptography.AesManaged>(txtIntegratorPassword.Text) : string.Empty;
                _eImzaReg.INTEGRATOR_VERSION = grpIntegrator.Enabled ? txtIntegratorVersion.Text : string.Empty;
                // Convert.ToInt16 cannot fail here, because validation above already rejected
                // non-empty text that short.TryParse could not read.
                _eImzaReg.INTEGRATOR_BRANCH = grpIntegrator.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) ? Convert.ToInt16(txtIntegratorBranch.Text) : nullShort;
                _eImzaReg.INTEGRATOR_OLDDATA = grpIntegrator.Enabled ? txtIntegratorOldData.Text : string.Empty;
               
                try
                {
                    repo.Save(_eImzaReg);
                    return new EFaturaContracts.Result.BaseResult() { ResultCode = EFaturaContracts.Result.ResultCodes.Success, ResultMessage = Properties.Resources.SettingsSavedSuccesfully };
                }
                catch (Exception exc)
                {
                    // Save failures do not throw out of the worker; they come back as an Error
                    // result with the full exception text, which the completion handler shows.
                    return new EFaturaContracts.Result.BaseResult() { ResultCode = EFaturaContracts.Result.ResultCodes.Error, ResultMessage = exc.ToString() };
                }
             },
            (response) =>
            {
                if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                {
                    RadMessageBox.Show(Properties.Resources.ErrorOnSavingSettings + Environment.NewLine +
                        response.ResultMessage, Properties.Resources.TitleError, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    // The success text comes from the resource file, not from the result message.
                    RadMessageBox.Show(Properties.Resources.SettingsSavedSuccesfully, Properties.Resources.TitleInfo, System.Windows.Forms.MessageBoxButtons.OK, RadMessageIcon.Info);
                }
            },
            Properties.Resources.WaitMsgSavingSettings);
            
        }

        private void LoadCompanies()
        {
            var repo = new CompanyRepository();
            var companies = repo.GetSirketler30();
            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = companies;
        }

        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null)
                return;

            SIRKETLER30 selectedSirket = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;

            if (selectedSirket == null)
                return;

            var repo = new CompanyRepository();

            var isletmeler = repo.GetIsletmeler(selectedSirket.SIRKET);

            ddlIsletme.DisplayMember = "DisplayValue";
            // An empty or null result binds null, which leaves the second dropdown with nothing to
            // pick and makes the save validation report a missing selection.
            ddlIsletme.DataSource = isletmeler != null && isletmeler.Any() ? isletmeler : null;
        }

        /// <summary>
        /// Ties the selection to typed text: text matching an item exactly selects it, and any
        /// other text sets the index returned by FindStringExact, so a save only goes ahead with a
        /// selected item.
        /// </summary>
        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {
            var text = ddlCompany.Text;
            var index = ddlCompany.DropDownListElement.FindStringExact(text);
            ddlCompany.SelectedIndex = index;
        }

        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            var text = ddlIsletme.Text;
            var index = ddlIsletme.DropDownListElement.FindStringExact(text);
            ddlIsletme.SelectedIndex = index;
        }

        /// <summary>
        /// Checked uses the name held in the checkbox text, unchecked goes back to the local name;
        /// the textbox is disabled, so only this handler and SetComputerName change it.
        /// </summary>
        private void chkUseLocalComputer_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            txtComputerName.Text = chkUseLocalComputer.Checked ? chkUseLocalComputer.Text : System.Environment.MachineName;
        }

        /// <summary>
        /// The dialog gets the shared _eImzaReg instance, not a copy made here, and it is disposed
        /// as soon as it closes.
        /// </summary>
        private void lnkDetailBranch_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            using(var frm = new DetailedBranchSettingsForm(_eImzaReg)
            {
                StartPosition = System.Windows.Forms.FormStartPosition.CenterParent
            })
            {
                frm.ShowDialog(this);
            }
            
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout; the test checkbox starts checked, the computer name box starts
        /// disabled, and the password box masks input with '*'.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpCompany = new Telerik.WinControls.UI.RadGroupBox();
            this.chkUseLocalComputer = new Telerik.WinControls.UI.RadCheckBox();
            this.txtComputerName = new Telerik.WinControls.UI.RadTextBox();
            this.lblComputerName = new Telerik.WinControls.UI.RadLabel();
            this.chkTest = new Telerik.WinControls.UI.RadCheckBox();
            this.ddlIsletme = new Telerik.WinControls.UI.RadDropDownList();
            this.lblTest = new Telerik.WinControls.UI.RadLabel();
            this.ddlCompany = new Telerik.WinControls.UI.RadDropDownList();
            this.lblIsletme = new Telerik.WinControls.UI.RadLabel();
            this.lblCompany = new Telerik.WinControls.UI.RadLabel();
            this.grpIntegrator = new Telerik.WinControls.UI.RadGroupBox();
            this.lnkDetailBranch = new System.Windows.Forms.LinkLabel();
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
            this.btnSave = new Telerik.WinControls.UI.RadButton();
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).BeginInit();
            this.grpCompany.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseLocalComputer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblComputerName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpIntegrator)).BeginInit();
            this.grpIntegrator.SuspendLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // grpCompany
            // 
            this.grpCompany.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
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
            this.grpCompany.Location = new System.Drawing.Point(10, 12);
            this.grpCompany.Name = "grpCompany";
            this.grpCompany.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.grpCompany.Size = new System.Drawing.Size(585, 140);
            this.grpCompany.TabIndex = 24;
            this.grpCompany.Text = "Şirket Bilgileri";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.grpCompany.GetChildAt(0).GetChildAt(0).GetChildAt(1))).ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            ((Telerik.WinControls.UI.GroupBoxHeader)(this.grpCompany.GetChildAt(0).GetChildAt(1))).Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // chkUseLocalComputer
            // 
            this.chkUseLocalComputer.Location = new System.Drawing.Point(212, 99);
            this.chkUseLocalComputer.Name = "chkUseLocalComputer";
            this.chkUseLocalComputer.Size = new System.Drawing.Size(15, 15);
            this.chkUseLocalComputer.TabIndex = 25;
            this.chkUseLocalComputer.ToggleStateChanged += new Telerik.WinControls.UI.StateChangedEventHandler(this.chkUseLocalComputer_ToggleStateChanged);
            // 
            // txtComputerName
            // 
            this.txtComputerName.Enabled = false;
            this.txtComputerName.Location = new System.Drawing.Point(106, 97);
            this.txtComputerName.Name = "txtComputerName";
            this.txtComputerName.Size = new System.Drawing.Size(100, 20);
            this.txtComputerName.TabIndex = 24;
            this.txtComputerName.TabStop = false;
            // 
            // lblComputerName
            // 
            this.lblComputerName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblComputerName.Location = new System.Drawing.Point(5, 99);
            this.lblComputerName.Name = "lblComputerName";
            this.lblComputerName.Size = new System.Drawing.Size(79, 18);
            this.lblComputerName.TabIndex = 23;
            this.lblComputerName.Text = "Bilgisayar Adı";
            // 
            // chkTest
            // 
            this.chkTest.Location = new System.Drawing.Point(106, 75);
            this.chkTest.Name = "chkTest";
            this.chkTest.Size = new System.Drawing.Size(15, 15);
            this.chkTest.TabIndex = 20;
            this.chkTest.ToggleState = Telerik.WinControls.Enumerations.ToggleState.On;
            // 
            // ddlIsletme
            // 
            this.ddlIsletme.Location = new System.Drawing.Point(106, 49);
            this.ddlIsletme.Name = "ddlIsletme";
            this.ddlIsletme.Size = new System.Drawing.Size(164, 20);
            this.ddlIsletme.TabIndex = 7;
            // 
            // lblTest
            // 
            this.lblTest.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblTest.Location = new System.Drawing.Point(5, 75);
            this.lblTest.Name = "lblTest";
            this.lblTest.Size = new System.Drawing.Size(82, 18);
            this.lblTest.TabIndex = 19;
            this.lblTest.Text = "Test Kullanımı";
            // 
            // ddlCompany
            // 
            this.ddlCompany.Location = new System.Drawing.Point(106, 21);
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
            this.grpIntegrator.Controls.Add(this.lnkDetailBranch);
            this.grpIntegrator.Controls.Add(this.txtIntegratorVersion);
            this.grpIntegrator.Controls.Add(this.txtIntegratorBranch);
            this.grpIntegrator.Controls.Add(this.txtIntegratorOldData);
            this.grpIntegrator.Controls.Add(this.lblOldData);
            this.grpIntegrator.Controls.Add(this.radLabel1);
            this.grpIntegrator.Controls.Add(this.lblVersion);
            this.grpIntegrator.Controls.Add(this.txtIntegratorUser);
            this.grpIntegrator.Controls.Add(this.lblIntegratorUser);
            this.grpIntegrator.Controls.Add(this.txtIntegratorPassword);
            this.grpIntegrator.Controls.Add(this.lblIntegratorPassword);
            this.grpIntegrator.HeaderText = "Entegratör Bilgileri";
            this.grpIntegrator.Location = new System.Drawing.Point(10, 158);
            this.grpIntegrator.Name = "grpIntegrator";
            this.grpIntegrator.RootElement.Padding = new System.Windows.Forms.Padding(2, 18, 2, 2);
            this.grpIntegrator.Size = new System.Drawing.Size(585, 171);
            this.grpIntegrator.TabIndex = 26;
            this.grpIntegrator.Text = "Entegratör Bilgileri";
            ((Telerik.WinControls.Primitives.BorderPrimitive)(this.grpIntegrator.GetChildAt(0).GetChildAt(0).GetChildAt(1))).ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            ((Telerik.WinControls.UI.GroupBoxHeader)(this.grpIntegrator.GetChildAt(0).GetChildAt(1))).Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            // 
            // lnkDetailBranch
            // 
            this.lnkDetailBranch.AutoSize = true;
            this.lnkDetailBranch.Location = new System.Drawing.Point(238, 22);
            this.lnkDetailBranch.Name = "lnkDetailBranch";
            this.lnkDetailBranch.Size = new System.Drawing.Size(139, 13);
            this.lnkDetailBranch.TabIndex = 58;
            this.lnkDetailBranch.TabStop = true;
            this.lnkDetailBranch.Text = "Şube Bazında Detaylandır";
            this.lnkDetailBranch.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkDetailBranch_LinkClicked);
            // 
            // txtIntegratorVersion
            // 
            this.txtIntegratorVersion.Location = new System.Drawing.Point(106, 71);
            this.txtIntegratorVersion.Name = "txtIntegratorVersion";
            this.txtIntegratorVersion.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorVersion.TabIndex = 53;
            // 
            // txtIntegratorBranch
            // 
            this.txtIntegratorBranch.Location = new System.Drawing.Point(106, 97);
            this.txtIntegratorBranch.Name = "txtIntegratorBranch";
            this.txtIntegratorBranch.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorBranch.TabIndex = 55;
            // 
            // txtIntegratorOldData
            // 
            this.txtIntegratorOldData.Location = new System.Drawing.Point(106, 123);
            this.txtIntegratorOldData.Name = "txtIntegratorOldData";
            this.txtIntegratorOldData.Size = new System.Drawing.Size(100, 20);
            this.txtIntegratorOldData.TabIndex = 57;
            // 
            // lblOldData
            // 
            this.lblOldData.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblOldData.Location = new System.Drawing.Point(5, 125);
            this.lblOldData.Name = "lblOldData";
            this.lblOldData.Size = new System.Drawing.Size(95, 18);
            this.lblOldData.TabIndex = 56;
            this.lblOldData.Text = "Önceki Yıl Datası";
            // 
            // radLabel1
            // 
            this.radLabel1.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Bold);
            this.radLabel1.Location = new System.Drawing.Point(5, 99);
            this.radLabel1.Name = "radLabel1";
            this.radLabel1.Size = new System.Drawing.Size(33, 18);
            this.radLabel1.TabIndex = 54;
            this.radLabel1.Text = "Şube";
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
            this.txtIntegratorUser.Size = new System.Drawing.Size(100, 20);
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
            this.txtIntegratorPassword.Size = new System.Drawing.Size(100, 20);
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
            // NewSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(607, 380);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.grpIntegrator);
            this.Controls.Add(this.grpCompany);
            this.Name = "NewSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Sertifikasız Ayar Tanımlama";
            ((System.ComponentModel.ISupportInitialize)(this.grpCompany)).EndInit();
            this.grpCompany.ResumeLayout(false);
            this.grpCompany.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkUseLocalComputer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblComputerName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ddlCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblIsletme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lblCompany)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grpIntegrator)).EndInit();
            this.grpIntegrator.ResumeLayout(false);
            this.grpIntegrator.PerformLayout();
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
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
