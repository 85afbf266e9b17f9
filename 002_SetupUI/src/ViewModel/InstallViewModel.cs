/*
 * Install page model that adds nothing to the shared base.
 */
namespace SetupUI.ViewModel
{
    public class InstallViewModel : SetupViewModelBase
    {
            
    }
}
