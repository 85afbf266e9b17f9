/*
 * Runs the confirm-and-execute step of the setup. It shows a prompt for the selected mode, starts
 * an install or uninstall through a ServiceSetup, and on completion routes to the error, finish or
 * configuration page. The ServiceSetup gets a callback that marshals work onto this control's
 * dispatcher. Its SetupError and SetupComplete events feed a shared ErrorViewModel list that
 * decides the final page. View models and the navigation service are fetched in
 * UserControl_Loaded, so the button and completion handlers rely on that having run first. Install
 * parameters are built from ConfigurationViewModel as an msiexec property string.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using CommonServiceLocator;
using Dorlevel.Framework.SsoService.SsoContracts.Security;
using SetupUI.Services;
using SetupUI.Setup;
using SetupUI.Utils;
using SetupUI.ViewModel;
using ErrorEventArgs = SetupUI.Utils.ErrorEventArgs;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for InstallControl.xaml
    /// </summary>
    public partial class InstallControl : UserControl
    {
        /// <summary>
        /// These three fields are filled from the service locator in UserControl_Loaded and are
        /// null before that, so every handler that reads them depends on the load having happened.
        /// </summary>
        private ConfigurationViewModel _configurationViewModel;
        private ModeViewModel _modeViewModel;
        private IModernNavigationService _navigationService;

        public ServiceSetup Setup { get; set; }

        public InstallControl()
        {
            InitializeComponent();
            
            // InUiThread is handed to the setup so it has a way to run actions on this control's
            // dispatcher thread.
            Setup = new ServiceSetup(MsiProps.MsiFile, true)
                                       {
                                           InUiThread = action => InUiThread(action)
                                       };
            
            Setup.SetupComplete += Setup_SetupComplete;
            Setup.SetupError += Setup_SetupError;
            // Bindings in the XAML resolve against the setup object itself rather than a view
            // model.
            DataContext = Setup;
        }

        void Setup_SetupError(object sender, EventArgs e)
        {
            // Re-enables the close button that BtnStartOp_OnClick disabled and only records the
            // error; the page change happens in Setup_SetupComplete, which goes to the error page
            // whenever this list is not empty.
            ChangeCloseButton(true);

            var errorEventsArgs = (ErrorEventArgs)e;
            var errorViewModel = ServiceLocator.Current.GetInstance<ErrorViewModel>();
            errorViewModel.ErrorList.Add(errorEventsArgs.ErrorDetail);
        }

        void Setup_SetupComplete()
        {
            // The log path is stored before any navigation so that the finish page's log link can
            // open it.
            MsiProps.LogPath = Setup.LogFile;
            ChangeCloseButton(true);
            BtnBack.IsEnabled = false;
            BtnStartOp.IsEnabled = false;

            var error = ServiceLocator.Current.GetInstance<ErrorViewModel>();

            // Any status other than the exact text Success counts as a failure and is added to the
            // list as its own entry.
            if (!Setup.ErrorStatus.Equals("Success"))
            {
                error.ErrorList.Add(Setup.ErrorStatus);
            }

            if (error.ErrorList.Any())
            {
                _navigationService.NavigateTo(ViewModelLocator.ErrorPageKey);
            }
            else
            {
                switch (_modeViewModel.SelectedMode)
                {
                    case MsiInstallationModes.Install:
                    case MsiInstallationModes.Upgrade:
                        _navigationService.NavigateTo(ViewModelLocator.FinishPageKey);
                        break;
                    case MsiInstallationModes.Uninstall:
                        Setup.IsCurrentlyInstalled = false;
                        _navigationService.NavigateTo(ViewModelLocator.FinishPageKey);
                        break;
                    // Reinstall ran only the uninstall step, so the properties are reloaded and
                    // the mode is switched to Install; the user then goes through configuration
                    // and this page again to do the install.
                    case MsiInstallationModes.Reinstall:
                        MsiProps.ReInitialize();
                        _modeViewModel.SelectedMode = MsiInstallationModes.Install;
                        _navigationService.NavigateTo(ViewModelLocator.ConfigurationPageKey);
                        break;
                }
            }
        }

        /// <summary>
        /// On the dispatcher's own thread the action runs at once; from any other thread it is
        /// queued and this returns without waiting, so the caller cannot assume the action has
        /// already run.
        /// </summary>
        public void InUiThread(Action action)
        {
            if (Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
            }
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _configurationViewModel = ServiceLocator.Current.GetInstance<ConfigurationViewModel>();
            _modeViewModel = ServiceLocator.Current.GetInstance<ModeViewModel>();
            _navigationService = ServiceLocator.Current.GetInstance<IModernNavigationService>();

            // Clears the status left by an earlier run so that Setup_SetupComplete judges only the
            // next operation.
            Setup.ErrorStatus = string.Empty;

            // All four prompts are collapsed first, so only the one for the current mode ends up
            // visible.
            TxtUnInstall.Visibility = Visibility.Collapsed;
            TxtReInstall.Visibility = Visibility.Collapsed;
            TxtUpgrade.Visibility = Visibility.Collapsed;
            TxtInstall.Visibility = Visibility.Collapsed;

            BtnStartOp.IsEnabled = true;
            BtnBack.IsEnabled = true;

            // Each mode sets the start button caption and fills its own prompt; Upgrade also names
            // the installed version and the new version.
            switch (_modeViewModel.SelectedMode)
            {
                case MsiInstallationModes.Install:
                    BtnStartOp.Content = "Kuruluma Başla";
                    TxtInstall.Text = string.Format("Kurulum {0} uygulamasını kurmaya hazır. Kuruluma Başla butonuna bastığınızda uygulama bilgisayarınıza kurulacaktır.", MsiProps.ProductName);
                    TxtInstall.Visibility = Visibility.Visible;
                    break;
                case MsiInstallationModes.Reinstall:
                    BtnStartOp.Content = "Yeniden Kuruluma Başla";
                    TxtReInstall.Text = string.Format("Kurulum {0} uygulamasını yeniden kurmaya hazır. Yeniden Kuruluma Başla butonuna bastığınızda uygulama kaldırılacak, yeniden kurulum için adımlar tekrar başlayacaktır.",MsiProps.ProductName);
                    TxtReInstall.Visibility = Visibility.Visible;
                    break;
                case MsiInstallationModes.Uninstall:
                    BtnStartOp.Content = "Kurulumu Kaldır";
                    TxtUnInstall.Text = string.Format("Kurulum {0} uygulamasını kaldırmaya hazır. Kurulumu Kaldır butonuna bastığınızda uygulama kaldırılacaktır.",MsiProps.ProductName);
                    TxtUnInstall.Visibility = Visibility.Visible;
                    break;
                case MsiInstallationModes.Upgrade:
                    BtnStartOp.Content = "Kurulumu Güncelle";
                    TxtUpgrade.Text = string.Format("Kurulum {0} uygulamasını güncellemeye hazır. Kurulumu Güncelle butonuna bastığınızda {1} versiyonu kaldırılacak, {2} versiyonu kurulumu yapılacaktır.",MsiProps.ProductName, MsiProps.InstalledVersion, MsiProps.CurrentVersion);
                    TxtUpgrade.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void BtnBack_OnClick(object sender, RoutedEventArgs e)
        {
            // Install arrived from the configuration page; the other modes go back to the mode
            // page, including Upgrade, even though it passed through configuration.
            switch (_modeViewModel.SelectedMode)
            {
                case MsiInstallationModes.Install:
                    _navigationService.NavigateTo(ViewModelLocator.ConfigurationPageKey);
                    break;
                case MsiInstallationModes.Reinstall:
                case MsiInstallationModes.Uninstall:
                case MsiInstallationModes.Upgrade:
                    _navigationService.NavigateTo(ViewModelLocator.ModePageKey);
                    break;
            }
        }

        private void BtnStartOp_OnClick(object sender, RoutedEventArgs e)
        {
            // Close, back and start are disabled before the operation begins; either setup event
            // turns close back on.
            ChangeCloseButton(false);
            BtnBack.IsEnabled = false;
            BtnStartOp.IsEnabled = false;

            try
            {
                switch (_modeViewModel.SelectedMode)
                {
                    case MsiInstallationModes.Install:
                    case MsiInstallationModes.Upgrade:
                        // For Install and Upgrade, the service address is written to the database
                        // before the MSI parameters are built and the install is started.
                        BuildNetSrvAddress();
                        Setup.StartInstall(BuildMsiParameters());
                        break;
                    case MsiInstallationModes.Reinstall:
                    case MsiInstallationModes.Uninstall:
                        // Reinstall and Uninstall both run an uninstall with no extra properties;
                        // Setup_SetupComplete tells them apart afterwards by the selected mode.
                        Setup.StartUninstall(null);
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised while starting, including the one BuildNetSrvAddress rethrows,
                // go straight to the error page with the full exception text.
                var error = ServiceLocator.Current.GetInstance<ErrorViewModel>();
                error.ErrorList.Add(ex.ToString());
                _navigationService.NavigateTo(ViewModelLocator.ErrorPageKey);
            }
        }

        private void ChangeCloseButton(bool enabled)
        {
            // Takes the first application window as MainWindow; the close button is a template
            // part of MainModern, and if the template has no element by that name nothing changes.
            var window = Application.Current.Windows[0] as MainWindow;
            var button = window.MainModern.Template.FindName("BtnAppClose", window.MainModern) as Button;
            if (button != null)
            {
                button.IsEnabled = enabled;
            }
        }

        private static string EscapeMsiValue(object value)
        {
            // Doubles every double quote so the value can sit inside a quoted msiexec property;
            // for example, a"b becomes a""b. Null stays null, which string.Format prints as
            // nothing, so the result is an empty quoted value.
            return value == null ? null : value.ToString().Replace("\"", "\"\"");
        }

        private string BuildMsiParameters()
        {
            // Builds space-separated NAME=value pairs, each followed by a space; string values are
            // quoted and escaped, and booleans print as True or False.
            var properties = new StringBuilder();
            properties.Append("CUSTOM_UI=true ");
            // With encryption on, the connection string is encrypted with AES through
            // CipherUtility; otherwise it is sent as plain text with each semicolon doubled, so
            // a;b becomes a;;b.
            properties.Append(string.Format(@"CONSTR=""{0}"" ",EscapeMsiValue(_configurationViewModel.EncryptConnectionString ?
                CipherUtility.Encrypt<AesManaged>(_configurationViewModel.ConnectionString, false)
                : _configurationViewModel.ConnectionString.Replace(";",";;"))));
            properties.Append(string.Format(@"INSTALLDIR=""{0}"" ", EscapeMsiValue(_configurationViewModel.InstallLocation)));
            properties.Append(string.Format(@"SSOSERVICEADDRESS=""{0}"" ", EscapeMsiValue(_configurationViewModel.SsoServiceAddress)));
            properties.Append(string.Format(@"ENCRYPTCONNECTIONSTRING={0} ", _configurationViewModel.EncryptConnectionString));
            properties.Append(string.Format(@"USEEARCHIVE={0} ", _configurationViewModel.UseEArchive));
            properties.Append(string.Format(@"USERECONCILIATION={0} ", _configurationViewModel.UseReconcilation));
            properties.Append(string.Format(@"USELEDGER={0} ", _configurationViewModel.UseLedger));
            properties.Append(string.Format(@"PORTNUMBER={0} ", _configurationViewModel.PortNumber));
            properties.Append(string.Format(@"PORTNUMBERNETSIS={0} ", _configurationViewModel.PortNumberDorlevel));
            properties.Append(string.Format(@"USEPROXY={0} ", _configurationViewModel.UseProxy));
            properties.Append(string.Format(@"USEPROXYAUTH={0} ", _configurationViewModel.UseProxyAuth));

            // Proxy address, port and script are added only when the proxy is on, and credentials
            // only when proxy authentication is also on; the two flags themselves are always
            // written.
            if (!_configurationViewModel.UseProxy)
                return properties.ToString();
            
            properties.Append(string.Format(@"PROXYADDRESS=""{0}"" ", EscapeMsiValue(_configurationViewModel.ProxyAddress)));
            properties.Append(string.Format(@"PROXYPORT=""{0}"" ", EscapeMsiValue(_configurationViewModel.ProxyPort)));
            properties.Append(string.Format(@"PROXYSCRIPTURL=""{0}"" ", EscapeMsiValue(_configurationViewModel.ProxyScriptLocation)));

            if (!_configurationViewModel.UseProxyAuth)
                return properties.ToString();

            properties.Append(string.Format(@"PROXYUSER=""{0}"" ", EscapeMsiValue(_configurationViewModel.ProxyUser)));
            // The password is sent only in encrypted form, using the same CipherUtility call as
            // the connection string.
            properties.Append(string.Format(@"PROXYPASSWORD=""{0}"" ", CipherUtility.Encrypt<AesManaged>(_configurationViewModel.ProxyPassword, false)));

            return properties.ToString();
        }

        private bool BuildNetSrvAddress()
        {
            // The connection is tested first, and the address is written only if the test
            // succeeds; the result is false when the test fails and otherwise whatever the update
            // reports.
            var baseRep = new BaseRepository(_configurationViewModel.ConnectionString, "DORLEVEL");

            var connectionStatus = false;
            try
            {
                var errorMessage = string.Empty;
                connectionStatus = baseRep.TestConnection(out errorMessage);

                if (connectionStatus)
                {
                    var repository = new DorlevelRepository(_configurationViewModel.ConnectionString);
                    errorMessage = string.Empty;
                    // The address is //machine:port, built from this computer's name and the
                    // configured port; for example, machine SRV01 with port 9090 gives
                    // //SRV01:9090.
                    var connectionAddr = string.Format(@"//{0}:{1}", Environment.MachineName,_configurationViewModel.PortNumberDorlevel);
                    connectionStatus = repository.UpdateConnectionAddrNetSrvByKey(connectionAddr, "NETSERVICESETTINGS", out errorMessage);
                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception carrying only the message, and
                // BtnStartOp_OnClick then shows it on the error page.
                throw new Exception(ex.Message);
            }
            return connectionStatus;
        }
    }
}
