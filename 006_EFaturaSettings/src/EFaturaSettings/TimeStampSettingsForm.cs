/*
 * Manages timestamp server credentials, kept as e-signature registry rows that apply either to all
 * businesses (ISLETME_KODU -1) or to one company and business. The constructor fills the company
 * list and then the grid; clicking a grid row copies that row into the inputs through EditItem.
 * Save and Delete check the inputs, do the repository work through CreateBackgroundWorker, and on
 * success clear the inputs and reload the grid. Business lists are cached per company in
 * _isletmeDictionary, which both the grid's business-name column and the business dropdown use.
 * Passwords are stored encrypted with NCipherUtility over AesManaged and decrypted when a row is
 * loaded into the inputs.
 */
using EFaturaContracts;
using EFaturaContracts.Result;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;
using EFaturaSettings.Properties;

namespace EFaturaSettings
{
    public partial class TimeStampSettingsForm : NBaseForm
    {
        #region Private Fields

        /// <summary>
        /// Set from a row's composite Id (for example "A|3") in EditItem and reset to empty by
        /// ClearInputs.
        /// </summary>
        private string _timeStampId;
        /// <summary>
        /// Filled lazily by GetEntities, keyed by company code; a null result from the repository
        /// is stored as null and is not queried again.
        /// </summary>
        private Dictionary<string, List<TBLISLETMELER>> _isletmeDictionary = new Dictionary<string, List<TBLISLETMELER>>();

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Delete and Clear stay disabled until a grid row is clicked. SignatureSettings is
        /// initialized before LoadSettings reads from it. LoadCompanies must run before chkCommon
        /// is checked, because the toggle handler selects index 0 of the company list.
        /// </summary>
        public TimeStampSettingsForm()
        {
            InitializeComponent();
            btnDelete.Enabled = false;
            btnClear.Enabled = false;
            SignatureSettings.Initialize();
            LoadCompanies();
            LoadSettings();
            chkCommon.Checked = true;
            grdTimeStamp.CellClick += grdTimeStamp_CellClick;
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Maps each stored entity to a grid row; a null result gives an empty grid. A business
        /// code of -1 marks a common setting and shows "Evet", any other code shows "Hayır".
        /// ServiceUrl is read from INTEGRATOR_VERSION, the column btnSave_Click writes the server
        /// address to. Id joins company and code, so company "A" with code 3 gives "A|3".
        /// </summary>
        private void LoadSettings()
        {
            var timeStampEntities = SignatureSettings.GetAllTimeStampSettings();
            var converted = timeStampEntities == null ? new List<TimeStampDisplay>()
                : timeStampEntities.Select(t => new TimeStampDisplay
                {
                    Isletme = t.ISLETME_KODU,
                    Sirket = t.SIRKET,
                    IsletmelerdeOrtak = t.ISLETME_KODU == -1 ? "Evet" : "Hayır",
                    IsletmeAdi = GetStringIsletmeAdi(t.SIRKET, t.ISLETME_KODU),
                    User = t.INTEGRATOR_USER,
                    Password = t.INTEGRATOR_PASSWORD,
                    ServiceUrl = t.INTEGRATOR_VERSION,
                    Id = string.Format("{0}|{1}", t.SIRKET, t.ISLETME_KODU)
                }).ToList();
            grdTimeStamp.DataSource = converted;
        }

        /// <summary>
        /// Common settings (-1) get an empty name. Otherwise, code 3 named "Merkez" gives
        /// "3-Merkez", and a code missing from the company's list gives "3-". The first call for a
        /// company may hit the repository through GetEntities.
        /// </summary>
        private string GetStringIsletmeAdi(string sirket, short isletmeKodu)
        {
            if (isletmeKodu == -1)
                return string.Empty;

            var entities = GetEntities(sirket) ?? new List<TBLISLETMELER>();
            var isletmeAdi = entities.Where(s => s.ISLETME_KODU == isletmeKodu).DefaultIfEmpty(new TBLISLETMELER { ADI = string.Empty }).First().ADI;
            return string.Format("{0}-{1}", isletmeKodu, isletmeAdi);
        }

        /// <summary>
        /// The first call for a company queries CompanyRepository and caches the result; later
        /// calls return the cached list, even when it is null.
        /// </summary>
        private List<TBLISLETMELER> GetEntities(string sirket)
        {
            if (!_isletmeDictionary.ContainsKey(sirket))
            {
                CompanyRepository repository = new CompanyRepository();
                var entities = repository.GetIsletmeler(sirket);
                _isletmeDictionary.Add(sirket, entities);
                return entities;
            }
            else
            {
                return _isletmeDictionary[sirket];
            }
        }

        /// <summary>
        /// Header and other non-data rows have negative indexes and are ignored, as are rows not
        /// bound to a TimeStampDisplay. Delete and Clear are enabled after EditItem because
        /// EditItem's ClearInputs disables them.
        /// </summary>
        private void grdTimeStamp_CellClick(object sender, GridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            var row = grdTimeStamp.Rows[e.RowIndex];
            var item = row.DataBoundItem as TimeStampDisplay;

            if (item == null)
                return;

            EditItem(item);
            btnDelete.Enabled = true;
            btnClear.Enabled = true;
        }

        /// <summary>
        /// ClearInputs runs first, so fields and selections left over from an earlier row do not
        /// stay behind.
        /// </summary>
        private void EditItem(TimeStampDisplay dto)
        {
            ClearInputs();
            _timeStampId = dto.Id;
            txtServerAddress.Text = dto.ServiceUrl;
            txtUser.Text = dto.User;
            // The stored password is decrypted for display; an empty stored value stays empty.
            txtPasword.Text = string.IsNullOrEmpty(dto.Password) ? string.Empty : EFaturaContracts.NCipherUtility.Decrypt<AesManaged>(dto.Password);

            // Setting the checkbox fires chkCommon_ToggleStateChanged, which enables or disables
            // the dropdowns.
            chkCommon.Checked = dto.Isletme == -1;
            if (chkCommon.Checked) return;

            if (string.IsNullOrEmpty(dto.Sirket))
                return;
            // Matches the company by its SIRKET code among the dropdown items; when there is no
            // match, both dropdowns keep their defaults.
            var company = ddlCompany.Items.Where(t => ((SIRKETLER30)t.DataBoundItem).SIRKET.Equals(dto.Sirket));
            if (!company.Any())
                return;

            // Selecting the company fires ddlCompany_SelectedIndexChanged, which rebinds
            // ddlIsletme to that company's businesses. The business lookup below must therefore
            // come after this line.
            company.First().Selected = true;
            if (dto.Isletme == -1)
                return;
            // If the business code is not in the rebound list, the business dropdown keeps its
            // first item.
            var isletme = ddlIsletme.Items.Where(t => ((TBLISLETMELER)t.DataBoundItem).ISLETME_KODU == dto.Isletme);
            if (isletme.Any())
            {
                isletme.First().Selected = true;
            }
        }

        /// <summary>
        /// Returns the form to common mode with the first company item selected; checking chkCommon
        /// also disables both dropdowns through its handler.
        /// </summary>
        private void ClearInputs()
        {
            _timeStampId = string.Empty;
            txtServerAddress.Text = string.Empty;
            txtUser.Text = string.Empty;
            txtPasword.Text = string.Empty;
            chkCommon.Checked = true;
            ddlCompany.SelectedIndex = 0;
            btnDelete.Enabled = false;
            btnClear.Enabled = false;
        }

        /// <summary>
        /// A placeholder with SIRKETYILI -1 is put at index 0 to mean "nothing selected". Both
        /// ddlCompany_SelectedIndexChanged and btnSave_Click recognise it. When the repository
        /// returns null, no placeholder is added and the list is bound to null.
        /// </summary>
        private void LoadCompanies()
        {
            var repository = new CompanyRepository();
            var companies = repository.GetSirketler30();
            if (companies != null)
            {
                companies.Insert(0, new SIRKETLER30() { SIRKET = "Seçiniz...", SIRKETYILI = -1 });
            }
            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = companies;
        }

        /// <summary>
        /// For the placeholder company, the business list gets a single placeholder with code -1.
        /// That keeps an item 0 for chkCommon_ToggleStateChanged, and validation rejects it. For a
        /// real company the cached list is used, and an empty or null list unbinds the dropdown.
        /// </summary>
        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null)
                return;
            var company = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;

