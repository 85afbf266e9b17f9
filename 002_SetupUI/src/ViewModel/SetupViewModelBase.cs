/*
 * Shared base for the setup pages. It holds a page title plus the product name and the install,
 * uninstall, repair and upgrade flags, which are read from MsiProps on every access with nothing
 * cached here.
 */
using GalaSoft.MvvmLight;
using SetupUI.Setup;

namespace SetupUI.ViewModel
{
    public abstract class SetupViewModelBase : ViewModelBase
    {
        public string Title { get; set; }

        public string ApplicationName { get { return MsiProps.ProductName; } }
        public bool InitialCanInstall { get { return MsiProps.InitialCanInstall; } }
        public bool InitialCanUnInstall { get { return MsiProps.InitialCanUnInstall; } }
        public bool InitialCanRepair { get { return MsiProps.InitialCanRepair; } }
        public bool InitialCanUpgrade { get { return MsiProps.InitialCanUpgrade; } }
    }
}
