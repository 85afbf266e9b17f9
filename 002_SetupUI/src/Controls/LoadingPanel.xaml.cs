/*
 * Code-behind of the user control that holds progressBar.
 */
using System.Windows.Controls;

namespace SetupUI.Controls
{
    public partial class LoadingPanel : UserControl
    {
        public LoadingPanel()
        {
            InitializeComponent();
        }
    }
}