            if (company == null)
                return;

            if (company.SIRKETYILI == -1)
            {
                ddlIsletme.DisplayMember = "DisplayValue";
                ddlIsletme.DataSource = new List<TBLISLETMELER>() { new TBLISLETMELER { ADI = "Seçiniz...", ISLETME_KODU = -1 } };
            }
            else
            {
                var isletmeler = GetEntities(company.SIRKET);

                ddlIsletme.DisplayMember = "DisplayValue";
                ddlIsletme.DataSource = isletmeler != null && isletmeler.Any() ? isletmeler : null;
            }
        }

        /// <summary>
        /// Checking resets both lists to item 0 (the placeholders) and disables them; unchecking
        /// enables them for a per-business setting.
        /// </summary>
        private void chkCommon_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            if (chkCommon.Checked)
            {
                ddlCompany.SelectedIndex = 0;
                ddlIsletme.SelectedIndex = 0;
            }
            ddlCompany.Enabled = !chkCommon.Checked;
            ddlIsletme.Enabled = !chkCommon.Checked;
        }

        /// <summary>
        /// All failed checks are gathered into one message box; for example, an empty user and an
        /// empty password give two lines. A per-business setting needs a real company and a real
        /// business, not the placeholders.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            StringBuilder stringBuilder = new StringBuilder();
            var company = ddlCompany.SelectedItem?.DataBoundItem as SIRKETLER30;
            var isletme = ddlIsletme.SelectedItem?.DataBoundItem as TBLISLETMELER;

            if (string.IsNullOrEmpty(txtUser.Text))
            {
                stringBuilder.Append(EFaturaSettings.Properties.Resources.TimeStampUserMustBeGiven).Append(Environment.NewLine);
            }

            if (string.IsNullOrEmpty(txtPasword.Text))
            {
                stringBuilder.Append(EFaturaSettings.Properties.Resources.TimeStampPasswordMustBeGiven).Append(Environment.NewLine);
            }

            if (string.IsNullOrEmpty(txtServerAddress.Text))
            {
                stringBuilder.Append(EFaturaSettings.Properties.Resources.TimeStampUrlMustBeGiven).Append(Environment.NewLine);
            }

            if (!chkCommon.Checked && (company == null || isletme == null || company.SIRKETYILI == -1 || isletme.ISLETME_KODU == -1))
            {
                stringBuilder.Append(EFaturaSettings.Properties.Resources.CompanyAndEntityMustBeSelectedWhenNotCommon).Append(Environment.NewLine);
            }

            if (stringBuilder.Length != 0)
            {
                Telerik.WinControls.RadMessageBox.Show(
                stringBuilder.ToString(),
                EFaturaSettings.Properties.Resources.TitleError,
                MessageBoxButtons.OK,
                RadMessageIcon.Error);
            }
            else
            {
                CreateBackgroundWorker<BaseResult>(
                    () =>
                    {
                        var repository = new EImzaRepository();
                        // The row is always keyed by COMPUTERNAME "TIMESTAMPSERVER". Common
                        // settings also use "TIMESTAMPSERVER" as SIRKET and -1 as ISLETME_KODU,
                        // which LoadSettings shows as "Evet". The password is encrypted before it
                        // is stored.
                        TBLEIMZAREG setting = new TBLEIMZAREG
                        {
                            COMPUTERNAME = "TIMESTAMPSERVER",
                            SIRKET = !chkCommon.Checked && company != null ? company.SIRKET : "TIMESTAMPSERVER",
                            ISLETME_KODU = !chkCommon.Checked && isletme != null ? isletme.ISLETME_KODU : (short)-1,
                            TEST = false,
                            SEAL_USAGE = false,
                            INTEGRATOR_USER = txtUser.Text,
                            INTEGRATOR_PASSWORD = string.IsNullOrEmpty(txtPasword.Text) ? string.Empty : EFaturaContracts.NCipherUtility.Encrypt<AesManaged>(txtPasword.Text),
                            INTEGRATOR_VERSION = txtServerAddress.Text,
                        };

                        // Exceptions become an error BaseResult holding the full exception text,
                        // so the completion callback handles both outcomes.
                        try
                        {
                            repository.Save(setting);
                            return new BaseResult { ResultCode = ResultCodes.Success, ResultMessage = EFaturaSettings.Properties.Resources.SettingsSavedSuccesfully };
                        }
                        catch (Exception exception)
                        {
                            return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = exception.ToString() };
                        }
                    },
                    response =>
                    {
                        // Inputs are cleared in both outcomes; only on success is the grid
                        // reloaded and DialogResult set to OK.
                        ClearInputs();
                        if (response.ResultCode == ResultCodes.Error)
                        {
                            Telerik.WinControls.RadMessageBox.Show(
                            EFaturaSettings.Properties.Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage,
                            EFaturaSettings.Properties.Resources.TitleError,
                            MessageBoxButtons.OK,
                            RadMessageIcon.Error);
                        }
                        else
                        {
                            LoadSettings();
                            Telerik.WinControls.RadMessageBox.Show(
                            EFaturaSettings.Properties.Resources.SettingsSavedSuccesfully,
                            EFaturaSettings.Properties.Resources.TitleInfo,
                            MessageBoxButtons.OK,
                            RadMessageIcon.Info);
                            DialogResult = DialogResult.OK;
                        }
                    }, EFaturaSettings.Properties.Resources.WaitMsgSavingSettings);
            }
        }

        /// <summary>
        /// Nothing happens unless the user confirms with OK. The row to delete is found from the
        /// current checkbox and dropdowns, using the same key rules as btnSave_Click. A common
        /// setting therefore deletes ("TIMESTAMPSERVER", "TIMESTAMPSERVER", -1). The dropdowns
        /// reflect the row loaded by EditItem.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            var result = Telerik.WinControls.RadMessageBox.Show(
                            EFaturaSettings.Properties.Resources.AreYouSureToDeleteTimeStampInfo,
                            EFaturaSettings.Properties.Resources.TitleError,
                            MessageBoxButtons.OKCancel,
                            RadMessageIcon.Exclamation);

            if (result != DialogResult.OK)
                return;

            CreateBackgroundWorker<BaseResult>(
                () =>
                {
                    var company = ddlCompany.SelectedItem?.DataBoundItem as SIRKETLER30;
                    var isletme = ddlIsletme.SelectedItem?.DataBoundItem as TBLISLETMELER;

                    EImzaRepository repository = new EImzaRepository();
                    try
                    {
                        repository.Delete(
                            "TIMESTAMPSERVER",
                            !chkCommon.Checked && company != null ? company.SIRKET : "TIMESTAMPSERVER",
                            !chkCommon.Checked && isletme != null ? isletme.ISLETME_KODU : -1);
                        return new BaseResult { ResultCode = ResultCodes.Success, ResultMessage = EFaturaSettings.Properties.Resources.SettingsSavedSuccesfully };
                    }
                    catch (Exception exception)
                    {
                        return new BaseResult { ResultCode = ResultCodes.Error, ResultMessage = exception.ToString() };
                    }
                },
                response =>
                {
                    // As with saving, inputs are cleared whatever the result, and the grid is
                    // reloaded only after a successful delete.
                    ClearInputs();
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        Telerik.WinControls.RadMessageBox.Show(
                        EFaturaSettings.Properties.Resources.ErrorOnDeletingSettings + Environment.NewLine + response.ResultMessage,
                        EFaturaSettings.Properties.Resources.TitleError,
                        MessageBoxButtons.OK,
                        RadMessageIcon.Error);
                    }
                    else
                    {
                        LoadSettings();
                        Telerik.WinControls.RadMessageBox.Show(
                        EFaturaSettings.Properties.Resources.SettingsDeletedSuccessfully,
                        EFaturaSettings.Properties.Resources.TitleInfo,
                        MessageBoxButtons.OK,
                        RadMessageIcon.Info);
                        DialogResult = DialogResult.OK;
                    }
                }, EFaturaSettings.Properties.Resources.WaitMsgSavingSettings);
        }

        #endregion Private Methods

        /// <summary>
        /// Returns the inputs to common mode and disables Delete and Clear until another row is
        /// clicked.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            ClearInputs();
        }
    }
}
