/*
 * Lets the user copy an existing signature registration record onto another company and business
 * unit. The constructor stores the source record and, when registry info exists, fills the company
 * list without the source's own company. Picking a company loads its business units into the
 * second list, and typing an exact item name in either list selects that item. Copy builds a new
 * record from the chosen pair plus the source's remaining values, saves it, and closes the dialog
 * with OK on success.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Telerik.WinControls;

namespace EFaturaSettings
{
    public partial class CopySettingsDialog : NBaseForm
    {
        /// <summary>
        /// Source record whose values are copied; it is set once in the constructor and read by
        /// LoadCompanies and btnCopy_Click.
        /// </summary>
        readonly TBLEIMZAREG _existingSettings;
        public CopySettingsDialog(TBLEIMZAREG existingSettings)
        {
            InitializeComponent();

            _existingSettings = existingSettings;
            var registryInfo = NRegistry.GetTemelsetInfo().RegistryInfo;

            // Without registry info the company list is never filled, so both lists stay empty and
            // Copy only shows the selection error.
            if (registryInfo == null)
                return;

            LoadCompanies();
        }

        void LoadCompanies()
        {
            // Label is split on underscores with empty parts dropped, so "A__B" gives ["A","B"];
            // an empty or underscore-only label leaves no element and labelParts[0] throws.
            var labelParts = _existingSettings.Label.Split("_".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            var data = new CompanyRepository();
            // Drops the company equal to the first label part, so the record cannot be copied onto
            // its own company; the filter runs when the list binds to the sequence.
            var companies = data.GetSirketler30().Where(t => !t.SIRKET.Equals(labelParts[0]));
            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = companies;
        }

        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            // The event can fire with no selection or with an item not bound to a SIRKETLER30, and
            // either case leaves the business-unit list as it was.
            if (ddlCompany.SelectedItem == null)
                return;

            var selectedCompany = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            if (selectedCompany == null)
                return;

            var data = new CompanyRepository();
            var isletmeler = data.GetIsletmeler(selectedCompany.SIRKET);
            ddlIsletme.DisplayMember = "DisplayValue";
            ddlIsletme.DataSource = isletmeler;
        }

        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {
            var searchStr = ddlCompany.Text;
            // Only an exact text match selects an item, and a changed index raises
            // SelectedIndexChanged, which reloads the business units; partial text leaves the
            // selection as it is.
            var txtIndex = ddlCompany.DropDownListElement.FindStringExact(searchStr);
            if (txtIndex >= 0)
            {
                ddlCompany.SelectedIndex = txtIndex;
            }
        }

        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            var searchStr = ddlIsletme.Text;
            var txtIndex = ddlIsletme.DropDownListElement.FindStringExact(searchStr);
            if (txtIndex >= 0)
            {
                ddlIsletme.SelectedIndex = txtIndex;
            }
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a form shown modally and reports Cancel to the caller.
            DialogResult = DialogResult.Cancel;
        }

        void btnCopy_Click(object sender, EventArgs e)
        {
            var selectedCompany = ddlCompany.SelectedItem?.DataBoundItem as SIRKETLER30;
            var selectedIsletme = ddlIsletme.SelectedItem?.DataBoundItem as TBLISLETMELER;

            // Both selections are needed because the new record takes SIRKET from the company and
            // ISLETME_KODU from the business unit.
            if (selectedCompany == null || selectedIsletme == null)
            {
                RadMessageBox.Show(Properties.Resources.CompanyAndOperationShouldBeSelected, Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            CreateBackgroundWorker(() =>
            {
                var data = new EImzaRepository();
                // Only SIRKET and ISLETME_KODU come from the selections; every other field set
                // here is taken from the source record, and Label is left unset.
                var imzaReg = new TBLEIMZAREG
                {
                    COMPUTERNAME = _existingSettings.COMPUTERNAME,
                    SIRKET = selectedCompany.SIRKET,
                    ISLETME_KODU = selectedIsletme.ISLETME_KODU,
                    CERTIFICATE_HANDLE = _existingSettings.CERTIFICATE_HANDLE,
                    SEAL_LIBRARY = _existingSettings.SEAL_LIBRARY,
                    SEAL_PASSWORD = _existingSettings.SEAL_PASSWORD,
                    PRIVATEKEY_HANDLE = _existingSettings.PRIVATEKEY_HANDLE,
                    PUBLICKEY_HANDLE = _existingSettings.PUBLICKEY_HANDLE,
                    SLOTID = _existingSettings.SLOTID,
                    TEST = _existingSettings.TEST,
                    SEAL_USAGE = _existingSettings.SEAL_USAGE,
                    INTEGRATOR_USER = _existingSettings.INTEGRATOR_USER,
                    INTEGRATOR_PASSWORD = _existingSettings.INTEGRATOR_PASSWORD,
                    INTEGRATOR_VERSION = _existingSettings.INTEGRATOR_VERSION,
                    INTEGRATOR_BRANCH = _existingSettings.INTEGRATOR_BRANCH,
                };
                try
                {
                    data.Save(imzaReg);
                    return new BaseResult { ResultCode = ResultCodes.Success, ResultMessage = Properties.Resources.SettingsSavedSuccesfully };
                }
                catch (Exception exc)
                {
                    // A failure becomes an Error result carrying the full exception text, which
                    // the second callback shows under the save-error message.
                    return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = exc.ToString() };
                }
            }, response =>
            {
                // Any result code other than Error counts as success; on error the dialog stays
                // open so another pair can be tried.
                if (response.ResultCode == ResultCodes.Error)
                {
                    RadMessageBox.Show($"{Properties.Resources.ErrorOnSavingSettings}{Environment.NewLine}{response.ResultMessage}", Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    RadMessageBox.Show(Properties.Resources.SettingsSavedSuccesfully, Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                    DialogResult = DialogResult.OK;
                }
            }, Properties.Resources.WaitMsgSavingSettings);
        }
    }
}
