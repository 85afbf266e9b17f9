/*
 * Builds a title string in the form "name - version" from the product name and current version,
 * which the constructor reads once from MsiProps.
 */
using SetupUI.Setup;

namespace SetupUI.ViewModel
{
    public class AppViewModel : SetupViewModelBase
    {
        public string MainApplicationName { get; set; }

        public string Version { get; set; }

        public string MainTitle
        {
            get 
            {
                
                return string.Format("{0} - {1}", MainApplicationName, Version); 
            }
        }
        public AppViewModel()
        {
            MainApplicationName = string.Format("{0} Kurulumu", MsiProps.ProductName);
            Version = MsiProps.CurrentVersion.ToString();
        }
    }
}
