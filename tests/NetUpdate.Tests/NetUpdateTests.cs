/*
 * Drives NetUpdate's forms and Program calls against locally started SSO and update service
 * processes, with a throw-away installation folder for each test. StandIns is a class fixture: it
 * is built once for the test class, starts both processes, writes the registry values and
 * Program.SsoServicePath, and kills the processes at the end. Each NetUpdateTests instance creates
 * a fresh temp folder and first logs off every online user, so login counts start from zero. Tests
 * write patch folders named like 9_0_40 with Write, list them through a hidden MainForm in
 * ListPatches, call handlers by reflection, and pump the message loop with PumpUntil while
 * MainForm's workers run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Windows.Forms;
using Dorlevel.Framework.SsoService.SsoContracts.Enums;
using Microsoft.Win32;
using NetUpdate;
using Xunit;
using static NetUpdate.MainForm;
using static Tests.StandIn;

namespace NetUpdate.Tests
{
    // Starts the SSO and NetUpdate service stand-ins on free local ports and writes the registry values
    // NetUpdate reads, pointing at them.
    public sealed class StandIns : IDisposable
    {
        /// <summary>
        /// The test assembly's folder. The process test copies every file in it into the
        /// installation.
        /// </summary>
        public readonly string Bin = Path.GetDirectoryName(typeof(StandIns).Assembly.Location);
        /// <summary>
        /// Kept so that Get can reach the update service's HTTP routes on the same port.
        /// </summary>
        public readonly int NetUpdatePort = FreePort();
        private readonly Process _sso, _netUpdate;

        public StandIns()
        {
            string sso = "localhost:" + FreePort() + "/DorlevelSsoService";
            _sso = Start("SsoService.exe", "net.tcp://" + sso);
            _netUpdate = Start("NetUpdateService.exe", NetUpdatePort.ToString());
            Program.SsoServicePath = sso;
            using (var dorlevel = Registry.LocalMachine.CreateSubKey(@"Software\Dorlevel\9.0"))
            {
                dorlevel.SetValue("Sso", sso);
                dorlevel.SetValue("CurrentAppVer", "9.0.9.0");
            }
            // The port goes under the WOW6432Node path, which is a different key from the one
            // holding Sso and CurrentAppVer.
            using (var port = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\WOW6432Node\Dorlevel\9.0"))
                port.SetValue("NetUpdateServicePort", NetUpdatePort.ToString());
        }

        /// <summary>
        /// Blocks on Result and returns the response body as text. Tests use it to read what the
        /// update service recorded.
        /// </summary>
        public string Get(string route)
        {
            using (var client = new HttpClient())
                return client.GetStringAsync("http://localhost:" + NetUpdatePort + "/" + route).Result;
        }

        public void Dispose()
        {
            _sso.Kill();
            _netUpdate.Kill();
        }
    }

    public class NetUpdateTests : IClassFixture<StandIns>, IDisposable
    {
        private readonly StandIns _standIns;
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder, and Dispose
        /// deletes it recursively.
        /// </summary>
        private readonly string _install = Path.Combine(Path.GetTempPath(), "netupdate-" + Guid.NewGuid().ToString("N"));

        public NetUpdateTests(StandIns standIns)
        {
            _standIns = standIns;
            Directory.CreateDirectory(_install);
            // Clears sessions left over from earlier tests. ActiveUsers relies on this when it
            // counts exactly two rows.
            Program.LogoffOnlineUsers();
        }

        public void Dispose()
        {
            Directory.Delete(_install, true);
        }

        /// <summary>
        /// Looks only at non-public instance fields declared on the runtime type itself. Unlike
        /// Ui.Get, it does not walk up the base types.
        /// </summary>
        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Calls an event handler directly, with a null sender and EventArgs.Empty, as a click on
        /// the button would.
        /// </summary>
        private static void Click(object owner, string handler)
        {
            owner.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(owner, new object[] { null, EventArgs.Empty });
        }

        // Pumps the messages the form's worker threads invoke, until done and then for a settling time,
        // so that a worker has finished before the test goes on.
        private static void PumpUntil(Func<bool> done)
        {
            // settled stays at MaxValue until done() first returns true, and then becomes that
            // moment plus 500 ms. For example, if done() turns true at 1.2 s, pumping stops at
            // about 1.7 s. The 60-second assert is checked on every pass.
            var watch = Stopwatch.StartNew();
            var settled = TimeSpan.MaxValue;
            while (watch.Elapsed < settled)
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "timed out");
                if (settled == TimeSpan.MaxValue && done())
                    settled = watch.Elapsed + TimeSpan.FromMilliseconds(500);
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private string Write(string relativePath, string text, DateTime? time = null)
        {
            string path = Path.Combine(_install, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            // Listing compares write times: an installed file older than its patch copy counts as
            // updatable, and a newer one counts as current. The time defaults to now.
            File.SetLastWriteTime(path, time ?? DateTime.Now);
            return path;
        }

        // Two patch folders of one's own over an installed file: 9_0_40 is the newest (9_0_9 sorts
        // before it as a version, not as text).
        private void WritePatches()
        {
            // The installed a.txt is older than both patch copies, so a.txt counts as updatable.
            Write("Rapor/a.txt", "installed", new DateTime(2020, 1, 1));
            Write("9_0_9/Rapor/a.txt", "9.0.9", new DateTime(2021, 1, 1));
            Write("9_0_9/Rapor/old.txt", "9.0.9", new DateTime(2021, 1, 1));
            Write("9_0_40/Rapor/a.txt", "9.0.40", new DateTime(2022, 1, 1));
            Write("9_0_40/Rapor/b.txt", "9.0.40", new DateTime(2022, 1, 1));
            // patch.xml sits only in 9_0_40 and describes a.txt with one note and a link, which
            // PatchSource later reads through LogForm.
            Write("9_0_40/patch.xml", "<Files><File><FileName>a.txt</FileName><Descriptions><Description link=\"http://localhost/a\">Rapor düzeltildi</Description></Descriptions></File></Files>");
        }

        // Lists the patches of the installation folder as MainForm does after the source dialog, on a form
        // whose windows exist but which is not shown.
        private MainForm ListPatches()
        {
            var form = new MainForm(true);
            // Reading each Handle creates that window without showing the form. Control.Invoke
            // needs the handle to exist before a worker can call it.
            var handles = new[] { form.Handle, Field<ProgressBar>(form, "pbStatus").Handle, Field<ToolStrip>(form, "tsMenu").Handle };
            form.DorlevelDirectory = _install;
            form.GetPatches();
            form.FillGrid(true);
            // The status text beginning with "Toplam Dosya" marks the end of the fill.
            PumpUntil(() => Field<ToolStripStatusLabel>(form, "lblInfo").Text.StartsWith("Toplam Dosya"));
            return form;
        }

        private static List<DorlevelFile> Files(MainForm form)
        {
            // Flattens the files of every patch into one list.
            return Field<List<DorlevelPatch>>(form, "PatchList").SelectMany(p => p.FileList).ToList();
        }

        [Fact]
        public void Login_RefusesAWrongPasswordAndAcceptsTheRightOne()
        {
            using (var login = new LoginForm())
            {
                login.txtUserName.Text = "admin";
                login.txtPassword.Text = "wrong";
                // A wrong password must set the message and leave DialogResult at None, so the
                // dialog stays open.
                login.Login();
                Assert.Equal("Hatalı kullanıcı adı veya şifre.", login.lblMessage.Text);
                Assert.Equal(DialogResult.None, login.DialogResult);

                login.txtPassword.Text = "admin";
                login.Login();
                Assert.Equal(DialogResult.OK, login.DialogResult);
                Assert.Equal("admin admin", Program.LoginInfo);
            }
        }

        [Fact]
        public void Start_WithUserAndPasswordArguments_ListsThePatchesOfTheInstallation()
        {
            WritePatches();
            // The whole test output folder is copied into a NetUpdate subfolder, so the program
            // runs from inside the installation that holds the patches.
            string folder = Path.Combine(_install, "NetUpdate");
            Directory.CreateDirectory(folder);
            foreach (var file in Directory.GetFiles(_standIns.Bin))
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            var program = Process.Start(new ProcessStartInfo("mono", "NetUpdate.exe admin admin") { WorkingDirectory = folder, UseShellExecute = false });
            try
            {
                // The run counts as successful once today's log file contains "Fill grid". The
                // loop fails early if the process exits.
                string log = Path.Combine(folder, "log", "Log_" + DateTime.Now.ToString("yyyy-MM-dd") + ".log");
                var watch = Stopwatch.StartNew();
                while (!(File.Exists(log) && File.ReadAllText(log).Contains("Fill grid")))
                {
                    Assert.False(program.HasExited, "NetUpdate ended");
                    Assert.True(watch.Elapsed < TimeSpan.FromSeconds(60), "no patch list");
                    System.Threading.Thread.Sleep(200);
                }
            }
            finally
            {
                // The finally block kills the program whether the wait passed or failed, then
                // waits for it to exit.
                program.Kill();
                program.WaitForExit();
            }
        }

        [Fact]
        public void PatchSource_ListsTheNewerFilesNewestPatchFirst()
        {
            WritePatches();
            using (var source = new FTPForm { PatchCount = 1 })
            {
                source.Show();
                Assert.True(source.rbLocal.Checked);
                // With a local source checked, Accept records LocalFolder as the patch type.
                source.Accept();
                Assert.Equal(PatchLocationType.LocalFolder, source.PatchType);
            }

            var form = ListPatches();
            var patches = Field<List<DorlevelPatch>>(form, "PatchList");
            // Newest first by version puts 9_0_40 before 9_0_9. A descending text sort would put
            // 9_0_9 first.
            Assert.Equal(new[] { "9_0_40", "9_0_9" }, patches.Select(p => p.PatchShortPath));
            var files = Files(form).OrderBy(f => f.FileName).ToList();
            // Each file is taken from its newest patch. a.txt exists installed and older, so it is
            // updatable. b.txt and old.txt have no installed copy, and old.txt exists only in
            // 9_0_9.
            Assert.Equal(new[] { "a.txt 9.0.40 Güncellenebilir", "b.txt 9.0.40 Yeni Dosya", "old.txt 9.0.9 Yeni Dosya" },
                files.Select(f => f.FileName + " " + f.PatchVersion + " " + f.Status));
            // The target drops the patch folder: 9_0_40/Rapor/a.txt maps to Rapor/a.txt under the
            // installation. files[0] is a.txt after the ordering by name.
            Assert.Equal(Path.Combine(_install, "Rapor", "a.txt"), files[0].TargetPath);

            using (var notes = new LogForm(files[0].Descriptions))
            {
                var note = Assert.Single(files[0].Descriptions.Descriptions);
                Assert.Equal("Rapor düzeltildi 9.0.40 http://localhost/a", note.Description + " " + note.PatchVersion + " " + note.Link);
                // LogForm binds the very list instance it was given, not a copy.
                Assert.Same(files[0].Descriptions.Descriptions, notes.dgDescriptions.DataSource);
            }

            Click(form, "btnRemoveAll_Click");
            Assert.DoesNotContain(Files(form), f => f.Selected);
            Click(form, "btnSelectAll_Click");
            Assert.All(Files(form), f => Assert.True(f.Selected));

            // A patch added after listing must appear on refresh, raising the total to 4 files
            // with 9_0_41 first.
            Write("9_0_41/Rapor/c.txt", "9.0.41");
            Click(form, "btnRefresh_Click");
            PumpUntil(() => Field<ToolStripStatusLabel>(form, "lblInfo").Text == "Toplam Dosya: 4");
            Assert.Equal("9_0_41", Field<List<DorlevelPatch>>(form, "PatchList")[0].PatchShortPath);
        }

        [Fact]
        public void Listing_LeavesOutAnExeFilesEntryWithoutTarget_AndTakesOnlyNetUpdateExeForTheUpdater()
        {
            WritePatches();
            // The EXEFILES entry has no licensed subfolder, so it is left out.
            // NetUpdateService.exe is listed as an ordinary file and, not being NetUpdate.exe,
            // leaves DeleteOnClose false.
            Write("9_0_40/EXEFILES/oku.txt", "9.0.40");
            Write("9_0_40/NetUpdate/NetUpdateService.exe", "9.0.40");

            var form = ListPatches();

            // The ordinal comparison puts the uppercase N before the lowercase names.
            Assert.Equal(new[] { "NetUpdateService.exe", "a.txt", "b.txt", "old.txt" }, Files(form).Select(f => f.FileName).OrderBy(n => n, StringComparer.Ordinal));
            Assert.False(Program.DeleteOnClose);
        }

        [Fact]
        public void ActiveUsers_ListsTheLoginsAndLogsOneOff()
        {
            object[] authParams;
            // Two logins with the same user make two online sessions.
            Program.GetClient().LoginToConsole("admin", "admin", LoginType.Normal, out authParams);
            Program.GetClient().LoginToConsole("admin", "admin", LoginType.Normal, out authParams);
            using (var users = new UsersForm())
            {
                users.Show();
                var grid = Field<DataGridView>(users, "dgUsers");
                Assert.Equal(2, grid.Rows.Count);

                Assert.True(Program.LogoffOnlineUser((SsoUser)grid.Rows[0].DataBoundItem));
                // The grid is refilled explicitly after the logoff, before the rows are counted
                // again.
                users.FillGrid();
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal(1, Program.GetOnlineCount());
            }
        }

        [Fact]
        public void Update_CopiesTheFilesWithABackupAndRecordsTheUpdate()
        {
            WritePatches();
            var form = ListPatches();
            Click(form, "btnUpdate_Click");
            PumpUntil(() => Field<ToolStripStatusLabel>(form, "lblInfo").Text == "Güncelleme Tamamlandı.");

            Assert.Equal("9.0.40", File.ReadAllText(Path.Combine(_install, "Rapor", "a.txt")));
            Assert.Equal("9.0.40", File.ReadAllText(Path.Combine(_install, "Rapor", "b.txt")));
            // The previous installed copy is kept under Update plus yyyyMMdd, at the same relative
            // path.
            Assert.Equal("installed", File.ReadAllText(Path.Combine(_install, "Update" + DateTime.Now.ToString("yyyyMMdd"), "Rapor", "a.txt")));
            Assert.All(Files(form), f => Assert.Equal("Güncel", f.Status));

            string last = _standIns.Get("api/updates/serverLastUpdateInfo");
            // The update service has recorded the new version and the zip names of both patches.
            Assert.Contains("\"NEWVERSION\":\"9.0.40\"", last);
            Assert.Contains("\"FILENAME\":\"9_0_40.zip\"", last);
            Assert.Contains("\"FILENAME\":\"9_0_9.zip\"", last);
        }

        [Fact]
        public void Update_ListsAFileThatCannotBeWrittenInTheErrorList()
        {
            WritePatches();
            // A file named Belge stands where patch 9_0_40 has a folder, so c.txt cannot be copied
            // to its target.
            Write("Belge", "a file where the patch has a folder");
            Write("9_0_40/Belge/c.txt", "9.0.40");
            var form = ListPatches();
            List<string> listed = null;
            // This is a Forms timer, so its ticks run on the UI thread during PumpUntil's
            // DoEvents. When ErrorListForm opens, the tick records the listed names and closes the
            // form with Cancel.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (sender, e) =>
            {
                var errors = Application.OpenForms.OfType<ErrorListForm>().FirstOrDefault();
                if (errors == null)
                    return;
                listed = ((List<DorlevelFile>)errors.dgFiles.DataSource).Select(f => f.FileName).ToList();
                errors.DialogResult = DialogResult.Cancel;
            };
            closer.Start();
            Click(form, "btnUpdate_Click");
            PumpUntil(() => listed != null);
            closer.Stop();

            Assert.Equal(new[] { "c.txt" }, listed);
            // The other files are still copied, even though one failed.
            Assert.Equal("9.0.40", File.ReadAllText(Path.Combine(_install, "Rapor", "a.txt")));
        }

        [Fact]
        public void Download_EndsInTheProgramsMessage_WhenTheLicenceServiceRefuses()
        {
            string folder = Path.Combine(_install, "NetUpdate");
            Directory.CreateDirectory(folder);
            Directory.CreateDirectory(Path.Combine(_install, "TEMELSET"));
            // The download path looks for TEMELSET/EPHESUS.EXE in the installation, and the test
            // copies FTPForm's own assembly to that name.
            File.Copy(typeof(FTPForm).Assembly.Location, Path.Combine(_install, "TEMELSET", "EPHESUS.EXE"));
            string current = Environment.CurrentDirectory;
            // The current directory is shared by the whole process, so the finally block restores
            // it.
            Environment.CurrentDirectory = folder;
            try
            {
                using (var source = new FTPForm { PatchCount = 0 })
                {
                    source.Show();
                    source.rbDownload.Checked = true;
                    source.Accept();
                    // When the licence service refuses, the form shows the message, binds no
                    // packages and stays open with DialogResult None.
                    Assert.StartsWith("İndirilecek paketler alınamadı: ", source.lblInfo.Text);
                    Assert.Null(source.dgPackages.DataSource);
                    Assert.Equal(DialogResult.None, source.DialogResult);
                }
            }
            finally
            {
                Environment.CurrentDirectory = current;
            }
        }

        [Fact]
        public void PatchRules_FolderNamesLicensedExecutablesAndVersions()
        {
            using (var form = new MainForm(true))
            {
                // A name of digit groups joined by underscores is a patch folder. A letter suffix
                // such as HR, or a plain name, is not one, and a trailing letter right after the
                // digits throws instead.
                Assert.True(form.IsPatchDirectory("9_0_40"));
                Assert.False(form.IsPatchDirectory("9_0_40HR"));
                Assert.False(form.IsPatchDirectory("Rapor"));
                Assert.Throws<Exception>(() => form.IsPatchDirectory("9_0_40b"));
                Assert.True(form.GetPatchVersion("9_0_40") > form.GetPatchVersion("9_0_9"));

                // Only executables under the EXEFILES subfolder named by TemelsetVersion are
                // valid, and other files such as a PDF are rejected.
                form.TemelsetVersion = "ENTERPRISE";
                var patch = new DorlevelPatch { PatchPath = _install, PatchVersion = new Version(9, 0, 40), FileList = new List<DorlevelFile>() };
                string sep = Path.DirectorySeparatorChar.ToString();
                Assert.True(form.IsValid(patch, _install + sep + "EXEFILES" + sep + "ENTERPRISE" + sep + "EPHESUS.EXE"));
                Assert.False(form.IsValid(patch, _install + sep + "EXEFILES" + sep + "STANDARD" + sep + "EPHESUS.EXE"));
                Assert.False(form.IsValid(patch, _install + sep + "notes.pdf"));
                // An executable under EXEFILES/ENTERPRISE/ is placed in the TemelSet folder of the
                // installation.
                Assert.Equal(Path.Combine(_install, "TemelSet", "EPHESUS.EXE"), new MainForm(true) { DorlevelDirectory = _install }.ProcessTargetPath("EXEFILES/ENTERPRISE/", "EPHESUS.EXE"));

                string target = Write("Rapor/a.txt", "installed", new DateTime(2022, 1, 1));
                var older = new DorlevelFile { SourcePath = Write("9_0_40/Rapor/a.txt", "9.0.40", new DateTime(2021, 1, 1)), TargetPath = target, ShortPath = "Rapor/", FileName = "a.txt", Status = "Güncellenebilir" };
                // The source is older than the installed file, so the status becomes Güncel. The
                // newer source below keeps Güncellenebilir.
                form.UpdateFileDetails(older, -1);
                Assert.Equal("Güncel", older.Status);
                var newer = new DorlevelFile { SourcePath = Write("9_0_41/Rapor/a.txt", "9.0.41", new DateTime(2023, 1, 1)), TargetPath = target, ShortPath = "Rapor/", FileName = "a.txt", Status = "Güncellenebilir" };
                form.UpdateFileDetails(newer, -1);
                Assert.Equal("Güncellenebilir", newer.Status);
            }
        }
    }
}
