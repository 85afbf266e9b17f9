/*
 * Mutable outcome of handling a grid event, made of two flags that a receiver can set: Handled and
 * StopDispatch.
 */
using System.Runtime.InteropServices;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class GridViewEventResult
    {
        bool handled;
        bool stopDispatch;

        /// <summary>
        /// Both flags start false, so a fresh result reports neither handled nor stop-dispatch.
        /// </summary>
        public GridViewEventResult()
        {
            this.handled = false;
            this.stopDispatch = false;
        }

        public GridViewEventResult(bool handled, bool stopDispatch)
        {
            this.handled = handled;
            this.stopDispatch = stopDispatch;
        }

        public bool Handled
        {
            get
            {
                return this.handled;
            }
            set
            {
                this.handled = value;
            }
        }

        public bool StopDispatch
        {
            get
            {
                return this.stopDispatch;
            }
            set
            {
                this.stopDispatch = value;
            }
        }
    }
}
