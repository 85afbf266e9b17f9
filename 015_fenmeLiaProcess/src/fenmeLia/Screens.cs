using System.Windows.Forms;

namespace fenmeLia
{
    public class LoadingScreen
    {
        public static LoadingScreen Instance { get; } = new LoadingScreen();
    }

    /// <summary>
    /// Shows a message to the user and returns the button chosen.
    /// </summary>
    public class NotificationScreen
    {
        public static NotificationScreen Instance { get; } = new NotificationScreen();

        public DialogResult ShowScreen(string message, MessageBoxIcon icon, MessageBoxButtons buttons)
        {
            return MessageBox.Show(message, "Banka Entegrasyonu", buttons, icon);
        }
    }
}
