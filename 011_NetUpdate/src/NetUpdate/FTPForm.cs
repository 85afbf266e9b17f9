/*
 * The caller sets PatchCount, shows the form as a dialog and, on OK, reads PatchType and, for a
 * custom folder, CustomFolder. Everything runs through Accept from the Tamam button. With the
 * download option it takes two presses: the first fetches the package list into _packages and the
 * grid, the second downloads and unpacks the checked packages on a worker task. The form closes
 * only by setting DialogResult, so failures leave it open with a message in lblInfo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NetUpdate
{
    /// <summary>
    /// Start dialog that chooses where the patches come from: the installation folder (offered when
    /// PatchCount says it holds patch folders), a folder the user picks, or packages downloaded from
    /// the vendor through FtpController, which first lists them and then downloads and unpacks the
    /// chosen ones into the installation folder.
    /// </summary>
    public class FTPForm : Form
    {
        /// <summary>
        /// Must be set before the form is shown, because the Load handler reads it. A value of 0 or
        /// below disables rbLocal and preselects rbCustom.
        /// </summary>
        public int PatchCount { get; set; }
        public PatchLocationType PatchType { get; private set; }
        /// <summary>
        /// Set only when the custom-folder choice is accepted; it stays null for the other two
        /// choices.
        /// </summary>
        public string CustomFolder { get; private set; }

        internal readonly RadioButton rbLocal = new RadioButton { Text = "Kurulum dizinindeki patch klasörleri", Location = new Point(15, 15), AutoSize = true };
        internal readonly RadioButton rbCustom = new RadioButton { Text = "Başka bir klasör", Location = new Point(15, 42), AutoSize = true };
        internal readonly TextBox txtFolder = new TextBox { Location = new Point(35, 66), Width = 470 };
        internal readonly RadioButton rbDownload = new RadioButton { Text = "Yeni paketleri indir", Location = new Point(15, 96), AutoSize = true };
        internal readonly DataGridView dgPackages = new DataGridView
        {
            Location = new Point(15, 122), Size = new Size(570, 200), AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoGenerateColumns = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        internal readonly ProgressBar pbDownload = new ProgressBar { Location = new Point(15, 330), Width = 570 };
        internal readonly Label lblInfo = new Label { Location = new Point(15, 358), Size = new Size(570, 36) };
        private readonly Button btnOk = new Button { Text = "Tamam", Location = new Point(429, 400) };
        private FtpController _ftp;
        /// <summary>
        /// Stays null until a listing returns a list. Accept uses it to choose between listing and
        /// downloading, so a failed or empty listing is simply tried again on the next press.
        /// </summary>
        private List<PackageFile> _packages;

        public FTPForm()
        {
            Text = "Patch Kaynağı";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(600, 435);
            var btnBrowse = new Button { Text = "...", Location = new Point(510, 65), Width = 75 };
            var btnCancel = new Button { Text = "İptal", Location = new Point(510, 400), DialogResult = DialogResult.Cancel };
            btnBrowse.Click += (sender, e) =>
            {
                using (var dialog = new FolderBrowserDialog())
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        txtFolder.Text = dialog.SelectedPath;
                        rbCustom.Checked = true;
                    }
            };
            // btnOk has no DialogResult and is the AcceptButton, so both Enter and clicks go
            // through Accept and never close the form directly.
            btnOk.Click += (sender, e) => Accept();
            // Only the Selected checkbox column is editable. The columns bind to PackageFile
            // properties by name.
            dgPackages.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "Seç", DataPropertyName = "Selected", FillWeight = 8 });
            dgPackages.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Sürüm", DataPropertyName = "FileVersion", ReadOnly = true });
            dgPackages.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Tip", DataPropertyName = "FileTypeStr", ReadOnly = true });
            dgPackages.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Tarih", DataPropertyName = "ReleaseDate", ReadOnly = true });
            dgPackages.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Boyut (KB)", DataPropertyName = "FileSizeKB", ReadOnly = true });
            dgPackages.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "Doküman", DataPropertyName = "DocumentURLMessage", ReadOnly = true });
            Controls.AddRange(new Control[] { rbLocal, rbCustom, txtFolder, btnBrowse, rbDownload, dgPackages, pbDownload, lblInfo, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Load += (sender, e) =>
            {
                rbLocal.Enabled = PatchCount > 0;
                (PatchCount > 0 ? rbLocal : rbCustom).Checked = true;
            };
        }

        internal void Accept()
        {
            if (rbLocal.Checked)
                Close(PatchLocationType.LocalFolder);
            else if (rbCustom.Checked)
            {
                // A missing path keeps the dialog open and shows a message instead.
                if (!Directory.Exists(txtFolder.Text))
                    lblInfo.Text = "Seçilen klasör bulunamadı.";
                else
                {
                    CustomFolder = txtFolder.Text;
                    Close(PatchLocationType.CustomFolder);
                }
            }
            else if (_packages == null)
                ListPackages();
            else
                DownloadPackages();
        }

        /// <summary>
        /// This overload of Close takes the chosen source. Setting DialogResult closes the modal
        /// form, and PatchType is stored first so the caller can read it.
        /// </summary>
        private void Close(PatchLocationType patchType)
        {
            PatchType = patchType;
            DialogResult = DialogResult.OK;
        }

        private void ListPackages()
        {
            try
            {
                // A new controller is made for each listing and is given the form's progress bar
                // and label.
                _ftp = new FtpController { pb = pbDownload, lbl = lblInfo };
                _packages = _ftp.ListFiles();
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, "FTPForm");
                lblInfo.Text = "İndirilecek paketler alınamadı: " + ex.Message;
                return;
            }
            // A null list leaves _packages null, so the next press lists again.
            if (_packages == null)
            {
                lblInfo.Text = "İndirilecek yeni paket bulunamadı.";
                return;
            }
            dgPackages.DataSource = _packages;
            lblInfo.Text = "İndirilecek paketleri seçip Tamam düğmesine basınız. Lisans sürümünüzden yeni paketler indirilemez.";
        }

        private void DownloadPackages()
        {
            // Commits a checkbox that is still in edit mode; otherwise the last click would not
            // yet be in Selected when the filter runs.
            dgPackages.EndEdit();
            // Disabled packages are skipped even when checked, and each chosen package adds all
            // its files. For example, two chosen packages with two files and one file give three
            // files.
            var files = _packages.Where(p => p.Selected && !p.Disabled).SelectMany(p => p.Files).ToList();
            if (files.Count == 0)
            {
                lblInfo.Text = "İndirilecek paket seçilmedi.";
                return;
            }
            btnOk.Enabled = false;
            // Runs off the UI thread. All stops at the first false, and && skips unpacking a file
            // whose download failed, so with files A, B and C a failed download of B leaves C
            // untouched. The continuation runs on the UI context captured here, so it may touch
            // controls; if a call throws, t.Result rethrows it there.
            Task.Run(() => files.All(f => _ftp.DownloadFile(f) && _ftp.DecompressFile(f))).ContinueWith(t =>
            {
                if (t.Result)
                    Close(PatchLocationType.Download);
                else
                {
                    lblInfo.Text = "Paketler indirilemedi, ayrıntılar günlük dosyasındadır.";
                    // The button is re-enabled for another try. _packages is kept, so the next
                    // press downloads again instead of listing.
                    btnOk.Enabled = true;
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }
    }
}
