/*
 * Main window of a settings tool for electronic invoicing and related e-government services. It
 * works as an MDI container whose menu opens one instance at a time of each settings child form,
 * maximized inside it. Two menu actions register an assembly from the program directory with the
 * framework's regasm tool and report its output. At startup, licence checks through the SSO
 * service client decide which menu items are enabled. InitializeComponent must run before anything
 * touches the menu fields, because it is what creates them.
 */
using EFaturaContracts;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Telerik.WinControls;
using Telerik.WinControls.Localization;
using Telerik.WinControls.UI;

namespace EFaturaSettings
{
    /// <summary>
    /// Menu handlers here either open a child form or start a registration. The base class supplies
    /// ChildSize and CreateBackgroundWorker.
    /// </summary>
    public class EFaturaSettingsForm : NBaseForm
    {
        private RadMenuItem radMenuItemOperations;
        private RadMenuItem radMenuItemNewCertificate;
        private RadMenuSeparatorItem radMenuSeparatorItem1;
        private RadMenuItem radMenuItemExistingSettings;
        private RadMenuItem radMenuBatchPasswordChange;
        private RadMenuSeparatorItem radMenuSeparatorItem2;
        private RadMenuItem radMenuItemExit;
        private RadMenu radMenu1;
        private RadMenuItem radMenuItemRegister;
        private RadMenuSeparatorItem radMenuSeparatorItem3;
        private RadMenuSeparatorItem radMenuSeparatorItem4;
        private RadMenuItem radMenuItemWebService;
        private RadMenuItem radMenuNewSettings;
        private RadMenuSeparatorItem radMenuSeparatorItem5;
        private RadMenuSeparatorItem radMenuSeparatorItem6;
        private RadMenuItem radMenuTimeStamp;
        private RadMenuItem radMenuRegisterEdefter;
        private RadMenuSeparatorItem radMenuSeparatorItem7;
        private RadMenuItem radMenuItemEArchive;
        private RadMenuSeparatorItem radMenuSeparatorItem9;
        private RadMenuItem radMenuItemRecon;
        private RadMenuSeparatorItem radMenuSeparatorItem10;
        private RadMenuItem radMenuItemEMust;
        private RadMenuSeparatorItem radMenuSeparatorItem8;
        private RadMenuSeparatorItem radMenuSeparatorItem11;
        private IContainer components = null;

        public EFaturaSettingsForm()
        {
            // Runs first because CheckMenuItems reads the menu item fields that this call creates;
            // reversing the order would dereference null fields.
            InitializeComponent();
            // Sets a static provider, so every RadMessageBox in the process uses the custom texts
            // from here on, not only those raised by this form.
            LocalizationProvider<RadMessageLocalizationProvider>.CurrentProvider = new CustomRadMessageLocalizationProvider();
            CenterToScreen();
            // Depends on the SSO client; whatever that service throws propagates out of the
            // constructor.
            CheckMenuItems();
        }

        /// <summary>
        /// Asks the SSO client singleton three questions and maps the answers onto enabled flags.
        /// Items not touched here stay enabled as the designer left them.
        /// </summary>
        private void CheckMenuItems()
        {
            var isEdefterAccessible = Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, Sso.SsoClient>.Instance().CheckEdefterApi();
            // Either of the two modules is enough to set this flag.
            var eInvoiceAccessible = Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, Sso.SsoClient>.Instance().HasModule(97) || Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, Sso.SsoClient>.Instance().HasModule(131);
            var eArchiveAccessible = Dorlevel.Framework.Service.Client.NWcfClientConnectBase<Dorlevel.Framework.SsoService.SsoContracts.Interfaces.ISsoServiceImpl, Sso.SsoClient>.Instance().HasModule(123);

            // The chained assignment gives both e-ledger items the same value from a single API
            // check.
            radMenuRegisterEdefter.Enabled = radMenuTimeStamp.Enabled = isEdefterAccessible;

            // The E-Archive item follows the 97/131 result and the E-Müstahsil item follows module
            // 123.
            radMenuItemEArchive.Enabled = eInvoiceAccessible;
            radMenuItemEMust.Enabled = eArchiveAccessible;
        }

