/*
 * Wires the setup view models into MVVM Light's SimpleIoc container and exposes them for binding.
 * The constructor points the common service locator at SimpleIoc.Default and registers each page's
 * view model, so the constructor must run before any property is read. Each property resolves
 * through ServiceLocator.Current, and SimpleIoc returns one shared instance per type, created on
 * first request.
 */
using GalaSoft.MvvmLight.Ioc;
using CommonServiceLocator;

namespace SetupUI.ViewModel
{

    public class ViewModelLocator
    {
        /// <summary>
        /// Page keys; BusyPageKey has no matching view model registered below.
        /// </summary>
        public const string WelcomePageKey = "WelcomeView";
        public const string ConfigurationPageKey = "ConfigurationView";
        public const string InstallPageKey = "InstallView";
        public const string FinishPageKey = "FinishView";
        public const string BusyPageKey = "BusyView";
        public const string ModePageKey = "ModeView";
        public const string ErrorPageKey = "ErrorView";

        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // Registration creates no instances; each view model is built on its first request, so
            // ConfigurationViewModel's defaults are computed at that point.
            SimpleIoc.Default.Register<WelcomeViewModel>();
            SimpleIoc.Default.Register<ConfigurationViewModel>();
            SimpleIoc.Default.Register<InstallViewModel>();
            SimpleIoc.Default.Register<FinishViewModel>();
            SimpleIoc.Default.Register<AppViewModel>();
            SimpleIoc.Default.Register<ModeViewModel>();
            SimpleIoc.Default.Register<ErrorViewModel>();
        }

        public WelcomeViewModel WelcomeViewModel
        {
            get { return ServiceLocator.Current.GetInstance<WelcomeViewModel>(); }
        }

        public ConfigurationViewModel ConfigurationViewModel
        {
            get { return ServiceLocator.Current.GetInstance<ConfigurationViewModel>(); }
        }

        public InstallViewModel InstallViewModel
        {
            get { return ServiceLocator.Current.GetInstance<InstallViewModel>(); }
        }

        public FinishViewModel FinishViewModel
        {
            get { return ServiceLocator.Current.GetInstance<FinishViewModel>(); }
        }

        public AppViewModel AppViewModel
        {
            get { return ServiceLocator.Current.GetInstance<AppViewModel>(); }
        }

        public ModeViewModel ModeViewModel
        {
            get { return ServiceLocator.Current.GetInstance<ModeViewModel>(); }
        }

        public ErrorViewModel ErrorViewModel
        {
            get { return ServiceLocator.Current.GetInstance<ErrorViewModel>(); }
        }

        public static void Cleanup()
        {

        }
    }
}
