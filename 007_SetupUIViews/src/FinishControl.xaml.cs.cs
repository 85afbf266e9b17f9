/*
 * Shows a completion message chosen by the installation mode selected earlier in the wizard. The
 * page also opens the log file on request and shuts the application down from its button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using SetupUI.Setup;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    public partial class FinishControl : UserControl
    {
        public FinishControl()
        {
            InitializeComponent();
            Loaded += FinishControl_Loaded;
        }

        private void FinishControl_Loaded(object sender, RoutedEventArgs e)
        {
            var selectedMode = ServiceLocator.Current.GetInstance<ModeViewModel>().SelectedMode;
            // Install, Reinstall and Upgrade share the completed message, and Uninstall gets the
            // removed message. Any other mode leaves TxtFinish unchanged.
            switch (selectedMode)
            {
                case MsiInstallationModes.Install:
                case MsiInstallationModes.Reinstall:
                case MsiInstallationModes.Upgrade:
                    TxtFinish.Text = $"{MsiProps.ProductName} - {MsiProps.CurrentVersion} ürünü kurulumu başarı ile tamamlandı.";
                    break;
                case MsiInstallationModes.Uninstall:
                    TxtFinish.Text = $"{MsiProps.ProductName} - {MsiProps.CurrentVersion} ürünü kurulumu başarı ile kaldırıldı.";
                    break;
                default:
                    break;
            }
        }

        private void ShowLog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the log file at MsiProps.LogPath in its associated program.
            System.Diagnostics.Process.Start(MsiProps.LogPath);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }
    }
}
