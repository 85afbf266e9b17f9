/*
 * Lets the user view, edit, check, copy and delete stored seal and integrator settings records.
 * GetSettings loads the records from SignatureSettings.GetEImzaRegList into the settings
 * drop-down, and choosing one copies its fields into the controls. Save and validate write the
 * control values back onto that same bound TBLEIMZAREG object, encrypting the passwords with
 * NCipherUtility, before calling EImzaRepository. Each long operation goes through
 * CreateBackgroundWorker, which takes a work delegate that returns a result, a callback that
 * receives that result, and a wait message. Delete, copy and a successful save all end by calling
 * GetSettings again, which rebinds the list and clears the current selection.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using EFaturaContracts;
using EFaturaSettings.Properties;
using EFaturaSettings.Sso;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Enums;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.Framework.Utils.Extensions;
using Telerik.WinControls.UI.Data;

namespace EFaturaSettings
{
    public partial class ExistingSettingsForm : NBaseForm
    {
        /// <summary>
        /// Exact key combinations that ProcessCmdKey blocks while a password box has focus. A
        /// combination such as Ctrl+Shift+C does not equal any of them, so it falls through.
        /// </summary>
        private const Keys ky_copy = Keys.C | Keys.Control;
        private const Keys ky_paste = Keys.V | Keys.Control;
        private const Keys ky_cut = Keys.X | Keys.Control;

        /// <summary>
        /// Both password boxes get a new, empty context menu, so right-clicking offers no copy or
        /// paste. Together with ProcessCmdKey, this keeps decrypted passwords from being copied
        /// out.
        /// </summary>
        public ExistingSettingsForm()
        {
            InitializeComponent();
            txtPassword.RadContextMenu = new Telerik.WinControls.UI.RadContextMenu();
            txtIntegratorPassword.RadContextMenu = new Telerik.WinControls.UI.RadContextMenu();
            // The record list is loaded at construction, so the form opens already filled.
            GetSettings();
        }

        /// <summary>
        /// The item order must follow the UsageType values. The selected index is cast straight to
        /// UsageType when saving and set from it when loading, so index 2 (the third entry) means
        /// UsageType value 2.
        /// </summary>
        private void LoadUseType()
        {
            ddlUsageType.Items.Clear();
            ddlUsageType.Items.Add(Resources.UsageTypeAll);
            ddlUsageType.Items.Add(Resources.UsageTypeEDefter);
            ddlUsageType.Items.Add(Resources.UsageTypeEFatura);
            ddlUsageType.SelectedIndex = 0;
            ddlUsageType.DropDownListElement.DropDownWidth = 180;
        }

        /// <summary>
        /// Rebuilds the whole form state. It sets the licence-dependent enabling, clears every
        /// field, reloads the usage types and rebinds the record list ordered by Label.
        /// </summary>
        private void GetSettings()
        {
            // Without this SSO check the integrator page is disabled and the seal-usage checkbox
            // is locked. Its shown state then comes from the reset below and from the record that
            // gets selected.
            if (SsoClient.Instance().HasEfatEIrsLogo())
            {
                pgvIntegrator.Enabled = true;
                chkSealUsage.Enabled = true;
            }
            else
            {
                chkSealUsage.Checked = true;
                chkSealUsage.Enabled = false;
                pgvIntegrator.Enabled = false;
            }

            // The selection and all seal fields are reset before rebinding, so no values from a
            // previously selected record stay in the controls when nothing is selected.
            ddlSettings.SelectedIndex = -1;
            ddlSettings.Text = string.Empty;
            spnCertificateId.Value = 0;
            spnPrivateKeyId.Value = 0;
            spnPublicKeyHandle.Value = 0;
            spnSlotId.Value = 0;
            chkTest.Checked = false;
            chkSealUsage.Checked = false;
            txtLibrary.Text = string.Empty;
            txtPassword.Text = string.Empty;
            LoadUseType();
            var settings = SignatureSettings.GetEImzaRegList();
            ddlSettings.DisplayMember = "Label";
            // Each record remembers its loaded KULLANIM_YERI. Save puts it back when the
            // repository call fails, so the bound object does not keep an unsaved usage type.
            foreach (var item in settings)
            {
                item.OldKullanimYeri = item.KULLANIM_YERI;
            }

            ddlSettings.DataSource = settings.OrderBy(t => t.Label);
            // Copy, file selection, save and delete are enabled only if the binding left some item
            // selected.
            btnCopy.Enabled = btnSelectFile.Enabled = btnSave.Enabled = btnDelete.Enabled = ddlSettings.SelectedIndex != -1;
            btnValidate.Enabled = EnableValidate();
        }

        /// <summary>
        /// Copies the selected record into the controls. The handle editors show 0 for a missing
        /// value, and the branch box shows an empty string for a null branch. Nothing happens if
        /// the selected item is not a TBLEIMZAREG.
        /// </summary>
        private void ddlSettings_SelectedIndexChanged(object sender, PositionChangedEventArgs e)
        {
            if (ddlSettings.SelectedItem == null) return;
            if (!(ddlSettings.SelectedItem.DataBoundItem is TBLEIMZAREG tblEImzaReg)) return;
            chkSealUsage.Checked = tblEImzaReg.SEAL_USAGE;
            // The enum value is used directly as the list index, so it relies on the item order
            // set in LoadUseType.
            ddlUsageType.SelectedIndex = (int)tblEImzaReg.KULLANIM_YERI;
            btnValidate.Enabled = EnableValidate();
            txtLibrary.Text = tblEImzaReg.SEAL_LIBRARY;
            // Stored passwords are encrypted. An empty stored value is shown as empty and is not
            // passed to Decrypt.
            txtPassword.Text = string.IsNullOrEmpty(tblEImzaReg.SEAL_PASSWORD) ? string.Empty : NCipherUtility.Decrypt<AesManaged>(tblEImzaReg.SEAL_PASSWORD);
            spnCertificateId.Value = !tblEImzaReg.CERTIFICATE_HANDLE.HasValue ? 0 : tblEImzaReg.CERTIFICATE_HANDLE.ToDecimal();
            spnPrivateKeyId.Value = !tblEImzaReg.PRIVATEKEY_HANDLE.HasValue ? 0 : tblEImzaReg.PRIVATEKEY_HANDLE.ToDecimal();
            spnSlotId.Value = !tblEImzaReg.SLOTID.HasValue ? 0 : tblEImzaReg.SLOTID.ToDecimal();
            chkTest.Checked = tblEImzaReg.TEST;
            spnPublicKeyHandle.Value = !tblEImzaReg.PUBLICKEY_HANDLE.HasValue ? 0 : tblEImzaReg.PUBLICKEY_HANDLE.ToDecimal();
            txtIntegratorUser.Text = tblEImzaReg.INTEGRATOR_USER;
            txtIntegratorPassword.Text = string.IsNullOrEmpty(tblEImzaReg.INTEGRATOR_PASSWORD) ? string.Empty : NCipherUtility.Decrypt<AesManaged>(tblEImzaReg.INTEGRATOR_PASSWORD);
            txtIntegratorVersion.Text = tblEImzaReg.INTEGRATOR_VERSION;
            txtIntegratorBranch.Text = tblEImzaReg.INTEGRATOR_BRANCH.HasValue ? tblEImzaReg.INTEGRATOR_BRANCH.Value.ToString() : string.Empty;
            txtIntegratorOldData.Text = tblEImzaReg.INTEGRATOR_OLDDATA;
        }

        /// <summary>
        /// Keeps the selection in step with typed text. An exact label match selects that record.
        /// Any other text gives index -1, which clears the selection. When the list has no items
        /// and some text was typed, nothing is changed.
        /// </summary>
        private void ddlSettings_TextChanged(object sender, EventArgs e)
        {
            if (ddlSettings.Items.Count == 0 && !string.IsNullOrEmpty(ddlSettings.Text)) return;
            string text = ddlSettings.Text;
            int index = ddlSettings.DropDownListElement.FindStringExact(text);
            ddlSettings.SelectedIndex = index;
        }

        /// <summary>
        /// Saves the selected record. When the integrator page is enabled it first requires a user,
        /// a password and a version. It also requires any branch text to parse as a short, so for
        /// example 40000 is rejected because it is above 32767. All missing items are collected and
        /// shown in one message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                Telerik.WinControls.RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            var sb = new StringBuilder();
            if (pgvIntegrator.Enabled)
            {
                if (string.IsNullOrEmpty(txtIntegratorUser.Text)) sb.Append(Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
                if (string.IsNullOrEmpty(txtIntegratorPassword.Text)) sb.Append(Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);
                if (string.IsNullOrEmpty(txtIntegratorVersion.Text)) sb.Append(Resources.IntegratorVersionMustBeSet).Append(Environment.NewLine);
                short branch;
                if (!string.IsNullOrEmpty(txtIntegratorBranch.Text) && !short.TryParse(txtIntegratorBranch.Text, out branch)) sb.Append(Resources.BranchNumberIsInvalid).Append(Environment.NewLine);
            }

            if (sb.Length > 0)
            {
                Telerik.WinControls.RadMessageBox.Show(sb.ToString(), Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            // The bound object itself is changed, so the list entry shows the new values even
            // before the save finishes.
            var item = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            if (item == null) return;
            // Stays null, so the branch is saved as null when the integrator page is disabled or
            // the box is empty.
            short? integratorBranch = null;
            CreateBackgroundWorker(() =>
            {
                var repo = new EImzaRepository();
                item.SEAL_USAGE = chkSealUsage.Checked;
                item.TEST = chkTest.Checked;
                item.SEAL_PASSWORD = NCipherUtility.Encrypt<AesManaged>(txtPassword.Text);
                item.SEAL_LIBRARY = txtLibrary.Text;
                // With the integrator page disabled, every integrator field is saved empty,
                // whatever the text boxes hold.
                item.INTEGRATOR_USER = pgvIntegrator.Enabled ? txtIntegratorUser.Text : string.Empty;
                item.INTEGRATOR_PASSWORD = pgvIntegrator.Enabled ? NCipherUtility.Encrypt<AesManaged>(txtIntegratorPassword.Text) : string.Empty;
                item.INTEGRATOR_VERSION = pgvIntegrator.Enabled ? txtIntegratorVersion.Text : string.Empty;
                item.INTEGRATOR_BRANCH = pgvIntegrator.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) ? Convert.ToInt16(txtIntegratorBranch.Text) : integratorBranch;
                item.INTEGRATOR_OLDDATA = pgvIntegrator.Enabled ? txtIntegratorOldData.Text : string.Empty;
                // The drop-down index is turned back into UsageType. For example, index 1 (the
                // second entry) becomes value 1.
                item.KULLANIM_YERI = (UsageType)Convert.ToInt16(ddlUsageType.SelectedIndex);
                try
                {
                    repo.Save(item, false);
                    return new EFaturaContracts.Result.BaseResult
                    {
                        ResultCode = EFaturaContracts.Result.ResultCodes.Success,
                        ResultMessage = Resources.SettingsSavedSuccesfully
                    };
                }
                catch (Exception exception)
                {
                    // The repository's own error text is preferred. The full exception text is
                    // shown only when the repository gives none.
                    string errorMessage = string.IsNullOrEmpty(repo.ErrorMessage) ? exception.ToString() : repo.ErrorMessage;
                    // The usage type is put back to its loaded value on failure. The callback
                    // below does the same again for any error result.
                    item.KULLANIM_YERI = item.OldKullanimYeri;
                    return new EFaturaContracts.Result.BaseResult
                    {
                        ResultCode = EFaturaContracts.Result.ResultCodes.Error,
                        ResultMessage = errorMessage
                    };
                }
            }, (response) =>
            {
                if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                {
                    item.KULLANIM_YERI = item.OldKullanimYeri;
                    Telerik.WinControls.RadMessageBox.Show(Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
                else
                {
                    Telerik.WinControls.RadMessageBox.Show(Resources.SettingsSavedSuccesfully, Resources.TitleInfo, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    // Reloading after a successful save rebinds the list and clears the selection,
                    // so the user has to choose the record again.
                    GetSettings();
                }
            }, Resources.WaitMsgSavingSettings);
        }

        /// <summary>
        /// Checks the selected seal settings against the device. It first requires a seal password
        /// and a library path, and a valid short branch when the integrator page is on. It then
        /// writes the control values onto the record, saves it, and asks DeviceProvider for the
        /// device's slots, certificates and keys.
        /// </summary>
        private void btnValidate_Click(object sender, EventArgs e)
        {
            var sb = new StringBuilder();
            if (string.IsNullOrEmpty(txtPassword.Text)) sb.Append(Resources.PasswordMustBeProvided).Append(Environment.NewLine);
            if (string.IsNullOrEmpty(txtLibrary.Text)) sb.Append(Resources.ProviderDllShouldBeSelected).Append(Environment.NewLine);
            short branch;
            if (pgvIntegrator.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) && !short.TryParse(txtIntegratorBranch.Text, out branch)) sb.Append(Resources.BranchNumberIsInvalid).Append(Environment.NewLine);
            if (sb.Length > 0)
            {
                Telerik.WinControls.RadMessageBox.Show(sb.ToString(), Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            if (ddlSettings.SelectedItem == null)
            {
                Telerik.WinControls.RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            var item = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            short? integratorBranch = null;
            var repo = new EImzaRepository();
            item.SEAL_USAGE = chkSealUsage.Checked;
            item.TEST = chkTest.Checked;
            item.SEAL_PASSWORD = NCipherUtility.Encrypt<AesManaged>(txtPassword.Text);
            item.SEAL_LIBRARY = txtLibrary.Text;
            item.INTEGRATOR_USER = pgvIntegrator.Enabled ? txtIntegratorUser.Text : string.Empty;
            item.INTEGRATOR_PASSWORD = pgvIntegrator.Enabled ? NCipherUtility.Encrypt<AesManaged>(txtIntegratorPassword.Text) : string.Empty;
            item.INTEGRATOR_VERSION = pgvIntegrator.Enabled ? txtIntegratorVersion.Text : string.Empty;
            item.INTEGRATOR_BRANCH = pgvIntegrator.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) ? Convert.ToInt16(txtIntegratorBranch.Text) : integratorBranch;
            item.INTEGRATOR_OLDDATA = pgvIntegrator.Enabled ? txtIntegratorOldData.Text : string.Empty;
            item.KULLANIM_YERI = (UsageType)Convert.ToInt16(ddlUsageType.SelectedIndex);
            // Any exception from this save is discarded, so the device check goes ahead whether or
            // not the record was stored.
            try
            {
                repo.Save(item, false);
            }
            catch
            {
            }

            CreateBackgroundWorker(() =>
            {
                // The handles come from the stored record, not from the spin editors. The editors
                // are disabled and are only filled from the record, so the two normally agree. The
                // password is passed as plain text, not encrypted.
                var settings = new NSignatureSettings
                {
                    CertificateHandle = item.CERTIFICATE_HANDLE.GetValueOrDefault(),
                    LibraryPath = item.SEAL_LIBRARY,
                    Password = txtPassword.Text,
                    PrivateKeyHandle = item.PRIVATEKEY_HANDLE.GetValueOrDefault(),
                    PublicKeyHandle = item.PUBLICKEY_HANDLE.GetValueOrDefault(),
                    SlotId = item.SLOTID.GetValueOrDefault()
                };

                // The settings object is serialized to bytes by Helpers.ObjectToByteArray and then
                // Base64-encoded for GetDeviceInfo.
                var settingsData = Convert.ToBase64String(Helpers.ObjectToByteArray(settings));
                return DeviceProvider.GetDeviceInfo(settingsData);
            }, (response) =>
            {
                if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                {
                    Telerik.WinControls.RadMessageBox.Show(Resources.ErrorOnValidatingSettings + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                }
                else
                {
                    var errStrBuilder = new StringBuilder();
                    // Only the first slot whose id matches the Slot Id editor is searched. If no
                    // slot matches, the certificate and key checks are skipped and only the slot
                    // error is reported.
                    var findSlot = response.DeviceInfo.Slots.Where(s => s.SlotId == (int)spnSlotId.Value);
                    if (!findSlot.Any())
                    {
                        errStrBuilder.Append(string.Format(Resources.SlotCouldNotBeFound, spnSlotId.Value)).Append(Environment.NewLine);
                    }
                    else
                    {
                        // Each missing handle adds its own line. For example, if certificate 5 and
                        // public key 7 are both missing from the slot, both lines are shown
                        // together in one error message.
                        var findCert = findSlot.First().SignerCertificates.Where(t => t.HandleId == (int)spnCertificateId.Value);
                        if (!findCert.Any()) errStrBuilder.Append(string.Format(Resources.CertificateCouldNotBeFound, spnCertificateId.Value)).Append(Environment.NewLine);
                        var findPrivateKey = findSlot.First().SignerPrivateKeys.Where(t => t.HandleId == (int)spnPrivateKeyId.Value);
                        if (!findPrivateKey.Any()) errStrBuilder.Append(string.Format(Resources.PrivateKeyCouldNotBeFound, spnPrivateKeyId.Value)).Append(Environment.NewLine);
                        var findPublicKey = findSlot.First().SignerPublicKeys.Where(t => t.HandleId == (int)spnPublicKeyHandle.Value);
                        if (!findPublicKey.Any()) errStrBuilder.Append(string.Format(Resources.PublicKeyCouldNotBeFound, spnPublicKeyHandle.Value)).Append(Environment.NewLine);
                    }

                    if (errStrBuilder.Length > 0)
                        Telerik.WinControls.RadMessageBox.Show(errStrBuilder.ToString(), Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    else
                        Telerik.WinControls.RadMessageBox.Show(Resources.SettingsValidated, Resources.TitleInfo, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                }
            }, Resources.WaitMsgValidatingSettings);
        }

        /// <summary>
        /// Only sets the path text when the dialog returns OK. The dialog filter comes from the
        /// designer.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                txtLibrary.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Deletes the selected record after the user confirms. The record is identified by the
        /// current machine name, SIRKET, ISLETME_KODU and KULLANIM_YERI, not by the bound object.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                Telerik.WinControls.RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            var info = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            if (Telerik.WinControls.RadMessageBox.Show(string.Format(Resources.ContinueDeletingSettings, info.Label), Resources.TitleWarning, MessageBoxButtons.OKCancel, Telerik.WinControls.RadMessageIcon.Exclamation) == DialogResult.OK)
            {
                CreateBackgroundWorker(() =>
                {
                    try
                    {
                        var repo = new EImzaRepository();
                        repo.Delete(Environment.MachineName, info.SIRKET, info.ISLETME_KODU, info.KULLANIM_YERI);
                        return new EFaturaContracts.Result.BaseResult
                        {
                            ResultCode = EFaturaContracts.Result.ResultCodes.Success,
                            ResultMessage = Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception exception)
                    {
                        return new EFaturaContracts.Result.BaseResult
                        {
                            ResultCode = EFaturaContracts.Result.ResultCodes.Error,
                            ResultMessage = exception.ToString()
                        };
                    }
                }, (response) =>
                {
                    if (response.ResultCode == EFaturaContracts.Result.ResultCodes.Error)
                    {
                        Telerik.WinControls.RadMessageBox.Show(Resources.ErrorOnDeletingSettings + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                    }
                    else
                    {
                        // The list is reloaded before the success message is shown, so the deleted
                        // entry is already gone when the message appears.
                        GetSettings();
                        Telerik.WinControls.RadMessageBox.Show(Resources.SettingsDeletedSuccessfully, Resources.TitleInfo, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Info);
                    }
                }, Resources.WaitMsgSavingSettings);
            }
        }

        /// <summary>
        /// Opens the copy dialog for the selected record and reloads the list only when the dialog
        /// returns OK.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                Telerik.WinControls.RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            var tblEImzaReg = ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG;
            var dlg = new CopySettingsDialog(tblEImzaReg) { StartPosition = FormStartPosition.CenterParent };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                GetSettings();
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetSettings();
        }

        /// <summary>
        /// Blocks every typed character that is neither a digit nor a control character such as
        /// Backspace, so the branch box normally holds only digits.
        /// </summary>
        private void txtBranch_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// Shows the per-branch detail form for the selected record as a modal dialog. The using
        /// block disposes the form once it closes.
        /// </summary>
        private void lnkDetailBranch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (ddlSettings.SelectedItem == null)
            {
                Telerik.WinControls.RadMessageBox.Show(Resources.SettingsShouldBeSelectedToContinue, Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                return;
            }

            using (var myform = new DetailedBranchSettingsForm(ddlSettings.SelectedItem.DataBoundItem as TBLEIMZAREG) { StartPosition = FormStartPosition.CenterParent })
            {
                myform.ShowDialog(this);
            }
        }

        #region Keybord
        /// <summary>
        /// Returning true marks the key as handled. This swallows copy, paste and cut only while
        /// one of the two password boxes has focus. Every other key goes to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ActiveControl == txtPassword || ActiveControl == txtIntegratorPassword)
            {
                switch (keyData)
                {
                    case ky_copy:
                    case ky_paste:
                    case ky_cut:
                        return true;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion

        /// <summary>
        /// Validation is possible only with seal usage checked and a record selected whose label
        /// text is not empty. This check runs again on selection changes, on toggling seal usage,
        /// and in GetSettings.
        /// </summary>
        private bool EnableValidate()
        {
            return chkSealUsage.Checked && ddlSettings.SelectedIndex != -1 && ddlSettings.Text != "";
        }

        private void chkSealUsage_ToggleStateChanged(object sender, Telerik.WinControls.UI.StateChangedEventArgs args)
        {
            btnValidate.Enabled = EnableValidate();
        }
    }
}
