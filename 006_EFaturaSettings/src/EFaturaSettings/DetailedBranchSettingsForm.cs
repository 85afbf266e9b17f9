/*
 * Edits the list of per-branch integrator credentials kept as JSON in the S_YEDEK1 field of a
 * TBLEIMZAREG record. The constructor deserializes that JSON into _detailBranches and binds its
 * DetailSettings list to the grid. Clicking a row copies that entry into the text boxes and stores
 * its Guid in _rGuid, which decides whether Save adds a new entry or edits the selected one.
 * Successful saves and deletes, and Clear, call ClearInputs, which empties _rGuid so the next Save
 * adds. When the form closes, the list the grid is bound to is serialized back into S_YEDEK1.
 */
using EFaturaContracts;
using Dorlevel.EFatura.DataObjects.Entity;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace EFaturaSettings
{
    public partial class DetailedBranchSettingsForm : NBaseForm
    {
        /// <summary>
        /// Starts as an empty list so Save can add to it even when the record has no stored JSON;
        /// it is replaced by the deserialized object otherwise.
        /// </summary>
        private DetailBranches _detailBranches = new DetailBranches { DetailSettings = new List<DetailBranchDisplay>() };
        /// <summary>
        /// Guid of the entry being edited; an empty value means the inputs describe a new entry.
        /// </summary>
        private string _rGuid = string.Empty;
        /// <summary>
        /// Record whose S_YEDEK1 is read by the constructor and written back when the form closes.
        /// </summary>
        private TBLEIMZAREG _tblEImzareg = null;
        public DetailedBranchSettingsForm(TBLEIMZAREG tblEImzareg)
        {
            InitializeComponent();
            _tblEImzareg = tblEImzareg;
            grdTimeStamp.AutoGenerateColumns = false;
            // With no stored JSON the grid is left unbound until the first successful save binds
            // it.
            if (!string.IsNullOrEmpty(tblEImzareg.S_YEDEK1))
            {
                _detailBranches = JsonConvert.DeserializeObject<DetailBranches>(tblEImzareg.S_YEDEK1);
                grdTimeStamp.DataSource = _detailBranches.DetailSettings;
            }
            // Delete and Clear act on a selected entry, so only a cell click enables them.
            btnDelete.Enabled = false;
            btnClear.Enabled = false;
            grdTimeStamp.CellClick += grdTimeStamp_CellClick;
        }

        private void grdTimeStamp_CellClick(object sender, Telerik.WinControls.UI.GridViewCellEventArgs e)
        {
            // Negative indexes come from non-data rows such as the header, which carry no item.
            if (e.RowIndex < 0)
                return;
            var row = this.grdTimeStamp.Rows[e.RowIndex];
            var item = row.DataBoundItem as DetailBranchDisplay;
            if (item == null)
                return;
            // EditItem calls ClearInputs, which disables both buttons, so they must be enabled
            // after it returns.
            EditItem(item);
            btnDelete.Enabled = true;
            btnClear.Enabled = true;
        }

        private void EditItem(DetailBranchDisplay dto)
        {
            ClearInputs();

            txtUser.Text = dto.User;
            // The password is kept encrypted in the list, so it is decrypted for display and
            // encrypted again on save.
            txtPasword.Text = NCipherUtility.Decrypt<AesManaged>(dto.Password);
            txtSendBranch.Text = dto.SendBranch.ToString();
            txtDownloadBranch.Text = dto.DownloadBranch.ToString();
            // Setting the Guid after ClearInputs is what puts Save into edit mode for this entry.
            _rGuid = dto.Guid;
        }

        private void ClearInputs()
        {
            txtDownloadBranch.Text = string.Empty;
            txtUser.Text = string.Empty;
            txtPasword.Text = string.Empty;
            txtSendBranch.Text = string.Empty;
            btnDelete.Enabled = false;
            btnClear.Enabled = false;
            _rGuid = string.Empty;
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Null fallback for blank branch boxes; in practice it applies to DownloadBranch,
            // since a blank SendBranch fails validation.
            short? nSht = null;
            StringBuilder stb = new StringBuilder();
            if (string.IsNullOrEmpty(txtUser.Text))
            {
                stb.Append(Properties.Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
            }
            if (string.IsNullOrEmpty(txtPasword.Text))
            {
                stb.Append(Properties.Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);
            }
            if (string.IsNullOrEmpty(txtSendBranch.Text))
            {
                stb.Append(Properties.Resources.IntegratorSendBranchMustBeSet).Append(Environment.NewLine);
            }
            short parsedBranch;
            // && binds tighter than ||, so each box is parsed only when it is non-empty. Typed
            // keys are limited to digits, but out-of-range values still fail: 40000 exceeds
            // short.MaxValue and gives BranchNumberIsInvalid.
            if (!string.IsNullOrEmpty(txtSendBranch.Text) && !short.TryParse(txtSendBranch.Text, out parsedBranch)
                || !string.IsNullOrEmpty(txtDownloadBranch.Text) && !short.TryParse(txtDownloadBranch.Text, out parsedBranch))
            {
                stb.Append(Properties.Resources.BranchNumberIsInvalid).Append(Environment.NewLine);
            }
            if (stb.Length > 0)
            {
                Telerik.WinControls.RadMessageBox.Show(stb.ToString(), Properties.Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
            }
            else
            {
                // Add path: a new entry is refused when its SendBranch already exists. For
                // example, adding branch 3 while an entry with SendBranch 3 is in the list shows
                // DuplicateBranchSaveError.
                if (string.IsNullOrEmpty(_rGuid))
                {
                    var matches = _detailBranches.DetailSettings.Where(t => t.SendBranch.Equals(!string.IsNullOrEmpty(txtSendBranch.Text) ? (short?)Convert.ToInt16(txtSendBranch.Text) : nSht));

                    if (matches != null && matches.Count() > 0)
                    {
                        Telerik.WinControls.RadMessageBox.Show(string.Format(Properties.Resources.DuplicateBranchSaveError, matches.ElementAt(0).SendBranch.ToString()), Properties.Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);
                        return;
                    }

                    var detailBranchDisplays = _detailBranches.DetailSettings;
                    var detailBranchDisplay = new DetailBranchDisplay();
                    // Splitting on CR and LF with empty parts removed, then joining, strips line
                    // breaks: "ab\r\ncd" becomes "abcd".
                    detailBranchDisplay.User = string.Join("", txtUser.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
                    detailBranchDisplay.Password = NCipherUtility.Encrypt<AesManaged>(string.Join("", txtPasword.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)));
                    // A blank download branch is stored as null. Text that does not parse as a
                    // short is rejected by the checks above before this point.
                    detailBranchDisplay.DownloadBranch = !string.IsNullOrEmpty(txtDownloadBranch.Text) ? (short?)Convert.ToInt16(txtDownloadBranch.Text) : nSht;
                    detailBranchDisplay.SendBranch = !string.IsNullOrEmpty(txtSendBranch.Text) ? (short?)Convert.ToInt16(txtSendBranch.Text) : nSht;
                    detailBranchDisplay.Guid = Guid.NewGuid().ToString();

                    detailBranchDisplays.Add(detailBranchDisplay);
                }
                else
                {
                    // Edit path: the Where query is lazy and runs again on each ElementAt call.
                    // Because it filters by Guid, every call returns the same entry.
                    var matches = _detailBranches.DetailSettings.Where(t => t.Guid.Equals(_rGuid));
                    if (matches != null && matches.Count() > 0)
                    {
                        // The old values are kept so the entry can be restored if the edit creates
                        // a duplicate SendBranch.
                        var old_SendBranch = matches.ElementAt(0).SendBranch;
                        var old_DownloadBranch = matches.ElementAt(0).DownloadBranch;
                        var old_User = matches.ElementAt(0).User;
                        var old_Password = matches.ElementAt(0).Password;

                        matches.ElementAt(0).DownloadBranch = !string.IsNullOrEmpty(txtDownloadBranch.Text) ? (short?)Convert.ToInt16(txtDownloadBranch.Text) : nSht;
                        matches.ElementAt(0).SendBranch = !string.IsNullOrEmpty(txtSendBranch.Text) ? (short?)Convert.ToInt16(txtSendBranch.Text) : nSht;
                        matches.ElementAt(0).User = string.Join("", txtUser.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries));
                        matches.ElementAt(0).Password = NCipherUtility.Encrypt<AesManaged>(string.Join("", txtPasword.Text.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)));

                        // The edited entry has already changed, so it counts itself, and a count
                        // above 1 means another entry shares its SendBranch. For example, with
                        // entries 1 and 2, changing the second to 1 gives a count of 2 and the
                        // edit is undone.
                        var duplicates = _detailBranches.DetailSettings.Where(t => t.SendBranch.Equals(!string.IsNullOrEmpty(txtSendBranch.Text) ? (short?)Convert.ToInt16(txtSendBranch.Text) : nSht));
                        if (duplicates != null && duplicates.Count() > 1)
                        {
                            Telerik.WinControls.RadMessageBox.Show(string.Format(Properties.Resources.DuplicateBranchSaveError, duplicates.ElementAt(0).SendBranch.ToString()), Properties.Resources.TitleError, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Error);

                            matches.ElementAt(0).SendBranch = old_SendBranch;
                            matches.ElementAt(0).DownloadBranch = old_DownloadBranch;
                            matches.ElementAt(0).User = old_User;
                            matches.ElementAt(0).Password = old_Password;
                            return;
                        }
                    }
                }

                // List<T> raises no change notifications, so the DataSource is cleared and set
                // again to make the grid show added or edited entries.
                grdTimeStamp.DataSource = null;
                grdTimeStamp.DataSource = _detailBranches.DetailSettings;

                ClearInputs();
            }
        }

        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            // After a clear _rGuid is empty, so nothing matches and the click does nothing.
            var matches = _detailBranches.DetailSettings.Where(t => t.Guid.Equals(_rGuid));
            if (matches != null && matches.Count() > 0)
            {
                var result = Telerik.WinControls.RadMessageBox.Show(string.Format(Properties.Resources.ContinueDeleteBranchSettings, matches.ElementAt(0).SendBranch), Properties.Resources.TitleError, MessageBoxButtons.OKCancel, Telerik.WinControls.RadMessageIcon.Exclamation);
                if (result != DialogResult.OK)
                    return;

                _detailBranches.DetailSettings.Remove(matches.ElementAt(0));
                grdTimeStamp.DataSource = null;
                grdTimeStamp.DataSource = _detailBranches.DetailSettings;

                ClearInputs();
            }
        }

        private void btnClear_Click(object sender, System.EventArgs e)
        {
            ClearInputs();
        }

        private void DetailedBranchSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The message only informs the user; OK is its only button, and the write-back below
            // runs regardless.
            Telerik.WinControls.RadMessageBox.Show(Properties.Resources.ContinueSaveMessage, Properties.Resources.TitleWarning, MessageBoxButtons.OK, Telerik.WinControls.RadMessageIcon.Exclamation);

            // When the grid was never bound this cast yields null, and S_YEDEK1 keeps its earlier
            // value.
            var settings = this.grdTimeStamp.DataSource as List<DetailBranchDisplay>;

            // A list emptied by deletes is stored as null rather than as JSON with no entries.
            if (settings != null)
                _tblEImzareg.S_YEDEK1 = settings.Count() > 0 ? JsonConvert.SerializeObject(new DetailBranches { DetailSettings = settings }, Formatting.None) : null;
        }

        private void txtDownloadBranch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and control keys such as Backspace reach the box; any other key is
            // marked handled and dropped.
            e.Handled = !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar);
        }

        private void txtSendBranch_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Same filter as the download branch box, applied to the send branch box.
            e.Handled = !Char.IsDigit(e.KeyChar) && !Char.IsControl(e.KeyChar);
        }
    }
}
