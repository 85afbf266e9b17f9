using System;
using System.Collections.Generic;
using System.Windows.Controls;
using SetupUI.ViewModel;
using SetupUI.Views;

namespace SetupUI.Services
{
    /// <summary>
    /// Shows the page of a ViewModelLocator key in the host. Each page is created on its first visit and
    /// reused afterwards, so its Loaded handler runs again on every visit.
    /// </summary>
    public class ModernNavigationService : IModernNavigationService
    {
        private readonly ContentControl _host;
        private readonly Dictionary<string, UserControl> _pages = new Dictionary<string, UserControl>();
        private readonly Dictionary<string, Type> _pageTypes = new Dictionary<string, Type>
        {
            { ViewModelLocator.WelcomePageKey, typeof(WelcomeControl) },
            { ViewModelLocator.ModePageKey, typeof(ModeControl) },
            { ViewModelLocator.ConfigurationPageKey, typeof(ConfigurationControl) },
            { ViewModelLocator.InstallPageKey, typeof(InstallControl) },
            { ViewModelLocator.FinishPageKey, typeof(FinishControl) },
            { ViewModelLocator.ErrorPageKey, typeof(ErrorControl) }
        };

        public ModernNavigationService(ContentControl host)
        {
            _host = host;
        }

        public void NavigateTo(string pageKey)
        {
            UserControl page;
            if (!_pages.TryGetValue(pageKey, out page))
                _pages[pageKey] = page = (UserControl)Activator.CreateInstance(_pageTypes[pageKey]);
            _host.Content = page;
        }
    }
}