        private void radMenuItemExistingSettings_Click(object sender, EventArgs e)
        {
            // A second click on the menu reactivates the open form rather than creating a
            // duplicate.
            if (CheckIfMdiExists(typeof(ExistingSettingsForm))) return;

            // The wait cursor covers the child form's construction, which runs synchronously on
            // this thread.
            Cursor.Current = Cursors.WaitCursor;
            // Size comes from the base class's ChildSize, but the form is then maximized inside
            // the MDI client area.
            var frm = new ExistingSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        /// <summary>
        /// Returns true after bringing an already open child of exactly this runtime type to the
        /// front and maximizing it. Returns false when none is open. Subclasses of mdiType do not
        /// match because the test is GetType equality.
        /// </summary>
        private bool CheckIfMdiExists(Type mdiType)
        {
            var mdis = MdiChildren.Where(t => t.GetType() == mdiType);
            // Materializes the filtered query once, so Any and First below do not re-run it over
            // MdiChildren.
            var mdiChildren = mdis as Form[] ?? mdis.ToArray();
            if (!mdiChildren.Any()) return false;
            // If several children of the type were open, only the first in MdiChildren order is
            // activated.
            mdiChildren.First().Activate();
            mdiChildren.First().WindowState = FormWindowState.Maximized;
            return true;
        }

        private void radMenuItemNewCertificate_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(NewCertificateForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new NewCertificateForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        private void radMenuItemExit_Click(object sender, EventArgs e)
        {
            // Closing the MDI parent also closes its open child forms.
            Close();
        }

        /// <summary>
        /// Validates step by step, showing an error and stopping at the first failure. The steps
        /// are: registry info present, program directory non-empty, EFatura.dll present. Only then
        /// does it hand the registration to the background worker helper.
        /// </summary>
        private void radMenuItemRegister_Click(object sender, EventArgs e)
        {
            var response = NRegistry.GetTemelsetInfo();
            // A null response and a null RegistryInfo get the same message as an empty directory,
            // so the user cannot tell these cases apart.
            if (response == null || response.RegistryInfo == null)
            {
                RadMessageBox.Show(Properties.Resources.CouldNotAccessToRegistry, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(response.RegistryInfo.ProgramDirectory))
            {
                RadMessageBox.Show(Properties.Resources.CouldNotAccessToRegistry, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            var path = Path.Combine(response.RegistryInfo.ProgramDirectory, "EFatura.dll");
            if (!File.Exists(path))
            {
                RadMessageBox.Show(Properties.Resources.EfaturaDllCouldNotBeFound, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // The first delegate does the registration and returns a message string. The second
            // receives that string and shows it. The last argument is the waiting text.
            CreateBackgroundWorker(
                () =>
                {
                    var msg = RegisterEFaturaDll(path);
                    return msg;
                }, (result) =>
                {
                    var msgBuilder = new StringBuilder();
                    // The result text is followed by the full DLL path on its own line, so the
                    // user sees which file was registered.
                    msgBuilder.Append(result).Append(Environment.NewLine)
                        .Append($"Dosya yolu: {path}");
                    RadMessageBox.Show(msgBuilder.ToString(), Properties.Resources.EFaturaRegistrationResult,
                        MessageBoxButtons.OK, RadMessageIcon.Info);
                }, Properties.Resources.WaitMsgRegisteringEFaturaDll);
        }

        /// <summary>
        /// Always returns a user-facing string: a resource text for a missing framework directory
        /// or empty output, otherwise regasm's own standard output. File, XML and process errors
        /// are not caught here.
        /// </summary>
        private string RegisterEFaturaDll(string path)
        {
            var frameworkDirectory = GetFrameworkDirectory();
            if (string.IsNullOrEmpty(frameworkDirectory))
            {
                return Properties.Resources.FrameworkPathCouldNotBeFound;
            }

            // The config sits next to regasm.exe in the framework directory, so writing it needs
            // permission to that folder.
            var configPath = Path.Combine(frameworkDirectory, "regasm.exe.config");
            if (!File.Exists(configPath))
            {
                // No config exists yet, so the embedded resource becomes the whole file.
                File.WriteAllText(configPath, Properties.Resources.regasm_exe);
            }
            else
            {
                var doc = new XmlDocument();
                doc.LoadXml(File.ReadAllText(configPath));
                // The XPath searches the whole document, so the element is found at any depth.
                var remoteNode = doc.SelectSingleNode("//loadFromRemoteSources");
                if (remoteNode?.Attributes != null)
                {
                    var enabledAttribute = remoteNode.Attributes["enabled"];
                    // Example: enabled="false" causes an overwrite, while enabled="TRUE" keeps the
                    // file, since the comparison ignores case. A node with no enabled attribute at
                    // all is left as it is.
                    if (enabledAttribute != null &&
                        !enabledAttribute.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        File.WriteAllText(configPath, Properties.Resources.regasm_exe);
                    }
                }
                else
                {
                    // The loadFromRemoteSources element is missing, so the file is replaced from
                    // the resource. Any other content of the existing config is discarded.
                    File.WriteAllText(configPath, Properties.Resources.regasm_exe);
                }
            }

            var regasmPath = Path.Combine(frameworkDirectory, "regasm.exe");
            var result = "";

            // The path is quoted so that directories containing spaces reach regasm as a single
            // argument, and /codebase is passed after it. Standard output is the only stream read
            // back.
            using (var regasmProcess = Process.Start(new ProcessStartInfo(regasmPath, "\"" + path + "\" /codebase")
            {
                ErrorDialog = false,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
                Verb = "runas"
            }))
            {
                // ReadToEnd blocks until regasm closes its output, which in practice means until
                // it exits.
                result = regasmProcess.StandardOutput.ReadToEnd();
                regasmProcess.Close();
            }

            // An empty output is taken as failure. Any non-empty text, including regasm's error
            // text printed to stdout, is returned as it is.
            return string.IsNullOrEmpty(result) ? Properties.Resources.RegisterEFaturaDllFailed : result;
        }

        /// <summary>
        /// Builds the directory of the running CLR under the registry's .NET InstallRoot. Example:
        /// InstallRoot "C:\Windows\Microsoft.NET\Framework64\" with Environment.Version 4.0.30319
        /// gives "...\Framework64\v4.0.30319\". Returns an empty string when the key is absent,
        /// which callers treat as failure.
        /// </summary>
        private static string GetFrameworkDirectory()
        {
            // The registry view follows the OS bitness, not the process bitness, so a 32-bit
            // process on 64-bit Windows still reads the 64-bit key.
            var localMachineKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            var myKey = localMachineKey.OpenSubKey(@"Software\Microsoft\.NetFramework", false);
            if (myKey != null)
            {
                var instPath = myKey.GetValue("InstallRoot").ToString();
                // Uses Major.Minor.Build only; the revision is dropped to match the folder naming.
                var ver = $"v{Environment.Version.Major}.{Environment.Version.Minor}.{Environment.Version.Build}\\";
                return Path.Combine(instPath, ver);
            }

            return string.Empty;
        }

        private void radMenuItemWebService_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(WebServiceSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new WebServiceSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        private void radMenuNewSettings_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(NewSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new NewSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        private void radMenuTimeStamp_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(TimeStampSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new TimeStampSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        /// <summary>
        /// Same flow as the EFatura.dll registration, but for DorlevelEDefter.dll in the same
        /// program directory.
        /// </summary>
        private void radMenuRegisterEdefter_Click(object sender, EventArgs e)
        {
            var response = NRegistry.GetTemelsetInfo();
            if (response == null || response.RegistryInfo == null)
            {
                RadMessageBox.Show(Properties.Resources.CouldNotAccessToRegistry, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            if (string.IsNullOrEmpty(response.RegistryInfo.ProgramDirectory))
            {
                RadMessageBox.Show(Properties.Resources.CouldNotAccessToRegistry, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            // Only the file name and the resource texts differ from the EFatura flow above.
            var path = Path.Combine(response.RegistryInfo.ProgramDirectory, "DorlevelEDefter.dll");
            if (!File.Exists(path))
            {
                RadMessageBox.Show(Properties.Resources.EDefterDllCouldNotBeFound, Properties.Resources.TitleError,
                    MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }

            CreateBackgroundWorker(
                () =>
                {
                    var msg = RegisterEDefterDll(path);
                    return msg;
                }, (result) =>
                {
                    var msgBuilder = new StringBuilder();
                    msgBuilder.Append(result).Append(Environment.NewLine)
                        .Append($"Dosya yolu: {path}");
                    RadMessageBox.Show(msgBuilder.ToString(), Properties.Resources.EDefterRegistrationResult,
                        MessageBoxButtons.OK, RadMessageIcon.Info);
                }, Properties.Resources.WaitMsgRegisteringEDefterDll);
        }

        /// <summary>
        /// Line for line the same config handling and regasm call as RegisterEFaturaDll; only the
        /// failure resource differs. Any change to one should be mirrored in the other.
        /// </summary>
        private string RegisterEDefterDll(string path)
        {
            var frameworkDirectory = GetFrameworkDirectory();
            if (string.IsNullOrEmpty(frameworkDirectory))
            {
                return Properties.Resources.FrameworkPathCouldNotBeFound;
            }

            var configPath = Path.Combine(frameworkDirectory, "regasm.exe.config");
            if (!File.Exists(configPath))
            {
                File.WriteAllText(configPath, Properties.Resources.regasm_exe);
            }
            else
            {
                var doc = new XmlDocument();
                doc.LoadXml(File.ReadAllText(configPath));
                var remoteNode = doc.SelectSingleNode("//loadFromRemoteSources");
                if (remoteNode?.Attributes != null)
                {
                    var enabledAttribute = remoteNode.Attributes["enabled"];
                    if (enabledAttribute != null &&
                        !enabledAttribute.Value.Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        File.WriteAllText(configPath, Properties.Resources.regasm_exe);
                    }
                }
                else
                {
                    File.WriteAllText(configPath, Properties.Resources.regasm_exe);
                }
            }

            var regasmPath = Path.Combine(frameworkDirectory, "regasm.exe");
            var result = "";

            using (var regasmProcess = Process.Start(new ProcessStartInfo(regasmPath, "\"" + path + "\" /codebase")
            {
                ErrorDialog = false,
                UseShellExecute = false,
                RedirectStandardError = true,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
                Verb = "runas"
            }))
            {
                result = regasmProcess.StandardOutput.ReadToEnd();
                regasmProcess.Close();
            }

            // An empty output maps to the e-ledger failure text.
            return string.IsNullOrEmpty(result) ? Properties.Resources.RegisterEDefterDllFailed : result;
        }

        private void radMenuItemEArchive_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(EArchiveSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new EArchiveSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        private void radMenuItemRecon_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(ReconSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new ReconSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        /// <summary>
        /// InitializeComponent wires this handler to the E-Müstahsil menu item despite its generic
        /// name.
        /// </summary>
        private void radMenuItem1_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(EMustSettingsForm))) return;

            Cursor.Current = Cursors.WaitCursor;
            var frm = new EMustSettingsForm
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        /// <summary>
        /// Wired to the batch password change item. Unlike the other openers, it sets no wait
        /// cursor before building the form.
        /// </summary>
        private void radMenuItemEInvoiceChangePassword_Click(object sender, EventArgs e)
        {
            if (CheckIfMdiExists(typeof(BatchPasswordChange))) return;

            var frm = new BatchPasswordChange
            {
                Size = ChildSize,
                WindowState = FormWindowState.Maximized,
                MdiParent = this
            };

            frm.Show();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless the designer adds container-owned components, hence the
            // null check.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated setup. The order of the AddRange array under the operations item is
        /// the order shown in the menu; separator 11 is created last but still sits before Exit.
        /// IsMdiContainer is what lets the handlers above set MdiParent to this form. FixedDialog
        /// with MaximizeBox off keeps the outer window at its 612×400 client size.
        /// </summary>
        private void InitializeComponent()
        {
            this.radMenuItemOperations = new RadMenuItem();
            this.radMenuItemNewCertificate = new RadMenuItem();
            this.radMenuSeparatorItem1 = new RadMenuSeparatorItem();
            this.radMenuNewSettings = new RadMenuItem();
            this.radMenuSeparatorItem5 = new RadMenuSeparatorItem();
            this.radMenuItemExistingSettings = new RadMenuItem();
            this.radMenuBatchPasswordChange = new RadMenuItem();
            this.radMenuSeparatorItem2 = new RadMenuSeparatorItem();
            this.radMenuItemRegister = new RadMenuItem();
            this.radMenuSeparatorItem3 = new RadMenuSeparatorItem();
            this.radMenuItemWebService = new RadMenuItem();
            this.radMenuSeparatorItem6 = new RadMenuSeparatorItem();
            this.radMenuRegisterEdefter = new RadMenuItem();
            this.radMenuSeparatorItem7 = new RadMenuSeparatorItem();
            this.radMenuTimeStamp = new RadMenuItem();
            this.radMenuSeparatorItem4 = new RadMenuSeparatorItem();
            this.radMenuItemEArchive = new RadMenuItem();
            this.radMenuSeparatorItem9 = new RadMenuSeparatorItem();
            this.radMenuItemRecon = new RadMenuItem();
            this.radMenuSeparatorItem10 = new RadMenuSeparatorItem();
            this.radMenuItemEMust = new RadMenuItem();
            this.radMenuSeparatorItem8 = new RadMenuSeparatorItem();
            this.radMenuItemExit = new RadMenuItem();
            this.radMenu1 = new RadMenu();
            this.radMenuSeparatorItem11 = new RadMenuSeparatorItem();
            ((ISupportInitialize)(this.radMenu1)).BeginInit();
            ((ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // radMenuItemOperations
            // 
            this.radMenuItemOperations.AccessibleDescription = "radMenuItemOperations";
            this.radMenuItemOperations.AccessibleName = "radMenuItemOperations";
            this.radMenuItemOperations.Items.AddRange(new RadItem[] {
                this.radMenuItemNewCertificate,
                this.radMenuSeparatorItem1,
                this.radMenuNewSettings,
                this.radMenuSeparatorItem5,
                this.radMenuItemExistingSettings,
                this.radMenuSeparatorItem2,
                this.radMenuItemRegister,
                this.radMenuSeparatorItem3,
                this.radMenuItemWebService,
                this.radMenuSeparatorItem6,
                this.radMenuRegisterEdefter,
                this.radMenuSeparatorItem7,
                this.radMenuTimeStamp,
                this.radMenuSeparatorItem4,
                this.radMenuItemEArchive,
                this.radMenuSeparatorItem9,
                this.radMenuItemRecon,
                this.radMenuSeparatorItem10,
                this.radMenuItemEMust,
                this.radMenuSeparatorItem8,
                this.radMenuBatchPasswordChange,
                this.radMenuSeparatorItem11,
                this.radMenuItemExit});
            this.radMenuItemOperations.Name = "radMenuItemOperations";
            this.radMenuItemOperations.Text = "İşlemler";
            this.radMenuItemOperations.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemNewCertificate
            // 
            this.radMenuItemNewCertificate.AccessibleDescription = "radMenuItemNewCertificate";
            this.radMenuItemNewCertificate.AccessibleName = "radMenuItemNewCertificate";
            this.radMenuItemNewCertificate.Name = "radMenuItemNewCertificate";
            this.radMenuItemNewCertificate.Text = "Yeni Sertifika Tanımlama";
            this.radMenuItemNewCertificate.Visibility = ElementVisibility.Visible;
            this.radMenuItemNewCertificate.Click += new EventHandler(this.radMenuItemNewCertificate_Click);
            // 
            // radMenuSeparatorItem1
            // 
            this.radMenuSeparatorItem1.AccessibleDescription = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.AccessibleName = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.Name = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.Text = "radMenuSeparatorItem1";
            this.radMenuSeparatorItem1.Visibility = ElementVisibility.Visible;
            // 
            // radMenuNewSettings
            // 
            this.radMenuNewSettings.AccessibleDescription = "radMenuNewSettings";
            this.radMenuNewSettings.AccessibleName = "radMenuNewSettings";
            this.radMenuNewSettings.Name = "radMenuNewSettings";
            this.radMenuNewSettings.Text = "Sertifikasız Ayar Tanımlama";
            this.radMenuNewSettings.Visibility = ElementVisibility.Visible;
            this.radMenuNewSettings.Click += new EventHandler(this.radMenuNewSettings_Click);
            // 
            // radMenuSeparatorItem5
            // 
            this.radMenuSeparatorItem5.AccessibleDescription = "radMenuSeparatorItem5";
            this.radMenuSeparatorItem5.AccessibleName = "radMenuSeparatorItem5";
            this.radMenuSeparatorItem5.Name = "radMenuSeparatorItem5";
            this.radMenuSeparatorItem5.Text = "radMenuSeparatorItem5";
            this.radMenuSeparatorItem5.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemExistingSettings
            // 
            this.radMenuItemExistingSettings.AccessibleDescription = "radMenuItemExistingSettings";
            this.radMenuItemExistingSettings.AccessibleName = "radMenuItemExistingSettings";
            this.radMenuItemExistingSettings.Name = "radMenuItemExistingSettings";
            this.radMenuItemExistingSettings.Text = "Var Olan Ayarlar";
            this.radMenuItemExistingSettings.Visibility = ElementVisibility.Visible;
            this.radMenuItemExistingSettings.Click += new EventHandler(this.radMenuItemExistingSettings_Click);
            // 
            // radMenuBatchPasswordChange
            // 
            this.radMenuBatchPasswordChange.AccessibleDescription = "radMenuItemEInvoiceChangePassword";
            this.radMenuBatchPasswordChange.AccessibleName = "radMenuItemEInvoiceChangePassword";
            this.radMenuBatchPasswordChange.Name = "radMenuBatchPasswordChange";
            this.radMenuBatchPasswordChange.Text = "Toplu Şifre Değişikliği";
            this.radMenuBatchPasswordChange.Visibility = ElementVisibility.Visible;
            this.radMenuBatchPasswordChange.Click += new EventHandler(this.radMenuItemEInvoiceChangePassword_Click);
            // 
            // radMenuSeparatorItem2
            // 
            this.radMenuSeparatorItem2.AccessibleDescription = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.AccessibleName = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.Name = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.Text = "radMenuSeparatorItem2";
            this.radMenuSeparatorItem2.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemRegister
            // 
            this.radMenuItemRegister.AccessibleDescription = "radMenuItemRegister";
            this.radMenuItemRegister.AccessibleName = "radMenuItemRegister";
            this.radMenuItemRegister.Name = "radMenuItemRegister";
            this.radMenuItemRegister.Text = "EFatura.dll Kayıtla";
            this.radMenuItemRegister.Visibility = ElementVisibility.Visible;
            this.radMenuItemRegister.Click += new EventHandler(this.radMenuItemRegister_Click);
            // 
            // radMenuSeparatorItem3
            // 
            this.radMenuSeparatorItem3.AccessibleDescription = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.AccessibleName = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.Name = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.Text = "radMenuSeparatorItem3";
            this.radMenuSeparatorItem3.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemWebService
            // 
            this.radMenuItemWebService.AccessibleDescription = "radMenuItemWebService";
            this.radMenuItemWebService.AccessibleName = "radMenuItemWebService";
            this.radMenuItemWebService.Name = "radMenuItemWebService";
            this.radMenuItemWebService.Text = "Web Servis Ayarları";
            this.radMenuItemWebService.Visibility = ElementVisibility.Visible;
            this.radMenuItemWebService.Click += new EventHandler(this.radMenuItemWebService_Click);
            // 
            // radMenuSeparatorItem6
            // 
            this.radMenuSeparatorItem6.AccessibleDescription = "radMenuSeparatorItem6";
            this.radMenuSeparatorItem6.AccessibleName = "radMenuSeparatorItem6";
            this.radMenuSeparatorItem6.Name = "radMenuSeparatorItem6";
            this.radMenuSeparatorItem6.Text = "radMenuSeparatorItem6";
            this.radMenuSeparatorItem6.Visibility = ElementVisibility.Visible;
            // 
            // radMenuRegisterEdefter
            // 
            this.radMenuRegisterEdefter.AccessibleDescription = "radMenuRegisterEdefter";
            this.radMenuRegisterEdefter.AccessibleName = "radMenuRegisterEdefter";
            this.radMenuRegisterEdefter.Name = "radMenuRegisterEdefter";
            this.radMenuRegisterEdefter.Text = "DorlevelEDefter.dll Kayıtla";
            this.radMenuRegisterEdefter.Visibility = ElementVisibility.Visible;
            this.radMenuRegisterEdefter.Click += new EventHandler(this.radMenuRegisterEdefter_Click);
            // 
            // radMenuSeparatorItem7
            // 
            this.radMenuSeparatorItem7.AccessibleDescription = "radMenuSeparatorItem7";
            this.radMenuSeparatorItem7.AccessibleName = "radMenuSeparatorItem7";
            this.radMenuSeparatorItem7.Name = "radMenuSeparatorItem7";
            this.radMenuSeparatorItem7.Text = "radMenuSeparatorItem7";
            this.radMenuSeparatorItem7.Visibility = ElementVisibility.Visible;
            // 
            // radMenuTimeStamp
            // 
            this.radMenuTimeStamp.AccessibleDescription = "radMenuTimeStamp";
            this.radMenuTimeStamp.AccessibleName = "radMenuTimeStamp";
            this.radMenuTimeStamp.Name = "radMenuTimeStamp";
            this.radMenuTimeStamp.Text = "Zaman Damgası Ayarları";
            this.radMenuTimeStamp.Visibility = ElementVisibility.Visible;
            this.radMenuTimeStamp.Click += new EventHandler(this.radMenuTimeStamp_Click);
            // 
            // radMenuSeparatorItem4
            // 
            this.radMenuSeparatorItem4.AccessibleDescription = "radMenuSeparatorItem4";
            this.radMenuSeparatorItem4.AccessibleName = "radMenuSeparatorItem4";
            this.radMenuSeparatorItem4.Name = "radMenuSeparatorItem4";
            this.radMenuSeparatorItem4.Text = "radMenuSeparatorItem4";
            this.radMenuSeparatorItem4.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemEArchive
            // 
            this.radMenuItemEArchive.AccessibleDescription = "radMenuItemEArchive";
            this.radMenuItemEArchive.AccessibleName = "radMenuItemEArchive";
            this.radMenuItemEArchive.Name = "radMenuItemEArchive";
            this.radMenuItemEArchive.Text = "E-Arşiv Ayarları";
            this.radMenuItemEArchive.Visibility = ElementVisibility.Visible;
            this.radMenuItemEArchive.Click += new EventHandler(this.radMenuItemEArchive_Click);
            // 
            // radMenuSeparatorItem9
            // 
            this.radMenuSeparatorItem9.AccessibleDescription = "radMenuSeparatorItem9";
            this.radMenuSeparatorItem9.AccessibleName = "radMenuSeparatorItem9";
            this.radMenuSeparatorItem9.Name = "radMenuSeparatorItem9";
            this.radMenuSeparatorItem9.Text = "radMenuSeparatorItem9";
            this.radMenuSeparatorItem9.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemRecon
            // 
            this.radMenuItemRecon.AccessibleDescription = "radMenuItemRecon";
            this.radMenuItemRecon.AccessibleName = "radMenuItemRecon";
            this.radMenuItemRecon.Name = "radMenuItemRecon";
            this.radMenuItemRecon.Text = "E-Mutabakat Ayarları";
            this.radMenuItemRecon.Visibility = ElementVisibility.Visible;
            this.radMenuItemRecon.Click += new EventHandler(this.radMenuItemRecon_Click);
            // 
            // radMenuSeparatorItem10
            // 
            this.radMenuSeparatorItem10.AccessibleDescription = "radMenuSeparatorItem10";
            this.radMenuSeparatorItem10.AccessibleName = "radMenuSeparatorItem10";
            this.radMenuSeparatorItem10.Name = "radMenuSeparatorItem10";
            this.radMenuSeparatorItem10.Text = "radMenuSeparatorItem10";
            this.radMenuSeparatorItem10.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemEMust
            // 
            this.radMenuItemEMust.AccessibleDescription = "radMenuItem1";
            this.radMenuItemEMust.AccessibleName = "radMenuItem1";
            this.radMenuItemEMust.Name = "radMenuItemEMust";
            this.radMenuItemEMust.Text = "E-Müstahsil Ayarları";
            this.radMenuItemEMust.Visibility = ElementVisibility.Visible;
            this.radMenuItemEMust.Click += new EventHandler(this.radMenuItem1_Click);
            // 
            // radMenuSeparatorItem8
            // 
            this.radMenuSeparatorItem8.AccessibleDescription = "radMenuSeparatorItem8";
            this.radMenuSeparatorItem8.AccessibleName = "radMenuSeparatorItem8";
            this.radMenuSeparatorItem8.Name = "radMenuSeparatorItem8";
            this.radMenuSeparatorItem8.Text = "radMenuSeparatorItem8";
            this.radMenuSeparatorItem8.Visibility = ElementVisibility.Visible;
            // 
            // radMenuItemExit
            // 
            this.radMenuItemExit.AccessibleDescription = "radMenuItemExit";
            this.radMenuItemExit.AccessibleName = "radMenuItemExit";
            this.radMenuItemExit.Name = "radMenuItemExit";
            this.radMenuItemExit.Text = "Çıkış";
            this.radMenuItemExit.Visibility = ElementVisibility.Visible;
            this.radMenuItemExit.Click += new EventHandler(this.radMenuItemExit_Click);
            // 
            // radMenu1
            // 
            this.radMenu1.BackColor = SystemColors.ControlLightLight;
            this.radMenu1.Items.AddRange(new RadItem[] {
                this.radMenuItemOperations});
            this.radMenu1.Location = new Point(0, 0);
            this.radMenu1.Name = "radMenu1";
            this.radMenu1.RootElement.ControlBounds = new Rectangle(0, 0, 100, 24);
            this.radMenu1.Size = new Size(612, 20);
            this.radMenu1.TabIndex = 1;
            this.radMenu1.Text = "radMenu1";
            // 
            // radMenuSeparatorItem11
            // 
            this.radMenuSeparatorItem11.AccessibleDescription = "radMenuSeparatorItem11";
            this.radMenuSeparatorItem11.AccessibleName = "radMenuSeparatorItem11";
            this.radMenuSeparatorItem11.Name = "radMenuSeparatorItem11";
            this.radMenuSeparatorItem11.Text = "radMenuSeparatorItem11";
            this.radMenuSeparatorItem11.Visibility = ElementVisibility.Visible;
            // 
            // EFaturaSettingsForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(612, 400);
            this.Controls.Add(this.radMenu1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.IsMdiContainer = true;
            this.MaximizeBox = false;
            this.Name = "EFaturaSettingsForm";
            this.RootElement.ApplyShapeToControl = true;
            this.Text = "Dorlevel E-Devlet Ayarları";
            this.ThemeName = "ControlDefault";
            ((ISupportInitialize)(this.radMenu1)).EndInit();
            ((ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
