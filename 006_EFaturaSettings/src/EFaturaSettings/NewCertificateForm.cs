/*
 * Lets a user register a signing device for a company and an isletme. It finds provider libraries
 * in fixed install locations or in a browsed file, queries each for its slots, and for a chosen
 * slot lists signer certificates, private keys and public keys. Device data is cached per library
 * path in _deviceInfoList, which the provider, slot and refresh handlers read and update.
 * GetSlotInfo serves a slot from that cache and goes to the device only when the cached slot has
 * no signer certificates. Saving validates every selection, fills the shared _eImzaReg record in a
 * background worker and stores it through EImzaRepository. On success it adds the signer's
 * self-issued CA certificates to the local machine root store.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using EFaturaContracts;
using EFaturaContracts.Result;
using EFaturaSettings.Properties;
using EFaturaSettings.Sso;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;
using Dorlevel.Framework.Service.Client;
using Dorlevel.Framework.SsoService.SsoContracts.Interfaces;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace EFaturaSettings
{
    public partial class NewCertificateForm : NBaseForm
    {
        /// <summary>
        /// Lisans Bilgisi
        /// </summary>
        private EFModel _model;

        /// <summary>
        /// Cache of device data keyed by library path. Entries come from the startup probes in
        /// LoadProviderDlls or from ddlProviderDlls_SelectedIndexChanged, and GetSlotInfo swaps
        /// single slots inside a cached entry after a device query. The startup probes use Add, so
        /// each path can enter there only once, while later updates assign by key.
        /// </summary>
        private Dictionary<string, DeviceInfo> _deviceInfoList = new Dictionary<string, DeviceInfo>();

        /// <summary>
        /// One registration record per form instance, created in the constructor. Each save
        /// overwrites its fields and saves the same object, and lnkDetailBranch_LinkClicked hands
        /// this instance to DetailedBranchSettingsForm, so that dialog works on the object this
        /// form later saves.
        /// </summary>
        private TBLEIMZAREG _eImzaReg;

        public NewCertificateForm()
        {
            InitializeComponent();
            // The license model fetched here decides, in the switch below, which integrator
            // options are open.
            _model = NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().GetEfLicenseModel();
            SignatureSettings.GetEImzaRegList();
            // Provider probing runs before the integrator switch. The probes go through
            // CreateBackgroundWorker and append their results to the list that LoadProviderDlls
            // binds at its end.
            LoadProviderDlls();
            LoadCompanies();
            // For Gib, seal usage is forced on and locked, and the integrator panel opens only
            // when HasEfatEIrsLogo is true. For the other named integrator, seal usage is forced
            // off and locked and the panel is open. Any other value opens the panel and leaves the
            // seal checkbox as the designer set it. btnSave_Click reads pgvIntegratorInfo.Enabled
            // to decide whether the integrator fields are stored.
            switch (_model.EFIntegrator)
            {
                case EFaturaContracts.Enums.EFIntegrator.Gib:
                    chkSealUsage.Checked = true;
                    chkSealUsage.Enabled = false;
                    pgvIntegratorInfo.Enabled = NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().HasEfatEIrsLogo();
                    break;
                case EFaturaContracts.Enums.EFIntegrator.Vakifbank:
                    pgvIntegratorInfo.Enabled = true;
                    chkSealUsage.Checked = false;
                    chkSealUsage.Enabled = false;
                    break;
                default: pgvIntegratorInfo.Enabled = true; break;
            }
            SetComputerName();

            _eImzaReg = new TBLEIMZAREG();
        }

        /// <summary>
        /// Starts from the local machine name. The checkbox is shown only in a remote session. When
        /// the name returned by Helpers.GetComputerName differs from the machine name, ignoring
        /// case, that name becomes the checkbox caption, which
        /// chkUseLocalComputer_ToggleStateChanged later copies into the name field.
        /// </summary>
        private void SetComputerName()
        {
            txtComputerName.Text = Environment.MachineName;
            
            var isRemote = EFaturaContracts.Helpers.IsRemoteSession();
            chkUseLocalComputer.Visible = isRemote;
            if (!isRemote) return;

            var remoteComputerName = EFaturaContracts.Helpers.GetComputerName();

            if (!string.Equals(remoteComputerName, Environment.MachineName, StringComparison.InvariantCultureIgnoreCase))
            {
                chkUseLocalComputer.Text = remoteComputerName;
            }

        }

        /// <summary>
        /// Probes five fixed library locations. Each block runs only if the file exists and its
        /// path is not yet in dllList. It asks the library for its device info without a password
        /// in a background worker, and on success adds a ProviderDll named by the library
        /// description, storing the same info in _deviceInfoList. The callbacks append to the same
        /// dllList instance that is bound to ddlProviderDlls at the end.
        /// </summary>
        private void LoadProviderDlls()
        {
            List<ProviderDll> dllList = new List<ProviderDll>();

            var akisDllPath = Path.Combine(Environment.SystemDirectory, "akisp11.dll");
            // Takes the root of the system drive: a system directory of C:\Windows\system32 gives
            // C:\, so this path is built under C:\Program Files.
            var lunaDllPath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar), "Program Files", "LunaSA", "cryptoki.dll");
            var lunaDllAltPath = Path.Combine(Path.GetPathRoot(Environment.SystemDirectory + Path.DirectorySeparatorChar), "Program Files", "SafeNet", "LunaClient", "cryptoki.dll");

            // GetProgramFilesx86 returns null when its environment variable is missing. The
            // empty-string fallback then yields a relative path, which File.Exists resolves
            // against the current directory.
            string lunaDll32BitPath = Path.Combine(GetProgramFilesx86() ?? string.Empty, "LunaSA", "cryptoki.dll");

            string nCipherDllPath = string.Empty;
            // On a 64-bit OS the 64-bit library is looked for under the x86 program folder;
            // otherwise the 32-bit library is looked for under the plain program folder.
            if (Environment.Is64BitOperatingSystem)
                nCipherDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), @"nCipher\nfast\toolkits\pkcs11\cknfast-64.dll");
            else
            {
                nCipherDllPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), @"nCipher\nfast\toolkits\pkcs11\cknfast-32.dll");
            }


            // dllList is still empty at this first check, so only File.Exists decides here.
            if (!dllList.Any(t => t.Path.Equals(akisDllPath, StringComparison.InvariantCultureIgnoreCase)) && File.Exists(akisDllPath))
            {
                CreateBackgroundWorker(() =>
                {
                    return DeviceProvider.GetDeviceInfoByPassword(akisDllPath);
                }, response =>
                {
                    // A failed probe adds nothing, so that library is not offered in the drop-down
                    // from this path.
                    if (response.ResultCode == ResultCodes.Success)
                    {
                        var device = new ProviderDll
                        {
                            Path = akisDllPath,
                            ProviderName = response.DeviceInfo.Library.Description
                        };
                        dllList.Add(device);
                        _deviceInfoList.Add(device.Path, response.DeviceInfo);
                    }
                }, Resources.WaitMsgGettingDeviceInfo);
            }
            // The remaining blocks repeat the same probe for the other computed locations, each
            // skipped when its path is already in dllList.
            if (!dllList.Any(t => t.Path.Equals(lunaDllPath, StringComparison.InvariantCultureIgnoreCase)) && File.Exists(lunaDllPath))
            {
                CreateBackgroundWorker(() =>
                {
                    return DeviceProvider.GetDeviceInfoByPassword(lunaDllPath);
                }, response =>
                {
                    if (response.ResultCode == ResultCodes.Success)
                    {
                        var device = new ProviderDll
                        {
                            Path = lunaDllPath,
                            ProviderName = response.DeviceInfo.Library.Description
                        };

                        dllList.Add(device);
                        _deviceInfoList.Add(device.Path, response.DeviceInfo);

                    }
                }, Resources.WaitMsgGettingDeviceInfo);
            }

            if (!dllList.Any(t => t.Path.Equals(lunaDll32BitPath, StringComparison.InvariantCultureIgnoreCase)) && File.Exists(lunaDll32BitPath))
            {
                CreateBackgroundWorker(() =>
                {
                    return DeviceProvider.GetDeviceInfoByPassword(lunaDll32BitPath);
                }, response =>
                {
                    if (response.ResultCode == ResultCodes.Success)
                    {
                        var device = new ProviderDll
                        {
                            Path = lunaDll32BitPath,
                            ProviderName = response.DeviceInfo.Library.Description
                        };

                        dllList.Add(device);
                        _deviceInfoList.Add(device.Path, response.DeviceInfo);

                    }
                }, Resources.WaitMsgGettingDeviceInfo);
            }

            if (!dllList.Any(t => t.Path.Equals(lunaDllAltPath, StringComparison.InvariantCultureIgnoreCase)) && File.Exists(lunaDllAltPath))
            {
                CreateBackgroundWorker(() =>
                {
                    return DeviceProvider.GetDeviceInfoByPassword(lunaDllAltPath);
                }, response =>
                {
                    if (response.ResultCode == ResultCodes.Success)
                    {
                        var device = new ProviderDll
                        {
                            Path = lunaDllAltPath,
                            ProviderName = response.DeviceInfo.Library.Description
                        };

                        dllList.Add(device);
                        _deviceInfoList.Add(device.Path, response.DeviceInfo);

                    }
                }, Resources.WaitMsgGettingDeviceInfo);
            }
            if (!dllList.Any(t => t.Path.Equals(nCipherDllPath, StringComparison.InvariantCultureIgnoreCase)) && File.Exists(nCipherDllPath))
            {
                CreateBackgroundWorker(() =>
                {
                    return DeviceProvider.GetDeviceInfoByPassword(nCipherDllPath);
                }, response =>
                {
                    if (response.ResultCode == ResultCodes.Success)
                    {
                        var device = new ProviderDll
                        {
                            Path = nCipherDllPath,
                            ProviderName = response.DeviceInfo.Library.Description
                        };

                        dllList.Add(device);
                        _deviceInfoList.Add(device.Path, response.DeviceInfo);

                    }
                }, Resources.WaitMsgGettingDeviceInfo);

            }



            ddlProviderDlls.DisplayMember = "DisplayValue";
            ddlProviderDlls.DataSource = dllList;
        }

        /// <summary>
        /// A pointer size of 8 means a 64-bit process, and PROCESSOR_ARCHITEW6432 is set for a
        /// 32-bit process on 64-bit Windows; either case returns ProgramFiles(x86). A 32-bit
        /// process on 32-bit Windows gets ProgramFiles. A missing variable gives null.
        /// </summary>
        private string GetProgramFilesx86()
        {
            if (8 == IntPtr.Size || (!String.IsNullOrEmpty(Environment.GetEnvironmentVariable("PROCESSOR_ARCHITEW6432"))))
            {
                return Environment.GetEnvironmentVariable("ProgramFiles(x86)");
            }
            return Environment.GetEnvironmentVariable("ProgramFiles");
        }

        /// <summary>
        /// Fills the password box from the chosen entry, then reuses the cached device info when it
        /// has at least one slot. Otherwise it queries the library with that password directly on
        /// the UI thread and stores the result by key. A failed query shows the message and returns
        /// before the lists are cleared, so the previous slot and key lists stay on screen.
        /// </summary>
        private void ddlProviderDlls_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            var providerDll = ddlProviderDlls.SelectedItem.DataBoundItem as ProviderDll;
            if (providerDll == null) return;
            txtPassword.Text = providerDll.Password;

            // Example: a library added through btnSelectFile has no cache entry, so ContainsKey
            // fails and the device is queried. A startup entry whose Slots list is non-empty skips
            // the query.
            if (!((_deviceInfoList.ContainsKey(providerDll.Path) && _deviceInfoList[providerDll.Path] != null && _deviceInfoList[providerDll.Path].Slots != null) &&
                  _deviceInfoList[providerDll.Path].Slots.Any()))
            {
                var response = DeviceProvider.GetDeviceInfoByPassword(providerDll.Path, txtPassword.Text);
                if (response.ResultCode == ResultCodes.Success)
                {
                    _deviceInfoList[providerDll.Path] = response.DeviceInfo;
                }
                else
                {
                    RadMessageBox.Show(response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }
            }
            // Clearing the three key lists and the slot list before binding keeps entries from the
            // previously chosen library from staying visible.
            lstCertificates.Items.Clear();
            lstPrivateKeys.Items.Clear();
            lstPublicKeys.Items.Clear();
            ddlSlots.Items.Clear();
            ListDeviceInfo(_deviceInfoList[providerDll.Path]);

        }

        /// <summary>
        /// Lets the user browse for a library, which is probed without a password. An Error result
        /// is shown. A missing DeviceInfo, a missing bound list or a path already listed (compared
        /// case-insensitively) ends silently.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                var list = ddlProviderDlls.DataSource as List<ProviderDll>;
                var deviceInfo = DeviceProvider.GetDeviceInfoByPassword(openFileDialog.FileName);
                if (deviceInfo.ResultCode == ResultCodes.Error)
                {
                    RadMessageBox.Show(deviceInfo.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    return;
                }
                if (deviceInfo.DeviceInfo == null || list == null || list.Any(t => t.Path.Equals(openFileDialog.FileName, StringComparison.InvariantCultureIgnoreCase)))
                    return;
                // A non-empty list gets the new entry at the top, named by Library.Description. An
                // empty list gets it appended, named by Library.Manufacturer. Either way it ends
                // at index 0.
                if (list.Count > 0)
                    list.Insert(0, new ProviderDll
                    {
                        Path = openFileDialog.FileName,
                        ProviderName = deviceInfo.DeviceInfo.Library.Description
                    });
                else
                    list.Add(new ProviderDll
                    {
                        Path = openFileDialog.FileName,
                        ProviderName = deviceInfo.DeviceInfo.Library.Manufacturer
                    });
                // Rebinding and selecting index 0 makes the new library current. No cache entry is
                // made here, so when ddlProviderDlls_SelectedIndexChanged handles it, the missing
                // key makes it query the device.
                ddlProviderDlls.DisplayMember = "DisplayValue";
                ddlProviderDlls.DataSource = list;
                ddlProviderDlls.Rebind();
                ddlProviderDlls.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Requires a selected library and a typed password before loading slot contents.
        /// ddlSlots_SelectedIndexChanged empties the password, so this is the route for loading a
        /// slot that has no cached signer certificates.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            var device = ddlProviderDlls.SelectedItem == null ? null : ddlProviderDlls.SelectedItem.DataBoundItem as ProviderDll;
            if (device == null)
            {
                RadMessageBox.Show(Resources.ProviderDllShouldBeSelected, Resources.TitleError, MessageBoxButtons.OK,
                    RadMessageIcon.Error);
                return;
            }
            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                RadMessageBox.Show(Resources.PasswordMustBeProvided, Resources.TitleError, MessageBoxButtons.OK,
                    RadMessageIcon.Error);
                return;
            }
            GetSlotInfo();
        }

        private void GetDeviceInfo(string libraryPath)
        {
            pgvCertInfo.Enabled = false;

            if (string.IsNullOrEmpty(txtPassword.Text))
            {
                RadMessageBox.Show(Resources.PasswordMustBeProvided, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                return;
            }
            CreateBackgroundWorker(() =>
            {
                return DeviceProvider.GetDeviceInfoByPassword(libraryPath, txtPassword.Text);
            }, response =>
           {
               if (response.ResultCode == ResultCodes.Error)
               {
                   RadMessageBox.Show(Resources.ErrorOnGettingDeviceInfo + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
               }
               else
               {
                   if (response.DeviceInfo.Slots == null || response.DeviceInfo.Slots.Count == 0)
                   {
                       RadMessageBox.Show(Resources.CouldNotAccessToDevice, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                   }
                   else
                   {
                       ListDeviceInfo(response.DeviceInfo);
                   }
               }
           }, Resources.WaitMsgGettingDeviceInfo);
        }

        /// <summary>
        /// deviceInfo.Slots is bound directly. When called from
        /// ddlProviderDlls_SelectedIndexChanged, GetSlotInfo's in-place slot replacement therefore
        /// changes the same list this drop-down shows.
        /// </summary>
        private void ListDeviceInfo(DeviceInfo deviceInfo)
        {
            ddlSlots.DisplayMember = "DisplayValue";
            ddlSlots.DataSource = deviceInfo.Slots;
        }



        /// <summary>
        /// The password is cleared on every slot change. GetSlotInfo then shows cached certificates
        /// if the slot has them, and otherwise stops at its empty-password check until Refresh is
        /// pressed with a password.
        /// </summary>
        private void ddlSlots_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            txtPassword.Text = string.Empty;
            GetSlotInfo();
        }

        private void NewCertificateForm_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Binds the companies from GetSirketler30, displayed by their SIRKET property, which
        /// ddlCompany_SelectedIndexChanged also uses as the key to load isletme entries.
        /// </summary>
        private void LoadCompanies()
        {
            CompanyRepository repo = new CompanyRepository();
            var sirketler = repo.GetSirketler30();
            ddlCompany.DisplayMember = "SIRKET";
            ddlCompany.DataSource = sirketler;
        }

        /// <summary>
        /// Reloads ddlIsletme for the chosen company. A null or empty result binds null, leaving
        /// nothing to pick, which btnSave_Click then reports as a missing company or isletme.
        /// </summary>
        private void ddlCompany_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
        {
            if (ddlCompany.SelectedItem == null) return;

            var company = ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            if (company == null) return;
            CompanyRepository repo = new CompanyRepository();
            var operations = repo.GetIsletmeler(company.SIRKET);
            ddlIsletme.DisplayMember = "DisplayValue";
            ddlIsletme.DataSource = operations != null && operations.Any() ? operations : null;
        }

        /// <summary>
        /// Typing selects the item whose text matches exactly. FindStringExact gives -1 when
        /// nothing matches, which clears the selection and so also the company value btnSave_Click
        /// reads.
        /// </summary>
        private void ddlCompany_TextChanged(object sender, EventArgs e)
        {
            var text = ddlCompany.Text;
            var selecteditem = ddlCompany.DropDownListElement.FindStringExact(text);
            ddlCompany.SelectedIndex = selecteditem;
        }

        /// <summary>
        /// Same exact-match selection as the company box, applied to ddlIsletme.
        /// </summary>
        private void ddlIsletme_TextChanged(object sender, EventArgs e)
        {
            var text = ddlIsletme.Text;
            var selecteditem = ddlIsletme.DropDownListElement.FindStringExact(text);
            ddlIsletme.SelectedIndex = selecteditem;
        }

        /// <summary>
        /// Each missing or invalid input adds one line to sb, so all problems show in a single
        /// message, and nothing is saved while any remain.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            ProviderDll library = ddlProviderDlls.SelectedItem == null ? null : ddlProviderDlls.SelectedItem.DataBoundItem as ProviderDll;
            NSlot slot = ddlSlots.SelectedItem == null ? null : ddlSlots.SelectedItem.DataBoundItem as NSlot;
            NPrivateKey privateKey = lstPrivateKeys.SelectedItem == null ? null : lstPrivateKeys.SelectedItem.DataBoundItem as NPrivateKey;
            NPublicKey publicKey = lstPublicKeys.SelectedItem == null ? null : lstPublicKeys.SelectedItem.DataBoundItem as NPublicKey;
            NCertificate certificate = lstCertificates.SelectedItem == null ? null : lstCertificates.SelectedItem.DataBoundItem as NCertificate;
            SIRKETLER30 sirket = ddlCompany.SelectedItem == null ? null : ddlCompany.SelectedItem.DataBoundItem as SIRKETLER30;
            TBLISLETMELER isletme = ddlIsletme.SelectedItem == null ? null : ddlIsletme.SelectedItem.DataBoundItem as TBLISLETMELER;

            StringBuilder sb = new StringBuilder();
            if (library == null)
                sb.Append(Resources.ProviderDllShouldBeSelected).Append(Environment.NewLine);
            if (string.IsNullOrEmpty(txtPassword.Text))
                sb.Append(Resources.PasswordMustBeProvided).Append(Environment.NewLine);
            if (slot == null)
                sb.Append(Resources.SlotInfoMustBeSelected).Append(Environment.NewLine);
            if (certificate == null)
                sb.Append(Resources.CertificateMustBeSelected).Append(Environment.NewLine);
            if (privateKey == null)
                sb.Append(Resources.PrivateKeyMustBeSelected).Append(Environment.NewLine);
            if (publicKey == null)
                sb.Append(Resources.PublicKeyMustBeSelected).Append(Environment.NewLine);
            if (sirket == null || isletme == null)
                sb.Append(Resources.CompanyAndOperationShouldBeSelected).Append(Environment.NewLine);
            // Integrator user, password and version are required whenever the license reports
            // HasEfatEIrsLogo, whichever integrator the constructor saw.
            if (NWcfClientConnectBase<ISsoServiceImpl, SsoClient>.Instance().HasEfatEIrsLogo())
            {
                if (string.IsNullOrEmpty(txtIntegratorUser.Text))
                    sb.Append(Resources.IntegratorUserMustBeSet).Append(Environment.NewLine);
                if (string.IsNullOrEmpty(txtIntegratorPassword.Text))
                    sb.Append(Resources.IntegratorPasswordMustBeSet).Append(Environment.NewLine);
                if (string.IsNullOrEmpty(txtIntegratorVersion.Text))
                    sb.Append(Resources.IntegratorVersionMustBeSet).Append(Environment.NewLine);
            }
            short branch;
            // The KeyPress filter lets only digits and control keys in, but pasted text or a
            // number past the short range still fails here; for example, 40000 is above 32767.
            if (pgvIntegratorInfo.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) && !short.TryParse(txtIntegratorBranch.Text, out branch))
                sb.Append(Resources.BranchNumberIsInvalid).Append(Environment.NewLine);
            if (sb.Length > 0)
            {
                RadMessageBox.Show(sb.ToString(), Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
            }
            else
            {
                short? nullShort = null;
                // The work function fills and saves _eImzaReg. A thrown exception becomes an Error
                // BaseResult carrying ex.ToString(), so the callback only has to branch on
                // ResultCode.
                CreateBackgroundWorker(() =>
                {
                    EImzaRepository repo = new EImzaRepository();

                    // Aynı isme sahip birden fazla bilgisayarın kurulu olduğu sunucular için bilgisayarın isminden dolayı hata alınıyor.
                    _eImzaReg.COMPUTERNAME = string.IsNullOrEmpty(txtComputerName.Text) ? Environment.MachineName : txtComputerName.Text;
                    _eImzaReg.SIRKET = sirket.SIRKET;
                    _eImzaReg.ISLETME_KODU = isletme.ISLETME_KODU;
                    _eImzaReg.CERTIFICATE_HANDLE = certificate.HandleId;
                    _eImzaReg.SEAL_LIBRARY = library.Path;
                    // The device password is stored only after passing through
                    // NCipherUtility.Encrypt with AesManaged; the integrator password below goes
                    // through the same call.
                    _eImzaReg.SEAL_PASSWORD = NCipherUtility.Encrypt<AesManaged>(txtPassword.Text);
                    _eImzaReg.PRIVATEKEY_HANDLE = privateKey.HandleId;
                    _eImzaReg.PUBLICKEY_HANDLE = publicKey.HandleId;
                    _eImzaReg.SLOTID = slot.SlotId;
                    _eImzaReg.TEST = chkTest.Checked;
                    _eImzaReg.SEAL_USAGE = chkSealUsage.Checked;
                    // With the integrator panel disabled, its text fields are stored as empty
                    // strings and the branch as null.
                    _eImzaReg.INTEGRATOR_USER = pgvIntegratorInfo.Enabled ? txtIntegratorUser.Text : string.Empty;
                    _eImzaReg.INTEGRATOR_PASSWORD = pgvIntegratorInfo.Enabled ? NCipherUtility.Encrypt<AesManaged>(txtIntegratorPassword.Text) : string.Empty;
                    _eImzaReg.INTEGRATOR_VERSION = pgvIntegratorInfo.Enabled ? txtIntegratorVersion.Text : string.Empty;
                    // Convert.ToInt16 relies on the TryParse check above having passed for the
                    // same non-empty text.
                    _eImzaReg.INTEGRATOR_BRANCH = pgvIntegratorInfo.Enabled && !string.IsNullOrEmpty(txtIntegratorBranch.Text) ? Convert.ToInt16(txtIntegratorBranch.Text) : nullShort;
                    _eImzaReg.INTEGRATOR_OLDDATA = pgvIntegratorInfo.Enabled ? txtIntegratorOldData.Text : string.Empty;
                    try
                    {
                        repo.Save(_eImzaReg);

                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Success,
                            ResultMessage = Resources.SettingsSavedSuccesfully
                        };
                    }
                    catch (Exception ex)
                    {
                        return new BaseResult
                        {
                            ResultCode = ResultCodes.Error,
                            ResultMessage = ex.ToString()
                        };
                    }
                }, response =>
                {
                    if (response.ResultCode == ResultCodes.Error)
                    {
                        RadMessageBox.Show(Resources.ErrorOnSavingSettings + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                    }
                    else
                    {
                        // Root certificates are imported only after a successful save, taken from
                        // the chain of the selected certificate's SignerCertificate.
                        ImportRootCertificates(certificate.SignerCertificate);
                        RadMessageBox.Show(Resources.SettingsSavedSuccesfully, Resources.TitleInfo, MessageBoxButtons.OK, RadMessageIcon.Info);
                    }
                }, Resources.WaitMsgSavingSettings);
            }
        }

        /// <summary>
        /// Looks up the chosen slot in the cached device info by SlotId. If the cached slot already
        /// carries signer certificates, its three lists are bound and no device call is made.
        /// Otherwise, when a password is typed, the slot is read from the device in a background
        /// worker.
        /// </summary>
        private void GetSlotInfo()
        {
            if (ddlSlots.SelectedItem == null) return;
            var slot = ddlSlots.SelectedItem.DataBoundItem as NSlot;
            var provider = ddlProviderDlls.SelectedItem.DataBoundItem as ProviderDll;
            if (slot == null || provider == null) return;
            var deviceinfo = _deviceInfoList[provider.Path];
            if (deviceinfo != null)
            {
                var index = deviceinfo.Slots.FindIndex(t => t.SlotId == slot.SlotId);
                if (index >= 0)
                {
                    var nslot = deviceinfo.Slots[index];
                    if (nslot.SignerCertificates != null && nslot.SignerCertificates.Count > 0)
                    {
                        pgvCertInfo.Enabled = true;
                        lstCertificates.DisplayMember = "DisplayValue";
                        lstPrivateKeys.DisplayMember = "DisplayValue";
                        lstPublicKeys.DisplayMember = "DisplayValue";
                        lstCertificates.DataSource = nslot.SignerCertificates;
                        lstPrivateKeys.DataSource = nslot.SignerPrivateKeys;
                        lstPublicKeys.DataSource = nslot.SignerPublicKeys;
                        lstPublicKeys.Rebind();
                        lstPrivateKeys.Rebind();
                        lstCertificates.Rebind();
                        return;
                    }
                }
            }
            // With no password, the lists keep whatever they showed before.
            if (string.IsNullOrEmpty(txtPassword.Text)) return;
            CreateBackgroundWorker(() =>
            {
                return DeviceProvider.GetslotInfo(provider.Path, txtPassword.Text, slot.SlotId);
            }, response =>
            {
                // A failure empties the three lists and disables the certificate panel, so
                // btnSave_Click finds no certificate or key selected.
                if (response.ResultCode == ResultCodes.Error)
                {
                    lstCertificates.DataSource = null;
                    lstPrivateKeys.DataSource = null;
                    lstPublicKeys.DataSource = null;
                    pgvCertInfo.Enabled = false;
                    RadMessageBox.Show(Resources.ErrorOnGettingDeviceInfo + Environment.NewLine + response.ResultMessage, Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
                }
                else
                {
                    // The cache is read again on completion. The fresh slot replaces the cached
                    // one at the matching index, so the next visit is served from the cache. A
                    // null cache entry or an unmatched SlotId leaves the lists unbound.
                    deviceinfo = _deviceInfoList[provider.Path];
                    if (deviceinfo != null)
                    {
                        var index = deviceinfo.Slots.FindIndex(t => t.SlotId == slot.SlotId);
                        if (index < 0) return;
                        deviceinfo.Slots[index] = response.Slot;
                        pgvCertInfo.Enabled = true;
                        lstCertificates.DisplayMember = "DisplayValue";
                        lstPrivateKeys.DisplayMember = "DisplayValue";
                        lstPublicKeys.DisplayMember = "DisplayValue";
                        lstCertificates.DataSource = response.Slot.SignerCertificates;
                        lstPrivateKeys.DataSource = response.Slot.SignerPrivateKeys;
                        lstPublicKeys.DataSource = response.Slot.SignerPublicKeys;
                        lstPublicKeys.Rebind();
                        lstPrivateKeys.Rebind();
                        lstCertificates.Rebind();

                    }
                }
            }, Resources.WaitMsgGettingSlotInfo);
        }

        /// <summary>
        /// Builds the signer's chain with revocation checking off. A chain that builds, or one with
        /// no elements, ends here. Otherwise, chain elements that carry a basic-constraints
        /// extension marked as CA and whose Subject equals their Issuer are added to the
        /// LocalMachine Root store, which needs write access to that store.
        /// </summary>
        private void ImportRootCertificates(X509Certificate2 signerCertificate)
        {
            X509Chain chain = new X509Chain
            {
                ChainPolicy =
                {
                    RevocationFlag = X509RevocationFlag.EntireChain,
                    RevocationMode = X509RevocationMode.NoCheck,
                    UrlRetrievalTimeout = new TimeSpan(0, 0, 30),
                    VerificationFlags = X509VerificationFlags.NoFlag
                }
            };

            if (chain.Build(signerCertificate) || chain.ChainElements.Count <= 0)
                return;

            // Example: for a chain of signer, intermediate and root that fails to build, the
            // signer is not a CA and the intermediate is a CA issued by another name, so only the
            // root passes the filter.
            var rootCerts = chain.ChainElements.Cast<X509ChainElement>().Select(chainElement => new
            {
                chainElement,
                extensions = chainElement.Certificate.Extensions.Cast<X509Extension>()
            }).SelectMany(a => a.extensions, (a, extension) => new
            {
                a,
                extension
            }).Where(a => a.extension is X509BasicConstraintsExtension && ((X509BasicConstraintsExtension)a.extension).CertificateAuthority && a.a.chainElement.Certificate.Subject == a.a.chainElement.Certificate.Issuer).Select(a => a.a.chainElement.Certificate);

            // ToArray runs the query once, so Any and the loop below see the same elements.
            var array = rootCerts as X509Certificate2[] ?? rootCerts.ToArray();
            //If there are root certificates in the chain
            if (!array.Any())
                return;
            X509Store store = new X509Store(StoreName.Root, StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadWrite);
            foreach (var certificate in array)
            {
                store.Add(certificate);
            }
            store.Close();
        }

        /// <summary>
        /// Digits and control keys such as Backspace pass through; any other key is swallowed.
        /// </summary>
        private void txtIntegratorBranch_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = !char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar);
        }

        /// <summary>
        /// When checked, the caption set by SetComputerName is copied in as the computer name;
        /// unchecking restores the local machine name.
        /// </summary>
        private void chkUseLocalComputer_ToggleStateChanged(object sender, StateChangedEventArgs args)
        {
            txtComputerName.Text = chkUseLocalComputer.Checked ? chkUseLocalComputer.Text : Environment.MachineName;
        }

        [System.Runtime.InteropServices.DllImport("shell32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        public static extern bool SHGetSpecialFolderPath(IntPtr hwndOwner, [System.Runtime.InteropServices.Out] StringBuilder lpszPath, int nFolder, bool fCreate);

        private string GetSystemDirectory()
        {
            StringBuilder pathCompanySpecific = new StringBuilder(260);//MAX_Path
            SHGetSpecialFolderPath(IntPtr.Zero, pathCompanySpecific, 0x0029, false);//41
            return pathCompanySpecific.ToString();
        }

        /// <summary>
        /// Opens the branch detail dialog modally, centered over this form, on the shared _eImzaReg
        /// record, and disposes it once it closes.
        /// </summary>
        private void lnkDetailBranch_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (DetailedBranchSettingsForm detailForm  = new DetailedBranchSettingsForm(_eImzaReg))
            {
                detailForm.StartPosition = FormStartPosition.CenterParent;
                detailForm.ShowDialog(this);
            }
        }
    }
}
