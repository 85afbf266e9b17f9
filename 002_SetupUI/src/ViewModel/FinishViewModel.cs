/*
 * Finish page model; it only sets its page title.
 */
namespace SetupUI.ViewModel
{
    public class FinishViewModel : SetupViewModelBase
    {
        public FinishViewModel()
        {
            Title = "Kurulum Tamamlandı";
        }
    }
}
