/*
 * Starts the setup wizard. OnStartup adds the view-model locator as a resource and initializes
 * MsiProps with the embedded package name. It then builds the main window and a navigation service
 * over its page host, and registers that service in the IoC container. Last, it shows the window
 * and opens the welcome page.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using SetupUI.Services;
using SetupUI.Setup;
using SetupUI.ViewModel;

namespace SetupUI
{
    public class App : Application
    {
        /// <summary>
        /// Manifest name of the package built into the wizard from Resources\EArchiveService.msi.
        /// </summary>
        public const string EmbeddedMsiName = "SetupUI.Resources.EArchiveService.msi";

        [STAThread]
        public static void Main()
        {
            new App().Run();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            Resources.Add("Locator", new ViewModelLocator());
            MsiProps.Initialize(EmbeddedMsiName);

            var window = new MainWindow();
            var navigationService = new ModernNavigationService(window.MainModern);
            SimpleIoc.Default.Register<IModernNavigationService>(() => navigationService);
            MainWindow = window;
            window.Show();
            navigationService.NavigateTo(ViewModelLocator.WelcomePageKey);
        }
    }
}
