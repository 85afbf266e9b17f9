/*
 * Drives an interactive patch installer: it finds numbered patch folders under DorlevelDirectory,
 * lists every file in them with a target in the installation, compares source and target versions
 * and dates, and copies the files the user selects. Scanning runs in GetPatches, which builds
 * PatchList newest first, merges patch.xml notes into DescriptionDict and fills each patch's
 * FileList. FillFileDetails then runs on its own thread to read versions and dates and decide
 * which files are already current. The grid is bound to the flattened file lists, and each
 * DorlevelFile's ItemIndex is its row number, which worker threads use to restyle rows. Pressing
 * update fixes which post-update actions apply; bw_DoWork stops services, backs up and copies
 * files, and bw_RunWorkerCompleted either reports failed files or runs UpdateServices, which runs
 * setup tools, restarts services and starts the backup worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace NetUpdate
{
    public partial class MainForm : Form
    {
        #region Variables

        /// <summary>
        /// Running row number handed out by FillFileList across all patches in PatchList order.
        /// GetPatches resets it, so after a scan the ItemIndex values 0..n-1 match the row order
        /// FillGrid produces by flattening the same lists in the same order.
        /// </summary>
        private int ItemCount = 0;

        /// <summary>
        /// Set from the source dialog in OpenDialogForm. Only CustomFolder changes behaviour:
        /// FillFileList then builds targets under the tool's parent folder instead of calling
        /// ProcessTargetPath.
        /// </summary>
        public PatchLocationType PatchType { get; set; }

        /// <summary>
        /// Folder searched for patch folders and, unless a custom folder was chosen, the base of
        /// target paths, the backup folder and setup tool paths. MainForm_Load sets it to the
        /// parent of the tool's own folder.
        /// </summary>
        public string DorlevelDirectory = "";

        #region Seçili Tüm patch dosyaları
        /// <summary>
        /// Filled by GetPatches and sorted newest version first; IsValid depends on that order to
        /// keep only the newest copy of each file name.
        /// </summary>
        private List<DorlevelPatch> PatchList = new List<DorlevelPatch>();
        #endregion

        /// <summary>
        /// Lowercase fragments matched against the whole lowercased source path in IsValid; a file
        /// whose path contains one is not listed. CheckWingsVersion can remove the second entry
        /// during an update, which only affects scans made after that.
        /// </summary>
        private List<string> ExceptionList = new List<string>()
        {
            "patch.xml".ToLower(),
            "Logo.Web.Client.Registration.exe.config".ToLower()
        };

        /// <summary>
        /// Patches with at least one selected file, captured in btnUpdate_Click before copying
        /// clears Selected on each copied file; bwSaveLastUpdateInformation_DoWork compresses and
        /// records exactly these patches.
        /// </summary>
        private List<DorlevelPatch> SelectedPatchListToCompress = new List<DorlevelPatch>();
        /// <summary>
        /// Keys of uppercase ShortPath + FileName that UpdateFileDetails never marks as current, so
        /// these files stay updateable even when the target is as new as the source.
        /// </summary>
        private List<string> OverrideAlwaysList { get; set; }
        /// <summary>
        /// Copied from Program in MainForm_Load. IsValid accepts the listed executables only from a
        /// folder path that contains this text, or PersonelVersion in the case of NETPER.EXE.
        /// </summary>
        public string TemelsetVersion = "";
        public string PersonelVersion = "";

        /// <summary>
        /// Post-update flags, computed in btnUpdate_Click unless DoNotChangeButtons is set.
        /// bw_DoWork reads them to stop services and UpdateServices to run tools and restart
        /// services. All except NetUpdateServiceExists and the two KetsDocPlace flags need their
        /// menu item ticked.
        /// </summary>
        private bool SSoUpdateExists = false;
        private bool DbUpdateExists = false;
        private bool RegKontrolExists = false;
        private bool WINGSExists = false;
        private bool NETSRV90Exists = false;
        private bool NotificationExists = false;
        private bool EntegratorExists = false;
        private bool AgentExists = false;
        private bool RestExists = false;
        private bool HealthCheckExists = false;
        private bool NetUpdateServiceExists = false;
        private bool KetsDocPlaceExist = false;
        private bool KetsDocPlaceRestExist = false;

        #region update dosyaları için sürüm bilgileri
        /// <summary>
        /// The before value is read at the start of bw_DoWork, ahead of any copy; the after value
        /// is set in UpdateServices. Both are passed to SaveLastUpdateInformation.
        /// </summary>
        public string DorlevelSetVersionBeforeUpdate = "";
        public string DorlevelSetVersionAfterUpdate = "";
        #endregion

        #region Patch klasörlerine ait befriklerin derlendiği sınıf
        /// <summary>
        /// Change notes from every patch.xml, keyed by uppercase file name. ReadXML appends to one
        /// DorlevelXML per name, so a name mentioned in several patches collects all their notes,
        /// newest patch first because PatchList is already sorted when ReadXML runs.
        /// </summary>
        private Dictionary<string, DorlevelXML> DescriptionDict = new Dictionary<string, DorlevelXML>();
        #endregion

        /// <summary>
        /// Whether each target folder existed when FillFileList first met it, keyed by folder path;
        /// bw_DoWork creates only folders recorded as missing. GetPatches does not clear it, so the
        /// first answer for a folder is kept for the life of the form.
        /// </summary>
        private Dictionary<string, bool> ExistingTargetDict = new Dictionary<string, bool>();

        #region Tamamlandı
        /// <summary>
        /// False while post-update work is pending. The Start* methods and UpdateServices reset it,
        /// and only bwSaveLastUpdateInformation_RunWorkerCompleted sets it true;
        /// MainForm_FormClosing reads it.
        /// </summary>
        private bool Completed = false;
        #endregion

        #region FTPFormuAçılmasın

        /// <summary>
        /// When true, the first MainformCall skips the source dialog. MainformCall sets it false
        /// before retrying an empty scan, so the retry always shows the dialog.
        /// </summary>
        private bool IgnoreFTPForm;
        #endregion

        #region Thinfinity Sürüm Bilgisi

        /// <summary>
        /// Becomes ThinfityVersion.ver30 in CheckWingsVersion when the matching target file is at
        /// or above the threshold version used there; otherwise keeps its initial value.
        /// </summary>
        public ThinfityVersion ThinfityVersionInfo = new ThinfityVersion();

        /// <summary>
        /// Set by CheckWingsVersion; when the copy ends with no failed files, bw_RunWorkerCompleted
        /// then calls ReactivateLicense.
        /// </summary>
        private bool DoThinfityVersionUpdateProcess = false;

        #endregion

        /// <summary>
        /// Set by GetPatches when sorting, ReadXML or FillFileList throws. FillFileDetails turns it
        /// into an exception on its thread, which shows the scan error message and leaves the grid
        /// hidden.
        /// </summary>
        private bool hataVar = false;

        /// <summary>
        /// Set when the user picks Retry in the error list. From then on ProcessActionButtons
        /// leaves the action menu alone and btnUpdate_Click keeps the flags from the first run, so
        /// the post-update steps chosen then still apply.
        /// </summary>
        private bool DoNotChangeButtons = false;

        #endregion

        #region Constructor
        public MainForm(bool ignoreFtpForm)
        {
            IgnoreFTPForm = ignoreFtpForm;
            // The key is ShortPath + FileName uppercased: a settings.json in folder NavSmart has
            // ShortPath "NavSmart\" and so matches "NAVSMART\SETTINGS.JSON".
            OverrideAlwaysList = new List<string>()
            {
                "NavSmart\\settings.json".ToUpperInvariant()
            };
            InitializeComponent();

        }

        #endregion

        #region Thread-safe metodlar

        /// <summary>
        /// Enables the dropdown, then shows and ticks the item, so every action made visible by
        /// ProcessActionButtons starts out chosen and the user unticks what to skip. Each step
        /// marshals to the UI thread, so worker threads can call it.
        /// </summary>
        public void ShowAction(ToolStripMenuItem item)
        {
            ToggleEnableActionsMenu(btnActions, true);
            ToggleVisibleActions(item, true);
            ToggleCheckActions(item, true);
        }

        /// <summary>
        /// Unticking matters as well as hiding, because btnUpdate_Click reads Checked, not Visible.
        /// The dropdown stays enabled here; ProcessActionButtons disables it afterwards when
        /// nothing is ticked.
        /// </summary>
        public void HideAction(ToolStripMenuItem item)
        {
            ToggleVisibleActions(item, false);
            ToggleCheckActions(item, false);
        }

        private delegate void ToggleButtonDelegate(ToolStripItem tsItem, bool Value);

        /// <summary>
        /// Each Toggle* helper calls itself again through tsMenu.Invoke when running off the UI
        /// thread, so FillFileDetails and bw_DoWork, which run on other threads, can change tool
        /// strip items; Invoke blocks until the UI thread has applied the change.
        /// </summary>
        private void ToggleButton(ToolStripItem tsItem, bool Value)
        {
            if (tsMenu.InvokeRequired)
                tsMenu.Invoke(new ToggleButtonDelegate(ToggleButton), tsItem, Value);
            else
            {
                tsItem.Enabled = Value;
            }
        }

        private delegate void ToggleCheckActionsDelegate(ToolStripMenuItem tsItem, bool Value);

        private void ToggleCheckActions(ToolStripMenuItem tsItem, bool Value)
        {
            if (tsMenu.InvokeRequired)
                tsMenu.Invoke(new ToggleCheckActionsDelegate(ToggleCheckActions), tsItem, Value);
            else
            {
                tsItem.Checked = Value;
            }
        }

        private delegate void TogglevisibleActionsDelegate(ToolStripMenuItem tsItem, bool Value);

        private void ToggleVisibleActions(ToolStripMenuItem tsItem, bool Value)
        {
            if (tsMenu.InvokeRequired)
                tsMenu.Invoke(new TogglevisibleActionsDelegate(ToggleVisibleActions), tsItem, Value);
            else
            {
                tsItem.Visible = Value;
            }
        }

        private delegate void ToggleEnableActionsMenuDelegate(ToolStripDropDownButton tsItem, bool Value);

        private void ToggleEnableActionsMenu(ToolStripDropDownButton tsItem, bool Value)
        {
            if (tsMenu.InvokeRequired)
                tsMenu.Invoke(new ToggleEnableActionsMenuDelegate(ToggleEnableActionsMenu), tsItem, Value);
            else
            {
                tsItem.Enabled = Value;
            }
        }

        #endregion

        #region Sürüm Dosyaları Okunuyor
        /// <summary>
        /// A folder is a patch when its name starts with a digit, contains an underscore and does
        /// not end in HR; such a name must also be all digits once underscores are removed, or this
        /// throws. Examples: "9_0_40" is a patch, "9_0_40HR" and "Servis" are not, and "9_0_x"
        /// throws and stops the scan.
        /// </summary>
        public bool IsPatchDirectory(string DirectoryName)
        {
            if (!DirectoryName.ToUpperInvariant().EndsWith("HR") && (char.IsDigit(DirectoryName[0]) && DirectoryName.Contains("_")))
            {
                if (IsDirectoryNameValid(DirectoryName))
                    return true;
                else
                    throw new Exception("Dosya ismi hatalı: " + DirectoryName);
            }
            else
                return false;
        }

        /// <summary>
        /// Parses the name with underscores removed as an int, so "9_0_40" checks "9040". A name
        /// whose digits exceed the int range fails here and makes IsPatchDirectory throw.
        /// </summary>
        private bool IsDirectoryNameValid(string DirectoryName)
        {
            int tmp;
            bool isValid = int.TryParse(DirectoryName.Replace("_", ""), out tmp);
            return isValid;
        }

        /// <summary>
        /// Underscores become dots, so "9_0_40" gives Version 9.0.40. Version accepts two to four
        /// parts, so a name such as "9_1_2_3_4" passes IsPatchDirectory but throws here.
        /// </summary>
        public Version GetPatchVersion(string DirectoryName)
        {
            return new Version(DirectoryName.Replace("_", "."));
        }


        /// <summary>
        /// Expects a Files root whose File elements each have FileName and a Descriptions list of
        /// Description elements; every note is tagged with Ver. Any error, including a missing file
        /// or element, is swallowed: reading stops there and notes already added stay. A
        /// Description with attributes but no link attribute also ends reading.
        /// </summary>
        public void ReadXML(string FilePath, Version Ver)
        {
            try
            {
                var doc = System.Xml.Linq.XDocument.Load(FilePath);
                foreach (var file in doc.Element("Files").Elements("File"))
                {
                    DorlevelXML itm;
                    // Lookup by uppercase file name, the same key FillFileList uses, so "A.dll"
                    // and "a.DLL" share one entry.
                    if (DescriptionDict.TryGetValue(file.Element("FileName").Value.ToUpperInvariant(), out itm))
                    {
                        file.Element("Descriptions").Elements("Description").ToList().ForEach(f => itm.Descriptions.Add(new DorlevelXMLDescription()
                        {
                            PatchVersion = Ver,
                            Description = f.Value,
                            FileName = file.Element("FileName").Value,
                            Link = f.HasAttributes ? f.Attribute("link").Value : ""
                        }));
                    }
                    else
                    {
                        itm = new DorlevelXML();
                        itm.Descriptions = new List<DorlevelXMLDescription>();
                        file.Element("Descriptions").Elements("Description").ToList().ForEach(f => itm.Descriptions.Add(new DorlevelXMLDescription()
                        {
                            PatchVersion = Ver,
                            Description = f.Value,
                            FileName = file.Element("FileName").Value,
                            Link = f.HasAttributes ? f.Attribute("link").Value : ""
                        }));
                        DescriptionDict.Add(file.Element("FileName").Value.ToUpperInvariant(), itm);
                    }
                }

            }
            catch
            {
            }
        }
        #endregion

        #region Ana Form
        public class SsoUser
        {
            public string UId { get; set; }
            public int Pid { get; set; }
            public string UserName { get; set; }
            public int AppId { get; set; }
            public string AppName { get; set; }
            public string ComputerName { get; set; }
        }


        #region Herşeyi Yükle
        public class DorlevelXMLDescription
        {
            public string FileName { get; set; }
            public Version PatchVersion { get; set; }
            public string Description { get; set; }
            public string Link { get; set; }
        }

        /// <summary>
        /// One instance per file name, shared by every DorlevelFile of that name, so the notes
        /// shown for a row can come from several patches.
        /// </summary>
        public class DorlevelXML
        {
            public List<DorlevelXMLDescription> Descriptions { get; set; }
        }

        /// <summary>
        /// PatchShortPath is the folder name such as "9_0_40"; FileList holds only files IsValid
        /// accepted and that received a target path.
        /// </summary>
        public class DorlevelPatch
        {
            public Version PatchVersion { get; set; }
            public string PatchPath { get; set; }
            public string PatchShortPath { get; set; }
            public List<DorlevelFile> FileList { get; set; }
        }

        /// <summary>
        /// One grid row. Status and the IsNew, IsAlreadyUpdated and IsUpdateable flags set the row
        /// colours in dgFiles_DataBindingComplete; Source and Target fields are filled by
        /// UpdateFileDetails on the detail thread, and ItemIndex is the row used to restyle it from
        /// worker threads.
        /// </summary>
        public class DorlevelFile
        {
            public bool Selected { get; set; }
            public string Status { get; set; }

            public bool IsUpdateable { get; set; }
            public bool IsInUse { get; set; }

            public bool IsNew { get; set; }

            public bool IsAlreadyUpdated { get; set; }
            public string FileName { get; set; }
            public string ShortPath { get; set; }

            public string SourcePath { get; set; }
            public string SourceVersion { get; set; }
            public Version SourceVer { get; set; }
            public DateTime SourceDate { get; set; }
            public double SourceFileLength { get; set; }

            public string TargetPath { get; set; }
            public string TargetVersion { get; set; }
            public Version TargetVer { get; set; }
            public DateTime TargetDate { get; set; }
            public double TargetFileLength { get; set; }
            public Version PatchVersion { get; set; }
            public int ItemIndex { get; set; }

            public DorlevelXML Descriptions { get; set; }
        }


        private void MainForm_Load(object sender, EventArgs e)
        {
            // The parent of the tool's folder: a tool started from X:\Root\Tool searches X:\Root
            // for patch folders.
            this.DorlevelDirectory = Path.GetDirectoryName(Application.StartupPath);

            #region Program versiyonu gösterilecek
            this.Text = "Dorlevel Güncelleme Aracı " + FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;

            #endregion

            this.TemelsetVersion = Program.licTemelset;
            this.PersonelVersion = Program.licPersonel;

            MainformCall();
        }

        /// <summary>
        /// Repeats until patches are found: on an empty scan it resets DorlevelDirectory, forces
        /// the source dialog and calls itself again. It ends with a bound grid, or when the user
        /// cancels the dialog, which exits the process. FillGrid binds the lists while the detail
        /// thread started in GetPatches may still be reading files.
        /// </summary>
        private void MainformCall()
        {
            if (IgnoreFTPForm == false)
                OpenDialogForm();

            LogMe.Add("MainForm GetPatches", LogType.Trace);
            GetPatches();
            if (this.PatchList.Count == 0)
            {
                MessageBox.Show("Hiç patch klasörü bulunamamıştır.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.DorlevelDirectory = Path.GetDirectoryName(Application.StartupPath);
                IgnoreFTPForm = false;
                MainformCall();
            }
            else
            {
                LogMe.Add("Fill grid", LogType.Trace);
                FillGrid(true);
            }
        }
        #endregion

        /// <summary>
        /// Cancelling the source dialog ends the process at once. Only a custom folder choice
        /// changes DorlevelDirectory; other choices keep the parent of the tool's folder.
        /// </summary>
        private void OpenDialogForm()
        {
            FTPForm frmOpen = new FTPForm();
            frmOpen.PatchCount = GetPatches2();
            var q = frmOpen.ShowDialog();
            this.PatchType = frmOpen.PatchType;

            if (q != DialogResult.OK)
            {
                Environment.Exit(0);
                return;
            }
            if (this.PatchType == PatchLocationType.CustomFolder)
                this.DorlevelDirectory = frmOpen.CustomFolder;
        }

        /// <summary>
        /// Tells the source dialog whether the current DorlevelDirectory already holds a patch
        /// folder: 1 on the first top-level match, 0 otherwise. A badly named numeric folder makes
        /// IsPatchDirectory throw out of here.
        /// </summary>
        private int GetPatches2()
        {
            foreach (string PatchDirectory in System.IO.Directory.EnumerateDirectories(DorlevelDirectory, "*.*", SearchOption.TopDirectoryOnly))
            {
                string DirectoryName = Path.GetFileName(PatchDirectory);
                if (IsPatchDirectory(DirectoryName))
                {
                    return 1;
                }
            }
            return 0;
        }
        #region Patch lokasyonu okunuyor ve sıralanıyor
        /// <summary>
        /// Rebuilds all scan state. Patches are sorted newest first before FillFileList so IsValid
        /// drops older copies of a name, and ReadXML runs for all patches before any FillFileList
        /// so every file finds its notes. Failures in those steps only set hataVar; a misnamed
        /// folder or unreadable DorlevelDirectory reaches the outer catch with PatchList filled as
        /// far as it got.
        /// </summary>
        public void GetPatches()
        {
            try
            {
                // Enabled again at the end of FillFileDetails, so a rescan cannot start while
                // details are still being read.
                ToggleButton(btnRefresh, false);

                ItemCount = 0;
                PatchList.Clear();
                DescriptionDict.Clear();
                hataVar = false;

                foreach (string PatchDirectory in System.IO.Directory.EnumerateDirectories(DorlevelDirectory, "*.*", SearchOption.TopDirectoryOnly))
                {
                    string DirectoryName = Path.GetFileName(PatchDirectory);
                    if (IsPatchDirectory(DirectoryName))
                    {
                        var npt = new DorlevelPatch()
                        {
                            PatchPath = PatchDirectory,
                            PatchShortPath = DirectoryName,
                            PatchVersion = this.GetPatchVersion(DirectoryName),
                            FileList = new List<DorlevelFile>()
                        };
                        PatchList.Add(npt);
                    }
                }
                if (PatchList.Count > 0)
                {
                    try
                    {
                        // Descending comparison: patches 9.0.40 and 9.0.41 end up as 9.0.41,
                        // 9.0.40, and ItemIndex numbering follows this order.
                        PatchList.Sort(delegate (DorlevelPatch emp1, DorlevelPatch emp2)
                        { return emp2.PatchVersion.CompareTo(emp1.PatchVersion); });

                        PatchList.ForEach(f => ReadXML(Path.Combine(f.PatchPath, "patch.xml"), f.PatchVersion));

                        PatchList.ForEach(f => FillFileList(f));
                    }
                    catch
                    {
                        hataVar = true;
                    }
                    // File details read version and date for every file and can be slow, so they
                    // run on a background thread; UI changes from there go through Invoke. The
                    // hidden grid gets its window here, on the UI thread, before that thread uses it.
                    IntPtr gridHandle = dgFiles.Handle;
                    new System.Threading.Thread(() =>
                    {
                        try { FillFileDetails(); }
                        catch (Exception ex) when (!(ex is System.Threading.ThreadAbortException))
                        {
                            this.Invoke(new Action(() => MessageBox.Show(this, "Patch klasörlerinin bulunması sırasında hata:" + Environment.NewLine + ex.Message)));
                        }
                    }) { IsBackground = true }.Start();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Patch klasörlerinin bulunması sırasında hata:" + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Adds every accepted file at any depth with defaults of updateable, selected and not new;
        /// UpdateFileDetails later corrects these from the real target file.
        /// </summary>
        public void FillFileList(DorlevelPatch Patch)
        {
            foreach (var FilePath in System.IO.Directory.EnumerateFiles(Patch.PatchPath, "*.*", System.IO.SearchOption.AllDirectories))
            {
                if (IsValid(Patch, FilePath))
                {
                    DorlevelFile nf = new DorlevelFile();
                    nf.Status = "Güncellenebilir";
                    nf.IsAlreadyUpdated = false;
                    nf.IsUpdateable = true;
                    nf.IsNew = false;
                    nf.IsInUse = false;
                    nf.FileName = Path.GetFileName(FilePath);
                    // Relative folder of the file inside its patch folder, normalised to end with
                    // a directory separator and have no leading one. Example: patch "C:\D\9_0_40", file
                    // "C:\D\9_0_40\Ortak\Sub\a.dll" gives "\Ortak\Sub" here and "Ortak\Sub\" after
                    // the next line; a file in the patch root gives "". Target paths and the
                    // always-overwrite list are built by plain concatenation with this value, so
                    // the trailing separator is required.
                    nf.ShortPath = Path.GetDirectoryName(FilePath).Remove(0, Patch.PatchPath.Length);
                    nf.ShortPath = nf.ShortPath.StartsWith(Path.DirectorySeparatorChar.ToString()) ? nf.ShortPath.Substring(1, nf.ShortPath.Length - 1) + Path.DirectorySeparatorChar : nf.ShortPath;
                    nf.Selected = true;
                    nf.SourcePath = FilePath;

                    #region Hedef dizin belirleniyor

                    // Normally the target is resolved into the installation layout. With a custom
                    // source folder the files are copied relative to the parent of the tool's own
                    // folder, because DorlevelDirectory then points at the chosen source.
                    if (this.PatchType != PatchLocationType.CustomFolder)
                    {
                        nf.TargetPath = ProcessTargetPath(nf.ShortPath, nf.FileName);
                    }
                    else
                    {
                        nf.TargetPath = Path.GetDirectoryName(Application.StartupPath) + "\\" + nf.ShortPath + nf.FileName;
                    }
                    #endregion

                    // An EXEFILES file that is none of the listed executables has no target and is
                    // not listed.
                    if (nf.TargetPath == "")
                        continue;

                    nf.PatchVersion = Patch.PatchVersion;

                    #region Açıklama dosyaları ekleniyor
                    DorlevelXML tmpDesc;
                    // Notes are attached by file name only. Enabling btnDescriptions here is the
                    // only place that button becomes enabled, so it stays off when no listed file
                    // has notes.
                    if (DescriptionDict.TryGetValue(nf.FileName.ToUpperInvariant(), out tmpDesc))
                    {
                        nf.Descriptions = tmpDesc;
                        btnDescriptions.Enabled = true;
                    }
                    #endregion

                    #region Dizin var mı?
                    bool itm = false;
                    // The directory check runs once per target folder; later files in the same
                    // folder reuse the cached answer.
                    if (!ExistingTargetDict.TryGetValue(Path.GetDirectoryName(nf.TargetPath), out itm))
                    {
                        itm = Directory.Exists(Path.GetDirectoryName(nf.TargetPath));
                        ExistingTargetDict.Add(Path.GetDirectoryName(nf.TargetPath), itm);
                    }
                    #endregion


                    // ItemIndex must equal the grid row, which holds because FillGrid flattens
                    // PatchList in the order files are added here.
                    nf.ItemIndex = ItemCount;
                    Patch.FileList.Add(nf);
                    ItemCount++;
                }
            }
        }

        /// <summary>
        /// Decides whether a source file is listed. Since PatchList is newest first and files are
        /// added patch by patch, checking names already listed from other patches keeps only the
        /// newest copy: with a.dll in 9.0.41 and 9.0.40, 9.0.41 adds it first and the 9.0.40 copy
        /// is rejected. Copies of one name in the same patch all pass, since they share its
        /// version; folders are not compared.
        /// </summary>
        public bool IsValid(DorlevelPatch Patch, string FilePath)
        {
            // Substring match on the full path, so a folder name containing an excluded fragment
            // hides every file below it.
            if (ExceptionList.Any(t => FilePath.ToLower().Contains(t.ToLower())))
                return false;
            else
            {
                string Extension = Path.GetExtension(FilePath).ToUpperInvariant();
                string FileName = Path.GetFileName(FilePath).ToUpperInvariant();
                // Uppercased relative folder that keeps its leading separator, such as
                // "\EXEFILES"; files in the patch root give "", which is the only case where
                // documents are skipped.
                string ShortPath = Path.GetDirectoryName(FilePath).Remove(0, Patch.PatchPath.Length).ToUpperInvariant();
                if (ShortPath == "")
                {
                    switch (Extension)
                    {
                        case ".PDF":
                        case ".DOC":
                        case ".DOCX":
                            return false;
                    }
                }
                switch (FileName)
                {
                    // The listed executables are accepted only from a folder whose path contains
                    // the licence version text, and then only as the newest copy of the name;
                    // anywhere else they are rejected.
                    case "EPHESUS.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "NDI.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "NETDEMIR.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "EPHESUSWEB.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "NETPER.EXE":
                        {
                            if (ShortPath.Contains(PersonelVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "NDIWEB.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }

                    case "NETDEMIRWEB.EXE":
                        {
                            if (ShortPath.Contains(TemelsetVersion))
                                return !PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion));
                            else
                                return false;
                        }
                    // Any other name is rejected when a different patch already listed it or when
                    // it is THUMBS.DB; everything else is accepted.
                    default:
                        {
                            if (PatchList.Exists(e => e.FileList.Exists(f => f.FileName.ToUpperInvariant() == FileName && f.PatchVersion != Patch.PatchVersion)))
                                return false;
                            if (FileName == "THUMBS.DB")
                                return false;
                        }
                        break;
                }
                return true;
            }
        }

        #endregion

        #region Hedef Dizin Belirleme

        /// <summary>
        /// Files under an EXEFILES folder are routed by name to fixed product folders, whatever
        /// their depth in the patch. An EXEFILES file with any other name gets an empty target
        /// path. All other files keep their relative path under DorlevelDirectory.
        /// </summary>
        public string ProcessTargetPath(string ShortPath, string FileName)
        {
            string stmp = ShortPath.ToUpperInvariant();
            string TargetPath = "";
            // Any relative folder containing EXEFILES triggers name routing: "Tools\ExeFiles\"
            // with NETDEMIR.EXE gives DorlevelDirectory\Demirbas\NETDEMIR.EXE. The file name keeps
            // its original case in the result.
            if (stmp.Contains("EXEFILES"))
            {
                switch (FileName.ToUpperInvariant())
                {
                    case "EPHESUS.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "TemelSet", FileName);
                        break;
                    case "NDI.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "NetFile", FileName);
                        break;
                    case "NDIWEB.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "NetFile", FileName);
                        break;
                    case "NETDEMIR.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "Demirbas", FileName);
                        break;
                    case "NETDEMIRWEB.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "Demirbas", FileName);
                        break;
                    case "EPHESUSWEB.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "TemelSet", FileName);
                        break;
                    case "NETPER.EXE":
                        TargetPath = Path.Combine(this.DorlevelDirectory, "Personel", FileName);
                        break;
                }
            }
            else
            {
                // ShortPath is empty or ends with a separator, so a file in folder Ortak gives
                // DorlevelDirectory\Ortak\a.dll and a root file gives DorlevelDirectory\a.dll.
                TargetPath = Path.Combine(this.DorlevelDirectory, ShortPath, FileName);
            }
            return TargetPath;
        }
        #endregion

        #region Aktif Düğmelerin İşlenmesi
        /// <summary>
        /// Rebuilds the post-update menu from files that are selected or still updateable. Every
        /// item is hidden first; then each file shows at most one action, the first rule in the
        /// chain it matches, so a file under a DBUPDATE folder shows only DbUpdate even if its name
        /// fits a later rule. Several rules also need Program.IsLocalSSO or an installed service.
        /// </summary>
        public void ProcessActionButtons()
        {
            if (DoNotChangeButtons)
                return;

            this.HideAction(chkDbUpdate);
            this.HideAction(chkSSO);
            this.HideAction(chkRegKontrol);
            this.HideAction(chkWINGS);
            this.HideAction(chkKullSer);
            this.HideAction(chkNotification);
            this.HideAction(chkEnt);
            this.HideAction(ChkAgentServis);
            this.HideAction(ChkRestServis);
            this.HideAction(ChkHealthCheckServis);

            // An updateable file the user unticked still counts, so unticking files does not hide
            // actions; current and in-use files do not count.
            var SelectedFiles = this.PatchList.SelectMany(s => s.FileList).Where(w => w.Selected || w.IsUpdateable).ToList();

            foreach (DorlevelFile fl in SelectedFiles)
            {
                string QFileName = fl.ShortPath.ToUpperInvariant();

                if (QFileName.Contains("DBUPDATE"))
                    this.ShowAction(this.chkDbUpdate);

                else if (fl.FileName.ToUpperInvariant().Contains("SSOSETUP.EXE"))
                {
                    if (Program.IsLocalSSO)
                        this.ShowAction(this.chkSSO);
                }

                else if (QFileName.Contains("NETTLB") || QFileName.Contains("ORTAK") || QFileName.Contains("NETFILE") || fl.FileName.ToUpperInvariant().Contains("EFATURA.DLL") || fl.FileName.ToUpperInvariant().Contains("DorleVelEDefter.dll".ToUpperInvariant()) || fl.FileName.ToUpperInvariant().Contains("NetUpdateService.exe".ToUpperInvariant()))
                    this.ShowAction(this.chkRegKontrol);

                else if (QFileName.Contains("VUI") && Program.IsLocalSSO && (this.ServiceExists("ThinfinityVUISvcMgr") || this.ServiceExists("DorlevelWings")))
                    this.ShowAction(this.chkWINGS);

                else if (fl.FileName.ToUpperInvariant().Contains("NETSRV90.EXE") && Program.IsLocalSSO)
                    this.ShowAction(this.chkKullSer);

                else if (fl.FileName.ToUpperInvariant().Contains("NOTIFICATION") && Program.IsLocalSSO)
                    this.ShowAction(this.chkNotification);

                else if (fl.FileName.ToUpperInvariant().Contains("ENTEGRATOR") && Program.IsLocalSSO && this.ServiceExists("DorlevelIntegratorService"))
                    this.ShowAction(this.chkEnt);

                else if (QFileName.Contains("AGENT") && ServiceExists("LogoServicesAgentLight"))
                    this.ShowAction(this.ChkAgentServis);

                else if (fl.FileName.ToUpperInvariant().Contains("NOXRESTSETUP"))
                    this.ShowAction(this.ChkRestServis);

                else if (fl.FileName.ToUpperInvariant().Contains("NETSISSERVICESHEALTHCHECKERSETUP"))
                    this.ShowAction(this.ChkHealthCheckServis);
            }
            // The dropdown ends enabled only when at least one item is ticked after the rebuild.
            if (!chkDbUpdate.Checked && !chkSSO.Checked && !chkRegKontrol.Checked && !chkWINGS.Checked && !chkKullSer.Checked && !chkNotification.Checked && !chkEnt.Checked && !ChkAgentServis.Checked && !ChkRestServis.Checked && !ChkHealthCheckServis.Checked)
                ToggleEnableActionsMenu(this.btnActions, false);
            else
                ToggleEnableActionsMenu(this.btnActions, true);
        }
        #endregion

        #region FileDetails\
        /// <summary>
        /// Runs on the thread started by GetPatches. It first checks the tool's own update: when
        /// the listed NETUPDATE.EXE is not current, it stores source and target in Program, tells
        /// the user and exits. Otherwise it reads every file's details, numbering them with Cnt so
        /// each call restyles its own row, then shows the grid, re-enables buttons and rebuilds the
        /// action menu.
        /// </summary>
        public void FillFileDetails()
        {
            ToggleButton(btnUpdate, false);
            List<DorlevelFile> lstNetFile = this.PatchList.SelectMany(s => s.FileList).ToList();
            int TotalFiles = this.PatchList.Select(c => c.FileList.Count()).Sum();

            int Cnt = 0;
            pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Maximum = TotalFiles));
            pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Value = 0));

            // Only the first match is checked, which is the newest patch's copy because IsValid
            // keeps one file per name.
            var npt = lstNetFile.Find(x => x.FileName.ToUpperInvariant() == "NETUPDATE.EXE");
            if (npt != null)
            {
                // -1 tells UpdateFileDetails not to touch any grid row.
                UpdateFileDetails(npt, -1);
            }
            if (npt != null && !npt.IsAlreadyUpdated)
            {
                Program.DeleteOnClose = true;
                Program.Source = npt.SourcePath;
                Program.Target = npt.TargetPath;
                this.Invoke(new Action(() => MessageBox.Show(this, "İşlemin devam edebilmesi için öncelikle Dorlevel güncelleme aracının güncellenmesi gerekiyor. Şimdi program güncellenip yeniden başlatılacak.", "Bilgi", MessageBoxButtons.OK)));
                Application.Exit();
                // Ending the thread raises ThreadAbortException, which the filter on the thread's
                // catch in GetPatches excludes, so no error message follows the exit.
                System.Threading.Thread.CurrentThread.Abort();
            }
            else
            {
                // hataVar is checked only after the self-update check, so a pending tool update
                // takes precedence over a scan error.
                if (hataVar)
                    throw new Exception("Set dosyaları işlenirken hata alındı!");
            }

            // The grid stays hidden while rows are restyled and is shown after a Refresh.
            dgFiles.Invoke((MethodInvoker)(() => { dgFiles.Visible = false; }));
            foreach (var nf in lstNetFile)
            {
                UpdateFileDetails(nf, Cnt++);
                pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Value = Cnt));
                lblInfo.Text = "Güncelleme yapılacak dosya bilgileri alınıyor: " + this.pbStatus.Value + " / " + lstNetFile.Count;
            }

            dgFiles.Invoke((MethodInvoker)(() => dgFiles.Refresh()));
            dgFiles.Invoke((MethodInvoker)(() => { dgFiles.Visible = true; }));

            // The update button comes back only when the comparison left at least one file
            // selected, that is, something is new or newer.
            if (lstNetFile.Where(w => w.Selected).ToList().Count > 0)
                ToggleButton(btnUpdate, true);
            lblInfo.Text = "Toplam Dosya: " + lstNetFile.Count;
            ToggleButton(btnRefresh, true);
            this.ProcessActionButtons();
        }

        public void CheckWingsVersion(List<DorlevelFile> FileList)
        {
            var epheWeb = FileList.Where(f => f.FileName == "EphesusWeb.exe").SingleOrDefault();
            if (epheWeb != null && epheWeb.Selected)
            {
                if ((epheWeb.TargetVer == null || (epheWeb.TargetVer != null && epheWeb.TargetVer < new Version("9.0.37.0"))))
                {
                    if (epheWeb.SourceVer >= new Version("9.0.37.0"))
                    {
                        DoThinfityVersionUpdateProcess = true;
                        ExceptionList.Remove("Logo.Web.Client.Registration.exe.config".ToLower());
                    }
                }

                if (epheWeb.TargetVer != null && epheWeb.TargetVer >= new Version("9.0.37.0"))
                    ThinfityVersionInfo = ThinfityVersion.ver30;
            }
        }

        public void UpdateFileDetails(DorlevelFile NetFile, int ItemIndex)
        {
            FileInfo fi = new FileInfo(NetFile.SourcePath);
            NetFile.SourceDate = fi.LastWriteTime;
            NetFile.SourceFileLength = Convert.ToDouble(fi.Length);
            NetFile.SourceVersion = FileVersionInfo.GetVersionInfo(NetFile.SourcePath).FileVersion;

            try
            {
                // A version string Version cannot parse, such as one with a text suffix, falls
                // into the catch and is treated like no version.
                if (!string.IsNullOrEmpty(NetFile.SourceVersion))
                    NetFile.SourceVer = new Version(NetFile.SourceVersion);
                else
                    NetFile.SourceVer = new Version("0.0.0.0");

                if (String.IsNullOrEmpty(NetFile.SourceVersion))
                    NetFile.SourceVersion = "Mevcut Değil";

            }
            catch
            {
                NetFile.SourceVer = new Version("0.0.0.0");
                NetFile.SourceVersion = "Mevcut Değil";
            }

            if (System.IO.File.Exists(NetFile.TargetPath))
            {

                FileInfo fi2 = new FileInfo(NetFile.TargetPath);
                NetFile.TargetDate = fi2.LastWriteTime;
                NetFile.TargetFileLength = Convert.ToDouble(fi2.Length);
                NetFile.TargetVersion = FileVersionInfo.GetVersionInfo(NetFile.TargetPath).FileVersion;

                try
                {
                    if (!string.IsNullOrEmpty(NetFile.TargetVersion))
                        NetFile.TargetVer = new Version(NetFile.TargetVersion);
                    else
                        NetFile.TargetVer = new Version("0.0.0.0");

                    if (String.IsNullOrEmpty(NetFile.TargetVersion))
                        NetFile.TargetVersion = "Mevcut Değil";
                }
                catch
                {
                    NetFile.TargetVer = new Version("0.0.0.0");
                    NetFile.TargetVersion = "Mevcut Değil";
                }

                if (NetFile.SourceDate <= NetFile.TargetDate && NetFile.SourceVer <= NetFile.TargetVer && !OverrideAlwaysList.Contains((NetFile.ShortPath + NetFile.FileName).ToUpperInvariant()))
                {
                    NetFile.Status = "Güncel";
                    NetFile.IsAlreadyUpdated = true;
                    NetFile.IsUpdateable = false;
                    NetFile.Selected = false;
                    if (ItemIndex > -1)
                    {
                        // Same colours as the current-file style in dgFiles_DataBindingComplete,
                        // with the tick box locked so the row cannot be reselected.
                        var hucCell = dgFiles.Rows[ItemIndex].Cells[this.colStatus.DisplayIndex];
                        var hucCellStyle = hucCell.Style;
                        hucCellStyle.BackColor = Color.FromArgb(255, 237, 204);
                        hucCellStyle.ForeColor = Color.FromArgb(255, 120, 0);
                        dgFiles.Invoke((MethodInvoker)(() => { dgFiles.Rows[ItemIndex].Cells[this.colSelected.DisplayIndex].ReadOnly = true; }));
                    }
                }


            }
            else
            {
                // New files keep Selected and IsUpdateable from FillFileList, so they are copied
                // by default.
                NetFile.Status = "Yeni Dosya";
                NetFile.IsNew = true;
                NetFile.TargetVersion = "Mevcut Değil";
                NetFile.TargetVer = new Version("0.0.0.0");
                if (ItemIndex > -1)
                {
                    var hucCell = dgFiles.Rows[ItemIndex].Cells[this.colStatus.DisplayIndex];
                    var hucCellStyle = hucCell.Style;
                    hucCellStyle.BackColor = Color.FromArgb(186, 186, 255);
                    hucCellStyle.ForeColor = Color.FromArgb(0, 0, 255);
                }
            }
        }

        /// <summary>
        /// Setting DataSource to null first forces a full rebind; the new list holds the same
        /// DorlevelFile objects, so ticking a box writes Selected back into PatchList.
        /// AutoGenerateColumns false keeps only the designer columns. Each rebind raises
        /// DataBindingComplete, which recolours every row.
        /// </summary>
        public void FillGrid(bool UpdateInfo = true)
        {
            List<DorlevelFile> lstDorlevelFiles = this.PatchList.SelectMany(s => s.FileList).ToList();

            dgFiles.DataSource = null;
            dgFiles.AutoGenerateColumns = false;
            dgFiles.DataSource = lstDorlevelFiles;
            if (UpdateInfo)
            {
                lblInfo.Text = "Güncellenecek Dosya Sayısı: " + lstDorlevelFiles.Count.ToString();
            }
        }

        /// <summary>
        /// Colours the status cell and locks the tick box from the file flags, checked in order:
        /// new, already current, updateable, otherwise in use. Cells are indexed by DisplayIndex,
        /// which equals the column index only while columns keep their designer order.
        /// </summary>
        private void dgFiles_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            foreach (DataGridViewRow rw in dgFiles.Rows)
            {
                DataGridViewCellStyle cellStyle = new DataGridViewCellStyle();
                if ((rw.DataBoundItem as DorlevelFile).IsNew)
                {
                    cellStyle.BackColor = Color.FromArgb(186, 186, 255);
                    cellStyle.ForeColor = Color.FromArgb(0, 0, 255);
                    rw.Cells[this.colSelected.DisplayIndex].ReadOnly = false;
                }
                else if ((rw.DataBoundItem as DorlevelFile).IsAlreadyUpdated)
                {
                    cellStyle.BackColor = Color.FromArgb(255, 237, 204);
                    cellStyle.ForeColor = Color.FromArgb(255, 120, 0);
                    rw.Cells[this.colSelected.DisplayIndex].ReadOnly = true;
                }
                else if ((rw.DataBoundItem as DorlevelFile).IsUpdateable)
                {
                    cellStyle.BackColor = Color.FromArgb(212, 241, 195);
                    cellStyle.ForeColor = Color.FromArgb(73, 139, 33);
                    rw.Cells[this.colSelected.DisplayIndex].ReadOnly = false;
                }
                else
                {
                    cellStyle.BackColor = Color.FromArgb(255, 213, 214);
                    cellStyle.ForeColor = Color.FromArgb(254, 101, 101);
                    rw.Cells[this.colSelected.DisplayIndex].ReadOnly = true;
                }
                rw.Cells[this.colStatus.DisplayIndex].Style = cellStyle;
            }
        }

        /// <summary>
        /// Database update files are ticked together: ticking a not-yet-current file under a
        /// DBUPDATE folder sets Selected on every updateable DBUPDATE file to the box's edited
        /// value, then rebinds. EditedFormattedValue is read because the click arrives before the
        /// new value is committed.
        /// </summary>
        private void dgFiles_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex >= 0)
            {
                if (e.ColumnIndex == this.colSelected.DisplayIndex)
                {
                    if (dgFiles.Rows[e.RowIndex].Cells[this.colShortPath.DisplayIndex].Value.ToString().ToUpperInvariant().Contains("DBUPDATE") && !(dgFiles.Rows[e.RowIndex].DataBoundItem as DorlevelFile).IsAlreadyUpdated)
                    {
                        bool Sel = (bool)dgFiles.Rows[e.RowIndex].Cells[this.colSelected.DisplayIndex].EditedFormattedValue;
                        PatchList.ForEach(f => f.FileList.Where(w => w.IsUpdateable && w.ShortPath.ToUpperInvariant().Contains("DBUPDATE")).ToList().ForEach(s => s.Selected = Sel));
                        this.FillGrid(false);
                    }
                }
                else if (e.ColumnIndex == this.colDescription.DisplayIndex)
                {
                    // A click in the description column opens LogForm only when the row has at
                    // least one note.
                    DorlevelXML tmx = (dgFiles.Rows[e.RowIndex].DataBoundItem as DorlevelFile).Descriptions;
                    if (tmx != null && tmx.Descriptions.Count > 0)
                    {
                        LogForm frm = new LogForm(tmx);
                        frm.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the notes of every listed file, ordered by file name and then newest patch
        /// first, and shows them in one LogForm.
        /// </summary>
        private void ShowAllChangeLog()
        {
            DorlevelXML tmx = new DorlevelXML();

            var lsty = PatchList.SelectMany(s => s.FileList).Where(w => w.Descriptions != null).SelectMany(m => m.Descriptions.Descriptions).OrderBy(o => o.FileName).ThenByDescending(t => t.PatchVersion);
            tmx.Descriptions = lsty.ToList();
            if (tmx != null && tmx.Descriptions.Count > 0)
            {
                LogForm frm = new LogForm(tmx);
                frm.ShowDialog();
            }
        }
        #endregion

        #region Actions
        /// <summary>
        /// Rescans and rebinds; details are read again on a new thread started by GetPatches.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            GetPatches();
            FillGrid();
        }

        /// <summary>
        /// Only updateable files are ticked, so current and in-use files stay unselected.
        /// </summary>
        private void btnSelectAll_Click(object sender, EventArgs e)
        {
            this.PatchList.ForEach(f => f.FileList.Where(w => w.IsUpdateable).ToList().ForEach(s => s.Selected = true));
            FillGrid(false);
        }

        private void btnRemoveAll_Click(object sender, EventArgs e)
        {
            // Clears every file, new ones included.
            this.PatchList.ForEach(f => f.FileList.ForEach(s => s.Selected = false));
            FillGrid(false);
        }



        /// <summary>
        /// Runs the tool from DorlevelDirectory\Servis and blocks until it exits; a start failure
        /// is only logged. Completed is reset so the run counts as unfinished until the backup
        /// worker ends.
        /// </summary>
        public void StartDbUpdate()
        {
            Completed = false;

            LogMe.Add("DBUpdate Çalıştırılıyor", LogType.Trace);

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = false;
            procStartInfo.UseShellExecute = false;
            procStartInfo.FileName = Path.Combine(this.DorlevelDirectory, "Servis", "DBUpdate.exe");
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procStartInfo.Arguments = "";

            try
            {
                using (Process exeProcess = Process.Start(procStartInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, "");
            }

        }

        /// <summary>
        /// Same pattern as StartDbUpdate for the RegKontrol tool in Servis: blocks until exit,
        /// start failures only logged.
        /// </summary>
        public void StartRegKontrol()
        {
            Completed = false;

            LogMe.Add("RegKontrol Çalıştırılıyor", LogType.Trace);

            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = false;
            procStartInfo.UseShellExecute = false;
            procStartInfo.FileName = Path.Combine(this.DorlevelDirectory, "Servis", "RegKontrol.exe");
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procStartInfo.Arguments = "";

            try
            {
                using (Process exeProcess = Process.Start(procStartInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, "");
            }
        }

        /// <summary>
        /// Runs the SSO setup from DorlevelDirectory\Kurulum and waits for it; UpdateServices calls
        /// it only for a local SSO.
        /// </summary>
        public void StartSSOSetup()
        {
            Completed = false;
            LogMe.Add("SSO Setup Çalıştırılıyor", LogType.Trace);
            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = false;
            procStartInfo.UseShellExecute = false;
            procStartInfo.FileName = Path.Combine(this.DorlevelDirectory, "Kurulum", "SsoSetup.exe");
            procStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            procStartInfo.Arguments = "";

            try
            {
                using (Process exeProcess = Process.Start(procStartInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, "");
            }
        }


        /// <summary>
        /// Runs the integrator setup from Kurulum with a normal window and waits until it exits;
        /// start failures are only logged.
        /// </summary>
        public void StartEntSetup()
        {
            Completed = false;
            LogMe.Add("Entegratör Setup Çalıştırılıyor", LogType.Trace);
            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = false;
            procStartInfo.UseShellExecute = false;
            procStartInfo.FileName = Path.Combine(this.DorlevelDirectory, "Kurulum", "EntegratorServisSetup.exe");
            procStartInfo.WindowStyle = ProcessWindowStyle.Normal;
            procStartInfo.Arguments = "";
            try
            {
                using (Process exeProcess = Process.Start(procStartInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, "");
            }
        }

        /// <summary>
        /// Exact, case-sensitive match on the internal service name; any failure while listing
        /// services counts as not installed.
        /// </summary>
        private bool ServiceExists(string ServiceName)
        {
            try
            {
                return ServiceController.GetServices().FirstOrDefault(s => s.ServiceName == ServiceName) != null;
            }
            catch
            {
                return false;
            }
        }

        #region Update Prosessing

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Commits a tick box still being edited so the Selected count below sees it.
            dgFiles.EndEdit();
            if (this.PatchList.SelectMany(s => s.FileList).Count(c => c.Selected) > 0)
            {
                int OnlineCount = Program.GetOnlineCount();
                // With users online, continuing logs them off first; declining cancels the update.
                if (OnlineCount > 0)
                {
                    if (MessageBox.Show(((Program.IsLocalSSO == true) ? "Yerel" : "Uzak") + " SSO servisine şu an bağlı " + OnlineCount + " kişi mevcut, güncellemeye devam etmeniz durumunda bu kullanıcılar düşürülecektir, devam etmek istiyor musunuz?", "Onay", MessageBoxButtons.YesNo) == DialogResult.Yes)
                        Program.LogoffOnlineUsers();
                    else
                        return;
                }
                if (!DoNotChangeButtons)
                {
                    // Flags are fixed for the rest of the run. Most need the item ticked, the
                    // service installed and a selected file matching the same rule
                    // ProcessActionButtons used; SSO needs the tick only for a local SSO, and a
                    // remote SSO only needs a selected SSOSETUP.EXE.
                    SSoUpdateExists = ((Program.IsLocalSSO && chkSSO.Checked) || (!Program.IsLocalSSO)) && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("SSOSETUP.EXE"));
                    DbUpdateExists = chkDbUpdate.Checked;
                    RegKontrolExists = chkRegKontrol.Checked;
                    // WINGS counts when either of its two service names is installed and a
                    // selected file lies under a VUI folder.
                    WINGSExists = chkWINGS.Checked && (this.ServiceExists("ThinfinityVUISvcMgr") || this.ServiceExists("DorlevelWings")) && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.ShortPath.ToUpperInvariant().Contains("VUI"));
                    NETSRV90Exists = chkKullSer.Checked && this.ServiceExists("NetSrv90") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("NETSRV90.EXE"));
                    NotificationExists = chkNotification.Checked && this.ServiceExists("DorlevelNotificationService") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("NOTIFICATION"));
                    EntegratorExists = chkEnt.Checked && this.ServiceExists("DorlevelIntegratorService") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("ENTEGRATOR"));
                    AgentExists = ChkAgentServis.Checked && this.ServiceExists("LogoServicesAgentLight") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.ShortPath.ToUpperInvariant().Contains("AGENT"));
                    RestExists = ChkRestServis.Checked && this.ServiceExists("Dorlevel NetOpenX Rest Service") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("NOXRESTSETUP"));
                    HealthCheckExists = ChkHealthCheckServis.Checked && this.ServiceExists("Dorlevel Services HealthChecker") && this.PatchList.SelectMany(s => s.FileList).Any(c => c.Selected && c.FileName.ToUpperInvariant().Contains("NETSISSERVICESHEALTHCHECKERSETUP"));
                    // These three depend only on the service being installed, not on the menu or
                    // the selected files.
                    NetUpdateServiceExists = this.ServiceExists("NetUpdateService");
                    KetsDocPlaceExist = this.ServiceExists("KetsDocPlaceService");
                    KetsDocPlaceRestExist = this.ServiceExists("KetsDocPlaceRestService");
                }
                ToggleButton(btnUpdate, false);
                // Captured before bw starts, because copying clears Selected on every copied file.
                SelectedPatchListToCompress = PatchList.Where(x => x.FileList.Count(f => f.Selected) > 0).ToList();
                bw.RunWorkerAsync();
            }
            else
            {
                lblInfo.Text = "Seçili dosya olmadığından kopyalama başlatılamadı.";
            }
        }

        /// <summary>
        /// Asks for confirmation only on the Retry path while post-update work is pending; the
        /// KetsDocPlace flags are not part of this check. While the backup worker runs, closing is
        /// always refused.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (SSoUpdateExists || DbUpdateExists || RegKontrolExists || WINGSExists || NETSRV90Exists || NotificationExists || EntegratorExists || AgentExists || RestExists || HealthCheckExists || NetUpdateServiceExists)
            {
                if (DoNotChangeButtons && !Completed)
                    e.Cancel = MessageBox.Show(this, "Güncelleme Sonrası işlemleri yapılmadı. Çıkış yapmak istediğinize emin misiniz ?", "Dikkat!", MessageBoxButtons.YesNo) == DialogResult.No;
            }
            if (bwSaveLastUpdateInformation.IsBusy)
            {
                MessageBox.Show("Güncelleme dosyalarının yedeklenmesi devam etmektedir, lütfen bekleyiniz.");
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread. Services are stopped one by one; if any stop fails
        /// the method returns before copying, services already stopped stay stopped, and
        /// RunWorkerCompleted still runs with the selected files unchanged. Each selected file then
        /// has its existing target backed up, is copied over it and marked current; failures are
        /// sorted into locked files and other errors.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            ToggleButton(btnUpdate, false);

            DorlevelSetVersionBeforeUpdate = Utils.GetEphesusVersion();

            List<DorlevelFile> FileList = this.PatchList.SelectMany(s => s.FileList).ToList();

            CheckWingsVersion(FileList);

            #region Servisler durduruluyor

            LogMe.Add("Stopping Services", LogType.Trace);

            #region WINGS Servisi
            if (WINGSExists)
            {
                lblInfo.Text = "WINGS Servisi durduruluyor...";
                // The second name is tried only when stopping the first fails, for example when
                // only the second service is installed and the first call throws; the error shows
                // only if both fail.
                if (!StopService("ThinfinityVUISvcMgr") && !StopService("DorlevelWings"))
                {
                    MessageBox.Show("WINGS Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            #endregion

            #region Kullanıcı Servisi
            if (NETSRV90Exists)
            {
                lblInfo.Text = "Kullanıcı Servisi durduruluyor...";
                if (!StopService("NetSrv90"))
                {
                    MessageBox.Show("Kullanıcı Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            #endregion

            #region Bildirim Servisi
            if (NotificationExists)
            {
                lblInfo.Text = "Bildirim Servisi durduruluyor...";
                if (!StopService("DorlevelNotificationService"))
                {
                    MessageBox.Show("Bildirim Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            #endregion

            #region Agent Servisi

            if (AgentExists)
            {
                lblInfo.Text = "Agent Servisi durduruluyor...";
                if (!StopService("LogoServicesAgentLight"))
                {
                    MessageBox.Show("Agent Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

            }

            if (RestExists)
            {
                lblInfo.Text = "NetOpenX REST Servisi durduruluyor...";
                if (!StopService("Dorlevel NetOpenX Rest Service"))
                {
                    MessageBox.Show("NetOpenX Rest Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (KetsDocPlaceExist)
            {
                lblInfo.Text = "KetsDocPlace Servisi durduruluyor...";
                if (!StopService("KetsDocPlaceService"))
                {
                    MessageBox.Show("KetsDocPlace Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }

            if (KetsDocPlaceRestExist)
            {
                lblInfo.Text = "KetsDocPlaceRest Servisi durduruluyor...";
                if (!StopService("KetsDocPlaceRestService"))
                {
                    MessageBox.Show("KetsDocPlaceRest Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            if (HealthCheckExists)
            {
                lblInfo.Text = "Dorlevel Services HealthChecker durduruluyor...";
                if (!StopService("Dorlevel Services HealthChecker"))
                {
                    MessageBox.Show("Dorlevel Servisleri HealthChecker Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // After a successful stop the thread waits five more seconds before copying.
            if (NetUpdateServiceExists)
            {
                lblInfo.Text = "NetUpdateService durduruluyor...";
                if (!StopService("NetUpdateService"))
                {
                    MessageBox.Show("NetUpdateService Servisi durdurmada hata. Servisi kendiniz durdurmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else System.Threading.Thread.Sleep(5000);
            }
            #endregion

            #endregion
            int Cnt = 0;
            int SelectedCount = FileList.Count(c => c.Selected);
            pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Maximum = SelectedCount));
            pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Value = 0));

            #region Backup dizininin yaratılması
            // One backup folder per day, named Update plus yyyyMMdd; running again on the same day
            // overwrites earlier backups of the same file.
            string SavePath = Path.Combine(DorlevelDirectory, "Update" + DateTime.Now.ToString("yyyyMMdd"));
            Directory.CreateDirectory(SavePath);
            #endregion

            #region Dosyaların kopyalanması

            LogMe.Add("---------Güncellenen Dosyalar---------", LogType.Trace);

            List<string> LockedFiles = new List<string>();

            // Files are copied in PatchList order, newest patch first; Cnt drives the progress
            // bar.
            foreach (var file in FileList.Where(s => s.Selected))
            {
                Cnt++;
                pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Value = Cnt));
                lblInfo.Text = "Güncelleme yapılıyor: " + this.pbStatus.Value + " / " + SelectedCount;
                try
                {
                    FileInfo Target = new FileInfo(file.TargetPath);
                    if (Target.Exists)
                    {
                        #region Overwrite edilecek dosyanın varsa eskisini yedekle
                        // The backup keeps the patch-relative folder, so a file with ShortPath
                        // "Ortak\" is saved as SavePath\Ortak\a.dll; for EXEFILES routed files
                        // this is the patch folder, not the target's.
                        Directory.CreateDirectory(Path.Combine(SavePath, file.ShortPath));
                        Target.CopyTo(Path.Combine(SavePath, file.ShortPath, file.FileName), true);
                        #endregion
                    }


                    FileInfo Source = new FileInfo(file.SourcePath);

                    bool Exists = false;
                    // Only folders FillFileList recorded as missing are created; a failure here is
                    // ignored and then shows up as a copy failure below.
                    if (ExistingTargetDict.TryGetValue(Path.GetDirectoryName(file.TargetPath), out Exists))
                    {
                        if (!Exists)
                        {
                            try
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(file.TargetPath));
                            }
                            catch
                            {
                            }
                        }
                    }

                    Source.CopyTo(file.TargetPath, true);

                    // When the user service is being updated, its binary is also copied into the
                    // Windows folder.
                    if (NETSRV90Exists && file.FileName.ToUpperInvariant().Contains("NETSRV90.EXE"))
                    {
                        Source.CopyTo(Environment.GetEnvironmentVariable("windir") + "\\NetSrv90.exe", true);
                    }
                    // Mirrors what UpdateFileDetails sets for current files, so FillHataliList
                    // skips this file and the row takes the current colours.
                    file.Status = "Güncel";
                    file.IsAlreadyUpdated = true;
                    file.IsUpdateable = false;
                    file.Selected = false;
                    file.TargetVersion = file.SourceVersion;
                    file.TargetDate = file.SourceDate;
                    LogMe.Add(file.FileName, LogType.Trace);
                    var hucCell = dgFiles.Rows[file.ItemIndex].Cells[this.colStatus.DisplayIndex];
                    var hucCellStyle = hucCell.Style;
                    hucCellStyle.BackColor = Color.FromArgb(255, 237, 204);
                    hucCellStyle.ForeColor = Color.FromArgb(255, 120, 0);
                    dgFiles.Invoke((MethodInvoker)(() => { dgFiles.Rows[file.ItemIndex].Cells[this.colSelected.DisplayIndex].ReadOnly = true; }));

                }
                catch
                {
                    // Sorts the failure: if the target exists and can be opened exclusively it was
                    // not locked, so the status becomes Hata!; IOException on opening means in
                    // use, so the file is unselected and added to LockedFiles. A missing target
                    // matches neither, and the status stays as it was. Either way the status is
                    // not Güncel, so FillHataliList reports the file.
                    FileInfo fii = new FileInfo(file.TargetPath);
                    FileStream fs = null;
                    try
                    {
                        if (fii.Exists)
                        {
                            fs = fii.Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                            file.Status = "Hata!";
                        }
                    }
                    catch (IOException)
                    {
                        LockedFiles.Add(file.FileName);
                        file.Status = "Kullanımda";
                        file.Selected = false;
                        file.IsUpdateable = false;
                        var hucCell = dgFiles.Rows[file.ItemIndex].Cells[this.colStatus.DisplayIndex];
                        var hucCellStyle = hucCell.Style;
                        hucCellStyle.BackColor = Color.FromArgb(255, 213, 214);
                        hucCellStyle.ForeColor = Color.FromArgb(254, 101, 101);
                        dgFiles.Invoke((MethodInvoker)(() => { dgFiles.Rows[file.ItemIndex].Cells[this.colSelected.DisplayIndex].ReadOnly = true; }));
                    }
                    finally
                    {
                        if (fs != null) fs.Close();
                    }
                }
            }

            // Locked file names go to the log after the list of updated ones.
            if (LockedFiles.Count > 0)
            {
                LogMe.Add("---------Güncellenemeyen Dosyalar---------", LogType.Trace);
                foreach (var itemr in LockedFiles)
                    LogMe.Add(itemr, LogType.Trace);
            }
            LogMe.Add("---------Dosya Güncelleme Sonu---------", LogType.Trace);
            dgFiles.Invoke((MethodInvoker)(() => dgFiles.Refresh()));
            ToggleButton(btnUpdate, true);
            #endregion

        }

        /// <summary>
        /// Every listed file whose status is not Güncel, selected or not; after a copy this
        /// includes unticked updateable files as well as failures.
        /// </summary>
        private List<DorlevelFile> FillHataliList()
        {
            var lst = new List<DorlevelFile>();
            foreach (var fl in this.PatchList.SelectMany(s => s.FileList).ToList())
                if (fl.Status != "Güncel")
                    lst.Add(fl);
            return lst;
        }

        /// <summary>
        /// Runs on the UI thread after copying, in order: refresh the menu, RegKontrol, record the
        /// after-version, SSO setup, integrator setup, restart the user service, DbUpdate, restart
        /// the other services, install the health checker, then start the backup worker. Start
        /// failures show a message but do not stop later steps. Nothing in it is awaited, so it
        /// runs to the end before returning.
        /// </summary>
        private async Task UpdateServices()
        {
            // Copied files are no longer selected or updateable, so their actions leave the menu
            // here; the flags fixed in btnUpdate_Click still decide what runs.
            ProcessActionButtons();
            if (RegKontrolExists)
                StartRegKontrol();

            // Highest version over all listed patches, such as 9.0.41 from patches 9.0.40 and
            // 9.0.41, whether or not their files were selected.
            DorlevelSetVersionAfterUpdate = this.PatchList.Max(x => x.PatchVersion).ToString();

            if (SSoUpdateExists)
            {
                if (Program.IsLocalSSO)
                    StartSSOSetup();
                else
                    MessageBox.Show("Uzak SSO servisi güncelleştirmesi manuel yapılmaktadır, lütfen patch'in kurulum dizinindeki SSO kurulumunu ilgili bilgisayarda çalıştırmayı unutmayınız.", "Bilgi", MessageBoxButtons.OK);
            }
            if (EntegratorExists)
                StartEntSetup();
            #region Servisler başlatılıyor

            LogMe.Add("-------Servisler Başlatılıyor----------", LogType.Trace);

            #region Kullanıcı Servisi
            if (NETSRV90Exists)
            {
                Completed = false;
                lblInfo.Text = "Kullanıcı Servisi başlatılıyor...";
                if (!StartService("NetSrv90"))
                {
                    MessageBox.Show("Kullanıcı Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region DbUpdate
            if (DbUpdateExists)
                StartDbUpdate();
            #endregion

            #region AgentServisi
            if (AgentExists)
            {
                Completed = false;
                lblInfo.Text = "Agent Servisi başlatılıyor...";
                if (!StartService("LogoServicesAgentLight"))
                {
                    MessageBox.Show("Agent Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region WINGS Servisi
            if (WINGSExists)
            {
                Completed = false;
                lblInfo.Text = "WINGS Servisi başlatılıyor...";
                if (!StartService("ThinfinityVUISvcMgr") && !StartService("DorlevelWings"))
                {
                    MessageBox.Show("WINGS Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region NOX REST Servisi
            if (RestExists)
            {
                Completed = false;
                lblInfo.Text = "NetOpenX Rest Servisi başlatılıyor...";
                if (!StartService("Dorlevel NetOpenX Rest Service"))
                {
                    MessageBox.Show("NetOpenX Rest Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region Bildirim Servisi
            if (NotificationExists)
            {
                Completed = false;
                lblInfo.Text = "Bildirim Servisi başlatılıyor...";
                if (!StartService("DorlevelNotificationService"))
                {
                    MessageBox.Show("Bildirim Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region KetsDocPlace servisi
            if (KetsDocPlaceExist)
            {
                Completed = false;
                lblInfo.Text = "KetsDocPlace Servisi başlatılıyor...";
                if (!StartService("KetsDocPlaceService"))
                {
                    MessageBox.Show("KetsDocPlace Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region KetsDocPlaceRest servisi
            if (KetsDocPlaceRestExist)
            {
                Completed = false;
                lblInfo.Text = "KetsDocPlaceRest Servisi başlatılıyor...";
                if (!StartService("KetsDocPlaceRestService"))
                {
                    MessageBox.Show("KetsDocPlaceRest Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion

            #region HealthCheck

            if (HealthCheckExists)
            {
                StartOrInstallHealthCheckService();
            }
            #endregion

            #region NetUpdateService servisi
            // Checked again instead of reusing the flag, so a NetUpdateService installed by this
            // update is started as well.
            NetUpdateServiceExists = ServiceExists("NetUpdateService");
            if (NetUpdateServiceExists)
            {
                if (!StartService("NetUpdateService"))
                {
                    MessageBox.Show("NetUpdateService Servisi başlatmada hata. Servisi kendiniz başlatmayı deneyin.", "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            #endregion
            #endregion

            // Compression and saving run in the background; Completed becomes true only when that
            // worker finishes.
            bwSaveLastUpdateInformation.RunWorkerAsync();

            LogMe.Add("Güncelleme Tamamlandı.", LogType.Trace);
        }

        /// <summary>
        /// Resets Completed and runs the silent install; this method does not start the service
        /// itself.
        /// </summary>
        private void StartOrInstallHealthCheckService()
        {
            Completed = false;
            InstallHealthCheckService();
        }

        private void InstallHealthCheckService()
        {
            // msiexec /i with /qn installs the package from DorlevelDirectory\Kurulum without UI
            // and waits for it; any failure is ignored.
            ProcessStartInfo procStartInfo = new ProcessStartInfo();
            procStartInfo.CreateNoWindow = true;
            procStartInfo.FileName = "msiexec.exe";
            procStartInfo.Arguments = $"/i \"{Path.Combine(this.DorlevelDirectory, "Kurulum", "DorlevelServicesHealthCheckerSetup.msi")}\" /qn";
            procStartInfo.UseShellExecute = true;
            try
            {
                using (Process exeProcess = Process.Start(procStartInfo))
                {
                    exeProcess.WaitForExit();
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// When any file is not current, ErrorListForm decides: OK continues with the post-update
        /// steps anyway, Retry rescans with the action flags frozen, and any other result does
        /// nothing further, leaving stopped services stopped. With no failures the licence step may
        /// run, then UpdateServices.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var ErList = FillHataliList();
            if (ErList.Count > 0)
            {
                switch (new ErrorListForm(ErList) { TopMost = true }.ShowDialog())
                {
                    case DialogResult.OK:
                        UpdateServices();
                        break;
                    case DialogResult.Retry:
                        this.DoNotChangeButtons = true;
                        GetPatches();
                        FillGrid();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // ErList is empty in this branch, so the lookup finds nothing and only
                // DoThinfityVersionUpdateProcess decides.
                var epheWeb = ErList.Where(f => f.FileName == "EphesusWeb.exe").SingleOrDefault();
                if (epheWeb == null && DoThinfityVersionUpdateProcess)
                {
                    var obj = Program.GetClient(false).ReactivateLicense(0);
                    if (obj.ResultCode == Dorlevel.Framework.SsoService.SsoContracts.Enums.ResultCodes.Success)
                    {
                        MessageBox.Show(this, "Wings dosyaları ve lisans bilgileri güncellendi.\nWings yeni sürümünü kullanmak için Dorlevel90.exe üzerinden Wings kurulumu yapılmalıdır!!", "Dikkat!", MessageBoxButtons.OK);
                    }
                }
                UpdateServices();
            }

        }


        #endregion
        #endregion
        #endregion

        /// <summary>
        /// Supplies the description column's image: an icon when the row has notes, otherwise an
        /// empty 16x16 bitmap so the cell does not show the grid's default image for a missing
        /// value.
        /// </summary>
        private void dgFiles_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.ColumnIndex == this.dgFiles.Columns[this.colDescription.DisplayIndex].Index)
            {
                if ((this.dgFiles.Rows[e.RowIndex].DataBoundItem as DorlevelFile).Descriptions != null)
                {
                    e.Value = (Image)NetUpdate.Properties.Resources.ResourceManager.GetObject("_1009_BaseNF_16x16");
                }
                else
                {
                    Bitmap bitmap = new Bitmap(16, 16);
                    e.Value = bitmap;
                }
            }
        }

        private void btnDescriptions_Click(object sender, EventArgs e)
        {
            ShowAllChangeLog();
        }

        private void bntOnlineUsers_Click(object sender, EventArgs e)
        {
            UsersForm frmUsers = new UsersForm();
            frmUsers.ShowDialog();
        }

        /// <summary>
        /// Runs on the worker thread and blocks on each task, so compression finishes before the
        /// update information is saved.
        /// </summary>
        private void bwSaveLastUpdateInformation_DoWork(object sender, DoWorkEventArgs e)
        {
            NetUpdateServiceManager.Self.CompressPatches(SelectedPatchListToCompress).Wait();
            NetUpdateServiceManager.Self.SaveLastUpdateInformation(SelectedPatchListToCompress, DorlevelSetVersionBeforeUpdate, DorlevelSetVersionAfterUpdate, lblInfo).Wait();
        }

        /// <summary>
        /// Marks the whole run complete, so closing no longer asks, and fills the progress bar.
        /// </summary>
        private void bwSaveLastUpdateInformation_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Completed = true;
            lblInfo.Text = "Güncelleme Tamamlandı.";
            this.pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Style = System.Windows.Forms.ProgressBarStyle.Continuous));
            this.pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Maximum = 100));
            this.pbStatus.Invoke((MethodInvoker)(() => this.pbStatus.Value = 100));

            ToggleButton(this.btnUpdate, true);
        }

        /// <summary>
        /// Starts the service and waits up to 20 seconds for Running; any exception, including a
        /// missing service or a timeout, is logged and gives false.
        /// </summary>
        private bool StartService(string serviceName)
        {
            LogMe.Add(serviceName + " servisi başlatılıyor", LogType.Trace);
            int timeoutMilliseconds = 20000;
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                return true;
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, serviceName + " servisi başlatılırken hata alındı!");
                return false;
            }
        }

        /// <summary>
        /// Waits up to 10 seconds for Stopped. A service that cannot accept a stop, such as one
        /// already stopped, returns true without waiting; a missing service or a timeout is logged
        /// and gives false.
        /// </summary>
        private bool StopService(string serviceName)
        {
            LogMe.Add(serviceName + " servisi durduruluyor", LogType.Trace);
            int timeoutMilliseconds = 10000;
            ServiceController service = new ServiceController(serviceName);
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                if (service.CanStop)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
                return true;
            }
            catch (Exception ex)
            {
                LogMe.Add(ex, serviceName + " servisi durdurulurken hata alındı!");
                return false;
            }
        }
    }
}
