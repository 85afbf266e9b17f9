/*
 * Finds, downloads and unpacks update packages newer than the locally installed executable. The
 * constructor reads the installed version from the executable's file version and the approved
 * upper version from the first license returned by the client. ListFiles fetches the JSON index
 * over HTTP. It keeps packages that are newer than the install and have no matching local folder,
 * disables those above the approved version, and merges same-build entries. DownloadFile then
 * pulls a chosen archive over FTP into the parent directory, and DecompressFile extracts it there.
 * Both methods drive the shared pb and lbl controls, which must be assigned before they are
 * called.
 */
using FluentFTP;
using Microsoft.VisualBasic;
using Dorlevel.Framework.SsoService.SsoContracts.Response;
using Dorlevel.Services.SsoAdminConsole.Config;
using Newtonsoft.Json;
using SharpCompress.Archives;
using SharpCompress.Archives.Rar;
using SharpCompress.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;

namespace NetUpdate
{
    class FtpController
    {
        string ftpAdd = "https://download.vendor.example/Windows/NETSISERP/";
        string jsonFile = "files.json";
        /// <summary>
        /// While empty, DownloadFile assigns no credentials and connects with the FTP client's
        /// default login.
        /// </summary>
        string ftpUserName = "";
        string ftpPass = "";
        /// <summary>
        /// Downloads, extraction targets and the existing-version folder checks all resolve under
        /// this path.
        /// </summary>
        string localPath = "../";
        string EphesusVersion = "";
        public Version EphesusVersionInfo;
        public string OnayliLisans = "";
        public Version OnayliLisansInfo;
        string FileRootPath = "";
        /// <summary>
        /// Progress sink handed to the FTP download; each report is marshalled onto the controls'
        /// UI thread through Invoke.
        /// </summary>
        public class Progres<T> : IProgress<FtpProgress>
        {
            public ProgressBar pb;
            public Label lbl;
            public string Filename;
            public int FileSize;
            public void Report(FtpProgress value)
            {
                double downloaded = 0;
                // Progress is a percentage, so a 20 MB file at 25 gives 5 MB downloaded.
                downloaded = (((double)FileSize) * (value.Progress / 100));
                pb.Invoke((MethodInvoker)delegate {
                    // Scales 0–100 percent onto the 10,000,000 maximum set in DownloadFile, e.g.
                    // 42.5 gives 4,250,000.
                    pb.Value = (int)(value.Progress * 100000);
                });
                lbl.Invoke((MethodInvoker)delegate {
                    lbl.Text = "İndiriliyor : " + Filename +
                    "      " + (downloaded / 1024/1024).ToString("F2")+ " MB"+ 
                    "      % "+value.Progress.ToString("F2")+ 
                    "      " + value.TransferSpeedToString();
                });
            }
        }
        public ProgressBar pb;
        public Label lbl;

        public FtpController()
        {
            LogMe.Add("Creating FTP Controller",LogType.Trace);
            // Throws if the executable is missing; its file version is the baseline that
            // CheckVersion compares every package against.
            EphesusVersion = FileVersionInfo.GetVersionInfo("../TEMELSET/EPHESUS.EXE").FileVersion;
            EphesusVersionInfo = Version.Parse(EphesusVersion);
            OnayliLisansInfo = GetOnayliVersiyon();
        }

        public Version GetOnayliVersiyon()
        {
            var client = Program.GetClient(false);
            GetLicensesResponse response = client.GetLicenses("0");
            // Only the first license summary is used, so an empty list throws here.
            String version = response.LicenseSummaries[0].Version;
            OnayliLisans = version;
            Version vs = Version.Parse(version);
            if (vs.Revision < 0) vs = Version.Parse(version+".9999");
            return vs;
        }

        /// <summary>
        /// True only when the package version is strictly newer than the installed one.
        /// </summary>
        bool CheckVersion(PackageFile file) {
            Version pf = Version.Parse(file.FileVersion);
            return pf.CompareTo(EphesusVersionInfo) > 0;
        }
        bool IfExists(PackageFile file)
        {
            string dir = file.FileVersion.Replace('.', '_');
            return Directory.Exists(localPath + dir);
        }
        void MergeFiles(List<PackageFile> list)
        {
            // Ascending order puts a build's set (revision 0) directly before its patches, so
            // same-build entries are adjacent.
            list.Sort((emp1, emp2) => emp1.VersionInfo.CompareTo(emp2.VersionInfo));
            for (int i = 0; i < list.Count - 1; i++)
            {
                if (list[i].VersionInfo.Major == list[i+1].VersionInfo.Major && list[i].VersionInfo.Minor == list[i + 1].VersionInfo.Minor && list[i].VersionInfo.Build == list[i + 1].VersionInfo.Build)
                {
                    // Same-build entries of the installed build stay separate; other same-build
                    // entries collapse into the later one.
                    if (list[i].VersionInfo.Major != EphesusVersionInfo.Major || list[i].VersionInfo.Minor != EphesusVersionInfo.Minor || list[i].VersionInfo.Build != EphesusVersionInfo.Build)
                    {
                        list[i + 1].Files.AddRange(list[i].Files);
                        list[i + 1].FileType = FileTypes.ftSetPatch;
                        // The later entry takes the earlier entry's document link, even when that
                        // link is null.
                        list[i + 1].DocumentURL = list[i].DocumentURL;
                        if(list[i + 1].DocumentURL != null)
                        list[i + 1].DocumentURLMessage = "Tıklayın...";
                        list[i + 1].FileSizeKB = list[i + 1].FileSizeKB + list[i].FileSizeKB;
                        list.RemoveAt(i);
                        // Steps back so the merged entry is compared with the next one, letting
                        // three or more same-build entries fold into one.
                        i--;
                    }
                }
                
            }
            // The final order is newest first.
            list.Sort((emp1, emp2) => emp2.VersionInfo.CompareTo(emp1.VersionInfo));
        }

