/*
 * Drives the settings program through its forms on a virtual display, using the Ui helpers to find
 * controls by name, press them and collect the texts of the message boxes they raise. Each test
 * saves through a form and then reads the rows back with EImzaRepository. A computer name unique
 * to each test instance keeps its rows apart. StandIns, shared by the collection, supplies company
 * codes, the program directory and the database. Token tests use a SoftHsmToken's library, PIN and
 * slot. The chain test builds certificates with the openssl command line.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Enums;
using Dorlevel.EFatura.DataObjects.Repository;
using EFaturaContracts;
using EFaturaLibs.Tests;
using EFaturaSettings.Properties;
using Microsoft.Win32;
using Telerik.WinControls.UI;
using Xunit;
using static EFaturaSettings.Tests.Ui;

namespace EFaturaSettings.Tests
{
    // One test per job of the program, driven through its forms under Xvfb.
    [Collection("EFaturaSettings")]
    public class JobTests
    {
        /// <summary>
        /// Collection fixture injected by xUnit and shared by every test in the "EFaturaSettings"
        /// collection.
        /// </summary>
        private readonly StandIns _standIns;
        /// <summary>
        /// "PC" plus 12 hex characters of a new GUID, so rows saved under it belong to this test
        /// only.
        /// </summary>
        private readonly string _computer = "PC" + Guid.NewGuid().ToString("N").Substring(0, 12);

        public JobTests(StandIns standIns)
        {
            _standIns = standIns;
        }

        [Fact]
        public void Start_OpensTheMenuWithLicensedItemsDisabled_AndEachChildOnce()
        {
            // A VirtualStore copy of the keys is removed, with its subkeys, before the SSO address is read.
            const string virtualStore = @"Software\Classes\VirtualStore\MACHINE\SOFTWARE\Wow6432Node\Dorlevel";
            // An empty copy under the current user's VirtualStore, which the next call must
            // remove.
            Registry.CurrentUser.CreateSubKey(virtualStore + @"\9.0").Close();
            // The private method is called through reflection.
            Assert.EndsWith("/DorlevelSsoService", (string)typeof(Sso.SsoClient).GetMethod("GetEndPointAddress", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Sso.SsoClient.Instance(), null));
            // The whole tree is gone, not only the created 9.0 subkey.
            Assert.Null(Registry.CurrentUser.OpenSubKey(virtualStore));
            using (var form = Show(new EFaturaSettingsForm()))
            {
                var gated = new[] { "radMenuRegisterEdefter", "radMenuTimeStamp", "radMenuItemEArchive", "radMenuItemEMust" };
                var open = new[] { "radMenuItemNewCertificate", "radMenuNewSettings", "radMenuItemExistingSettings", "radMenuItemRegister", "radMenuItemWebService", "radMenuItemRecon", "radMenuBatchPasswordChange", "radMenuItemExit" };
                // The name is passed as the message, so a failure names the menu item.
                Assert.All(gated, name => Assert.False(Get<RadMenuItem>(form, name).Enabled, name));
                Assert.All(open, name => Assert.True(Get<RadMenuItem>(form, name).Enabled, name));
                Assert.True(Sso.SsoClient.Instance().CheckIfConnected());

                // Two clicks on the same item must leave a single child of that type, maximized.
                Get<RadMenuItem>(form, "radMenuNewSettings").Item.PerformClick();
                Get<RadMenuItem>(form, "radMenuNewSettings").Item.PerformClick();
                var child = Assert.Single(form.MdiChildren);
                Assert.IsType<NewSettingsForm>(child);
                Assert.Equal(FormWindowState.Maximized, child.WindowState);

                // A maximized child may get less height than designed: its panel below still leaves the controls above it clear.
                foreach (var screen in new Dictionary<Type, string> { { typeof(ExistingSettingsForm), "pgvInfo" }, { typeof(NewCertificateForm), "pgvCertInfo" }, { typeof(TimeStampSettingsForm), "grdTimeStamp" } })
                    using (var other = (Form)Activator.CreateInstance(screen.Key))
                    {
                        // Starting at the parent's child size before maximizing gives the layout
                        // the height a real child would get.
                        other.Size = form.ChildSize;
                        other.WindowState = FormWindowState.Maximized;
                        other.MdiParent = form;
                        other.Show();
                        // Lets the pending layout run before bounds are read.
                        Application.DoEvents();
                        var panel = Get<Control>(other, screen.Value);
                        // The panel's bounds must meet no other control on the form; the message
                        // names the covered control.
                        Assert.All(other.Controls.Cast<Control>().Where(c => c != panel), c => Assert.False(panel.Bounds.IntersectsWith(c.Bounds), screen.Value + " covers " + c.Name));
                    }
            }
        }

        [Fact]
        public void NewCertificate_ListsTheTokenAfterThePin_AndSavesItsHandles()
        {
            using (var token = new SoftHsmToken())
            using (var form = Show(new NewCertificateForm()))
            {
                // Choosing the library through the file dialog is enough to list the token's slot.
                Dialogs(() => Click(form, "btnSelectFile"), handle: OpenFile(Get<OpenFileDialog>(form, "openFileDialog"), SoftHsmToken.Library));
                Assert.Equal(token.SlotId, ((NSlot)Get<RadDropDownList>(form, "ddlSlots").SelectedItem.DataBoundItem).SlotId);
                var certificates = Get<RadListControl>(form, "lstCertificates");
                // Certificates stay empty until a PIN is given.
                Assert.Empty(certificates.Items);

                var password = Get<RadTextBoxControl>(form, "txtPassword");
                // A wrong PIN gives exactly one dialog, starting with the device error text.
                password.Text = "0000";
                var wrong = Assert.Single(Dialogs(() => Click(form, "btnRefresh")));
                Assert.StartsWith(Resources.ErrorOnGettingDeviceInfo, wrong);

                password.Text = SoftHsmToken.Pin;
                // The right PIN lists one certificate, one private key and one public key without
                // any dialog.
                Assert.Empty(Dialogs(() => Click(form, "btnRefresh")));
                var certificate = (NCertificate)Assert.Single(certificates.Items).DataBoundItem;
                Assert.Equal("CN=EFaturaImza", certificate.SignerCertificate.Subject);
                var privateKey = (NPrivateKey)Assert.Single(Get<RadListControl>(form, "lstPrivateKeys").Items).DataBoundItem;
                var publicKey = (NPublicKey)Assert.Single(Get<RadListControl>(form, "lstPublicKeys").Items).DataBoundItem;

                Get<RadTextBox>(form, "txtComputerName").Text = _computer;
                Pick(Get<RadDropDownList>(form, "ddlCompany"), s => ((SIRKETLER30)s).SIRKET == _standIns.Company);
                // Branch 1 of the fixture's company; the saved row is looked up by the same
                // computer, company and branch.
                Pick(Get<RadDropDownList>(form, "ddlIsletme"), i => ((TBLISLETMELER)i).ISLETME_KODU == 1);
                Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));

                var row = new EImzaRepository().Get(_computer, _standIns.Company, 1, -1);
                // Handles and slot must match what the token listed, and the saved PIN must
                // decrypt to the token's PIN.
                Assert.Equal(new object[] { SoftHsmToken.Library, token.SlotId, certificate.HandleId, privateKey.HandleId, publicKey.HandleId, true, SoftHsmToken.Pin },
                    new object[] { row.SEAL_LIBRARY, row.SLOTID, row.CERTIFICATE_HANDLE, row.PRIVATEKEY_HANDLE, row.PUBLICKEY_HANDLE, row.SEAL_USAGE, NCipherUtility.Decrypt<AesManaged>(row.SEAL_PASSWORD) });
            }
        }

        [Fact]
        public void NewCertificate_TrustsOnlyTheRootOfTheSavedCertificatesChain()
        {
            var folder = Path.Combine(Path.GetTempPath(), "chain-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Two extension sections: "ca" marks a certificate as a CA (critical), "leaf" marks it
            // as no CA.
            File.WriteAllText(Path.Combine(folder, "ext.cnf"), "[req]\ndistinguished_name = dn\n[dn]\n[ca]\nbasicConstraints = critical,CA:TRUE\n[leaf]\nbasicConstraints = CA:FALSE\n");
            // Builds root → intermediate → signing certificate. The computer name in the root and
            // intermediate subjects keeps them distinct in the shared stores.
            foreach (var command in new[] { "req -config ext.cnf -x509 -extensions ca -newkey rsa:2048 -nodes -days 30 -subj /CN=Kok" + _computer + " -keyout kok.key -out kok.pem",
                "req -config ext.cnf -new -newkey rsa:2048 -nodes -subj /CN=Ara" + _computer + " -keyout ara.key -out ara.csr",
                "x509 -req -in ara.csr -CA kok.pem -CAkey kok.key -CAcreateserial -days 30 -extfile ext.cnf -extensions ca -out ara.pem",
                "req -config ext.cnf -new -newkey rsa:2048 -nodes -subj /CN=Imza -keyout imza.key -out imza.csr",
                "x509 -req -in imza.csr -CA ara.pem -CAkey ara.key -CAcreateserial -days 30 -extfile ext.cnf -extensions leaf -out imza.pem" })
                using (var openssl = Process.Start(new ProcessStartInfo("openssl", command) { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true }))
                {
                    // Reading standard error to the end before waiting keeps a full pipe from
                    // blocking the process.
                    openssl.StandardError.ReadToEnd();
                    openssl.WaitForExit();
                }
            var root = new X509Certificate2(Path.Combine(folder, "kok.pem"));
            var intermediate = new X509Certificate2(Path.Combine(folder, "ara.pem"));
            var issuers = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
            var trusted = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            issuers.Open(OpenFlags.ReadWrite);
            // Both CA certificates are put in the user's intermediate store so the signing
            // certificate's chain can be built up to its root.
            issuers.AddRange(new X509Certificate2Collection(new[] { root, intermediate }));
            try
            {
                using (var form = new NewCertificateForm())
                    Invoke(form, "ImportRootCertificates", new X509Certificate2(Path.Combine(folder, "imza.pem")));
                trusted.Open(OpenFlags.ReadWrite);
                var thumbprints = trusted.Certificates.Cast<X509Certificate2>().Select(c => c.Thumbprint).ToList();
                Assert.Contains(root.Thumbprint, thumbprints);
                // Only the self-signed root may end up in the machine's trusted root store.
                Assert.DoesNotContain(intermediate.Thumbprint, thumbprints);
            }
            finally
            {
                issuers.RemoveRange(new X509Certificate2Collection(new[] { root, intermediate }));
                // Opened again here because an exception before the earlier Open would leave the
                // store closed.
                trusted.Open(OpenFlags.ReadWrite);
                trusted.RemoveRange(new X509Certificate2Collection(new[] { root, intermediate }));
                trusted.Close();
                issuers.Close();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void NewSettings_SavesARowWithoutCertificate()
        {
            using (var form = Show(new NewSettingsForm()))
            {
                Get<RadTextBox>(form, "txtComputerName").Text = _computer;
                var branches = Get<RadDropDownList>(form, "ddlIsletme");
                Pick(Get<RadDropDownList>(form, "ddlCompany"), s => ((SIRKETLER30)s).SIRKET == _standIns.Branchless);
                // A company with no branches leaves the branch list empty and unselected.
                Assert.Equal(new object[] { "", null }, new object[] { branches.Text, branches.SelectedItem });
                Pick(Get<RadDropDownList>(form, "ddlCompany"), s => ((SIRKETLER30)s).SIRKET == _standIns.Company);
                Pick(branches, i => ((TBLISLETMELER)i).ISLETME_KODU == 2);
                Get<RadCheckBox>(form, "chkTest").Checked = false;

                // Behind the licence check, an integrator branch that is no 16-bit number is refused.
                var integrator = Get<RadGroupBox>(form, "grpIntegrator");
                integrator.Enabled = true;
                foreach (var box in new[] { "txtIntegratorUser", "txtIntegratorPassword", "txtIntegratorVersion" })
                    Get<RadTextBoxControl>(form, box).Text = "x";
                // 40000 is above 32767, the largest 16-bit signed value, so it must be refused.
                Get<RadTextBoxControl>(form, "txtIntegratorBranch").Text = "40000";
                Assert.Equal(new[] { Resources.BranchNumberIsInvalid + Environment.NewLine }, Dialogs(() => Click(form, "btnSave")));
                // Disabled again so the successful save ignores the "x" integrator values; the
                // row's user stays empty.
                integrator.Enabled = false;

                Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));
            }
            var row = new EImzaRepository().Get(_computer, _standIns.Company, 2, -1);
            // A save without a certificate stores no seal, no test flag and usage All.
            Assert.Equal(new object[] { false, false, UsageType.All, "" }, new object[] { row.SEAL_USAGE, row.TEST, row.KULLANIM_YERI, row.INTEGRATOR_USER ?? "" });
        }

        [Fact]
        public void ExistingSettings_ValidatesEditsSavesCopiesAndDeletes()
        {
            using (var token = new SoftHsmToken())
            {
                // Real handles from the token, so the saved row matches the device except for the
                // library path and PIN.
                var slot = DeviceProvider.GetslotInfo(SoftHsmToken.Library, SoftHsmToken.Pin, token.SlotId).Slot;
                var repo = new EImzaRepository();
                repo.Save(new TBLEIMZAREG
                {
                    COMPUTERNAME = Environment.MachineName, SIRKET = _standIns.Company, ISLETME_KODU = 1, SEAL_USAGE = true, SEAL_LIBRARY = "/yok/libyok.so",
                    SEAL_PASSWORD = NCipherUtility.Encrypt<AesManaged>("0000"), SLOTID = token.SlotId, CERTIFICATE_HANDLE = slot.SignerCertificates[0].HandleId,
                    PRIVATEKEY_HANDLE = slot.SignerPrivateKeys[0].HandleId, PUBLICKEY_HANDLE = slot.SignerPublicKeys[0].HandleId
                });
                using (var form = Show(new ExistingSettingsForm()))
                {
                    Pick(Get<RadDropDownList>(form, "ddlSettings"), r => ((TBLEIMZAREG)r).Label == _standIns.Company + "_1");
                    var password = Get<RadTextBoxControl>(form, "txtPassword");
                    // The form shows the stored PIN decrypted.
                    Assert.Equal("0000", password.Text);

                    // The library picked with "select file" is the one validated and saved.
                    Get<RadPageView>(form, "pgvInfo").SelectedPage = Get<RadPageViewPage>(form, "pgvSeal");
                    Dialogs(() => Click(form, "btnSelectFile"), handle: OpenFile(Get<OpenFileDialog>(form, "openFileDialog"), SoftHsmToken.Library));
                    password.Text = SoftHsmToken.Pin;
                    Assert.Equal(SoftHsmToken.Library, Get<RadTextBoxControl>(form, "txtLibrary").Text);
                    // Validation passes only with the newly picked library and the right PIN.
                    Assert.Equal(new[] { Resources.SettingsValidated }, Dialogs(() => Click(form, "btnValidate")));

                    // Only a DetailedBranchSettingsForm is acted on. Its edits are queued with
                    // BeginInvoke so they run once the form is showing, then it is saved and
                    // closed.
                    Dialogs(() => Invoke(form, "lnkDetailBranch_LinkClicked", null, null), handle: f =>
                    {
                        if (!(f is DetailedBranchSettingsForm branches)) return false;
                        branches.BeginInvoke((Action)(() =>
                        {
                            Get<RadTextBoxControl>(branches, "txtUser").Text = "sube5";
                            Get<RadTextBoxControl>(branches, "txtPasword").Text = "gizli";
                            Get<RadTextBoxControl>(branches, "txtSendBranch").Text = "5";
                            Get<RadButton>(branches, "btnSave").PerformClick();
                            branches.Close();
                        }));
                        return true;
                    });
                    // A usage type other than All gives the row the "_EFatura" label suffix used
                    // below.
                    Get<RadDropDownList>(form, "ddlUsageType").SelectedIndex = (int)UsageType.EFatura;
                    Get<RadCheckBox>(form, "chkTest").Checked = true;
                    Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));
                }
                var row = repo.Get(Environment.MachineName, _standIns.Company, 1, (int)UsageType.EFatura);
                // Branch details are kept as JSON in S_YEDEK1; exactly one entry is expected.
                var branch = Assert.Single(Newtonsoft.Json.JsonConvert.DeserializeObject<DetailBranches>(row.S_YEDEK1).DetailSettings);
                // Both the seal PIN and the branch password are stored encrypted.
                Assert.Equal(new object[] { SoftHsmToken.Library, true, SoftHsmToken.Pin, "sube5", (short?)5, "gizli" },
                    new object[] { row.SEAL_LIBRARY, row.TEST, NCipherUtility.Decrypt<AesManaged>(row.SEAL_PASSWORD), branch.User, branch.SendBranch, NCipherUtility.Decrypt<AesManaged>(branch.Password) });

                using (var form = Show(new ExistingSettingsForm()))
                {
                    var label = _standIns.Company + "_1_EFatura";
                    Pick(Get<RadDropDownList>(form, "ddlSettings"), r => ((TBLEIMZAREG)r).Label == label);
                    // The copy dialog is filled the same queued way: another company is picked,
                    // then its copy button pressed.
                    var copied = Dialogs(() => Click(form, "btnCopy"), handle: f =>
                    {
                        if (!(f is CopySettingsDialog copy)) return false;
                        copy.BeginInvoke((Action)(() =>
                        {
                            Pick(Get<RadDropDownList>(copy, "ddlCompany"), c => ((SIRKETLER30)c).SIRKET == _standIns.OtherCompany);
                            Get<RadButton>(copy, "btnCopy").PerformClick();
                        }));
                        return true;
                    });
                    Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, copied);
                    // The copy carries the validated library to the other company.
                    Assert.Equal(SoftHsmToken.Library, repo.Get(Environment.MachineName, _standIns.OtherCompany, 1, -1).SEAL_LIBRARY);

                    Pick(Get<RadDropDownList>(form, "ddlSettings"), r => ((TBLEIMZAREG)r).Label == label);
                    // Deleting first asks with the setting's label, then reports success.
                    Assert.Equal(new[] { string.Format(Resources.ContinueDeletingSettings, label), Resources.SettingsDeletedSuccessfully }, Dialogs(() => Click(form, "btnDelete")));
                }
                Assert.Null(repo.Get(Environment.MachineName, _standIns.Company, 1, -1));
            }
        }

        [Fact]
        public void BatchPasswordChange_ChangesEveryRowOfTheUser()
        {
            var user = "toplu" + _computer;
            var repo = new EImzaRepository();
            // Two rows of the same user under two companies, with a password not yet encrypted.
            foreach (var company in new[] { _standIns.Company, _standIns.OtherCompany })
                repo.Save(new TBLEIMZAREG { COMPUTERNAME = _computer, SIRKET = company, ISLETME_KODU = 1, INTEGRATOR_USER = user, INTEGRATOR_PASSWORD = "eski" });
            using (var form = Show(new BatchPasswordChange()))
            {
                Get<RadTextBoxControl>(form, "txtIntegratorUser").Text = user;
                Get<RadTextBoxControl>(form, "txtIntegratorPassword").Text = "yeni";
                // The confirmation is answered Yes so the change goes ahead.
                Assert.Equal(new[] { user + " kullanıcısının tüm ayarlardaki şifresi değiştirilsin mi?", Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave"), DialogResult.Yes));
            }
            // Every row of this computer now decrypts to the new password.
            Assert.All(repo.GetAllByComputer(_computer), r => Assert.Equal("yeni", NCipherUtility.Decrypt<AesManaged>(r.INTEGRATOR_PASSWORD)));
        }

        [Fact]
        public void TimeStamp_SavesABranchServerReadsItBackAndDeletesIt()
        {
            using (var form = Show(new TimeStampSettingsForm()))
            {
                // Unchecked so the server is saved for a company and branch rather than in common.
                Get<RadCheckBox>(form, "chkCommon").Checked = false;
                Pick(Get<RadDropDownList>(form, "ddlCompany"), s => ((SIRKETLER30)s).SIRKET == _standIns.Company);
                Pick(Get<RadDropDownList>(form, "ddlIsletme"), i => ((TBLISLETMELER)i).ISLETME_KODU == 2);
                Get<RadTextBoxControl>(form, "txtUser").Text = "damga";
                Get<RadTextBoxControl>(form, "txtPasword").Text = "sifre";
                Get<RadTextBoxControl>(form, "txtServerAddress").Text = "http://localhost/zd";
                Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));
                // The server address is kept in INTEGRATOR_VERSION of a row whose computer name is
                // "TIMESTAMPSERVER".
                Assert.Equal("http://localhost/zd", new EImzaRepository().Get("TIMESTAMPSERVER", _standIns.Company, 2, -1).INTEGRATOR_VERSION);

                var grid = Get<RadGridView>(form, "grdTimeStamp");
                var index = grid.Rows.Cast<DataGridViewRow>().Single(r => ((TimeStampDisplay)r.DataBoundItem).Sirket == _standIns.Company).Index;
                // Calls the cell-click handler directly to load the saved row back into the
                // fields.
                Invoke(form, "grdTimeStamp_CellClick", grid, new GridViewCellEventArgs(index));
                // The branch list shows code and name, e.g. "2-Şube".
                Assert.Equal(new object[] { "damga", "sifre", false, _standIns.Company, "2-Şube" }, new object[] { Get<RadTextBoxControl>(form, "txtUser").Text,
                    Get<RadTextBoxControl>(form, "txtPasword").Text, Get<RadCheckBox>(form, "chkCommon").Checked, Get<RadDropDownList>(form, "ddlCompany").Text, Get<RadDropDownList>(form, "ddlIsletme").Text });

                Assert.Equal(2, Dialogs(() => Click(form, "btnDelete")).Count);
            }
            // After the delete, no row is left for that company and branch.
            Assert.Null(new EImzaRepository().Get("TIMESTAMPSERVER", _standIns.Company, 2, -1));
        }

        [Theory]
        [InlineData(typeof(EArchiveSettingsForm), "EARCHIVESETTINGS", false)]
        [InlineData(typeof(ReconSettingsForm), "ERECONCILIATIONSETTINGS", true)]
        [InlineData(typeof(EMustSettingsForm), "EMUSTSETTINGS", false)]
        public void IntegratorSettings_AreSavedAndReadBack(Type formType, string computer, bool integratorOpen)
        {
            using (var form = Show((Form)Activator.CreateInstance(formType)))
            {
                Assert.Equal(integratorOpen, Get<RadGroupBox>(form, "grpIntegrator").Enabled);
                Pick(Get<RadDropDownList>(form, "ddlCompany"), s => ((SIRKETLER30)s).SIRKET == _standIns.Company);
                Pick(Get<RadDropDownList>(form, "ddlIsletme"), i => ((TBLISLETMELER)i).ISLETME_KODU == 2);
                // A closed integrator group is left empty, as its user cannot fill it.
                if (integratorOpen)
                {
                    Get<RadTextBoxControl>(form, "txtIntegratorUser").Text = "entegre";
                    Get<RadTextBoxControl>(form, "txtIntegratorPassword").Text = "sifre";
                }
                Assert.Equal(new[] { Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));
            }
            var row = new EImzaRepository().Get(computer, _standIns.Company, 2, -1);
            // A form with a closed group saves no integrator user; null and empty are treated
            // alike.
            Assert.Equal(integratorOpen ? "entegre" : "", row.INTEGRATOR_USER ?? "");
            using (var form = Show((Form)Activator.CreateInstance(formType)))
            {
                // Reloading by label must fill company, branch and user from the row.
                Pick(Get<RadDropDownList>(form, "ddlSettings"), r => ((TBLEIMZAREG)r).Label == row.Label);
                Assert.Equal(new[] { _standIns.Company, "2-Şube", row.INTEGRATOR_USER ?? "" },
                    new[] { Get<RadDropDownList>(form, "ddlCompany").Text, Get<RadDropDownList>(form, "ddlIsletme").Text, Get<RadTextBoxControl>(form, "txtIntegratorUser").Text });
            }
        }

        [Fact]
        public void WebServiceSettings_ReportsTheMissingIis_AndEditsTheWebConfig()
        {
            var site = Path.Combine(_standIns.ProgramDirectory, "EFaturaWS");
            Directory.CreateDirectory(site);
            var webConfig = Path.Combine(site, "Web.config");
            // A minimal Web.config whose connection string is the fixture's database.
            File.WriteAllText(webConfig, "<configuration><appSettings><add key=\"Test\" value=\"0\" /><add key=\"BranchCode\" value=\"1\" /><add key=\"Schema\" value=\"DORLEVEL\" />"
                + "<add key=\"OldSchema\" value=\"\" /><add key=\"ReceivedDocumentsPath\" value=\"\" /></appSettings><connectionStrings><add name=\"DBConnectionString\" connectionString=\""
                + StandIns.Database + "\" providerName=\"System.Data.OracleClient\" /></connectionStrings></configuration>");
            // Reads a site's Web.config into a VirtualDirectory through the private static reader.
            Action<VirtualDirectory> fillFromWebConfig = d => typeof(NIISConfigurator).GetMethod("FillEFaturaParams", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { d });
            WebServiceSettingsForm form = null;
            // Opening the form raises one dialog about IIS, collected here; the form is assigned
            // inside the lambda so it can be used after.
            var iis = Dialogs(() => form = Show(new WebServiceSettingsForm()));
            using (form)
            {
                Assert.Single(iis);
                var directory = new VirtualDirectory { Name = "EFaturaWS", Path = site, IsEFaturaSite = true, AdressList = new List<string> { "http://localhost/EFaturaWS" } };
                fillFromWebConfig(directory);
                SelectSite(form, directory);
                Assert.Equal("DORLEVEL", Get<RadTextBoxControl>(form, "txtSchema").Text);
                // A connection with integrated security and no password is refused.
                Assert.Equal(new[] { Resources.DatabasePasswordMustBeGiven }, Dialogs(() => Invoke(form, "SetNewConnectionInfo", "Data Source=db;Initial Catalog=DORLEVEL;Integrated Security=true")));

                Get<RadCheckBox>(form, "chkTest").Checked = true;
                Get<RadSpinEditor>(form, "spnBranchCode").Value = 7;
                Get<RadTextBoxControl>(form, "txtReceivePath").Text = "/tmp/gelen";
                // Saving tests the connection, announces the pool recycle and then confirms.
                Assert.Equal(new[] { Resources.TestConnectionSuccedeed, Resources.ApplicationPoolWillBeRecycled, Resources.SettingsSavedSuccesfully }, Dialogs(() => Click(form, "btnSave")));
            }
            var saved = new VirtualDirectory { Path = site };
            fillFromWebConfig(saved);
            // Read back from the file: test flag, branch 7, the receive path, and a password that
            // decrypts to "dorlevel".
            Assert.Equal(new object[] { true, 7, "/tmp/gelen", "dorlevel" },
                new object[] { saved.IsEFaturaTest, saved.BranchCode, saved.ReceivedDocumentsPath, NCipherUtility.Decrypt<AesManaged>((string)saved.ConnectionStringBuilder["password"]) });
            // The flag written next to the password marks it as encrypted.
            Assert.Contains("<add key=\"EncryptedDbPassword\" value=\"1\" />", File.ReadAllText(webConfig));
        }

        [Fact]
        public void RegisterDlls_GivesTheCodesMessagesWithoutRegasm()
        {
            var dll = Path.Combine(_standIns.ProgramDirectory, "EFatura.dll");
            using (var form = Show(new EFaturaSettingsForm()))
            {
                var register = Get<RadMenuItem>(form, "radMenuItemRegister").Item;
                // With no EFatura.dll in the program directory, registering reports it missing.
                Assert.Equal(new[] { Resources.EfaturaDllCouldNotBeFound }, Dialogs(() => register.PerformClick()));
                Assert.Equal(new[] { Resources.EDefterDllCouldNotBeFound }, Dialogs(() => Invoke(form, "radMenuRegisterEdefter_Click", null, EventArgs.Empty)));
                // An empty file is enough for the DLL to be found, moving the failure to the
                // framework path, which the message follows with the DLL's path.
                File.WriteAllBytes(dll, new byte[0]);
                try
                {
                    Assert.Equal(new[] { Resources.FrameworkPathCouldNotBeFound + Environment.NewLine + "Dosya yolu: " + dll }, Dialogs(() => register.PerformClick()));
                }
                finally
                {
                    // Removed even if the assertion fails, so the first message stays true for the
                    // other tests.
                    File.Delete(dll);
                }
            }
        }
    }
}
