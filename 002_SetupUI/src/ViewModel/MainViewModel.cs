/*
 * Empty view model derived directly from MVVM Light's ViewModelBase.
 */
using GalaSoft.MvvmLight;

namespace SetupUI.ViewModel
{
    public class MainViewModel : ViewModelBase
    {
        public MainViewModel()
        {
        }
    }
}
