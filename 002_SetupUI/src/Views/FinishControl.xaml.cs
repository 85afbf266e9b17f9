/*
 * Shows the outcome once InstallControl has finished an operation and navigated here. On load it
 * writes a message chosen by the shared ModeViewModel's selected mode. It also lets the user open
 * the setup log and close the application.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using SetupUI.Setup;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for FinishControl.xaml
    /// </summary>
    public partial class FinishControl : UserControl
    {
        public FinishControl()
        {
            InitializeComponent();

            Loaded += FinishControl_Loaded;
        }

        void FinishControl_Loaded(object sender, RoutedEventArgs e)
        {
            var mode = ServiceLocator.Current.GetInstance<ModeViewModel>();
            // Install, Reinstall and Upgrade share the completed message, and Uninstall gets the
            // removed message; any other mode leaves the text from the XAML unchanged.
            switch (mode.SelectedMode)
            {
                case MsiInstallationModes.Install:
                case MsiInstallationModes.Reinstall:
                case MsiInstallationModes.Upgrade:
                    TxtFinish.Text = string.Format("{0} - {1} ürünü kurulumu başarı ile tamamlandı.",
                                                            MsiProps.ProductName, MsiProps.CurrentVersion);
                    break;
                case MsiInstallationModes.Uninstall:
                    TxtFinish.Text = string.Format("{0} - {1} ürünü kurulumu başarı ile kaldırıldı.",
                                                            MsiProps.ProductName, MsiProps.CurrentVersion);
                    break;
            }
        }

        private void ShowLog_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // InstallControl sets LogPath before it navigates to this page; Process.Start hands
            // the path to the shell, which opens it with the program associated with its file
            // type.
            Process.Start(MsiProps.LogPath);
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            Application.Current.Shutdown();
        }
    }
}
