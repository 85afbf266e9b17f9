/*
 * Mode page model holding the chosen installation mode, Install by default.
 */
using SetupUI.Setup;

namespace SetupUI.ViewModel
{
    public class ModeViewModel : SetupViewModelBase
    {
        /// <summary>
        /// A public field, not a property, so setting it raises no change notification.
        /// </summary>
        public MsiInstallationModes SelectedMode;

        public ModeViewModel()
        {
            Title = "Gerçekleştirmek istediğiniz işlemi seçin";
            SelectedMode = MsiInstallationModes.Install;
        }

    }
}
