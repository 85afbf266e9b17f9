/*
 * Welcome page model; it only sets its page title.
 */
namespace SetupUI.ViewModel
{
    public class WelcomeViewModel : SetupViewModelBase
    {
        public WelcomeViewModel()
        {
            Title = "Hoş Geldiniz";
        }

    }
}
