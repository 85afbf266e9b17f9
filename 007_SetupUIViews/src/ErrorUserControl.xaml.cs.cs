/*
 * Shows the errors collected in the shared error view model when the page loads, and hides the log
 * link when no log path is set. Cancel asks for confirmation before shutting the application down,
 * and the log link opens the log file.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommonServiceLocator;
using SetupUI.Services;
using SetupUI.Utils;
using SetupUI.Setup;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for ErrorControl.xaml
    /// </summary>
    public partial class ErrorControl : UserControl
    {
        public ErrorControl()
        {
            InitializeComponent();

            Loaded += ErrorControl_Loaded;

        }

        /// <summary>
        /// Reading the list on Loaded picks up errors added to the view model after the control was
        /// constructed.
        /// </summary>
        private void ErrorControl_Loaded(object sender, RoutedEventArgs e)
        {
            var errorModel = ServiceLocator.Current.GetInstance<ErrorViewModel>();

            TxtErrorInfo.Text = string.Join(Environment.NewLine, errorModel.ErrorList);

            if (!String.IsNullOrEmpty(MsiProps.LogPath))
                return;

            TxtBlkLog.Visibility = Visibility.Hidden;
        }

        private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
        {
            var mainWindow = System.Windows.Application.Current.Windows[0] as MainWindow;
            var result = Helper.ShowMessage("Kurulum uygulamasından çıkmak istediğinize emin misiniz?", "",
                MessageBoxButton.OKCancel, mainWindow);

            if (result == MessageBoxResult.OK)
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void ShowLog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Process.Start with a file path opens the file in its associated program.
            System.Diagnostics.Process.Start(MsiProps.LogPath);
        }

    }
}
