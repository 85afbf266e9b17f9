/*
 * Handles the welcome page. Button_Click goes to the mode page when a repair or upgrade is
 * possible and to configuration otherwise. BtnCancel_Click exits the application after the user
 * confirms. Test shows the main window's panel, changes its sub message twice on a background
 * task, and then closes the panel back on the UI thread.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using SetupUI.Services;
using SetupUI.Utils;
using SetupUI.ViewModel;

namespace SetupUI.Views
{
    /// <summary>
    /// Interaction logic for WelcomeControl.xaml
    /// </summary>
    public partial class WelcomeControl : UserControl
    {
        public WelcomeControl()
        {
            InitializeComponent();
        }

        public void Test()
        {
            // Test must be called on the UI thread, because
            // TaskScheduler.FromCurrentSynchronizationContext captures that thread's context for
            // the step that closes the panel.
            var window = Application.Current.Windows[0] as MainWindow;
            if (window.ShowPanelCommand.CanExecute(null))
            {
                window.ShowPanelCommand.Execute(null);
            }

            // The task holds a pool thread for about six seconds in total, three after each
            // message, and always returns true, so the continuation closes the panel whenever the
            // command allows it.
            Task<bool>.Factory.StartNew(() =>
                                            {
                                                if (window.ChangeSubMessageCommand.CanExecute(null))
                                                {
                                                    window.ChangeSubMessageCommand.Execute("ornek1");    
                                                }
                                                
                                                Thread.Sleep(3000);
                                                if (window.ChangeSubMessageCommand.CanExecute(null))
                                                {
                                                    window.ChangeSubMessageCommand.Execute("ornek2");    
                                                }
                                                
                                                Thread.Sleep(3000);
                                                return true;
                                            }).ContinueWith(t =>
                                                                {
                                                                    if (t.Result && window.PanelCloseCommand.CanExecute(null))
                                                                    {
                                                                        window.PanelCloseCommand.Execute(null);
                                                                    }
                                                                }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var navigationService = ServiceLocator.Current.GetInstance<IModernNavigationService>();
            var welcomeViewModel = ServiceLocator.Current.GetInstance<WelcomeViewModel>();

            // If either flag is set, the user goes to the mode page to choose an action; with
            // neither set, the flow starts a fresh setup at configuration.
            if (welcomeViewModel.InitialCanRepair || welcomeViewModel.InitialCanUpgrade)
            {
                // Yükseltme
                navigationService.NavigateTo(ViewModelLocator.ModePageKey);
            }
            else
            {
                navigationService.NavigateTo(ViewModelLocator.ConfigurationPageKey);
            }
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            var window = Application.Current.Windows[0] as MainWindow;
            // Shutdown happens only when the user answers OK; Cancel leaves the setup running on
            // this page.
            if (Helper.ShowMessage("Kurulum uygulamasından çıkmak istediğinize emin misiniz?", "", MessageBoxButton.OKCancel, window) == MessageBoxResult.OK)
            {
                App.Current.Shutdown();
            }
        }
    }
}
