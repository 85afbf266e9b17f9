// Stand-in for SharpSetup.UI.Forms.Modern.ModernActionStep: a wizard page the host shows, raising Entered
// when the page is entered and MoveNext when the user goes on.
using System;
using System.Windows.Forms;
using SharpSetup.Base;

namespace SharpSetup.UI.Forms.Modern
{
    public class ModernActionStep : UserControl
    {
        public event EventHandler<EventArgs> Entered;

        public event EventHandler<ChangeStepEventArgs> MoveNext;

        public void OnEntered()
        {
            var handler = Entered;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        public void OnMoveNext(ChangeStepEventArgs e)
        {
            var handler = MoveNext;
            if (handler != null)
                handler(this, e);
        }
    }
}
