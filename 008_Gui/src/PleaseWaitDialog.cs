/*
 * Small form that shows the caller's operation text above a marquee progress bar, with its title
 * and icon taken from the project resources.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Gui
{
    public partial class PleaseWaitDialog : Form
    {
        private bool _altF4Pressed = false;

        public PleaseWaitDialog(string operationInfo)
        {
            InitializeComponent();
            Icon = Properties.Resources.efatura;
            this.Text = Properties.Resources.PleaseWait;
            lblOperationInfo.Text = operationInfo;
        }

        private void PleaseWaitDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
    }
}