        public List<PackageFile> ListFiles()
        {
            LogMe.Add("Reading JSON file",LogType.Trace);
            WebClient wc = new WebClient();
            var stream = wc.OpenRead(ftpAdd+jsonFile);
            var sw = new StreamReader(stream);
            // Release dates in the index are parsed as day/month/year.
            var myDeserializedClass = JsonConvert.DeserializeObject<JSONFileStructure>(sw.ReadToEnd(), new JsonSerializerSettings { DateFormatString = "dd/MM/yyyy" });
            FileRootPath = myDeserializedClass.FileRootPath;
            List<PackageFile> lst = new List<PackageFile>();
            LogMe.Add("Reading package files", LogType.Trace);
            foreach (PackageFile fls in myDeserializedClass.Files)
            {
                if (CheckVersion(fls) && !IfExists(fls))
                {
                    fls.VersionInfo = Version.Parse(fls.FileVersion);
                    fls.Files = new List<string>();
                    fls.Files.Add(fls.FilePath);
                    // Revision 0 marks a full set; any other revision is a patch.
                    if (fls.VersionInfo.Revision == 0)
                        fls.FileType = FileTypes.ftSet;
                    else
                        fls.FileType = FileTypes.ftPatch;
                    // Divides the size read from the index by 1024 once, before MergeFiles sums
                    // the sizes.
                    fls.FileSizeKB = fls.FileSizeKB / 1024;
                    
                    if(fls.DocumentURL != null)
                        fls.DocumentURLMessage = "Tıklayın...";
                    // Packages above the approved license version stay in the list but are marked
                    // disabled.
                    if (fls.VersionInfo.CompareTo(OnayliLisansInfo) > 0) fls.Disabled = true;
                    lst.Add(fls);
                }
            }
            MergeFiles(lst);
            LogMe.Add("Package file count : " + lst.Count.ToString(), LogType.Trace);
            // Callers get null rather than an empty list when no package qualifies.
            if (lst.Count > 0)
            {
                return lst;
            }
            else
                return null;
        }

        public bool DownloadFile(string FileName)
        {
            try
            {
                LogMe.Add("Downloading " + FileName, LogType.Trace);
                // The local name drops the "Archive" text, so the file is written under localPath
                // rather than under an Archive folder.
                string path = FileName.Replace("Archive", "");
                lbl.Invoke((MethodInvoker)delegate {
                    lbl.Text = "İndiriliyor : " + FileName;});
                IPHostEntry hostEntry = Dns.GetHostEntry("download.vendor.example");
                // Connects to the first resolved address rather than to the host name.
                var host = hostEntry.AddressList[0];
                using (var ftp = new FtpClient())
                {
                    ftp.Host = host.ToString();
                    if (ftpUserName != "")
                        ftp.Credentials = new NetworkCredential(ftpUserName, ftpPass);
                    ftp.Connect();
                    ftp.SetWorkingDirectory("/Windows/NETSISERP");

                    // The size feeds the megabyte figure shown in progress reports.
                    var fileSize = ftp.GetFileSize(FileName);

                    pb.Invoke((MethodInvoker)delegate {
                        pb.Maximum = 10000000;
                        pb.Value = 0;});


                    path = localPath + path;

                    var progress = new Progres<FtpProgress>() { pb = pb, lbl = lbl, Filename = FileName, FileSize = (int)fileSize };
                    // An existing local file is appended to rather than replaced, and no
                    // verification runs after the transfer.
                    ftp.DownloadFile(path,FileName, FtpLocalExists.Append, FtpVerify.None, progress.Report);
                    ftp.Disconnect();
                    LogMe.Add("Downloaded " + FileName, LogType.Trace);
                }

                return true;
            }
            catch (Exception ex)
            {
                LogMe.Add("Error on downloading the package file : " + FileName + " Message:"+ex.Message, LogType.Info);
                return false;
            }
        }

        public bool DecompressFile(string Filename)
        {
            string filename = Filename;
            // Strips the "Archive/" prefix to find the downloaded file under localPath.
            filename = filename.Replace("Archive/", "");
            LogMe.Add("Decompressing : " + filename, LogType.Trace);
            try
            {
                

                lbl.Invoke((MethodInvoker)delegate {
                    lbl.Text = "Açılıyor : " + filename;
                });
                


                pb.Invoke((MethodInvoker)delegate {
                    // Uses the marquee style because extraction reports no progress.
                    pb.Style = ProgressBarStyle.Marquee;
                });
                filename =   localPath + filename;
                // Captured before extraction so that the archive can be deleted afterwards.
                var fileType = new FileInfo(filename);
                ///Aşağıda açıyoruz
                using (RarArchive archive = RarArchive.Open(filename,null))
                {
                    // Directories are skipped because ExtractFullPath recreates them from each
                    // file's entry path. Existing files are overwritten and their timestamps are
                    // preserved.
                    foreach (var entry in archive.Entries.Where(entry => !entry.IsDirectory))
                    {
                        entry.WriteToDirectory(localPath, new ExtractionOptions()
                        {
                            ExtractFullPath = true,
                            Overwrite = true,
                            PreserveFileTime = true,
                            
                        });
                    }
                }
                // The archive is deleted only after every entry has been extracted; if extraction
                // fails, it stays on disk.
                fileType.Delete();
                LogMe.Add("Decompressed " + filename, LogType.Trace);
                return true;
            }
            catch (Exception ex)
            {
                LogMe.Add("Error on Decompressing the package file : " + filename + " Message:" + ex.Message, LogType.Info);
                return false;
            }
        }

    }
}
