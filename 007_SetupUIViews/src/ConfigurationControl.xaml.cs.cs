/*
 * Collects the service configuration on a setup wizard page. On construction it copies an existing
 * installed service config to a backup file beside it, fills the shared view model from that
 * backup, and then infers the database type from the connection text. The database button opens a
 * connection dialog for SQL Server or Oracle. Next copies the form's fields into the view model
 * and runs validation on a background task: first the required fields and proxy rules, then port
 * availability, the SSO service and the database connection, each posting progress to the main
 * window's loading panel. A continuation on the UI thread navigates to the install page on success
 * or shows the close button on failure.
 */
using Microsoft.Data.ConnectionUI;
using Microsoft.Win32;
using Dorlevel.Framework.SsoService.SsoContracts.Security;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Linq;
using System.Net.Configuration;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using SetupUI.Controls;
using SetupUI.Services;
using SetupUI.Setup;
using SetupUI.Utils;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationControl.xaml
    /// </summary>
    public partial class ConfigurationControl : UserControl
    {
        /// <summary>
        /// Shared view model from the service locator. The constructor binds it as DataContext, and
        /// the password handler fetches it again from the locator.
        /// </summary>
        private ConfigurationViewModel _model;
        /// <summary>
        /// Port read from the backed-up config. It stays null when there is no backup or no
        /// ConnectionAddr setting. CheckSettings accepts a port equal to this value without testing
        /// whether it is free.
        /// </summary>
        private string _backedUpPort;
        /// <summary>
        /// Set by SetDbType and used to preselect the data source and provider when the connection
        /// dialog opens.
        /// </summary>
        public DbType DbType { get; set; }


        /// <summary>
        /// Read straight from the password box, so it reflects what is typed regardless of what the
        /// model holds.
        /// </summary>
        public SecureString Password
        {
            get
            {
                return ProxyUserPassword.SecurePassword;
            }
        }

        public ConfigurationControl()
        {
            InitializeComponent();
            _model = ServiceLocator.Current.GetInstance<ConfigurationViewModel>();
            DataContext = _model;
            // CheckBackedUpSettings writes into _model, so it must run after the model is fetched.
            // SetDbType runs last and reads whatever TxtDbConnection holds at that point.
            CheckBackedUpSettings();
            SetDbType();
        }

        /// <summary>
        /// Reads the installation directory from HKLM and loads nothing if the key or value is
        /// missing. Otherwise it copies the live config over the backup file, then parses the
        /// backup and pushes each app setting that is present into the model. Settings that are
        /// absent leave the model's current values untouched.
        /// </summary>
        private void CheckBackedUpSettings()
        {
            var objInstallDirValue = Registry.LocalMachine.OpenSubKey("Software\\Dorlevel\\EArsivServis", false)?.GetValue("InstallationDirectory");
            if (objInstallDirValue == null)
                return;

            var backedUpConfigPath = System.IO.Path.Combine(objInstallDirValue.ToString(), "back_Dorlevel.EArchiveSrv.exe.config");

            // Overwrites any earlier backup with the current config. When the live config is
            // absent, an older backup left in the folder is still read below.
            if (System.IO.File.Exists(System.IO.Path.Combine(objInstallDirValue.ToString(),
                        "Dorlevel.EArchiveSrv.exe.config")))
            {
                System.IO.File.WriteAllBytes(backedUpConfigPath,
                    System.IO.File.ReadAllBytes(System.IO.Path.Combine(objInstallDirValue.ToString(),
                        "Dorlevel.EArchiveSrv.exe.config")));
            }

            if (!System.IO.File.Exists(backedUpConfigPath))
                return;

            // Any exception from parsing, building a URI or decrypting is swallowed. The model
            // then keeps whatever fields were set before the failure.
            try
            {
                var configFile = new ExeConfigurationFileMap
                {
                    ExeConfigFilename = backedUpConfigPath
                };

                var configuration = ConfigurationManager.OpenMappedExeConfiguration(configFile, ConfigurationUserLevel.None);

                if (configuration.AppSettings.Settings["ConnectionAddr"] != null)
                {
                    var serviceEndpoint = new Uri("net.tcp:" + configuration.AppSettings.Settings["ConnectionAddr"].Value);
                    _model.PortNumber = serviceEndpoint.Port.ToString();
                    _backedUpPort = serviceEndpoint.Port.ToString();
                }

                if (configuration.AppSettings.Settings["PlainCs"] != null)
                {
                    // A PlainCs value of "0" means the connection string is stored encrypted. Any
                    // other value means it is plain text.
                    var encryptConnection = configuration.AppSettings.Settings["PlainCs"].Value.Equals("0");
                    _model.EncryptConnectionString = encryptConnection;
                }

                var conSetting = configuration.AppSettings.Settings["ConnectionString"];

                // Whether to decrypt depends on EncryptConnectionString as just set from PlainCs.
                // If PlainCs is absent, the model's earlier value decides. A missing
                // ConnectionString yields an empty string either way.
                if (_model.EncryptConnectionString)
                {
                    _model.ConnectionString = conSetting == null ? "" : CipherUtility.Decrypt<System.Security.Cryptography.AesManaged>(conSetting.Value);
                }
                else
                {
                    _model.ConnectionString = conSetting == null ? "" : conSetting.Value;
                }

                if (configuration.AppSettings.Settings["SsoServiceAddr"] != null)
                {
                    _model.SsoServiceAddress = configuration.AppSettings.Settings["SsoServiceAddr"].Value;
                }

                // The proxy flag is taken only when the defaultProxy element is actually written
                // in the file, so a section that exists only by default does not change UseProxy.
                if (configuration.GetSection("system.net/defaultProxy") is DefaultProxySection section && section.ElementInformation.IsPresent)
                {
                    _model.UseProxy = section.Enabled;
                }

                // The presence of either ProxyUser or ProxyPassword turns proxy authentication on.
                if (configuration.AppSettings.Settings["ProxyUser"] != null)
                {
                    _model.ProxyUser = configuration.AppSettings.Settings["ProxyUser"].Value;
                    _model.UseProxyAuth = true;
                }

                if (configuration.AppSettings.Settings["ProxyPassword"] != null)
                {
                    _model.ProxyPassword = CipherUtility.Decrypt<System.Security.Cryptography.AesManaged>(configuration.AppSettings.Settings["ProxyPassword"].Value);
                    _model.UseProxyAuth = true;
                    // The decrypted password is also put into the password box. In WPF this raises
                    // PasswordChanged, and the handler below writes the value back to the model.
                    ProxyUserPassword.Password = _model.ProxyPassword;
                }

                if (configuration.AppSettings.Settings["ProxyScriptLocation"] != null)
                {
                    _model.ProxyScriptLocation = configuration.AppSettings.Settings["ProxyScriptLocation"].Value;
                }

                if (configuration.AppSettings.Settings["ProxyAddress"] != null)
                {
                    var proxyUri = new Uri(configuration.AppSettings.Settings["ProxyAddress"].Value);
                    _model.ProxyAddress = proxyUri.Scheme + "://" + proxyUri.Host;
                    _model.ProxyPort = proxyUri.Port.ToString();

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Any value other than Oracle maps to the SQL Server source. The provider method below
        /// uses the same rule.
        /// </summary>
        private DataSource GetActiveDataSourceType()
        {
            return DbType != DbType.Oracle ? DataSource.SqlDataSource : DataSource.OracleDataSource;
        }

        private DataProvider GetActiveDataProviderType()
        {
            return DbType != DbType.Oracle ? DataProvider.SqlDataProvider : DataProvider.OracleDataProvider;
        }

        /// <summary>
        /// Guesses the type from the connection text. An "Initial Catalog" key means SQL Server,
        /// any other non-empty string means Oracle, and an empty box defaults to SQL Server.
        /// </summary>
        private void SetDbType()
        {
            if (!String.IsNullOrEmpty(TxtDbConnection.Text))
            {
                var strBuilder = new DbConnectionStringBuilder { ConnectionString = TxtDbConnection.Text };

                DbType = strBuilder.ContainsKey("Initial Catalog") ? DbType.SqlServer : DbType.Oracle;
            }
            else
            {
                DbType = DbType.SqlServer;
            }
        }

        /// <summary>
        /// Offers SQL Server and Oracle, plus the unspecified source carrying both providers. The
        /// dialog opens on the current type and text, and on OK the chosen connection string is
        /// written back to the box.
        /// </summary>
        private void BtnDb_OnClick(object sender, RoutedEventArgs e)
        {
            var dlg = new DataConnectionDialog();

            dlg.DataSources.Add(DataSource.SqlDataSource);
            dlg.DataSources.Add(DataSource.OracleDataSource);
            dlg.UnspecifiedDataSource.Providers.Add(DataProvider.SqlDataProvider);
            dlg.UnspecifiedDataSource.Providers.Add(DataProvider.OracleDataProvider);
            dlg.DataSources.Add(dlg.UnspecifiedDataSource);

            dlg.SelectedDataSource = GetActiveDataSourceType();
            dlg.SelectedDataProvider = GetActiveDataProviderType();
            dlg.ConnectionString = TxtDbConnection.Text;

            if (DataConnectionDialog.Show(dlg) != System.Windows.Forms.DialogResult.OK)
                return;

            var strBuilder = new DbConnectionStringBuilder { ConnectionString = dlg.ConnectionString };

            // For the SQL Server provider an Application Name is added unless the string already
            // has one. Other providers are left as the dialog returned them.
            if (ReferenceEquals(dlg.SelectedDataProvider, DataProvider.SqlDataProvider) &&
                !strBuilder.ContainsKey("Application Name"))
            {
                strBuilder.Add("Application Name", "DorlevelEArchiveService");
            }
            TxtDbConnection.Text = strBuilder.ConnectionString;

            // Re-detects DbType from the new text so the next dialog opens on the matching source
            // and provider.
            SetDbType();
        }

        private void BtnFolder_OnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            folderBrowser.ShowNewFolderButton = true;
            if (folderBrowser.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                TxtInstallLocation.Text = folderBrowser.SelectedPath;
            }
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            CheckSettings();
        }

        /// <summary>
        /// Validates the form and, on success, moves to the install page. The model is filled from
        /// the controls on the UI thread first, because the checks run on a pool thread and read
        /// only the model.
        /// </summary>
        private void CheckSettings()
        {
            var mainWindow = System.Windows.Application.Current.Windows[0] as MainWindow;
            var loadingControl = (LoadingPanel)mainWindow.MainModern.Template.FindName("Test", mainWindow.MainModern);
            // The close button stays hidden while the checks run and is shown again only in the
            // failure branch of the continuation.
            loadingControl.btnClose.Visibility = Visibility.Hidden;

            mainWindow.PanelMainMessage = "Ayarlar Kontrol Ediliyor";
            if (mainWindow.ShowPanelCommand.CanExecute(null))
                mainWindow.ShowPanelCommand.Execute(null);

            _model.InstallLocation = TxtInstallLocation.Text;
            _model.SsoServiceAddress = TxtSsoServiceAddr.Text;
            _model.ConnectionString = TxtDbConnection.Text;
            _model.PortNumber = TxtPortNumber.Text;

            // These are nullable checkboxes. An indeterminate state leaves the model's existing
            // flag unchanged.
            if (ChkEncrptConStr.IsChecked != null)
            {
                _model.EncryptConnectionString = ChkEncrptConStr.IsChecked.Value;
            }

            if (ChkUseProxy.IsChecked != null)
            {
                _model.UseProxy = ChkUseProxy.IsChecked.Value;
            }
            _model.ProxyAddress = TxtProxyAddress.Text;
            _model.ProxyPort = TxtProxyPort.Text;
            _model.ProxyScriptLocation = TxtProxyScript.Text;

            if (ChkUseProxyAuth.IsChecked != null)
            {
                _model.UseProxyAuth = ChkUseProxyAuth.IsChecked.Value;
            }
            _model.ProxyUser = TxtProxyUser.Text;
            // Takes the password from the box as a plain string so the background checks can test
            // it for emptiness.
            _model.ProxyPassword = ConvertToUnsecureString(Password);


            // Returns true only when every stage passes. Each stage posts a status line through
            // the main window's command and ends the task by returning false on failure. The
            // one-second sleeps keep each message on screen long enough to read.
            System.Threading.Tasks.Task<bool>.Factory.StartNew(() =>
            {
                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute("Veriler kontrol ediliyor...");

                System.Threading.Thread.Sleep(1000);

                // Field errors are collected into one list so all of them are reported together,
                // before any port, network or database check runs.
                var sb = new StringBuilder();
                if (String.IsNullOrEmpty(_model.PortNumber))
                {
                    sb.Append("* Servis port numarası girilmelidir").Append(Environment.NewLine);
                }
                if (String.IsNullOrEmpty(_model.ConnectionString))
                {
                    sb.Append("* Veritabanı bilgileri girilmelidir").Append(Environment.NewLine);
                }
                else
                {
                    // If the connection names an Initial Catalog, it must equal a fixed name,
                    // compared ignoring case. Strings without that key, such as Oracle ones, skip
                    // this check.
                    var connectionStringBuilder = new DbConnectionStringBuilder { ConnectionString = _model.ConnectionString };

                    // The keys are copied into an array so the "Initial Catalog" lookup can be
                    // done with an explicit case-insensitive comparison.
                    var keys = new string[connectionStringBuilder.Keys.Count];
                    connectionStringBuilder.Keys.CopyTo(keys, 0);

                    if (keys.Any(k => k.Equals("Initial Catalog", StringComparison.InvariantCultureIgnoreCase)) &&
                        !connectionStringBuilder["Initial Catalog"].ToString().Equals("DORLEVEL", StringComparison.InvariantCultureIgnoreCase))
                    {
                        sb.Append("* Veritabanı olarak DORLEVEL seçilmelidir").Append(Environment.NewLine);
                    }
                }
                if (String.IsNullOrEmpty(_model.SsoServiceAddress))
                {
                    sb.Append("* Sso servis adresi girilmelidir").Append(Environment.NewLine);
                }
                if (_model.UseProxy)
                {
                    if (String.IsNullOrEmpty(_model.ProxyAddress) && String.IsNullOrEmpty(_model.ProxyScriptLocation))
                    {
                        sb.Append("* Proxy kullanımında proxy adresi veya proxy script url bilgisi girilmelidir").Append(Environment.NewLine);
                    }

                    if (!String.IsNullOrEmpty(_model.ProxyAddress) && !String.IsNullOrEmpty(_model.ProxyScriptLocation))
                    {
                        sb.Append("* Proxy adresi ve script bir arada kullanılmamalıdır").Append(Environment.NewLine);
                    }

                    if (!String.IsNullOrEmpty(_model.ProxyAddress) && String.IsNullOrEmpty(_model.ProxyPort))
                    {
                        sb.Append("* Proxy adresi girildiğinde proxy port numarası girilmelidir").Append(Environment.NewLine);
                    }

                    if (!String.IsNullOrEmpty(_model.ProxyPort) && String.IsNullOrEmpty(_model.ProxyAddress))
                    {
                        sb.Append("* Proxy port numarası girildiğinde proxy adresi girilmelidir").Append(Environment.NewLine);
                    }

                    if (!String.IsNullOrEmpty(_model.ProxyScriptLocation) &&
                        !Uri.TryCreate(_model.ProxyScriptLocation, UriKind.Absolute, out _))
                    {
                        sb.Append("* Proxy script adresi geçersizdir").Append(Environment.NewLine);
                    }

                    if (!String.IsNullOrEmpty(_model.ProxyPort) && !String.IsNullOrEmpty(_model.ProxyAddress) && !Uri.TryCreate($"{_model.ProxyAddress}:{_model.ProxyPort}", UriKind.Absolute, out _))
                    {
                        sb.Append($"* {_model.ProxyAddress}:{_model.ProxyPort} Proxy adresi geçersizdir.(http://proxyAdres:proxyPort) şeklinde olmalıdır").Append(Environment.NewLine);
                    }

                }

                // Checked independently of UseProxy. Unchecking the proxy box also unchecks the
                // auth box through its handler.
                if (_model.UseProxyAuth)
                {
                    if (String.IsNullOrEmpty(_model.ProxyUser) || String.IsNullOrEmpty(_model.ProxyPassword))
                    {
                        sb.Append("* Proxy yetkilendirmesi kullanıldığında kullanıcı adı ve şifre bilgisi girilmelidir").Append(Environment.NewLine);
                    }
                }

                if (sb.Length > 0)
                {
                    // The collected list, led by a newline, becomes the panel's sub-message, and
                    // the task ends with false.
                    sb.Insert(0, Environment.NewLine);
                    if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                        mainWindow.ChangeSubMessageCommand.Execute(sb.ToString());
                    return false;
                }

                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute("Servis port numarası uygunluğu kontrol ediliyor...");

                var port = 0;
                var portResult = int.TryParse(_model.PortNumber, out port);
                // A port equal to the backed-up one passes as it is. Otherwise the text must parse
                // as an int and Helper must report the port free. For example, "abc" gives the
                // bad-number message, while a parsed port that Helper reports as taken gives the
                // port-in-use message.
                var portStatus = _model.PortNumber == _backedUpPort || (portResult && Helper.CheckTcpPortAvailability(port));
                System.Threading.Thread.Sleep(1000);
                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute(portStatus ? "Servis port numarası uygun" : !portResult ? "Hatalı port numarası" : "Servis port numarası kullanılıyor lütfen farklı bir port numarası deneyiniz");
                System.Threading.Thread.Sleep(1000);
                if (!portStatus)
                    return false;


                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute("Sso servis bağlantısı kontrol ediliyor...");

                // SsoProxy is pointed at the entered address before its reachability check runs.
                SsoProxy.Configure(_model.SsoServiceAddress);

                var ssoStatus = SsoProxy.CheckService();
                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute(ssoStatus ? "Sso servis bağlantısı başarılı" : "Sso servis bağlantısı başarısız");
                System.Threading.Thread.Sleep(1000);
                if (!ssoStatus)
                    return false;

                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute("Veritabanı bağlantısı kontrol ediliyor...");

                // Tests the connection against the same fixed catalog name. The out string carries
                // the failure detail, which is appended to the message.
                var repo = new BaseRepository(_model.ConnectionString, "DORLEVEL");
                var dbStatusInfo = String.Empty;
                var dbStatus = repo.TestConnection(out dbStatusInfo);

                if (mainWindow.ChangeSubMessageCommand.CanExecute(null))
                    mainWindow.ChangeSubMessageCommand.Execute(dbStatus ? "Veritabanı bağlantısı başarılı" : $"Veritabanı bağlantısı başarısız:{dbStatusInfo}");
                System.Threading.Thread.Sleep(1000);
                return dbStatus;
            }).ContinueWith(t =>
            {
                // Runs on the UI thread through the captured scheduler, so it may touch controls.
                // Exception is checked before Result, so a faulted task takes the failure branch
                // instead of throwing here.
                if (t.Exception == null && t.Result)
                {
                    if (mainWindow?.PanelCloseCommand.CanExecute(null) == true)
                        mainWindow?.PanelCloseCommand.Execute(null);

                    var navigationService = ServiceLocator.Current.GetInstance<IModernNavigationService>();
                    navigationService.NavigateTo(ViewModelLocator.InstallPageKey);
                }
                else
                {
                    if (mainWindow?.ChangeSubMessageCommand.CanExecute(null) == true)
                        mainWindow?.ChangeSubMessageCommand.Execute($"{mainWindow.PanelSubMessage.Replace("Bilgi: ", "")}{Environment.NewLine}{Environment.NewLine}Kapat butonuna bastıktan sonra ayarlarınızı kontrol ediniz");

                    loadingControl.progressBar.Visibility = Visibility.Hidden;
                    loadingControl.btnClose.Visibility = Visibility.Visible;

                }
            }, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
        }


        /// <summary>
        /// Allows only digits, dot and minus, so any other character rejects the text. An empty
        /// string passes.
        /// </summary>
        private static bool IsTextAllowed(string text)
        {
            var regex = new Regex("[^0-9.-]+"); //regex that matches disallowed text
            return !regex.IsMatch(text);
        }

        /// <summary>
        /// Cancels a paste that is not text or that contains a character other than a digit, dot or
        /// minus.
        /// </summary>
        private void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
        {
            if (e.DataObject.GetDataPresent(typeof(String)))
            {
                if (!IsTextAllowed((String)e.DataObject.GetData(typeof(String))))
                {
                    e.CancelCommand();
                }
            }
            else
            {
                e.CancelCommand();
            }
        }

        private void TxtProxyPort_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Marking the event handled stops a disallowed character from reaching the text box.
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Keeps the model's plain-text password in step with the box on every change, including
        /// the programmatic set during backup loading.
        /// </summary>
        private void ProxyUserPassword_OnPasswordChanged(object sender, RoutedEventArgs e)
        {
            _model = ServiceLocator.Current.GetInstance<ConfigurationViewModel>();
            _model.ProxyPassword = ConvertToUnsecureString(Password);
        }

        /// <summary>
        /// Copies the secure string into unmanaged memory to read it as a managed string. The
        /// finally block zeroes and frees that buffer even if the conversion throws. Null input
        /// yields an empty string.
        /// </summary>
        private string ConvertToUnsecureString(SecureString securePassword)
        {
            if (securePassword == null)
                return string.Empty;

            var unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToGlobalAllocUnicode(securePassword);
                return Marshal.PtrToStringUni(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(unmanagedString);
            }
        }

        /// <summary>
        /// Clears every proxy field and unchecks auth, which in turn triggers the auth handler.
        /// This way no stale proxy values reach validation.
        /// </summary>
        private void ChkUseProxy_OnUnchecked(object sender, RoutedEventArgs e)
        {
            TxtProxyPort.Text = string.Empty;
            TxtProxyAddress.Text = string.Empty;
            TxtProxyScript.Text = string.Empty;
            ChkUseProxyAuth.IsChecked = false;
        }

        private void ChkUseProxyAuth_OnUnchecked(object sender, RoutedEventArgs e)
        {
            TxtProxyUser.Text = string.Empty;
            ProxyUserPassword.Clear();
        }
    }
}
