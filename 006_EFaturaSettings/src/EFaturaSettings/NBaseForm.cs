using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

namespace EFaturaSettings
{
    /// <summary>
    /// Base of the program's forms: the size of the MDI children and background work behind a wait message.
    /// </summary>
    public class NBaseForm : RadForm
    {
        public Size ChildSize
        {
            get { return ClientSize; }
        }

        /// <summary>
        /// Runs work on a background thread while a wait message with waitText is shown, then hands
        /// its result to completed on the form's thread; an exception of the work is shown instead.
        /// </summary>
        protected void CreateBackgroundWorker<T>(Func<T> work, Action<T> completed, string waitText)
        {
            T result = default(T);
            Exception error = null;
            var done = false;
            using (var wait = new Form
            {
                Text = "Lütfen bekleyiniz", FormBorderStyle = FormBorderStyle.FixedDialog, ControlBox = false, TopMost = true,
                StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false, ClientSize = new Size(320, 60)
            })
            using (var worker = new BackgroundWorker())
            {
                wait.Controls.Add(new Label { Text = waitText, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
                worker.DoWork += (sender, e) => e.Result = work();
                worker.RunWorkerCompleted += (sender, e) =>
                {
                    if (e.Error != null) error = e.Error;
                    else result = (T)e.Result;
                    done = true;
                };
                // Shown without a modal loop: Mono's ShowDialog disables the other forms, and the work
                // reads their controls' Enabled.
                wait.Show();
                worker.RunWorkerAsync();
                while (!done)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            if (error != null)
                RadMessageBox.Show(error.Message, Properties.Resources.TitleError, MessageBoxButtons.OK, RadMessageIcon.Error);
            else
                completed(result);
        }
    }
}
