/*
 * Code-behind of the main window. Three commands show the busy panel, hide it and change its
 * sub-message. Each property setter raises PropertyChanged so that the bindings refresh. The close
 * button's handler closes the window.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using SetupUI.Controls;

namespace SetupUI
{
    /// <summary>
    /// Hosts the wizard pages in MainModern and the busy panel ("Test" in its template) above them. The
    /// panel's messages may be changed from worker threads; the bindings carry them to the UI thread.
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private bool _isPanelVisible;
        private string _panelMainMessage;
        private string _panelSubMessage;

        public MainWindow()
        {
            InitializeComponent();
            // Looks the panel up by name in MainModern's template on each call. The template must
            // already be applied and must hold a LoadingPanel named Test, or the cast or the
            // progressBar access throws.
            ShowPanelCommand = new RelayCommand(() =>
            {
                ((LoadingPanel)MainModern.Template.FindName("Test", MainModern)).progressBar.Visibility = Visibility.Visible;
                // Clears a sub-message left over from an earlier run before the panel appears.
                PanelSubMessage = string.Empty;
                IsPanelVisible = true;
            });
            PanelCloseCommand = new RelayCommand(() => IsPanelVisible = false);
            ChangeSubMessageCommand = new RelayCommand<string>(message => PanelSubMessage = message);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand ShowPanelCommand { get; private set; }
        public ICommand PanelCloseCommand { get; private set; }
        public ICommand ChangeSubMessageCommand { get; private set; }

        public bool IsPanelVisible
        {
            get { return _isPanelVisible; }
            set { _isPanelVisible = value; OnPropertyChanged("IsPanelVisible"); }
        }

        public string PanelMainMessage
        {
            get { return _panelMainMessage; }
            set { _panelMainMessage = value; OnPropertyChanged("PanelMainMessage"); }
        }

        public string PanelSubMessage
        {
            get { return _panelSubMessage; }
            set { _panelSubMessage = value; OnPropertyChanged("PanelSubMessage"); }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copies the handler first, so a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private void BtnAppClose_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
