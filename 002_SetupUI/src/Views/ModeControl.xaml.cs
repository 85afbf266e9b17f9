/*
 * Lets the user choose what to do with an existing installation. Each button stores a mode in the
 * shared ModeViewModel and navigates on. The view model and navigation service are fetched when
 * the control loads, so the buttons depend on that. Reinstall and Uninstall go straight to the
 * install page, while Upgrade goes through configuration, because the install page builds its
 * install parameters from that view model.
 */
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using SetupUI.Services;
using SetupUI.Setup;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for ModeControl.xaml
    /// </summary>
    public partial class ModeControl : UserControl
    {
        private ModeViewModel _mode;
        private IModernNavigationService _navigationService;
        public ModeControl()
        {
            InitializeComponent();

            Loaded += ModeControl_Loaded;
        }

        void ModeControl_Loaded(object sender, RoutedEventArgs e)
        {
            _mode = ServiceLocator.Current.GetInstance<ModeViewModel>();
            _navigationService = ServiceLocator.Current.GetInstance<IModernNavigationService>();
            // When an upgrade is possible, the uninstall choice is hidden; Hidden keeps its layout
            // space, unlike Collapsed.
            if (_mode.InitialCanUpgrade)
            {
                BtnUnInstall.Visibility = Visibility.Hidden;
                TxtUninstall.Visibility = Visibility.Hidden;
            }
            else
            {
                BtnUnInstall.Visibility = Visibility.Visible;
                TxtUninstall.Visibility = Visibility.Visible;
            }
        }

        private void BtnReInstall_Click(object sender, RoutedEventArgs e)
        {
            _mode.SelectedMode = MsiInstallationModes.Reinstall;
            _navigationService.NavigateTo(ViewModelLocator.InstallPageKey);
        }

        private void BtnUnInstall_OnClick(object sender, RoutedEventArgs e)
        {
            _mode.SelectedMode = MsiInstallationModes.Uninstall;
            _navigationService.NavigateTo(ViewModelLocator.InstallPageKey);
        }

        private void BtnUpgrade_OnClick(object sender, RoutedEventArgs e)
        {
            _mode.SelectedMode = MsiInstallationModes.Upgrade;
            _navigationService.NavigateTo(ViewModelLocator.ConfigurationPageKey);
        }
    }
}
