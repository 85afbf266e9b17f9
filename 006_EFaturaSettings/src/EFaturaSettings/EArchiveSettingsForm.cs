/*
 * A settings screen for e-archive integrator records: the user picks a company and an isletme,
 * enters integrator user, password and version, and saves or deletes a TBLEIMZAREG record whose
 * COMPUTERNAME is the fixed value "EARCHIVESETTINGS". The ddlSettings list shows the stored
 * records, and choosing one copies its values back into the inputs. Save and delete pass
 * CreateBackgroundWorker two delegates: one does the repository work and returns a BaseResult, and
 * the other reads that result. On success the list is reloaded and the inputs are cleared. The
 * password is stored encrypted with NCipherUtility over AesManaged and decrypted the same way when
 * a record is shown.
 */
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls;

namespace EFaturaSettings
{
    public partial class EArchiveSettingsForm : NBaseForm
    {
        public EArchiveSettingsForm()
        {
            InitializeComponent();

            // The integrator group is usable if the SSO service reports either of the two
            // integrator modules; otherwise it stays disabled.
            bool eIntegratorModuleExists = NWcfClientConnectBase<ISsoServiceImpl, EFaturaSettings.Sso.SsoClient>
                .Instance().HasModule(EFaturaContracts.Utility.NModules.EFaturaEIntegrator) ||
                NWcfClientConnectBase<ISsoServiceImpl, EFaturaSettings.Sso.SsoClient>
                .Instance().HasModule(EFaturaContracts.Utility.NModules.EInvoiceEIntegrator);

            SignatureSettings.GetEImzaRegList();
            LoadCompanies();
            // Loads the existing records only after companies are bound, so a later selection can
            // be matched against the company items.
            GetEArchiveSettings();
            // grpIntegrator.Enabled decides two things later: whether credentials are required on
            // save and whether they are written or replaced with empty strings.
            grpIntegrator.Enabled = eIntegratorModuleExists;
        }

        /// <summary>
        /// Rebinds ddlSettings to the records sorted by Label. It runs at startup, on Refresh, and
        /// after every successful save or delete, so the list reflects the stored state.
        /// </summary>
        private void GetEArchiveSettings()
        {
            var eArchiveRegList = SignatureSettings.GetEArchiveRegList();

            ddlSettings.DisplayMember = "Label";
            ddlSettings.DataSource = eArchiveRegList.OrderBy(t => t.Label);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The `as` casts yield null when nothing is selected or the bound item has another
            // type, and validation below treats both cases as missing.
            var selectedCompany = ddlCompany.SelectedItem == null ? null : ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            var selectedIsletme = ddlIsletme.SelectedItem == null ? null : ddlIsletme.SelectedItem.DataBoundItem as TBLISLETMELER;

            // All validation messages are collected first, so the user sees every problem in one
            // error box.
            var stbError = new StringBuilder();

            if (selectedCompany == null || selectedIsletme == null)
                stbError.Append(Properties.Resources.CompanyAndOperationShouldBeSelected).Append(Environment.NewLine);
            if (grpIntegrator.Enabled && String.IsNullOrEmpty(txtIntegratorUser.Text))
                stbError.Append(Properties.Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
            if (grpIntegrator.Enabled && String.IsNullOrEmpty(txtIntegratorPassword.Text))
                stbError.Append(Properties.Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);

            if (stbError.Length > 0)
            {
                RadMessageBox.Show(stbError.ToString(), Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // selectedCompany and selectedIsletme are captured here; the validation above has
            // already returned if either is null.
            CreateBackgroundWorker(() =>
                {
                    EImzaRepository eImzaRepo = new EImzaRepository();
                    // COMPUTERNAME must match the literal that btnDelete_Click passes to Delete,
                    // or saved records could not be removed by company and isletme code.
                    TBLEIMZAREG eImzaRecord = new TBLEIMZAREG
                    {
                        COMPUTERNAME = "EARCHIVESETTINGS",
                        SIRKET = selectedCompany.SIRKET,
                        ISLETME_KODU = selectedIsletme.ISLETME_KODU,
                        TEST = false,
                        SEAL_USAGE = false,
                        INTEGRATOR_USER = grpIntegrator.Enabled ? txtIntegratorUser.Text : String.Empty,
                        INTEGRATOR_PASSWORD = grpIntegrator.Enabled ? NCipherUtility.Encrypt<AesManaged>(txtIntegratorPassword.Text) : String.Empty,
                        INTEGRATOR_VERSION = grpIntegrator.Enabled ? txtIntegratorVersion.Text : String.Empty
                    };

                    // Exceptions become an Error result carrying ex.ToString(), so the response
                    // delegate can show the full details.
                    try
                    {
                        eImzaRepo.Save(eImzaRecord);
                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Success,
                            ResultMessage = Properties.Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception ex)
                    {
                        return new BaseResult()
                        {
                            ResultCode = ResultCodes.Error,
                            ResultMessage = ex.ToString()

                        };
                    }
                },
                (response) =>
                {
                    // On failure the list and inputs are left as they were, so the user can
                    // correct them and retry.
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        RadMessageBox.Show(Properties.Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage,
                            Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                        return;
                    }

                    // The list is reloaded before the inputs are cleared, so the new record
                    // appears and no stale selection remains.
                    GetEArchiveSettings();
                    ClearInputs();

                    RadMessageBox.Show(Properties.Resources.SettingsSavedSuccesfully,
                            Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);

                },
                    Properties.Resources.WaitMsgSavingSettings);
        }

        /// <summary>
        /// Binds every company returned by the repository, shown by its SIRKET value. The isletme
        /// list is filled separately when the company selection changes.
        /// </summary>
        private void LoadCompanies()
        {
            CompanyRepository companyRepo = new CompanyRepository();

            List<SIRKETLER30> companies = companyRepo.GetSirketler30();

            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = companies;
        }

        /// <summary>
        /// Rebinds ddlIsletme to the isletmes of the newly selected company. An empty or null
        /// result binds null, which leaves no isletme to choose, so a save then fails validation.
        /// </summary>
        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null) return;

            var selectedCompany = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            if (selectedCompany == null) return;

            CompanyRepository companyRepo = new CompanyRepository();

            List<TBLISLETMELER> isletmeler = companyRepo.GetIsletmeler(selectedCompany.SIRKET);

            ddlIsletme.DisplayMember = "DisplayValue";
            ddlIsletme.DataSource = isletmeler != null && isletmeler.Any() ? isletmeler : null;
        }

        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {
            string text = ddlCompany.Text;
            // FindStringExact returns -1 when no item text matches, and assigning -1 clears the
            // selection.
            int selected = ddlCompany.DropDownListElement.FindStringExact(text);
            ddlCompany.SelectedIndex = selected;
        }

        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            string text = ddlIsletme.Text;
            int selected = ddlIsletme.DropDownListElement.FindStringExact(text);
            ddlIsletme.SelectedIndex = selected;
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetEArchiveSettings();
        }

