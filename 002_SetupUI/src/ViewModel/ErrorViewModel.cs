/*
 * Error page model titled Hata, starting with an empty list of error messages.
 */
using System.Collections.Generic;

namespace SetupUI.ViewModel
{
    public class ErrorViewModel : SetupViewModelBase
    {
        public ErrorViewModel()
        {
            Title = "Hata";
            ErrorList = new List<string>();
        }

        public List<string> ErrorList { get; set; }
    }
}
