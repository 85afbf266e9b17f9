using System.Windows.Forms;

namespace fenmeLia
{
    /// <summary>
    /// The add-on's main window; account summaries open over it and come back to it.
    /// </summary>
    public class Dashboard : Form
    {
        public Dashboard()
        {
            Text = "Banka Entegrasyonu";
            Width = 640;
            Height = 420;
            Controls.Add(new Label { Text = "Hesap özeti için bir banka hesabı seçiniz.", Dock = DockStyle.Top, Height = 40 });
        }

        public void NavigateToDashboard()
        {
            if (!Visible) Show();
            if (WindowState == FormWindowState.Minimized) WindowState = FormWindowState.Normal;
            Activate();
        }
    }
}