        /// <summary>
        /// Copies the chosen record into the inputs. The company is matched first so its
        /// SelectedIndexChanged handler can rebind ddlIsletme before the isletme code is searched.
        /// Otherwise the search would run against the previous company's list.
        /// </summary>
        private void ddlSettings_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlSettings.SelectedItem == null) return;

            var selectedItem = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            if (selectedItem == null) return;

            // Matching compares SIRKET values, not item positions. If no company matches, the
            // current selection stays.
            var selectedCompanyItem = ddlCompany.Items.Where(t => (t.DataBoundItem as SIRKETLER30).SIRKET.Equals(selectedItem.SIRKET));
            if (selectedCompanyItem.Any())
            {
                selectedCompanyItem.First().Selected = true;
            }

            var selectedIsletmeItem = ddlIsletme.Items.Where(t => (t.DataBoundItem as TBLISLETMELER).ISLETME_KODU.Equals(selectedItem.ISLETME_KODU));
            if (selectedIsletmeItem.Any())
            {
                selectedIsletmeItem.First().Selected = true;
            }
            txtIntegratorUser.Text = selectedItem.INTEGRATOR_USER;
            // An empty stored password is shown as empty instead of being passed to Decrypt.
            txtIntegratorPassword.Text = String.IsNullOrEmpty(selectedItem.INTEGRATOR_PASSWORD) ? String.Empty : NCipherUtility.Decrypt<AesManaged>(selectedItem.INTEGRATOR_PASSWORD);
            txtIntegratorVersion.Text = selectedItem.INTEGRATOR_VERSION;
        }

        /// <summary>
        /// Asks for confirmation, then deletes the record identified by the fixed COMPUTERNAME plus
        /// the selected record's company and isletme code. These are the same three values a save
        /// writes.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                RadMessageBox.Show(Properties.Resources.SettingsShouldBeSelectedToContinue, Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            var selectedItem = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;

            // The confirmation text is built from the record's Label, the same text shown in
            // ddlSettings.
            if (RadMessageBox.Show(String.Format(Properties.Resources.ContinueDeletingSettings, selectedItem.Label),
                                    Properties.Resources.TitleWarning, MessageBoxButtons.OKCancel, RadMessageIcon.Exclamation)
                == System.Windows.Forms.DialogResult.OK)
            {
                CreateBackgroundWorker(() =>
                {
                    try
                    {
                        EImzaRepository eImzaRepo = new EImzaRepository();
                        // The key comes from the selected record, not from the company and isletme
                        // dropdowns, which the user may have changed since selecting it.
                        eImzaRepo.Delete("EARCHIVESETTINGS", selectedItem.SIRKET, selectedItem.ISLETME_KODU);

                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Success,
                            ResultMessage = Properties.Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception ex)
                    {
                        return new BaseResult()
                        {
                            ResultCode = ResultCodes.Error,
                            ResultMessage = ex.ToString()

                        };
                    }
                },
                (response) =>
                {
                    // On failure the record stays selected and the list is not reloaded.
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        RadMessageBox.Show(Properties.Resources.ErrorOnDeletingSettings + Environment.NewLine + response.ResultMessage,
                            Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                        return;
                    }

                    GetEArchiveSettings();
                    ClearInputs();

                    RadMessageBox.Show(Properties.Resources.SettingsDeletedSuccessfully,
                            Properties.Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);

                },
                    Properties.Resources.WaitMsgSavingSettings);

            }
        }

        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearInputs();
        }

        /// <summary>
        /// Resets the form to a blank entry state: no record is selected, the first company and
        /// first isletme are chosen when the lists have items, and all three text boxes are
        /// emptied.
        /// </summary>
        private void ClearInputs()
        {
            ddlSettings.SelectedIndex = -1;
            // The text is cleared as well as the index, so no label is left showing in the
            // dropdown.
            ddlSettings.Text = String.Empty;

            // The Any checks guard against an empty list, where ElementAt(0) would throw.
            if (ddlCompany.Items.Any())
            {
                ddlCompany.Items.ElementAt(0).Selected = true;
            }

            if (ddlIsletme.Items.Any())
            {
                ddlIsletme.Items.ElementAt(0).Selected = true;
            }
            txtIntegratorPassword.Text = String.Empty;
            txtIntegratorUser.Text = String.Empty;
            txtIntegratorVersion.Text = String.Empty;
        }
    }
}
