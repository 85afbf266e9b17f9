/*
 * Packages one grid event for dispatch. The constructor captures the sender, the object the event
 * came from, its argument array and a GridViewEventInfo describing it, and none of these can be
 * changed afterwards. The synchronization service is not set by the constructor; it starts null
 * and can only be attached later by code in the same assembly, through the internal setter.
 */
using System.Runtime.InteropServices;

namespace Telerik.WinControls.UI
{
    [ComVisible(false)]
    public class GridViewEvent
    {
        object sender;
        object originator;
        object[] arguments;
        GridViewEventInfo info;
        /// <summary>
        /// Stays null until something assigns it through SynchronizationService.
        /// </summary>
        GridViewSynchronizationService service;

        public GridViewEvent(object sender, object originator, object[] arguments, GridViewEventInfo eventInfo)
        {
            this.sender = sender;
            this.originator = originator;
            this.arguments = arguments;
            this.info = eventInfo;
        }

        public object Originator
        {
            get
            {
                return this.originator;
            }
        }

        public object[] Arguments
        {
            get
            {
                return this.arguments;
            }
        }

        public GridViewEventInfo Info
        {
            get
            {
                return this.info;
            }
        }

        public object Sender
        {
            get
            {
                return this.sender;
            }
        }

        public GridViewSynchronizationService SynchronizationService
        {
            get
            {
                return this.service;
            }
            internal set
            {
                this.service = value;
            }
        }
    }
}
